using System;
using System.Text;
using System.Drawing;
using System.IO;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Globalization;
using C1.FenleVel;
using C1.C1Zip;

namespace C1.TalleRen
{
	/// <summary>
	/// Exports a <see cref="TalleRen"/> object as an HTML document with all the field
	/// values enclosed in invisible HTML table cells to maintain the arrangement of the
	/// fields on the report.
	/// </summary>
	/// <seealso cref="TalleRen.ExportToFilter"/>
	public class HtmlTableFilter : HtmlFilter
	{
		/// <summary>
		/// Initializes a new instance of the HtmlTableFilter class.
		/// </summary>
		/// <param name="fileName">The name of the HTML file to export.</param>
		public HtmlTableFilter(string fileName)
			: base(fileName)
		{
		}
		/// <summary>
		/// Initializes a new instance of the HtmlTableFilter class.
		/// </summary>
		/// <param name="stream">The stream the HTML is written to.</param>
		public HtmlTableFilter(Stream stream)
			: base(stream)
		{
		}
		/// <summary>
		/// Initializes a new instance of the HtmlTableFilter class.
		/// </summary>
		/// <param name="stream">The stream the HTML is written to.</param>
		/// <param name="idPrefix">The prefix used for element ids.</param>
		/// <param name="fileName">The name of the HTML file to export.</param>
		public HtmlTableFilter(Stream stream, string idPrefix, string fileName)
			: base(stream, idPrefix, fileName)
		{
		}

		/// <summary>
		/// Gets or sets the amount of space between cells on the HTML page.
		/// </summary>
		public int CellSpacing
		{
			get { return _cellSpacing; }
			set { _cellSpacing = value; }
		}

		/// <summary>
		/// Gets or sets the amount of space between the edges of a cell and the contents
		/// of the cell. 
		/// </summary>
		public int CellPadding
		{
			get { return _cellPadding; }
			set { _cellPadding = value; }
		}

