using MuDbTools.Utils;
using System.Net.Http;
using System.Threading.Tasks;

namespace MuDbTools.UseCases.Intranet
{
    public class FazerLogin
    {
        public class Input
        {
            public string Usuario { get; set; }
            public string Senha { get; set; }
        }

        /// <summary>
        /// Valido is false when the intranet refuses the user or the password.
        /// </summary>
        public class Output
        {
            public int Oid { get; set; }
            public string Token { get; set; }
            public bool Valido { get; set; }
        }

        public Task<ResultadoOperacao<Output>> _(Input input)
        {
            return ClienteIntranet._<Output>(HttpMethod.Post, "login", corpo: input);
        }
    }
}
