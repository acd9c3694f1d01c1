namespace MuDbTools
{
    public class ObterVersao
    {
        /// <summary>
        /// Version of the program, as major.minor.build.
        /// </summary>
        public static string _()
        {
            return typeof(ObterVersao).Assembly.GetName().Version.ToString(3);
        }
    }
}
