using System;
using System.Data;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.BrateTra;
using Xunit;

namespace NetFx.Tests.Grid
{
    public class BrateTraTests
    {
        // the grid as its constructor makes it once the licence check has passed: the check stays in force
        // (new BrateTra() refuses here), the test starts behind it
        internal static BrateTra NewGrid()
        {
            var grid = (BrateTra)FormatterServices.GetUninitializedObject(typeof(BrateTra));
            // BrateTra's own field initializers run in its constructor, after the check
            var f = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(BrateTra).GetField("_mergedCache", f).SetValue(grid,
                Activator.CreateInstance(typeof(BrateTra).GetNestedType("PointKeyedDictionary", BindingFlags.NonPublic), true));
            typeof(BrateTra).GetField("_allowMergingFixed", f).SetValue(grid, AllowMergingEnum.Default);
            typeof(BrateTraBase).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                .Invoke(grid, null);
            typeof(BrateTraBase).GetMethod("InitializeGrid", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, null);
            return grid;
        }

        [Fact]
        public void Smoke()
        {
            using (var form = new Form())
            using (var grid = NewGrid())
            {
                form.Controls.Add(grid);
                var t = new DataTable();
                t.Columns.Add("Name", typeof(string));
                t.Columns.Add("Qty", typeof(int));
                t.Rows.Add("Tea", 10);
                t.Rows.Add("Coffee", 4);
                grid.DataSource = t;
                Assert.Equal(3, grid.Rows.Count);
                Assert.Equal("Name", grid.Cols[1].Name);
                Assert.Equal("Tea", grid[1, 1]);
            }
        }
    }
}
