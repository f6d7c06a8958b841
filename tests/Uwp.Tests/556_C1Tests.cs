using C1.Xaml.FlexGrid;
using Windows.UI.Xaml;
using Xunit;

public class C1FlexGridTests
{
    // The grid's row layout (what its panels measure, arrange and hit-test by): rows take the default height unless
    // they have their own, hidden rows take no room, and a position maps back to its row.
    [Fact]
    public void RowsLayOutByHeight()
    {
        var rows = new RowCollection(null, 20);
        for (int i = 0; i < 4; i++)
        {
            rows.Add(new Row());
        }
        rows[1].Height = 50;
        rows[2].Visible = false;
        rows.Frozen = 2;

        Assert.Equal(90, rows.GetTotalSize());   // the panel measures first
        Assert.Equal(new[] { 0.0, 20, 70, 70 }, new[] { rows[0].Top, rows[1].Top, rows[2].Top, rows[3].Top });
        Assert.Equal(70, rows.GetFrozenSize());
        Assert.Equal(1, rows.GetItemAt(69));
        Assert.Equal(3, rows.GetItemAt(70));
        Assert.Equal(-1, rows.GetItemAt(-1));
        Assert.Equal(3, rows[3].Index);
        Assert.Equal(2, rows[3].VisibleIndex);
    }

    // Star columns share what the fixed columns leave of the width, in proportion to their stars and within their
    // limits; the collection's minimum size holds for every column.
    [Fact]
    public void StarColumnsShareTheRest()
    {
        var cols = new ColumnCollection(null, 60);
        cols.Add(new Column { Width = new GridLength(100) });
        cols.Add(new Column { Width = new GridLength(1, GridUnitType.Star) });
        cols.Add(new Column { Width = new GridLength(3, GridUnitType.Star) });
        cols.Add(new Column());
        cols.UpdateStarSizes(560);

        Assert.Equal(100, cols[1].ActualWidth);
        Assert.Equal(300, cols[2].ActualWidth);
        Assert.Equal(60, cols[3].ActualWidth);
        Assert.Equal(560, cols.GetTotalSize());
        cols[1].MaxWidth = 50;
        cols.UpdateStarSizes(560);
        Assert.Equal(50, cols[1].ActualWidth);
        cols.MinSize = 80;
        Assert.Equal(80, cols[1].ActualWidth);
    }

    // Keyboard moves skip hidden rows; at the ends a move stays put (so Tab wraps to the next row), and a page
    // moves by the page size.
    [Fact]
    public void MovesSkipHiddenRows()
    {
        var rows = new RowCollection(null, 20);
        for (int i = 0; i < 6; i++)
        {
            rows.Add(new Row());
        }
        rows[2].Visible = false;
        rows[5].Visible = false;

        Assert.Equal(3, rows.FindVisibleCell(1, SelMove.Next, 1));
        Assert.Equal(4, rows.FindVisibleCell(4, SelMove.Next, 1));
        Assert.Equal(1, rows.FindVisibleCell(3, SelMove.Previous, 1));
        Assert.Equal(4, rows.FindVisibleCell(0, SelMove.NextPage, 4));
        Assert.Equal(0, rows.FindVisibleCell(4, SelMove.Home, 1));
        Assert.Equal(4, rows.FindVisibleCell(0, SelMove.End, 1));
        Assert.Equal(new[] { 0, 1, 3, 4 }, rows.EnumerateVisibleElements(0, 5));
    }

    // A column's value list given after a dictionary is the one the editor offers and shows.
    [Fact]
    public void ValueListReplacesAnEarlierDictionary()
    {
        var conv = new ColumnValueConverter(new System.Collections.Generic.Dictionary<int, string> { { 1, "One" } });
        var list = new[] { 1, 2 };
        conv.SetSource(list, false);
        Assert.Same(list, conv.Values);
        Assert.Equal(1, conv.Convert(1, typeof(object), null, null));
    }

    // Selections are ranges whose anchor may lie either side: their bounds, cells, overlaps and unions.
    [Fact]
    public void RangesNormalizeIntersectAndUnite()
    {
        var sel = new CellRange(4, 3, 2, 1);
        Assert.Equal(new CellRange(2, 1, 4, 3), sel.Normalize());
        Assert.Equal(9, System.Linq.Enumerable.Count(sel.Cells));
        Assert.True(sel.Contains(3, 2));
        Assert.False(sel.ContainsRow(5));
        Assert.Equal(new CellRange(3, 2, 4, 3), sel.Intersection(new CellRange(3, 2, 8, 8)));
        Assert.Equal(CellRange.Empty, sel.Intersection(new CellRange(6, 6)));
        Assert.Equal(new CellRange(0, 0, 4, 3), sel.Union(new CellRange(0, 0)));
        Assert.False(CellRange.Empty.IsValid);
        Assert.False(new CellRange(-1, 2).Intersects(sel));
    }
}
