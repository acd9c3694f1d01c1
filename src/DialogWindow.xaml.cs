/*
 * Hosts a Page in a window titled through ObterTituloCompletoJanela. By default the window sizes
 * itself to fit the page.
 */
using MuDbTools;
using System.Windows;
using System.Windows.Controls;

namespace MuDbToolsGui
{
    /// <summary>
    /// Interação lógica por DialogWindow.xam
    /// </summary>
    public partial class DialogWindow : Window
    {
        public enum TamanhoDaJanela
        {
            AJUSTAR_AO_CONTEUDO, TAMANHO_CUSTOMIZADO
        }
        public DialogWindow(Page page, TamanhoDaJanela tamanhoDaJanela = TamanhoDaJanela.AJUSTAR_AO_CONTEUDO, int altura = 600, int largura = 800, string titulo = null)
        {
            InitializeComponent();

            content.Content = page;

            // With TAMANHO_CUSTOMIZADO, sizing is manual and altura and largura apply, which
            // default to 600 by 800. With AJUSTAR_AO_CONTEUDO, both values are ignored.
            SizeToContent = tamanhoDaJanela == TamanhoDaJanela.AJUSTAR_AO_CONTEUDO ? SizeToContent.WidthAndHeight : SizeToContent.Manual;

            if(tamanhoDaJanela == TamanhoDaJanela.TAMANHO_CUSTOMIZADO)
            {
                Width = largura;
                Height = altura;
            }

            Title = ObterTituloCompletoJanela._(titulo);
        }
    }
}
