using System;

namespace MuDbTools.Entidades
{
    /// <summary>
    /// A backup file of a banco, kept in the shared folder under the banco's code; the newest is
    /// the banco's current state.
    /// </summary>
    public class ArquivoBanco
    {
        public int Id { get; set; }
        public string CodigoBanco { get; set; }
        public Banco Banco { get; set; }
        public string NomeArquivo { get; set; }
        public DateTime CriadoEm { get; set; }
        public int OidCriadoPor { get; set; }
        public Usuario CriadoPor { get; set; }
        public string Alteracao { get; set; }
    }
}
