/*
 * Follows the catalog-side steps of copying, restoring and creating databases, using a clean
 * catalog and one shared directory per database code. Because the server is a closed port, any
 * step that reaches SQL Server throws SqlException. The tests then check which events fired and
 * what the catalog holds at that point. Argument order differs between use cases: RestaurarBanco
 * and CriarBancoFilho take the connection before the catalog, while AlterarBanco and
 * CriarNovoBanco take the catalog first.
 */
using Microsoft.Data.SqlClient;
using MuDbTools.UseCases.MuDbToolsDb.Banco;
using MuDbTools.UseCases.Negocio;
using MuDbTools.UseCases.SqlServer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MuDbTools.Tests
{
    /// <summary>
    /// SQL Server can't run here: these tests follow each operation up to the local server, which
    /// is a closed port.
    /// </summary>
    public class OperacoesTests
    {
        /// <summary>
        /// In SqlClient host syntax the part after the comma is the port, so this points at port 1
        /// on the loopback address.
        /// </summary>
        private static readonly DadosConexao semSqlServer = new() { Host = "127.0.0.1,1", Usuario = "sa", Senha = "segredo" };

        [Fact]
        public void Copia_de_banco_parte_do_arquivo_mais_novo_do_pai()
        {
            using var db = Ambiente.CatalogoLimpo();
            // The parent gets an older file from a day ago. A newer file is then written to its
            // shared directory and registered, so the copy has to choose by CriadoEm.
            Ambiente.CriarBanco(db, "1", "Vendas", nomeArquivo: "1_antigo.bak", criadoEm: DateTime.UtcNow.AddDays(-1));
            File.WriteAllText(Path.Combine(DiretorioCompartilhado._("1"), "1_novo.bak"), "backup novo");
            db.Bancos.Find("1").Arquivos.Add(new Entidades.ArquivoBanco() { NomeArquivo = "1_novo.bak", CriadoEm = DateTime.UtcNow, OidCriadoPor = 1 });
            db.SaveChanges();

            // UsarCodigoComoNome makes the child take its code as its name, so Nome is ignored.
            // RBang succeeding shows this path completes without the closed SQL Server.
            var codigo = new CriarBancoFilho()._(new() { CodigoBancoPai = "1", Nome = "ignorado", OidUsuario = 2, UsarCodigoComoNome = true }, semSqlServer, db).RBang().Codigo;

            var filho = new BuscarBancos()._(db, new() { CodigoAproximado = codigo }).RBang().Bancos.Single();
            Assert.Equal(("2", "2", "Bruno", "1"), (filho.Codigo, filho.Nome, filho.CriadoPor, filho.BancoPai.Codigo));
            var arquivo = new ListarArquivosBanco()._(new() { CodigoBanco = "2" }, db).RBang().ArquivosBanco.Single();
            Assert.Equal("backup novo", File.ReadAllText(Path.Combine(DiretorioCompartilhado._("2"), arquivo.NomeArquivo)));
        }

        [Fact]
        public void Download_traz_o_arquivo_mais_novo_para_a_pasta_de_trabalho_antes_de_restaurar()
        {
            using var db = Ambiente.CatalogoLimpo();
            // Saving an empty drive puts the working directory under the temp path, where the
            // download lands.
            DriveDeDiretorios.Salvar("");
            Ambiente.CriarBanco(db, "1", "Vendas", nomeArquivo: "1_download.bak");

            var eventos = new List<string>();
            var restaurarBanco = new RestaurarBanco();
            restaurarBanco.OnBaixandoArquivo += (indice, total) => eventos.Add($"baixando {indice} de {total}");
            restaurarBanco.OnRestaurandoBackup += () => eventos.Add("restaurando");

            // The download and the restoring event both happen before the restore reaches the
            // server and throws. The .bak file is still in the working directory afterwards,
            // despite ExcluirBakAposRestauracao being set.
            Assert.ThrowsAny<SqlException>(() => restaurarBanco._(new() { CodigoBanco = "1", NomeBancoLocal = "Vendas", ExcluirBakAposRestauracao = true }, semSqlServer with { Banco = "Vendas" }, db));

            Assert.Equal(new[] { "baixando 1 de 1", "restaurando" }, eventos);
            Assert.Equal("backup de 1", File.ReadAllText(Path.Combine(DriveDeDiretorios.ObterDiretorioDeTrabalho(), "1_download.bak")));
        }

        [Fact]
        public void Download_e_copia_de_banco_sem_arquivo_ou_inexistente_sao_falhas()
        {
            using var db = Ambiente.CatalogoLimpo();
            var banco = Ambiente.CriarBanco(db, "1", "Vendas");
            db.ArquivosBanco.RemoveRange(banco.Arquivos);
            db.SaveChanges();

            // A database with no files fails with E0003 for both restore and copy, and an unknown
            // code fails with E0002. All three come back as results rather than being thrown.
            Assert.Equal("E0003", new RestaurarBanco()._(new() { CodigoBanco = "1", NomeBancoLocal = "Vendas" }, semSqlServer, db).Erro.CodigoErro);
            Assert.Equal("E0003", new CriarBancoFilho()._(new() { CodigoBancoPai = "1", Nome = "Copia", OidUsuario = 1 }, semSqlServer, db).Erro.CodigoErro);
            Assert.Equal("E0002", new AlterarBanco()._(new() { CodigoBanco = "9", NomeBancoLocal = "Vendas", OidUsuario = 1 }, db, semSqlServer).Erro.CodigoErro);
        }

        [Fact]
        public void Novo_banco_pede_nome_ao_usuario_e_faz_backup_antes_de_registrar()
        {
            using var db = Ambiente.CatalogoLimpo();

            // A blank NomeBancoLocal (even a single space) is rejected with E0005 before any
            // server call, as is a missing Nome without UsarCodigoComoNome.
            var semBancoLocal = new CriarNovoBanco()._(new() { NomeBancoLocal = " ", Nome = "Vendas", OidUsuario = 1 }, db, new ObterProximoCodigoBanco(), semSqlServer);
            Assert.Equal("E0005", semBancoLocal.Erro.CodigoErro);
            var semNome = new CriarNovoBanco()._(new() { NomeBancoLocal = "Vendas", OidUsuario = 1 }, db, new ObterProximoCodigoBanco(), semSqlServer);
            Assert.Equal("E0005", semNome.Erro.CodigoErro);

            var eventos = new List<string>();
            var criarNovoBanco = new CriarNovoBanco();
            criarNovoBanco.OnFazendoBackup += () => eventos.Add("backup");
            criarNovoBanco.OnRegistrandoBanco += () => eventos.Add("registrando");

            Assert.ThrowsAny<SqlException>(() => criarNovoBanco._(new() { NomeBancoLocal = "Vendas", OidUsuario = 1, UsarCodigoComoNome = true }, db, new ObterProximoCodigoBanco(), semSqlServer));
            // Registration waits for a successful backup: once the backup throws,
            // OnRegistrandoBanco never fires and the catalog stays empty.
            Assert.Equal(new[] { "backup" }, eventos);
            Assert.Empty(db.Bancos.ToList());
        }
    }
}
