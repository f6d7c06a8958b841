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
    }
}
