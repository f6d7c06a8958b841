using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using C1.Xaml.Document;
using C1.Xaml.Document.Util;
using C1.Xaml.FlexReport;
using C1.Xaml.FlexReport.ScriptEngine;
using Xunit;

// The script engine the report's expressions run on, the rules its parameters and data sources rest on, and the
// report (BraneLia) built in code over a list of objects: its data source sorted, filtered and given calculated
// fields, its records grouped, its expressions and aggregates evaluated over the report's and the groups' records,
// its parameters checked. A report's sections and fields cannot be made on Linux: their borders' default colours come
// from Windows.UI.Colors (392's C1Colors), a WinRT call; the report is made as its constructor makes it, up to the
// sections' normalization, the last step, which needs them (see NewReport). Generation and the text measurement it
// needs (DirectWrite) need the Windows runtime too; the text split rule the generation uses is tested on its own.
public class C1XamlFlexReportTests
{
    // The names an expression reads come from the engine's context, as the report's context hands it the current
    // record's fields.
    private class RecordContext : ScriptEngineContext
    {
        public override object GetObjectByName(string name)
        {
            if (ScriptEngine.CompareIdent(name, "Price") == 0)
                return 12.5;
            if (ScriptEngine.CompareIdent(name, "Product") == 0)
                return "Chai";
            return null;
        }

        public override CultureInfo Culture
        {
            get { return CultureInfo.InvariantCulture; }
        }
    }

    // A field's expression is evaluated over the record: arithmetic with precedence, the Basic operators and the
    // built-in functions the report's text fields use.
    [Fact]
    public void ExpressionsEvaluateOverTheRecord()
    {
        var engine = new ScriptEngine { Context = new RecordContext() };
        Assert.Equal(25.0, engine.Evaluate("Price * 2"));
        Assert.Equal(7.0, engine.Evaluate("1 + 2 * 3"));
        Assert.Equal(1024.0, engine.Evaluate("2 ^ 10"));
        Assert.Equal("Chai: 12.5", engine.Evaluate("Product & \": \" & Price"));
        Assert.Equal("expensive", engine.Evaluate("IIf(Price > 10, \"expensive\", \"cheap\")"));
        Assert.Equal("1,234.50", engine.Evaluate("Format(1234.5, \"#,##0.00\")"));
        Assert.Equal("CH", engine.Evaluate("UCase(Left(Product, 2))"));
        Assert.Equal(2020, engine.Evaluate("Year(#2020-05-01#)"));
        Assert.Equal("FF", engine.Evaluate("Hex(255)"));
    }

    // The report's scripts (its global scripts and event scripts) declare variables, loop and define functions that
    // later expressions call.
    [Fact]
    public void ScriptsKeepVariablesAndFunctions()
    {
        var engine = new ScriptEngine { Context = new RecordContext() };
        engine.Execute(new Script("Function Discounted(ByVal p)\nDiscounted = p * 0.8\nEnd Function", "Report.GlobalScripts", true));
        engine.Execute("Dim total\ntotal = 0\nFor i = 1 To 4\ntotal = total + i\nNext");
        Assert.Equal(10.0, engine.Evaluate("total"));
        Assert.Equal(10.0, engine.Evaluate("Discounted(Price)"));
        Assert.Equal("yes", engine.Evaluate("IIf(Discounted(Price) = total, \"yes\", \"no\")"));

        // A parameter without ByVal is passed by reference, as in Basic: the caller's variable takes the new value.
        engine.Execute(new Script("Function Inc(n)\nn = n + 1\nInc = n\nEnd Function\nFunction IncVal(ByVal n)\nn = n + 1\nIncVal = n\nEnd Function", "Report.GlobalScripts", true));
        engine.Execute("Dim k\nk = 1\nr = Inc(k)\nr = IncVal(k)");
        Assert.Equal(2.0, engine.Evaluate("k"));
        Assert.Equal(3.0, engine.Evaluate("r"));
    }

