using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Encodings.Web;
using System.Collections.Generic;
using C1.Web.Mvc;
using C1.Web.Mvc.Fluent;
using C1.Web.Mvc.Olap;
using C1.Web.Mvc.Olap.Fluent;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewEngines;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;

namespace Examples
{
    /// <summary>
    /// The OLAP controls on Kestrel (127.0.0.1, a free port): a request renders a pivot engine reading an OLAP service
    /// (a client service: its script is written) and a pivot grid showing it through Html.C1(), as a view does; the
    /// grid's markup is written, then the Olap licence check answers.
    /// </summary>
    public static class Olap
    {
        public static void Run(string[] args)
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            builder.Services.AddControllersWithViews();
            using var app = builder.Build();
            app.MapGet("/", (HttpContext http) =>
            {
                var writer = new StringWriter();
                var viewContext = new ViewContext(new ActionContext(http, new RouteData(), new ActionDescriptor()), new NoView(),
                    new ViewDataDictionary(new EmptyModelMetadataProvider(), new ModelStateDictionary()),
                    http.RequestServices.GetRequiredService<ITempDataDictionaryFactory>().GetTempData(http), writer, new HtmlHelperOptions());
                var html = http.RequestServices.GetRequiredService<IHtmlHelper>();
                ((IViewContextAware)html).Contextualize(viewContext);
                new PivotEngine(html) { Id = "sales", ServiceUrl = "/olap/sales", ShowZeros = true }.WriteTo(writer, HtmlEncoder.Default);
                var grid = html.C1().PivotGrid("#pivot");
                try
                {
                    grid.WriteTo(writer, HtmlEncoder.Default);
                }
                catch (Exception e)
                {
                    writer.Write("\n<!-- refused: " + (e.InnerException ?? e).Message + " -->");
                }
                return Results.Content(writer.ToString(), "text/html");
            });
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

        class NoView : IView
        {
            public string Path => "";
            public System.Threading.Tasks.Task RenderAsync(ViewContext context) => System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
