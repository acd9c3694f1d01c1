/*
 * Lists the databases returned by the BuscarBancos use case in a grid. Each one becomes a
 * BancoItemLista row whose button flags and opacities depend on who holds the lock, who is logged
 * in, and the database's copy and change restrictions. From a row the user can open dialogs to
 * save, clone, download, browse files of, edit, delete, lock or unlock that database. Actions that
 * change data end by calling AtualizarListaBancos, so the grid is rebuilt from a fresh query.
 * Typing in the search box schedules a delayed search on a background task, and the shared
 * cancellation source lets each keystroke cancel the search scheduled before it.
 */
using MuDbTools;
using MuDbTools.DB;
using MuDbTools.Entidades;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Threading;
using MuDbTools.UseCases.Negocio;
using MuDbToolsGui.Windows;
using MuDbTools.Utils;
using Button = System.Windows.Controls.Button;
using TextBox = System.Windows.Controls.TextBox;
using Window = System.Windows.Window;
using MuDbToolsGui.Pages;

namespace MuDbToolsGui.Pages
{
    /// <summary>
    /// Interaction logic for BancosPage.xaml
    /// </summary>
    public partial class BancosPage : Page
    {
        /// <summary>
        /// Source for the most recently scheduled search. Each KeyUp cancels it and replaces it, so
        /// a search whose two-second delay has not ended is dropped once another key is pressed.
        /// </summary>
        private CancellationTokenSource pesquisaPorCodigoNomeCancellationTokenSource = null;
        /// <summary>
        /// Window set as Owner of the download, files and edit dialogs.
        /// </summary>
        private Window owner;
        public BancosPage(Window owner)
        {
            this.InitializeComponent();
            this.AtualizarListaBancos();
            this.owner = owner;
        }

