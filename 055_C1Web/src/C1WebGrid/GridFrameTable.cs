/*
 * Outer frame table for the grid, with no cell padding or spacing, full width and relative
 * positioning.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.C1WebGrid
{
    internal class GridFrameTable : Table
    {
        private C1WebGrid _owner = null;

        public GridFrameTable(C1WebGrid owner)
        {
            _owner = owner;
            this.CellPadding = 0;
            this.CellSpacing = 0;
            this.Width = new Unit("100%");
            this.Style.Add("position", "relative");
        }
    }
}
