using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Routing;
using C1.Web.Mvc;
using C1.Web.Mvc.Fluent;

namespace Examples
{
    /// <summary>
    /// 061_C1WebMvc (the MVC 5 FlexGrid of C1.Web.Mvc): a view writes a FlexGrid bound to a list through
    /// Html.C1().FlexGrid&lt;T&gt;(), as Razor does, up to the licence check, which refuses (no key is set); the grid's
    /// read request, posted back to the page for its collection view service (sorted by price, second page of two),
    /// meets the same check; behind it (the way the tests go in) the service answers with the rows, sorted and paged.
    /// </summary>
    public static class WebMvc5Grid
    {
        public class Fruit
        {
            public string Name { get; set; }
            public int Price { get; set; }
        }

        // a request to the site's page; a read request carries the id of the service it calls back and its JSON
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
            public Request(string json) { _body = new MemoryStream(Encoding.UTF8.GetBytes(json ?? "")); }
            public override System.Collections.Specialized.NameValueCollection Headers { get { return _headers; } }
            public override Stream InputStream { get { return _body; } }
            public override string ApplicationPath { get { return "/"; } }
            public override Uri Url { get { return new Uri("http://example.org/fruits"); } }
            public override System.Collections.Specialized.NameValueCollection ServerVariables { get { return new System.Collections.Specialized.NameValueCollection(); } }
        }

        class Response : HttpResponseBase
        {
            public readonly StringWriter Body = new StringWriter();
            public override string ContentType { get; set; }
            public override void Clear() { Body.GetStringBuilder().Clear(); }
            public override void Write(string s) { Body.Write(s); }
            public override void End() { }
            public override string ApplyAppPathModifier(string virtualPath) { return virtualPath; }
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

        static readonly Fruit[] Fruits =
        {
            new Fruit { Name = "pear", Price = 3 }, new Fruit { Name = "apple", Price = 5 }, new Fruit { Name = "fig", Price = 1 },
            new Fruit { Name = "kiwi", Price = 4 }, new Fruit { Name = "plum", Price = 2 }
        };

        static void Write(string what, Func<string> render)
        {
            try
            {
                Console.WriteLine(render());
            }
            catch (Exception e)
            {
                e = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine(what + " refused: " + e.GetType().Name + ": " + e.Message);
            }
        }

        public static void Run(string[] args)
        {
            // the page: @Html.C1().FlexGrid<Fruit>().Id("fruits").Bind(Model).PageSize(2)
            Write("the page's grid", () => HtmlC1(new Site(null)).FlexGrid<Fruit>().Id("fruits").Bind(Fruits).PageSize(2).ToHtmlString());

            // the grid's read request, posted back to the page with the id of its collection view service
            var site = new Site(@"{ ""pageIndex"": 1, ""pageSize"": 2, ""sortDescriptions"": [ { ""property"": ""Price"", ""ascending"": false } ] }");
            var builder = HtmlC1(site).FlexGrid<Fruit>().Id("fruits").Bind(Fruits).PageSize(2);
            var grid = (FlexGrid<Fruit>)builder.GetType().GetProperty("Object", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(builder);
            site.Request.Headers["X-C1-Callback"] = ((Component)grid.ItemsSource).Id;
            Write("the read request", () => builder.ToHtmlString());

            // behind the check: the grid hands the callback to its service, which answers with the rows
            var manager = Activator.CreateInstance(typeof(Control).Assembly.GetType("C1.Web.Mvc.CallbackManager"), new object[] { site });
            grid.GetType().GetMethod("HandleCallBack", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new[] { manager });
            Console.WriteLine("answer: " + site.Answer);
        }
    }
}
