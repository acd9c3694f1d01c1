/*
 * Handles exceptions that reach the WPF dispatcher unhandled. Errors with code E0005 show only
 * their own message. Any other exception is logged with its full stack trace and then shown in a
 * modal error dialog.
 */
using System;
using System.Windows;
using MuDbTools;
using MuDbTools.Utils;
using MuDbToolsGui.Windows;

namespace MuDbToolsGui
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception as handled stops WPF from ending the process, so the
            // application keeps running after the dialog.
            e.Handled = true;

            if (e.Exception is ErroResultadoOperacaoException erroResultadoOperacao && erroResultadoOperacao.Erro.CodigoErro == "E0005")
            {
                MessageBox.Show(erroResultadoOperacao.Erro.Mensagem);
                return;
            }

            var stackTrace = ObterStackTraceCompleta._(e.Exception);
            new Log("ERRO_DESCONHECIDO").Error("Excecao nao tratada disparada\n" + stackTrace);

            var aviso = new AvisoGeral("Houve um erro inesperado. Um log foi gerado. Contacte o suporte", stackTrace);
            aviso.ShowDialog();

        }
    }
}
