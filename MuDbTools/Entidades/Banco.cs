using System.Collections.Generic;

namespace MuDbTools.Entidades
{
    public class Banco
    {
        public string Codigo { get; set; }
        public string Nome { get; set; }
        public string Descricao { get; set; }
        public string CodigoExterno { get; set; }
        public string[] Tags { get; set; }
        public bool BloquearAlteracoes { get; set; }
        public bool BloquearCopia { get; set; }

        public int OidCriadoPor { get; set; }
        public Usuario CriadoPor { get; set; }

        /// <summary>
        /// The user who holds the lock; null when the banco is unlocked.
        /// </summary>
        public int? OidUsuarioBloqueio { get; set; }
        public Usuario UsuarioBloqueio { get; set; }

        /// <summary>
        /// The banco this one was copied from.
        /// </summary>
        public string CodigoBancoPai { get; set; }
        public Banco BancoPai { get; set; }

        public List<ArquivoBanco> Arquivos { get; set; } = new();
    }
}
