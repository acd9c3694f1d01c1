/*
 * Returns the DadosConexao read from DadosSalvos exactly as it is. This use case never fails, so
 * the caller must check the field instead.
 */
using MuDbTools.Utils;

namespace MuDbTools.UseCases.SqlServer
{
    public class LerDadosConexaoSalvos
    {
        public class Output
        {
            /// <summary>
            /// Null when no connection is saved.
            /// </summary>
            public DadosConexao DadosConexao { get; set; }
        }

        public ResultadoOperacao<Output> _()
        {
            return ResultadoOperacao<Output>.Sucesso(new Output() { DadosConexao = DadosSalvos.Ler().DadosConexao });
        }
    }
}
