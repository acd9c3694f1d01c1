using MuDbTools.Utils;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace MuDbTools.UseCases.Intranet
{
    /// <summary>
    /// Calls the company intranet at the base address in the environment variable
    /// MUDBTOOLS_INTRANET.
    /// </summary>
    public class ClienteIntranet
    {
        private static readonly HttpClient httpClient = new HttpClient();

        /// <summary>
        /// Reads the JSON answer as T. An intranet that can't be reached or that refuses the call
        /// gives E0001. The awaits don't resume on the caller's context, so callers on the UI
        /// thread may block on .Result.
        /// </summary>
        public static async Task<ResultadoOperacao<T>> _<T>(HttpMethod metodo, string rota, string token = null, object corpo = null)
        {
            try
            {
                var requisicao = new HttpRequestMessage(metodo, new Uri(new Uri(Environment.GetEnvironmentVariable("MUDBTOOLS_INTRANET")), rota));

                if (token != null)
                {
                    requisicao.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                }

                if (corpo != null)
                {
                    requisicao.Content = JsonContent.Create(corpo);
                }

                using var resposta = await httpClient.SendAsync(requisicao).ConfigureAwait(false);

                if (!resposta.IsSuccessStatusCode)
                {
                    return ResultadoOperacao<T>.Falha("E0001", $"A intranet recusou a chamada {rota} ({(int)resposta.StatusCode})");
                }

                return ResultadoOperacao<T>.Sucesso(await resposta.Content.ReadFromJsonAsync<T>().ConfigureAwait(false));
            }
            catch (HttpRequestException e)
            {
                return ResultadoOperacao<T>.Falha("E0001", $"Não foi possível acessar a intranet: {e.Message}");
            }
        }
    }
}
