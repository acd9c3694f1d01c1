/*
 * Copies a source database to a destination name through ClonarBanco on a background thread, after
 * the user confirms in a Yes/No box. A non-modal loading window is shown during the copy. When the
 * thread ends, even after an exception, the UI thread closes the window and raises OnFinalizado.
 */
using MuDbTools.UseCases;
using MuDbTools.UseCases.SqlServer;
using MuDbToolsGui.Windows;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace MuDbToolsGui.Pages
{
    public partial class DuplicarBancoPage : Page
    {
        public event Action? OnFinalizado;

        public DuplicarBancoPage()
        {
            InitializeComponent();
        }

        private void btnDuplicar_Click(object sender, RoutedEventArgs e)
        {
            // Both names are trimmed and read on the UI thread before the thread starts, because
            // the text boxes cannot be read from that thread.
            string nomeBancoOrigem = txtNomeBancoOrigem.Text.Trim();
            string nomeBancoDestino = txtNomeBancoDestino.Text.Trim();

            var confirmacao = MessageBox.Show($"Confirma duplicação do banco {nomeBancoOrigem}?", "Confirmação", MessageBoxButton.YesNo, MessageBoxImage.Question);
            // Any answer other than Yes leaves the page as it is and does not raise OnFinalizado.
            if (confirmacao == MessageBoxResult.Yes)
            {
                LoadingWindow loadingWindow = new LoadingWindow();

                new Thread(() =>
                {
                    try
                    {
                        var usecase = new ClonarBanco();

                        var resultado = usecase._(new ClonarBanco.Input()
                        {
                            BancoOrigem = nomeBancoOrigem,
                            BancoDestino = nomeBancoDestino
                        }, DadosConexaoSqlServer.ObterDadosConexao());

                        resultado.RBang();
                    }
                    catch (Exception ex)
                    {
                        TratarExcecaoDesconhecidaDeBackgroundThread._(ex);
                    }
                    finally
                    {
                        // Dispatcher.Invoke blocks the worker until the UI thread has closed the
                        // window and run the OnFinalizado subscribers.
                        Dispatcher.Invoke(() =>
                        {
                            loadingWindow.Close();
                            OnFinalizado?.Invoke();
                        });
                    }
                }).Start();

                // Show is non-modal, so this handler returns while the copy runs.
                loadingWindow.Show();
            }
        }
    }
}
