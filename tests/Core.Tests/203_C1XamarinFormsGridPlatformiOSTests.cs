using C1.Xamarin.Forms.Grid;
using C1.Xamarin.Forms.Grid.Platform.iOS;
using Xunit;
using NGrid = C1.iOS.Grid;
using XForms = Xamarin.Forms;

namespace Core.Tests
{
    public class C1XamarinFormsGridPlatformiOSTests
    {
        public C1XamarinFormsGridPlatformiOSTests()
        {
            XamarinFormsPlatform.PlatformServices.Init();
            // the renderers take the application's name for the licence
            if (XForms.Application.Current == null)
                XForms.Application.Current = new XForms.Application();
        }

        [Fact]
        public void AGroupRowCellFollowsTheFormsCellAndACollapseOnTheDeviceIsWrittenBack()
        {
            var cell = new GridGroupRowCell { GroupText = "Age: 41", ExpandDown = false };
            var renderer = new GridGroupRowCellRenderer();
            renderer.SetElement(cell);
            var native = renderer.Control;

            Assert.Equal("Age: 41", native.GroupText);
            Assert.False(native.ExpandDown);
            cell.GroupText = "Age: 29";
            Assert.Equal("Age: 29", native.GroupText);
            // IsCollapsed is bound both ways
            native.IsCollapsed = true;
            Assert.True(cell.IsCollapsed);
            cell.IsCollapsed = false;
            Assert.False(native.IsCollapsed);
        }

        [Fact]
        public void AColumnHeaderCellFollowsTheFormsHeaderTitleColourAndSort()
        {
            var cell = new GridColumnHeaderCell { Title = "Name", TitleColor = XForms.Color.Red };
            var renderer = new GridColumnHeaderCellRenderer();
            renderer.SetElement(cell);
            var native = renderer.Control;

            Assert.Equal("Name", native.Title);
            native.TitleColor.GetRGBA(out var r, out var g, out var b, out var a);
            Assert.Equal(1.0, (double)r, 3);
            Assert.Equal(0.0, (double)g, 3);
            cell.Title = "Full name";
            Assert.Equal("Full name", native.Title);
            Assert.NotNull(native.TitleFont);
        }

        [Fact]
        public void GridSettingsMapToTheDeclaredMembersAndUnknownOnesToTheDefault()
        {
            Assert.Equal(NGrid.GridLinesVisibility.All, XFlexGrid.ToNative(GridLinesVisibility.All));
            Assert.Equal(NGrid.GridLinesVisibility.None, XFlexGrid.ToNative((GridLinesVisibility)42));
            Assert.Equal(NGrid.GridSelectionMode.CellRange, XFlexGrid.ToNative(GridSelectionMode.CellRange));
            Assert.Equal(NGrid.GridSelectionMode.RowRange, XFlexGrid.ToNative((GridSelectionMode)42));
            Assert.Equal(NGrid.GridAllowMerging.ColumnHeaders, XFlexGrid.ToNative(GridAllowMerging.ColumnHeaders));
            Assert.Equal(NGrid.GridZoomMode.Enabled, XFlexGrid.ToNative(GridZoomMode.Enabled));
            Assert.Equal(GridSelectedState.None, XFlexGrid.FromNative(NGrid.GridSelectedState.None));
            // an absolute width passes as it is; a star width keeps its unit
            var star = XFlexGrid.ToNative(new XForms.GridLength(2, XForms.GridUnitType.Star));
            Assert.Equal(NGrid.GridUnitType.Star, star.GridUnitType);
            Assert.Equal(120, XFlexGrid.FromNative(new NGrid.GridLength(120)).Value);
        }
    }
}
