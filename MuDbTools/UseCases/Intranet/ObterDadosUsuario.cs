/*
 * Sends a GET to "usuarios/{Oid}" through ClienteIntranet, passing the token, and hands back that
 * result untouched, failure included; Output holds only the user's Nome.
 */
using MuDbTools.Utils;
using System.Net.Http;
using System.Threading.Tasks;

namespace MuDbTools.UseCases.Intranet
{
    public class ObterDadosUsuario
    {
        public class Input
        {
            public int Oid { get; set; }
            public string Token { get; set; }
        }

        public class Output
        {
            public string Nome { get; set; }
        }

        public Task<ResultadoOperacao<Output>> _(Input input)
        {
            return ClienteIntranet._<Output>(HttpMethod.Get, $"usuarios/{input.Oid}", input.Token);
        }
    }
}
