/*
 * Locks a banco for a user by setting OidUsuarioBloqueio after ObterBanco succeeds; a failed
 * lookup is passed on with its Erro.
 */
using MuDbTools.DB;
using MuDbTools.Utils;

namespace MuDbTools.UseCases.Negocio
{
    public class BloquearBanco
    {
        public class Input
        {
            public string CodigoBanco { get; set; }
            public int OidUsuario { get; set; }
        }

        /// <summary>
        /// A banco that someone already holds stays with that user: E0005 names who holds it.
        /// </summary>
        public ResultadoOperacao<bool> _(Input input, MuDbToolsDBContext db)
        {
            var resultadoBanco = new ObterBanco()._(input.CodigoBanco, db);
            if (resultadoBanco.Status == StatusOperacao.Falha)
            {
                return ResultadoOperacao<bool>.Falha(resultadoBanco.Erro);
            }

            var banco = resultadoBanco.Resultado;
            // Any holder blocks the call, even the same user, so locking a banco twice gives E0005
            // instead of a second success.
            if (banco.OidUsuarioBloqueio != null)
            {
                return ResultadoOperacao<bool>.Falha("E0005", $"O banco {banco.Nome} já está bloqueado por {banco.UsuarioBloqueio.Nome}");
            }

            // The lock lasts until DesbloquearBanco or AlterarBanco sets this value back to null.
            banco.OidUsuarioBloqueio = input.OidUsuario;
            db.SaveChanges();

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
