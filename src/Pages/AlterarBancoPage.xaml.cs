/*
 * Lets the user record a change to a stored database by giving a local database name and a
 * description, then runs AlterarBanco on a background thread while a modal loading window blocks
 * the page. The caller passes a Model with the database's code and name. The name only appears in
 * the warning set on load, and the code goes to the use case. When the work ends, whether it
 * succeeded or threw, the loading window closes and OnFinalizado fires on the UI thread.
 */
using MuDbTools;
using MuDbTools.DB;
using MuDbTools.UseCases.Negocio;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MuDbToolsGui.Pages
{
    /// <summary>
    /// Lógica interna para AlterarBancoPage.xaml
    /// </summary>
    public partial class AlterarBancoPage : Page
    {
        private Windows.LoadingWindow loadingWindow;
        private string nomeBanco { get; set; }

        /// <summary>
        /// Raised on the UI thread after every save attempt, including failed ones, so the host can
        /// react once the page's work is over.
        /// </summary>
        public event Action OnFinalizado;

        private Model model;

        public AlterarBancoPage(Model model)
        {
            InitializeComponent();
            this.model = model;
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            this.loadingWindow = new Windows.LoadingWindow();

            // Both text boxes are read here, on the UI thread, because WPF controls cannot be
            // touched from the worker thread started below.
            var descricaoAlteracao = this.txtDescricaoAlteracao.Text.Trim();
            var nomeBancoLocal = this.txtNomeBanco.Text.Trim();

            new System.Threading.Thread(() =>
            {
                try
                {
                    using var dbContext = new ObterDBContextGui()._();
                    {
                        new AlterarBanco()._(new()
                        {
                            CodigoBanco = this.model.CodigoBanco,
                            DescricaoAlteracao = descricaoAlteracao,
                            OidUsuario = UsuarioLogado._().Oid,
                            NomeBancoLocal = nomeBancoLocal,
                        }, dbContext, DadosConexaoSqlServer.ObterDadosConexao()).RBang();
                    }
                }
                catch (Exception ex)
                {
                    TratarExcecaoDesconhecidaDeBackgroundThread._(ex);
                }
                finally
                {
                    // The finally block goes back to the UI thread to close the loading window and
                    // notify, whatever the outcome of the use case.
                    this.Dispatcher.Invoke(() =>
                    {
                        this.loadingWindow.Close();
                        this.OnFinalizado?.Invoke();
                    });
                }
            }).Start();

            // ShowDialog keeps the user out of the page until the worker closes the window from
            // its finally block.
            this.loadingWindow.ShowDialog();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.lblAviso.Text = $"ATENÇÃO: CERTIFIQUE-SE QUE O NOME INFORMADO É A VERSÃO MAIS RECENTE DO BANCO {this.model.NomeBanco}. SE NÃO TIVER CERTEZA DISSO, FAÇA NOVO DOWNLOAD. ESTA OPERAÇÃO PODE CORROMPER ESTE BANCO!!!";
        }
        public class Model
        {
            public string CodigoBanco { get; set; }
            public string NomeBanco { get; set; }
        }
    }
}
