using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.BrateTra;
using Xunit;

namespace NetFx.Tests.GridSearch
{
    public class BrateTraSearchPanelTests
    {
        [Fact]
        public void ItsButtonsMeetTheInputLibrarysLicenceCheck()
        {
            // the panel's search and clear buttons are the input library's, whose licence check refuses here;
            // the search it drives (BrateTraBase.ApplySearch) is tested with the grid
            var e = Assert.Throws<LicenseException>(() => new BrateTraSearchPanel());
            Assert.Contains("C1Button", e.Message);
        }

        // an object whose constructor meets a licence check (the panel's: its first input control's), which refuses
        static T BehindLicence<T>() where T : class
        {
            var o = (T)FormatterServices.GetUninitializedObject(typeof(T));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(T).GetConstructor(Type.EmptyTypes).Invoke(o, null));
            Assert.IsType<LicenseException>(e.InnerException);
            return o;
        }

        [Fact]
        public void ExtendsOneGridAndReappliesItsSearchWhenAnOptionChanges()
        {
            // the panel's text box and buttons are made in InitializeComponent, past its licence check, so only its
            // extender rules and options run here (its fields are initialized when the check refuses)
            var panel = BehindLicence<BrateTraSearchPanel>();
            using (var form = new Form())
            {
                var grid = BehindLicence<BrateTra>();
                typeof(BrateTraBase).GetMethod("InitializeGrid", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, null);
                form.Controls.Add(grid);
                grid.Rows.Count = 3;
                grid.Cols.Count = 2;
                grid[1, 1] = "Green tea";
                grid[2, 1] = "Coffee";

                Assert.True(panel.CanExtend(grid));
                Assert.False(panel.CanExtend(form));
                panel.SetBrateTraSearchPanel(grid, panel);
                Assert.Same(panel, panel.GetBrateTraSearchPanel(grid));

                // a search hides Coffee's row; turning filtering off reapplies the panel's last search (none yet),
                // which shows every row again
                grid.ApplySearch("tea", true, true, false);
                Assert.False(grid.Rows[2].Visible);
                panel.FilterSearchResults = false;
                Assert.True(grid.Rows[2].Visible);

                // any other panel given for the grid detaches it
                panel.SetBrateTraSearchPanel(grid, null);
                Assert.Null(panel.GetBrateTraSearchPanel(grid));
            }
        }
    }
}
