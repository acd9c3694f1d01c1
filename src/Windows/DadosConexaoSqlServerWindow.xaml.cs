/*
 * Collects the SQL Server host, user and password, plus a one-character drive. On OK it validates
 * the fields, saves the drive, puts the connection into the shared DadosConexaoSqlServer and, if
 * chkSalvar is checked, persists it. When the window is opened with
 * fecharAplicacaoSeEstaJanelaForFechada, closing it without valid data ends the process.
 */
using MuDbTools;
using MuDbTools.UseCases.Negocio;
using MuDbTools.UseCases.SqlServer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MuDbToolsGui.Windows
{
    /// <summary>
    /// Interação lógica por DadosConexaoSqlServerWindow.xam
    /// </summary>
    public partial class DadosConexaoSqlServerWindow : Window
    {
        private bool fecharAplicacaoSeEstaJanelaForFechada;
        /// <summary>
        /// Set only after a successful OK, so Window_Closing can tell a completed entry from a
        /// dismissed window.
        /// </summary>
        private bool dadosInformados;

        public DadosConexaoSqlServerWindow(bool fecharAplicacaoSeEstaJanelaForFechada = false)
        {
            InitializeComponent();
            this.fecharAplicacaoSeEstaJanelaForFechada = fecharAplicacaoSeEstaJanelaForFechada;
            this.dadosInformados = false;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Checks the user, then the host, then the password, all trimmed. The first blank
            // field shows a message and cancels the click.
            var valido = new Func<bool>(() =>
            {
                if (string.IsNullOrEmpty(txtUsuario.Text.Trim()))
                {
                    MessageBox.Show("Informe o usuário");
                    return false;
                }
                if (string.IsNullOrEmpty(txtHost.Text.Trim()))
                {
                    MessageBox.Show("Informe o host");
                    return false;
                }
                if (string.IsNullOrEmpty(txtSenha.Password.Trim()))
                {
                    MessageBox.Show("Informe a senha");
                    return false;
                }

                return true;
            }) ();

            if (!valido)
            {
                return;
            }

            DriveDeDiretorios.Salvar(txtDrive.Text.Trim());

            // The in-memory connection is always updated. chkSalvar only decides whether it is
            // also persisted.
            MuDbToolsGui.DadosConexaoSqlServer._().SetarHost(txtHost.Text.Trim()).SetarUsuario(txtUsuario.Text.Trim()).SetarSenha(txtSenha.Password.Trim());

            if(chkSalvar.IsChecked.GetValueOrDefault())
            {
                new SalvarDadosConexao()._(new SalvarDadosConexao.Input()
                {
                    Host = txtHost.Text.Trim(),
                    Login = txtUsuario.Text.Trim(),
                    Senha = txtSenha.Password.Trim()
                }).RBang();
            }

            // Must be set before Close, because Close raises Window_Closing, which would otherwise
            // exit the process.
            dadosInformados = true;

            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // When the flag is set, any close without confirmed data, such as the title-bar
            // button, ends the process.
            if (fecharAplicacaoSeEstaJanelaForFechada && !dadosInformados)
            {
                Environment.Exit(0);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Title = ObterTituloCompletoJanela._("Dados de conexão");
        }

        private void txtDrive_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        private void txtDrive_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Caps the drive at one character. With an empty box, typing "C" gives 0 + 1 = 1 and
            // is accepted; typing "D" next gives 1 + 1 = 2 and is rejected.
            if(((TextBox)sender).Text.Trim().Length + e.Text.Length > 1)
            {
                e.Handled = true;
            }
        }
    }
}
