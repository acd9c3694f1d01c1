/*
 * Shows and edits one database's name, description and tags, and lists its files. Page_Loaded
 * fills the fields from the Model, keeps the original tags for comparison, and loads the file rows
 * into the grid through ListarArquivosBanco. Saving calls AlterarInformacoesBanco, then calls
 * EditarTags on the same context only when the tags differ from the originals. Each file row can
 * open a DetalhesEdicaoArquivoBancoPage in a dialog. When that page finishes, the dialog closes
 * and the list is reloaded.
 */
using MuDbTools.UseCases.MuDbToolsDb.Banco.Tags;
using MuDbTools.UseCases.Negocio;
using MuDbTools.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MuDbToolsGui.Pages
{
    public partial class DetalhesEdicaoBancoPage : Page
    {
        public event Action? OnFinalizado;

        /// <summary>
        /// Banco carries the initial field values; ArquivoBanco is the row type bound to the grid,
        /// with its display strings already formatted.
        /// </summary>
        public class Model
        {
            public class Banco
            {
                public string? Codigo { get; set; }
                public string? Nome { get; set; }
                public string? Descricao { get; set; }
                public string[]? Tags { get; set; }
            }

            public class ArquivoBanco
            {
                public string? Nome { get; set; }
                public string? CriadoEm { get; set; }
                public string? CriadoPor { get; set; }
                public string? AlteracaoAbreviada { get; set; }
                public string? AlteracaoCompleta { get; set; }
            }

            public Banco DadosBanco { get; set; }
            public List<ArquivoBanco> Arquivos { get; set; }
        }

        Model model;
        /// <summary>
        /// Holds the tags as received, compared in order with the edited list on save; when it is
        /// null, saving always calls EditarTags.
        /// </summary>
        string[] tagsOriginais;

        public DetalhesEdicaoBancoPage(Model model)
        {
            InitializeComponent();

            this.model = model;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            lblIdentificacaoBanco.Text = $"Dados do banco {model.DadosBanco.Nome} (código {model.DadosBanco.Codigo})";
            txtDescricao.Text = model.DadosBanco.Descricao;
            txtNome.Text = model.DadosBanco.Nome;
            // Tags are joined with a bare comma, so ["a","b"] shows as "a,b", which the split on
            // save turns back into the same array.
            txtTags.Text = model.DadosBanco.Tags != null && model.DadosBanco.Tags.Count() > 0 ? string.Join(",", model.DadosBanco.Tags) : string.Empty;

            tagsOriginais = model.DadosBanco.Tags;

            AtualizarListaArquivos();
        }

        /// <summary>
        /// Rebuilds ItemsSource from a fresh query each time, so it is called both on load and
        /// after a file's note is edited.
        /// </summary>
        private void AtualizarListaArquivos()
        {
            using (var db = new ObterDBContextGui()._())
            {
                var usecaseListarArquivosBanco = new ListarArquivosBanco();

                var resultadoListarArquivosBanco = usecaseListarArquivosBanco._(new ListarArquivosBanco.Input()
                {
                    CodigoBanco = model.DadosBanco.Codigo
                }, db);

                resultadoListarArquivosBanco.RBang();

                // Notes under 50 characters are shown whole; longer ones keep their first 50
                // characters plus "...", so a 50-character note becomes 53 characters; a null or
                // empty note gives null.
                dgArquivosBanco.ItemsSource = resultadoListarArquivosBanco.Resultado.ArquivosBanco.Select(a => new Model.ArquivoBanco()
                {
                    Nome = a.NomeArquivo,
                    CriadoEm = a.CriadoEm.HasValue ? a.CriadoEm.Value.ToString("dd/MM/yyyy HH:mm") : string.Empty,
                    CriadoPor = a.CriadoPorNome,
                    AlteracaoAbreviada = string.IsNullOrEmpty(a.Alteracao) ? null :
                                            (a.Alteracao?.Length < 50) ? a.Alteracao :
                                            a.Alteracao?.Substring(0, 50) + "...",
                    AlteracaoCompleta = a.Alteracao
                }).ToList();
            }
        }

        private void ArquivoBanco_DoubleClick(object sender, RoutedEventArgs e)
        {
            // The row's item comes from the DataGridRow sender; rows without a full note do
            // nothing on double-click.
            var arquivoBanco = (sender as DataGridRow)?.Item as Model.ArquivoBanco;
            if (string.IsNullOrEmpty(arquivoBanco?.AlteracaoCompleta))
            {
                return;
            }

            MessageBox.Show(arquivoBanco?.AlteracaoCompleta ?? "");
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            using (var db = new ObterDBContextGui()._())
            {
                var usecase = new AlterarInformacoesBanco();

                var resultadoEditarDados = usecase._(new AlterarInformacoesBanco.Input()
                {
                    CodigoBanco = model.DadosBanco.Codigo,
                    Nome = txtNome.Text.Trim(),
                    Descricao = txtDescricao.Text.Trim(),
                    OidUsuario = UsuarioLogado._().Oid
                }, db);

                // Name and description are saved before the tags, and both use the same context.
                resultadoEditarDados.RBang();

                // Each tag is trimmed and empty ones are dropped; an empty field clears the tags.
                string[] tagsEditadas = txtTags.Text.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
                // SequenceEqual compares in order and is case-sensitive, so editing "a,b" to "b,a"
                // still calls EditarTags.
                if (tagsOriginais is null || !tagsEditadas.SequenceEqual(tagsOriginais))
                {
                    var usecaseTag = new EditarTags();

                    usecaseTag._(new EditarTags.Input()
                    {
                        CodigoBanco = model.DadosBanco.Codigo,
                        Tags = tagsEditadas
                    }, db).RBang();
                }

                OnFinalizado?.Invoke();
            }
        }

        private void BotaoEditarArquivoBancoClicado(object sender, RoutedEventArgs e)
        {
            // The button's DataContext is the grid row's Model.ArquivoBanco, which supplies the
            // file name and full note for the nested page.
            var dataContext = (sender as Button).DataContext as Model.ArquivoBanco;

            var paginaDetalhes = new DetalhesEdicaoArquivoBancoPage(new DetalhesEdicaoArquivoBancoPage.Model()
            {
                DadosBanco = new DetalhesEdicaoArquivoBancoPage.Model.Banco()
                {
                    Codigo = model.DadosBanco.Codigo,
                    Nome = model.DadosBanco.Nome
                },
                DadosArquivoBanco = new DetalhesEdicaoArquivoBancoPage.Model.ArquivoBanco()
                {
                    Nome = dataContext?.Nome,
                    Alteracao = dataContext?.AlteracaoCompleta
                }
            });

            var dialogWindow = new DialogWindow(paginaDetalhes, DialogWindow.TamanhoDaJanela.TAMANHO_CUSTOMIZADO, 600, 800);

            // Subscribed before ShowDialog, which blocks until this handler closes the dialog or
            // the user closes it.
            paginaDetalhes.OnFinalizado += () =>
            {
                dialogWindow.Close();
                AtualizarListaArquivos();
            };

            dialogWindow.ShowDialog();
        }

        private void btnListarTagsExistentes_Click(object sender, RoutedEventArgs e)
        {
            var tagsExistentesPage = new TagsExistentesPage();
            // The dialog only displays the list; nothing from it is written back into the tag
            // field.
            var dialogWindow = new DialogWindow(tagsExistentesPage, DialogWindow.TamanhoDaJanela.AJUSTAR_AO_CONTEUDO, 600, 800);
            dialogWindow.ShowDialog();
        }
    }
}
