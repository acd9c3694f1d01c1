/*
 * Terminates the whole process with exit code 0, from any thread.
 */
using System;

namespace MuDbToolsGui
{
    public class FecharAplicacao
    {
        public static void _()
        {
            Environment.Exit(0);
        }
    }
}
