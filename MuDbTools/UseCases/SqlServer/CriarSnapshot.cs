/*
 * Creates a database snapshot of a local database in one dynamic T-SQL batch, on a connection
 * opened from dadosConexao.
 */
using MuDbTools.Utils;

namespace MuDbTools.UseCases.SqlServer
{
    public class CriarSnapshot
    {
        public class Input
        {
            public string NomeBanco { get; set; }
        }

        /// <summary>
        /// A snapshot of the local database named "banco_snapshot", with its files in the server's
        /// default data folder; an older snapshot of that name is replaced.
        /// </summary>
        public ResultadoOperacao<bool> _(Input input, DadosConexao dadosConexao)
        {
            using var conexao = ConexaoSqlServer._(dadosConexao);

            // The batch raises an error if the source database is missing. Otherwise it builds one
            // (NAME, FILENAME) entry for each data file (type 0 rows in sys.master_files; log
            // files are left out because a snapshot has none), naming each file
            // snapshot_logicalname.ss. It drops an existing snapshot of the same name in the same
            // EXEC. QUOTENAME and doubled quotes keep names with brackets or apostrophes intact
            // inside the dynamic SQL. For example, Vendas with data file Vendas_Data gives
            // Vendas_snapshot_Vendas_Data.ss.
            ConexaoSqlServer.Comando(conexao, @"
                IF DB_ID(@banco) IS NULL
                    THROW 50000, N'Banco não encontrado no SQL Server local', 1;

                DECLARE @diretorio nvarchar(4000) = CAST(SERVERPROPERTY('InstanceDefaultDataPath') AS nvarchar(4000));
                DECLARE @arquivos nvarchar(max);
                SELECT @arquivos = STRING_AGG(CAST(N'(NAME = ' + QUOTENAME(name) + N', FILENAME = N''' + REPLACE(@diretorio + @snapshot + N'_' + name + N'.ss', N'''', N'''''') + N''')' AS nvarchar(max)), N', ')
                FROM sys.master_files WHERE database_id = DB_ID(@banco) AND type = 0;

                DECLARE @sql nvarchar(max) = N'CREATE DATABASE ' + QUOTENAME(@snapshot) + N' ON ' + @arquivos + N' AS SNAPSHOT OF ' + QUOTENAME(@banco);
                IF DB_ID(@snapshot) IS NOT NULL
                    SET @sql = N'DROP DATABASE ' + QUOTENAME(@snapshot) + N'; ' + @sql;
                EXEC sp_executesql @sql;",
                ("@banco", input.NomeBanco), ("@snapshot", input.NomeBanco + "_snapshot")).ExecuteNonQuery();

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
