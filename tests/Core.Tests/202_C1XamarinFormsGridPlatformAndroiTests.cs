using System.Collections.Generic;
using Android.App;
using C1.Xamarin.Forms.Grid;
using C1.Xamarin.Forms.Grid.Platform.Android;
using Xunit;
using NGrid = C1.Android.Grid;

namespace Core.Tests
{
    public class C1XamarinFormsGridPlatformAndroiTests
    {
        readonly Activity activity = new Activity();

        public C1XamarinFormsGridPlatformAndroiTests()
        {
            Application.Context = activity;
            XamarinFormsPlatform.PlatformServices.Init();
            // the renderers take the application's name for the licence
            if (Xamarin.Forms.Application.Current == null)
                Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();
        }

        public class Person
        {
            public string Name { get; set; }
            public int Age { get; set; }
        }

        static List<Person> People() => new List<Person> { new Person { Name = "Carla", Age = 41 }, new Person { Name = "Ana", Age = 29 } };

        [Fact]
        public void TheRendererDrivesTheAndroidGridFromTheFormsGrid()
        {
            var grid = new FlexGrid { ItemsSource = People(), IsReadOnly = true };
            var renderer = (FlexGridRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(grid, activity);
            var native = renderer.Control;

            // settings are bound onto the Android grid
            Assert.True(native.IsReadOnly);
            grid.SelectionMode = GridSelectionMode.Row;
            Assert.Equal(NGrid.GridSelectionMode.Row, native.SelectionMode);

            // the Android grid reads its cells through the Forms grid
            Assert.Equal("Ana", native.CellFactory.GetCellText(NGrid.GridCellType.Cell, new NGrid.GridCellRange(1, 0)));

            // the Forms grid's selection runs on the Android grid and reads back from it
            grid.Select(new GridCellRange(1, 0, 1, 1), false);
            Assert.Equal(new NGrid.GridCellRange(1, 0, 1, 1), native.Selection);
            Assert.Equal(new GridCellRange(1, 0, 1, 1), grid.Selection);
        }

        [Fact]
        public void AGroupRowCellShowsTheFormsCellAndATapCollapsesTheFormsCellOnly()
        {
            var cell = new GridGroupRowCell { GroupText = "Age: 41", ExpandDown = false };
            var renderer = (GridGroupRowCellRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(cell, activity);
            var native = renderer.Control;

            Assert.Equal("Age: 41", native.GroupText);
            Assert.False(native.ExpandDown);
            cell.GroupText = "Age: 29";
            Assert.Equal("Age: 29", native.GroupText);

            // a tap on the device collapses the group: the state is written back to the Forms cell
            native.PerformClick();
            Assert.True(native.IsCollapsed);
            Assert.True(cell.IsCollapsed);
            // but the Forms cell's own changes do not reach the device's (OneWayToSource)
            cell.IsCollapsed = false;
            Assert.True(native.IsCollapsed);
        }

        [Fact]
        public void AColumnHeaderCellFollowsTheFormsHeaderTitleAndColour()
        {
            var cell = new GridColumnHeaderCell { Title = "Name", TitleColor = Xamarin.Forms.Color.Red };
            var renderer = (GridColumnHeaderCellRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(cell, activity);
            var native = renderer.Control;

            Assert.Equal("Name", native.Title);
            Assert.Equal(Android.Graphics.Color.Red, native.TitleColor);
            cell.Title = "Full name";
            Assert.Equal("Full name", native.Title);

            // taken down: the native cell no longer follows
            renderer.SetElement(null);
            cell.Title = "x";
            Assert.Equal("", native.Title);
        }

        [Fact]
        public void SettingsMapToTheAndroidMembersOfTheirName()
        {
            Assert.Equal(NGrid.GridZoomMode.Disabled, GridZoomMode.Disabled.ToNative());
            Assert.Equal(NGrid.GridZoomMode.Enabled, GridZoomMode.Enabled.ToNative());
            // an absolute Android length comes back as an absolute Forms length
            var length = new NGrid.GridLength(40, NGrid.GridUnitType.Absolute).FromNative();
            Assert.True(length.IsAbsolute);
            Assert.Equal(40, length.Value);
        }
    }
}
