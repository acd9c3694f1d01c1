using MuDbTools.Utils;
using System.IO;

namespace MuDbTools.UseCases.SqlServer
{
    /// <summary>
    /// The drive on which the local SQL Server writes and reads the backup files.
    /// </summary>
    public class DriveDeDiretorios
    {
        public static void Salvar(string drive)
        {
            DadosSalvos.Alterar(d => d.Drive = drive);
        }

        /// <summary>
        /// Work folder of the backup files: MuDbTools on the saved drive, or in the temporary
        /// folder when the drive was left blank. It is created when missing.
        /// </summary>
        public static string ObterDiretorioDeTrabalho()
        {
            var drive = DadosSalvos.Ler().Drive;
            var diretorio = string.IsNullOrEmpty(drive) ? Path.Combine(Path.GetTempPath(), "MuDbTools") : drive + @":\MuDbTools";

            Directory.CreateDirectory(diretorio);

            return diretorio;
        }
    }
}
