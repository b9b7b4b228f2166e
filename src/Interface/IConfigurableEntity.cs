/*
 * Lets each entity add its own fluent model configuration.
 */
using EmailServer.DATA.Entities;

using Microsoft.EntityFrameworkCore;

namespace EmailServer.DATA.Interface
{
    internal interface IConfigurableEntity
    {
        internal void Config(ModelBuilder modelBuilder);
    }
}
