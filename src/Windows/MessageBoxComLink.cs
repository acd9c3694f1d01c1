/*
 * Builds in code a small, fixed-size, always-on-top modal window with a message. When a link is
 * given, it also adds a clickable hyperlink that opens in the system's default handler. The
 * optional onClose callback runs from the window's Closed event. Show does not return until the
 * user closes the window.
 */
using MuDbTools.Utils;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace MuDbToolsGui.Windows
{
    public class MessageBoxComLink
    {
        public void Show(string texto, string link = null, string textoLink = null, Action onClose = null)
        {
            Window messageBox = new()
            {
                Width = 300,
                Height = 300,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                ResizeMode = ResizeMode.NoResize,
                Title = "Alerta",
                WindowStyle = WindowStyle.ToolWindow,
                ShowInTaskbar = false,
                Topmost = true,
            };

            StackPanel stackPanel = new()
            {
                Margin = new Thickness(10),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            };
            TextBlock textBlock = new() { Text = texto, HorizontalAlignment = HorizontalAlignment.Center, TextWrapping = TextWrapping.Wrap };
            stackPanel.Children.Add(textBlock);

            // A null or empty link leaves only the text, and a link that is not an absolute URI
            // makes the Uri constructor throw before the window is shown.
            if (!string.IsNullOrEmpty(link))
            {
                Hyperlink hyperlink = new()
                {
                    NavigateUri = new Uri(link),
                    TargetName = "_blank",
                    Foreground = Brushes.Blue, // Cor do hiperlink
                    TextDecorations = null, // Remova o sublinhado
                };

                // A Hyperlink in a plain Window does not follow NavigateUri by itself, so this
                // handler starts the URI through the shell.
                hyperlink.RequestNavigate += (s, e) =>
                {
                    // Abre o navegador ao clicar em hiperlink
                    Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri)
                    {
                        UseShellExecute = true,
                        Verb = "open",
                    });
                };

                TextBlock textBlockLink = new() { TextWrapping = TextWrapping.Wrap };
                // A Hyperlink is an inline element, so it needs a TextBlock to host it inside the
                // panel.
                textBlockLink.Inlines.Add(hyperlink);
                // The link shows textoLink when one is given, and otherwise the raw URL.
                hyperlink.Inlines.Add(!string.IsNullOrEmpty(textoLink) ? textoLink : link);

                stackPanel.Children.Add(textBlockLink);
            }

            messageBox.Content = stackPanel;

            if (onClose != null)
            {
                messageBox.Closed += (s, e) =>
                {
                    onClose();
                };
            }

            messageBox
                .ShowDialog();
        }
    }
}
