using System;
using System.Linq;
using System.Net.Http;
using C1.DataEngine.Workbench.Pages;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;

namespace Examples
{
    /// <summary>
    /// The data engine workbench's pages on Kestrel (127.0.0.1, a free port): asks for the start page and prints it.
    /// </summary>
    public static class WorkbenchPages
    {
        public static void Run(string[] args)
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            builder.Services.AddRazorPages().AddApplicationPart(typeof(Pages_Index).Assembly);
            using var app = builder.Build();
            // the start page's script and image, embedded in the pages' assembly
            app.UseStaticFiles(new StaticFileOptions { FileProvider = new EmbeddedFileProvider(typeof(Pages_Index).Assembly, "C1.DataEngine.Workbench.wwwroot") });
            app.MapRazorPages();
            app.StartAsync().Wait();
            try
            {
                var url = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
                using var client = new HttpClient();
                Console.WriteLine("GET " + url + "/");
                Console.WriteLine(client.GetStringAsync(url + "/").Result);
            }
            finally
            {
                app.StopAsync().Wait();
            }
        }
    }
}
