using MuDbTools.Utils;
using System;
using System.IO;

namespace MuDbTools
{
    /// <summary>
    /// Writes to a log file of the day, beside the saved data.
    /// </summary>
    public class Log
    {
        private string nome;

        public Log(string nome)
        {
            this.nome = nome;
        }

        public void Error(string mensagem)
        {
            Directory.CreateDirectory(DadosSalvos.Diretorio);

            lock (typeof(Log))
            {
                File.AppendAllText(Path.Combine(DadosSalvos.Diretorio, $"log_{DateTime.Now:yyyyMMdd}.txt"), $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} ERRO [{nome}] {mensagem}\n");
            }
        }
    }
}
