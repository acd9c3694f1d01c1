/*
 * Replaces the saved DadosDeLogin with the given login and password through DadosSalvos.Alterar
 * and always reports success. LimparDadosDeLogin undoes this.
 */
using MuDbTools.Utils;

namespace MuDbTools.UseCases.Intranet
{
    public class SalvarDadosDeLogin
    {
        public class Input
        {
            public string Login { get; set; }
            public string Senha { get; set; }
        }

        public ResultadoOperacao<bool> _(Input input)
        {
            DadosSalvos.Alterar(d => d.DadosDeLogin = new DadosSalvos.Login() { Usuario = input.Login, Senha = input.Senha });

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
