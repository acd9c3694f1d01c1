/*
 * Replaces the saved DadosDeAcessoBancoMuDbTools with the given host, login and password through
 * DadosSalvos.Alterar. Nothing is checked, so the result is always success.
 */
using MuDbTools.Utils;

namespace MuDbTools.UseCases.MuDbToolsDb
{
    public class SalvarDadosDeAcessoBancoMuDbTools
    {
        public class Input
        {
            public string Host { get; set; }
            public string Login { get; set; }
            public string Senha { get; set; }
        }

        public ResultadoOperacao<bool> _(Input input)
        {
            DadosSalvos.Alterar(d => d.DadosDeAcessoBancoMuDbTools = new DadosSalvos.DadosDeAcesso() { Host = input.Host, Login = input.Login, Senha = input.Senha });

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
