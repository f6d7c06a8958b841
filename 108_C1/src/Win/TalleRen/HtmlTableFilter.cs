using System;
using System.Collections.Specialized;
using System.Text;
using System.Drawing;
using System.IO;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// Filter for exporting a document to HTML format (table based).
	/// </summary>
	/// <example>
	/// <code>
	/// C1.Win.TalleRen.TalleRen c1r = new C1.Win.TalleRen.TalleRen();
	/// c1r.Load("..........\..........\tallerenSamples\MDB.xml","Product Catalog");
	/// C1.Win.TalleRen.HtmlTableFilter filter = new C1.Win.TalleRen.HtmlTableFilter("TestFile.html");
	/// c1r.Export(filter);
	/// </code>
	/// </example>
	public class HtmlTableFilter : HtmlFilter
	{
		/// <summary>
		/// Placeholder written into the style block and later swapped for the collected CSS. The
		/// control characters keep it distinct from report text, and it must match exactly what
		/// SaveCss registers.
		/// </summary>
		private const string cssMarker = "<!-- \u0008#CSS\u0008 -->";
	
		private Section _section;
		private Rectangle _lastField;
		private Rectangle _lastRow;
		private HtmlTable _table;
		private HtmlTextWriter _tableWriter;
		/// <summary>
		/// Maps CSS text to the class name "s{n}_{prefix}", so identical declarations share one
		/// class. Cells, fillers and sections all number from this one map, and entries are never
		/// removed, so names stay unique.
		/// </summary>
		private ListDictionary _sharedStyles;

		/// <summary>
		/// Initializes a new instance of the <see cref="HtmlTableFilter"/> class.
		/// </summary>
		/// <param name="fileName">The name of the file to save report to.</param>
		public HtmlTableFilter(string fileName) : base(fileName)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="HtmlTableFilter"/> class.
		/// </summary>
		/// <param name="stream">The stream to save report to.</param>
		public HtmlTableFilter(Stream stream) : base(stream)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="HtmlTableFilter"/> class.
		/// </summary>
		/// <param name="stream">The stream to save report to.</param>
		/// <param name="idPrefix">The prefix for all element IDs.</param>
		/// <param name="fileName">The file name. Used to name images associated with the report's pictures.</param>
		public HtmlTableFilter(Stream stream, string idPrefix, string fileName) : base(stream, idPrefix, fileName)
		{
		}

		#region extensibility

		/// <summary>
		/// Prepares TalleRen object for export.
		/// </summary>
		/// <param name="report">A <see cref="TalleRen"/> value representing the report.</param>
		/// <remarks>The StartReport method is called when the export process starts.
		/// This method should perform all initialization tasks that are required
		/// before the report is exported, like opening the output file or
		/// allocating memory for the exported document.</remarks>
		public override void StartReport(TalleRen report)
		{
			base.StartReport(report);
			_tableWriter = new HtmlTextWriter(HtmlStreamWriter);
			_sharedStyles = new ListDictionary();
		}

		/// <summary>
		/// Cleans up resources used when exporting the file.
		/// </summary>
		/// <remarks>
		/// The EndReport method is called after all the pages in the
		/// document have been exported. This method should perform all
		/// cleanup and finalization tasks that need to be done when
		/// the export process is complete, like closing the output file.
		/// </remarks>
		public override void EndReport()
		{
			if (HtmlStreamWriter != null)
			{
				// SaveCss must come before base.EndReport. It renders the last pending table and
				// registers the CSS text while the export is still running.
				SaveCss();
				base.EndReport();
			}
		}

		/// <summary>
		/// Notifies the filter that a new <see cref="Section"/> is about to be rendered.
		/// </summary>
		/// <param name="section">A <see cref="Section"/> value representing the report section.</param>
		/// <param name="x">The x-coordinate of the section.</param>
		/// <param name="y">The y-coordinate of the section.</param>
		/// <remarks>
		/// The StartSection method is called by the report engine before each
		/// section is rendered into the document. This method can be used to
		/// perform preparation tasks and manipulation of the filter properties
		/// before a particular section is rendered.
		/// </remarks>
		public override void StartSection(Section section, double x, double y)
		{
			// A new table starts only when the section changes. The top is measured from the top
			// margin, like field rectangles.
			if (HtmlStreamWriter != null && section != _section)
			{
				_section = section;
				int top = (int)(y - OwnerReport.Layout.MarginTop);
				BeginNewTable(top);
			}
		}

		/// <summary>
		/// Notifies the filter that a <see cref="Section"/> has just been rendered.
		/// </summary>
		/// <param name="section"><include file='..\docs\TalleRen_doc.xml' path='//member[@name="PARAM_SECTION"]/*' /></param>
		public override void EndSection(Section section)
		{
		}

		/// <summary>
		/// Renders the field.
		/// </summary>
		/// <param name="field"><include file='..\docs\TalleRen_doc.xml' path='//member[@name="PARAM_FIELD"]/*' /></param>
		/// <param name="rc">Field's rectangle.</param>
		/// <param name="text">A text to render.</param>
		/// <param name="img">An <see cref="System.Drawing.Image"/> to render.</param>
		/// <remarks>
		/// The RenderField method is called when a <see cref="Field"/> is about to
		/// be rendered. The text and image representing the field's content are
		/// passed to the method to be rendered or manipulated as needed.
		/// </remarks>
		public override void RenderField(Field field, Rectangle rc, string text, Image img)
		{
			if (HtmlStreamWriter != null)
			{
				Layout lo = OwnerReport.Layout;
				// Field coordinates are made margin-relative so they compare with _lastField and
				// the section tops.
				rc.X -= (int)lo.MarginLeft;
				rc.Y -= (int)lo.MarginTop;

				// This covers fields rendered before any StartSection, or after EndPage discarded
				// the table.
				if (_table == null)
				{
					BeginNewTable(rc.Y);
				}
				
				HtmlTableCell cell = GetOrCreateCell(field, rc);
				string style = GetSellaRex(field, text);
				cell.Attributes.Add("class", style);

				string strImg;
				if (img != null)
				{
					strImg = GetHtmlFieldPicture(field, img, false);
					if (strImg.Length > 0)
						cell.InnerHtml = strImg;
				}
				else if (text != null && text.Length > 0)
				{

					string htmlText = GetHtmlPlainText(field, text);
					if (EncodeHtml)
						cell.InnerHtml = StyleSheetBuilder.EncodeText(htmlText);
					else
						cell.InnerHtml = htmlText;
				}
				else
					cell.InnerHtml = "&nbsp;";

				string l = GetHtmlFieldLink(field);
				if (l.Length > 0)
				{
					// The link text opens the anchor, and the closing tag is appended here.
					cell.InnerHtml = String.Format("{0}{1}</a>", l, cell.InnerHtml);
				}
			}
		}
		#endregion

		#region overridables
		
		/// <summary>
		/// Creates The CSS marker in the HTML file.
		/// </summary>
		protected override void CreateStyleSheet()
		{
			HtmlStreamWriter.WriteLine("<style type=\"text/css\">");
			HtmlStreamWriter.WriteLine(cssMarker);
			HtmlStreamWriter.WriteLine("</style>");
		}
		
		/// <summary>
		/// Saves the style sheet.
		/// </summary>
		/// <param name="sw">Current stream write to write styles to.</param>
		/// <param name="startCollapsed">Any style collapsing (for the new section).</param>
		protected override void SaveStyleSheet(StreamWriter sw, bool startCollapsed)
		{
			foreach(string style in _sharedStyles.Keys)
			{
				sw.WriteLine(".{0}\t{{{1}}}", _sharedStyles[style], style);
			}
		}

		/// <summary>
		/// Handles the start of a preview/exported page.
		/// </summary>
		protected override void StartPage()
		{
			//do nothing.
		}

		/// <summary>
		/// Handles end of preview/exported page.
		/// </summary>
		protected override void EndPage()
		{
			// Each page's last table is rendered here, so no table spans two pages.
			EndOfSection();
		}

		#endregion

		#region Implementation

		private void SaveCss()
		{
			EndOfSection();
			StringBuilder sb = new StringBuilder();
			foreach (string style in _sharedStyles.Keys)
			{
				sb.AppendFormat(".{0}\t{{{1}}}\r\n", _sharedStyles[style], style);
			}

			Layout lo = OwnerReport.Layout;
			// The marker in the output is replaced by this text, which includes every class used
			// on any page.
			lo.OverlayReplacements.Add(cssMarker, sb.ToString());
		}


		private void BeginNewTable(int top)
		{
			EndOfSection();

			_table = new HtmlTable();

			string tableStyle = GetSectionStyle(_section, top);
			if (tableStyle.Length > 0)
				_table.Attributes.Add("style", tableStyle);
		}
		private void EndOfSection()
		{
			// Tables without rows are dropped and never written.
			if (_table != null && _table.Rows.Count > 0)
				_table.RenderControl(_tableWriter);
			_table = null;
		}

		private HtmlTableCell GetOrCreateCell(Field field, Rectangle rc)
		{
			HtmlTableCell tc = new HtmlTableCell();
			
			Size valueschanged = new Size(rc.X - _lastField.Right, rc.Y - _lastField.Y); //right, newrow
			HtmlTableRow r = _table.Rows.Count > 0 ? _table.Rows[_table.Rows.Count - 1] : null;
			HtmlTableRow row = null;
			
			// A field joins the last row when it starts no more than 60 twips (3pt) left of the
			// previous field's right edge and overlaps it vertically.
			if (r != null && valueschanged.Width >= -60 && rc.Y < _lastField.Bottom && rc.Bottom > _lastField.Y )
			{
				row = r;
			}
			else
			{	// add row:
				if (r != null)
				{
					//check if we have a rect that represents two boxes accurately
					//if not, add an extra row to the beginning
					if (Math.Abs(rc.X - _lastRow.X) > 100 || Math.Abs(rc.Right - _lastRow.Right) > 100 )
						BeginNewTable(rc.Y);
				}
				row = new HtmlTableRow();
				_table.Rows.Add(row);
				_lastRow = rc;
				// In a new row the gap is measured from the left margin. A field at X 1500
				// therefore gets a 75pt filler.
				valueschanged.Width = rc.X; //set to position of field
			}

			//is there a gap between last field and this field?
			//create an empty filler field with the size between
			if (valueschanged.Width > 100)
			{
				HtmlTableCell spacer = new HtmlTableCell();
				string style = GetFillerSellaRex(valueschanged.Width);
				spacer.Attributes.Add("class", style);
				row.Cells.Add(spacer);
			}
			//append cell
			row.Cells.Add(tc);
			// The next field is compared against this rectangle. It starts empty, at 0,0,0,0.
			_lastField = rc;
			return tc;
		}
		
		private string GetSellaRex(Field field, string text)
		{
			string s = this.StyleCellString(field, text);
			if (!_sharedStyles.Contains(s))
				_sharedStyles[s] = String.Format("s{0}_{1}", _sharedStyles.Count, StylePrefix);
			return (string)_sharedStyles[s];
		}

		private string StyleCellString(Field field, string text)
		{
			StringBuilder sb = new StringBuilder();

			//style this cell:
			if (field.ForeColor != Color.Black)
			{
				sb.AppendFormat("color:{0};", FormatColor(field.ForeColor));
			}

			if (field.BackColor != Color.Transparent)
			{
				sb.AppendFormat("background:{0};", FormatColor(field.BackColor));
			}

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
					//check to see if the text is a number, then right align it
					double dd;
					// For General alignment, text that parses as a number under the current UI
					// culture is right-aligned.
					if (Double.TryParse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentUICulture, out dd))
						sb.Append("text-align:right;");
					break;
			}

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

			if (field.MarginTop != 0 || field.MarginLeft != 0)
			{
				sb.AppendFormat("padding:{0} {1};", FormatPointSize(field.MarginTop / 20), FormatPointSize(field.MarginLeft / 20));
			}
			bool b = field.BorderStyle != BorderStyleEnum.Transparent
				&& field.BorderColor != Color.Transparent;
			if ( b )
			{
				switch (field.LineSlant)
				{
					case LineSlantEnum.NoLine:
						if (field.Width < 20 || field.Height < 20) b = false;
						break;
					case LineSlantEnum.Down:
					case LineSlantEnum.Up:
						if (field.Width > 20 && field.Height > 20) b = false;
						break;
				}
			}
			if (b)
			{
				string sides = string.Empty;
				if (field.LineSlant != LineSlantEnum.NoLine)
				{
					sides = field.Width >= field.Height ? "-top" : "-left";
				}
				// Line widths are kept to at least 0.1pt.
				sb.AppendFormat("border{0}:{1} {2} {3};", sides, FormatBorderStyle(field.BorderStyle), FormatColor(field.BorderColor), FormatPointSize(Math.Max(field.LineWidth / 20, 0.1)));
			}

			double cellwidth = field.Width;
			double cellheight = field.Height;
			if (b)
			{
				//field width doesn't include line width, fix that here:
				cellwidth = Math.Max(cellwidth, field.LineWidth);
				cellheight = Math.Max(cellheight, field.LineWidth);
			}

			// Only fixed-size fields get a height. Growing or shrinking cells size to their
			// content.
			if (!field.CanGrow && !field.CanShrink)
			{
				//size the cell to exactly this height:
				sb.AppendFormat("height:{0};", FormatPointSize(cellheight / 20));
			}
			sb.AppendFormat("width:{0};", FormatPointSize(cellwidth / 20));
			Font f = field.Font.Font;
			float fontSize = f.Size;
			if (b || field.BackColor != Color.Transparent)
			{
				if (text == null || text.Length == 0)
				{//if there's no text in the field, then make the font really small so the border will fit around the empty field.
					// For an empty bordered or filled cell, a 0.1pt font keeps the line box from
					// making the cell taller than the field.
					fontSize = 0.1F;
				}
			}
			sb.AppendFormat("font-family:{0};font-size:{1};", f.Name, FormatPointSize(fontSize));
			if (f.Bold)
				sb.Append("font-weight:bold;");
			if (f.Italic)
				sb.Append("font-style:italic;");
			if (f.Underline)
				sb.Append("text-decoration:underline;");

			return sb.ToString();
		}

		private string GetSectionStyle(Section section, int top)
		{
			string s = StyleSectionString(section, top);
			if (!_sharedStyles.Contains(s))
				_sharedStyles[s] = String.Format("s{0}_{1}", _sharedStyles.Count, StylePrefix);
			return (string)_sharedStyles[s];
		}

		private string StyleSectionString(Section section, int top)
		{
			StringBuilder sb = new StringBuilder();

			// A gap of more than 5pt between the last field's bottom and the new section becomes a
			// top margin. For example, top 1400 with bottom 1200 gives 10pt.
			float spacer = (top - (float)_lastField.Bottom) / 20f;
			if (spacer > 5)
			{
				sb.AppendFormat("margin-top:{0};", FormatPointSize(spacer));
			}
			if (section != null 
				&& section.BackColor != Color.Transparent
				&& section.BackColor != Color.White)
			{
				sb.AppendFormat("background:{0}", FormatColor(section.BackColor));
			}
			return sb.ToString();
		}

		private string GetFillerSellaRex(int width)
		{
			// The width is in twips, so 1500 gives "75pt". Fillers of equal width share one class.
			string s = string.Format(System.Globalization.CultureInfo.InvariantCulture, "width:{0:0.##}pt;", (float)width/20);
			if (!_sharedStyles.Contains(s))
				_sharedStyles[s] = String.Format("s{0}_{1}", _sharedStyles.Count, StylePrefix);
			return (string)_sharedStyles[s];
		}

		private static string FormatColor(Color color)
		{
			string result = System.Drawing.ColorTranslator.ToHtml(color);
			if (result.Length == 0) result = "Black";
			return result;
		}

		private static string FormatPointSize(double pointSize)
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.##}pt", pointSize);
		}

		private static string FormatBorderStyle(BorderStyleEnum style)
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
				case BorderStyleEnum.Solid:
				case BorderStyleEnum.Double:
				default:
					return "solid";
			}
		}

		#endregion
	}
}
