/*
 * Rewrites the change text of one file, found directly in ArquivosBanco by banco code and file
 * name, without going through ObterBanco.
 */
using MuDbTools.DB;
using MuDbTools.Utils;
using System.Linq;

namespace MuDbTools.UseCases.Negocio
{
    public class AlterarInformacoesArquivoBanco
    {
        public class Input
        {
            public string CodigoBanco { get; set; }
            public string NomeArquivo { get; set; }
            public string Alteracao { get; set; }
            public int OidUsuario { get; set; }
        }

        public ResultadoOperacao<bool> _(Input input, MuDbToolsDBContext db)
        {
            // A file is identified by the pair (CodigoBanco, NomeArquivo); if several rows match,
            // only the first one found is changed.
            var arquivo = db.ArquivosBanco.FirstOrDefault(a => a.CodigoBanco == input.CodigoBanco && a.NomeArquivo == input.NomeArquivo);

            if (arquivo == null)
            {
                // A banco code that does not exist also ends here with E0003, because the banco
                // itself is never looked up.
                return ResultadoOperacao<bool>.Falha("E0003", $"Arquivo {input.NomeArquivo} do banco {input.CodigoBanco} não encontrado");
            }

            arquivo.Alteracao = input.Alteracao;
            db.SaveChanges();

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
