/*
 * Entity Framework Core context exposing five entity sets stored in PostgreSQL, with the
 * connection string read from the injected configuration when the context is configured. Entity
 * mappings come from every IConfigurableEntity implementation found in this assembly.
 */
using System;
using System.Linq;
using EmailServer.DATA.Entities;
using EmailServer.DATA.Interface;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace EmailServer.DATA
{
    public class DataContext : DbContext
    {
        private IConfiguration _configuration;
        public DataContext() { }

        public DbSet<Email> Emails { get; set; }
        public DbSet<EmailAdjunto> EmailAdjuntos { get; set; }
        public DbSet<Empresa> Empresas { get; set; }
        public DbSet<EmailTracking> EmailTrackings { get; set; }
        public DbSet<EmailTag> EmailTags { get; set; }
        /// <summary>
        /// Options go to the base context; the configuration is kept because OnConfiguring reads
        /// the connection string from it.
        /// </summary>
        public DataContext(DbContextOptions<DataContext> options, IConfiguration configuration) : base(options)
        {
            _configuration = configuration;
        }
        protected override void OnConfiguring(DbContextOptionsBuilder options)
        {
            options.UseNpgsql(_configuration.GetConnectionString("MyWebApiConection"));
            options.EnableSensitiveDataLogging(true);
        }
        protected override void OnModelCreating(ModelBuilder builder)
        {

            ConfigEntities(builder);
            base.OnModelCreating(builder);
        }

        private void ConfigEntities(ModelBuilder modelBuilder)
        {
            // Scans every type in this context's assembly; each non-interface type assignable to
            // IConfigurableEntity is created through its parameterless constructor and adds its
            // mappings to the shared builder.
            foreach (var type in GetType().Assembly.GetTypes().Where(s => s.IsInterface == false && typeof(IConfigurableEntity).IsAssignableFrom(s)))
            {
                var config = Activator.CreateInstance(type);
                if (config != null)
                    ((IConfigurableEntity)config).Config(modelBuilder);
            }
        }



    }
}
