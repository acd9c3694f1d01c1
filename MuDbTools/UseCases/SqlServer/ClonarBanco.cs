using MuDbTools.Utils;
using System;
using System.IO;

namespace MuDbTools.UseCases.SqlServer
{
    public class ClonarBanco
    {
        public class Input
        {
            public string BancoOrigem { get; set; }
            public string BancoDestino { get; set; }
        }

        /// <summary>
        /// A copy of a local database under another name, through a backup file in the work
        /// folder that is removed afterwards.
        /// </summary>
        public ResultadoOperacao<bool> _(Input input, DadosConexao dadosConexao)
        {
            var arquivo = Path.Combine(DriveDeDiretorios.ObterDiretorioDeTrabalho(), $"{input.BancoOrigem}_{DateTime.Now:yyyyMMddHHmmss}.bak");

            try
            {
                new FazerBackupBanco()._(new() { NomeBanco = input.BancoOrigem, Arquivo = arquivo }, dadosConexao).RBang();
                new RestaurarBackupBanco()._(new() { NomeBanco = input.BancoDestino, Arquivo = arquivo }, dadosConexao).RBang();
            }
            finally
            {
                File.Delete(arquivo);
            }

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
