/*
 * Contract for company login and for checking whether a company Id or RUT exists.
 */
using EmailServer.DATA.Class;

namespace EmailServer.DATA.Interface
{
    public interface IAuthService
    {
        Task<EmpresaToken?> ValidarUsuarioAsync(string username, string password);
        Task<bool> ExistAsync(int id);
        Task<bool> ExistRutAsync(string rut);
    }
}
