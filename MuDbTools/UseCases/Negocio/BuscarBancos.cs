/*
 * Searches the catalog and turns each matching banco into a flat Output.Banco holding the
 * creator's name, the lock holder and a summary of the parent. Filter, order and projection form
 * one LINQ query that EF Core turns into SQL, so the navigation properties are read through joins
 * instead of separate loads.
 */
using MuDbTools.DB;
using MuDbTools.Utils;
using System.Collections.Generic;
using System.Linq;

namespace MuDbTools.UseCases.Negocio
{
    public class BuscarBancos
    {
        /// <summary>
        /// A banco matches when its code contains CodigoAproximado or its name contains
        /// NomeAproximado, ignoring case; with neither, every banco matches.
        /// </summary>
        public class Input
        {
            public string CodigoAproximado { get; set; }
            public string NomeAproximado { get; set; }
        }

        public class Output
        {
            public class Banco
            {
                /// <summary>
                /// Identifies the lock holder by Oid and by the name stored in the catalog.
                /// </summary>
                public class Bloqueio
                {
                    public int OidUsuario { get; set; }
                    public string NomeUsuario { get; set; }
                }

                /// <summary>
                /// Holds only the parent banco's code, name and external code.
                /// </summary>
                public class Pai
                {
                    public string Codigo { get; set; }
                    public string Nome { get; set; }
                    public string CodigoExterno { get; set; }
                }

                public string Codigo { get; set; }
                public string Nome { get; set; }
                public string CriadoPor { get; set; }
                public string Descricao { get; set; }
                public string CodigoExterno { get; set; }
                public string[] Tags { get; set; }
                /// <summary>
                /// Null when the banco is unlocked.
                /// </summary>
                public Bloqueio DadosBloqueio { get; set; }
                public bool BloquearAlteracoes { get; set; }
                public bool BloquearCopia { get; set; }
                /// <summary>
                /// Null when the banco has no parent.
                /// </summary>
                public Pai BancoPai { get; set; }
            }

            public List<Banco> Bancos { get; set; }
        }

        public ResultadoOperacao<Output> _(MuDbToolsDBContext db, Input input)
        {
            // The terms are lower-cased here and the columns are lower-cased in the query, which
            // makes the match ignore case: "VENDAS" becomes "vendas" and finds "Vendas teste". An
            // empty string is contained in every value, so it matches every banco.
            var codigo = input.CodigoAproximado?.ToLower();
            var nome = input.NomeAproximado?.ToLower();

            // A banco matches if either given term matches, and a null term is ignored. Sorting by
            // code length and then by code puts numeric codes in number order: codes 12, 3 and 21
            // come out as 3, 12, 21 instead of the string order 12, 21, 3. For example, the term
            // "2" keeps 12 and 21.
            var bancos = db.Bancos
                .Where(b => (codigo == null && nome == null)
                    || (codigo != null && b.Codigo.ToLower().Contains(codigo))
                    || (nome != null && b.Nome.ToLower().Contains(nome)))
                .OrderBy(b => b.Codigo.Length).ThenBy(b => b.Codigo)
                .Select(b => new Output.Banco()
                {
                    Codigo = b.Codigo,
                    Nome = b.Nome,
                    CriadoPor = b.CriadoPor.Nome,
                    Descricao = b.Descricao,
                    CodigoExterno = b.CodigoExterno,
                    Tags = b.Tags,
                    DadosBloqueio = b.OidUsuarioBloqueio == null ? null : new Output.Banco.Bloqueio() { OidUsuario = b.UsuarioBloqueio.Oid, NomeUsuario = b.UsuarioBloqueio.Nome },
                    BloquearAlteracoes = b.BloquearAlteracoes,
                    BloquearCopia = b.BloquearCopia,
                    BancoPai = b.BancoPai == null ? null : new Output.Banco.Pai() { Codigo = b.BancoPai.Codigo, Nome = b.BancoPai.Nome, CodigoExterno = b.BancoPai.CodigoExterno }
                })
                .ToList();

            return ResultadoOperacao<Output>.Sucesso(new Output() { Bancos = bancos });
        }
    }
}
