/*
 * Lays out one HTML table cell ("td") inside the GridPanel of its enclosing table. After the
 * inherited tag parsing reads content and styles, the cell copies its rowspan and colspan
 * attributes onto its grid cell. It also copies its width and height onto the grid column and row
 * it sits in.
 */
using System;

namespace C1.Framework.Html
{
	internal class HtmlCell : HtmlDiv
	{
		//------------------------------------------------------
		static private string[]			_inlineAtts = 
										{
											"align",
											"dir",
											"bgcolor",
											"border",
											"bordercolor",
											"width",
											"height"
										};

		//------------------------------------------------------
		#region ** overrides

		public override string Tag
		{
			get { return "td"; }
		}

		/// <summary>
		/// A "tr" or "td" must never nest inside a cell: returning false makes HtmlDiv.Parse stop
		/// at that tag without reading it, so the table's row/cell loop handles the next row or
		/// cell.
		/// </summary>
		public override bool CanNestDiv(string nestedDivTag)
		{
			return nestedDivTag != "tr" && nestedDivTag != "td";
		}

		protected override string[] InlineAttributes
		{
			get { return _inlineAtts; }
		}

		protected override void ParseOpenTag(HtmlParser parser)
		{
			// read in contents, styles
			base.ParseOpenTag(parser);

			// get the grid panel that contains this cell
			GridPanel panel = (GridPanel)GetParentOfType(typeof(GridPanel));
			// HtmlTable.Parse assigns the cell to the grid before calling Parse, so the GridPanel
			// and GridRow ancestors can already be found here; the column is the cell's position
			// among the row's children.
			GridRow row = (GridRow)GetParentOfType(typeof(GridRow));
			int rowIdx = row.Index;
			int colIdx = row.Children.IndexOf(this);

			// apply row/col spans
			int span = 0;
			System.Collections.Hashtable atts = parser.Attributes;
			string rowSpan = atts["rowspan"] as string;
			// Missing or non-numeric spans are ignored, e.g. rowspan="2" sets RowSpan to 2 while
			// rowspan="x" leaves it unchanged.
			if (rowSpan != null && Int32.TryParse(rowSpan, out span))
			{
				panel[rowIdx, colIdx].RowSpan = span;
			}
			string colSpan = atts["colspan"] as string;
			if (colSpan != null && Int32.TryParse(colSpan, out span))
			{
				panel[rowIdx, colIdx].ColSpan = span;
			}

			// apply the cell's width/height to its column and row
			if (Style != null)
			{
				// Values above -1, including 0, are applied; since every cell writes its column
				// and row, the last cell parsed with a size wins.
				if (Style.Width > -1) panel.Columns[colIdx].Width = Style.Width;
				if (Style.Height > -1) panel.Rows[rowIdx].Height = Style.Height;
			}
		}

		#endregion
	}
}
