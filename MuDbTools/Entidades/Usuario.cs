namespace MuDbTools.Entidades
{
    /// <summary>
    /// A user of the catalog; Oid is the user's oid in the intranet, and Nome is kept in sync with
    /// it at each login.
    /// </summary>
    public class Usuario
    {
        public int Oid { get; set; }
        public string Nome { get; set; }
    }
}
