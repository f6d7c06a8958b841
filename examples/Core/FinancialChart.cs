using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Encodings.Web;
using System.Collections.Generic;
using C1.Web.Mvc;
using C1.Web.Mvc.Finance;
using C1.Web.Mvc.Finance.Fluent;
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
    /// The financial chart on Kestrel (127.0.0.1, a free port): a request renders a candlestick chart of a few quotes with
    /// a Bollinger bands indicator through its builder and the page's HtmlHelper, as a view does; its markup is written,
    /// then the finance licence check answers.
    /// </summary>
    public static class FinancialChart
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
                var chart = new FinancialChart<Quote>(html);
                new FinancialChartBuilder<Quote>(chart).Id("quotes").ChartType(ChartType.Candlestick).BindingX("Date")
                    .Bind(new List<Quote>
                    {
                        new Quote { Date = new DateTime(2026, 1, 5), High = 12, Low = 9, Open = 10, Close = 11 },
                        new Quote { Date = new DateTime(2026, 1, 6), High = 13, Low = 10, Open = 11, Close = 12 }
                    })
                    .Series(s => { s.Add().Binding("High,Low,Open,Close").Name("Quotes"); s.AddBollingerBands().Binding("Close").Period(2); });
                try
                {
                    chart.WriteTo(writer, HtmlEncoder.Default);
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

        public class Quote
        {
            public DateTime Date { get; set; }
            public double High { get; set; }
            public double Low { get; set; }
            public double Open { get; set; }
            public double Close { get; set; }
        }

        class NoView : IView
        {
            public string Path => "";
            public System.Threading.Tasks.Task RenderAsync(ViewContext context) => System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
