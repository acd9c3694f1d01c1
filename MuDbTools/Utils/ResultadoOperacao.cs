/*
 * Carries the outcome of every use case. Sucesso and Falha set Status and fill only Resultado or
 * only Erro, and RBang turns a failure back into an exception.
 */
namespace MuDbTools.Utils
{
    public enum StatusOperacao
    {
        /// <summary>
        /// Sucesso is the enum's zero value, so a result built without a factory reads as a
        /// success.
        /// </summary>
        Sucesso, Falha
    }

    public class Erro
    {
        public string CodigoErro { get; set; }
        public string Mensagem { get; set; }
    }

    /// <summary>
    /// Result of every use case: Resultado on success, Erro on failure.
    /// </summary>
    public class ResultadoOperacao<T>
    {
        public StatusOperacao Status { get; set; }
        public Erro Erro { get; set; }
        public T Resultado { get; set; }

        public static ResultadoOperacao<T> Sucesso(T resultado)
        {
            return new ResultadoOperacao<T>() { Status = StatusOperacao.Sucesso, Resultado = resultado };
        }

        /// <summary>
        /// Wraps a code such as E0002 and its message in a new Erro, then uses the Erro overload.
        /// </summary>
        public static ResultadoOperacao<T> Falha(string codigoErro, string mensagem)
        {
            return Falha(new Erro() { CodigoErro = codigoErro, Mensagem = mensagem });
        }

        public static ResultadoOperacao<T> Falha(Erro erro)
        {
            return new ResultadoOperacao<T>() { Status = StatusOperacao.Falha, Erro = erro };
        }

        /// <summary>
        /// Returns Resultado, or throws the error of a failed operation.
        /// </summary>
        public T RBang()
        {
            // A failure throws ErroResultadoOperacaoException carrying the Erro.
            if (Status == StatusOperacao.Falha)
            {
                throw new ErroResultadoOperacaoException(Erro);
            }

            return Resultado;
        }
    }
}
