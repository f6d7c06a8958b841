using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Routing;
using C1.Web.Mvc;
using C1.Web.Mvc.Fluent;
using Xunit;

// The MVC 5 build (net48, C1.Web.Mvc: 061's files) of 359_C1WebMvc; tests/Core.Tests/359_C1WebMvcTests.cs tests its ASP.NET Core build.
namespace NetFx.Tests
{
    public class WebMvc5Tests
    {
        // the HtmlHelper of a view, as MVC 5 hands it to a Razor page, for a request to the given host;
        // made by reflection: the tests project names no MVC 5 assembly
        static object Helper(string host)
        {
            var mvc = Assembly.Load("System.Web.Mvc, Version=5.2.6.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
            var viewContext = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ViewContext"));
            var http = new HttpContextWrapper(new HttpContext(new HttpRequest("", "http://" + host + "/", ""), new HttpResponse(new StringWriter())));
            Set(viewContext, "HttpContext", http);
            Set(viewContext, "RouteData", new RouteData());
            Set(viewContext, "Writer", new StringWriter());
            Set(viewContext, "ViewData", Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ViewDataDictionary")));
            var page = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ViewPage"));
            return Activator.CreateInstance(mvc.GetType("System.Web.Mvc.HtmlHelper"), viewContext, page);
        }

        static void Set(object target, string name, object value)
        {
            target.GetType().GetProperty(name).SetValue(target, value);
        }

        static T Create<T>(params object[] args)
        {
            return (T)Activator.CreateInstance(typeof(T), BindingFlags.Public | BindingFlags.Instance | BindingFlags.OptionalParamBinding, null, args, null);
        }

        [Fact]
        public void InputNumberRendersUpToTheLicenceCheckWhichRefuses()
        {
            var builder = new InputNumberBuilder(Create<InputNumber>(Helper("example.org"), Type.Missing));
            var e = Assert.ThrowsAny<Exception>(() => builder.ToHtmlString());
            // the detector is made by reflection, which wraps what its check throws
            e = e is TargetInvocationException ? e.InnerException : e;
            Assert.Equal("LicenseException", e.GetType().Name);
        }

        public class Product
        {
            public string Name { get; set; }
            public int Price { get; set; }
        }

        [Fact]
        public void AComboBoxBoundToAListWritesTheSortedPageOfItsService()
        {
            var combo = Create<ComboBox<Product>>(Helper("example.org"), Type.Missing);
            var products = new[] { new Product { Name = "pear", Price = 3 }, new Product { Name = "apple", Price = 5 }, new Product { Name = "fig", Price = 1 } };
            new ComboBoxBuilder<Product>(combo).Bind(b => b.Bind(products).OrderBy("Name").PageSize(2));
            var service = Assert.IsType<CollectionViewService<Product>>(combo.ItemsSource);
            Assert.Equal(new[] { "apple", "fig" }, System.Linq.Enumerable.Select(service.Items, p => p.Name));
            // a combo box keeps its items on the client: its service never reads from the server
            Assert.True(service.DisableServerRead);
        }

        [Fact]
        public void AnIdThatNoElementCanCarryIsRefusedBeforeAnythingIsWritten()
        {
            var input = Create<InputNumber>(Helper("example.org"), Type.Missing);
            input.Id = "no spaces";
            Assert.Throws<FormatException>(() => input.ToHtmlString());
        }

        [Fact]
        public void ControlsOfOneRequestGetDistinctIds()
        {
            var helper = Helper("example.org");
            var first = Create<InputNumber>(helper, Type.Missing);
            var second = Create<InputNumber>(helper, Type.Missing);
            Assert.Equal("_C1MVCCtrl1", first.Id);
            Assert.Equal("_C1MVCCtrl2", second.Id);
        }

        [Fact]
        public void TheAntiForgeryFilterRefusesARequestWithoutItsTokens()
        {
            var mvc = Assembly.Load("System.Web.Mvc, Version=5.2.6.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
            var context = new HttpContext(new HttpRequest("", "http://example.org/", ""), new HttpResponse(new StringWriter()));
            HttpContext.Current = context;
            try
            {
                var authorization = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.AuthorizationContext"));
                Set(authorization, "HttpContext", new HttpContextWrapper(context));
                var filter = typeof(Control).Assembly.GetType("C1.Web.Mvc.C1AntiForgeryTokenAttribute");
                Func<object, Exception> authorize = c => Assert.ThrowsAny<TargetInvocationException>(
                    () => filter.GetMethod("OnAuthorization").Invoke(Activator.CreateInstance(filter), new[] { c })).InnerException;
                Assert.IsType<ArgumentNullException>(authorize(null));
                // no token cookie and no RequestVerificationToken header: the action does not run
                Assert.Equal("HttpAntiForgeryException", authorize(authorization).GetType().Name);
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        public class Swatch
        {
            public System.Drawing.Color Value { get; set; }
        }

        [Fact]
        public void AColourGoesToTheClientAsHtmlTextAndReadsBack()
        {
            var json = C1.JsonNet.JsonHelper.SerializeObject(new Swatch { Value = System.Drawing.Color.FromArgb(18, 52, 86) });
            Assert.Contains("\"#123456\"", json);
            var back = C1.JsonNet.JsonHelper.DeserializeObject<Swatch>(json);
            Assert.Equal(System.Drawing.Color.FromArgb(18, 52, 86).ToArgb(), back.Value.ToArgb());
            // an empty colour text reads as no colour
            Assert.True(C1.JsonNet.JsonHelper.DeserializeObject<Swatch>("{\"value\":\"\"}").Value.IsEmpty);
        }

        // a request that calls a control of the page back: the callback header naming the component, the posted JSON;
        // the component's answer is written into Body
        class CallbackSite : HttpContextBase
        {
            readonly CallbackRequest _request;
            readonly CallbackResponse _response = new CallbackResponse();
            readonly System.Collections.IDictionary _items = new System.Collections.Hashtable();
            public CallbackSite(string json) { _request = new CallbackRequest(json); }
            public override HttpRequestBase Request { get { return _request; } }
            public override HttpResponseBase Response { get { return _response; } }
            public override System.Collections.IDictionary Items { get { return _items; } }
            public override object GetService(Type serviceType) { return null; }
            public string Body { get { return _response.Body.ToString(); } }
        }

        class CallbackRequest : HttpRequestBase
        {
            readonly System.Collections.Specialized.NameValueCollection _headers = new System.Collections.Specialized.NameValueCollection();
            readonly Stream _body;
            public CallbackRequest(string json) { _body = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(json)); }
            public override System.Collections.Specialized.NameValueCollection Headers { get { return _headers; } }
            public override Stream InputStream { get { return _body; } }
            public override string ApplicationPath { get { return "/"; } }
            public override Uri Url { get { return new Uri("http://example.org/"); } }
        }

        class CallbackResponse : HttpResponseBase
        {
            public readonly StringWriter Body = new StringWriter();
            public override string ContentType { get; set; }
            public override void Clear() { Body.GetStringBuilder().Clear(); }
            public override void Write(string s) { Body.Write(s); }
            public override void End() { }
        }

        static object Helper(HttpContextBase http)
        {
            var helper = Helper("example.org");
            var viewContext = helper.GetType().GetProperty("ViewContext").GetValue(helper);
            Set(viewContext, "HttpContext", http);
            return helper;
        }

        // Html.C1() of a view, as Razor calls the extension on the view's helper
        static ControlBuilderFactory HtmlC1(object helper)
        {
            return (ControlBuilderFactory)typeof(HtmlHelperExtension).GetMethod("C1").Invoke(null, new[] { helper });
        }

        public class Fruit
        {
            public string Name { get; set; }
            public int Price { get; set; }
            public int CategoryId { get; set; }
        }

        public class Category
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }

        static readonly Fruit[] Fruits =
        {
            new Fruit { Name = "pear", Price = 3, CategoryId = 1 }, new Fruit { Name = "apple", Price = 5, CategoryId = 2 },
            new Fruit { Name = "fig", Price = 1, CategoryId = 3 }, new Fruit { Name = "kiwi", Price = 4, CategoryId = 1 },
            new Fruit { Name = "plum", Price = 2, CategoryId = 2 }
        };

        [Fact]
        public void AFlexGridWrittenThroughHtmlC1MeetsTheLicenceCheckWhichRefuses()
        {
            var grid = HtmlC1(Helper("example.org")).FlexGrid<Fruit>().Id("fruits").Bind(Fruits).PageSize(2);
            var e = Assert.ThrowsAny<Exception>(() => grid.ToHtmlString());
            e = e is TargetInvocationException ? e.InnerException : e;
            Assert.Equal("LicenseException", e.GetType().Name);
        }

        [Fact]
        public void AnHtmlAttributeLeftNullIsKeptWithTheOthers()
        {
            var builder = HtmlC1(Helper("example.org")).FlexGrid<Fruit>().HtmlAttributes(new { title = (string)null, data_x = "1" });
            var grid = (FlexGrid<Fruit>)builder.GetType().GetProperty("Object", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(builder);
            Assert.Null(grid.HtmlAttributes["title"]);
            Assert.Equal("1", grid.HtmlAttributes["data-x"]);
        }

        // the grid's read request, posted back to the page for its collection view service, answered behind the
        // licence check (Render meets the check before it hands a callback to the grid)
        static ReadAnswer Read(string json, bool sortByDisplayValues = true)
        {
            var site = new CallbackSite(json);
            var categories = new object[] { new Category { Id = 1, Name = "Veg" }, new Category { Id = 2, Name = "Fruit" }, new Category { Id = 3, Name = "Berry" } };
            var builder = HtmlC1(Helper(site)).FlexGrid<Fruit>().Bind(Fruits).AutoGenerateColumns(false).Columns(columns =>
            {
                columns.Add().Binding("Name");
                columns.Add().Binding("CategoryId").DataMap(map => map.Bind(categories).SelectedValuePath("Id").DisplayMemberPath("Name").SortByDisplayValues(sortByDisplayValues));
            });
            var grid = (FlexGrid<Fruit>)builder.GetType().GetProperty("Object", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(builder);
            site.Request.Headers["X-C1-Callback"] = ((C1.Web.Mvc.Component)grid.ItemsSource).Id;
            typeof(C1.Web.Mvc.Component).GetMethod("EnsureChildComponents", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, null);
            var manager = Activator.CreateInstance(typeof(Control).Assembly.GetType("C1.Web.Mvc.CallbackManager"), new object[] { site });
            Assert.True((bool)grid.GetType().GetMethod("HandleCallBack", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new[] { manager }));
            Assert.Contains("\"totalItemCount\"", site.Body);
            return C1.JsonNet.JsonHelper.DeserializeObject<ReadAnswer>(site.Body);
        }

        public class ReadAnswer
        {
            public System.Collections.Generic.List<Fruit> Items { get; set; }
            public int PageIndex { get; set; }
            public int TotalItemCount { get; set; }
        }

        [Fact]
        public void TheCollectionViewServiceAnswersTheGridsReadRequestSortedAndPaged()
        {
            var response = Read(@"{ ""pageIndex"": 1, ""pageSize"": 2, ""sortDescriptions"": [ { ""property"": ""Price"", ""ascending"": false } ] }");
            Assert.Equal(new[] { "pear", "plum" }, System.Linq.Enumerable.Select(response.Items, f => f.Name));
            Assert.Equal(5, response.TotalItemCount);
            Assert.Equal(1, response.PageIndex);
        }

        [Fact]
        public void AColumnWhoseDataMapSortsByDisplayValuesIsSortedByTheMappedNames()
        {
            const string request = @"{ ""sortDescriptions"": [ { ""property"": ""CategoryId"", ""ascending"": true }, { ""property"": ""Name"", ""ascending"": true } ],
                ""extraRequestData"": { ""sortColumns"": [ { ""index"": 1, ""binding"": ""CategoryId"", ""dataMap"": { ""selectedValuePath"": ""Id"", ""displayMemberPath"": ""Name"" } } ] } }";
            // Berry (3), Fruit (2), Veg (1)
            Assert.Equal(new[] { "fig", "apple", "plum", "kiwi", "pear" }, System.Linq.Enumerable.Select(Read(request).Items, f => f.Name));
            // a data map that does not sort by display values leaves the sort on the stored ids
            Assert.Equal(new[] { "kiwi", "pear", "apple", "plum", "fig" }, System.Linq.Enumerable.Select(Read(request, false).Items, f => f.Name));
        }
    }
}
