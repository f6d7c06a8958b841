using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using C1.CollectionView;
using C1.UWP.Grid;
using Xunit;

// The UWP grid's model (C1.UWP.Grid): the grid itself is a XAML control, which needs WinRT activation, so these tests
// reach the columns, rows and aggregates that it binds, formats and totals through, without a grid.
public class C1UWPGridTests
{
    class Product
    {
        public string ProductName { get; set; }
        public string Code { get; } = "P1";
    }

    static List<GridRow> Rows(params object[] values)
    {
        // rows whose item is a dictionary from column index to value, which the columns read without a bound type
        return values.Select(v => (GridRow)new GridBoundRow(new Dictionary<int, object> { [0] = v })).ToList();
    }

    static GridColumn Column(GridAggregate aggregate)
    {
        var columns = new GridColumnCollection(null);
        var column = new GridColumn { Aggregate = aggregate };
        columns.Add(column);
        return column;
    }

    // Group rows show each column's aggregate over the group's rows (Tally).
    [Fact]
    public void AggregatesTotalTheRows()
    {
        var rows = Rows(2, 4.5m, "6", 3);
        Assert.Equal(15.5m, Tally.GetValue(Column(GridAggregate.Sum), rows));
        Assert.Equal(3.875m, Tally.GetValue(Column(GridAggregate.Average), rows));
        Assert.Equal(6m, Tally.GetValue(Column(GridAggregate.Maximum), rows));
        Assert.Equal(2m, Tally.GetValue(Column(GridAggregate.Minimum), rows));
        Assert.Equal(4m, Tally.GetValue(Column(GridAggregate.Range), rows));
        Assert.Equal(4m, Tally.GetValue(Column(GridAggregate.Count), rows));
        Assert.Equal(0m, Tally.GetValue(Column(GridAggregate.None), rows));
    }

    // Variances: population over n, sample over n - 1; a single row gives 0.
    [Fact]
    public void VariancesAndDeviations()
    {
        var rows = Rows(2, 4);
        Assert.Equal(1m, Tally.GetValue(Column(GridAggregate.VarPop), rows));
        Assert.Equal(2m, Tally.GetValue(Column(GridAggregate.Var), rows));
        Assert.Equal(1m, Tally.GetValue(Column(GridAggregate.StdPop), rows));
        Assert.Equal(0m, Tally.GetValue(Column(GridAggregate.Std), Rows(5)));
    }

    // Blanks, dates and text that is no number count as rows but add no value; booleans count as 1 and 0.
    [Fact]
    public void AggregatesSkipWhatIsNoNumber()
    {
        var rows = Rows(true, false, "", null, System.DateTime.Today, "abc", 4);
        Assert.Equal(5m, Tally.GetValue(Column(GridAggregate.Sum), rows));
        Assert.Equal(7m, Tally.GetValue(Column(GridAggregate.Count), rows));
        Assert.Equal(0m, Tally.GetValue(Column(GridAggregate.Minimum), rows));
    }

    // A bound list: the grid wraps it in a collection view and makes a bound row for each of the view's indexes
    // (GenerateRows); the rows show the view's order after a header sort and its items after a filter.
    [Fact]
    public void BoundRowsFollowTheViewsSortAndFilter()
    {
        var list = new List<Product> { new Product { ProductName = "Cid" }, new Product { ProductName = "Ann" }, new Product { ProductName = "Bob" } };
        var view = new C1CollectionView<object>(list);
        string Names() => string.Join(" ", Enumerable.Range(0, view.Count).Select(i => ((Product)new GridBoundRow(view, i).DataItem).ProductName));
        Assert.Equal("Cid Ann Bob", Names());
        view.SortAsync(new SortDescription(nameof(Product.ProductName), SortDirection.Ascending)).Wait();
        Assert.Equal("Ann Bob Cid", Names());
        view.FilterAsync(o => ((Product)o).ProductName != "Bob").Wait();
        Assert.Equal("Ann Cid", Names());
    }

    // A generated column binds to its property, takes its header from the name and is read-only without a setter.
    [Fact]
    public void ColumnsAreGeneratedFromProperties()
    {
        var name = new GridColumn(typeof(Product).GetProperty(nameof(Product.ProductName)));
        Assert.Equal("ProductName", name.Binding);
        Assert.Equal("Product Name", name.ActualHeader);
        Assert.False(name.IsReadOnly);
        Assert.True(new GridColumn(typeof(Product).GetProperty(nameof(Product.Code))).IsReadOnly);
    }

    // The new row takes entries only in columns that are not read-only.
    [Fact]
    public void TheNewRowKeepsAReadOnlyColumnReadOnly()
    {
        var row = new GridNewRow();
        Assert.True(row.AllowEditing(new GridColumn(typeof(Product).GetProperty(nameof(Product.ProductName)))));
        Assert.False(row.AllowEditing(new GridColumn(typeof(Product).GetProperty(nameof(Product.Code)))));
    }

    // A cell's text goes through the column's format; an edited text converts back to the property's type.
    [Fact]
    public void CellsFormatAndEditedTextConvertsBack()
    {
        var column = new GridColumn { Format = "n2" };
        Assert.Equal(1234.5.ToString("n2", CultureInfo.CurrentCulture), column.GetFormattedString(1234.5));
        Assert.Equal("", column.GetFormattedString(null));
        Assert.Equal(12, column.ValueConverter.ConvertBack("12", typeof(int), null, null));
        Assert.Null(column.ValueConverter.ConvertBack("", typeof(int?), null, null));
        Assert.Throws<System.FormatException>(() => column.ValueConverter.ConvertBack("x", typeof(int), null, null));
    }

    // The columns keep their indexes through inserts and removals and are found by their binding's name.
    [Fact]
    public void ColumnsKeepTheirIndexes()
    {
        var columns = new GridColumnCollection(null);
        var a = new GridColumn { Binding = "A" };
        var b = new GridColumn { Binding = "B" };
        var c = new GridColumn { Binding = "C" };
        columns.Add(a);
        columns.Add(c);
        columns.Insert(1, b);
        Assert.Equal(new[] { 0, 1, 2 }, new[] { a.Index, b.Index, c.Index });
        Assert.Same(c, columns["C"]);
        columns.Remove(a);
        Assert.Equal(new[] { -1, 0, 1 }, new[] { a.Index, b.Index, c.Index });
    }

    // The selection and merging rest on the range math.
    [Fact]
    public void RangesIntersectAndContain()
    {
        var range = new GridCellRange(3, 1, 1, 4);   // normalized: rows 1..3, columns 1..4
        Assert.True(range.Contains(2, 4));
        Assert.False(range.Contains(4, 1));
        Assert.True(range.Intersects(new GridCellRange(3, 4, 5, 6)));
        Assert.False(range.Intersects(new GridCellRange(0, 5)));
        Assert.True(range.ContainsRow(1) && !range.ContainsColumn(0));
        Assert.False(range.IsSingleCell);
    }
}
