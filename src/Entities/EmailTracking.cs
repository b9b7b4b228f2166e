/*
 * Stores the tracking events of a sent email, each with a registration time, result text, state
 * number and Mailgun id. It also defines the named states as a SmartEnum.
 */
using Ardalis.SmartEnum;

using EmailServer.DATA.Interface;

using Microsoft.EntityFrameworkCore;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EmailServer.DATA.Entities
{
    [Table("EmailTracking")]
    public class EmailTracking : IConfigurableEntity
    {
        [Key]
        public int Id { get; set; }
        [ForeignKey("Email")]
        public int IdEmail { get; set; }
        public Email? Email { get; set; }
        /// <summary>
        /// Set to local time when the object is created, so a new row has a timestamp before it is
        /// saved.
        /// </summary>
        public DateTime FechaRegistro { get; set; } = DateTime.Now;
        public string? Resultado { get; set; }
        public int IdEstado { get; set; }
        public string? IdMailgun { get; set; }
        void IConfigurableEntity.Config(ModelBuilder modelBuilder)
        {
            // The column holds the time without any zone, which matches the local DateTime.Now
            // default.
            modelBuilder.Entity<EmailTracking>().Property(s => s.FechaRegistro).HasColumnType("timestamp without time zone");
        }
    }
    /// <summary>
    /// Pairs each state name with a value from 1 to 6. IdEstado is a plain int, so nothing here
    /// makes it hold one of these values.
    /// </summary>
    public sealed class EmailTrackingEstado : SmartEnum<EmailTrackingEstado>
    {
        public static readonly EmailTrackingEstado EnviadoMailgun = new EmailTrackingEstado("Enviado Mailgun", 1);
        public static readonly EmailTrackingEstado Aceptado = new EmailTrackingEstado("Aceptado", 2);
        public static readonly EmailTrackingEstado Enviado = new EmailTrackingEstado("Enviado", 3);
        public static readonly EmailTrackingEstado Abierto = new EmailTrackingEstado("Abierto", 4);
        public static readonly EmailTrackingEstado Clickeado = new EmailTrackingEstado("Clickeado", 5);
        public static readonly EmailTrackingEstado Fallo = new EmailTrackingEstado("Fallo", 6);

        public EmailTrackingEstado(string name, int value) : base(name, value)
        {
        }
    }
}
