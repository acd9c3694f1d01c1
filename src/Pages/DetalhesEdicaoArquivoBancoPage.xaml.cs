/*
 * Edits the change note of one database file. The constructor fills the labels and text box from
 * the given Model. The save button sends the trimmed note, the database code, the file name and
 * the logged-in user's Oid to AlterarInformacoesArquivoBanco on the UI thread, then raises
 * OnFinalizado.
 */
using MuDbTools.UseCases.Negocio;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MuDbToolsGui.Pages
{
    public partial class DetalhesEdicaoArquivoBancoPage : Page
    {
        /// <summary>
        /// DetalhesEdicaoBancoPage subscribes to this event to close its dialog and reload its file
        /// list.
        /// </summary>
        public event Action? OnFinalizado;

        /// <summary>
        /// Both DadosBanco and DadosArquivoBanco are read in the constructor without null checks,
        /// so callers must set both.
        /// </summary>
        public class Model
        {
            public class Banco
            {
                public string? Codigo { get; set; }
                public string? Nome { get; set; }
            }

            public class ArquivoBanco
            {
                public string? Nome { get; set; }
                public string? Alteracao { get; set; }
            }

            public Banco DadosBanco { get; set; }
            public ArquivoBanco DadosArquivoBanco { get; set; }
        }

        Model model;

        public DetalhesEdicaoArquivoBancoPage(Model model)
        {
            InitializeComponent();
            this.model = model;

            lblIdentificacaoBanco.Text = $"Banco {model.DadosBanco.Nome} (código {model.DadosBanco.Codigo})";
            lblIdentificacaoArquivoBanco.Text = $"Arquivo {model.DadosArquivoBanco.Nome}";
            // The current note pre-fills the editor, so saving without edits writes back the same
            // text, trimmed.
            txtAlteracao.Text = model.DadosArquivoBanco.Alteracao;
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            using (var db = new ObterDBContextGui()._())
            {
                var usecase = new AlterarInformacoesArquivoBanco();

                usecase._(new AlterarInformacoesArquivoBanco.Input()
                {
                    CodigoBanco = model.DadosBanco.Codigo,
                    NomeArquivo = model.DadosArquivoBanco.Nome,
                    Alteracao = txtAlteracao.Text.Trim(),
                    OidUsuario = UsuarioLogado._().Oid
                }, db).RBang();

                // Raised inside the using block, so subscribers run before the context is
                // disposed.
                OnFinalizado?.Invoke();
            }
        }
    }
}
