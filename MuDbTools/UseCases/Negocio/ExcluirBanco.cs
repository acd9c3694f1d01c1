using MuDbTools.DB;
using MuDbTools.Utils;
using System.IO;

namespace MuDbTools.UseCases.Negocio
{
    public class ExcluirBanco
    {
        public class Input
        {
            public string CodigoBanco { get; set; }
        }

        /// <summary>
        /// Removes the banco, its files from the catalog and from the shared folder; the bancos
        /// copied from it lose their parent.
        /// </summary>
        public ResultadoOperacao<bool> _(Input input, MuDbToolsDBContext db)
        {
            var resultadoBanco = new ObterBanco()._(input.CodigoBanco, db);
            if (resultadoBanco.Status == StatusOperacao.Falha)
            {
                return ResultadoOperacao<bool>.Falha(resultadoBanco.Erro);
            }

            db.Bancos.Remove(resultadoBanco.Resultado);
            db.SaveChanges();

            if (Directory.Exists(DiretorioCompartilhado._(input.CodigoBanco)))
            {
                Directory.Delete(DiretorioCompartilhado._(input.CodigoBanco), true);
            }

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
