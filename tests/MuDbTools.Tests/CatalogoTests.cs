/*
 * Runs the catalog use cases against a fresh catalog from Ambiente.CatalogoLimpo in each test, and
 * checks results through other use cases wherever it can. The name checks show that this catalog
 * already holds users 1 and 2. Together the tests pin down the search order, who owns a lock,
 * deletion with its side effects, editing, tag listing, the next-code rule and the intranet sync.
 */
using Microsoft.EntityFrameworkCore;
using MuDbTools.UseCases.Intranet;
using MuDbTools.UseCases.MuDbToolsDb;
using MuDbTools.UseCases.MuDbToolsDb.Banco;
using MuDbTools.UseCases.MuDbToolsDb.Banco.Tags;
using MuDbTools.UseCases.Negocio;
using MuDbTools.Utils;
using System;
using System.IO;
using System.Linq;

namespace MuDbTools.Tests
{
    public class CatalogoTests
    {
        [Fact]
        public void Busca_por_parte_do_codigo_ou_do_nome()
        {
            using var db = Ambiente.CatalogoLimpo();
            Ambiente.CriarBanco(db, "12", "Vendas");
            Ambiente.CriarBanco(db, "3", "Estoque");
            // Creator 2 differs from the creator of the other bancos, so the creator check further
            // down reads this banco's own join.
            var filho = Ambiente.CriarBanco(db, "21", "Vendas teste", oidCriadoPor: 2);
            filho.CodigoBancoPai = "12";
            // The parent link is saved before searching, so BuscarBancos can read the parent
            // through its join.
            db.SaveChanges();

            // Passing the same term as both code and name tests the OR between the two filters.
            string[] Buscar(string termo) => new BuscarBancos()._(db, new() { CodigoAproximado = termo, NomeAproximado = termo }).RBang().Bancos.Select(b => b.Codigo).ToArray();

            // "2" matches codes 12 and 21 and no name, and the shorter code comes first.
            Assert.Equal(new[] { "12", "21" }, Buscar("2"));
            // The upper-case term still matches both names that contain Vendas, which shows the
            // search ignores case; banco 3 is excluded.
            Assert.Equal(new[] { "12", "21" }, Buscar("VENDAS"));
            Assert.Equal(new[] { "3" }, Buscar("esto"));
            // Null terms list every banco sorted by code length and then by code, so 3 comes
            // before 12.
            Assert.Equal(new[] { "3", "12", "21" }, Buscar(null));

            // No name contains "21", so the term matches only banco 21 and Single finds exactly
            // one.
            var banco = new BuscarBancos()._(db, new() { CodigoAproximado = "21", NomeAproximado = "21" }).RBang().Bancos.Single();
            Assert.Equal("Bruno", banco.CriadoPor);
            Assert.Equal("Vendas", banco.BancoPai.Nome);
            Assert.Null(banco.DadosBloqueio);
        }

        [Fact]
        public void Bloqueio_fica_com_quem_bloqueou_ate_o_desbloqueio()
        {
            using var db = Ambiente.CatalogoLimpo();
            Ambiente.CriarBanco(db, "1", "Vendas");

            new BloquearBanco()._(new() { CodigoBanco = "1", OidUsuario = 1 }, db).RBang();

            var bloqueio = new BuscarBancos()._(db, new()).RBang().Bancos.Single().DadosBloqueio;
            // The lock reports user 1's Oid together with that user's name from the catalog.
            Assert.Equal((1, "Ana"), (bloqueio.OidUsuario, bloqueio.NomeUsuario));

            // A second user trying to lock gets E0005, and the message names the current holder.
            var outroUsuario = new BloquearBanco()._(new() { CodigoBanco = "1", OidUsuario = 2 }, db);
            Assert.Equal("E0005", outroUsuario.Erro.CodigoErro);
            Assert.Contains("Ana", outroUsuario.Erro.Mensagem);

            // The unlock takes no user, so it clears the lock whoever holds it.
            new DesbloquearBanco()._(new() { CodigoBanco = "1" }, db).RBang();
            Assert.Null(new BuscarBancos()._(db, new()).RBang().Bancos.Single().DadosBloqueio);
        }

        [Fact]
        public void Exclusao_remove_o_banco_e_seus_arquivos_e_os_filhos_perdem_o_pai()
        {
            using var db = Ambiente.CatalogoLimpo();
            Ambiente.CriarBanco(db, "1", "Vendas");
            var filho = Ambiente.CriarBanco(db, "2", "Vendas teste");
            filho.CodigoBancoPai = "1";
            db.SaveChanges();

            // Deleting banco 1 must remove its shared folder and its file row, while banco 2 stays
            // with its parent link set to null by the SetNull rule in the model.
            new ExcluirBanco()._(new() { CodigoBanco = "1" }, db).RBang();

            var restante = new BuscarBancos()._(db, new()).RBang().Bancos.Single();
            Assert.Equal("2", restante.Codigo);
            Assert.Null(restante.BancoPai);
            Assert.False(Directory.Exists(DiretorioCompartilhado._("1")));
            // Each seeded banco has one file, so a single row left means only banco 1's file went.
            Assert.Single(db.ArquivosBanco.ToList());
        }

