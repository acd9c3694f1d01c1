/*
 * Restores a backup file onto the local SQL Server in three round trips on one connection: list
 * the files inside the backup, read the server's default data and log folders, then restore with a
 * MOVE for each file.
 */
using MuDbTools.Utils;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MuDbTools.UseCases.SqlServer
{
    public class RestaurarBackupBanco
    {
        public class Input
        {
            public string NomeBanco { get; set; }
            public string Arquivo { get; set; }
        }

        /// <summary>
        /// Restores the backup file as the local database NomeBanco, overwriting one of that name.
        /// The files of the database go to the server's default folders, named after NomeBanco, so
        /// that they never clash with the files of the database that was backed up.
        /// </summary>
        public ResultadoOperacao<bool> _(Input input, DadosConexao dadosConexao)
        {
            using var conexao = ConexaoSqlServer._(dadosConexao);

            var arquivos = new List<(string NomeLogico, string NomeFisico, string Tipo)>();
            // RESTORE FILELISTONLY returns one row for each file in the backup; Type "L" marks a
            // log file, and any other type counts as data here.
            using (var leitor = ConexaoSqlServer.Comando(conexao, "RESTORE FILELISTONLY FROM DISK = @arquivo", ("@arquivo", input.Arquivo)).ExecuteReader())
            {
                while (leitor.Read())
                {
                    arquivos.Add(((string)leitor["LogicalName"], (string)leitor["PhysicalName"], (string)leitor["Type"]));
                }
            }

            string diretorioDados, diretorioLog;
            // Both folders are read in one query; GetString throws if the server returns NULL for
            // either of them.
            using (var leitor = ConexaoSqlServer.Comando(conexao, "SELECT CAST(SERVERPROPERTY('InstanceDefaultDataPath') AS nvarchar(4000)), CAST(SERVERPROPERTY('InstanceDefaultLogPath') AS nvarchar(4000))").ExecuteReader())
            {
                leitor.Read();
                diretorioDados = leitor.GetString(0);
                diretorioLog = leitor.GetString(1);
            }

            var parametros = new List<(string, object)>() { ("@banco", input.NomeBanco), ("@arquivo", input.Arquivo) };
            var moves = new List<string>();
            // Only the extension of the original physical name is kept. For example, with
            // NomeBanco Teste, a log file named Vendas_Log stored as vendas_log.ldf moves to the
            // log folder followed by "Teste_Vendas_Log.ldf".
            for (int i = 0; i < arquivos.Count; i++)
            {
                var diretorio = arquivos[i].Tipo == "L" ? diretorioLog : diretorioDados;
                parametros.Add(($"@logico{i}", arquivos[i].NomeLogico));
                parametros.Add(($"@fisico{i}", diretorio + input.NomeBanco + "_" + arquivos[i].NomeLogico + Path.GetExtension(arquivos[i].NomeFisico)));
                // The SQL text contains only parameter names, while the logical names and paths
                // are sent as parameters; the index i keeps each pair apart.
                moves.Add($", MOVE @logico{i} TO @fisico{i}");
            }

            // ALTER DATABASE needs a literal name, so it runs through sp_executesql with
            // QUOTENAME, whereas RESTORE accepts @banco directly. SINGLE_USER WITH ROLLBACK
            // IMMEDIATE disconnects other sessions so the restore can take the database, and
            // REPLACE lets the restore overwrite it even when the backup came from a different
            // database.
            ConexaoSqlServer.Comando(conexao, @"
                IF DB_ID(@banco) IS NOT NULL
                BEGIN
                    DECLARE @sql nvarchar(max) = N'ALTER DATABASE ' + QUOTENAME(@banco) + N' SET SINGLE_USER WITH ROLLBACK IMMEDIATE';
                    EXEC sp_executesql @sql;
                END
                RESTORE DATABASE @banco FROM DISK = @arquivo WITH REPLACE" + string.Concat(moves), parametros.ToArray()).ExecuteNonQuery();

            return ResultadoOperacao<bool>.Sucesso(true);
        }
    }
}
