using System;
using System.IO;
using System.Linq;
using C1.Web.Mvc;
using C1.Web.Mvc.Fluent;
using C1.Web.Mvc.Olap;
using C1.Web.Mvc.Olap.Fluent;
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
    // The OLAP controls as a page makes them through Html.C1(): the pivot engine, a client service, writes its data
    // source, fields and options; the pivot grid, panel, chart and slicer that show it stop at the Olap licence check.
    public class WebMvcOlapTests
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

        static string Render(PivotEngine engine)
        {
            var writer = new StringWriter();
            engine.WriteTo(writer, System.Text.Encodings.Web.HtmlEncoder.Default);
            return writer.ToString();
        }

        [Fact]
        public void PivotEngineIsWrittenAsAClientServiceWithItsDataSource()
        {
            // a service, the engine is not behind the licence check: its script is written
            var script = Render(new PivotEngine(NewHtmlHelper()) { Id = "sales", ServiceUrl = "/olap/sales", ShowZeros = true });
            Assert.Contains("var sales = new c1.mvc.olap.PivotEngine();", script);
            Assert.Contains("\"itemsSource\":\"/olap/sales\"", script);
            Assert.Contains("\"showZeros\":true", script);
            Assert.Contains("c1._registerService('sales',sales);", script);
            // defaults are left to the client
            Assert.DoesNotContain("showRowTotals", script);
            Assert.DoesNotContain("async", script);
        }

        [Fact]
        public void ItemsSourceIdTakesPrecedenceOverTheServiceUrl()
        {
            var script = Render(new PivotEngine(NewHtmlHelper()) { Id = "sales", ItemsSourceId = "orders", ServiceUrl = "/olap/sales" });
            Assert.Contains("\"itemsSource\":\"orders\"", script);
            Assert.DoesNotContain("/olap/sales", script);
        }

        [Fact]
        public void PivotGridIsRefusedWithoutAnOlapLicenceKey()
        {
            C1.Web.Mvc.Olap.LicenseManager.Key = null;
            var grid = NewHtmlHelper().C1().PivotGrid("#pivot");
            var e = Assert.ThrowsAny<Exception>(() => grid.WriteTo(TextWriter.Null, System.Text.Encodings.Web.HtmlEncoder.Default));
            e = e is System.Reflection.TargetInvocationException ? e.InnerException : e;
            Assert.Equal("LicenseException", e.GetType().Name);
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