		/// <summary>
		/// Called at the beginning of the document. Creates the HTML table that will be
		/// the container for all the exported fields.
		/// </summary>
		/// <param name="report">The <see cref="TalleRen"/> being exported.</param>
		public override void StartReport(TalleRen report)
		{
			base.StartReport(report);
			_tw = new HtmlTextWriter(HtmlStreamWriter);
			_css = new ListDictionary();
		}
		/// <summary>
		/// Called at the end of the document. Renders the HTML table.
		/// </summary>
		public override void EndReport()
		{
			if (HtmlStreamWriter != null)
			{
				CloseReport();
				base.EndReport();
			}
		}
		/// <summary>
		/// Called when a new section is being rendered on the HTML page.
		/// </summary>
		/// <param name="section">The <see cref="Section"/> object being rendered.</param>
		/// <param name="x">Section horizontal position from the origin in twips.</param>
		/// <param name="y">Section vertical position from the origin in twips.</param>
		public override void StartSection(Section section, double x, double y)
		{
			if (HtmlStreamWriter != null)
			{
				if (section != _lastSection)
				{
					_lastSection = section;
					// Section positions arrive in page twips; subtracting the top margin puts the
					// table top in the same margin-relative space as the field rectangles in
					// RenderField.
					int top = (int)(y - OwnerReport.Layout.MarginTop);
					OpenTable(top);
				}
			}
		}
		/// <summary>
		/// Called at the end of a section being rendered on the HTML page.
		/// </summary>
		/// <param name="section">The <see cref="Section"/> object that was just rendered.</param>
		public override void EndSection(Section section)
		{
			// nothing to do
		}
		/// <summary>
		/// Called whenever a field is rendered on the HTML page.
		/// </summary>
		/// <param name="field">The <see cref="Field"/> object being rendered.</param>
		/// <param name="rc">The <see cref="Field"/> position on the report page in twips.</param>
		/// <param name="text">The value of the field.</param>
		/// <param name="img">Picture that is going to be exported.</param>
		public override void RenderField(Field field, Rectangle rc, string text, Image img)
		{
			if (HtmlStreamWriter == null)
				return;
			// An empty field with no picture is skipped when another field of its section lies
			// fully inside its bounds, so a frame or background box does not push its contents
			// into a separate cell.
			if ((string.IsNullOrEmpty(text)) && (img == null))
			{
				RectangleF rcField = field.Bounds;
				foreach (Field f in field.ParentSection.Fields)
				{
					if ((f != field) && rcField.Contains(f.Bounds))
						return;
				}
			}

			Layout layout = OwnerReport.Layout;
			// Field rectangles are shifted by the page margins so the row and spacer arithmetic in
			// GetNewCell starts from the printable origin.
			rc.X -= (int)layout.MarginLeft;
			rc.Y -= (int)layout.MarginTop;
			// A field can arrive before any StartSection opened a table for this page (EndPage
			// closes it), so one is opened at the field's own top.
			if (_table == null)
				OpenTable(rc.Y);

			// create new cell
			HtmlTableCell tdCurrent = GetNewCell(field, rc);

			// set cell style
			string clsCell = GetSellaRexName(field, text);
			tdCurrent.Attributes.Add("class", clsCell);

			// render image or text
			if (img != null)
			{
				string str = GetHtmlFieldPicture(field, img, false);
				if (str.Length > 0)
					tdCurrent.InnerHtml = str;
			}
			else if (!string.IsNullOrEmpty(text))
			{
				string str = GetHtmlPlainText(field, text);
				if (EncodeHtml)
					tdCurrent.InnerHtml = StyleSheet.EncodeString(str);
				else
					tdCurrent.InnerHtml = str;
			}
			else
			{
				tdCurrent.InnerHtml = "&nbsp;";
			}

			// apply hyperlink
			string link = GetHtmlFieldLink(field);
			if (link.Length > 0)
			{
				// The link string holds only the opening anchor tag; the cell content is wrapped
				// and the closing tag added here.
				tdCurrent.InnerHtml = string.Format("{0}{1}</a>", link, tdCurrent.InnerHtml);
			}

			// Per-row width bookkeeping only exists for tables of growable sections. A row holding
			// any field without word wrap records -1 and stays at -1, which later keeps the table
			// from getting a fixed width.
			if (_table != null && _tableWidths != null)
			{
				var row = _table.Rows.Count;
				// Example: two wrapping fields 1440 and 2880 twips wide in one row sum to 4320; a
				// third non-wrapping field would instead leave the row at -1 if it came first.
				var width = field.WordWrap ? field.Width : -1;
				if (_tableWidths.ContainsKey(row))
				{
					if (_tableWidths[row] >= 0)
						_tableWidths[row] = width < 0 ? -1 : _tableWidths[row] + width;
				}
				else
				{
					_tableWidths.Add(_table.Rows.Count, width);
				}
			}
		}

		protected override void CreateStyleSheet()
		{
			HtmlStreamWriter.WriteLine(@"<style type=""text/css"">");
			// A marker is written in place of the CSS; CloseReport registers the gathered classes
			// as an overlay replacement for it, because classes are only known after all fields
			// are rendered.
			HtmlStreamWriter.WriteLine(STR_CSS_REPLACEMENT);
			HtmlStreamWriter.WriteLine(@"</style>");
		}
		protected override void SaveStyleSheet(StreamWriter sw, bool startCollapsed)
		{
			foreach (string key in _css.Keys)
			{
				sw.WriteLine(".{0}\t{{{1}}}", _css[key], key);
			}
		}
		protected override void StartPage()
		{
		}
		protected override void EndPage()
		{
			// Each page ends its table so no table spans a page break.
			CloseTable();
		}

		//---------------------------------------------------------------------
		#region ** implementation

