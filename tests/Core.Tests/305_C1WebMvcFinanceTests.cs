using System;
using System.IO;
using System.Linq;
using C1.JsonNet;
using C1.Web.Mvc;
using C1.Web.Mvc.Finance;
using C1.Web.Mvc.Finance.Fluent;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewEngines;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Core.Tests
{
    // The financial chart as a page builds it: its series and indicators added through its builder, their options as
    // the client takes them, and the finance licence check in front of its render.
    public class WebMvcFinanceTests
    {
        static readonly Lazy<IServiceProvider> Services = new Lazy<IServiceProvider>(() =>
        {
            var builder = Microsoft.AspNetCore.Builder.WebApplication.CreateBuilder();
            builder.Services.AddControllersWithViews();
            return builder.Build().Services;
        });

        static IHtmlHelper NewHtmlHelper()
        {
            var http = new DefaultHttpContext { RequestServices = Services.Value };
            http.Request.Host = new HostString("localhost");
            var viewContext = new ViewContext(new ActionContext(http, new RouteData(), new ActionDescriptor()), new NullView(),
                new ViewDataDictionary(new EmptyModelMetadataProvider(), new ModelStateDictionary()),
                new TempDataDictionary(http, new NullTempDataProvider()), TextWriter.Null, new HtmlHelperOptions());
            var html = Services.Value.GetRequiredService<IHtmlHelper>();
            ((IViewContextAware)html).Contextualize(viewContext);
            return html;
        }

        public class Quote
        {
            public DateTime Date { get; set; }
            public double High { get; set; }
            public double Low { get; set; }
            public double Open { get; set; }
            public double Close { get; set; }
        }

        static readonly Quote[] Quotes =
        {
            new Quote { Date = new DateTime(2026, 1, 5), High = 12, Low = 9, Open = 10, Close = 11 },
            new Quote { Date = new DateTime(2026, 1, 6), High = 13, Low = 10, Open = 11, Close = 12 }
        };

        [Fact]
        public void FinancialChartIsRefusedWithoutAFinanceLicenceKey()
        {
            C1.Web.Mvc.Finance.LicenseManager.Key = null;
            var chart = new FinancialChart<Quote>(NewHtmlHelper());
            new FinancialChartBuilder<Quote>(chart).Id("quotes").ChartType(ChartType.Candlestick).Bind(Quotes).BindingX("Date")
                .Series(s => s.Add().Binding("High,Low,Open,Close").Name("Quotes"));
            var e = Assert.ThrowsAny<Exception>(() => chart.WriteTo(TextWriter.Null, System.Text.Encodings.Web.HtmlEncoder.Default));
            e = e is System.Reflection.TargetInvocationException ? e.InnerException : e;
            Assert.Equal("LicenseException", e.GetType().Name);
        }

        [Fact]
        public void IndicatorsAddedByTheBuilderJoinTheChartWithTheirOptions()
        {
            var chart = new FinancialChart<Quote>(NewHtmlHelper());
            new FinancialChartBuilder<Quote>(chart).BindingX("Date").Series(s =>
            {
                s.Add().Binding("High,Low,Open,Close");
                s.AddBollingerBands().Binding("Close").Period(10);
                s.AddFibonacciArcs().Start(new DataPoint(1, 9.5)).End(new DataPoint(2, 12.5));
            });
            Assert.IsType<FinancialSeries<Quote>>(chart.Series[0]);
            Assert.IsType<BollingerBands<Quote>>(chart.Series[1]);
            var arcs = Assert.IsType<FibonacciArcs<Quote>>(chart.Series[2]);
            var json = JsonHelper.SerializeObject(arcs, new JsonSetting { IsPropertyNameCamel = true });
            Assert.Contains("\"start\":{\"x\":1,\"y\":9.5}", json);
            Assert.Contains("\"end\":{\"x\":2,\"y\":12.5}", json);
            Assert.Contains("\"period\":10", JsonHelper.SerializeObject(chart.Series[1], new JsonSetting { IsPropertyNameCamel = true }));
        }

        [Fact]
        public void AnAnnotationLayerJoinsTheFinancialChartWithItsAnnotations()
        {
            var chart = new FinancialChart<Quote>(NewHtmlHelper());
            new FinancialChartBuilder<Quote>(chart).BindingX("Date")
                .AddAnnotationLayer(l => l.AddText(t => t.Name("High").PointIndex(1)).AddCircle());
            var layer = Assert.IsType<AnnotationLayer<Quote>>(Assert.Single(chart.Extenders));
            Assert.Equal(new[] { "Text", "Circle" }, layer.Items.Select(a => a.GetType().Name));
            Assert.Equal(1, layer.Items[0].PointIndex);
        }

        class NullView : IView
        {
            public string Path => "";
            public System.Threading.Tasks.Task RenderAsync(ViewContext context) => System.Threading.Tasks.Task.CompletedTask;
        }

        class NullTempDataProvider : ITempDataProvider
        {
            public System.Collections.Generic.IDictionary<string, object> LoadTempData(HttpContext context) => new System.Collections.Generic.Dictionary<string, object>();
            public void SaveTempData(HttpContext context, System.Collections.Generic.IDictionary<string, object> values) { }
        }
    }
}
