using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Routing;
using C1.Web.Mvc.Finance;
using C1.Web.Mvc.Finance.Fluent;

namespace Examples
{
    /// <summary>
    /// 479_C1WebMvcFinance (C1.Web.Mvc.Finance, the MVC 5 build of 305_C1WebMvcFinance): a candlestick financial chart
    /// of quotes for a view's HtmlHelper, its client options (type, bindings, the quotes its collection view service
    /// carries), then written as Razor writes it, up to the finance licence check, which refuses.
    /// </summary>
    public static class WebMvc5Finance
    {
        public class Quote
        {
            public DateTime Date { get; set; }
            public double High { get; set; }
            public double Low { get; set; }
            public double Open { get; set; }
            public double Close { get; set; }
        }

        public static void Run(string[] args)
        {
            var mvc = Assembly.Load("System.Web.Mvc, Version=5.2.6.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
            var viewContext = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ViewContext"));
            var http = new HttpContextWrapper(new HttpContext(new HttpRequest("", "http://example.org/", ""), new HttpResponse(new StringWriter())));
            viewContext.GetType().GetProperty("HttpContext").SetValue(viewContext, http);
            viewContext.GetType().GetProperty("RouteData").SetValue(viewContext, new RouteData());
            var helper = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.HtmlHelper"), viewContext, Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ViewPage")));

            var chart = (FinancialChart<Quote>)Activator.CreateInstance(typeof(FinancialChart<Quote>), BindingFlags.Public | BindingFlags.Instance | BindingFlags.OptionalParamBinding, null, new[] { helper, Type.Missing }, null);
            var quotes = new[]
            {
                new Quote { Date = new DateTime(2026, 1, 2), High = 12, Low = 9, Open = 10, Close = 11 },
                new Quote { Date = new DateTime(2026, 1, 5), High = 13, Low = 10.5, Open = 11, Close = 12.5 }
            };
            var builder = new FinancialChartBuilder<Quote>(chart).Id("quotes").Bind(quotes).BindingX("Date").Binding("High,Low,Open,Close").ChartType(ChartType.Candlestick);
            Console.WriteLine("options: " + typeof(C1.Web.Mvc.Component).GetMethod("SerializeOptions", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(chart, null));
            try
            {
                Console.WriteLine(builder.ToHtmlString());
            }
            catch (Exception e)
            {
                e = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine("the chart refused: " + e.GetType().Name + ": " + e.Message);
            }
        }
    }
}
