/*
 * Error dialog that shows a message and a details text, with a button that copies the details to
 * the clipboard.
 */
using System.Windows;
using System.Windows.Controls;

namespace MuDbToolsGui.Windows
{
    /// <summary>
    /// Interação lógica por AvisoGeral.xaml
    /// </summary>
    public partial class AvisoGeral : Window
    {
        public AvisoGeral()
        {

        }

        public AvisoGeral(string mensagem, string detalhes)
        { 
            InitializeComponent();
            txtMensagem.Text = mensagem;
            txtDetalhes.Text = detalhes;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void btnCopiarMensagemDetalhes_Click(object sender, RoutedEventArgs e)
        {
            // Only the details, such as a stack trace, are copied, not the message.
            Clipboard.SetText(txtDetalhes.Text);
        }
    }
}
