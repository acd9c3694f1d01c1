using MuDbTools.DB;
using MuDbTools.UseCases.SqlServer;
using MuDbTools.Utils;
using System;
using System.IO;

namespace MuDbTools.UseCases.Negocio
{
    public class RestaurarBanco
    {
        /// <summary>
        /// Index of the file being fetched (from 1) and number of files.
        /// </summary>
        public event Action<int, int> OnBaixandoArquivo;
        public event Action OnRestaurandoBackup;

        public class Input
        {
            public string CodigoBanco { get; set; }
            public string NomeBancoLocal { get; set; }
            public bool ExcluirBakAposRestauracao { get; set; }
        }

        /// <summary>
        /// Fetches the banco's newest file from the shared folder into the work folder and
        /// restores it as the local database NomeBancoLocal, overwriting one of that name.
        /// </summary>
        public ResultadoOperacao<bool> _(Input input, DadosConexao dadosConexao, MuDbToolsDBContext db)
        {
            var resultadoBanco = new ObterBanco()._(input.CodigoBanco, db);
            if (resultadoBanco.Status == StatusOperacao.Falha)
            {
                return ResultadoOperacao<bool>.Falha(resultadoBanco.Erro);
            }

            var resultadoArquivo = new ObterArquivoMaisRecente()._(resultadoBanco.Resultado);
            if (resultadoArquivo.Status == StatusOperacao.Falha)
            {
                return ResultadoOperacao<bool>.Falha(resultadoArquivo.Erro);
            }

            OnBaixandoArquivo?.Invoke(1, 1);
            var arquivoLocal = Path.Combine(DriveDeDiretorios.ObterDiretorioDeTrabalho(), resultadoArquivo.Resultado.NomeArquivo);
            File.Copy(Path.Combine(DiretorioCompartilhado._(input.CodigoBanco), resultadoArquivo.Resultado.NomeArquivo), arquivoLocal, true);

            OnRestaurandoBackup?.Invoke();
            new RestaurarBackupBanco()._(new() { NomeBanco = input.NomeBancoLocal, Arquivo = arquivoLocal }, dadosConexao).RBang();

            if (input.ExcluirBakAposRestauracao)
            {
                File.Delete(arquivoLocal);
            }

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
