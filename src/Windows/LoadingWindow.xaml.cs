/*
 * Window that shows a progress message, which can be set at construction or replaced later from
 * any thread.
 */
using System.Windows;
using System.Windows.Controls;

namespace MuDbToolsGui.Windows
{
    /// <summary>
    /// Lógica interna para LoadingWindow.xaml
    /// </summary>
    public partial class LoadingWindow : Window
    {
        public LoadingWindow(string mensagem = null)
        {
            InitializeComponent();

            // A null or empty message keeps the text defined in the XAML.
            if (!string.IsNullOrEmpty(mensagem))
            {
                this.txtMensagem.Text = mensagem;
            }
        }

        public void AtualizarMensagem(string mensagem)
        {
            // Dispatcher.Invoke lets background threads call this method, and a call from the UI
            // thread runs the update directly.
            this.Dispatcher.Invoke(() => this.txtMensagem.Text = mensagem);
        }
    }
}
