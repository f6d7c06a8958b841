using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Encodings.Web;
using System.Collections.Generic;
using C1.Web.Mvc;
using C1.Web.Mvc.Sheet;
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
    /// The FlexSheet on Kestrel (127.0.0.1, a free port): a request renders a FlexSheet with an unbound sheet through the
    /// page's HtmlHelper, as a view does (its markup is written, then the FlexSheet licence check answers); a second
    /// request gets the load response that hands a workbook to the client.
    /// </summary>
    public static class FlexSheetControl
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
                var sheet = new FlexSheet(html) { Id = "book" };
                sheet.AppendedSheets.Add(new UnboundSheet(html) { Name = "Plan", RowCount = 10, ColumnCount = 4 });
                try
                {
                    sheet.WriteTo(writer, HtmlEncoder.Default);
                }
                catch (Exception e)
                {
                    writer.Write("\n<!-- refused: " + (e.InnerException ?? e).Message + " -->");
                }
                return Results.Content(writer.ToString(), "text/html");
            });
            app.MapGet("/load", () =>
            {
                var book = new Workbook { Creator = "examples" };
                book.Sheets.Add(new Worksheet { Name = "Plan" });
                return Results.Content(C1.JsonNet.JsonHelper.SerializeObject(FlexSheetHelper.Load(book),
                    new C1.JsonNet.JsonSetting { IsPropertyNameCamel = true }), "application/json");
            });
            app.StartAsync().Wait();
            try
            {
                var url = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
                using var client = new HttpClient();
                Console.WriteLine("GET " + url + "/");
                Console.WriteLine(client.GetStringAsync(url + "/").Result);
                Console.WriteLine("GET " + url + "/load");
                Console.WriteLine(client.GetStringAsync(url + "/load").Result);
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
