using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Routing;
using C1.Web.Mvc.Viewer;
using Xunit;

namespace NetFx.Tests
{
    public class WebMvcViewerTests
    {
        // the HtmlHelper of a view, as MVC 5 hands it to a Razor page; made by reflection: the tests project names no
        // MVC 5 assembly
        static object Helper()
        {
            var mvc = Assembly.Load("System.Web.Mvc, Version=5.2.6.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
            var viewContext = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ViewContext"));
            var http = new Site();
            viewContext.GetType().GetProperty("HttpContext").SetValue(viewContext, http);
            viewContext.GetType().GetProperty("RouteData").SetValue(viewContext, new RouteData());
            var page = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ViewPage"));
            return Activator.CreateInstance(mvc.GetType("System.Web.Mvc.HtmlHelper"), viewContext, page);
        }

        // a request to a site at the root of its host, as IIS or the in-process host hands it on
        class Site : HttpContextBase
        {
            readonly Request _request = new Request();
            readonly Response _response = new Response();
            readonly System.Collections.IDictionary _items = new System.Collections.Hashtable();
            public override HttpRequestBase Request { get { return _request; } }
            public override HttpResponseBase Response { get { return _response; } }
            public override System.Collections.IDictionary Items { get { return _items; } }
            public override object GetService(Type serviceType) { return null; }
        }

        class Request : HttpRequestBase
        {
            public override string ApplicationPath { get { return "/"; } }
            public override Uri Url { get { return new Uri("http://example.org/"); } }
            public override System.Collections.Specialized.NameValueCollection ServerVariables { get { return new System.Collections.Specialized.NameValueCollection(); } }
        }

        class Response : HttpResponseBase
        {
            public override string ApplyAppPathModifier(string virtualPath) { return virtualPath; }
        }

        static T Create<T>()
        {
            return (T)Activator.CreateInstance(typeof(T), BindingFlags.Public | BindingFlags.Instance | BindingFlags.OptionalParamBinding, null, new[] { Helper(), Type.Missing }, null);
        }

        [Fact]
        public void ViewersTalkToTheirOwnServiceUnlessOneIsSet()
        {
            Assert.Equal("/api/pdf/", Create<PdfViewer>().ServiceUrl);
            Assert.Equal("/api/report/", Create<ReportViewer>().ServiceUrl);
            var viewer = Create<PdfViewer>();
            viewer.ServiceUrl = "http://docs.example.org/api/pdf/";
            Assert.Equal("http://docs.example.org/api/pdf/", viewer.ServiceUrl);
        }

        [Fact]
        public void APdfViewerRendersUpToTheLicenceCheckWhichRefuses()
        {
            var e = Assert.ThrowsAny<Exception>(() => Create<PdfViewer>().ToHtmlString());
            e = e is TargetInvocationException ? e.InnerException : e;
            Assert.Equal("LicenseException", e.GetType().Name);
        }
    }
}
