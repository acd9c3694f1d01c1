using System;
using System.IO;

namespace MuDbTools.UseCases.Negocio
{
    /// <summary>
    /// The shared folder of the backup files, named in the environment variable
    /// MUDBTOOLS_ARQUIVOS; each banco has a folder of its own, named after its code.
    /// </summary>
    public class DiretorioCompartilhado
    {
        public static string _(string codigoBanco)
        {
            return Path.Combine(Environment.GetEnvironmentVariable("MUDBTOOLS_ARQUIVOS"), codigoBanco);
        }
    }
}
