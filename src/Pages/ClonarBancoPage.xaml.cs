/*
 * Asks for a name and creates a copy of a parent database through the CriarBancoFilho use case on
 * a separate thread, showing a modal loading window meanwhile. The caller supplies the parent's
 * code and name in Model and listens to OnFinalizado, which fires on the UI thread once the
 * attempt ends, whether it succeeded or failed.
 */
using MuDbTools;
using MuDbTools.DB;
using MuDbTools.UseCases.Negocio;
using MuDbToolsGui.Windows;
using MuDbTools.Entidades;
using MuDbTools.Utils;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Threading;

namespace MuDbToolsGui.Pages
{
    /// <summary>
    /// Interaction logic for ClonarBancoPage.xaml
    /// </summary>
    public partial class ClonarBancoPage : Page
    {
        /// <summary>
        /// Parent database named in the confirmation and copied.
        /// </summary>
        public class Model
        {
            public string NomeBancoPai { get; set; }
            public string CodigoBancoPai { get; set; }
        }

        private Model model;
        /// <summary>
        /// Raised after each clone attempt, once the loading window is closed, on success or
        /// failure.
        /// </summary>
        public event Action? OnFinalizado;

        public ClonarBancoPage(Model model)
        {
            InitializeComponent();
            this.model = model;
        }

        private void btnClonar_Click(object sender, RoutedEventArgs e)
        {
            var resultado = System.Windows.MessageBox.Show(
                $"Confirma a criação de uma cópia do banco {this.model.NomeBancoPai} (código {this.model.CodigoBancoPai})?",
                "Confirmação",
                MessageBoxButton.YesNo,
                MessageBoxImage.Warning);

            if (resultado == MessageBoxResult.Yes)
            {
                var loadingWindow = new LoadingWindow();

                // Control values are read here on the UI thread, because the worker thread below
                // must not touch WPF controls.
                string nome = this.txtNome.Text;
                bool usarCodigoComoNome = this.chkUsarCodigoComoNome.IsChecked.GetValueOrDefault();

                Action finalizar = () =>
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        loadingWindow.Close();

                        this.OnFinalizado?.Invoke();
                    });
                };

                Thread t = new Thread(() =>
                {
                    try
                    {
                        using (MuDbToolsDBContext dbContext = new ObterDBContextGui()._())
                        {
                            // Besides the parent code and the chosen name, the use case gets the
                            // logged-in user's Oid and the SQL Server connection data.
                            new CriarBancoFilho()._(new CriarBancoFilho.Input
                            {
                                CodigoBancoPai = this.model.CodigoBancoPai,
                                Nome = nome,
                                OidUsuario = UsuarioLogado._().Oid,
                                UsarCodigoComoNome = usarCodigoComoNome
                            }, DadosConexaoSqlServer.ObterDadosConexao(), dbContext).RBang();
                        }
                    }
                    catch (Exception ex)
                    {
                        TratarExcecaoDesconhecidaDeBackgroundThread._(ex);
                    }
                    finally
                    {
                        // Runs in finally, so the loading window closes and OnFinalizado fires
                        // even when the copy fails.
                        finalizar();
                    }
                });

                t.Start();

                loadingWindow.ShowDialog();
            }
        }

        /// <summary>
        /// The name box is disabled while the database's code is to be used as its name.
        /// </summary>
        private void chkUsarCodigoComoNome_Click(object sender, RoutedEventArgs e)
        {
            this.txtNome.IsEnabled = !this.chkUsarCodigoComoNome.IsChecked.GetValueOrDefault();
        }
    }
}
