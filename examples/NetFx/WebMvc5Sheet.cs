using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Routing;
using System.Web.UI;
using C1.JsonNet;
using C1.Web.Mvc;
using C1.Web.Mvc.Fluent;
using C1.Web.Mvc.Sheet;
using C1.Web.Mvc.Sheet.Fluent;

namespace Examples
{
    /// <summary>
    /// 062_C1WebMvcSheet (C1.Web.Mvc.Sheet, the MVC 5 build of 299_C1WebMvcSheet): a view writes a FlexSheet through
    /// Html.C1().FlexSheet() (a sheet bound to a list, an unbound sheet and a workbook file), up to the licence check,
    /// which refuses; behind it (the way the tests go in) the sheet's startup script with the bound sheet's data and
    /// the file, then the answer to the sheet's load request (a workbook) and a posted save request read back.
    /// </summary>
    public static class WebMvc5Sheet
    {
        public class Fruit
        {
            public string Name { get; set; }
            public int Price { get; set; }
        }

        // Html.C1() on the view's HtmlHelper; MVC 5's types are found by name: this program names no MVC 5 assembly
        static ControlBuilderFactory HtmlC1()
        {
            var mvc = Assembly.Load("System.Web.Mvc, Version=5.2.6.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
            var viewContext = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ViewContext"));
            var site = new HttpContextWrapper(new HttpContext(new HttpRequest("", "http://example.org/book", ""), new HttpResponse(new StringWriter())));
            viewContext.GetType().GetProperty("HttpContext").SetValue(viewContext, site);
            viewContext.GetType().GetProperty("RouteData").SetValue(viewContext, new RouteData());
            var helper = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.HtmlHelper"), viewContext, Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ViewPage")));
            return (ControlBuilderFactory)typeof(HtmlHelperExtension).GetMethod("C1").Invoke(null, new[] { helper });
        }

        public static void Run(string[] args)
        {
            var file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            try
            {
                // the page: @Html.C1().FlexSheet().Id("book").AddBoundSheet("Fruits", Model).AddUnboundSheet("Plan", 10, 4).FilePath(...)
                var fruits = new object[] { new Fruit { Name = "pear", Price = 3 }, new Fruit { Name = "fig", Price = 1 } };
                var builder = HtmlC1().FlexSheet().Id("book").AddBoundSheet("Fruits", fruits).AddUnboundSheet("Plan", 10, 4).FilePath(file);
                try
                {
                    Console.WriteLine(builder.ToHtmlString());
                }
                catch (Exception e)
                {
                    e = e is TargetInvocationException ? e.InnerException : e;
                    Console.WriteLine("the page's FlexSheet refused: " + e.GetType().Name + ": " + e.Message);
                }

                // behind the check: the script the sheet starts with on the client
                var sheet = (FlexSheet)builder.GetType().GetProperty("Object", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(builder);
                var script = new StringWriter();
                typeof(FlexSheet).GetMethod("RegisterStartupScript", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sheet, new object[] { new HtmlTextWriter(script) });
                Console.WriteLine("startup script: " + script);
            }
            finally
            {
                File.Delete(file);
            }

            // the sheet's load request (LoadActionUrl) answered with a workbook, and a save request (SaveActionUrl) read
            var camel = new JsonSetting { IsPropertyNameCamel = true };
            var book = new C1.Web.Mvc.Sheet.Workbook { Creator = "example" };
            book.Sheets.Add(new Worksheet { Name = "Plan" });
            Console.WriteLine("load answer: " + JsonHelper.SerializeObject(new FlexSheetLoadResponse { Workbook = book }, camel));
            var saved = JsonHelper.DeserializeObject<FlexSheetSaveRequest>(
                @"{ ""workbook"": { ""sheets"": [ { ""name"": ""Plan"", ""rows"": [ { ""cells"": [ { ""value"": 3 }, { ""formula"": ""=A1*2"" } ] } ] } ] }, ""extraData"": ""week 1"" }", camel);
            Console.WriteLine("saved: " + saved.Workbook.Sheets[0].Name + ", " + saved.Workbook.Sheets[0].Rows[0].Cells[1].Formula + ", " + saved.ExtraData);
        }
    }
}
