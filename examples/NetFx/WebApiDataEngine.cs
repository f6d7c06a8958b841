using System;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using C1.Web.Api.DataEngine.Data;
using Owin;

namespace Examples
{
    /// <summary>
    /// Registers a collection of sales as the data source "sales" at the application's start, then asks the data engine
    /// Web API 2 service, hosted in process, for the source's fields, its rows and a new analysis, and an unknown
    /// source, and prints the answers (the licence check refuses each request on a data source).
    /// </summary>
    public static class WebApiDataEngine
    {
        public class Sale
        {
            public string Region { get; set; }
            public string Product { get; set; }
            public double Amount { get; set; }
        }

        public static void Run(string[] args)
        {
            new Microsoft.Owin.Builder.AppBuilder().UseDataEngineProviders().AddDataSource("sales", () => new[]
            {
                new Sale { Region = "North", Product = "Tea", Amount = 10 },
                new Sale { Region = "South", Product = "Tea", Amount = 5 },
                new Sale { Region = "South", Product = "Coffee", Amount = 7 }
            });

            var config = new HttpConfiguration();
            // the controllers are looked for in the service's assembly alone: the other loaded assemblies hold WPF
            // types, which Mono cannot load
            config.Services.Replace(typeof(System.Web.Http.Dispatcher.IAssembliesResolver), new ServiceAssemblies());
            config.MapHttpAttributeRoutes();
            config.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always;
            config.EnsureInitialized();
            using (var client = new HttpClient(new HttpServer(config)))
            {
                var view = "{\"view\":{\"rowFields\":{\"items\":[\"Region\"]},\"columnFields\":{\"items\":[]},\"valueFields\":{\"items\":[\"Amount\"]}}}";
                Show("GET", "api/dataengine/sales/fields", client.GetAsync("http://localhost/api/dataengine/sales/fields").Result);
                Show("GET", "api/dataengine/sales?skip=1&top=1", client.GetAsync("http://localhost/api/dataengine/sales?skip=1&top=1").Result);
                Show("POST", "api/dataengine/sales/analyses", client.PostAsync("http://localhost/api/dataengine/sales/analyses",
                    new StringContent(view, Encoding.UTF8, "application/json")).Result);
                Show("GET", "api/dataengine", client.GetAsync("http://localhost/api/dataengine").Result);
            }
        }

        static void Show(string method, string path, HttpResponseMessage response)
        {
            var body = response.Content.ReadAsStringAsync().Result;
            Console.WriteLine(method + " " + path + " -> " + (int)response.StatusCode + " " + response.StatusCode);
            Console.WriteLine("  " + (body.Length > 300 ? body.Substring(0, 300) + "..." : body));
        }

        sealed class ServiceAssemblies : System.Web.Http.Dispatcher.IAssembliesResolver
        {
            public System.Collections.Generic.ICollection<System.Reflection.Assembly> GetAssemblies()
            {
                return new[] { typeof(C1.Web.Api.DataEngine.DataEngineController).Assembly };
            }
        }
    }
}
