/*
 * Creates a snapshot of the named database through the CriarSnapshot use case, using the SQL
 * Server connection data, on a background thread while a loading window is shown. Once the thread
 * ends, on success or after an exception, the UI thread closes the window and raises OnFinalizado.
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
    public partial class CriarSnapshotPage : Page
    {
        public event Action? OnFinalizado;

        public CriarSnapshotPage()
        {
            InitializeComponent();
        }

        private void btnCriarSnapshot_Click(object sender, RoutedEventArgs e)
        {
            LoadingWindow loadingWindow = new LoadingWindow();

            // The name is trimmed and read on the UI thread before the thread starts, because the
            // text box cannot be read from that thread.
            string nomeBanco = txtNomeBanco.Text.Trim();

            new Thread(() =>
            {
                try
                {
                    var usecase = new CriarSnapshot();

                    var resultado = usecase._(new CriarSnapshot.Input()
                    {
                        NomeBanco = nomeBanco
                    }, DadosConexaoSqlServer.ObterDadosConexao());

                    resultado.RBang();
                }
                catch (Exception ex)
                {
                    TratarExcecaoDesconhecidaDeBackgroundThread._(ex);
                }
                finally
                {
                    Dispatcher.Invoke(() =>
                    {
                        loadingWindow.Close();
                        OnFinalizado?.Invoke();
                    });
                }
            }).Start();

            // Show is non-modal, so this handler returns at once while the thread runs.
            loadingWindow.Show();
        }
    }
}
