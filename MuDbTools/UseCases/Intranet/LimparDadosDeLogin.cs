/*
 * Clears the saved login by setting DadosDeLogin to null through DadosSalvos.Alterar, and always
 * reports success.
 */
using MuDbTools.Utils;

namespace MuDbTools.UseCases.Intranet
{
    public class LimparDadosDeLogin
    {
        public ResultadoOperacao<bool> _()
        {
            DadosSalvos.Alterar(d => d.DadosDeLogin = null);

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
