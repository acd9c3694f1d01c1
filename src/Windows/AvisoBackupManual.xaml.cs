/*
 * Window that asks the user to acknowledge a warning. Clicking the button raises OnEstouCiente and
 * then closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MuDbToolsGui.Windows
{
    /// <summary>
    /// Interação lógica por AvisoBackupManual.xam
    /// </summary>
    public partial class AvisoBackupManual : Window
    {
        public AvisoBackupManual()
        {
            InitializeComponent();
        }

        public event Action OnEstouCiente;

       

        private void btnEstouCiente_Click(object sender, RoutedEventArgs e)
        {
            // Subscribers run before Close, while the window is still open.
            OnEstouCiente?.Invoke();
            this.Close();
        }
    }
}
