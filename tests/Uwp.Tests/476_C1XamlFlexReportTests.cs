using System;
using System.Globalization;
using C1.Xaml.FlexReport;
using C1.Xaml.FlexReport.ScriptEngine;
using Xunit;

// The report class (BraneLia) is not built yet (476_C1XamlFlexReport.csproj names what holds it back): these tests
// cover the script engine the report's expressions run on, and the rules its parameters and data sources rest on.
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
