/*
 * Lists a banco's files for display. Sorting happens in the database, and the time conversion
 * happens in memory.
 */
using MuDbTools.DB;
using MuDbTools.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MuDbTools.UseCases.Negocio
{
    public class ListarArquivosBanco
    {
        public class Input
        {
            public string CodigoBanco { get; set; }
        }

        public class Output
        {
            public class ArquivoBanco
            {
                public string NomeArquivo { get; set; }
                /// <summary>
                /// In local time.
                /// </summary>
                public DateTime? CriadoEm { get; set; }
                public string CriadoPorNome { get; set; }
                public string Alteracao { get; set; }
            }

            /// <summary>
            /// Newest first.
            /// </summary>
            public List<ArquivoBanco> ArquivosBanco { get; set; }
        }

        public ResultadoOperacao<Output> _(Input input, MuDbToolsDBContext db)
        {
            // An unknown banco code gives an empty list and still counts as success. The first
            // Select runs in SQL and reads four columns, joining to the creator for the name.
            // AsEnumerable then moves to memory so that ToLocalTime runs on each CriadoEm;
            // ToLocalTime treats a value with no Kind as UTC. Sorting uses the stored UTC values,
            // so the conversion does not change the order.
            var arquivos = db.ArquivosBanco
                .Where(a => a.CodigoBanco == input.CodigoBanco)
                .OrderByDescending(a => a.CriadoEm)
                .Select(a => new { a.NomeArquivo, a.CriadoEm, a.CriadoPor.Nome, a.Alteracao })
                .AsEnumerable()
                .Select(a => new Output.ArquivoBanco() { NomeArquivo = a.NomeArquivo, CriadoEm = a.CriadoEm.ToLocalTime(), CriadoPorNome = a.Nome, Alteracao = a.Alteracao })
                .ToList();

            return ResultadoOperacao<Output>.Sucesso(new Output() { ArquivosBanco = arquivos });
        }
    }
}
