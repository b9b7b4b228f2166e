/*
 * Maps one text tag of an email to the EmailTag table, linked by IdEmail. The attributes alone
 * define the mapping, because Config is empty.
 */
using EmailServer.DATA.Interface;

using Microsoft.EntityFrameworkCore;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EmailServer.DATA.Entities
{
    [Table("EmailTag")]
    public class EmailTag : IConfigurableEntity
    {
        [Key]
        public int Id { get; set; }
        [ForeignKey("Email")]
        public int IdEmail { get; set; }
        public Email? Email { get; set; }
        public string? Tag { get; set; }
        void IConfigurableEntity.Config(ModelBuilder modelBuilder)
        {
        }
    }
}
