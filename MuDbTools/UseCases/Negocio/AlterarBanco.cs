/*
 * Records a new version of a banco. After ObterBanco succeeds, EnviarArquivoBanco runs on the
 * local database, and its return value becomes the NomeArquivo of a new ArquivoBanco. That file is
 * stamped with the current UTC time, the user and the change text, and the same SaveChanges also
 * clears the lock.
 */
using MuDbTools.DB;
using MuDbTools.Entidades;
using MuDbTools.Utils;
using System;

namespace MuDbTools.UseCases.Negocio
{
    public class AlterarBanco
    {
        public class Input
        {
            public string CodigoBanco { get; set; }
            public string DescricaoAlteracao { get; set; }
            public int OidUsuario { get; set; }
            public string NomeBancoLocal { get; set; }
        }

        /// <summary>
        /// The local database becomes the banco's newest file, with the change text; saving ends
        /// the user's lock on the banco.
        /// </summary>
        public ResultadoOperacao<bool> _(Input input, MuDbToolsDBContext db, DadosConexao dadosConexao)
        {
            var resultadoBanco = new ObterBanco()._(input.CodigoBanco, db);
            if (resultadoBanco.Status == StatusOperacao.Falha)
            {
                return ResultadoOperacao<bool>.Falha(resultadoBanco.Erro);
            }

            // This runs before anything is saved, so if it throws, the catalog is left exactly as
            // it was.
            var nomeArquivo = new EnviarArquivoBanco()._(input.CodigoBanco, input.NomeBancoLocal, dadosConexao);

            resultadoBanco.Resultado.Arquivos.Add(new ArquivoBanco() { NomeArquivo = nomeArquivo, CriadoEm = DateTime.UtcNow, OidCriadoPor = input.OidUsuario, Alteracao = input.DescricaoAlteracao });
            // The lock is cleared no matter who holds it, because OidUsuario is not compared with
            // OidUsuarioBloqueio.
            resultadoBanco.Resultado.OidUsuarioBloqueio = null;
            db.SaveChanges();

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
