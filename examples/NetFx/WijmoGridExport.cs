using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using C1.Web.Wijmo.ExportService.Grid.Models;

namespace Examples
{
    /// <summary>
    /// 307_C1Web (C1.Web.Wijmo.ExportService): a grid, as its client posts it for export (a header row, data rows with
    /// borders, a background and right-aligned prices), is posted to the service's GridController, hosted in process
    /// by Web API 2 with the service's PDF and Excel formatters, once for PDF (saved into the folder args[0], or the
    /// temporary folder; the evaluation text is drawn on each page, as no licence is set) and once for XLSX, whose
    /// workbook meets its licence check, which refuses.
    /// </summary>
    public static class WijmoGridExport
    {
        static string Grid(string fileType)
        {
            var rows = new StringBuilder();
            string[] products = { "Chai", "Chang", "Aniseed Syrup", "Ikura" };
            for (int i = 0; i < products.Length; i++)
                rows.AppendFormat(@"{0}{{ ""type"": ""Row"", ""height"": 20, ""style"": {{}}, ""cells"": [
                    {{ ""text"": ""{1}"", ""style"": {{ ""borderBottomStyle"": ""solid"", ""borderBottomWidth"": 1, ""borderBottomColor"": ""#808080"" }} }},
                    {{ ""text"": ""{2:0.00}"", ""value"": {2}, ""style"": {{ ""textAlign"": ""right"", ""backgroundColor"": ""#ffffcc"" }} }} ] }}",
                    i == 0 ? "" : ",", products[i], 18 + 3.5 * i);
            return @"{ ""fileName"": ""products"", ""exportFileType"": """ + fileType + @""",
                ""pdf"": { ""paperKind"": ""A4"", ""autoFitWidth"": false },
                ""environmentInfo"": { ""culture"": ""en-US"", ""baseUrl"": ""http://localhost/"" },
                ""grid"": { ""width"": 300, ""colWidths"": [ 200, 100 ], ""style"": { ""fontFamily"": ""DejaVu Sans"", ""fontSize"": 12, ""color"": ""#000000"" },
                    ""header"": { ""style"": {}, ""height"": 20, ""colInfos"": [ {}, {} ], ""rows"": [ { ""type"": ""Row"", ""height"": 20, ""style"": {},
                        ""cells"": [ { ""text"": ""Product"", ""style"": { ""fontWeight"": ""bold"" } }, { ""text"": ""Price"", ""style"": { ""fontWeight"": ""bold"", ""textAlign"": ""right"" } } ] } ] },
                    ""body"": { ""style"": {}, ""height"": 80, ""colInfos"": [ {}, { ""dataType"": ""Number"" } ], ""rows"": [ " + rows + @" ] },
                    ""footer"": { ""style"": {}, ""rows"": [] } } }";
        }

        static HttpResponseMessage Post(string json)
        {
            var config = new HttpConfiguration();
            config.Services.Replace(typeof(System.Web.Http.Dispatcher.IAssembliesResolver), new ServiceAssembly());
            config.Routes.MapHttpRoute("export", "api/export/{controller}/{action}", new { action = "Post" });
            foreach (var name in new[] { "PdfFormatter", "ExcelFormatter" })
                config.Formatters.Add((System.Net.Http.Formatting.MediaTypeFormatter)Activator.CreateInstance(
                    typeof(Row).Assembly.GetType("C1.Web.Wijmo.ExportService.Grid.Formatters." + name), true));
            // the request as ASP.NET hosts it (the licence helper keeps its state in the application)
            System.Web.HttpContext.Current = new System.Web.HttpContext(new System.Web.HttpRequest("", "http://localhost/api/export/grid", ""),
                new System.Web.HttpResponse(new StringWriter()));
            using (var client = new HttpClient(new HttpServer(config)))
                return client.PostAsync("http://localhost/api/export/grid", new StringContent(json, Encoding.UTF8, "application/json")).Result;
        }

        sealed class ServiceAssembly : System.Web.Http.Dispatcher.IAssembliesResolver
        {
            public System.Collections.Generic.ICollection<System.Reflection.Assembly> GetAssemblies()
            {
                return new[] { typeof(Row).Assembly };
            }
        }

        public static void Run(string[] args)
        {
            var response = Post(Grid("Pdf"));
            var pdf = response.Content.ReadAsByteArrayAsync().Result;
            var path = Path.Combine(args.Length > 0 ? args[0] : Path.GetTempPath(), response.Content.Headers.ContentDisposition.FileName);
            File.WriteAllBytes(path, pdf);
            Console.WriteLine("PDF: {0} {1}, {2} bytes, written to {3}", (int)response.StatusCode, response.Content.Headers.ContentType.MediaType, pdf.Length, path);
            try
            {
                Post(Grid("Xlsx"));
            }
            catch (Exception e)
            {
                while (e.InnerException != null)
                    e = e.InnerException;
                Console.WriteLine("XLSX refused: " + e.GetType().Name + ": " + e.Message);
            }
        }
    }
}
