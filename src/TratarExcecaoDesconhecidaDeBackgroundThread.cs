/*
 * Reports an exception from a background thread on the UI thread. It logs the full stack trace and
 * shows a modal error dialog centred on the screen.
 */
using MuDbTools;
using MuDbToolsGui.Windows;
using System;

namespace MuDbToolsGui
{
    public class TratarExcecaoDesconhecidaDeBackgroundThread
    {
        public static void _(Exception e)
        {
            // Dispatcher.Invoke blocks the calling thread until the dialog is closed.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {

                var stackTrace = ObterStackTraceCompleta._(e); 
                new Log("ERRO_DESCONHECIDO").Error("Excecao nao tratada disparada\n" + stackTrace);

                var aviso = new AvisoGeral("Houve um erro inesperado. Um log foi gerado. Contacte o suporte", stackTrace)
                {
                    WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen
                };
                aviso.ShowDialog();

            });
        }
    }
}
