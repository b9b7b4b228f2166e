/*
 * Maps a sending company: its RUT, which serves as the login name; a numeric Clave used in the
 * password check; and the Mailgun API key, domain and From address for its mail. Config seeds two
 * companies with the fixed Ids 1 and 2.
 */
using EmailServer.DATA.Interface;

using Microsoft.EntityFrameworkCore;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EmailServer.DATA.Entities
{
    [Table("Empresa")]
    public class Empresa : IConfigurableEntity
    {
        [Key]
        public int Id { get; set; }
        public string? Rut { get; set; }
        public string? Nombre { get; set; }
        public string? ApiKey { get; set; }
        /// <summary>
        /// Nullable; AuthService treats a null value as 0 when it validates a login.
        /// </summary>
        public uint? Clave { get; set; }
        public string? Dominio { get; set; }
        public string? De { get; set; }
        void IConfigurableEntity.Config(ModelBuilder modelBuilder)
        {
            #region Modelo Seed
            // HasData rows need explicit keys, and changing these values makes EF Core migrations
            // generate update or delete statements.
            modelBuilder.Entity<Empresa>().HasData(
                new Empresa
                {
                    Id = 1,
                    Nombre = "PROVEEDOR UNO SPA",
                    Rut = "11111111-1",
                    Dominio = "envios.proveedor.example",
                    ApiKey = "<MAILGUN_API_KEY_1>",
                    Clave = 0,
                    De = "Facturación <envios@proveedor.example>"
                },
                new Empresa
                {
                    Id = 2,
                    Nombre = "Cliente Dos",
                    Rut = "22222222-2",
                    Dominio = "dte.proveedor.example",
                    ApiKey = "<MAILGUN_API_KEY_2>",
                    Clave = 0,
                    De = "Facturación <dte@proveedor.example>"
                }
                );
            #endregion
        }
    }
}
