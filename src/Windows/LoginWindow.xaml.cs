using System.Windows;
using System.Windows.Controls;

namespace MuDbToolsGui.Windows
{
    /// <summary>
    /// Lógica interna para LoginWindow.xaml
    /// </summary>
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// This is the startup window, named as StartupUri in App.xaml.
        /// </summary>
        public LoginWindow()
        {
            InitializeComponent();
        }
    }
}
