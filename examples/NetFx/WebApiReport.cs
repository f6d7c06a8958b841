using System;
using System.IO;
using System.Net.Http;
using System.Web.Http;
using C1.Web.Api.Report;
using Owin;

namespace Examples
{
    /// <summary>
    /// Registers the folder args[0] (default: the program's folder, which holds reports.flxr) as the FlexReport storage "reports" at the
    /// application's start, then asks the report Web API, hosted in process, for the reports of the definition file
    /// args[1] (default: "reports.flxr") and for the first one's export to PDF, and prints the answers (the licence check
    /// refuses the report's loading; a file or report that is not there is answered 404 Not Found).
    /// </summary>
    public static class WebApiReport
    {
        public static void Run(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : AppDomain.CurrentDomain.BaseDirectory;
            string file = args.Length > 1 ? args[1] : "reports.flxr";
            new Microsoft.Owin.Builder.AppBuilder().UseReportProviders().AddFlexReportDiskStorage("reports", folder);

            var config = new HttpConfiguration();
            // the controllers are looked for in the report service's assembly alone: the other loaded assemblies hold
            // WPF types, which Mono cannot load
            config.Services.Replace(typeof(System.Web.Http.Dispatcher.IAssembliesResolver), new ReportServiceAssemblies());
            config.MapHttpAttributeRoutes();
            config.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always;
            config.EnsureInitialized();
            using (var client = new HttpClient(new HttpServer(config)))
            {
                var list = Send(client, "api/reports/reports/" + file);
                var reports = list == null ? null : Newtonsoft.Json.Linq.JObject.Parse(list)["Items"];
                if (reports != null && reports.HasValues)
                    Send(client, "api/report/" + (string)reports[0]["Path"] + "/export?ExportOptions[format]=pdf");
            }
        }

        static string Send(HttpClient client, string path)
        {
            var response = client.GetAsync("http://localhost/" + path).Result;
            var body = response.Content == null ? "" : response.Content.ReadAsStringAsync().Result;
            Console.WriteLine("GET " + path + " -> " + (int)response.StatusCode + " " + response.StatusCode);
            Console.WriteLine("  " + (body.Length > 300 ? body.Substring(0, 300) + "..." : body));
            // a path that names no definition file or report is answered 404 Not Found
            return response.IsSuccessStatusCode ? body : null;
        }

        sealed class ReportServiceAssemblies : System.Web.Http.Dispatcher.IAssembliesResolver
        {
            public System.Collections.Generic.ICollection<System.Reflection.Assembly> GetAssemblies()
            {
                return new[] { typeof(ReportController).Assembly };
            }
        }
    }
}
