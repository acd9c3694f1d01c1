/*
 * Logs the user in against the intranet on a background thread, behind a modal loading window, and
 * then opens MainWindow. Credentials come from the form or, when both are saved, are used
 * automatically on load. After a successful login the code fills UsuarioLogado, syncs local data
 * with the intranet and stores the tool-database access data that the intranet returns. A failed
 * or invalid login re-enables the form, and a failed sync ends the process.
 */
using MuDbTools;
using MuDbTools.DB;
using MuDbTools.UseCases.Intranet;
using MuDbTools.UseCases.MuDbToolsDb;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace MuDbToolsGui.Windows
{
    /// <summary>
    /// Interaction logic for LoginWindow.xaml
    /// </summary>
    public partial class LoginWindow : Window
    {
        public LoginWindow()
        {
            InitializeComponent();
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            // Credentials are saved before the login attempt, so they are stored even if the login
            // fails.
            if (this.chkSalvar.IsChecked == true)
            {
                new SalvarDadosDeLogin()._(new SalvarDadosDeLogin.Input
                {
                    Login = this.txtUsuario.Text.Trim(),
                    Senha = this.txtSenha.Password.Trim()
                }).RBang();
            }

            EfetuarLogin(usuario: this.txtUsuario.Text.Trim(), senha: this.txtSenha.Password.Trim());
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Title = ObterTituloCompletoJanela._("Login");

            var dadosDeLogin = new LerDadosDeLogin()._().RBang();

            // Logs in automatically only when both a saved login and a saved password exist.
            if (!string.IsNullOrEmpty(dadosDeLogin.Login)
                && !string.IsNullOrEmpty(dadosDeLogin.Senha))
            {
                this.txtUsuario.Text = dadosDeLogin.Login;
                this.txtSenha.Password = dadosDeLogin.Senha;

                EfetuarLogin(dadosDeLogin.Login, dadosDeLogin.Senha);
            }
        }

        private void EfetuarLogin(
            string usuario,
            string senha,
            string tokenInformado = null,
            int? oidInformado = null)
        {
            Log log = new("LoginWindow.EfetuarLogin");
            var loadingWindow = new LoadingWindow("Realizando login...") { Owner = this };

            // Called from the worker thread, so Dispatcher.Invoke moves the window work to the UI
            // thread. The callback given to MainWindow closes this login window once the main
            // window has loaded.
            Action iniciarPrograma = () =>
            {
                Dispatcher.Invoke(() =>
                {
                    loadingWindow.Close();

                    new MainWindow(() =>
                    {
                        this.Close();
                    }).Show();
                });
            };

            // The controls stay disabled while the worker runs. Only the two rejected-login paths
            // turn them back on.
            AtivarDesativarControles(false);

            new Thread(() =>
            {
                try
                {
                    Action<int, string> sincronizarDadosLocaisComIntranet = (oid, token) =>
                    {
                        //sincronizar dados apenas se foi encontrado nas configurações do banco do mutools para intranet
                        using var dbContext = new ObterDBContextGui()._();
                        {
                            // The database context is disposed when the lambda returns. A sync
                            // result of success or error code E0006 lets the login continue, and
                            // any other result logs the error, shows a message and ends the
                            // process.
                            var resultadoSincronizacao = new SincronizarComIntranet()._(new()
                            {
                                Oid = oid,
                                Token = token,
                            }, dbContext, new ObterDadosUsuario());

                            if (resultadoSincronizacao.Status == MuDbTools.Utils.StatusOperacao.Sucesso
                                || resultadoSincronizacao.Erro?.CodigoErro == "E0006")
                            {
                                var resultadoBuscaCacheBanco = new ObterDadosDeAcessoNaIntranet()._(new()
                                {
                                    Token = token,
                                });

                                // The main window opens before this thread waits for the access
                                // data, so the wait happens behind it.
                                iniciarPrograma();

                                // After the main window opens, this thread waits for the access
                                // data and then saves the host, login and password locally.
                                resultadoBuscaCacheBanco.Wait();
                                resultadoBuscaCacheBanco.Result.RBang();

                                new SalvarDadosDeAcessoBancoMuDbTools()._(new()
                                {
                                    Host = resultadoBuscaCacheBanco.Result.Resultado.Host,
                                    Login = resultadoBuscaCacheBanco.Result.Resultado.Usuario,
                                    Senha = resultadoBuscaCacheBanco.Result.Resultado.Senha,
                                }).RBang();
                            }
                            else
                            {
                                log.Error(resultadoSincronizacao.Erro?.Mensagem);
                                MessageBox.Show("Erro ao sincronizar dados da intranet. Contacte o suporte");
                                FecharAplicacao._();
                            }
                        }
                    };

                    Func<int, string, MuDbTools.UseCases.Intranet.ObterDadosUsuario.Output> obterDadosDoUsuario = (oid, token) =>
                    {
                        // Blocks on the intranet user lookup, and only Nome from its output is
                        // used.
                        var resultado = new ObterDadosUsuario()._(new() { Oid = oid, Token = token });
                        resultado.Wait();

                        return resultado.Result.RBang();
                    };

                    var fazerLogin = new Func<MuDbTools.Utils.ResultadoOperacao<MuDbTools.UseCases.Intranet.FazerLogin.Output>>(() =>
                    {
                        var resultado = new FazerLogin()._(new()
                        {
                            Usuario = usuario,
                            Senha = senha,
                        });
                        // Blocks until the login task finishes and returns its result unchanged,
                        // failures included.
                        resultado.Wait();

                        return resultado.Result;
                    });

                    // A token supplied by the caller skips the intranet login and is treated as a
                    // valid result. In that case oidInformado must have a value.
                    var resultadoFazerLogin = !string.IsNullOrEmpty(tokenInformado) ? MuDbTools.Utils.ResultadoOperacao<FazerLogin.Output>.Sucesso(new() { Oid = oidInformado.Value, Token = tokenInformado, Valido = true }) : fazerLogin();

                    // An intranet failure is logged, and a response with Valido false is not. Both
                    // close the loading window and re-enable the form.
                    if (resultadoFazerLogin.Status == MuDbTools.Utils.StatusOperacao.Falha)
                    {
                        log.Error(resultadoFazerLogin.Erro?.Mensagem);

                        Dispatcher.Invoke(() =>
                        {
                            AtivarDesativarControles(true);
                            loadingWindow.Close();
                        });
                    }
                    else if (resultadoFazerLogin.Status == MuDbTools.Utils.StatusOperacao.Sucesso && !resultadoFazerLogin.Resultado.Valido)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            AtivarDesativarControles(true);
                            loadingWindow.Close();
                        });
                    }
                    else
                    {
                        //Sucesso

                        UsuarioLogado._()
                            .SetarToken(resultadoFazerLogin.Resultado.Token)
                            .SetarNome(obterDadosDoUsuario(resultadoFazerLogin.Resultado.Oid, resultadoFazerLogin.Resultado.Token).Nome)
                            .SetarOid(resultadoFazerLogin.Resultado.Oid);

                        // UsuarioLogado now holds the token, name and oid. The token is set first,
                        // and the sync path needs it because ObterDBContextGui reads it. With a
                        // supplied token the sync is skipped and the program starts at once.
                        if (!string.IsNullOrEmpty(tokenInformado))
                        {
                            iniciarPrograma();
                        }
                        else
                        {
                            //synca os dados locais com o que existe na intranet. Caso configuração do banco exista para o oid especificado
                            sincronizarDadosLocaisComIntranet(resultadoFazerLogin.Resultado.Oid, resultadoFazerLogin.Resultado.Token);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception on the worker is reported on the UI thread through
                    // TratarExcecaoDesconhecidaDeBackgroundThread.
                    TratarExcecaoDesconhecidaDeBackgroundThread._(ex);
                }
            }).Start();

            // ShowDialog blocks this handler until the worker closes the loading window through
            // the dispatcher. The worker was started just before, so it is already running.
            loadingWindow
                .ShowDialog();
        }

        /// <summary>
        /// Enables or disables the user field, the password field, the login button and the save
        /// checkbox together.
        /// </summary>
        private void AtivarDesativarControles(bool ativar)
        {
            this.txtUsuario.IsEnabled = ativar;
            this.txtSenha.IsEnabled = ativar;
            this.btnLogin.IsEnabled = ativar;
            this.chkSalvar.IsEnabled = ativar;
        }
    }
}
