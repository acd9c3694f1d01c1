/*
 * Reverts the local database named in the connection data to a snapshot, on a connection opened
 * from that same data.
 */
using MuDbTools.Utils;

namespace MuDbTools.UseCases.SqlServer
{
    public class RestaurarSnapshot
    {
        public class Input
        {
            /// <summary>
            /// Banco is the local database that goes back to the snapshot.
            /// </summary>
            public DadosConexao DadosConexao { get; set; }
            public string NomeSnapshot { get; set; }
        }

        public ResultadoOperacao<bool> _(Input input)
        {
            using var conexao = ConexaoSqlServer._(input.DadosConexao);

            // The three statements run as one dynamic batch: single user disconnects other
            // sessions, the restore reverts the data, and multi user opens access again.
            // QUOTENAME(@snapshot, '''') turns the snapshot name into a string literal, because
            // FROM DATABASE_SNAPSHOT takes a quoted name, while the database itself is quoted in
            // brackets as an identifier.
            ConexaoSqlServer.Comando(conexao, @"
                DECLARE @sql nvarchar(max) = N'ALTER DATABASE ' + QUOTENAME(@banco) + N' SET SINGLE_USER WITH ROLLBACK IMMEDIATE; '
                    + N'RESTORE DATABASE ' + QUOTENAME(@banco) + N' FROM DATABASE_SNAPSHOT = ' + QUOTENAME(@snapshot, '''') + N'; '
                    + N'ALTER DATABASE ' + QUOTENAME(@banco) + N' SET MULTI_USER';
                EXEC sp_executesql @sql;",
                ("@banco", input.DadosConexao.Banco), ("@snapshot", input.NomeSnapshot)).ExecuteNonQuery();

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
