using System.Windows;
using System.Windows.Controls;

namespace MuDbToolsGui.Pages
{
    /// <summary>
    /// Lógica interna para ArquivosDeBancoPage.xaml
    /// </summary>
    public partial class ArquivosDeBancoPage : Page
    {
        private Model model;

        public ArquivosDeBancoPage(Model model)
        {
            this.InitializeComponent();
            this.model = model;

            // model must not be null; it is dereferenced in the constructor.
            this.txtIdentificacao.Text = $"Arquivos do banco {model.NomeBanco} (código {model.CodigoBanco})";
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.AtualizarListaArquivosBanco();
        }

        /// <summary>
        /// Runs each time the page raises Loaded, which can happen more than once.
        /// </summary>
        private void AtualizarListaArquivosBanco()
        {
        }

        private void BotaoMaisInformacoesClicado(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Shared with the other pages through using static.
        /// </summary>
        public class Model
        {
            public string CodigoBanco { get; set; }
            public string NomeBanco { get; set; }
        }
    }
}
