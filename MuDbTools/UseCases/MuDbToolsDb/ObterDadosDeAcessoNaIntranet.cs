using MuDbTools.UseCases.Intranet;
using MuDbTools.Utils;
using System.Net.Http;
using System.Threading.Tasks;

namespace MuDbTools.UseCases.MuDbToolsDb
{
    /// <summary>
    /// Access data of the catalog database, which the intranet gives to a logged-in user.
    /// </summary>
    public class ObterDadosDeAcessoNaIntranet
    {
        public class Input
        {
            public string Token { get; set; }
        }

        public class Output
        {
            public string Host { get; set; }
            public string Usuario { get; set; }
            public string Senha { get; set; }
            public string Banco { get; set; }
        }

        public Task<ResultadoOperacao<Output>> _(Input input)
        {
            return ClienteIntranet._<Output>(HttpMethod.Get, "dados-acesso-banco", input.Token);
        }
    }
}
