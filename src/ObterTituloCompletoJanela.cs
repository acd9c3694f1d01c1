/*
 * Builds window titles. For example, "Login" gives "Login  MuDbTools - " followed by the version,
 * and a null or empty title drops the prefix.
 */
using MuDbTools;

namespace MuDbToolsGui
{
    public class ObterTituloCompletoJanela
    {
        public static string _(string titulo = null)
        {
            return (string.IsNullOrEmpty(titulo) ? "" : titulo + " ") + " MuDbTools - " + ObterVersao._();
        }
    }

}
