/*
 * Replaces the saved DadosConexao with the given host, login and password, mapping Login to
 * Usuario and leaving Banco unset. Nothing is tried against the server, so the result is always
 * success.
 */
using MuDbTools.Utils;

namespace MuDbTools.UseCases.SqlServer
{
    public class SalvarDadosConexao
    {
        public class Input
        {
            public string Host { get; set; }
            public string Login { get; set; }
            public string Senha { get; set; }
        }

        public ResultadoOperacao<bool> _(Input input)
        {
            DadosSalvos.Alterar(d => d.DadosConexao = new DadosConexao() { Host = input.Host, Usuario = input.Login, Senha = input.Senha });

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