		private void CloseReport()
		{
			// The last table must be rendered before the CSS is collected, although every class
			// was already registered when its cell was built.
			CloseTable();
			StringBuilder sb = new StringBuilder();
			foreach (string key in _css.Keys)
			{
				// The dictionary maps CSS text to class name, so the value is written as the
				// selector and the key as the body.
				sb.AppendFormat(".{0}\t{{{1}}}\r\n", _css[key], key);
			}
			OwnerReport.Layout.OverlayReplacements.Add(STR_CSS_REPLACEMENT, sb.ToString());
		}
		private void OpenTable(int top)
		{
			// close existing current table
			CloseTable();

			// open new table
			_table = new HtmlTable();
			_table.CellSpacing = CellSpacing;
			_table.CellPadding = CellPadding;
			// This also creates _tableWidths for growable sections, so it must run after
			// CloseTable cleared the old dictionary.
			string style = GetTableStyle(_lastSection, top);
			if (style.Length > 0)
			{
				_table.Attributes.Add("style", style);
			}
		}
		private void CloseTable()
		{
			// Tables without rows are dropped without output.
			if (_table != null && _table.Rows.Count > 0)
			{
				if (_tableWidths != null)
				{
					var width = 0.0;
					foreach (var key in _tableWidths.Keys)
					{
						var w = _tableWidths[key];
						// Any row containing a non-wrapping field cancels the fixed width for the
						// whole table.
						if (w == -1)
						{
							width = 0;
							break;
						}
						width = Math.Max(width, w);
					}
					if (width > 0)
						_table.Width = EncodePtSize(width / 20);
				}
				_table.RenderControl(_tw);
			}
			_tableWidths = null;
			_table = null;
		}
		private HtmlTableCell GetNewCell(Field field, Rectangle rc)
		{
			HtmlTableCell newCell = new HtmlTableCell();
			// Horizontal gap from the right edge of the previous cell and vertical shift from its
			// top, both in twips.
			Size offsetFromPrev = new Size(rc.X - _lastCell.Right, rc.Y - _lastCell.Y);
			HtmlTableRow tr = (_table.Rows.Count > 0)
				? _table.Rows[_table.Rows.Count - 1]
				: null;
			HtmlTableRow newRow = null;
			// A field joins the current row when it starts no more than 60 twips left of the
			// previous cell's right edge and overlaps it vertically.
			if (tr != null
				&& offsetFromPrev.Width >= -60
				&& rc.Y < _lastCell.Bottom
				&& rc.Bottom > _lastCell.Y)
			{
				newRow = tr;
			}
			else
			{
				if (tr != null)
				{
					// start a new table if this row is not aligned with the previous row
					if (Math.Abs(rc.X - _firstCell.X) > 100 || Math.Abs(rc.Right - _firstCell.Right) > 100)
					{
						OpenTable(rc.Y);
					}
				}
				newRow = new HtmlTableRow();
				_table.Rows.Add(newRow);
				// new row, see how wide that it is
				_firstCell = rc;
				// In a new row the gap is measured from the left margin, so a leading spacer keeps
				// the row's indentation.
				offsetFromPrev.Width = rc.X;
			}

			// add extra space if the offset is a big enough (roughly 3 chars)
			if (offsetFromPrev.Width > 160)
			{
				HtmlTableCell spacer = new HtmlTableCell();
				string spacerStyle = GetSpacerStyleName(offsetFromPrev.Width);
				spacer.Attributes.Add("class", spacerStyle);
				newRow.Cells.Add(spacer);
			}

			newRow.Cells.Add(newCell);
			// Both RenderField's row test and GetTableStyle's top margin depend on this being the
			// last rectangle placed.
			_lastCell = rc;
			return newCell;
		}
		private string GetSellaRexName(Field field, string content)
		{
			string css = GetSellaRex(field, content);
			// Identical CSS text always maps to one class name; the name uses the entry count, so
			// names stay unique while entries are never removed.
			if (!_css.Contains(css))
				_css[css] = string.Format("s{0}_{1}", _css.Count, StylePrefix);
			return (string)_css[css];
		}
		private string GetSellaRex(Field field, string content)
		{
			StringBuilder sb = new StringBuilder();

			// get colors
			if (!Utils.IsColorBlack(field.ForeColor))
				sb.AppendFormat("color:{0};", EncodeColor(field.ForeColor));
			if (!Utils.IsColorTransparent(field.BackColor))
				sb.AppendFormat("background:{0};", EncodeColor(field.BackColor));
			else if (field.ParentSection != null && !Utils.IsColorTransparent(field.ParentSection.BackColor))
				sb.AppendFormat("background:{0};", EncodeColor(field.ParentSection.BackColor));

			// alignment
			switch (field.Align)
			{
				case FieldAlignEnum.CenterTop:
				case FieldAlignEnum.CenterBottom:
				case FieldAlignEnum.CenterMiddle:
					sb.Append("text-align:center;");
					break;
				case FieldAlignEnum.RightTop:
				case FieldAlignEnum.RightBottom:
				case FieldAlignEnum.RightMiddle:
					sb.Append("text-align:right;");
					break;
				case FieldAlignEnum.JustTop:
				case FieldAlignEnum.JustBottom:
				case FieldAlignEnum.JustMiddle:
					sb.Append("text-align:justify;");
					break;
				case FieldAlignEnum.General:
					double test;
					// General alignment right-aligns content that parses as a number in the
					// current UI culture, mirroring spreadsheet-style number alignment.
					if (double.TryParse(content, NumberStyles.Any, CultureInfo.CurrentUICulture, out test))
						sb.Append("text-align:right;");
					break;
			}

			// align vertically
			switch (field.Align)
			{
				case FieldAlignEnum.LeftBottom:
				case FieldAlignEnum.CenterBottom:
				case FieldAlignEnum.RightBottom:
				case FieldAlignEnum.JustBottom:
					sb.Append("vertical-align:bottom;");
					break;
				case FieldAlignEnum.LeftMiddle:
				case FieldAlignEnum.CenterMiddle:
				case FieldAlignEnum.RightMiddle:
				case FieldAlignEnum.JustMiddle:
					sb.Append("vertical-align:middle;");
					break;
			}

			// margins
			if (field.MarginTop != 0 || field.MarginLeft != 0)
				sb.AppendFormat("padding:{0} {1};",
					EncodePtSize(field.MarginTop / 20),
					EncodePtSize(field.MarginLeft / 20));

			// get border
			bool useBorders =
				(field.BorderStyle != BorderStyleEnum.Transparent)
					&& !Utils.IsColorTransparent(field.BorderColor);
			// special slanted lines don't use a border
			if (useBorders && field.ShapeType == ShapeType.Line)
			{
				LineShape line = field.Shape as LineShape;
				if (line != null)
				{
					LineSlantEnum slant = line.LineSlant;
					if (slant == LineSlantEnum.Down || slant == LineSlantEnum.Up)
					{
						if (field.Width > 20 && field.Height > 20)
						{
							useBorders = false;
						}
					}
				}
			}

			// apply border
			if (useBorders)
			{
				string side = string.Empty;
				if (field.Shape != null && field.ShapeType == ShapeType.Line
					&& ((LineShape)field.Shape).LineSlant != LineSlantEnum.NoSlant)
				{
					// A line that is only nominally slanted but thin in one direction becomes a
					// top border when wide and a left border when tall.
					side = (field.Width >= field.Height) ? "-top" : "-left";
				}
				sb.AppendFormat("border{0}:{1} {2} {3};",
					side,
					EncodeBorderStyle(field.BorderStyle),
					EncodeColor(field.BorderColor),
					EncodePtSize(Math.Max(field.LineWidth / 20, .1f)));
			}

			// borders add to the size of the field
			double width = field.Width;
			double height = field.Height;
			if (useBorders)
			{
				width = Math.Max(width, field.LineWidth);
				height = Math.Max(height, field.LineWidth);
			}

			// set size
			if (!field.CanGrow && !field.CanShrink)
				sb.AppendFormat("height:{0};", EncodePtSize(height / 20));
			sb.AppendFormat("width:{0};", EncodePtSize(width / 20));

			// word wrap
			if (field.WordWrap)
				sb.Append("word-wrap:break-word;");

			// get font
			Font f = (Font)field.Font;
			float fontsize = f.Size;
			if (useBorders || !Utils.IsColorTransparent(field.BackColor))
			{
				// if the box has a border or a background color make it smaller so
				// the box doesn't display too much space
				// (zero causes IE to treat this as auto-sized)
				if (content == null || content.Length == 0)
					fontsize = 0.1f;
			}
			sb.AppendFormat("font-family:{0};font-size:{1};", f.Name, EncodePtSize(fontsize));

			// apply traits
			if (f.Bold) sb.Append("font-weight:bold;");
			if (f.Italic) sb.Append("font-style:italic;");
			if (f.Underline) sb.Append("text-decoration:underline;");

			// done
			return sb.ToString();
		}
		/// <summary>
		/// Get a CSS class name for the given section.
		/// </summary>
		private string GetTableStyleName(Section section, int top)
		{
			string css = GetTableStyle(section, top);
			if (!_css.Contains(css))
				_css[css] = string.Format("s{0}_{1}", _css.Count, StylePrefix);
			return (string)_css[css];
		}
		/// <summary>
		/// Get a css for a section.
		/// </summary>
		private string GetTableStyle(Section section, int top)
		{
			StringBuilder sb = new StringBuilder();
			// Growable sections use fixed table layout and turn on the width tracking used by
			// RenderField and CloseTable.
			if (section.CanGrow)
			{
				_tableWidths = new Dictionary<int, double>();
				sb.Append("table-layout:fixed;");
			}

			Layout layout = section.ParentReport.Layout;
			// Twips to points; a gap of 100 twips above the previous cell's bottom gives 5pt,
			// which is still below the 5pt threshold and gets no margin.
			double dy = (top - _lastCell.Bottom) / 20f;
			if (dy > (5.0) )
			{
				sb.AppendFormat("margin-top:{0};", EncodePtSize(dy));
			}
			// White section backgrounds are omitted along with transparent ones.
			if (section != null && !Utils.IsColorTransparent(section.BackColor) &&
				!Utils.IsColorWhite(section.BackColor))
				sb.AppendFormat("background:{0}", EncodeColor(section.BackColor));

			return (sb.ToString());
		}
		/// <summary>
		/// Get a CSS class name for an offset element.
		/// </summary>
		private string GetSpacerStyleName(int widthTwips)
		{
			// Spacer class width in points, e.g. 200 twips gives "width:10pt;".
			string spacer = string.Format(CultureInfo.InvariantCulture, "width:{0:0.##}pt;", widthTwips / 20f);
			if (!_css.Contains(spacer))
				_css[spacer] = string.Format("s{0}_{1}", _css.Count, StylePrefix);
			return (string)_css[spacer];
		}
		// ** static parsing/encoding
		/// <summary>
		/// Encodes a color for HTML output handling alias color names properly.
		/// </summary>
		/// <param name="c">The color to encode.</param>
		/// <returns>A Color represented HTML friendly.</returns>
		private static string EncodeColor(Color c)
		{
			string html = ColorTranslator.ToHtml(c);
			// ColorTranslator can return an empty string for some colors; such colors fall back to
			// black.
			if (html.Length == 0)
				html = "Black"; // get rid of no color code
			return html;
		}
		/// <summary>
		/// Encodes a color for HTML output handling alias color names properly.
		/// </summary>
		/// <param name="c">The color to encode.</param>
		/// <returns>A Color represented HTML friendly.</returns>
		private static string EncodeColor(System.Windows.Media.Color c)
		{
			return EncodeColor(Utils.FromWpfColor(c));
		}
		/// <summary>
		/// Encodes an HTML size from a string.
		/// </summary>
		/// <param name="size">Size encodeable by System.Globalization.NumberStyles.Integer.</param>
		/// <returns>A string of the form 10.##pt</returns>
		private static string EncodePtSize(double size)
		{
			// The invariant culture keeps a dot as the decimal separator whatever the current
			// culture is.
			return string.Format(CultureInfo.InvariantCulture, "{0:0.##}pt", size);
		}
		/// <summary>
		/// Encodes a border style into an HTML safe style.
		/// </summary>
		/// <param name="style">A C1.TalleRen.BorderStyleEnum value.</param>
		/// <returns>An HTML String of the correct C1.TalleRen.BorderStyleEnum value.</returns>
		private static string EncodeBorderStyle(BorderStyleEnum style)
		{
			switch (style)
			{
				case BorderStyleEnum.Dash:
				case BorderStyleEnum.DashDot:
				case BorderStyleEnum.DashDotDot:
					return "dashed";
				case BorderStyleEnum.Dot:
					return "dotted";
				case BorderStyleEnum.Transparent:
					return "none";
				default:
					return "solid";
			}
		}
		#endregion
		//---------------------------------------------------------------------

		// --- fields
		private const string STR_CSS_REPLACEMENT					= "<!-- \x08#CSS\x08 -->";
		private Section _lastSection								= null;
		private Rectangle _lastCell									= Rectangle.Empty;
		private Rectangle _firstCell								= Rectangle.Empty;
		private Dictionary<int, double> _tableWidths				= null;
		private HtmlTable _table									= null;
		private HtmlTextWriter _tw									= null;
		private ListDictionary _css									= null;
		private int _cellSpacing									= 1;
		private int _cellPadding									= 1;
	}
}
