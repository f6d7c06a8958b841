using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using C1.JsonNet;
using C1.Web.Mvc.MultiRow;
using C1.Web.Mvc.MultiRow.Fluent;
using System.Threading.Tasks;
using C1.Web.Mvc.MultiRow.TagHelpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewEngines;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Core.Tests
{
    // The MultiRow tag as a Razor page runs it: its own licence check (its own key) stands in front of its render; its
    // layout is made of the cell group and cell tags nested in it.
    public class MultiRowTests
    {
        [Fact]
        public void MultiRowTagIsRefusedWithoutItsLicenceKey()
        {
            var builder = Microsoft.AspNetCore.Builder.WebApplication.CreateBuilder();
            builder.Services.AddControllersWithViews();
            var http = new DefaultHttpContext { RequestServices = builder.Build().Services };
            var viewContext = new ViewContext(new ActionContext(http, new RouteData(), new ActionDescriptor()), new NoView(),
                new ViewDataDictionary(new EmptyModelMetadataProvider(), new ModelStateDictionary()),
                new TempDataDictionary(http, new NoTempData()), TextWriter.Null, new HtmlHelperOptions());
            // no key is set for the MultiRow
            C1.Web.Mvc.MultiRow.LicenseManager.Key = null;
            var tag = new MultiRowTagHelper { ViewContext = viewContext };
            tag.Id = "orders";
            var context = new TagHelperContext("c1-multi-row", new TagHelperAttributeList(), new Dictionary<object, object>(), "1");
            var output = new TagHelperOutput("c1-multi-row", new TagHelperAttributeList(),
                (useCached, encoder) => Task.FromResult<TagHelperContent>(new DefaultTagHelperContent()));
            var e = Assert.ThrowsAny<Exception>(() => tag.Process(context, output));
            e = e is System.Reflection.TargetInvocationException ? e.InnerException : e;
            Assert.Equal("LicenseException", e.GetType().Name);
        }

        static TagHelperOutput Run(TagHelper tag, string name, IDictionary<object, object> items,
            Func<IDictionary<object, object>, Task> children = null)
        {
            var context = new TagHelperContext(name, new TagHelperAttributeList(), items, Guid.NewGuid().ToString("N"));
            var output = new TagHelperOutput(name, new TagHelperAttributeList(), async (useCached, encoder) =>
            {
                if (children != null)
                {
                    // a nested tag sees a copy of its parent's items, as Razor gives it
                    await children(new Dictionary<object, object>(items));
                }
                return new DefaultTagHelperContent();
            });
            tag.Init(context);
            tag.Process(context, output);
            return output;
        }

        [Fact]
        public void CellGroupAndCellTagsMakeTheLayout()
        {
            var builder = Microsoft.AspNetCore.Builder.WebApplication.CreateBuilder();
            builder.Services.AddControllersWithViews();
            var http = new DefaultHttpContext { RequestServices = builder.Build().Services };
            var viewContext = new ViewContext(new ActionContext(http, new RouteData(), new ActionDescriptor()), new NoView(),
                new ViewDataDictionary(new EmptyModelMetadataProvider(), new ModelStateDictionary()),
                new TempDataDictionary(http, new NoTempData()), TextWriter.Null, new HtmlHelperOptions());
            var grid = new MultiRowTagHelper { ViewContext = viewContext };
            var group = new CellGroupTagHelper { ViewContext = viewContext, Header = "Order", Colspan = 2 };
            var id = new CellTagHelper { ViewContext = viewContext, Binding = "Id" };
            var customer = new CellTagHelper { ViewContext = viewContext, Binding = "Customer", Colspan = 2 };
            MultiRow<object> parent = null;
            // the grid's own render stops at the licence check, after its layout has been built
            Assert.ThrowsAny<Exception>(() => Run(grid, "c1-multi-row", new Dictionary<object, object>(), items =>
            {
                parent = items.Values.OfType<MultiRow<object>>().Single();
                Run(group, "c1-multi-row-cell-group", items, inner =>
                {
                    Run(id, "c1-multi-row-cell", new Dictionary<object, object>(inner));
                    Run(customer, "c1-multi-row-cell", new Dictionary<object, object>(inner));
                    return Task.CompletedTask;
                });
                return Task.CompletedTask;
            }));
            var cellGroup = Assert.Single(parent.LayoutDefinition);
            Assert.Equal("Order", cellGroup.Header);
            Assert.Equal(new[] { "Id", "Customer" }, cellGroup.Cells.Select(c => c.Binding));
            Assert.Equal(2, cellGroup.Cells[1].Colspan);
        }

        static IHtmlHelper NewHtmlHelper()
        {
            var builder = Microsoft.AspNetCore.Builder.WebApplication.CreateBuilder();
            builder.Services.AddControllersWithViews();
            var services = builder.Build().Services;
            var http = new DefaultHttpContext { RequestServices = services };
            var viewContext = new ViewContext(new ActionContext(http, new RouteData(), new ActionDescriptor()), new NoView(),
                new ViewDataDictionary(new EmptyModelMetadataProvider(), new ModelStateDictionary()),
                new TempDataDictionary(http, new NoTempData()), TextWriter.Null, new HtmlHelperOptions());
            var html = services.GetRequiredService<IHtmlHelper>();
            ((IViewContextAware)html).Contextualize(viewContext);
            return html;
        }

        // The header layout (412's header cell groups, linked here) is built by the grid's builder apart from the
        // cell layout and written in the grid's options for the client's headerLayoutDefinition.
        [Fact]
        public void HeaderLayoutFromTheBuilderIsWrittenInTheGridOptions()
        {
            var grid = new MultiRow<object>(NewHtmlHelper());
            new MultiRowBuilder<object>(grid)
                .LayoutDefinition(l => l.Add().Colspan(2).Cells(c => { c.Add().Binding("Id"); c.Add().Binding("Customer"); }))
                .HeaderLayoutDefinition(h => h.Add().Header("Order").Colspan(2).Cells(c => c.Add().Binding("Id").Header("No.")))
                .MultiRowGroupHeaders(true);
            var header = Assert.Single(grid.HeaderLayoutDefinition);
            Assert.Equal("No.", Assert.Single(header.Cells).Header);
            Assert.Single(grid.LayoutDefinition);
            var json = JsonHelper.SerializeObject(grid, new JsonSetting { IsPropertyNameCamel = true });
            Assert.Contains("\"headerLayoutDefinition\":[{\"header\":\"Order\",\"colspan\":2,\"cells\":[{", json);
            Assert.Contains("\"header\":\"No.\"", json);
            Assert.Contains("\"multiRowGroupHeaders\":true", json);
        }

        [Fact]
        public void DefaultHeaderOptionsAreNotWritten()
        {
            var grid = new MultiRow<object>(NewHtmlHelper());
            new MultiRowBuilder<object>(grid).LayoutDefinition(l => l.Add().IsRowHeader(true).Header("Row"));
            var json = JsonHelper.SerializeObject(grid, new JsonSetting { IsPropertyNameCamel = true });
            Assert.Contains("\"isRowHeader\":true", json);
            // an empty header layout, a colspan of 1 and the false group headers are defaults
            Assert.DoesNotContain("multiRowGroupHeaders", json);
            Assert.DoesNotContain("headerLayoutDefinition", json);
            Assert.DoesNotContain("\"colspan\":1", json);
        }

        class NoView : IView
        {
            public string Path => "";
            public Task RenderAsync(ViewContext context) => Task.CompletedTask;
        }

        class NoTempData : ITempDataProvider
        {
            public IDictionary<string, object> LoadTempData(HttpContext context) => new Dictionary<string, object>();
            public void SaveTempData(HttpContext context, IDictionary<string, object> values) { }
        }
    }
}
