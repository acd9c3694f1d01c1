using System;
using System.Text;

namespace MuDbTools
{
    public class ObterStackTraceCompleta
    {
        /// <summary>
        /// Message and stack trace of the exception and of each inner exception, outermost first.
        /// </summary>
        public static string _(Exception e)
        {
            var texto = new StringBuilder();

            for (var excecao = e; excecao != null; excecao = excecao.InnerException)
            {
                texto.AppendLine($"{excecao.GetType().FullName}: {excecao.Message}");
                texto.AppendLine(excecao.StackTrace);
            }

            return texto.ToString();
        }
    }
}
