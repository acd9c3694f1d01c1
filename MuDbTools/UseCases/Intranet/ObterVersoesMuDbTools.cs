/*
 * Decides whether the running program is out of date by comparing the version string that
 * ClienteIntranet returns for "versao" with the string from ObterVersao. A failed request is
 * passed on with its Erro unchanged.
 */
using MuDbTools.Utils;
using System;
using System.Net.Http;

namespace MuDbTools.UseCases.Intranet
{
    public class ObterVersoesMuDbTools
    {
        public class Output
        {
            public bool EstaDesatualizado { get; set; }
            public string UltimaVersao { get; set; }
        }

        private class Versao
        {
            public string UltimaVersao { get; set; }
        }

        /// <summary>
        /// Compares the newest version that the intranet names with the running one.
        /// </summary>
        public ResultadoOperacao<Output> _()
        {
            // Reading .Result blocks until the request ends, so this use case runs synchronously.
            var resultado = ClienteIntranet._<Versao>(HttpMethod.Get, "versao").Result;

            if (resultado.Status == StatusOperacao.Falha)
            {
                return ResultadoOperacao<Output>.Falha(resultado.Erro);
            }

            // System.Version compares each part as a number, so "1.10" counts as newer than "1.9",
            // which a string comparison would get wrong; an equal or older intranet version gives
            // false. A string that Version cannot parse throws here.
            return ResultadoOperacao<Output>.Sucesso(new Output()
            {
                EstaDesatualizado = new Version(resultado.Resultado.UltimaVersao) > new Version(ObterVersao._()),
                UltimaVersao = resultado.Resultado.UltimaVersao
            });
        }
    }
}
