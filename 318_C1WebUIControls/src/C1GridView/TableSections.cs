/*
 * Defines the tables the grid renders. A base table strips temporary header cells and never
 * renders without rows. On top of it sit a pager table, a group-area table, the data table that
 * emits a colgroup from the grid's leaf columns, and a split table. The split table is a 2x2
 * layout whose four cells each hold a clipping div with a sub-table, named grid00 to grid11. Its
 * top row is hidden when the grid has no fixed rows.
 */
namespace C1.Web.UI.Controls.C1GridView
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.ComponentModel;
    using System.Collections.Generic;

	[ToolboxItem(false)]
	internal class XhtmlTable : System.Web.UI.WebControls.Table
    {
		/// <summary>
		/// Skips a pager row at index 0 and processes header rows until the first other row type
		/// ends the scan. k steps back after each removal because the following cells shift down
		/// one index.
		/// </summary>
		internal static void RemoveTemporaryCellsFromHeader(Table table)
		{
			for (int count = table.Rows.Count, ii = 0; ii < count; ii++)
			{
				C1GridViewRow row = (C1GridViewRow)table.Rows[ii];
				if (ii == 0 && row.RowType == C1GridViewRowType.Pager) continue;
				if (row.RowType != C1GridViewRowType.Header) return;
				for (int k=0; k<row.Cells.Count; k++)
				{
					if (row.Cells[k] is TemporaryCell) 
					{
						row.Cells.Remove(row.Cells[k]);
						k--; //bug #2904
					}
				}
			}

		}

		/// <summary>
		/// A hidden row counts as empty, as does a visible row whose cells are all hidden or that
		/// has no cells.
		/// </summary>
		private bool IsRowEmpty(TableRow row)
		{
			bool empty = true;
			if (row.Visible)
			{
				for (int ii = 0; ii < row.Cells.Count && empty; ii++)
				{
					empty = row.Cells[ii].Visible == false;
				}
			}
			return empty;
		}

		/// <summary>
		/// Adds a hidden placeholder row with one non-breaking-space cell in the given section.
		/// </summary>
		private void AddEmptyRow(TableRowSection section)
		{
			TableRow tr = new TableRow();
			tr.Cells.Add(new TableCell());
			tr.Cells[0].Text = "&nbsp;";
			tr.Style.Add("display", "none");
			tr.TableSection = section;
			this.Rows.Add(tr);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			// A table with no rows still renders one hidden body row, so its body is never empty.
			if (this.Rows.Count == 0)
			{
				AddEmptyRow(TableRowSection.TableBody);
			}
			base.RenderContents(writer);
		}

    }

	[ToolboxItem(false)]
	internal class C1PagerTable : XhtmlTable
	{
		private C1GridView _owner;

		public C1PagerTable(C1GridView owner)
		{
			_owner = owner;

			this.Attributes.Add("cellspacing", "0");
			this.Attributes.Add("cellpadding", "0");

			this.Width = new Unit("100%");

			//need to set style position to relative as in IE7 it is balued as static for some reason
			this.Style.Add(HtmlTextWriterStyle.Position, "relative");

		}

	}

	[ToolboxItem(false)]
	internal class C1GroupTable : Table
	{
		private C1GridView _owner;
		internal C1GroupTable(C1GridView owner)
		{
			this._owner = owner;
			this.ID = "groupcontainer";
			this.Attributes.Add("cellspacing", "0");
			this.Attributes.Add("cellpadding", "0");
		}



		protected override void AddAttributesToRender(System.Web.UI.HtmlTextWriter writer)
		{
			// Prepends C1Content to the current CssClass just before the base class writes
			// attributes.
			this.CssClass = string.Join(" ", "C1Content", this.CssClass);
			base.AddAttributesToRender(writer);
		}
	}

	[ToolboxItem(false)]
	internal class C1Table : XhtmlTable
	{
		private C1GridView _owner;
		internal C1Table(C1GridView owner)
		{
			_owner = owner;
		}

		protected override void AddAttributesToRender(System.Web.UI.HtmlTextWriter writer)
		{
			this.CssClass = string.Join(" ", "C1Content", this.CssClass);
			base.AddAttributesToRender(writer);

			// Added after the base attributes, giving an id of the form ClientID_datatable.
			writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_datatable", _owner.ClientID));
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			string headerWidth = string.Format("background-image:none");
			writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);

			// Writes one col per leaf column whose ParentVisibility is true, in leaf order, so
			// columns line up with the rendered cells. An empty width emits no width attribute,
			// but the background-image style is always set.
			for (int ii = 0; ii < _owner._leaves.Count; ii++)
			{
				C1BaseField field = _owner._leaves[ii];
                if (field.ParentVisibility)
				{
					Unit width = field.Width;
					if (!width.IsEmpty)
						writer.AddAttribute("width", field.Width.ToString());
					writer.AddAttribute(HtmlTextWriterAttribute.Style, headerWidth);
					writer.RenderBeginTag(HtmlTextWriterTag.Col);
					writer.RenderEndTag();
				}
			}

			writer.RenderEndTag();
			writer.WriteLine();

			base.RenderContents(writer);
		}

	}

    [ToolboxItem(false)]
    internal class C1SplitTable : XhtmlTable
    {
        private C1GridView _owner;
        private int _vSplitPos = 0;

        internal C1SplitTable(C1GridView owner)
        {
            _owner = owner;
            _vSplitPos = owner.VSplitPos;

            this.ID = "maintable";
            this.Enabled = owner.Enabled;
            this.Style.Add("POSITION", "relative");
            this.Style.Add("LEFT", "0px");
            this.Style.Add("TOP", "0px");
            this.Style.Add("TABLE-LAYOUT", "fixed");
            this.Attributes.Add("cellspacing", "0");
            this.Attributes.Add("cellpadding", "0");

            this.BorderWidth = Unit.Empty; 
            this.GridLines = GridLines.None;
            this.BorderStyle = BorderStyle.NotSet;
            Split();
        }

        private void Split()
        {
            TableRow tr = null;
            tr = new TableRow();
            tr.Cells.Add(new TableCell());
            tr.Cells.Add(new TableCell());
            // Row 0 is hidden with display:none when the grid reports no fixed rows, while row 1
            // is always shown.
            if (!_owner.HasFixedRows()) 
                tr.Style.Add("display", "none");
            Rows.Add(tr);
       
            //bug #5738: VS hidden when datagrid only fixs 1 row
            tr = new TableRow();
            tr.Cells.Add(new TableCell());
            tr.Cells.Add(new TableCell());
              
            Rows.Add(tr);
           
            // add contents

            tr.Style.Add(HtmlTextWriterStyle.VerticalAlign, "top");
            int fixedColIndex = _owner.FixedColIndex;
            int splitPos = _owner.VSplitPos;
            bool hasGrouping = _owner.IsGroupingMode;

            // Each quadrant is a div named gridXYdiv around sub-table gridXY. The first flag is
            // true for row 0 and the second for column 0. All four receive the same fixed column
            // index, split position and grouping flag.
            C1Div div = new C1Div("grid00div");
            C1SubTable subTable = new C1SubTable(_owner, "grid00", true, true, fixedColIndex, splitPos, hasGrouping);
            div.Controls.Add(subTable);
            Rows[0].Cells[0].Controls.Add(div);

            div = new C1Div("grid01div");
            subTable = new C1SubTable(_owner, "grid01", true, false, fixedColIndex, splitPos, hasGrouping);
            div.Controls.Add(subTable);
            Rows[0].Cells[1].Controls.Add(div);

            div = new C1Div("grid10div");
            subTable = new C1SubTable(_owner, "grid10", false, true, fixedColIndex, splitPos, hasGrouping);
            div.Controls.Add(subTable);
            Rows[1].Cells[0].Controls.Add(div);

            div = new C1Div("grid11div");
            subTable = new C1SubTable(_owner, "grid11", false, false, fixedColIndex, splitPos, hasGrouping);
            div.Controls.Add(subTable);
            Rows[1].Cells[1].Controls.Add(div);
 
        }

        protected override void AddAttributesToRender(System.Web.UI.HtmlTextWriter writer)
        {
            this.CssClass = "C1Content C1DataTable";
            // Replaces CssClass outright rather than prepending. The table starts out both
            // display:none and visibility:hidden.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");	
            writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            //bug #5164: The td width of fixed cell column is incorrect while rendering Initialas. 
            //Add tbColg for splitTable to fix.
            writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);
            writer.AddAttribute("width", Unit.Pixel(0).ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Col);
            writer.RenderEndTag();
            writer.WriteLine();
            
            writer.AddAttribute("width", Unit.Pixel(0).ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Col);
            writer.RenderEndTag();

            writer.RenderEndTag();
            writer.WriteLine();

            base.RenderContents(writer);
        }

    }

}
