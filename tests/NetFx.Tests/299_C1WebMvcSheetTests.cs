using System;
using System.Collections.Specialized;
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
using Xunit;

// The MVC 5 build (net48, C1.Web.Mvc.Sheet: 062's files) of 299_C1WebMvcSheet, over C1.Web.Mvc's FlexGridBase;
// tests/Core.Tests/299_C1WebMvcSheetTests.cs tests its ASP.NET Core build.
namespace NetFx.Tests
{
    public class WebMvc5SheetTests
    {
        // Html.C1() of a view; MVC 5's types by name, as the tests project names no MVC 5 assembly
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

        public class Fruit
        {
            public string Name { get; set; }
            public int Price { get; set; }
        }

        static FlexSheetBuilder Book()
        {
            return HtmlC1().FlexSheet().Id("book").AddBoundSheet("Fruits", new object[] { new Fruit { Name = "pear", Price = 3 } }).AddUnboundSheet("Plan", 10, 4);
        }

        [Fact]
        public void AFlexSheetWrittenThroughHtmlC1MeetsItsLicenceCheckWhichRefuses()
        {
            var e = Assert.ThrowsAny<Exception>(() => Book().ToHtmlString());
            e = e is TargetInvocationException ? e.InnerException : e;
            Assert.Equal("LicenseException", e.GetType().Name);
        }

        // behind the check: the sheet's startup script makes the bound sheet's data service before the sheet, and hands
        // the workbook file to the client as Base64, its path staying on the server
        [Fact]
        public void TheSheetStartsWithItsBoundSheetsDataAndItsFile()
        {
            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
                var builder = Book().FilePath(path);
                var sheet = (FlexSheet)builder.GetType().GetProperty("Object", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(builder);
                var script = new StringWriter();
                typeof(FlexSheet).GetMethod("RegisterStartupScript", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sheet, new object[] { new HtmlTextWriter(script) });
                var text = script.ToString();
                var data = text.IndexOf("\"sourceCollection\":[{\"name\":\"pear\",\"price\":3}]", StringComparison.Ordinal);
                Assert.InRange(data, 0, text.IndexOf("var book = new", StringComparison.Ordinal));
                Assert.Contains("\"file\":\"AQID\"", text);
                Assert.DoesNotContain(Path.GetFileName(path), text);
            }
            finally
            {
                File.Delete(path);
            }
        }

        // the load request's answer carries the workbook; the client posts it back in a save request, read on the server
        [Fact]
        public void AWorkbookLoadedIsReadBackFromTheSaveRequest()
        {
            var camel = new JsonSetting { IsPropertyNameCamel = true };
            var book = new Workbook();
            book.Sheets.Add(new Worksheet { Name = "Plan" });
            book.Sheets[0].Rows.Add(new Row(3));
            var answer = JsonHelper.SerializeObject(new FlexSheetLoadResponse { Workbook = book }, camel);
            // the client posts the workbook back with its extra data
            var saved = JsonHelper.DeserializeObject<FlexSheetSaveRequest>(answer.Insert(1, "\"extraData\":\"week 1\","), camel);
            Assert.Equal("Plan", saved.Workbook.Sheets[0].Name);
            Assert.Equal(3, Convert.ToInt32(saved.Workbook.Sheets[0].Rows[0].Cells[0].Value));
            Assert.Equal("week 1", saved.ExtraData);
        }

        // a save posted as xlsx: the client's form field holds the request with the file as Base64; the action's
        // parameter marked [FlexSheetRequest] is bound by the attribute's binder from MVC 5's form values
        class SaveSite : HttpContextBase
        {
            readonly SaveRequest _request = new SaveRequest();
            public override HttpRequestBase Request { get { return _request; } }
        }

        class SaveRequest : HttpRequestBase
        {
            readonly NameValueCollection _form = new NameValueCollection();
            public override NameValueCollection Form { get { return _form; } }
            public override UnvalidatedRequestValuesBase Unvalidated { get { return new Unchecked(_form); } }
        }

        class Unchecked : UnvalidatedRequestValuesBase
        {
            readonly NameValueCollection _form;
            public Unchecked(NameValueCollection form) { _form = form; }
            public override NameValueCollection Form { get { return _form; } }
        }

        [Fact]
        public void AnXlsxFileLoadedIsPostedBackToTheSaveAction()
        {
            // the sheet loads an xlsx file (a zip package: its first bytes here), handed to the client as Base64
            var xlsx = new byte[] { 0x50, 0x4B, 3, 4, 20, 0, 8, 0 };
            var answer = JsonHelper.SerializeObject(new FlexSheetLoadResponse { FileStream = new MemoryStream(xlsx) }, new JsonSetting { IsPropertyNameCamel = true });
            // the client saves it as xlsx: a posted form whose field holds the request with the file
            var site = new SaveSite();
            site.Request.Form["flexSheetRequest"] = answer.Insert(1, "\"extraData\":\"week 1\",");

            // MVC 5 asks the binder of the action's [FlexSheetRequest] parameter, with the form's values
            var mvc = Assembly.Load("System.Web.Mvc, Version=5.2.6.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
            var controllerContext = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ControllerContext"));
            controllerContext.GetType().GetProperty("HttpContext").SetValue(controllerContext, site);
            var forms = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.FormValueProviderFactory"));
            var binding = Activator.CreateInstance(mvc.GetType("System.Web.Mvc.ModelBindingContext"));
            binding.GetType().GetProperty("ModelName").SetValue(binding, "request");
            binding.GetType().GetProperty("ValueProvider").SetValue(binding, forms.GetType().GetMethod("GetValueProvider").Invoke(forms, new[] { controllerContext }));
            var attribute = typeof(FlexSheetSaveRequest).Assembly.GetType("C1.Web.Mvc.Sheet.FlexSheetRequestAttribute");
            Assert.NotNull(attribute);
            var binder = attribute.GetMethod("GetBinder").Invoke(Activator.CreateInstance(attribute), null);
            var saved = (FlexSheetSaveRequest)binder.GetType().GetMethod("BindModel").Invoke(binder, new[] { controllerContext, binding });

            Assert.Equal("week 1", saved.ExtraData);
            Assert.Equal(xlsx, ((MemoryStream)saved.GetFileStream()).ToArray());
        }
    }
}
