/*
 * Drives the intranet use cases against a reachable intranet and tells a refused answer apart from
 * a failure. A wrong password is a successful call with Valido false, while an unknown token or an
 * unreachable address ends as a failed result. These use cases return tasks, read here with
 * .Result, and the address comes from the MUDBTOOLS_INTRANET environment variable.
 */
using MuDbTools.UseCases.Intranet;
using MuDbTools.UseCases.MuDbToolsDb;
using MuDbTools.Utils;
using System;

namespace MuDbTools.Tests
{
    public class IntranetTests
    {
        [Fact]
        public void Login_valido_da_o_token_com_que_se_obtem_o_nome_do_usuario()
        {
            var login = Ambiente.Login("bruno", "bruno123");

            Assert.True(login.Valido);
            Assert.Equal(2, login.Oid);
            // The token and Oid from the login are the credentials ObterDadosUsuario needs to
            // fetch the user's name.
            Assert.Equal("Bruno Lima", new ObterDadosUsuario()._(new() { Oid = login.Oid, Token = login.Token }).Result.RBang().Nome);
        }

        [Fact]
        public void Senha_errada_e_um_login_recusado_e_nao_uma_falha()
        {
            var resultado = new FazerLogin()._(new() { Usuario = "ana", Senha = "errada" }).Result;

            Assert.Equal(StatusOperacao.Sucesso, resultado.Status);
            Assert.False(resultado.Resultado.Valido);
        }

        [Fact]
        public void Token_que_a_intranet_nao_emitiu_e_recusado()
        {
            var resultado = new ObterDadosUsuario()._(new() { Oid = 1, Token = "inventado" }).Result;
            Assert.Equal("E0001", resultado.Erro.CodigoErro);

            var resultadoAcesso = new ObterDadosDeAcessoNaIntranet()._(new() { Token = "inventado" }).Result;
            Assert.Equal(StatusOperacao.Falha, resultadoAcesso.Status);
        }

        [Fact]
        public void Intranet_inacessivel_e_uma_falha()
        {
            var endereco = Environment.GetEnvironmentVariable("MUDBTOOLS_INTRANET");
            // Port 1 on the loopback address has nothing listening, so the connection fails. The
            // finally block restores the previous value so the other tests keep reaching the
            // intranet.
            Environment.SetEnvironmentVariable("MUDBTOOLS_INTRANET", "http://127.0.0.1:1/");
            try
            {
                var resultado = new FazerLogin()._(new() { Usuario = "ana", Senha = "ana123" }).Result;

                // An unreachable intranet reports the same E0001 code as a token the intranet
                // refuses.
                Assert.Equal("E0001", resultado.Erro.CodigoErro);
            }
            finally
            {
                Environment.SetEnvironmentVariable("MUDBTOOLS_INTRANET", endereco);
            }
        }

        [Fact]
        public void Dados_de_acesso_ao_catalogo_para_um_usuario_logado()
        {
            // Called with no arguments, Ambiente.Login yields a logged-in token.
            var dados = new ObterDadosDeAcessoNaIntranet()._(new() { Token = Ambiente.Login().Token }).Result.RBang();

            Assert.False(string.IsNullOrEmpty(dados.Host));
            Assert.False(string.IsNullOrEmpty(dados.Usuario));
            Assert.False(string.IsNullOrEmpty(dados.Banco));
        }

        [Fact]
        public void Versao_mais_nova_da_intranet_comparada_com_a_do_programa()
        {
            var versoes = new ObterVersoesMuDbTools()._().RBang();

            Assert.Equal("1.0.0", versoes.UltimaVersao);
            Assert.False(versoes.EstaDesatualizado);
        }
    }
}