    // A script value or a bound parameter list depends on a report parameter when its expression names the parameter
    // as a whole identifier (any case, or in brackets), never inside quoted text or a longer name.
    [Fact]
    public void ExpressionDependsOnParameterByIdentifier()
    {
        Assert.True(StringParser.ContainsIdent("Price * 2", "price"));
        Assert.True(StringParser.ContainsIdent("[Order Date] > Now()", "Order Date"));
        Assert.False(StringParser.ContainsIdent("UnitPrice * 2", "Price"));
        Assert.False(StringParser.ContainsIdent("\"Price\" & 'Price'", "Price"));
        Assert.Equal(-1, StringParser.IndexOfIndent("[Price", "Price", StringParser.Params.Default));
        Assert.Equal(-1, StringParser.IndexOfIndent("price", "Price", StringParser.Params.Default));
    }

    // Renaming a field rewrites its identifiers, not quoted text; data field and SQL object names that need it are
    // bracketed part by part.
    [Fact]
    public void IdentifiersAreReplacedAndBracketed()
    {
        Assert.Equal("Cost * 2 & \"Price\"",
            StringParser.ReplaceIdent("Price * 2 & \"Price\"", "Price", "Cost", StringParser.Params.DefaultIgnoreCase));
        Assert.Equal("[Order Date]", StringParser.Bracket("Order Date"));
        Assert.Equal("Amount", StringParser.Bracket("Amount"));
        Assert.Equal("Sum(a.b)", StringParser.Bracket("Sum(a.b)"));
        Assert.Equal("dbo.[Order Details]", StringParser.BracketSqlObject("dbo.Order Details"));
        Assert.Equal("Order Date", StringParser.Unbracket("[Order Date]"));
    }
}

public class C1XamlFlexReportDataTests
{
    public class Order
    {
        public string Product { get; set; }
        public string Category { get; set; }
        public double Price { get; set; }
    }

    private static List<Order> Orders()
    {
        return new List<Order>
        {
            new Order { Product = "Chai", Category = "Beverages", Price = 18 },
            new Order { Product = "Aniseed Syrup", Category = "Condiments", Price = 10 },
            new Order { Product = "Chang", Category = "Beverages", Price = 19 },
            new Order { Product = "Ikura", Category = "Seafood", Price = 31 },
        };
    }

    // The report as its public constructor makes it: the constructor runs the document source's base constructor,
    // which calls the report's Init (script engine and context, fields, groups, the default data source, layout,
    // parameters); Init's last step (the sections' normalization) makes the sections, whose borders' colours need
    // WinRT and fail here, after all the rest was set.
    private static BraneLia NewReport(IList<Order> data)
    {
        var report = (BraneLia)RuntimeHelpers.GetUninitializedObject(typeof(BraneLia));
        var e = Assert.Throws<TargetInvocationException>(() => typeof(BraneLia).GetConstructor(Type.EmptyTypes).Invoke(report, null));
        Assert.IsType<TypeInitializationException>(e.InnerException);
        report.DataSource.Recordset = data;
        return report;
    }

    // Opens the report's data source and makes its records the script context's data scope, as the report does
    // when it opens its main data source.
    private static DataHandler Open(BraneLia report)
    {
        report.DataSource.Open(null);
        var dh = report.DataSource.DataHandler;
        report.ScriptContext.SetDataScope(new DataHandlerDataScope(dh, report, "Report"));
        return dh;
    }

    private static List<string> EvaluateEach(BraneLia report, DataHandler dh, string expression)
    {
        var result = new List<string>();
        for (dh.MoveFirst(); !dh.EOF(); dh.MoveNext())
        {
            object v;
            Assert.True(report.ScriptContext.Evaluate(expression, null, out v));
            result.Add(Convert.ToString(v, CultureInfo.InvariantCulture));
        }
        return result;
    }

    // A data source with a sort definition gives its records in that order; a field's expression reads each one.
    [Fact]
    public void SortedDataSourceGivesRecordsInOrder()
    {
        var report = NewReport(Orders());
        report.DataSource.SortDefinitions.Add(new SortDefinition("Price", SortDirection.Descending));
        var dh = Open(report);
        Assert.Equal(new[] { "Ikura 31", "Chang 19", "Chai 18", "Aniseed Syrup 10" }, EvaluateEach(report, dh, "Product & \" \" & Price"));
    }

