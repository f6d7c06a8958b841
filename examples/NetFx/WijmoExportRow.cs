using System;
using C1.Web.Wijmo.ExportService.Grid.Models;
using Newtonsoft.Json;

namespace Examples
{
    /// <summary>
    /// 307_C1Web (C1.Web.Wijmo.ExportService): reads a grid row as a client posts it with an export request (its cells
    /// and the CSS styles the browser computed: rgba and hex colours, border styles, alignments) and prints what the
    /// export model made of each cell.
    /// </summary>
    public static class WijmoExportRow
    {
        public static void Run(string[] args)
        {
            var row = JsonConvert.DeserializeObject<Row>(@"{ ""type"": ""GroupHeader"", ""height"": 24,
                ""cells"": [
                  { ""text"": ""Beverages"", ""colIndex"": 0, ""colSpan"": 2,
                    ""style"": { ""backgroundColor"": ""rgba(255, 0, 0, 0.5)"", ""textAlign"": ""center"", ""borderTopStyle"": ""dashed"" } },
                  { ""text"": ""12"", ""colIndex"": 2,
                    ""style"": { ""color"": ""#336699"", ""textAlign"": ""end"", ""verticalAlign"": ""bottom"" } } ] }");
            Console.WriteLine("{0} row, height {1}", row.Type, row.Height);
            foreach (var cell in row.Cells)
                Console.WriteLine("col {0} span {1} '{2}': background {3}, colour {4}, align {5}/{6}, top border {7}",
                    cell.ColIndex, cell.ColSpan, cell.Text, cell.Style.BackgroundColor, cell.Style.Color,
                    cell.Style.TextAlign, cell.Style.VerticalAlign, cell.Style.BorderTopStyle);
        }
    }
}
