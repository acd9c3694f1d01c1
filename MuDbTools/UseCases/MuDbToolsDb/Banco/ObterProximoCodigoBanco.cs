using MuDbTools.DB;
using MuDbTools.Utils;
using System.Linq;

namespace MuDbTools.UseCases.MuDbToolsDb.Banco
{
    public class ObterProximoCodigoBanco
    {
        public class Output
        {
            public string Codigo { get; set; }
        }

        /// <summary>
        /// Codes are numbers: the next one follows the highest in the catalog, starting at 1.
        /// </summary>
        public ResultadoOperacao<Output> _(MuDbToolsDBContext db)
        {
            var maiorCodigo = db.Bancos.Select(b => b.Codigo).AsEnumerable().Select(int.Parse).DefaultIfEmpty(0).Max();

            return ResultadoOperacao<Output>.Sucesso(new Output() { Codigo = (maiorCodigo + 1).ToString() });
        }
    }
}
