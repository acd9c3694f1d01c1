namespace MuDbTools
{
    /// <summary>
    /// Access data of the local SQL Server; Banco is the database that an operation acts on.
    /// </summary>
    public record DadosConexao
    {
        public string Host { get; init; }
        public string Usuario { get; init; }
        public string Senha { get; init; }
        public string Banco { get; init; }
    }
}