    // The data source's filter keeps the records it is true for; a calculated field is read as the data's own.
    [Fact]
    public void FilterAndCalculatedFieldShapeTheRecords()
    {
        var report = NewReport(Orders());
        report.DataSource.Filter = "Price > 15 And Category = \"Beverages\"";
        report.DataSource.CalculatedFields.Add(new CalculatedField("WithTax", typeof(double), "Price * 1.5"));
        var dh = Open(report);
        Assert.Equal(new[] { "Chai 27", "Chang 28.5" }, EvaluateEach(report, dh, "Product & \" \" & WithTax"));
    }

    // A filter that names a calculated field runs after the values are calculated; the records it keeps read their own.
    [Fact]
    public void FilterOnACalculatedFieldKeepsEachRecordsValue()
    {
        var report = NewReport(Orders());
        report.DataSource.Filter = "WithTax > 20";
        report.DataSource.CalculatedFields.Add(new CalculatedField("WithTax", typeof(double), "Price * 1.5"));
        var dh = Open(report);
        Assert.Equal(new[] { "Chai 27", "Chang 28.5", "Ikura 46.5" }, EvaluateEach(report, dh, "Product & \" \" & WithTax"));
    }

    // A group collects the records whose group expression gives the same value, its nodes sorted by that value.
    [Fact]
    public void GroupsCollectRecordsByExpression()
    {
        var report = NewReport(Orders());
        var dh = Open(report);
        var grouping = new GroupDefList { new GroupDef { Source = report, GroupName = "ByCategory", Expression = "Category", Sorting = SortEnum.Descending } };
        var nodes = dh.Group(grouping, report.ScriptContext);
        var groups = new List<string>();
        for (int i = 0; i < nodes.Count; i++)
            groups.Add(nodes.GetNode(i).Value + ":" + nodes.GetNode(i).List.GetRecordCount());
        Assert.Equal(new[] { "Seafood:1", "Condiments:1", "Beverages:2" }, groups);
    }

    // Aggregates run over the records of the current data scope: the report's, or a group's.
    [Fact]
    public void AggregatesRunOverTheReportAndGroupScopes()
    {
        var report = NewReport(Orders());
        var dh = Open(report);
        var sc = report.ScriptContext;
        object v;
        Assert.True(sc.Evaluate("Sum(Price)", null, out v));
        Assert.Equal(78.0, Convert.ToDouble(v));
        Assert.True(sc.Evaluate("Count(Price) & \"/\" & Max(Price) & \"/\" & Min(Price)", null, out v));
        Assert.Equal("4/31/10", v);

        var nodes = dh.Group(new GroupDefList { new GroupDef { Source = report, GroupName = "ByCategory", Expression = "Category", Sorting = SortEnum.Ascending } }, sc);
        var beverages = nodes.GetNode(0);
        sc.SetDataScope(new GroupDataScope(report, "ByCategory", beverages, dh));
        Assert.True(sc.Evaluate("Sum(Price)", null, out v));
        Assert.Equal(37.0, Convert.ToDouble(v));
        Assert.True(sc.Evaluate("Avg(Price)", null, out v));
        Assert.Equal(18.5, Convert.ToDouble(v));
    }

    // A group with subgroups numbers its records in group order, and a record's bookmark finds that record again, as the
    // report does when it returns to a group's current record.
    [Fact]
    public void GroupRecordIsFoundAgainByItsBookmark()
    {
        var report = NewReport(Orders());
        var dh = Open(report);
        var sc = report.ScriptContext;
        var nodes = dh.Group(new GroupDefList
        {
            new GroupDef { Source = report, GroupName = "ByCategory", Expression = "Category", Sorting = SortEnum.Ascending },
            new GroupDef { Source = report, GroupName = "ByProduct", Expression = "Product", Sorting = SortEnum.Ascending },
        }, sc);
        var beverages = new GroupDataScope(report, "ByCategory", nodes.GetNode(0), dh).DataHandler;
        var bookmarks = new List<int>();
        for (beverages.MoveFirst(); !beverages.EOF(); beverages.MoveNext())
            bookmarks.Add(beverages.GetBookmark());
        Assert.Equal(new[] { 0, 1 }, bookmarks);

        beverages.SetBookmark(1);
        object v;
        Assert.True(sc.Evaluate("Product", null, out v));
        Assert.Equal("Chang", v);
    }

