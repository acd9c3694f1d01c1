/*
 * Carries a failed operation's Erro as an exception, with the message "CodigoErro: Mensagem"; a
 * null erro gives a message with both parts empty.
 */
using MuDbTools.Utils;
using System;

namespace MuDbTools
{
    public class ErroResultadoOperacaoException : Exception
    {
        public Erro Erro { get; }

        public ErroResultadoOperacaoException(Erro erro) : base($"{erro?.CodigoErro}: {erro?.Mensagem}")
        {
            Erro = erro;
        }
    }
}
