/*
 * Creates the database context for the tool's own database. It passes ObterDBContext a callback
 * that supplies access data fetched from the intranet.
 */
using MuDbTools;
using MuDbTools.DB;
using MuDbTools.UseCases.MuDbToolsDb;
using System;

namespace MuDbToolsGui
{
    public class ObterDBContextGui
    {
        /// <summary>
        /// Shared by all instances. Once it is filled, later callbacks return it without asking the
        /// intranet again.
        /// </summary>
        private static MuDbTools.DB.ObterDBContext.DadosDeAcesso dadosJaCarregados;

        public MuDbToolsDBContext _()
        {
            lock(this)
            {
                Func<MuDbTools.DB.ObterDBContext.DadosDeAcesso> callBackObterDadosDeAcesso = () =>
                {
                    if (dadosJaCarregados != null)
                    {
                        return dadosJaCarregados;
                    }

                    // Blocks on the intranet request using the current UsuarioLogado token, so the
                    // user must be logged in before the callback runs.
                    var resultado = new ObterDadosDeAcessoNaIntranet()._(new ObterDadosDeAcessoNaIntranet.Input() { Token = UsuarioLogado._().Token}).Result;
                    var retorno = resultado.RBang();


                    dadosJaCarregados = new MuDbTools.DB.ObterDBContext.DadosDeAcesso()
                    {
                        Host = retorno.Host,
                        Usuario = retorno.Usuario,
                        Senha = retorno.Senha,
                        Banco = retorno.Banco
                    };

                    return dadosJaCarregados;
                };

                return new MuDbTools.DB.ObterDBContext()._(callBackObterDadosDeAcesso);
            }
        }
    }
}