        [Fact]
        public void Edicao_do_banco_e_do_texto_de_alteracao_de_um_arquivo()
        {
            using var db = Ambiente.CatalogoLimpo();
            // A CriadoEm one day in the past puts antigo.bak second in the newest-first list.
            Ambiente.CriarBanco(db, "1", "Vendas", nomeArquivo: "antigo.bak", criadoEm: DateTime.UtcNow.AddDays(-1));
            db.Bancos.Find("1").Arquivos.Add(new Entidades.ArquivoBanco() { NomeArquivo = "novo.bak", CriadoEm = DateTime.UtcNow, OidCriadoPor = 2 });
            db.SaveChanges();

            new AlterarInformacoesBanco()._(new() { CodigoBanco = "1", Nome = "Vendas 2026", Descricao = "Base de vendas", OidUsuario = 1 }, db).RBang();
            new AlterarInformacoesArquivoBanco()._(new() { CodigoBanco = "1", NomeArquivo = "antigo.bak", Alteracao = "Carga inicial", OidUsuario = 1 }, db).RBang();

            var banco = new BuscarBancos()._(db, new()).RBang().Bancos.Single();
            Assert.Equal(("Vendas 2026", "Base de vendas"), (banco.Nome, banco.Descricao));

            var arquivos = new ListarArquivosBanco()._(new() { CodigoBanco = "1" }, db).RBang().ArquivosBanco;
            // novo.bak was created later, so it comes first.
            Assert.Equal(new[] { "novo.bak", "antigo.bak" }, arquivos.Select(a => a.NomeArquivo));
            Assert.Equal(("Ana", "Carga inicial"), (arquivos[1].CriadoPorNome, arquivos[1].Alteracao));
            Assert.Equal("Bruno", arquivos[0].CriadoPorNome);

            // A file name that the banco does not have gives E0003.
            Assert.Equal("E0003", new AlterarInformacoesArquivoBanco()._(new() { CodigoBanco = "1", NomeArquivo = "outro.bak", Alteracao = "x", OidUsuario = 1 }, db).Erro.CodigoErro);
        }

        [Fact]
        public void Tags_editadas_aparecem_uma_vez_entre_as_existentes()
        {
            using var db = Ambiente.CatalogoLimpo();
            Ambiente.CriarBanco(db, "1", "Vendas");
            Ambiente.CriarBanco(db, "2", "Estoque");

            // Both bancos get "erp", so the listing of existing tags must return it only once.
            new EditarTags()._(new() { CodigoBanco = "1", Tags = new[] { "erp", "producao" } }, db).RBang();
            new EditarTags()._(new() { CodigoBanco = "2", Tags = new[] { "erp" } }, db).RBang();

            Assert.Equal(new[] { "erp", "producao" }, new BuscarBancos()._(db, new() { CodigoAproximado = "1" }).RBang().Bancos.Single().Tags);
            // The order of ListarTagsExistentes is not set, so the test sorts before comparing.
            Assert.Equal(new[] { "erp", "producao" }, new ListarTagsExistentes()._(db).RBang().Tags.OrderBy(t => t));
        }

        [Fact]
        public void Proximo_codigo_segue_o_maior_codigo_numerico()
        {
            using var db = Ambiente.CatalogoLimpo();
            // An empty catalog starts at code 1.
            Assert.Equal("1", new ObterProximoCodigoBanco()._(db).RBang().Codigo);

            Ambiente.CriarBanco(db, "9", "Vendas");
            Ambiente.CriarBanco(db, "10", "Estoque");
            // Codes 9 and 10 give 11, which shows the rule is numeric; compared as strings, "9"
            // would be the largest and give 10.
            Assert.Equal("11", new ObterProximoCodigoBanco()._(db).RBang().Codigo);
        }

        [Fact]
        public void Sincronizacao_traz_o_nome_da_intranet_so_para_quem_o_catalogo_tem()
        {
            using var db = Ambiente.CatalogoLimpo();
            // The login supplies the Oid and Token that the sync passes to ObterDadosUsuario.
            var login = Ambiente.Login();

            new SincronizarComIntranet()._(new() { Oid = login.Oid, Token = login.Token }, db, new ObterDadosUsuario()).RBang();
            // AsNoTracking forces a new read, so the name checked is the one stored and not the
            // tracked entity.
            Assert.Equal("Ana Souza", db.Usuarios.AsNoTracking().Single(u => u.Oid == 1).Nome);

            // Oid 3 is not in the catalog, so the sync fails with E0006 and adds no user.
            var desconhecido = new SincronizarComIntranet()._(new() { Oid = 3, Token = login.Token }, db, new ObterDadosUsuario());
            Assert.Equal("E0006", desconhecido.Erro.CodigoErro);
            Assert.Null(db.Usuarios.Find(3));
        }
    }
}
