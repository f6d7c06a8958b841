using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Routing;
using C1.Web.Mvc;
using C1.Web.Mvc.Fluent;
using C1.Web.Mvc.MultiRow;
using C1.Web.Mvc.MultiRow.Fluent;
using Xunit;

// The MVC 5 build (net48, C1.Web.Mvc.MultiRow: 412's files) of 364_C1WebMvcMultiRow, over C1.Web.Mvc's FlexGridBase;
// tests/Core.Tests/364_C1WebMvcMultiRowTests.cs tests its ASP.NET Core build.
namespace NetFx.Tests
{
    public class WebMvc5MultiRowTests
    {
        // a page request, which may call back a component of the page: the header naming it and the posted JSON
        class Site : HttpContextBase
        {
            readonly Request _request;
            readonly Response _response = new Response();
            readonly System.Collections.IDictionary _items = new System.Collections.Hashtable();
            public Site(string json) { _request = new Request(json); }
            public override HttpRequestBase Request { get { return _request; } }
            public override HttpResponseBase Response { get { return _response; } }
            public override System.Collections.IDictionary Items { get { return _items; } }
            public override object GetService(Type serviceType) { return null; }
            public string Answer { get { return _response.Body.ToString(); } }
        }

        class Request : HttpRequestBase
        {
            readonly System.Collections.Specialized.NameValueCollection _headers = new System.Collections.Specialized.NameValueCollection();
            readonly Stream _body;
            public Request(string json) { _body = new MemoryStream(Encoding.UTF8.GetBytes(json)); }
            public override System.Collections.Specialized.NameValueCollection Headers { get { return _headers; } }
            public override Stream InputStream { get { return _body; } }
            public override string ApplicationPath { get { return "/"; } }
            public override Uri Url { get { return new Uri("http://example.org/"); } }
        }

        class Response : HttpResponseBase
        {
            public readonly StringWriter Body = new StringWriter();
            public override string ContentType { get; set; }
            public override void Clear() { Body.GetStringBuilder().Clear(); }
            public override void Write(string s) { Body.Write(s); }
            public override void End() { }
        }

        // Html.C1() of a view for the request; MVC 5's types by name, as the tests project names no MVC 5 assembly
        static ControlBuilderFactory HtmlC1(HttpContextBase site)
        {
            var mvc = Assembly.Load("System.Web.Mvc, Version=5.2.6.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
            var viewContext = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ViewContext"));
            viewContext.GetType().GetProperty("HttpContext").SetValue(viewContext, site);
            viewContext.GetType().GetProperty("RouteData").SetValue(viewContext, new RouteData());
            var helper = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.HtmlHelper"), viewContext, Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ViewPage")));
            return (ControlBuilderFactory)typeof(HtmlHelperExtension).GetMethod("C1").Invoke(null, new[] { helper });
        }

        public class Fruit
        {
            public string Name { get; set; }
            public int CategoryId { get; set; }
        }

        public class Category
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }

        static MultiRowBuilder<Fruit> Grid(HttpContextBase site)
        {
            var fruits = new[] { new Fruit { Name = "pear", CategoryId = 1 }, new Fruit { Name = "apple", CategoryId = 2 }, new Fruit { Name = "fig", CategoryId = 3 } };
            var categories = new object[] { new Category { Id = 1, Name = "Veg" }, new Category { Id = 2, Name = "Fruit" }, new Category { Id = 3, Name = "Berry" } };
            return HtmlC1(site).MultiRow<Fruit>().Bind(fruits).LayoutDefinition(groups => groups.Add().Cells(cells =>
            {
                cells.Add().Binding("Name");
                cells.Add().Binding("CategoryId").DataMap(map => map.Bind(categories).SelectedValuePath("Id").DisplayMemberPath("Name").SortByDisplayValues(true));
            }));
        }

        [Fact]
        public void AMultiRowWrittenThroughHtmlC1MeetsItsLicenceCheckWhichRefuses()
        {
            var e = Assert.ThrowsAny<Exception>(() => Grid(new Site("")).ToHtmlString());
            e = e is TargetInvocationException ? e.InnerException : e;
            Assert.Equal("LicenseException", e.GetType().Name);
        }

        // the MultiRow's read request names its sorted cells by group and index ("MultiRowSort", read as cell infos):
        // a cell whose data map sorts by display values is sorted by the mapped names (behind the licence check)
        [Fact]
        public void ACellWhoseDataMapSortsByDisplayValuesIsSortedByTheMappedNames()
        {
            var site = new Site(@"{ ""sortDescriptions"": [ { ""property"": ""CategoryId"", ""ascending"": true } ], ""extraRequestData"": {
                ""MultiRowSort"": [ { ""group"": 0, ""index"": 1, ""binding"": ""CategoryId"", ""dataMap"": { ""selectedValuePath"": ""Id"", ""displayMemberPath"": ""Name"" } } ] } }");
            var builder = Grid(site);
            var grid = (MultiRow<Fruit>)builder.GetType().GetProperty("Object", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(builder);
            site.Request.Headers["X-C1-Callback"] = ((Component)grid.ItemsSource).Id;
            typeof(Component).GetMethod("EnsureChildComponents", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, null);
            var manager = Activator.CreateInstance(typeof(Control).Assembly.GetType("C1.Web.Mvc.CallbackManager"), new object[] { site });
            Assert.True((bool)grid.GetType().GetMethod("HandleCallBack", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new[] { manager }));
            var names = C1.JsonNet.JsonHelper.DeserializeObject<Answer>(site.Answer).Items.Select(f => f.Name);
            Assert.Equal(new[] { "fig", "apple", "pear" }, names);
        }

        public class Answer
        {
            public System.Collections.Generic.List<Fruit> Items { get; set; }
        }
    }
}
