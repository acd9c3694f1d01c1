/*
 * Creates a banco copied from an existing one. It loads the parent with its files, picks the
 * parent's newest file, takes the next numeric code and copies that file into the new code's
 * shared folder. Only then does it record the banco and its first file in the catalog. A missing
 * parent gives E0002 and a parent without files gives E0003, both before any folder or row is
 * written.
 */
using MuDbTools.DB;
using MuDbTools.Entidades;
using MuDbTools.UseCases.MuDbToolsDb.Banco;
using MuDbTools.Utils;
using System;
using System.IO;

namespace MuDbTools.UseCases.Negocio
{
    public class CriarBancoFilho
    {
        public class Input
        {
            public string CodigoBancoPai { get; set; }
            public string Nome { get; set; }
            public int OidUsuario { get; set; }
            /// <summary>
            /// The new banco's code becomes its name, and Nome is ignored.
            /// </summary>
            public bool UsarCodigoComoNome { get; set; }
        }

        public class Output
        {
            public string Codigo { get; set; }
        }

        /// <summary>
        /// A new banco copied from the parent: its first file is a copy of the parent's newest
        /// file, in the shared folder, so the local SQL Server is not needed.
        /// </summary>
        public ResultadoOperacao<Output> _(Input input, DadosConexao dadosConexao, MuDbToolsDBContext db)
        {
            // ObterBanco includes Arquivos, which ObterArquivoMaisRecente needs in order to find
            // the newest file.
            var resultadoBanco = new ObterBanco()._(input.CodigoBancoPai, db);
            if (resultadoBanco.Status == StatusOperacao.Falha)
            {
                return ResultadoOperacao<Output>.Falha(resultadoBanco.Erro);
            }

            var resultadoArquivo = new ObterArquivoMaisRecente()._(resultadoBanco.Resultado);
            if (resultadoArquivo.Status == StatusOperacao.Falha)
            {
                return ResultadoOperacao<Output>.Falha(resultadoArquivo.Erro);
            }

            // ObterProximoCodigoBanco only returns success, so RBang just unwraps it; with codes
            // 1, 2 and 7 in the catalog, the new code is 8.
            var codigo = new ObterProximoCodigoBanco()._(db).RBang().Codigo;
            // The name is the new code, an underscore and the local time as yyyyMMddHHmmss, the
            // same pattern EnviarArquivoBanco uses.
            var nomeArquivo = $"{codigo}_{DateTime.Now:yyyyMMddHHmmss}.bak";

            // File.Copy needs the destination folder to exist; CreateDirectory does nothing when
            // it already does.
            Directory.CreateDirectory(DiretorioCompartilhado._(codigo));
            // Without the overwrite flag, File.Copy throws if a file of that name is already in
            // the new folder.
            File.Copy(Path.Combine(DiretorioCompartilhado._(input.CodigoBancoPai), resultadoArquivo.Resultado.NomeArquivo), Path.Combine(DiretorioCompartilhado._(codigo), nomeArquivo));

            // The first file goes in through Arquivos, so a single SaveChanges inserts both rows;
            // CriadoEm is what ObterArquivoMaisRecente orders by.
            db.Bancos.Add(new Banco()
            {
                Codigo = codigo,
                Nome = input.UsarCodigoComoNome ? codigo : input.Nome,
                CodigoBancoPai = input.CodigoBancoPai,
                OidCriadoPor = input.OidUsuario,
                Arquivos = { new ArquivoBanco() { NomeArquivo = nomeArquivo, CriadoEm = DateTime.UtcNow, OidCriadoPor = input.OidUsuario } }
            });
            db.SaveChanges();

            return ResultadoOperacao<Output>.Sucesso(new Output() { Codigo = codigo });
        }
    }
}
