using System;
using System.IO;
using System.Net.Http;
using System.Web.Http;
using C1.Web.Api.Pdf;
using C1.Web.Api.Storage;
using Owin;

namespace Examples
{
    /// <summary>
    /// Registers the folder args[0] (default: the current folder) as the PDF provider "files" at the application's
    /// start, then asks the PDF Web API, hosted in process, for the document args[1] (default: "document.pdf") and its
    /// features, and prints the answers (the licence check refuses the document's loading).
    /// </summary>
    public static class WebApiPdf
    {
        public static void Run(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Directory.GetCurrentDirectory();
            string file = args.Length > 1 ? args[1] : "document.pdf";
            new Microsoft.Owin.Builder.AppBuilder().UsePdfProviders().Add("files", new PdfDocumentProvider(new DiskStorageProvider(folder)));

            var config = new HttpConfiguration();
            // the controllers are looked for in the PDF service's assembly alone: the other loaded assemblies hold WPF
            // types, which Mono cannot load
            config.Services.Replace(typeof(System.Web.Http.Dispatcher.IAssembliesResolver), new PdfServiceAssemblies());
            config.MapHttpAttributeRoutes();
            config.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always;
            config.EnsureInitialized();
            using (var client = new HttpClient(new HttpServer(config)))
            {
                foreach (var command in new[] { "", "/features", "/unknown" })
                {
                    var url = "http://localhost/api/pdf/files/" + file + "/$pdf" + command;
                    var response = client.GetAsync(url).Result;
                    var body = response.Content.ReadAsStringAsync().Result;
                    Console.WriteLine("GET " + url + " -> " + (int)response.StatusCode + " " + response.StatusCode);
                    Console.WriteLine("  " + (body.Length > 300 ? body.Substring(0, 300) + "..." : body));
                }
            }
        }

        sealed class PdfServiceAssemblies : System.Web.Http.Dispatcher.IAssembliesResolver
        {
            public System.Collections.Generic.ICollection<System.Reflection.Assembly> GetAssemblies()
            {
                return new[] { typeof(C1.Web.Api.Pdf.PdfController).Assembly };
            }
        }
    }
}
