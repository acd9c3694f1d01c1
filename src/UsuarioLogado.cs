/*
 * Keeps the logged-in user's name, token and numeric id in one process-wide instance created by
 * _(). The login flow fills it, and ObterDBContextGui reads the token from it.
 */
namespace MuDbToolsGui
{
    public class UsuarioLogado
    {
        public string Nome { get; set; }
        public string Token { get; set; }
        public int Oid { get; set; }

        private static UsuarioLogado usuarioLogado;

        public static UsuarioLogado _()
        {
            if (usuarioLogado == null)
            {
                usuarioLogado = new UsuarioLogado();
            }

            return usuarioLogado;
        }

        /// <summary>
        /// Each setter writes to the shared instance and returns it, so calls can be chained on any
        /// instance.
        /// </summary>
        public UsuarioLogado SetarNome(string nome)
        {
            _().Nome = nome;

            return usuarioLogado;
        }

        public UsuarioLogado SetarToken(string token)
        {
            _().Token = token;

            return usuarioLogado;
        }

        public UsuarioLogado SetarOid(int oid)
        {
            _().Oid = oid;

            return usuarioLogado;
        }
    }
}
