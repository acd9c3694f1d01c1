using MuDbTools.Utils;

namespace MuDbTools.UseCases.SqlServer
{
    public class FazerBackupBanco
    {
        public class Input
        {
            public string NomeBanco { get; set; }
            public string Arquivo { get; set; }
        }

        /// <summary>
        /// A full backup of the local database into the file, which it replaces; COPY_ONLY keeps
        /// the database's own backup chain as it is.
        /// </summary>
        public ResultadoOperacao<bool> _(Input input, DadosConexao dadosConexao)
        {
            using var conexao = ConexaoSqlServer._(dadosConexao);

            ConexaoSqlServer.Comando(conexao, "BACKUP DATABASE @banco TO DISK = @arquivo WITH INIT, COPY_ONLY", ("@banco", input.NomeBanco), ("@arquivo", input.Arquivo)).ExecuteNonQuery();

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
