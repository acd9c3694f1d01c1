/*
 * Reads the tag arrays of every banco that has tags, then flattens them and removes duplicates in
 * memory; the order of the result is not set.
 */
using MuDbTools.DB;
using MuDbTools.Utils;
using System.Collections.Generic;
using System.Linq;

namespace MuDbTools.UseCases.MuDbToolsDb.Banco.Tags
{
    public class ListarTagsExistentes
    {
        public class Output
        {
            public List<string> Tags { get; set; }
        }

        /// <summary>
        /// Every tag that some banco has, once each.
        /// </summary>
        public ResultadoOperacao<Output> _(MuDbToolsDBContext db)
        {
            // AsEnumerable moves SelectMany and Distinct into memory, where Distinct compares
            // strings by default with case, so "erp" and "ERP" both appear.
            var tags = db.Bancos.Where(b => b.Tags != null).Select(b => b.Tags).AsEnumerable().SelectMany(t => t).Distinct().ToList();

            return ResultadoOperacao<Output>.Sucesso(new Output() { Tags = tags });
        }
    }
}