        /// <summary>
        /// Queries the databases matching a term and rebinds the grid. It is called both from the
        /// UI thread and from a pool task, so every read or write of a control goes through
        /// Dispatcher.Invoke. The database context stays open until the grid has been filled and is
        /// then disposed.
        /// </summary>
        public void AtualizarListaBancos(string? codigoOuNomeInformado = null)
        {
            string textoPesquisa = this.Dispatcher.Invoke(() => this.txtPesquisaCodigoNome.Text.Trim());

            // A non-empty argument wins over the box; otherwise the trimmed box text is used, and
            // an empty box gives null. For example, argument null with box "  abc " gives "abc",
            // and argument "x" gives "x" whatever the box holds. The same term is sent as both the
            // approximate code and the approximate name.
            string? termoPesquisa = !string.IsNullOrEmpty(codigoOuNomeInformado) ? codigoOuNomeInformado : !string.IsNullOrEmpty(textoPesquisa)
                ? textoPesquisa
                : null;

            List<MuDbTools.UseCases.Negocio.BuscarBancos.Output.Banco> bancos;

            using (var dbContext = new ObterDBContextGui()._())
            {
                bancos = new MuDbTools.UseCases.Negocio.BuscarBancos()._(dbContext, new MuDbTools.UseCases.Negocio.BuscarBancos.Input { CodigoAproximado = termoPesquisa, NomeAproximado = termoPesquisa }).RBang().Bancos;

                this.Dispatcher.Invoke(() =>
                {
                    // A search for text that is no longer in the box is stale: a newer one fills
                    // the grid.
                    if (codigoOuNomeInformado != null && codigoOuNomeInformado != this.txtPesquisaCodigoNome.Text.Trim())
                        return;

                    // Clearing ItemsSource first drops the old binding before the new list is
                    // assigned.
                    this.dgBancos.ItemsSource = null;

                    // Builds the Informacoes text from four parts, each left empty when its data
                    // is missing. For example, tags ["a","b"] and a lock by user "u1" give "Tags:
                    // a,b\nBloqueado por u1\n".
                    Func<MuDbTools.UseCases.Negocio.BuscarBancos.Output.Banco, string> obterInformacoesDoBanco = banco =>
                    {
                        string infoTags = banco.Tags == null || banco.Tags.Count() <= 0 ? string.Empty : $"Tags: {string.Join(",", banco.Tags)}\n";
                        string infoBloqueado = string.IsNullOrEmpty(banco.DadosBloqueio?.NomeUsuario) ? string.Empty : $"Bloqueado por {banco.DadosBloqueio.NomeUsuario}\n";

                        string infoBancoPai = string.IsNullOrEmpty(banco.BancoPai?.Nome) ? string.Empty : $"Copiado do banco {banco.BancoPai.Nome} (código {banco.BancoPai.Codigo}) ";
                        // The external code shown here is the parent database's, read from
                        // BancoPai; the row's own external code is copied into CodigoExterno
                        // below.
                        string infoCodigoExterno = string.IsNullOrEmpty(banco.BancoPai?.CodigoExterno) ? string.Empty : $"Cod. Ext. {banco.BancoPai.CodigoExterno}";

                        return infoTags + infoBloqueado + infoBancoPai + infoCodigoExterno;
                    };

                    this.dgBancos.ItemsSource = bancos.Select(b =>
                    {
                        var bancoItemLista = new BancoItemLista
                        {
                            Codigo = b.Codigo,
                            Nome = b.Nome,
                            CriadoPor = b.CriadoPor,
                            Descricao = b.Descricao
                        };

                        // Locking is offered only when no one holds a lock and the database does
                        // not forbid changes. Each Opacidade value mirrors its Habilitado flag: 1
                        // when enabled, 0.5 when not.
                        bancoItemLista.BotaoBloquearHabilitado = b.DadosBloqueio == null && b.BloquearAlteracoes == false;
                        // Unlocking needs a lock held by the logged-in user; a lock held by anyone
                        // else leaves the button disabled.
                        bancoItemLista.BotaoDesabloquearHabilitado = b.DadosBloqueio != null && b.DadosBloqueio.OidUsuario == UsuarioLogado._().Oid;
                        bancoItemLista.OpacidadeBotaoBloquear = b.DadosBloqueio == null && b.BloquearAlteracoes == false ? 1 : 0.5f;
                        bancoItemLista.OpacidadeBotaoDesbloquear = b.DadosBloqueio?.OidUsuario == UsuarioLogado._().Oid ? 1 : 0.5f;

                        bancoItemLista.Informacoes = obterInformacoesDoBanco(b);

                        // Saving needs the current user's own lock and a database that allows
                        // changes, so a database must be locked by the user before it can be
                        // saved.
                        bancoItemLista.BotaoSalvarHabilitado = b.DadosBloqueio?.OidUsuario == UsuarioLogado._().Oid && b.BloquearAlteracoes == false;
                        bancoItemLista.OpacidadeBotaoSalvar = b.DadosBloqueio?.OidUsuario == UsuarioLogado._().Oid && b.BloquearAlteracoes == false ? 1 : 0.5f;

                        // Editing and deleting are allowed on an unlocked database or one locked
                        // by the current user, and refused while another user holds the lock.
                        bancoItemLista.BotaoEditarHabilitado = b.DadosBloqueio == null || b.DadosBloqueio?.OidUsuario == UsuarioLogado._().Oid;
                        bancoItemLista.OpacidadeBotaoEditar = b.DadosBloqueio == null || b.DadosBloqueio?.OidUsuario == UsuarioLogado._().Oid ? 1 : 0.5f;

                        bancoItemLista.BotaoExcluirHabilitado = b.DadosBloqueio == null || b.DadosBloqueio?.OidUsuario == UsuarioLogado._().Oid;
                        bancoItemLista.OpacidadeBotaoExcluir = b.DadosBloqueio == null || b.DadosBloqueio?.OidUsuario == UsuarioLogado._().Oid ? 1 : 0.5f;


                        bancoItemLista.CodigoExterno = b.CodigoExterno;
                        bancoItemLista.Tags = b.Tags;

                        // Cloning depends only on BloquearCopia, not on any lock.
                        bancoItemLista.BotaoClonarHabilitado = b.BloquearCopia == false;
                        bancoItemLista.OpacidadeBotaoClonar = b.BloquearCopia == false ? 1f : 0.5f;

                        return bancoItemLista;

                    }).ToList();
                });
            }
        }

