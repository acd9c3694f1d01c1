using Microsoft.EntityFrameworkCore;
using Npgsql;
using System;

namespace MuDbTools.DB
{
    public class ObterDBContext
    {
        public class DadosDeAcesso
        {
            public string Host { get; set; }
            public string Usuario { get; set; }
            public string Senha { get; set; }
            public string Banco { get; set; }
        }

        /// <summary>
        /// A context on the catalog database (PostgreSQL) with the access data that the callback
        /// gives; the schema is created from the model when the database has none.
        /// </summary>
        public MuDbToolsDBContext _(Func<DadosDeAcesso> obterDadosDeAcesso)
        {
            var dadosDeAcesso = obterDadosDeAcesso();

            var connectionString = new NpgsqlConnectionStringBuilder()
            {
                Host = dadosDeAcesso.Host,
                Username = dadosDeAcesso.Usuario,
                Password = dadosDeAcesso.Senha,
                Database = dadosDeAcesso.Banco
            }.ConnectionString;

            var dbContext = new MuDbToolsDBContext(new DbContextOptionsBuilder<MuDbToolsDBContext>().UseNpgsql(connectionString).Options);
            dbContext.Database.EnsureCreated();

            return dbContext;
        }
    }
}
