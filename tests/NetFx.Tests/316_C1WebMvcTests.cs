using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using C1.Web.Mvc;
using Xunit;

namespace NetFx.Tests
{
    public class WebMvcScaffolderTests
    {
        // The designer's axis value holds a number or a date, never both: setting one clears the other and tells the grid.
        [Fact]
        public void AxisDataKeepsOneValueAndRaisesValueChanged()
        {
            var data = new AxisData(2.5);
            int changes = 0;
            data.ValueChanged += (s, e) => changes++;
            Assert.Equal(2.5, data.GetValue());

            var date = new DateTime(2020, 1, 2);
            data.DateTimeValue = date;
            Assert.Null(data.DoubleValue);
            Assert.Equal(date, data.GetValue());
            Assert.Equal(1, changes);

            data.DateTimeValue = null;
            Assert.True(data.IsNull);
            Assert.Null(data.GetValue());
            Assert.Equal(string.Empty, data.ToString());
        }

        private static MVCControl[] ParseView(string view, BlockCodeType type)
        {
            return new RazorParser(view, type).GetControlBlocks()
                .Select(b => new ParserManager().CreateParser(b.CodeType).GetControlSetting(b.Content)).ToArray();
        }

        // The "update control" job: a C# view's @(Html.C1()...) helper and its c1- tag are found and read into settings.
        [Fact]
        public void CSharpViewHelperAndTagAreParsedIntoSettings()
        {
            var view = "<h2>Grid</h2>\r\n@(Html.C1().FlexGrid<Customer>().Id(\"grid\").AutoGenerateColumns(false).IsReadOnly(true)\r\n"
                + "    .Columns(cs => cs.Add().Binding(\"Name\")))\r\n<c1-input-number id=\"n\" step=\"1.5\"></c1-input-number>\r\n";
            var controls = ParseView(view, BlockCodeType.CSharp);

            Assert.Equal(2, controls.Length);
            var grid = controls[0];
            Assert.Equal("FlexGrid", grid.Name);
            Assert.Equal("Customer", grid.ModelType);
            Assert.Equal("\"grid\"", grid.Properties["Id"].Value);
            Assert.Equal(false, grid.Properties["AutoGenerateColumns"].Value);
            Assert.IsType<MVCControlCollection>(grid.Properties["Columns"].Value);
            var input = controls[1];
            Assert.Equal("InputNumber", input.Name);
            Assert.Equal(1.5, input.Properties["Step"].Value);
        }

        // The same job for a VB view, through the VB parser.
        [Fact]
        public void VbViewHelperIsParsedIntoSettings()
        {
            var control = ParseView("@(Html.C1().InputNumber().Id(\"n\").Value(3).Format(\"n2\"))\r\n", BlockCodeType.VB).Single();
            Assert.Equal("InputNumber", control.Name);
            Assert.Equal(3, control.Properties["Value"].Value);
            Assert.Equal("\"n2\"", control.Properties["Format"].Value);
        }

        // A tag inside a Razor comment is no control to edit.
        [Fact]
        public void TagInRazorCommentIsSkipped()
        {
            var controls = ParseView("@* <c1-input-number id=\"a\"></c1-input-number> *@\r\n<c1-input-date id=\"b\"></c1-input-date>\r\n", BlockCodeType.CSharp);
            Assert.Equal("InputDate", controls.Single().Name);
        }

        // Numbers in a view's code are invariant: "1.5" stays 1.5 where the culture writes a comma.
        [Fact]
        public void NumberIsReadInvariantUnderCommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var control = new CSHtmlParser().GetControlSetting("Html.C1().FlexChart().Height(1.5)");
                Assert.Equal(1.5, control.Properties["Height"].Value);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // An unterminated string ends in a format error, not an endless read.
        [Fact]
        public void UnterminatedStringThrows()
        {
            Assert.Throws<FormatException>(() => new CSHtmlParser().GetControlSetting("Html.C1().FlexGrid().Id(\"grid"));
        }

