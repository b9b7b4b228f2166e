/*
 * Maps an email attachment, stored as raw bytes with its file name, to the EmailAdjunto table.
 * Each row points to its Email through IdEmail, and Config adds no fluent settings.
 */
using EmailServer.DATA.Interface;

using Microsoft.EntityFrameworkCore;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EmailServer.DATA.Entities
{
    [Table("EmailAdjunto")]
    public class EmailAdjunto : IConfigurableEntity
    {
        [Key]
        public int Id { get; set; }
        [ForeignKey("Email")]
        public int IdEmail { get; set; }
        public Email? Email { get; set; }
        public byte[]? Adjunto { get; set; }
        public string? NombreAdjunto { get; set; }
        void IConfigurableEntity.Config(ModelBuilder modelBuilder)
        {
        }
    }
}
