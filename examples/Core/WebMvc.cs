using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Encodings.Web;
using C1.Web.Mvc;
using C1.Web.Mvc.Fluent;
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
    /// The MVC controls on Kestrel (127.0.0.1, a free port): a request renders an InputNumber and a FlexChart with two
    /// series through the page's HtmlHelper and its builder factory (Html.C1()), as a view does; the licence check in
    /// front of each control's script answers. The controls' script and style resources are served by the
    /// C1WebMvc/WebResources action (the keys of the first two resources asked for here).
    /// </summary>
    public static class WebMvc
    {
        public static void Run(string[] args)
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            builder.Services.AddControllersWithViews().AddApplicationPart(typeof(C1WebMvcController).Assembly);
            using var app = builder.Build();
            app.MapControllers();
            app.MapGet("/", (HttpContext http) =>
            {
                var writer = new StringWriter();
                var viewContext = new ViewContext(new ActionContext(http, new RouteData(), new ActionDescriptor()), new NoView(),
                    new ViewDataDictionary(new EmptyModelMetadataProvider(), new ModelStateDictionary()),
                    http.RequestServices.GetRequiredService<ITempDataDictionaryFactory>().GetTempData(http), writer, new HtmlHelperOptions());
                var html = http.RequestServices.GetRequiredService<IHtmlHelper>();
                ((IViewContextAware)html).Contextualize(viewContext);
                var number = new InputNumber(html) { Id = "amount", Value = 3, Min = 0, Max = 10 };
                try
                {
                    number.WriteTo(writer, HtmlEncoder.Default);
                }
                catch (Exception e)
                {
                    writer.Write("\n<!-- refused: " + (e.InnerException ?? e).Message + " -->");
                }
                var chart = html.C1().FlexChart<Sale>().Id("sales").Header("Sales").BindingX("Month")
                    .Bind(new[] { new Sale { Month = "Jan", Amount = 3, Cost = 2 }, new Sale { Month = "Feb", Amount = 5, Cost = 3 } })
                    .Series(s => { s.Add().Binding("Amount").Name("Amount"); s.Add().Binding("Cost").Name("Cost"); });
                try
                {
                    chart.WriteTo(writer, HtmlEncoder.Default);
                }
                catch (Exception e)
                {
                    writer.Write("\n<!-- chart refused: " + (e.InnerException ?? e).Message + " -->");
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
                var resources = url + "/C1WebMvc/WebResources?r=" + Uri.EscapeDataString(Convert.ToBase64String(new byte[] { 0, 1 }));
                var response = client.GetAsync(resources).Result;
                Console.WriteLine("GET " + resources + ": " + (int)response.StatusCode + " " + response.Content.Headers.ContentType
                    + ", " + response.Headers.CacheControl + ", Last-Modified " + response.Content.Headers.LastModified);
            }
            finally
            {
                app.StopAsync().Wait();
            }
        }

        public class Sale
        {
            public string Month { get; set; }
            public double Amount { get; set; }
            public double Cost { get; set; }
        }

        class NoView : IView
        {
            public string Path => "";
            public System.Threading.Tasks.Task RenderAsync(ViewContext context) => System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
