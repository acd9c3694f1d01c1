/*
 * Overwrites a banco's name and description after ObterBanco succeeds; a failed lookup is passed
 * on with its Erro.
 */
using MuDbTools.DB;
using MuDbTools.Utils;

namespace MuDbTools.UseCases.Negocio
{
    public class AlterarInformacoesBanco
    {
        public class Input
        {
            public string CodigoBanco { get; set; }
            public string Nome { get; set; }
            public string Descricao { get; set; }
            public int OidUsuario { get; set; }
        }

        public ResultadoOperacao<bool> _(Input input, MuDbToolsDBContext db)
        {
            var resultadoBanco = new ObterBanco()._(input.CodigoBanco, db);
            if (resultadoBanco.Status == StatusOperacao.Falha)
            {
                return ResultadoOperacao<bool>.Falha(resultadoBanco.Erro);
            }

            // Both values are stored as given, so a null or blank Nome replaces the stored one;
            // unlike CriarNovoBanco, the name is not checked here.
            resultadoBanco.Resultado.Nome = input.Nome;
            resultadoBanco.Resultado.Descricao = input.Descricao;
            db.SaveChanges();

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
