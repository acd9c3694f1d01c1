/*
 * Clears any lock on a banco, whoever holds it, and saves; unlocking a banco that is not locked
 * still succeeds.
 */
using MuDbTools.DB;
using MuDbTools.Utils;

namespace MuDbTools.UseCases.Negocio
{
    public class DesbloquearBanco
    {
        public class Input
        {
            public string CodigoBanco { get; set; }
        }

        public ResultadoOperacao<bool> _(Input input, MuDbToolsDBContext db)
        {
            // A code that is not found fails with ObterBanco's Erro instead of succeeding with
            // nothing changed.
            var resultadoBanco = new ObterBanco()._(input.CodigoBanco, db);
            if (resultadoBanco.Status == StatusOperacao.Falha)
            {
                return ResultadoOperacao<bool>.Falha(resultadoBanco.Erro);
            }

            resultadoBanco.Resultado.OidUsuarioBloqueio = null;
            db.SaveChanges();

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