        // Reads a view's helper text on a worker and fails if the parser does not come back.
        private static MVCControl ParseWithin(BaseMvcHtmlParser parser, string text)
        {
            var task = System.Threading.Tasks.Task.Run(() => parser.GetControlSetting(text));
            Assert.True(task.Wait(10000), "the parser did not return for: " + text);
            return task.Result;
        }

        // Text still being typed, its argument list or lambda not yet closed, is read up to its end.
        [Fact]
        public void UnclosedArgumentListEndsTheParse()
        {
            Assert.Equal("FlexChart", ParseWithin(new CSHtmlParser(), "Html.C1().FlexChart().Height(300").Name);
            Assert.Equal("FlexGrid", ParseWithin(new CSHtmlParser(), "Html.C1().FlexGrid().Columns(cs => cs.Add().Binding(\"Name\")").Name);
            Assert.Equal("InputNumber", ParseWithin(new VBHtmlParser(), "Html.C1().InputNumber().Value(3").Name);
            Assert.Equal("FlexGrid", ParseWithin(new VBHtmlParser(), "Html.C1().FlexGrid().Columns(Sub(cs) cs.Add().Binding(\"Name\")").Name);
        }

        // An empty value before a comma is dropped and the list goes on.
        [Fact]
        public void EmptyArgumentBeforeCommaIsSkipped()
        {
            foreach (var parser in new BaseMvcHtmlParser[] { new VBHtmlParser(), new CSHtmlParser() })
            {
                var control = ParseWithin(parser, "Html.C1().FlexGrid().Id(\"g\").Foo(1,,2).Height(5)");
                Assert.Equal(new object[] { 1, 2 }, (object[])control.Properties["Foo"].Value);
                Assert.Equal(5, control.Properties["Height"].Value);
            }
        }

        // A Razor comment opened and closed in the same text hides nothing after it.
        [Fact]
        public void ClosedRazorCommentKeepsFollowingTag()
        {
            var controls = ParseView("@* note *@\r\n<c1-input-number id=\"n\"></c1-input-number>\r\n", BlockCodeType.CSharp);
            Assert.Equal("InputNumber", controls.Single().Name);
        }
    
        private class HelperModel
        {
            // the HTML-helper attributes beside a JSON one that the helper output must not see
            [C1.Web.Mvc.Serialization.C1HtmlHelperBuilderName("Points")]
            [C1.Web.Mvc.Serialization.C1HtmlHelperConverter(typeof(C1.Web.Mvc.Serialization.PointHtmlHelperConverter))]
            public System.Drawing.Point Origin { get; set; }

            [C1.Web.Mvc.Serialization.C1Name("json")]
            public int Plain { get; set; }
        }

        // The helper output reads only the HTML-helper attributes: the builder name and converter of a member, and
        // no other kind of name attribute.
        [Fact]
        public void HtmlHelperAttributeHelperReadsOnlyHelperAttributes()
        {
            var helper = new C1.Web.Mvc.Serialization.HtmlHelperAttributeHelper();
            var origin = typeof(HelperModel).GetProperty("Origin");
            Assert.Equal("Points", helper.GetNameAttribute(origin, null).Name);
            Assert.Equal(typeof(C1.Web.Mvc.Serialization.PointHtmlHelperConverter), helper.GetConverterAttribute(origin, null).ConverterType);
            Assert.Null(helper.GetNameAttribute(typeof(HelperModel).GetProperty("Plain"), null));
        }

        // A System.Drawing.Point goes out as the bare "X, Y" pair through the writer's setting; the writer looks it up by the value's type.
        [Fact]
        public void PointConverterWritesBarePair()
        {
            var setting = new C1.JsonNet.JsonSetting();
            setting.Converters.Add(new C1.Web.Mvc.Serialization.PointHtmlHelperConverter());
            var text = new System.IO.StringWriter();
            using (var writer = new C1.JsonNet.JsonWriter(text, setting))
            {
                writer.WriteValue(new System.Drawing.Point(3, 4));
            }
            Assert.Equal("3, 4", text.ToString());
        }
}
}
