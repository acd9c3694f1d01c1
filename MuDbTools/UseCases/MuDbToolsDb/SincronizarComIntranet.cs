using MuDbTools.DB;
using MuDbTools.UseCases.Intranet;
using MuDbTools.Utils;

namespace MuDbTools.UseCases.MuDbToolsDb
{
    public class SincronizarComIntranet
    {
        public class Input
        {
            public int Oid { get; set; }
            public string Token { get; set; }
        }

        /// <summary>
        /// Brings the name that the intranet gives to a user whom the catalog already holds; any
        /// other user gets E0006 and is left out of the catalog.
        /// </summary>
        public ResultadoOperacao<bool> _(Input input, MuDbToolsDBContext db, ObterDadosUsuario obterDadosUsuario)
        {
            var usuario = db.Usuarios.Find(input.Oid);

            if (usuario == null)
            {
                return ResultadoOperacao<bool>.Falha("E0006", $"Usuário {input.Oid} não cadastrado no banco do MuDbTools");
            }

            var resultadoDadosUsuario = obterDadosUsuario._(new ObterDadosUsuario.Input() { Oid = input.Oid, Token = input.Token }).Result;

            if (resultadoDadosUsuario.Status == StatusOperacao.Falha)
            {
                return ResultadoOperacao<bool>.Falha(resultadoDadosUsuario.Erro);
            }

            usuario.Nome = resultadoDadosUsuario.Resultado.Nome;
            db.SaveChanges();

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
