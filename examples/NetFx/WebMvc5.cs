using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Routing;
using C1.Web.Mvc;
using C1.Web.Mvc.Fluent;
using C1.Web.Mvc.Viewer;

namespace Examples
{
    /// <summary>
    /// 061_C1WebMvc (C1.Web.Mvc for ASP.NET MVC 5) and 063_C1WebMvcViewer (C1.Web.Mvc.Viewer): gives two controls the
    /// HtmlHelper of a view for a request, as a Razor page does: a PDF viewer, which finds its document service under
    /// the site's root, and an InputNumber, which is written through its builder as Razor writes an IHtmlString, up to
    /// the licence check, which refuses (no key is set).
    /// </summary>
    public static class WebMvc5
    {
        // a request to a site at the root of its host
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

        // the view's HtmlHelper; MVC 5's types are found by name: this program names no MVC 5 assembly
        static object Helper()
        {
            var mvc = Assembly.Load("System.Web.Mvc, Version=5.2.6.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
            var viewContext = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ViewContext"));
            viewContext.GetType().GetProperty("HttpContext").SetValue(viewContext, new Site());
            viewContext.GetType().GetProperty("RouteData").SetValue(viewContext, new RouteData());
            var page = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ViewPage"));
            return Activator.CreateInstance(mvc.GetType("System.Web.Mvc.HtmlHelper"), viewContext, page);
        }

        static T Create<T>(object helper)
        {
            return (T)Activator.CreateInstance(typeof(T), BindingFlags.Public | BindingFlags.Instance | BindingFlags.OptionalParamBinding, null, new[] { helper, Type.Missing }, null);
        }

        public static void Run(string[] args)
        {
            var helper = Helper();
            var viewer = Create<PdfViewer>(helper);
            Console.WriteLine("PDF viewer " + viewer.Id + " asks its document service at " + viewer.ServiceUrl);

            var input = new InputNumberBuilder(Create<InputNumber>(helper)).Id("amount").Width("120px");
            try
            {
                Console.WriteLine(input.ToHtmlString());
            }
            catch (Exception e)
            {
                e = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine("InputNumber refused: " + e.GetType().Name + ": " + e.Message);
            }
        }
    }
}
