/*
 * Main window that lists databases through BancosPage, with a menu that opens dialogs for creating
 * a database and for the duplicate, snapshot-create and snapshot-restore tools. On load it checks
 * for a newer version, builds the page and the menu, and loads saved SQL Server connection data
 * into DadosConexaoSqlServer. When no connection data is saved, it asks the user for them. Closing
 * this window ends the process.
 */
using MuDbTools;
using MuDbTools.UseCases.Intranet;
using MuDbTools.UseCases.Negocio;
using MuDbTools.UseCases.SqlServer;
using MuDbTools.Utils;
using MuDbToolsGui.Pages;
using MuDbToolsGui.Windows;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MuDbToolsGui
{
    /// <summary>
    /// Interação lógica por MainWindow.xam
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Callback run when the window has loaded. The login flow passes one that closes the login
        /// window.
        /// </summary>
        System.Action acaoAposAbrir;
        /// <summary>
        /// Replaced after a database is created, so handlers must read this field at the moment
        /// they use it.
        /// </summary>
        BancosPage bancosPage;

        public MainWindow(System.Action acaoAposAbrir = null)
        {
            this.acaoAposAbrir = acaoAposAbrir;
            InitializeComponent();
        }

        void ConstruirMenu()
        {
            var menuNovo = new MenuItem()
            {
                Header = "Novo"
            };

            var menuConfiguracoes = new MenuItem()
            {
                Header = "Configurações"
            };

            var menuAtualizarListaBancos = new MenuItem()
            {
                Header = "Atualizar lista de bancos"
            };

            var menuFerramentas = new MenuItem()
            {
                Header = "Ferramentas"
            };

            var menuLimparDadosLoginIntranet = new MenuItem()
            {
                Header = "Limpar dados de login com a intranet"
            };

            var menuLimparDadosLoginSQLServerLocal = new MenuItem()
            {
                Header = "Limpar dados de login com SQL Server local"
            };

            menuConfiguracoes.Items.Add(menuLimparDadosLoginIntranet);
            menuConfiguracoes.Items.Add(menuLimparDadosLoginSQLServerLocal);
            menuNovo.Click += MenuNovo_Click;
            menuLimparDadosLoginIntranet.Click += MenuLimparDadosDeLoginIntranet_Click;
            menuLimparDadosLoginSQLServerLocal.Click += MenuLimparDadosDeLoginSQLServerLocal_Click;
            // The lambda reads bancosPage at click time, so it refreshes whichever page is
            // current. ConstruirMenu runs only after Window_Loaded has created the page.
            menuAtualizarListaBancos.Click += (_s, _e) => bancosPage.AtualizarListaBancos();

            var menuDuplicarBanco = new MenuItem()
            {
                Header = "Duplicar banco"
            };

            var menuCriarSnapshot = new MenuItem()
            {
                Header = "Criar snapshot"
            };

            var menuRestaurarSnapshot = new MenuItem()
            {
                Header = "Restaurar snapshot"
            };

            menuDuplicarBanco.Click += MenuDuplicarBanco_Click;
            menuCriarSnapshot.Click += MenuCriarSnapshot_Click;
            menuRestaurarSnapshot.Click += MenuRestaurarSnapshot_Click;

            menuFerramentas.Items.Add(menuDuplicarBanco);
            menuFerramentas.Items.Add(menuCriarSnapshot);
            menuFerramentas.Items.Add(menuRestaurarSnapshot);

            menu.Items.Add(menuNovo);
            menu.Items.Add(menuConfiguracoes);
            menu.Items.Add(menuAtualizarListaBancos);
            menu.Items.Add(menuFerramentas);

        }

        /// <summary>
        /// Opens the restore page in a modal dialog, which closes when the page raises
        /// OnFinalizado.
        /// </summary>
        private void MenuRestaurarSnapshot_Click(object sender, RoutedEventArgs e)
        {
            var orquestradorPage = new Pages.RestaurarSnapshotPage();
            var dialog = new DialogWindow(orquestradorPage);
            orquestradorPage.OnFinalizado += () => dialog.Close();
            dialog.ShowDialog();
        }

        private void MenuCriarSnapshot_Click(object sender, RoutedEventArgs e)
        {
            var orquestradorPage = new Pages.CriarSnapshotPage();
            var dialog = new DialogWindow(orquestradorPage);
            orquestradorPage.OnFinalizado += () => dialog.Close();
            dialog.ShowDialog();
        }

        private void MenuDuplicarBanco_Click(object sender, RoutedEventArgs e)
        {
            var orquestradorPage = new Pages.DuplicarBancoPage();
            var dialog = new DialogWindow(orquestradorPage);
            orquestradorPage.OnFinalizado += () => dialog.Close();
            // Unlike the other tools, this dialog is shown without blocking, so the main window
            // stays usable while it is open.
            dialog.Show();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Title = ObterTituloCompletoJanela._();


            // A newer version only triggers a message with a download link, and the window still
            // opens.
            var obterVersao = new ObterVersoesMuDbTools();
            var versoes = obterVersao._().RBang();

            if (versoes.EstaDesatualizado)
            {
                var msg = new MessageBoxComLink();
                msg.Show($"Versão {versoes.UltimaVersao} disponível. \nClique no link abaixo para baixá-la", "http://download.mudbtools.example/MuDbTools/MuDbToolsGui.zip");
            }

            bancosPage = new BancosPage(this);
            pgBancos.Content = bancosPage;

            ConstruirMenu();

            var dadosConexao = new LerDadosConexaoSalvos()._().RBang().DadosConexao;

            if (dadosConexao == null)
            {
                // This connection window exits the process if it is closed without data.
                // acaoAposAbrir runs before ShowDialog, because ShowDialog blocks until the
                // connection window closes.
                var dadosConexaoSqlServerWindow = new DadosConexaoSqlServerWindow(fecharAplicacaoSeEstaJanelaForFechada: true);
                dadosConexaoSqlServerWindow.Owner = this;

                acaoAposAbrir?.Invoke();

                dadosConexaoSqlServerWindow.ShowDialog();

                return;
            }

            // The saved data go into the shared connection before acaoAposAbrir runs.
            MuDbToolsGui.DadosConexaoSqlServer._().SetarDadosConexao(dadosConexao);
            acaoAposAbrir?.Invoke();
        }

        private void MenuNovo_Click(object sender, RoutedEventArgs e)
        {
            // dialog is declared before the lambda so that the OnFinalizado handler can close the
            // window that hosts the page.
            DialogWindow dialog = null;
            var orquestradorPage = new CriarBancoPage();
            dialog = new DialogWindow(orquestradorPage, DialogWindow.TamanhoDaJanela.TAMANHO_CUSTOMIZADO);
            orquestradorPage.OnFinalizado += () => 
            {
                //fechar a dialog
                dialog.Close();
                //resetar a lista de bancos e a tela
                bancosPage = new BancosPage(this);
                pgBancos.Content = bancosPage;
            };
            dialog.ShowDialog();
        }

        private void MenuLimparDadosDeLoginIntranet_Click(object sender, RoutedEventArgs e)
        {
            new LimparDadosDeLogin()._().RBang();
        }

        private void MenuLimparDadosDeLoginSQLServerLocal_Click(object sender, RoutedEventArgs e)
        {
            // Clears the saved connection data and asks for new data. This window is opened
            // without the exit flag, so dismissing it keeps the application running and leaves the
            // in-memory connection unchanged.
            new LimparDadosDeConexaoSalvos()._().RBang();
            new DadosConexaoSqlServerWindow().ShowDialog();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Ends the process with exit code 0, including any other windows that are still open.
            System.Environment.Exit(0);
        }
    }
}
