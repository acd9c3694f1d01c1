/*
 * Looks up the banco with ObterBanco and passes on its Erro if the lookup fails; otherwise it
 * replaces the tags and saves at once.
 */
using MuDbTools.DB;
using MuDbTools.UseCases.Negocio;
using MuDbTools.Utils;

namespace MuDbTools.UseCases.MuDbToolsDb.Banco.Tags
{
    public class EditarTags
    {
        public class Input
        {
            public string CodigoBanco { get; set; }
            public string[] Tags { get; set; }
        }

        /// <summary>
        /// The banco's tags become the ones given.
        /// </summary>
        public ResultadoOperacao<bool> _(Input input, MuDbToolsDBContext db)
        {
            var resultadoBanco = new ObterBanco()._(input.CodigoBanco, db);
            if (resultadoBanco.Status == StatusOperacao.Falha)
            {
                return ResultadoOperacao<bool>.Falha(resultadoBanco.Erro);
            }

            // The array is replaced whole, with no merging, so tags left out of the input are
            // dropped. Tags are kept exactly as given, including duplicates and case.
            resultadoBanco.Resultado.Tags = input.Tags;
            db.SaveChanges();

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
