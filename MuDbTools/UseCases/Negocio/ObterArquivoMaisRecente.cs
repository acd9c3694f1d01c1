using MuDbTools.Entidades;
using MuDbTools.Utils;
using System.Linq;

namespace MuDbTools.UseCases.Negocio
{
    public class ObterArquivoMaisRecente
    {
        /// <summary>
        /// The banco's newest file, its current state; E0003 when the banco has none.
        /// </summary>
        public ResultadoOperacao<ArquivoBanco> _(Banco banco)
        {
            var arquivo = banco.Arquivos.OrderByDescending(a => a.CriadoEm).FirstOrDefault();

            return arquivo == null ? ResultadoOperacao<ArquivoBanco>.Falha("E0003", $"O banco {banco.Codigo} não tem arquivos") : ResultadoOperacao<ArquivoBanco>.Sucesso(arquivo);
        }
    }
}
