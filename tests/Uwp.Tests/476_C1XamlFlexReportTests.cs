using C1.Xaml.FlexReport;
using Xunit;

// The report engine (BraneLia and the report objects) is not built yet (476_C1XamlFlexReport.csproj names the missing
// core): these tests cover the built rules that the report's parameters and data sources rest on.
public class C1XamlFlexReportTests
{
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
