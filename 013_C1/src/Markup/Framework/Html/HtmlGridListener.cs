/*
 * Builds a TableModel from HTML table markup. TableElement.Render walks tr and td tokens from an
 * HtmlReader, keeping a row and column cursor, and stores each td as a CellElement in the model.
 * The table's own attributes are parsed first and moved into the model, while cellpadding and the
 * table border shape a cell style built at the start of Render. Each CellElement finds its
 * TableModel and RowModel and writes rowspan, colspan and alignment back into them.
 */
using System;
using System.Collections;
using System.Drawing;
using C1.Framework;

namespace Markup.Framework.Html {
	internal class TableElement : HtmlContext {
		/// <summary>
		/// Cellpadding in pixels, never below 0. It stays 0 until a cellpadding attribute is read
		/// and is used as the padding of the cell style built in Render.
		/// </summary>
		private int _iCellM;
		private static HtmlAttributes _textStyle;

		public TableElement() {
			_grid.Add(new TableModel());
			// A cellspacing attribute later overrides this through the same setter, so 2 applies
			// when that attribute is absent.
			Model.SetUnderLine(2);
		}

		public TableModel Model {
			get {
				return _grid.GetItem(0) as TableModel;
			}
		}

		public override void Render(HtmlReader htmlReader) {
			htmlReader.OnOpeningTag(TagName);

			// Process element's attributes.
			ParseAttributes(htmlReader);

			htmlReader.SkipHeadElements();
			
			int iRow = -1;
			int iCol = 0;
			// Base style for cells: table-cell display, cellpadding as padding, and a 1-pixel
			// border in the table's brush only when the table's default style has a border wider
			// than 0. It relies on ParseAttributes having already run.
			HtmlAttributes table = StyleParser.CreateDefaultStyle();
			table.SetInnerDisplay(DisplayMode.TableCell);
			table.SetPadding(new TextSize(_iCellM));
			HtmlAttributes tableStyle = Model.GetDefStyle();
			if (tableStyle != null) {
				if (tableStyle.GetBorder().MaxWidth() > 0) {
					table.SetBorder(new TextSize(1));
					table.SetBorderBrush(tableStyle.GetBorderBrush());
				}
			}
			HtmlAttributes row = null;
			HtmlContext elem;

			while (htmlReader.HasMoreTokens()) {

				if (htmlReader.TagName == "tr") {
					iRow++;
					iCol = 0;
					// Adds rows until iRow is a valid index. For example, with 2 rows and iRow 2,
					// one row is added.
					while (Model.Rows.Count <= iRow) {
						Model.Rows.Add();
					}

					// The row's attributes are layered over the cell base style, and the result
					// becomes the text style of each following td.
					row = this.Tr(htmlReader, table);

					htmlReader.SkipHeadElements();
					htmlReader.SkipComment();
					continue;

				} else if (htmlReader.TagName == "/tr") {
					htmlReader.SkipHeadElements();
					htmlReader.SkipComment();
					continue;

				} else if (htmlReader.TagName == "td") {
					if (iRow < 0)
						iRow = 0;

					// The column cursor moves past positions that spans from earlier cells already
					// cover.
					while (CellExts(iRow, iCol)) {
						// Skip extended cell.
						iCol++;
					}

					elem = new CellElement();
					if (row != null) {
						elem.SetTextStyle(row);
					}
					
					Model.GetItem(iRow, iCol).Content = elem;
					elem.Render(htmlReader);
					// ColSpan is read after the cell renders. A cell at column 1 with ColSpan 2
					// moves the next cell to column 3.
					iCol += Model.GetItem(iRow, iCol).ColSpan;
					continue;
				} else if (htmlReader.IsClosingBlockTag()) {
					// Compares the tag after its leading '/' with "table", ignoring case. Any
					// other closing block tag ends the loop without being consumed.
					if (0 != string.Compare(
						htmlReader.TagName, 1, 
						TagName, 0, TagName.Length, true)) {
						break;
					}
					htmlReader.SkipHeadElements();
					break;
				} else {
					htmlReader.SkipHeadElements();
					continue;
				}
			}
			
			htmlReader.OnClosingTag(TagName);
		}

		public override string TagName {
			get {
				return "table";
			}
		}
		
		public override bool CanContain(string tag) {
			return false;
		}

		protected override string[] AllowedAttributes {
			get { return _sTableAttrs; }
		}


