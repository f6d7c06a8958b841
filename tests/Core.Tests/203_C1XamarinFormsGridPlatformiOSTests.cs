using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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

        public class Person
        {
            public string Name { get; set; }
            public int Age { get; set; }
        }

        static (FlexGrid, NGrid.GridBase) Rendered()
        {
            var grid = new FlexGrid { ItemsSource = new List<Person> { new Person { Name = "Carla", Age = 41 }, new Person { Name = "Ana", Age = 29 } } };
            var renderer = (FlexGridRenderer)XForms.Platform.iOS.Platform.CreateRenderer(grid);
            var native = renderer.Control;
            native.Frame = new CoreGraphics.CGRect(0, 0, 60, 40);
            native.LayoutSubviews();
            return (grid, native);
        }

        [Fact]
        public void TheRendererDrivesTheIOSGridFromTheFormsGrid()
        {
            var (grid, native) = Rendered();

            // settings are bound onto the iOS grid, the auto-size mode too
            grid.IsReadOnly = true;
            Assert.True(native.IsReadOnly);
            grid.AutoSizeMode = GridAutoSizeMode.Headers;
            Assert.Equal(NGrid.GridAutoSizeMode.Headers, native.AutoSizeMode);

            // the iOS grid reads its cells through the Forms grid
            Assert.Equal("Ana", native.CellFactory.GetCellText(NGrid.GridCellType.Cell, new NGrid.GridCellRange(1, 0)));

            // the Forms selection runs on the iOS grid and reads back from it
            grid.Select(new GridCellRange(1, 0, 1, 1), false);
            Assert.Equal(new GridCellRange(1, 0, 1, 1), grid.Selection);
        }

        static IEnumerable<UIKit.UIView> Descendants(UIKit.UIView view) =>
            view.Subviews.SelectMany(v => new[] { v }.Concat(Descendants(v)));

        [Fact]
        public void TheFormsGridScrollsAndZoomsTheIOSGrid()
        {
            var (grid, native) = Rendered();

            // ChangeView scrolls and zooms the device's view: the zoom is at least 1 and at most 4 (zooming enabled)
            grid.ZoomMode = GridZoomMode.Enabled;
            var scroll = Descendants(native).OfType<UIKit.UIScrollView>().Single();
            grid.ChangeView(null, 12, 0.5, true);
            Assert.Equal(12, (double)native.ScrollPosition.Y);
            Assert.Equal(1, (double)scroll.ZoomScale);
            grid.ChangeView(null, null, 9, true);
            Assert.Equal(4, (double)scroll.ZoomScale);
        }

        [Fact]
        public async System.Threading.Tasks.Task TheFormsGridEditsOnTheIOSGridAndReadsItsEditingState()
        {
            var (grid, native) = Rendered();

            // the Forms grid's editing state is read from the iOS grid (an internal of 201, reached as 203 does)
            var editing = typeof(GridBase).GetMethod("GetEditingState", BindingFlags.NonPublic | BindingFlags.Instance);
            bool IsEditing(int row, int col) => (bool)editing.Invoke(grid, new object[] { new GridCellRange(row, col) });
            Assert.False(IsEditing(0, 0));
            Assert.True(await grid.StartEditingAsync(0, 0));
            Assert.True(IsEditing(0, 0));
            Assert.False(IsEditing(1, 0));
            // the editor is the Forms entry's text field, its border taken off by the cell factory
            var field = Descendants(native.ActiveEditor).OfType<UIKit.UITextField>().Single();
            Assert.Equal(UIKit.UITextBorderStyle.None, field.BorderStyle);
            Assert.Equal("Carla", field.Text);
        }

        [Fact]
        public void AGroupRowCellFollowsTheFormsCellAndACollapseOnTheDeviceIsWrittenBack()
        {
            var cell = new GridGroupRowCell { GroupText = "Age: 41", ExpandDown = false };
            var renderer = (GridGroupRowCellRenderer)XForms.Platform.iOS.Platform.CreateRenderer(cell);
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
            var renderer = (GridColumnHeaderCellRenderer)XForms.Platform.iOS.Platform.CreateRenderer(cell);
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
