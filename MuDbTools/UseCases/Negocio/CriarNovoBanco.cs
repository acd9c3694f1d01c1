/*
 * Creates a banco in three stages (backup, upload, registration) and raises OnFazendoBackup,
 * OnFazendoUpload and OnRegistrandoBanco in that order, so a caller can show progress. The code
 * comes from ObterProximoCodigoBanco and the file name from EnviarArquivoBanco, and both end up in
 * one new Banco row that is saved together with its first ArquivoBanco.
 */
using MuDbTools.DB;
using MuDbTools.Entidades;
using MuDbTools.UseCases.MuDbToolsDb.Banco;
using MuDbTools.Utils;
using System;

namespace MuDbTools.UseCases.Negocio
{
    public class CriarNovoBanco
    {
        /// <summary>
        /// Handlers run synchronously on the calling thread, between the stages.
        /// </summary>
        public event Action OnFazendoBackup;
        public event Action OnFazendoUpload;
        public event Action OnRegistrandoBanco;

        public class Input
        {
            public string NomeBancoLocal { get; set; }
            public string CodigoExterno { get; set; }
            public string Nome { get; set; }
            public string Descricao { get; set; }
            public int OidUsuario { get; set; }
            /// <summary>
            /// The banco's code becomes its name, and Nome is ignored.
            /// </summary>
            public bool UsarCodigoComoNome { get; set; }
        }

        public class Output
        {
            public string Codigo { get; set; }
        }

        /// <summary>
        /// Registers a banco with the next code, whose first file is a backup of the local
        /// database. A missing local database name or name gives E0005.
        /// </summary>
        public ResultadoOperacao<Output> _(Input input, MuDbToolsDBContext db, ObterProximoCodigoBanco obterProximoCodigoBanco, DadosConexao dadosConexao)
        {
            // Both checks run before any code is taken or any file is sent, so bad input changes
            // nothing.
            if (string.IsNullOrWhiteSpace(input.NomeBancoLocal))
            {
                return ResultadoOperacao<Output>.Falha("E0005", "Informe o nome do banco local");
            }

            // A name is required only when the code is not used as the name.
            if (!input.UsarCodigoComoNome && string.IsNullOrWhiteSpace(input.Nome))
            {
                return ResultadoOperacao<Output>.Falha("E0005", "Informe o nome do banco");
            }

            // The code is taken before the upload so that the file is sent under the banco's final
            // code.
            var codigo = obterProximoCodigoBanco._(db).RBang().Codigo;

            OnFazendoBackup?.Invoke();
            var enviarArquivoBanco = new EnviarArquivoBanco();
            // The inner object's upload event is forwarded to this class's own event, so a caller
            // subscribes in one place only.
            enviarArquivoBanco.OnFazendoUpload += () => OnFazendoUpload?.Invoke();
            var nomeArquivo = enviarArquivoBanco._(codigo, input.NomeBancoLocal, dadosConexao);

            OnRegistrandoBanco?.Invoke();
            // The first file gets no Alteracao text, and its CriadoEm is in UTC, which
            // ListarArquivosBanco later converts to local time.
            db.Bancos.Add(new Banco()
            {
                Codigo = codigo,
                Nome = input.UsarCodigoComoNome ? codigo : input.Nome,
                Descricao = input.Descricao,
                CodigoExterno = input.CodigoExterno,
                OidCriadoPor = input.OidUsuario,
                Arquivos = { new ArquivoBanco() { NomeArquivo = nomeArquivo, CriadoEm = DateTime.UtcNow, OidCriadoPor = input.OidUsuario } }
            });
            // One SaveChanges inserts the banco and its first file together; EF Core fills the
            // file's CodigoBanco from the relationship.
            db.SaveChanges();

            return ResultadoOperacao<Output>.Sucesso(new Output() { Codigo = codigo });
        }
    }
}
