using Microsoft.EntityFrameworkCore;
using MuDbTools.DB;
using MuDbTools.Utils;
using System.Linq;

namespace MuDbTools.UseCases.Negocio
{
    public class ObterBanco
    {
        /// <summary>
        /// The banco with its files and the user who holds its lock; E0002 when the catalog has no
        /// banco with that code.
        /// </summary>
        public ResultadoOperacao<Entidades.Banco> _(string codigoBanco, MuDbToolsDBContext db)
        {
            var banco = db.Bancos.Include(b => b.Arquivos).Include(b => b.UsuarioBloqueio).FirstOrDefault(b => b.Codigo == codigoBanco);

            return banco == null ? ResultadoOperacao<Entidades.Banco>.Falha("E0002", $"Banco {codigoBanco} não encontrado") : ResultadoOperacao<Entidades.Banco>.Sucesso(banco);
        }
    }
}