		protected override void ParseAttributes(HtmlReader htmlReader) {
			if (null == _textStyle) {
				_textStyle = StyleParser.CreateDefaultStyle();
				_textStyle.SetBorderBrush(SystemBrushes.Control);
				_textStyle.SetBorder(TextSize.Auto());
				_textStyle.UseRequiredWidth = true;
			}
			
			// The shared default style is set first, so the attributes parsed by the base class
			// extend it.
			this.SetTextStyle(_textStyle);
			base.ParseAttributes(htmlReader);
			DisplayMode display;
			HtmlAttributes textStyle = GetTextStyle();
			// store TextStyle extended by HTML Attributes.
			if (null != textStyle) {
				display = textStyle.GetDisplay();
				// The model keeps the parsed style as its default. The element keeps only a fresh
				// style with its display mode, or no style at all when that mode is Inline or
				// None.
				Model.SetDefStyle(textStyle.Convert());
				base.SetTextStyle(null);
				if (display != DisplayMode.Inline && display != DisplayMode.None) {
					this.SetTextStyle(StyleParser.CreateDefaultStyle());
					GetTextStyle().SetDisplay(display);
				}
			}

			// store other attributes in the table model.
			if (!IsNotAlign) {
				Model.SetHorzAlignment(HorzAlign);
				SetHorzAlignment(-1);
			}
			if (!IsNotVertAlign) {
				Model.SetVertAlignment(VertAlign);
				SetVertAlignment(-1);
			}

			string s = htmlReader.Attributes["cellspacing"] as string;
			if (null != s) {
				// Values parsed as pixels that come out negative become 0.
				Model.SetUnderLine(Math.Max(0, StyleParser.ParsePixels(s)));
			}
			s = htmlReader.Attributes["cellpadding"] as string;
			if (null != s) {
				_iCellM = Math.Max(0, StyleParser.ParsePixels(s));
			}
		}

		private HtmlAttributes Tr(HtmlReader htmlReader, HtmlAttributes table) {
			HtmlAttributes s = table;
			s = htmlReader.ApplyLegacyAttributes(s, this, AllowedAttributes);
			s = htmlReader.ApplyTagAttributes(s, this);
			return s;
		}

		/// <summary>
		/// Scans visible rows 0..r and columns 0..c for anchors whose spans exceed 1. GetSpan(j,
		/// true) extends the row index and GetSpan(j, false) extends the column index. For example,
		/// an anchor at (0,0) with values 2 and 1 covers (1,0), so that position returns true. The
		/// anchor's own position returns false.
		/// </summary>
		private bool CellExts(int r, int c) {
			for (int i = 0; i < Model.Rows.Count; i++) {
				if (i > r) {
					break;
				}
				RowModel row = Model.Rows.GetItem(i);
				if (!row.Visible) {
					continue;
				}
				for (int j = 0; j < Model.Cols.Count; j++) {
					if (j > c) {
						break;
					}
					int colSpan = row.GetSpan(j, true);
					int rowSpan = row.GetSpan(j, false);
					if (colSpan <= 1 && rowSpan <= 1) {
						continue;
					}
					int rowSt = i + colSpan - 1;
					int colSt = j + rowSpan - 1;
					if (rowSt < r || colSt < c) {
						continue;
					}
					if (i == r && j == c) {
						continue;
					}
					return true;
				}
			}
			return false;
		}
		
		private static string[] _sTableAttrs = new string[] {
			"align", "bgcolor", "border", "bordercolor", "width", "height"
		};
	}

	
	internal class CellElement : HtmlContext {
		public override string TagName {
			get {
				return "td";
			}
		}
		// tag must be allowed in this element.
		public override bool CanContain(string tag) {
			if (tag == "tr" || tag == "td") {
				return false;
			}
			return true;
		}
		
		protected override string[] AllowedAttributes {
			get { return _sTableAttrs; }
		}

		protected override void ParseAttributes(HtmlReader htmlReader) {
			base.ParseAttributes(htmlReader);
			TableModel grid = (TableModel)GetElement(typeof(TableModel));
			RowModel row = (RowModel)GetElement(typeof(RowModel));
			int r = row.Index;
			int c = row.Cells.IndexOf(this);


			int i = 0;
			Hashtable attr = htmlReader.Attributes;
			string rows = attr["rowspan"] as string;
			// A span value that is not an integer is ignored.
			if (null != rows && int.TryParse(rows, out i)) {
				grid.GetItem(r, c).RowSpan = i;
			}
			rows = attr["colspan"] as string;
			if (null != rows && int.TryParse(rows, out i)) {
				grid.GetItem(r, c).ColSpan = i;
			}
			if (null != GetTextStyle()) {
				// Cell alignment above -1 is stored on the column model (horizontal) or the row
				// model (vertical).
				if (GetTextStyle().GetHorzAlign() > -1) {
					grid.Cols.GetItem(c).SetHorzAlignment(GetTextStyle().GetHorzAlign());
				}
				if (GetTextStyle().GetVertAlign() > -1) {
					grid.Rows.GetItem(r).SetVertAlignment(GetTextStyle().GetVertAlign());
				}
			}
		}

		private static string[] _sTableAttrs = new string[] {
			"align", "bgcolor", "border", "bordercolor", "width", "height"
		};
	}
}
