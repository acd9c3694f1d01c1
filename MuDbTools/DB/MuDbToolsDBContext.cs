/*
 * Configures the EF Core model for the catalog: the keys, the links from bancos and files to the
 * users who created or lock them, and a banco's self-link to its parent. Each catalog use case
 * receives an instance of this context and calls SaveChanges itself.
 */
using Microsoft.EntityFrameworkCore;
using MuDbTools.Entidades;

namespace MuDbTools.DB
{
    /// <summary>
    /// The shared catalog of bancos, their backup files and users.
    /// </summary>
    public class MuDbToolsDBContext : DbContext
    {
        public MuDbToolsDBContext(DbContextOptions<MuDbToolsDBContext> options) : base(options)
        {
        }

        public DbSet<Banco> Bancos { get; set; }
        public DbSet<ArquivoBanco> ArquivosBanco { get; set; }
        public DbSet<Usuario> Usuarios { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Usuario>().HasKey(u => u.Oid);
            // The database never generates a user's Oid, so code that inserts a Usuario must set
            // the key itself.
            modelBuilder.Entity<Usuario>().Property(u => u.Oid).ValueGeneratedNever();

            modelBuilder.Entity<Banco>().HasKey(b => b.Codigo);
            modelBuilder.Entity<Banco>().HasOne(b => b.CriadoPor).WithMany().HasForeignKey(b => b.OidCriadoPor);
            modelBuilder.Entity<Banco>().HasOne(b => b.UsuarioBloqueio).WithMany().HasForeignKey(b => b.OidUsuarioBloqueio);
            // When a parent banco is deleted, its children keep their rows and CodigoBancoPai
            // becomes null.
            modelBuilder.Entity<Banco>().HasOne(b => b.BancoPai).WithMany().HasForeignKey(b => b.CodigoBancoPai).OnDelete(DeleteBehavior.SetNull);
            // Because the link is required, EF Core's default cascade deletes a banco's files
            // along with it.
            modelBuilder.Entity<Banco>().HasMany(b => b.Arquivos).WithOne(a => a.Banco).HasForeignKey(a => a.CodigoBanco).IsRequired();

            modelBuilder.Entity<ArquivoBanco>().HasOne(a => a.CriadoPor).WithMany().HasForeignKey(a => a.OidCriadoPor);
        }
    }
}
