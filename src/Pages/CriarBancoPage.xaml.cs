/*
 * Gathers the new database's local name, external code, name, description and a flag from the
 * form, then runs the CriarNovoBanco use case on a background thread while a modal loading window
 * is open. The use case's OnFazendoBackup, OnFazendoUpload and OnRegistrandoBanco events each set
 * the loading window's message, so the user sees which stage has started. When the thread ends,
 * whether it succeeds, reports a failure or throws, the UI thread closes the loading window and
 * raises OnFinalizado.
 */
using MuDbTools;
using MuDbTools.UseCases.MuDbToolsDb.Banco;
using MuDbTools.UseCases.Negocio;
using MuDbToolsGui.Windows;
using System;
using System.Threading;
using System.Windows.Controls;
using System.Windows;

namespace MuDbToolsGui.Pages
{
    public partial class CriarBancoPage : Page
    {
        /// <summary>
        /// Raised on the UI thread from the worker's finally block, so subscribers are notified
        /// after success, after a reported failure and after an exception alike.
        /// </summary>
        public event Action? OnFinalizado;

        public CriarBancoPage()
        {
            InitializeComponent();
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            var usecase = new CriarNovoBanco();

            LoadingWindow loadingWindow = new LoadingWindow();
            // The handlers are attached before the thread starts, so no stage event is missed.
            usecase.OnFazendoBackup += () => loadingWindow.AtualizarMensagem("Fazendo backup");
            usecase.OnFazendoUpload += () => loadingWindow.AtualizarMensagem("Fazendo upload");
            usecase.OnRegistrandoBanco += () => loadingWindow.AtualizarMensagem("Registrando banco");

            // Control values are read here on the UI thread because WPF controls cannot be read
            // from the background thread started below.
            string nomeBancoLocal = txtNomeBancoLocal.Text;
            string codigoExterno = txtCodigoExterno.Text;
            string nome = txtNome.Text;
            string descricao = txtDescricao.Text;
            bool usarCodigoComoNome = chkUsarCodigoComoNome.IsChecked ?? false;

            new Thread(() =>
            {
                // Dispatcher.Invoke moves back to the UI thread, which owns the loading window and
                // the OnFinalizado subscribers.
                var acaoFinal = () =>
                {
                    Dispatcher.Invoke(() =>
                    {
                        loadingWindow.Close();
                        OnFinalizado?.Invoke();
                    });
                };

                try
                {
                    // The context is disposed when this block ends, before the finally block runs
                    // acaoFinal.
                    using (var db = new ObterDBContextGui()._())
                    {
                        var resultadoCriarNovoBanco = usecase._(new CriarNovoBanco.Input()
                        {
                            NomeBancoLocal = nomeBancoLocal,
                            CodigoExterno = codigoExterno,
                            Nome = nome,
                            Descricao = descricao,
                            OidUsuario = UsuarioLogado._().Oid,
                            UsarCodigoComoNome = usarCodigoComoNome
                        }, db, new ObterProximoCodigoBanco(), DadosConexaoSqlServer.ObterDadosConexao());

                        if (resultadoCriarNovoBanco.Status == MuDbTools.Utils.StatusOperacao.Falha)
                        {
                            // A failure with error code E0005 is shown to the user in a message
                            // box; any other failure, or one without Erro, is passed to RBang.
                            if (resultadoCriarNovoBanco.Erro?.CodigoErro == "E0005")
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    MessageBox.Show(resultadoCriarNovoBanco.Erro.Mensagem);
                                    loadingWindow.Close();
                                });
                            }
                            else
                            {
                                resultadoCriarNovoBanco.RBang();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    TratarExcecaoDesconhecidaDeBackgroundThread._(ex);
                }
                finally
                {
                    acaoFinal();
                }
            }).Start();

            // ShowDialog keeps this handler waiting until the background thread closes the loading
            // window.
            loadingWindow.ShowDialog();
        }

        private void chkUsarCodigoComoNome_Click(object sender, RoutedEventArgs e)
        {
            // A null IsChecked counts as unchecked, which leaves the name field enabled.
            txtNome.IsEnabled = !(chkUsarCodigoComoNome.IsChecked ?? false);
        }
    }
}
