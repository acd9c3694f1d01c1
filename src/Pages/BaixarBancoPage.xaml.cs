/*
 * Downloads a database's backup files and restores them to the local SQL Server under a name the
 * user picks from four radio options: the database code, its external code, its name or custom
 * text. After a confirmation, RestaurarBanco runs on a background thread. It reports download and
 * restore progress through events that update a non-modal loading window through the dispatcher.
 * When the work ends, whether it succeeded or threw, the window closes, the download button is
 * enabled again and OnFinalizado fires on the UI thread.
 */
using MuDbTools.DB;
using MuDbTools.UseCases.Negocio;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MuDbToolsGui.Pages
{
    /// <summary>
    /// Lógica interna para BaixarBancoPage.xaml
    /// </summary>
    public partial class BaixarBancoPage : Page
    {
        public event Action OnFinalizado;

        private DadosBanco dadosBanco;

        public BaixarBancoPage(DadosBanco dadosBanco)
        {
            InitializeComponent();
            this.dadosBanco = dadosBanco;
        }

        /// <summary>
        /// Returns the value tied to whichever radio button is checked. With none checked it
        /// returns null, and the custom option can give an empty string after trimming;
        /// btnBaixar_Click rejects both.
        /// </summary>
        private string ObterNomeDoBancoParaRestaurar()
        {
            if (this.rbNomeBanco_Codigo.IsChecked == true)
            {
                return this.dadosBanco.Codigo;
            }
            else if (this.rbNomeBanco_CodigoExterno.IsChecked == true)
            {
                return this.dadosBanco.CodigoExterno;
            }
            else if (this.rbNomeBanco_Nome.IsChecked == true)
            {
                return this.dadosBanco.Nome;
            }
            else if (this.rbNomeBanco_NomePersonalizado.IsChecked == true)
            {
                return this.txtNomeBancoPersonalizado.Text.Trim();
            }
            else
            {
                return null;
            }
        }

        private void rbNomeBanco_Nome_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The radio labels show the actual values, so the user sees which name the restored
            // database will get.
            this.rbNomeBanco_Nome.Content = $"Nome do banco ({this.dadosBanco.Nome})";
            // The external-code option is taken out of the layout when the database has no
            // external code, so it cannot be picked and give an empty name.
            if (!string.IsNullOrEmpty(this.dadosBanco.CodigoExterno))
            {
                this.rbNomeBanco_CodigoExterno.Visibility = Visibility.Visible;
                this.rbNomeBanco_CodigoExterno.Content = $"Código externo ({this.dadosBanco.CodigoExterno})";
            }
            else
            {
                this.rbNomeBanco_CodigoExterno.Visibility = Visibility.Collapsed;
            }
            this.rbNomeBanco_Codigo.Content = $"Código do banco ({this.dadosBanco.Codigo})";
            // Hidden rather than Collapsed keeps the custom-name box's space reserved, so the
            // layout does not shift when the box appears.
            this.txtNomeBancoPersonalizado.Visibility = Visibility.Hidden;
        }

        private void rbNomeBanco_NomePersonalizado_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void rbNomeBanco_NomePersonalizado_Click(object sender, RoutedEventArgs e)
        {
            // Shows the custom-name box only while its radio button is checked after the click.
            this.txtNomeBancoPersonalizado.Visibility = this.rbNomeBanco_NomePersonalizado.IsChecked == true ? Visibility.Visible : Visibility.Hidden;
        }

        private void btnBaixar_Click(object sender, RoutedEventArgs e)
        {
            // The inline function holds the validation. A false result ends the click before the
            // confirmation prompt is shown.
            if (!new Func<bool>(() =>
            {
                if (string.IsNullOrEmpty(this.ObterNomeDoBancoParaRestaurar()))
                {
                    MessageBox.Show("Escolha o nome do banco que será restaurado");
                    return false;
                }


                return true;
            })())
            {
                return;
            }

            if (MessageBox.Show($"Esta operação irá baixar e instalar o banco {this.ObterNomeDoBancoParaRestaurar()} no SQL Server local. Se este banco existir localmente ele será SOBRESCRITO. Continuar?", "Confirmação", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                var loadingWindow = new Windows.LoadingWindow("Baixando...");

                // The name is captured on the UI thread because the worker thread below cannot
                // read the radio buttons or the text box.
                var nomeDoBancoParaRestaurar = this.ObterNomeDoBancoParaRestaurar();

                new System.Threading.Thread(() =>
                {
                    try
                    {
                        var restaurarBanco = new RestaurarBanco();

                        // Progress events fire on the worker thread, so each one sends its message
                        // update to the UI thread.
                        restaurarBanco.OnBaixandoArquivo += (indiceArquivo, numeroArquivos) =>
                        {
                            this.Dispatcher.Invoke(() => loadingWindow.AtualizarMensagem($"Baixando arquivo {indiceArquivo} de {numeroArquivos}"));
                        };
                        restaurarBanco.OnRestaurandoBackup += () =>
                        {
                            this.Dispatcher?.Invoke(() => loadingWindow.AtualizarMensagem("Restaurando backup"));
                        };

                        using var dbContext = new ObterDBContextGui()._();
                        {
                            // The with expression copies the connection data and replaces only
                            // Banco with the chosen local name, so the restore targets that
                            // database.
                            restaurarBanco._(new()
                            {
                                CodigoBanco = this.dadosBanco.Codigo,
                                NomeBancoLocal = nomeDoBancoParaRestaurar,
                                ExcluirBakAposRestauracao = true,
                            }, DadosConexaoSqlServer.ObterDadosConexao() with { Banco = nomeDoBancoParaRestaurar }, dbContext).RBang();
                        }
                    }
                    catch (Exception ex)
                    {
                        TratarExcecaoDesconhecidaDeBackgroundThread._(ex);
                    }
                    finally
                    {
                        // Runs on the UI thread in every outcome, so the button disabled before
                        // the download is enabled again and the loading window never stays open.
                        this.Dispatcher.Invoke(() =>
                        {
                            loadingWindow.Close();
                            this.btnBaixar.IsEnabled = true;
                            this.OnFinalizado?.Invoke();
                        });
                    }
                }).Start();

                // Show, not ShowDialog, so the page stays usable while the download runs; the
                // button stays disabled until it ends, so no second restore starts.
                this.btnBaixar.IsEnabled = false;
                loadingWindow.Show();
            }
        }

        public class DadosBanco
        {
            public string Codigo { get; set; }
            public string CodigoExterno { get; set; }
            public string Nome { get; set; }
        }
    }
}
