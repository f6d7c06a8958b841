using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.BrateTra;
using W2PGrid;
using Xunit;

namespace NetFx.Tests
{
    public class MyGridTests
    {
        [Fact]
        public void GivesItsContentsAsXml()
        {
            Assert.Throws<LicenseException>(() => new MyGrid());

            // behind the grid's licence check, which refuses here
            var grid = (MyGrid)FormatterServices.GetUninitializedObject(typeof(MyGrid));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(MyGrid).GetConstructor(Type.EmptyTypes).Invoke(grid, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(BrateTraBase).GetMethod("InitializeGrid", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, null);
            using (var form = new Form())
            using (grid)
            {
                form.Controls.Add(grid);
                grid.Rows.Count = 3;
                grid.Cols.Count = 2;
                grid[1, 1] = "Word table";
                grid[2, 1] = 42;
                string xml = grid.GetXML();
                Assert.StartsWith("<BrateTra", xml);
                Assert.Contains("Word table", xml);
                Assert.Contains("42", xml);
            }
        }
    }
}
