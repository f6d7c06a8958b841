using System;
using System.IO;
using System.Linq;
using C1.JsonNet;
using C1.Web.Mvc.Sheet;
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
    // The FlexSheet: its sheets as a page appends them, the licence check in front of its render, and the load
    // response that hands a workbook or an Excel file to the client.
    public class WebMvcSheetTests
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

        [Fact]
        public void FlexSheetIsRefusedWithoutAFlexSheetLicenceKey()
        {
            C1.Web.Mvc.Sheet.LicenseManager.Key = null;
            var html = NewHtmlHelper();
            var sheet = new FlexSheet(html) { Id = "book" };
            sheet.AppendedSheets.Add(new UnboundSheet(html) { Name = "Plan", RowCount = 10, ColumnCount = 4 });
            var e = Assert.ThrowsAny<Exception>(() => sheet.WriteTo(TextWriter.Null, System.Text.Encodings.Web.HtmlEncoder.Default));
            e = e is System.Reflection.TargetInvocationException ? e.InnerException : e;
            Assert.Equal("LicenseException", e.GetType().Name);
        }

        [Fact]
        public void LoadResponseHandsTheWorkbookOrTheFileToTheClient()
        {
            var book = new Workbook { Creator = "tests" };
            book.Sheets.Add(new Worksheet { Name = "Plan" });
            var json = JsonHelper.SerializeObject(FlexSheetHelper.Load(book), new JsonSetting { IsPropertyNameCamel = true });
            Assert.Contains("\"workbook\":{", json);
            Assert.Contains("\"name\":\"Plan\"", json);
            Assert.Contains("\"creator\":\"tests\"", json);

            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
                json = JsonHelper.SerializeObject(FlexSheetHelper.Load(path), new JsonSetting { IsPropertyNameCamel = true });
                // the file goes as Base64, its path stays on the server
                Assert.Contains("\"file\":\"AQID\"", json);
                Assert.DoesNotContain(Path.GetFileName(path), json);
            }
            finally
            {
                File.Delete(path);
            }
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
