/*
 * Restores a database from the snapshot named after it, on a background thread, while a modal
 * loading window is open. When the thread ends, on success or after an exception, the UI thread
 * closes the window and raises OnFinalizado.
 */
using MuDbTools.UseCases.SqlServer;
using MuDbToolsGui.Windows;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace MuDbToolsGui.Pages
{
    public partial class RestaurarSnapshotPage : Page
    {
        public event Action? OnFinalizado;

        public RestaurarSnapshotPage()
        {
            InitializeComponent();
        }

        private void btnRestaurarSnapshot_Click(object sender, RoutedEventArgs e)
        {
            LoadingWindow loadingWindow = new LoadingWindow();

            var nomeBanco = txtNomeBanco.Text.Trim();
            // The snapshot name is derived by suffix, so "loja" gives "loja_snapshot".
            var nomeSnapshot = nomeBanco + "_snapshot";

            new Thread(() =>
            {
                try
                {
                    // The with-expression makes a copy of the connection data with Banco replaced
                    // by the typed name, leaving the object returned by ObterDadosConexao with its
                    // own Banco.
                    var resultado = new RestaurarSnapshot()._(new RestaurarSnapshot.Input()
                    {
                        DadosConexao = DadosConexaoSqlServer.ObterDadosConexao() with { Banco = nomeBanco },
                        NomeSnapshot = nomeSnapshot
                    });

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

            // ShowDialog keeps this handler waiting until the finally block closes the window.
            loadingWindow.ShowDialog();
        }
    }
}
