/*
 * Clears the saved SQL Server connection by setting DadosConexao to null, so LerDadosConexaoSalvos
 * then returns null.
 */
using MuDbTools.Utils;

namespace MuDbTools.UseCases.SqlServer
{
    public class LimparDadosDeConexaoSalvos
    {
        public ResultadoOperacao<bool> _()
        {
            DadosSalvos.Alterar(d => d.DadosConexao = null);

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
