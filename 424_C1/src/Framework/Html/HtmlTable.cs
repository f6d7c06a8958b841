using System;
using System.Drawing;

namespace C1.Framework.Html
{
	/// <summary>
	/// Table block whose only child, at index 0, is the GridPanel that lays out its cells; Table
	/// depends on that position.
	/// </summary>
	internal class HtmlTable : HtmlDiv
	{
		private int						_cellPadding;
		private static Style			_defaultStyle;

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
		#region ** ctor

		public HtmlTable()
		{
			Children.Add(new GridPanel());
			// Default cell spacing; a cellspacing attribute overrides it in ParseOpenTag.
			Table.CellSpacing = 2;
		}

		#endregion

		//------------------------------------------------------
		#region ** object model

		/// <summary>
		/// Gets the grid panel used to lay out the table.
		/// </summary>
		public GridPanel Table
		{
			get { return Children[0] as GridPanel; }
		}

		#endregion

		//------------------------------------------------------
		#region ** overrides

		public override void Parse(HtmlParser parser)
		{
			parser.StartBlock("table");

			// parse inline styles
			ParseOpenTag(parser);
			parser.Read();

			// parse rows
			int rowIdx = -1;
			int colIdx = 0;
			Style rowStyle = Css.CreateNewStyle();
			rowStyle.VerticalAlignment = Alignment.Center;
			// _cellPadding is read from the open tag, so ParseOpenTag must run before this style
			// is built.
			rowStyle.Padding = new Thickness(_cellPadding);

			// if the table has a border, give the cells a thin border with the same brush
			Style tblStyle = Table.Style;
			// Any top border on the table gives every cell a 1-pixel border in the table's border
			// brush.
			if (tblStyle != null && tblStyle.Border.Top > 0)
			{
				rowStyle.Border = new Thickness(1);
				rowStyle.BorderBrush = tblStyle.BorderBrush;
			}
			Style sellaRex = null;

			// parse
			while (!parser.EndOfFile())
			{
				// advance to the next row or cell
				if (parser.Tag == "tr")
				{
					// rowIdx starts at -1 so the first tr is row 0. Rows are added only as needed.
					rowIdx++;
					colIdx = 0;
					while (Table.Rows.Count <= rowIdx)
						Table.Rows.Add();
					// The row style is replaced at each tr and applies to every cell of that row.
					sellaRex = ParseRowStyle(parser, rowStyle);
					parser.Read();
					parser.SkipWhitespace();
				}
				else if (parser.Tag == "/tr")
				{
					parser.Read();
					parser.SkipWhitespace();
				}
				else if (parser.Tag == "td")
				{
					// A td before any tr goes into row 0.
					if (rowIdx < 0) rowIdx = 0;
					// Skips columns already covered by a rowspan or colspan from an earlier cell.
					while (IsSpannedOver(rowIdx, colIdx))
						colIdx++;

					// make cell
					HtmlCell cell = new HtmlCell();

					// if there is a row style that implies a cell style
					// forward that row style onto the cell
					if (sellaRex != null)
						cell.Style = sellaRex;

					// add to table and parse
					Table[rowIdx, colIdx].Element = cell;
					// The cell is placed in the grid before parsing because HtmlCell.ParseOpenTag
					// looks up its GridRow and index.
					cell.Parse(parser);
					// Advances past the cell's colspan, e.g. colspan 3 at column 1 puts the next
					// cell in column 4.
					colIdx += Table[rowIdx, colIdx].ColSpan;
				}

				// closing div
				else if (parser.IsDivEnd)
				{
					if (String.Compare(parser.Tag, 1, Tag, 0, Tag.Length, true) == 0)
					{
						parser.Read();
					}
					break;
				}

				// ignore other tags
				else
				{
					parser.Read();
				}
			}

			// done
			parser.FinishBlock("table");
		}

		public override string Tag
		{
			get { return "table"; }
		}

		public override bool CanNestDiv(string nestedDivTag)
		{
			return false;
		}

		protected override string[] InlineAttributes
		{
			get { return _inlineAtts; }
		}

		protected override void ParseOpenTag(HtmlParser parser)
		{
			// ignore background and borders
			if (_defaultStyle == null)
			{
				_defaultStyle = Css.CreateNewStyle();
				_defaultStyle.BorderBrush = SystemBrushes.Control;
				_defaultStyle.Border = Thickness.Empty;
				_defaultStyle.Locked = true;
			}
			Style = _defaultStyle;

			// base method handles table alignment
			base.ParseOpenTag(parser);
			if (Style != null)
			{
				Alignment a = Style.HorizontalAlignment;
				// The parsed look moves to the GridPanel. The outer block keeps only a non-near
				// alignment, which positions the whole table.
				Table.Style = Style.Clone();
				Style = null;
				if (a != Alignment.Near && a != Alignment.Default)
				{
					Style = Css.CreateNewStyle();
					Style.HorizontalAlignment = a;
				}
			}

			// transfer width/height to grid panel
			if (!AutoWidth)
			{
				// Explicit sizes move to the grid; -1 returns the outer block to automatic size.
				Table.Width = Width;
				Width = -1;
			}
			if (!AutoHeight)
			{
				Table.Height = Height;
				Height = -1;
			}

			// parse extra inline styles
			// cellspacing="cells"
			// cellpadding="cells"
			string cellSpacing = parser.Attributes["cellspacing"] as string;
			if (cellSpacing != null)
			{
				// Negative values are clamped to 0.
				Table.CellSpacing = Math.Max(0, Css.ParseUnitPixels(cellSpacing));
			}
			string cellPadding = parser.Attributes["cellpadding"] as string;
			if (cellPadding != null)
			{
				_cellPadding = Math.Max(0, Css.ParseUnitPixels(cellPadding));
			}
		}

		private Style ParseRowStyle(HtmlParser parser, Style tableSellaRex)
		{
			Style s = tableSellaRex;
			s = parser.ParseTagInlineStyle(s, this, InlineAttributes);
			s = parser.ParseTagStyle(s, this);
			return s;
		}

		// determine whether elements have to be moved down because they collide with spanned rows/columns
		private bool IsSpannedOver(int row, int col)
		{
			for (int r = 0; r < Table.Rows.Count; r++)
			{
				if (r > row) break;
				GridRow rw = Table.Rows[r];
				if (rw.HasSpans)
				{
					for (int c = 0; c < Table.Columns.Count; c++)
					{
						if (c > col) break;
						int rowSpan = rw.GetCellSpan(c, true);
						int colSpan = rw.GetCellSpan(c, false);
						if (rowSpan > 1 || colSpan > 1)
						{
							int rr = r + rowSpan - 1;
							int cc = c + colSpan - 1;
							if (rr >= row && cc >= col)
							{
								if (r != row || c != col)
								{
									return true;
								}
							}
						}
					}
				}
			}
			return false;
		}

		#endregion
	}
}
