/*
 * Checks the shared helpers: RBang unwrapping a ResultadoOperacao, the full stack trace text of
 * nested exceptions, and where the error log is written.
 */
using MuDbTools.Utils;
using System;
using System.IO;

namespace MuDbTools.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void RBang_devolve_o_resultado_no_sucesso_e_lanca_o_erro_na_falha()
        {
            Assert.Equal(42, ResultadoOperacao<int>.Sucesso(42).RBang());

            // On failure RBang throws ErroResultadoOperacaoException, which carries the Erro with
            // its code and message unchanged.
            var excecao = Assert.Throws<ErroResultadoOperacaoException>(() => ResultadoOperacao<int>.Falha("E0005", "Informe o nome").RBang());
            Assert.Equal("E0005", excecao.Erro.CodigoErro);
            Assert.Equal("Informe o nome", excecao.Erro.Mensagem);
        }

        [Fact]
        public void ObterStackTraceCompleta_inclui_as_excecoes_internas()
        {
            Exception excecao;
            try
            {
                try
                {
                    throw new InvalidOperationException("interna");
                }
                catch (Exception interna)
                {
                    throw new ApplicationException("externa", interna);
                }
            }
            catch (Exception e)
            {
                excecao = e;
            }

            var texto = ObterStackTraceCompleta._(excecao);

            Assert.Contains("System.ApplicationException: externa", texto);
            Assert.Contains("System.InvalidOperationException: interna", texto);
            // The outer exception is written before its inner one, and the frames include the
            // throwing test method.
            Assert.True(texto.IndexOf("externa") < texto.IndexOf("interna"));
            Assert.Contains(nameof(ObterStackTraceCompleta_inclui_as_excecoes_internas), texto);
        }

        [Fact]
        public void Log_de_erro_fica_ao_lado_dos_dados_salvos()
        {
            new Log("ERRO_DESCONHECIDO").Error("Excecao nao tratada disparada");

            // Assert.Single needs exactly one log_*.txt file in DadosSalvos.Diretorio. The entry
            // is written as the category in brackets followed by the message.
            var arquivo = Assert.Single(Directory.GetFiles(DadosSalvos.Diretorio, "log_*.txt"));
            Assert.Contains("[ERRO_DESCONHECIDO] Excecao nao tratada disparada", File.ReadAllText(arquivo));
        }
    }
}