        /// <summary>
        /// Row bound to the grid. The page's button handlers read it back from the clicked button's
        /// DataContext.
        /// </summary>
        public class BancoItemLista
        {
            public string Codigo { get; set; }
            public string Nome { get; set; }
            public string CodigoBancoPai { get; set; }
            public string CriadoPor { get; set; }
            public string CodigoExterno { get; set; }
            public string Descricao { get; set; }
            public bool BotaoBloquearHabilitado { get; set; }
            public bool BotaoDesabloquearHabilitado { get; set; }
            public float OpacidadeBotaoBloquear { get; set; }
            public float OpacidadeBotaoDesbloquear { get; set; }
            public string Informacoes { get; set; }
            public bool BotaoSalvarHabilitado { get; set; }
            public float OpacidadeBotaoSalvar { get; set; }
            public bool BotaoEditarHabilitado { get; set; }
            public float OpacidadeBotaoEditar { get; set; }
            public bool BotaoExcluirHabilitado { get; set; }
            public float OpacidadeBotaoExcluir { get; set; }
            public string[]? Tags { get; set; }
            public bool BotaoClonarHabilitado { get; set; }
            public float OpacidadeBotaoClonar { get; set; }
        }

        /// <summary>
        /// Opens AlterarBancoPage for the row in a 400 by 500 dialog. When the page raises
        /// OnFinalizado, closing the dialog and reloading the list are marshalled through the
        /// Dispatcher.
        /// </summary>
        private void BotaoSalvarBancoClicado(object sender, RoutedEventArgs e)
        {
            var banco = (sender as Button).DataContext as BancoItemLista;

            var alterarBancoPage = new AlterarBancoPage(
                new AlterarBancoPage.Model
                {
                    CodigoBanco = banco.Codigo,
                    NomeBanco = banco.Nome
                });

            var dialogWindow = new DialogWindow(alterarBancoPage, DialogWindow.TamanhoDaJanela.TAMANHO_CUSTOMIZADO, 400, 500);

            alterarBancoPage.OnFinalizado += () =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    dialogWindow.Close();
                    this.AtualizarListaBancos();
                });
            };

            dialogWindow.ShowDialog();
        }

        /// <summary>
        /// Asks for confirmation, then deletes through the ExcluirBanco use case on a separate
        /// thread while a modal LoadingWindow blocks the page. ShowDialog returns only after that
        /// window is closed from the thread's finally block.
        /// </summary>
        private void BotaoExcluirBancoClicado(object sender, RoutedEventArgs e)
        {
            var banco = (sender as Button).DataContext as BancoItemLista;

            var resultado = System.Windows.MessageBox.Show($"Confirma a exclusão do banco {banco.Codigo}? ESTA OPERAÇÃO É IRREVERSÍVEL", "Confirmação", MessageBoxButton.YesNo, MessageBoxImage.Warning);

            if (resultado == MessageBoxResult.Yes)
            {
                var loadingWindow = new LoadingWindow();

                Action finalizar = () =>
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        loadingWindow.Close();
                    });
                };

                // The database context is created and disposed inside the thread. A failure is
                // passed to TratarExcecaoDesconhecidaDeBackgroundThread rather than escaping the
                // thread.
                Thread t = new Thread(() =>
                {
                    try
                    {
                        using (MuDbToolsDBContext dbContext = new ObterDBContextGui()._())
                        {
                            new MuDbTools.UseCases.Negocio.ExcluirBanco()._(new MuDbTools.UseCases.Negocio.ExcluirBanco.Input
                            {
                                CodigoBanco = banco.Codigo
                            }, dbContext).RBang();
                        }
                    }
                    catch (Exception ex)
                    {
                        TratarExcecaoDesconhecidaDeBackgroundThread._(ex);
                    }
                    finally
                    {
                        // Runs whether the deletion succeeded or failed, so the loading window
                        // closes and the grid shows the current state either way.
                        finalizar();
                        this.Dispatcher.Invoke(() =>
                        {
                            loadingWindow.Close();
                            this.AtualizarListaBancos();
                        });
                    }
                });

                // The thread is started before ShowDialog, which blocks this handler until the
                // loading window closes.
                t.Start();

                loadingWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Opens ClonarBancoPage with this row as the parent. On OnFinalizado the dialog closes and
        /// the list reloads, so the new copy appears.
        /// </summary>
        private void BotaoClonarBancoClicado(object sender, RoutedEventArgs e)
        {
            var banco = (sender as Button).DataContext as BancoItemLista;

            var clonarBancoPage = new ClonarBancoPage(new ClonarBancoPage.Model
            {
                CodigoBancoPai = banco.Codigo,
                NomeBancoPai = banco.Nome
            });

            var dialogWindow = new DialogWindow(clonarBancoPage, DialogWindow.TamanhoDaJanela.AJUSTAR_AO_CONTEUDO, 600, 800);

            clonarBancoPage.OnFinalizado += () =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    dialogWindow.Close();
                    this.AtualizarListaBancos();
                });
            };

            dialogWindow.ShowDialog();
        }

        /// <summary>
        /// Shows AvisoBackupManual non-modally and waits for its OnEstouCiente event. Only then is
        /// BaixarBancoPage opened for the row, so the download follows the user's acknowledgement.
        /// The list is not reloaded afterwards.
        /// </summary>
        private void BotaoDownloadBancoClicado(object sender, RoutedEventArgs e)
        {
            var avisoBackupManual = new AvisoBackupManual();

            avisoBackupManual.OnEstouCiente += () =>
            {
                // sender is captured by the closure, so the row is read when the user acknowledges
                // the notice, not when the button is clicked.
                var banco = (sender as Button).DataContext as BancoItemLista;

                var baixarBancoPage = new BaixarBancoPage(new BaixarBancoPage.DadosBanco
                {
                    Codigo = banco.Codigo,
                    CodigoExterno = banco.CodigoExterno,
                    Nome = banco.Nome
                });

                var dialogWindow = new DialogWindow(baixarBancoPage, DialogWindow.TamanhoDaJanela.AJUSTAR_AO_CONTEUDO, 600, 800);

                baixarBancoPage.OnFinalizado += () =>
                {
                    dialogWindow.Close();
                };

                // Owner is the window passed to the constructor, so the dialog belongs to that
                // window.
                dialogWindow.Owner = this.owner;

                dialogWindow.ShowDialog();
            };

            avisoBackupManual.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            avisoBackupManual.Show();
        }

        /// <summary>
        /// Opens ArquivosDeBancoPage for the row. No completion event is attached, so the dialog
        /// stays open until the user closes it and the grid is not refreshed.
        /// </summary>
        private void BotaoArquivosBancoClicado(object sender, RoutedEventArgs e)
        {
            var banco = (sender as Button).DataContext as BancoItemLista;

            var arquivosDeBancoPage = new ArquivosDeBancoPage(new ArquivosDeBancoPage.Model
            {
                CodigoBanco = banco.Codigo,
                NomeBanco = banco.Nome
            });

            var dialogWindow = new DialogWindow(arquivosDeBancoPage, DialogWindow.TamanhoDaJanela.TAMANHO_CUSTOMIZADO, 250, 600);

            dialogWindow.Owner = this.owner;

            dialogWindow.ShowDialog();
        }

        /// <summary>
        /// Passes code, name, description and tags to DetalhesEdicaoBancoPage. On OnFinalizado the
        /// dialog closes and the list reloads directly, without Dispatcher.Invoke.
        /// </summary>
        private void BotaoEditarBancoClicado(object sender, RoutedEventArgs e)
        {
            var banco = (sender as Button).DataContext as BancoItemLista;

            var detalhesEdicaoBancoPage = new DetalhesEdicaoBancoPage(
                new DetalhesEdicaoBancoPage.Model
                {
                    DadosBanco = new DetalhesEdicaoBancoPage.Model.Banco
                    {
                        Codigo = banco.Codigo,
                        Nome = banco.Nome,
                        Descricao = banco.Descricao,
                        Tags = banco.Tags
                    }
                });

            var dialogWindow = new DialogWindow(detalhesEdicaoBancoPage, DialogWindow.TamanhoDaJanela.TAMANHO_CUSTOMIZADO, 600, 800);

            dialogWindow.Owner = this.owner;

            detalhesEdicaoBancoPage.OnFinalizado += () =>
            {
                dialogWindow.Close();
                this.AtualizarListaBancos();
            };

            dialogWindow.ShowDialog();
        }

        /// <summary>
        /// After confirmation, records a lock for the logged-in user through BloquearBanco on the
        /// UI thread, then reloads the list, which switches the row's buttons to the locked state.
        /// </summary>
        private void BotaoBloquearBancoClicado(object sender, RoutedEventArgs e)
        {
            var banco = (sender as Button).DataContext as BancoItemLista;

            var resultado = System.Windows.MessageBox.Show($"Confirma o bloqueio do banco {banco.Nome}? Enquanto este banco estiver bloqueado nenhum outro usuário pode alterá-lo", "Confirmação", MessageBoxButton.YesNo, MessageBoxImage.Warning);

            if (resultado == MessageBoxResult.Yes)
            {
                using (var dbContext = new ObterDBContextGui()._())
                {
                    new MuDbTools.UseCases.Negocio.BloquearBanco()._(new MuDbTools.UseCases.Negocio.BloquearBanco.Input
                    {
                        CodigoBanco = banco.Codigo,
                        OidUsuario = UsuarioLogado._().Oid
                    }, dbContext).RBang();

                    this.AtualizarListaBancos();
                }
            }
        }

        /// <summary>
        /// After confirmation, releases the lock through DesbloquearBanco on the UI thread and
        /// reloads the list. The button is enabled only for the lock holder.
        /// </summary>
        private void BotaoDesbloquearBancoClicado(object sender, RoutedEventArgs e)
        {
            var banco = (sender as Button).DataContext as BancoItemLista;

            var resultado = System.Windows.MessageBox.Show($"Confirma o desbloqueio do banco {banco.Nome}?", "Confirmação", MessageBoxButton.YesNo, MessageBoxImage.Warning);

            if (resultado == MessageBoxResult.Yes)
            {
                using (var dbContext = new ObterDBContextGui()._())
                {
                    new MuDbTools.UseCases.Negocio.DesbloquearBanco()._(new MuDbTools.UseCases.Negocio.DesbloquearBanco.Input
                    {
                        CodigoBanco = banco.Codigo
                    }, dbContext).RBang();

                    this.AtualizarListaBancos();
                }
            }
        }

        /// <summary>
        /// Debounces the search: each key release cancels the pending search, waits two seconds on
        /// a pool thread, and searches only if no later key cancelled it.
        /// </summary>
        private void txtPesquisaCodigoNome_KeyUp(object sender, KeyEventArgs e)
        {
            if (this.pesquisaPorCodigoNomeCancellationTokenSource != null)
            {
                this.pesquisaPorCodigoNomeCancellationTokenSource.Cancel();
                this.pesquisaPorCodigoNomeCancellationTokenSource = null;
            }

            this.pesquisaPorCodigoNomeCancellationTokenSource = new CancellationTokenSource();
            var tokenCancelamento = this.pesquisaPorCodigoNomeCancellationTokenSource.Token;

            var txtBox = sender as TextBox;

            // The text is captured now and passed on, so AtualizarListaBancos can tell later
            // whether the box still holds it. Typing "ab" and then "c" within two seconds cancels
            // the "ab" search; the "abc" search runs.
            var codigoOuNomeInformado = txtBox.Text.Trim();

            Task.Run(() =>
            {
                Task.Delay(TimeSpan.FromSeconds(2)).Wait();

                if (tokenCancelamento.IsCancellationRequested)
                    return;

                try
                {
                    // Errors on this pool thread go to the handler rather than ending unobserved
                    // in the task.
                    this.AtualizarListaBancos(codigoOuNomeInformado);
                }
                catch (Exception ex)
                {
                    TratarExcecaoDesconhecidaDeBackgroundThread._(ex);
                }

            }, this.pesquisaPorCodigoNomeCancellationTokenSource.Token);
        }
    }
}
