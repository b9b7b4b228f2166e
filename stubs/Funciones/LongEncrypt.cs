// Stand-in for LongEncrypt of the maker's own Funciones library, which no registry serves:
// a 32-bit FNV-1a hash of user and password, compared with the stored value.
using System.Text;

namespace Funciones
{
    public static class LongEncrypt
    {
        public static uint Encriptar(string usuario, string clave)
        {
            uint hash = 2166136261;
            foreach (var b in Encoding.UTF8.GetBytes(usuario + "\n" + clave))
            {
                hash = (hash ^ b) * 16777619;
            }
            return hash;
        }

        public static bool Validar(string usuario, string clave, uint valor)
        {
            return valor != 0 && Encriptar(usuario, clave) == valor;
        }
    }
}
