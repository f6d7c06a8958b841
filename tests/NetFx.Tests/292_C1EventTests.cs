using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using Xunit;
using static NetFx.Tests.C1TrueDBGridJobTests;

namespace NetFx.Tests
{
    // The grid's public events, raised by its overrides of the frame's On... methods (behind the licence check, as
    // the grid's other tests make it).
    public class C1TrueDBGridEventTests
    {
        [Fact]
        public void ABandsExpandAndCollapseEventsNameItsLevelAndCancelKeepsItClosed()
        {
            using (var form = new Form())
            {
                var grid = ThreeLevels(form);
                Split split = grid.Splits[0];
                var seen = new List<string>();
                bool cancel = true;
                grid.Expand += (s, e) => { Assert.Same(grid, s); seen.Add("Expand " + e.Band); e.Cancel = cancel; };
                grid.Collapse += (s, e) => seen.Add("Collapse " + e.Band);
                // cancelled: Bob's band stays closed
                PressExpander(grid, 1);
                Assert.Equal(3, split.Rows.Count);
                cancel = false;
                PressExpander(grid, 1);
                Assert.Equal(6, split.Rows.Count);
                // the ink row of Bob's band opens its lines: the next level
                Rectangle ink = split.GetCellBounds(3, 0);
                Call(grid, "doMouseDown", new MouseEventArgs(MouseButtons.Left, 1, ink.X + 8, ink.Y + ink.Height / 2, 0));
                Assert.Equal(9, split.Rows.Count);
                PressExpander(grid, 1);
                Assert.Equal(3, split.Rows.Count);
                Assert.Equal(new[] { "Expand 0", "Expand 0", "Expand 1", "Collapse 0" }, seen);
            }
        }

        [Fact]
        public void BeforeRowColChangeCancelledKeepsTheCurrentRow()
        {
            using (var form = new Form())
            {
                var grid = Bound(form);
                int asked = 0;
                bool cancel = true;
                grid.BeforeRowColChange += (s, e) => { asked++; e.Cancel = cancel; };
                grid.Row = 2;
                Assert.Equal(0, grid.Row);
                cancel = false;
                grid.Row = 2;
                Assert.Equal(2, grid.Row);
                Assert.Equal(2, asked);
            }
        }

        [Fact]
        public void TheFilterBarsTextRaisesFilterChangeAfterTheRowsAreFiltered()
        {
            using (var form = new Form())
            {
                var grid = Bound(form);
                var shown = new List<int>();
                grid.FilterChange += (s, e) => shown.Add((int)Call(grid, "getMaxViewRows"));
                grid.Columns[1].FilterText = "b";
                grid.Columns[1].FilterText = "";
                Assert.Equal(new[] { 1, 3 }, shown);
            }
        }
    }
}
