using Microsoft.EntityFrameworkCore;
using MuDbTools.DB;
using MuDbTools.Entidades;
using MuDbTools.UseCases.Intranet;
using MuDbTools.UseCases.MuDbToolsDb;
using System;
using System.IO;
using System.Runtime.CompilerServices;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MuDbTools.Tests
{
    /// <summary>
    /// The tests' own folders for the saved data and the shared files, the intranet stand-in that
    /// .ci/run starts, and the catalog database whose access data it gives.
    /// </summary>
    public static class Ambiente
    {
        public static readonly string Diretorio = Path.Combine(Path.GetTempPath(), "MuDbTools.Tests", Guid.NewGuid().ToString("N"));

        private static ObterDBContext.DadosDeAcesso dadosDeAcesso;

        [ModuleInitializer]
        public static void Preparar()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Diretorio, "config"));
            Environment.SetEnvironmentVariable("MUDBTOOLS_ARQUIVOS", Path.Combine(Diretorio, "compartilhado"));
            Environment.SetEnvironmentVariable("MUDBTOOLS_INTRANET", Environment.GetEnvironmentVariable("MUDBTOOLS_INTRANET") ?? "http://127.0.0.1:5080/");
        }

        public static FazerLogin.Output Login(string usuario = "ana", string senha = "ana123")
        {
            return new FazerLogin()._(new() { Usuario = usuario, Senha = senha }).Result.RBang();
        }

        /// <summary>
        /// The catalog with only the users Ana Souza (oid 1) and Bruno Lima (oid 2), under
        /// other names than the intranet gives them.
        /// </summary>
        public static MuDbToolsDBContext CatalogoLimpo()
        {
            if (dadosDeAcesso == null)
            {
                var dados = new ObterDadosDeAcessoNaIntranet()._(new() { Token = Login().Token }).Result.RBang();
                dadosDeAcesso = new ObterDBContext.DadosDeAcesso() { Host = dados.Host, Usuario = dados.Usuario, Senha = dados.Senha, Banco = dados.Banco };
            }

            var db = new ObterDBContext()._(() => dadosDeAcesso);
            db.ArquivosBanco.ExecuteDelete();
            db.Bancos.ExecuteDelete();
            db.Usuarios.ExecuteDelete();
            db.Usuarios.AddRange(new Usuario() { Oid = 1, Nome = "Ana" }, new Usuario() { Oid = 2, Nome = "Bruno" });
            db.SaveChanges();

            return db;
        }

        /// <summary>
        /// A banco with one file, present in the shared folder.
        /// </summary>
        public static Banco CriarBanco(MuDbToolsDBContext db, string codigo, string nome, int oidCriadoPor = 1, string nomeArquivo = null, DateTime? criadoEm = null)
        {
            nomeArquivo ??= $"{codigo}_1.bak";
            Directory.CreateDirectory(Path.Combine(Diretorio, "compartilhado", codigo));
            File.WriteAllText(Path.Combine(Diretorio, "compartilhado", codigo, nomeArquivo), $"backup de {codigo}");

            var banco = new Banco()
            {
                Codigo = codigo,
                Nome = nome,
                OidCriadoPor = oidCriadoPor,
                Arquivos = { new ArquivoBanco() { NomeArquivo = nomeArquivo, CriadoEm = criadoEm ?? DateTime.UtcNow, OidCriadoPor = oidCriadoPor } }
            };
            db.Bancos.Add(banco);
            db.SaveChanges();

            return banco;
        }
    }
}