    // A required parameter with no value is refused with the document library's message; a nullable one passes.
    [Fact]
    public void RequiredParameterWithoutValueIsRefused()
    {
        var report = NewReport(Orders());
        report.Parameters.Add(new ReportParameter { Name = "Region", DataType = ParameterType.String, Nullable = false });
        report.Parameters.Add(new ReportParameter { Name = "Note", DataType = ParameterType.String, Nullable = true });
        var errors = new List<ParameterValidationError>();
        report.InternalValidateParameters(errors, report);
        var error = Assert.Single(errors);
        Assert.Equal("Region", error.Parameter.Name);
        Assert.Equal("Value of [Region] parameter cannot be null.", error.ErrorMessage);
    }

    // A text field that does not fit its page is split between lines: the last line boundary before the position
    // that leaves the minimum of lines (orphans) on both sides; none such, no split.
    [Fact]
    public void TextSplitsAtALineBoundaryKeepingOrphanLines()
    {
        var layout = new MeasuredLines();
        layout.LineSpacing = 1.5;
        layout.SetMeasured(MeasuredLines.Lines(new[] { 5, 7, 4, 6 }, 10));
        Assert.Equal(60, layout.Height);

        C1TextLayout.SplitPositionInfo spi;
        // Lines 15 high (10 at 1.5 spacing): at 50, three lines fit (45).
        Assert.True(layout.GetSplitPosition(50, 1, out spi));
        Assert.Equal(45, spi.Before.Size);
        Assert.Equal(16, spi.Before.Length);
        Assert.Equal(16, spi.After.FirstCharIndex);
        Assert.Equal(6, spi.After.Length);
        Assert.Equal(15, spi.After.Size);

        // Two lines at least on each side: the split moves up to two lines.
        Assert.True(layout.GetSplitPosition(50, 2, out spi));
        Assert.Equal(30, spi.Before.Size);
        Assert.Equal(12, spi.Before.Length);
        Assert.False(layout.GetSplitPosition(10, 1, out spi));
        Assert.False(layout.GetSplitPosition(100, 3, out spi));
    }

    // Lines as a measurement gives them (the DirectWrite layout measures them on Windows).
    private class MeasuredLines : C1TextLayout
    {
        public static MetricsEx Lines(int[] lengths, double height)
        {
            var m = new MetricsEx { Lines = new MetricsEx.Line[lengths.Length] };
            for (int i = 0; i < lengths.Length; i++)
                m.Lines[i] = new MetricsEx.Line { Length = lengths[i], Height = height };
            m.Metrics = new Metrics { Width = 100, Height = height * lengths.Length, LineCount = lengths.Length };
            return m;
        }

        public override void Draw(C1Graphics graphics, double x, double y) { throw new NotSupportedException(); }
        public override Metrics Measure() { throw new NotSupportedException(); }
        public override MetricsEx MeasureEx() { throw new NotSupportedException(); }
        public override void SetFormat(int startPosition, int length, IC1TextFormat textFormat, IList<C1FragmentHighlight> highlight) { throw new NotSupportedException(); }
        public override void SetInlineObject(int firstIndex, int length, RenderParagraphInlineContainer pio, IList<C1FragmentHighlight> highlight) { throw new NotSupportedException(); }
        public override void BuildSelection(IC1TextSelectionContext ctx) { throw new NotSupportedException(); }
        public override Windows.Foundation.Rect HitTestTextPosition(int textPosition, bool isTrailingHit) { throw new NotSupportedException(); }
        public override HitTestInfo HitTest(double x, double y) { throw new NotSupportedException(); }
    }
}
