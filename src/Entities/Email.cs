using EmailServer.DATA.Interface;

using Microsoft.EntityFrameworkCore;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EmailServer.DATA.Entities
{
    [Table("Email")]
    public class Email : IConfigurableEntity
    {
        [Key]
        public int Id { get; set; }
        [ForeignKey("Empresa")]
        public int IdEmpresa { get; set; }
        public Empresa? Empresa { get; set; }
        public string? IdMailgun { get; set; }
        public int Envios { get; set; }
        public ICollection<EmailAdjunto> ListaAdjuntos { get; set; } = new List<EmailAdjunto>();
        public ICollection<EmailTag> ListaTag { get; set; } = new List<EmailTag>();
        public ICollection<EmailTracking> ListaTracking { get; set; } = new List<EmailTracking>();
        void IConfigurableEntity.Config(ModelBuilder modelBuilder)
        {
        }
    }
}
