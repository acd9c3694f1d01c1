/*
 * WPF page that, on load, fetches the existing tags through a database context and lists them
 * sorted, one per line, in a text box.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MuDbTools.UseCases.MuDbToolsDb.Banco.Tags;

namespace MuDbToolsGui.Pages;

public partial class TagsExistentesPage : Page
{
    public TagsExistentesPage()
    {
        InitializeComponent();
    }

    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
        var resultado = new ListarTagsExistentes()._(new ObterDBContextGui()._()).RBang();
        var tags = resultado.Tags;
        // With no tags, the join yields an empty string, which clears the box.
        txtTagsExistentes.Text = string.Join("\n", tags.OrderBy(t => t));
    }
}
