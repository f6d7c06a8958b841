using System;
using System.Collections.Generic;
using System.IO;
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
    // The MultiRow tag as a Razor page runs it: its own licence check (its own key) stands in front of its render.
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
