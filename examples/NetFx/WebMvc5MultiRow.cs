using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Routing;
using C1.Web.Mvc;
using C1.Web.Mvc.Fluent;
using C1.Web.Mvc.MultiRow;
using C1.Web.Mvc.MultiRow.Fluent;

namespace Examples
{
    /// <summary>
    /// 412_C1WebMvcMultiRow (C1.Web.Mvc.MultiRow, the MVC 5 build of 364_C1WebMvcMultiRow): a view writes a MultiRow
    /// through Html.C1().MultiRow&lt;T&gt;() (one cell group: a name and a category shown through a data map that sorts
    /// by its names), up to the licence check, which refuses; behind it (the way the tests go in) the grid's read
    /// request, sorted by the category cell, is answered in the order of the category names.
    /// </summary>
    public static class WebMvc5MultiRow
    {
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
            public override Uri Url { get { return new Uri("http://example.org/fruits"); } }
        }

        class Response : HttpResponseBase
        {
            public readonly StringWriter Body = new StringWriter();
            public override string ContentType { get; set; }
            public override void Clear() { Body.GetStringBuilder().Clear(); }
            public override void Write(string s) { Body.Write(s); }
            public override void End() { }
        }

        // Html.C1() on the view's HtmlHelper; MVC 5's types are found by name: this program names no MVC 5 assembly
        static ControlBuilderFactory HtmlC1(HttpContextBase site)
        {
            var mvc = Assembly.Load("System.Web.Mvc, Version=5.2.6.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
            var viewContext = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ViewContext"));
            viewContext.GetType().GetProperty("HttpContext").SetValue(viewContext, site);
            viewContext.GetType().GetProperty("RouteData").SetValue(viewContext, new RouteData());
            var helper = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.HtmlHelper"), viewContext, Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ViewPage")));
            return (ControlBuilderFactory)typeof(HtmlHelperExtension).GetMethod("C1").Invoke(null, new[] { helper });
        }

        public static void Run(string[] args)
        {
            var site = new Site(@"{ ""sortDescriptions"": [ { ""property"": ""CategoryId"", ""ascending"": true } ], ""extraRequestData"": {
                ""MultiRowSort"": [ { ""group"": 0, ""index"": 1, ""binding"": ""CategoryId"", ""dataMap"": { ""selectedValuePath"": ""Id"", ""displayMemberPath"": ""Name"" } } ] } }");
            var fruits = new[] { new Fruit { Name = "pear", CategoryId = 1 }, new Fruit { Name = "apple", CategoryId = 2 }, new Fruit { Name = "fig", CategoryId = 3 } };
            var categories = new object[] { new Category { Id = 1, Name = "Veg" }, new Category { Id = 2, Name = "Fruit" }, new Category { Id = 3, Name = "Berry" } };
            var builder = HtmlC1(site).MultiRow<Fruit>().Id("fruits").Bind(fruits).LayoutDefinition(groups => groups.Add().Cells(cells =>
            {
                cells.Add().Binding("Name");
                cells.Add().Binding("CategoryId").DataMap(map => map.Bind(categories).SelectedValuePath("Id").DisplayMemberPath("Name").SortByDisplayValues(true));
            }));
            try
            {
                Console.WriteLine(builder.ToHtmlString());
            }
            catch (Exception e)
            {
                e = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine("the page's MultiRow refused: " + e.GetType().Name + ": " + e.Message);
            }

            // behind the check: the read request, posted back for the grid's collection view service
            var grid = (MultiRow<Fruit>)builder.GetType().GetProperty("Object", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(builder);
            site.Request.Headers["X-C1-Callback"] = ((Component)grid.ItemsSource).Id;
            var manager = Activator.CreateInstance(typeof(Control).Assembly.GetType("C1.Web.Mvc.CallbackManager"), new object[] { site });
            grid.GetType().GetMethod("HandleCallBack", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new[] { manager });
            Console.WriteLine("answer: " + site.Answer);
        }
    }
}
