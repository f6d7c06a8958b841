/*
 * Lays out a grid with fixed parts as a two-by-two table of panels, each holding a FixedPartTable
 * named grid00, grid01, grid10 or grid11 after its row and cell. The constructor checks that the
 * owner already holds its main ColumnHeaderTable, captures the owner's last fixed visible index,
 * and builds the panels at once. On render the outer table takes the grid's client ID and the
 * splitting, fixed-column, grouping, sizing and postback attributes, and writes two zero-width
 * cols ahead of the rows.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.C1WebGrid
{
    internal class SplitGridTable : Table
    {
        private C1WebGrid _owner = null;
        private ColumnHeaderTable _innerGrid = null;
        private int scrollFixedCount = 0;

        internal SplitGridTable(C1WebGrid owner)
        {
            // Requires an owner that already has child controls, and GetMainTable must return a
            // ColumnHeaderTable; otherwise an ArgumentException is thrown before any state is set.
            if (owner == null || owner.Controls.Count <= 0)
                throw new ArgumentException();
            _innerGrid = owner.GetMainTable() as ColumnHeaderTable;
            if (_innerGrid == null)
                throw new ArgumentException();

            _owner = owner;
            // Captured once at construction; a negative value means no fixed visible column and is
            // used in RenderContents to hide the first col.
            scrollFixedCount = owner.LastFixedVisibleIndex;

            Attributes["C1id"] = _owner.ClientID;
            Attributes["uniqueID"] = _owner.UniqueID;

            this.Style.Add("POSITION", "relative");
            this.Style.Add("LEFT", "0px");
            this.Style.Add("TOP", "0px");
            this.Style.Add("TABLE-LAYOUT", "fixed");

            this.CellPadding = 0;
            this.CellSpacing = 0;
            this.GridLines = GridLines.None;
            this.BorderWidth = Unit.Empty;
            this.BorderStyle = BorderStyle.NotSet;

            BuildPanels();
        }

        /// <summary>
        /// Builds two rows of two cells and puts one Panel with overflow hidden and 100% width and
        /// height into each cell, each Panel wrapping one FixedPartTable. The rows must be added to
        /// Rows before the cells are filled, because the panels are reached through this.Rows[0]
        /// and this.Rows[1].
        /// </summary>
        internal void BuildPanels()
        {
            TableRow row;
            Panel div;
            FixedPartTable grid00, grid01, grid10, grid11;

            row = new TableRow();
            row.Cells.Add(new TableCell());
            row.Cells.Add(new TableCell());
            // Without fixed rows the first row, which holds grid00 and grid01, is still built but
            // hidden with display none.
            if (!_owner.HasFixedRows())
            {
                row.Style.Add("display", "none");
            }
            this.Rows.Add(row);

            row = new TableRow();
            row.Cells.Add(new TableCell());
            row.Cells.Add(new TableCell());
            this.Rows.Add(row);
            // Top alignment keeps the grid10 and grid11 parts flush with the top of the second
            // row.
            row.Attributes.Add("valign", "top");

            div = new Panel();
            div.ID = "grid00div";
            div.Style.Add(HtmlTextWriterStyle.Overflow, "hidden");
            div.Width = Unit.Percentage(100.00);
            div.Height = Unit.Percentage(100.00);
            grid00 = new FixedPartTable(_owner, true, true);
            grid00.ID = "grid00";
            grid00.Attributes.Add("onclick", "c1g_onclick(this, event)");
            // Each part's focus handler gets the grid's client ID and the part's own ID as quoted
            // strings, for example c1g_onfocus("Grid1","grid00") when the client ID is Grid1.
            grid00.Attributes.Add("onfocusin", "c1g_onfocus(" + '"' + _owner.ClientID + '"' + "," + '"' + "grid00" + '"' + ")");
            div.Controls.Add(grid00);
            this.Rows[0].Cells[0].Controls.Add(div);

            div = new Panel();
            div.ID = "grid01div";
            div.Style.Add(HtmlTextWriterStyle.Overflow, "hidden");
            div.Width = Unit.Percentage(100.00);
            div.Height = Unit.Percentage(100.00);
            grid01 = new FixedPartTable(_owner, true, false);
            grid01.ID = "grid01";
            grid01.Attributes.Add("onclick", "c1g_onclick(this, event)");
            grid01.Attributes.Add("onfocusin", "c1g_onfocus(" + '"' + _owner.ClientID + '"' + "," + '"' + "grid01" + '"' + ")");
            div.Controls.Add(grid01);
            this.Rows[0].Cells[1].Controls.Add(div);

            div = new Panel();
            div.ID = "grid10div";
            div.Style.Add(HtmlTextWriterStyle.Overflow, "hidden");
            div.Width = Unit.Percentage(100.00);
            div.Height = Unit.Percentage(100.00);
            grid10 = new FixedPartTable(_owner, false, true);
            grid10.ID = "grid10";
            grid10.Attributes.Add("onclick", "c1g_onclick(this, event)");
            grid10.Attributes.Add("onfocusin", "c1g_onfocus(" + '"' + _owner.ClientID + '"' + "," + '"' + "grid10" + '"' + ")");
            div.Controls.Add(grid10);
            this.Rows[1].Cells[0].Controls.Add(div);

            div = new Panel();
            div.ID = "grid11div";
            div.Style.Add(HtmlTextWriterStyle.Overflow, "hidden");
            div.Width = Unit.Percentage(100.00);
            div.Height = Unit.Percentage(100.00);
            grid11 = new FixedPartTable(_owner, false, false);
            grid11.ID = "grid11";
            grid11.Attributes.Add("onclick", "c1g_onclick(this, event)");
            grid11.Attributes.Add("onfocusin", "c1g_onfocus(" + '"' + _owner.ClientID + '"' + "," + '"' + "grid11" + '"' + ")");
            div.Controls.Add(grid11);
            this.Rows[1].Cells[1].Controls.Add(div);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender (writer);

            // Renders with the grid's client ID as id, the same id the main ColumnHeaderTable uses
            // when it renders, plus flags that mark the table as split.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, _owner.ClientID);
            writer.AddAttribute("Spliting", "true");
            writer.AddAttribute("FixedColIndex", _owner.LastFixedVisibleIndex.ToString());
            writer.AddAttribute("KeepSize", "true");

            if (_owner.IsGroupingActive())
            {
                writer.AddAttribute("GroupCount", _owner.GroupedColumns.Count.ToString());
            }
            else
            {
                writer.AddAttribute("GroupCount", "-1");
                writer.AddAttribute("SelectedIndex", _owner.SelectedIndex.ToString());
            }

            if (_owner.ShowHeader && _owner.Columns.Count > 0)
            {
                if (_owner.AllowColSizing)
                {
                    writer.AddAttribute("AllowColSizing", "true");
                    writer.AddStyleAttribute("table-layout", "fixed");
                }
                if (_owner.AllowColMoving)
                {
                    writer.AddAttribute("AllowColMoving", "true");
                }
            }

            // AutoStretch is written only when the grid has fixed columns and auto size is
            // allowed.
            if (_owner.HasFixedColumns() && _owner.AllowAutoSize)
            {
                writer.AddAttribute("AutoStretch", "1");
            }

            writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:" + this.Page.GetPostBackEventReference(_owner));
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // Two cols of zero pixel width, one per cell of each row, so the widths come from the
            // panel contents.
            writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);
            writer.AddAttribute("WIDTH", Unit.Pixel(0).ToString());
            // With no fixed visible column, and only for Internet Explorer, the first col is also
            // hidden with display none.
            if (scrollFixedCount < 0 && _owner.IsInternetExplorer())
            {
                writer.AddStyleAttribute("display", "none");
            }
            writer.RenderBeginTag("col");
            writer.RenderEndTag();
            writer.WriteLine();

            writer.AddAttribute("WIDTH", Unit.Pixel(0).ToString());
            writer.RenderBeginTag("col");
            writer.RenderEndTag();

            writer.RenderEndTag();
            writer.WriteLine();

            base.RenderContents(writer);
        }
    }
}
