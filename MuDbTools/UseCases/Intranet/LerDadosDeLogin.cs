/*
 * Reads the login saved in DadosSalvos and returns it as a success, never as a failure; the saved
 * Usuario is exposed as Login.
 */
using MuDbTools.Utils;

namespace MuDbTools.UseCases.Intranet
{
    public class LerDadosDeLogin
    {
        /// <summary>
        /// Both fields are null when no login is saved.
        /// </summary>
        public class Output
        {
            public string Login { get; set; }
            public string Senha { get; set; }
        }

        public ResultadoOperacao<Output> _()
        {
            var dadosDeLogin = DadosSalvos.Ler().DadosDeLogin;

            // The ?. leaves both fields null instead of throwing when no login was saved.
            return ResultadoOperacao<Output>.Sucesso(new Output() { Login = dadosDeLogin?.Usuario, Senha = dadosDeLogin?.Senha });
        }
    }
}
