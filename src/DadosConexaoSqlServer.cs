/*
 * Holds the SQL Server host, user and password in one process-wide instance, which _() creates on
 * its first call. The chained setters fill it, SetarDadosConexao copies a MuDbTools.DadosConexao
 * into it, and ObterDadosConexao copies its values out into a new DadosConexao.
 */
namespace MuDbToolsGui
{
    public class DadosConexaoSqlServer
    {
        public string Host { get; set; }
        public string Usuario { get; set; }
        public string Senha { get; set; }

        private static DadosConexaoSqlServer dadosConexaoSqlServer;

        public static DadosConexaoSqlServer _()
        {
            if (dadosConexaoSqlServer == null)
            {
                dadosConexaoSqlServer = new DadosConexaoSqlServer();
            }

            return dadosConexaoSqlServer;
        }

        /// <summary>
        /// Each setter writes to the shared instance from _(), not to the instance it is called on.
        /// It returns that shared instance, so calls can be chained.
        /// </summary>
        public DadosConexaoSqlServer SetarHost(string host)
        {
            _().Host = host;

            return dadosConexaoSqlServer;
        }

        public DadosConexaoSqlServer SetarUsuario(string usuario)
        {
            _().Usuario = usuario;

            return dadosConexaoSqlServer;
        }

        public DadosConexaoSqlServer SetarSenha(string senha)
        {
            _().Senha = senha;

            return dadosConexaoSqlServer;
        }

        public static MuDbTools.DadosConexao ObterDadosConexao()
        {
            return new MuDbTools.DadosConexao()
            {
                Host = _().Host,
                Usuario = _().Usuario,
                Senha = _().Senha
            };
        }

        public DadosConexaoSqlServer SetarDadosConexao(MuDbTools.DadosConexao dadosConexao)
        {
            return _().SetarHost(dadosConexao.Host).SetarUsuario(dadosConexao.Usuario).SetarSenha(dadosConexao.Senha);
        }
    }
}
