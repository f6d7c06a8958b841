using System;
using System.Linq;
using System.Net.Http;
using C1.Web.Api.DataEngine;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;

namespace Examples
{
    /// <summary>
    /// The data engine Web API on Kestrel (127.0.0.1, a free port): registers a collection as the data source "sales"
    /// and asks for its fields; the API's licence check answers, and refuses without a key.
    /// </summary>
    public static class DataEngineApi
    {
        class Sale
        {
            public string Country { get; set; }
            public double Amount { get; set; }
        }

        public static void Run(string[] args)
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            builder.Services.AddControllers().AddApplicationPart(typeof(DataEngineController).Assembly);
            using var app = builder.Build();
            app.UseDataEngineProviders().AddDataSource("sales", () => new[]
            {
                new Sale { Country = "US", Amount = 10 },
                new Sale { Country = "Japan", Amount = 5 },
            });
            app.MapControllers();
            app.StartAsync().Wait();
            try
            {
                var url = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
                using var client = new HttpClient();
                Console.WriteLine("GET " + url + "/api/dataengine/sales/fields");
                var response = client.GetAsync(url + "/api/dataengine/sales/fields").Result;
                Console.WriteLine((int)response.StatusCode + " " + response.StatusCode);
            }
            finally
            {
                app.StopAsync().Wait();
            }
        }
    }
}
