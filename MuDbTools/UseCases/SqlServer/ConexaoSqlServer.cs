using Microsoft.Data.SqlClient;

namespace MuDbTools.UseCases.SqlServer
{
    public class ConexaoSqlServer
    {
        /// <summary>
        /// An open connection to the master database of the local SQL Server.
        /// </summary>
        public static SqlConnection _(DadosConexao dadosConexao)
        {
            var conexao = new SqlConnection(new SqlConnectionStringBuilder()
            {
                DataSource = dadosConexao.Host,
                UserID = dadosConexao.Usuario,
                Password = dadosConexao.Senha,
                InitialCatalog = "master",
                TrustServerCertificate = true
            }.ConnectionString);

            conexao.Open();

            return conexao;
        }

        /// <summary>
        /// A command with no time limit, since backups and restores can take long; every value goes
        /// as a parameter.
        /// </summary>
        public static SqlCommand Comando(SqlConnection conexao, string sql, params (string Nome, object Valor)[] parametros)
        {
            var comando = new SqlCommand(sql, conexao) { CommandTimeout = 0 };

            foreach (var parametro in parametros)
            {
                comando.Parameters.AddWithValue(parametro.Nome, parametro.Valor);
            }

            return comando;
        }
    }
}
