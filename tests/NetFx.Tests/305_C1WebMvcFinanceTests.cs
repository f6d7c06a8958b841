using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Routing;
using C1.Web.Mvc.Finance;
using C1.Web.Mvc.Finance.Fluent;
using Xunit;

// The MVC 5 build (net48, C1.Web.Mvc.Finance: 479's files) of 305_C1WebMvcFinance, over C1.Web.Mvc's chart;
// tests/Core.Tests/305_C1WebMvcFinanceTests.cs tests its ASP.NET Core build.
namespace NetFx.Tests
{
    public class WebMvc5FinanceTests
    {
        // the HtmlHelper of a view for a request; MVC 5's types by name, as the tests project names no MVC 5 assembly
        static object Helper()
        {
            var mvc = Assembly.Load("System.Web.Mvc, Version=5.2.6.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
            var viewContext = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ViewContext"));
            var http = new HttpContextWrapper(new HttpContext(new HttpRequest("", "http://example.org/", ""), new HttpResponse(new StringWriter())));
            viewContext.GetType().GetProperty("HttpContext").SetValue(viewContext, http);
            viewContext.GetType().GetProperty("RouteData").SetValue(viewContext, new RouteData());
            return Activator.CreateInstance(mvc.GetType("System.Web.Mvc.HtmlHelper"), viewContext, Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ViewPage")));
        }

        public class Quote
        {
            public DateTime Date { get; set; }
            public double High { get; set; }
            public double Low { get; set; }
            public double Open { get; set; }
            public double Close { get; set; }
        }

        [Fact]
        public void ACandlestickChartOfQuotesIsWrittenUpToTheFinanceLicenceCheckWhichRefuses()
        {
            var chart = (FinancialChart<Quote>)Activator.CreateInstance(typeof(FinancialChart<Quote>), BindingFlags.Public | BindingFlags.Instance | BindingFlags.OptionalParamBinding, null, new[] { Helper(), Type.Missing }, null);
            var quotes = new[] { new Quote { Date = new DateTime(2026, 1, 2), High = 12, Low = 9, Open = 10, Close = 11 } };
            var builder = new FinancialChartBuilder<Quote>(chart).Bind(quotes).BindingX("Date").Binding("High,Low,Open,Close").ChartType(ChartType.Candlestick);
            // behind the check, the chart's client options carry its type and bindings for the finance module
            var options = (string)typeof(C1.Web.Mvc.Component).GetMethod("SerializeOptions", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(chart, null);
            Assert.Contains("\"bindingX\":\"Date\"", options);
            Assert.Contains("\"binding\":\"High,Low,Open,Close\"", options);
            var e = Assert.ThrowsAny<Exception>(() => builder.ToHtmlString());
            e = e is TargetInvocationException ? e.InnerException : e;
            Assert.Equal("LicenseException", e.GetType().Name);
        }
    }
}
