using MuDbTools.UseCases.SqlServer;
using System;
using System.IO;

namespace MuDbTools.UseCases.Negocio
{
    /// <summary>
    /// A new file of a banco from a local database: backed up into the work folder, then moved
    /// to the banco's shared folder.
    /// </summary>
    public class EnviarArquivoBanco
    {
        public event Action OnFazendoUpload;

        /// <summary>
        /// Returns the name of the new file.
        /// </summary>
        public string _(string codigoBanco, string nomeBancoLocal, DadosConexao dadosConexao)
        {
            var nomeArquivo = $"{codigoBanco}_{DateTime.Now:yyyyMMddHHmmss}.bak";
            var arquivoLocal = Path.Combine(DriveDeDiretorios.ObterDiretorioDeTrabalho(), nomeArquivo);

            new FazerBackupBanco()._(new() { NomeBanco = nomeBancoLocal, Arquivo = arquivoLocal }, dadosConexao).RBang();

            OnFazendoUpload?.Invoke();
            Directory.CreateDirectory(DiretorioCompartilhado._(codigoBanco));
            File.Move(arquivoLocal, Path.Combine(DiretorioCompartilhado._(codigoBanco), nomeArquivo));

            return nomeArquivo;
        }
    }
}
