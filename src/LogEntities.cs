/*
 * Database-first Entity Framework context for the log database, exposing the Traces set that
 * CoreLogger adds rows to.
 */
namespace Core.Logging
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public class LogEntities : DbContext
    {
        public LogEntities()
            : base("name=LogEntities")
        {
        }

        public LogEntities(string nameOrConnectionString)
            : base(nameOrConnectionString)
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here forces the model to be loaded from mapping metadata rather than built
            // by code-first conventions.
            throw new UnintentionalCodeFirstException();
        }

        public DbSet<Traces> Traces { get; set; }
    }
}
