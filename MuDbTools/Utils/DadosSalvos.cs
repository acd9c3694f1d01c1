using System;
using System.IO;
using System.Text.Json;

namespace MuDbTools.Utils
{
    /// <summary>
    /// What the user chose to keep, in one JSON file of the user's application-data folder. Each
    /// part is saved or forgotten on its own and leaves the others as they are.
    /// </summary>
    public class DadosSalvos
    {
        public class Login
        {
            public string Usuario { get; set; }
            public string Senha { get; set; }
        }

        public class DadosDeAcesso
        {
            public string Host { get; set; }
            public string Login { get; set; }
            public string Senha { get; set; }
        }

        public DadosConexao DadosConexao { get; set; }
        public string Drive { get; set; }
        public Login DadosDeLogin { get; set; }
        public DadosDeAcesso DadosDeAcessoBancoMuDbTools { get; set; }

        public static string Diretorio => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MuDbTools");

        private static string Arquivo => Path.Combine(Diretorio, "dados.json");

        public static DadosSalvos Ler()
        {
            return File.Exists(Arquivo) ? JsonSerializer.Deserialize<DadosSalvos>(File.ReadAllText(Arquivo)) : new DadosSalvos();
        }

        public static void Alterar(Action<DadosSalvos> alteracao)
        {
            lock (typeof(DadosSalvos))
            {
                var dadosSalvos = Ler();
                alteracao(dadosSalvos);

                Directory.CreateDirectory(Diretorio);
                File.WriteAllText(Arquivo, JsonSerializer.Serialize(dadosSalvos));
            }
        }
    }
}
