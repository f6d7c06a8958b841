using C1.Xamarin.Forms.Grid.Platform.UWP;
using Xunit;
using F = C1.Xamarin.Forms.Grid;
using N = C1.UWP.Grid;
using XD = Xamarin.Forms;

// The Forms grid's UWP renderers: the conversions between the Forms grid's values and the UWP grid's, which run
// without the Windows runtime (enums, ranges, XAML value types); the renderers themselves make the UWP FlexGrid, a
// XAML control, which does not run on Linux.
public class C1XamarinFormsGridPlatformUWPTests
{
    [Fact]
    public void GridSettingsMapToTheDeclaredNativeMembers()
    {
        Assert.Equal(N.GridHeadersVisibility.All, F.GridHeadersVisibility.All.ToNative());
        Assert.Equal(N.GridHeadersVisibility.None, ((F.GridHeadersVisibility)42).ToNative());
        Assert.Equal(N.GridAllowMerging.AllHeaders, F.GridAllowMerging.AllHeaders.ToNative());
        Assert.Equal(N.GridAutoSizeMode.Headers, F.GridAutoSizeMode.Headers.ToNative());
        Assert.Equal(N.GridAutoSizeMode.Both, F.GridAutoSizeMode.Both.ToNative());
        Assert.Equal(N.GridZoomMode.Enabled, F.GridZoomMode.Enabled.ToNative());
        Assert.Equal(N.GridZoomMode.Disabled, F.GridZoomMode.Disabled.ToNative());
    }

    [Fact]
    public void CellTypesAndSelectedStatesComeBackToTheFormsGrid()
    {
        Assert.Equal(F.GridCellType.ColumnHeader, N.GridCellType.ColumnHeader.FromNative());
        // the corner has no case of its own: it is the fallback both ways
        Assert.Equal(F.GridCellType.TopLeft, N.GridCellType.TopLeft.FromNative());
        Assert.Equal(N.GridCellType.TopLeft, F.GridCellType.TopLeft.ToNative());
        Assert.Null(((N.GridCellType?)null).FromNative());
        Assert.Equal(F.GridSelectedState.None, N.GridSelectedState.None.FromNative());
        Assert.Equal(F.GridSelectedState.Selected, N.GridSelectedState.Selected.FromNative());
    }

    [Fact]
    public void RangesAndLengthsKeepTheirValues()
    {
        var range = new F.GridCellRange(1, 2, 3, 4).ToNative();
        Assert.Equal((1, 2, 3, 4), (range.Row, range.Column, range.Row2, range.Column2));
        Assert.Null(((N.GridCellRange)null).FromNative());
        var star = new XD.GridLength(2, XD.GridUnitType.Star).ToNative();
        Assert.Equal(Windows.UI.Xaml.GridUnitType.Star, star.GridUnitType);
        Assert.Equal(new XD.GridLength(40, XD.GridUnitType.Absolute), new Windows.UI.Xaml.GridLength(40).FromNative());
    }
}
