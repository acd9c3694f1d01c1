/*
 * Round-trips each kind of saved data through its save, read and clear use cases, calling RBang so
 * any failed step throws and fails the test. All kinds live in one shared store, so the last test
 * checks that clearing one kind leaves the others in place.
 */
using MuDbTools.UseCases.Intranet;
using MuDbTools.UseCases.MuDbToolsDb;
using MuDbTools.UseCases.SqlServer;
using MuDbTools.Utils;
using System.IO;

namespace MuDbTools.Tests
{
    public class DadosSalvosTests
    {
        [Fact]
        public void Conexao_salva_e_lida_e_depois_esquecida()
        {
            // The saved Login comes back as Usuario on the DadosConexao that is read. The
            // comparison relies on DadosConexao having value equality.
            new SalvarDadosConexao()._(new() { Host = "localhost\\SQLEXPRESS", Login = "sa", Senha = "segredo" }).RBang();

            var dadosConexao = new LerDadosConexaoSalvos()._().RBang().DadosConexao;
            Assert.Equal(new DadosConexao() { Host = "localhost\\SQLEXPRESS", Usuario = "sa", Senha = "segredo" }, dadosConexao);

            new LimparDadosDeConexaoSalvos()._().RBang();
            // After clearing, the read still succeeds and returns a null DadosConexao.
            Assert.Null(new LerDadosConexaoSalvos()._().RBang().DadosConexao);
        }

        [Fact]
        public void Login_salvo_e_lido_e_depois_esquecido()
        {
            new SalvarDadosDeLogin()._(new() { Login = "ana", Senha = "ana123" }).RBang();

            var dadosDeLogin = new LerDadosDeLogin()._().RBang();
            Assert.Equal(("ana", "ana123"), (dadosDeLogin.Login, dadosDeLogin.Senha));

            new LimparDadosDeLogin()._().RBang();
            dadosDeLogin = new LerDadosDeLogin()._().RBang();
            Assert.True(string.IsNullOrEmpty(dadosDeLogin.Login) && string.IsNullOrEmpty(dadosDeLogin.Senha));
        }

        [Fact]
        public void Salvar_ou_esquecer_um_tipo_mantem_os_outros()
        {
            new SalvarDadosConexao()._(new() { Host = "localhost", Login = "sa", Senha = "segredo" }).RBang();
            new SalvarDadosDeLogin()._(new() { Login = "bruno", Senha = "bruno123" }).RBang();
            // Saving an empty drive makes the working directory fall back to a MuDbTools folder
            // under the temp path, as the assertion below expects.
            DriveDeDiretorios.Salvar("");
            new SalvarDadosDeAcessoBancoMuDbTools()._(new() { Host = "catalogo", Login = "mudbtools", Senha = "senha" }).RBang();

            new LimparDadosDeLogin()._().RBang();

            Assert.Equal("localhost", new LerDadosConexaoSalvos()._().RBang().DadosConexao.Host);
            Assert.Equal("catalogo", DadosSalvos.Ler().DadosDeAcessoBancoMuDbTools.Host);
            Assert.Equal(Path.Combine(Path.GetTempPath(), "MuDbTools"), DriveDeDiretorios.ObterDiretorioDeTrabalho());
            Assert.Null(new LerDadosDeLogin()._().RBang().Login);
        }
    }
}
