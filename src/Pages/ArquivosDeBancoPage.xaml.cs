/*
 * Lists the files stored for one database in a grid, loaded synchronously on the UI thread through
 * ListarArquivosBanco each time the page loads, and lets a button on each row show that file's
 * details in a message box.
 */
using MuDbTools.UseCases.Negocio;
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

            this.txtIdentificacao.Text = $"Arquivos do banco {model.NomeBanco} (código {model.CodigoBanco})";
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.AtualizarListaArquivosBanco();
        }

        private void AtualizarListaArquivosBanco()
        {
            // The database context is open only for the query and is disposed right after, while
            // the grid keeps the returned ArquivosBanco list.
            using (var db = new ObterDBContextGui()._())
            {
                this.dgArquivosBanco.ItemsSource = new ListarArquivosBanco()._(new ListarArquivosBanco.Input()
                {
                    CodigoBanco = this.model.CodigoBanco
                }, db).RBang().ArquivosBanco;
            }
        }

        private void BotaoMaisInformacoesClicado(object sender, RoutedEventArgs e)
        {
            // Each row's button inherits the row item as its DataContext, which is how the click
            // finds its file.
            var arquivo = (sender as Button).DataContext as ListarArquivosBanco.Output.ArquivoBanco;

            MessageBox.Show($"Arquivo: {arquivo.NomeArquivo}\nCriado em: {arquivo.CriadoEm:dd/MM/yyyy HH:mm}\nCriado por: {arquivo.CriadoPorNome}\nAlteração: {arquivo.Alteracao}");
        }
        public class Model
        {
            public string CodigoBanco { get; set; }
            public string NomeBanco { get; set; }
        }
    }
}
