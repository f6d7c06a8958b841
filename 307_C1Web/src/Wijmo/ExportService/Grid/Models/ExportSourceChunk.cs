/*
 * Pairs a token string with a batch of grid rows.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace C1.Web.Wijmo.ExportService.Grid.Models
{
    public class ExportSourceChunk
    {
        public string Token { get; set; }
        public List<Row> Rows { get; set; }
    }
}
