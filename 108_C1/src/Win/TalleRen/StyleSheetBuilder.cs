/*
 * Builds CSS for report sections and fields. The constructor walks the report's sections and
 * fields, reaching subreports through the fields that hold them, and stores one class style string
 * per Section and per Field in insertion-ordered dictionaries. WriteStyles emits those strings as
 * numbered classes, and IndexOfSection/IndexOfField return the same position, so a caller can
 * rebuild the class name. The public GetSectionStyle/GetFieldStyle overloads build an inline style
 * for a concrete position, adding only declarations that the stored class text does not already
 * contain. Static helpers format lengths, colors, borders and fonts, and encode text for HTML.
 */
using System;
using System.Web;
using System.Text;
using System.IO;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Collections.Specialized;
using C1.Win.TalleRen.Util;
using C1.Win.TalleRen.Util.Styles;

namespace C1.Win.TalleRen
{
	internal class StyleSheetBuilder
	{
		private TalleRen _report;
		private string _idPrefix;
		/// <summary>
		/// Maps each Section to its class style string; the enumeration position becomes the index
		/// i in the class name ".s{i}_{prefix}".
		/// </summary>
		private ListDictionary _sections;
		/// <summary>
		/// Same as _sections but for fields, whose index goes into ".f{i}_{prefix}".
		/// </summary>
		private ListDictionary _fields;

		internal StyleSheetBuilder(TalleRen report, string id)
		{
			_report = report;
			_idPrefix = id;
			_sections = new ListDictionary();
			_fields = new ListDictionary();
			// Sections and fields are kept in separate dictionaries, so their indexes are counted
			// independently.
			SetSectionStyles(report);
			SetFieldStyles(report);
		}

		internal void WriteStyles(StreamWriter sw, bool startPageCollapsed)
		{
			int i = 0;
			foreach (string s in _sections.Values)
			{
				string s2 = s;
				// Only the first section class (index 0) is hidden when the page starts collapsed.
				if (i == 0 && startPageCollapsed)
				{
					s2 += "display:none;";
				}
				// For example, i = 2 and prefix "r" give ".s2_r\t{position:relative;...}".
				sw.WriteLine(".s{0}_{1}\t{{{2}}}", i, _idPrefix, s2);
				i++;
			}
			i = 0;
			foreach (string s in _fields.Values)
			{
				sw.WriteLine(".f{0}_{1}\t{{{2}}}", i, _idPrefix, s);
				i++;
			}
		}

		/// <summary>
		/// This is a linear search over the keys in insertion order and returns -1 for a section
		/// that was never registered.
		/// </summary>
		internal int IndexOfSection(Section section)
		{
			int i = 0;
			foreach (Section s in _sections.Keys)
			{
				if (s.Equals(section)) return i;
				i++;
			}
			return -1;
		}

		internal int IndexOfField(Field field)
		{
			int i = 0;
			foreach (Field f in _fields.Keys)
			{
				if (f.Equals(field)) return i;
				i++;
			}
			return -1;
		}

		internal string GetSectionStyle(Section section, double left, double top, double height)
		{
			// The stored class text is passed on so that declarations it already holds are left
			// out of the inline style.
			string style = _sections[section] as string;
			return GetSectionStyle(section, style, left, top, height);
		}

		internal string GetFieldStyle(Field field, double left, double top, double height)
		{
			string style = _fields[field] as string;
			return GetFieldStyle(field, style, left, top, height);
		}

		internal string GetFieldStyle(Field field, double left, double top)
		{
			// A height of -1 makes GetStyleValue fall back to the field's own height.
			return GetFieldStyle(field, left, top, -1);
		}

		private void SetSectionStyles(TalleRen report)
		{
			foreach (Section section in report.Sections)
			{
				if (!_sections.Contains(section))
				{
					// An empty class text keeps every declaration. Left and top of -1 skip
					// positioning, and the section's own height is used.
					string style = GetSectionStyle(section, string.Empty, -1, -1, section.Height);
					_sections.Add(section, style);
				}
			}
			// Subreport sections are registered through the fields that hold them. The Contains
			// check stops a section from being added twice.
			foreach (Field field in report.Fields)
			{
				if (field.Subreport != null)
				{
					SetSectionStyles(field.Subreport);
				}
			}
		}

		private void SetFieldStyles(TalleRen report)
		{
			foreach (Field field in report.Fields)
			{
				if (!_fields.Contains(field))
				{
					// Passing -1 for left, top and height makes GetStyleValue use the field's own
					// geometry, so the class describes the field as designed.
					string style = GetFieldStyle(field, string.Empty, -1, -1, -1);
					_fields.Add(field, style);
				}
			}
			foreach (Field field in report.Fields)
			{
				if (field.Subreport != null)
				{
					SetFieldStyles(field.Subreport);
				}
			}
		}

		private string GetSectionStyle(Section section, string style, double left, double top, double height)
		{
			string s = string.Empty;
			s = AddStyle(s, style, "position:relative;");
			// Both left and top are written as soon as either one is positive, so a zero value
			// still appears as "0pt".
			if (left > 0 || top > 0)
			{
				s = AddStyle(s, style, string.Format("left:{0};", FormatLength(left / 20)));
				s = AddStyle(s, style, string.Format("top:{0};", FormatLength(top / 20)));
			}

			double width = GetSectionWidth(section);
			double h = height;
			s = AddStyle(s, style, string.Format("width:{0};", FormatLength(width / 20)));
			s = AddStyle(s, style, string.Format("height:{0};", FormatLength(h / 20)));
			// When the class text mentions a background, the declaration is still built, and
			// AddStyle drops it if the identical text is already in the class.
			if (section.BackColor != Color.White || style.IndexOf("background") > -1)
			{
				s = AddStyle(s, style, string.Format("background:{0};", FormatColor(section.BackColor)));
			}

			return s;
		}

		private string GetFieldStyle(Field field, string style, double left, double top, double height)
		{
			string s = string.Empty;
			s = AddStyle(s, style, "position:absolute;");
			// Values within 3 twips of the design value snap to it, so they match the class text
			// and AddStyle can drop them.
			left = GetStyleValue(left, field.Left);
			top = GetStyleValue(top, field.Top);
			height = GetStyleValue(height, field.Height);
			double width = field.Width;

			// A bordered box grows to at least its line width, with a minimum of 20 twips. For
			// example, a line width of 10 and a width of 0 give a width of 20, written as "1pt".
			if (field.BorderStyle != BorderStyleEnum.Transparent)
			{
				double w = Math.Max(20, field.LineWidth);
				height = Math.Max(height, w);
				width = Math.Max(width, w);
			}

			s = AddStyle(s, style, string.Format("left:{0};", FormatLength(left / 20)));
			s = AddStyle(s, style, string.Format("top:{0};", FormatLength(top / 20)));
			s = AddStyle(s, style, string.Format("width:{0};", FormatLength(width / 20)));
			s = AddStyle(s, style, string.Format("height:{0};", FormatLength(height / 20)));
			s = AddStyle(s, style, string.Format("font:{0};", FormatFont(field)));
			//increase line  height to try to make the browsers more compatible with the report after export
			if (field.CanGrow && field.WordWrap && ReportTextHelper.ToVerticalAlign(field.Align) != BorderKind.Center)
			{
				Font f = field.Font.Font;
				FontFamily ff = f.FontFamily;
				// The line height is the font size times the family's line spacing per em. For
				// example, 10pt with a spacing of 1.15 em gives 11.5, and after the 0.98 factor
				// below this becomes 11.27pt.
				double lineHeight = f.Size * ff.GetLineSpacing(f.Style) / ff.GetEmHeight(f.Style);
				//scale line height with a small factor to try to closer simulate showing each field in its own container
				lineHeight *= 0.98;
				s = AddStyle(s, style, string.Format("line-height:{0};", FormatLength(lineHeight)));
			}
			// Text that cannot both grow and wrap is clipped to the box.
			if (!field.CanGrow || !field.WordWrap)
			{
				s = AddStyle(s, style, "overflow:hidden;");
			}

			// General alignment matches no case here, so it gets no text-align.
			switch (field.Align)
			{
				case FieldAlignEnum.CenterTop:
				case FieldAlignEnum.CenterBottom:
				case FieldAlignEnum.CenterMiddle:
					s = AddStyle(s, style, "text-align:center;");
					break;
				case FieldAlignEnum.RightTop:
				case FieldAlignEnum.RightBottom:
				case FieldAlignEnum.RightMiddle:
					s = AddStyle(s, style, "text-align:right;");
					break;
				case FieldAlignEnum.JustTop:
				case FieldAlignEnum.JustBottom:
				case FieldAlignEnum.JustMiddle:
					s = AddStyle(s, style, "text-align:justify;");
					break;
				case FieldAlignEnum.LeftTop:
				case FieldAlignEnum.LeftBottom:
				case FieldAlignEnum.LeftMiddle:
					s = AddStyle(s, style, "text-align:left;");
					break;
			}

			switch (field.Align)
			{
				case FieldAlignEnum.LeftBottom:
				case FieldAlignEnum.CenterBottom:
				case FieldAlignEnum.RightBottom:
				case FieldAlignEnum.JustBottom:
					s = AddStyle(s, style, "vertical-align:bottom;");
					break;
				case FieldAlignEnum.LeftMiddle:
				case FieldAlignEnum.CenterMiddle:
				case FieldAlignEnum.RightMiddle:
				case FieldAlignEnum.JustMiddle:
					s = AddStyle(s, style, "vertical-align:middle;");
					break;
			}

			if (field.MarginTop != 0 || field.MarginLeft != 0)
			{
				s = AddStyle(s, style, string.Format("padding:{0} {1};", FormatLength(field.MarginTop / 20), FormatLength(field.MarginLeft / 20)));
			}
			bool border = field.BorderStyle != BorderStyleEnum.Transparent;
			if (border)
			{
				// A plain box smaller than 1pt in either direction gets no border. A slanted line
				// keeps a border only when it is no thicker than its line width (at least 20
				// twips) in one direction, i.e. when it is really horizontal or vertical.
				switch (field.LineSlant)
				{
					case LineSlantEnum.NoLine:
						if (width < 20 || height < 20) border = false;
						break;
					case LineSlantEnum.Down:
					case LineSlantEnum.Up:
						if (width > Math.Max(20, field.LineWidth) && height > Math.Max(20, field.LineWidth)) border = false;
						break;
				}
			}
			if (border)
			{
				string sides = string.Empty;
				if (field.LineSlant != LineSlantEnum.NoLine)
				{
					sides = field.Width >= field.Height ? "-top" : "-left";
				}
				s = AddStyle(s, style, String.Format("border{0}:{1} {2} {3};", sides, FormatBorderStyle(field.BorderStyle), FormatColor(field.BorderColor), FormatLength(Math.Max(field.LineWidth / 20, 0.5))));
				// A transparent bordered field gets z-index 1, so it stacks above positioned
				// siblings that have no z-index.
				if (field.BackColor == Color.Transparent)
				{
					s = AddStyle(s, style, "z-index:1;");
				}
			}
			if (field.ForeColor != Color.Black)
			{
				s = AddStyle(s, style, string.Format("color:{0};", FormatColor(field.ForeColor)));
			}
            // Only plain boxes get a fill. Slanted line fields are drawn with a border only.
            if (field.LineSlant == LineSlantEnum.NoLine && field.BackColor != Color.Transparent)
			{
				s = AddStyle(s, style, string.Format("background:{0};", FormatColor(field.BackColor)));
			}

			return s;
		}

		/// <summary>
		/// A negative testValue means "not given". For example, with value 1440, testValue 1443
		/// returns 1440 and testValue 1500 returns 1500.
		/// </summary>
		private double GetStyleValue(double testValue, double value)
		{
			if (testValue < 0) return value;
			if (Math.Abs(testValue - value) <= 3) return value;
			return testValue;
		}

		/// <summary>
		/// This is a substring test against the class text. A null or empty class keeps every
		/// declaration.
		/// </summary>
		private string AddStyle(string s, string inlineStyle, string styleToAdd)
		{
			if (IsUsingStyle(inlineStyle, styleToAdd)) return s;
			return s + styleToAdd;
		}

		private bool IsUsingStyle(string s, string styleName)
		{
			if (s == null || s.Length == 0) return false;
			if (styleName == null || styleName.Length == 0) return false;
			return s.IndexOf(styleName) > -1;
		}

		internal static string EncodeText(string s)
		{
			if (s == null || s.Length == 0) return string.Empty;

			s = HttpUtility.HtmlEncode(s);

			// "\r\n" is replaced before "\n", so a Windows line break becomes one <br /> and not
			// two.
			if (s.IndexOf("\r\n") > -1) s = s.Replace("\r\n", "<br />");
			if (s.IndexOf("\n") > -1) s = s.Replace("\n", "<br />");

			// force html entity encoding on non-ASCII chars, so the correct
			// default encoding is not required to view the file
			bool needsEncoding = false;
			foreach (char c in s)
			{
				// Characters above 254 become numeric entities, for example 'Ā' becomes "&#256;".
				if (c > 254) { needsEncoding = true; break; }
			}
			if (needsEncoding)
			{
				StringBuilder sb = new StringBuilder();
				foreach (char c in s)
				{
					if (c > 254) sb.AppendFormat("&#{0};", (int)c);
					else sb.Append(c);
				}
				s = sb.ToString();
			}

			// IE collapses space at the beginning of the line (while Firefox doesn't),
			// use non-breakable space to prevent.
			//
			if (s.Length > 0 && s[0] == ' ')
			{
				// n counts the leading spaces.
				int n = 0;
				for (; n < s.Length; n++)
				{
					if (s[n] != ' ') break;
				}
				// Each leading space becomes one "&nbsp;", so "  a" becomes "&nbsp;&nbsp;a".
				string prefix = new string(' ', n);
				prefix = prefix.Replace(" ", "&nbsp;");
				// An empty char array makes TrimStart remove all leading white space, which the
				// &nbsp; prefix then replaces.
				s = prefix + s.TrimStart(new char[] { });
			}

			return s;
		}

		internal static string FormatLength(double pointSize)
		{
			// The input is in points, because callers divide twips by 20. For example, 216000
			// gives "3000in", and 12.5 gives "12.5pt".
			if (pointSize > 200000)
				//change to "in" units
				return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.###}in", pointSize/72);
			else
				return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.##}pt", pointSize);
		}

		internal static string FormatColor(Color color)
		{
			string result = ColorTranslator.ToHtml(color);
			if (result.Length == 0)
				result = "Black";
			return result;
		}

		internal static string FormatBorderStyle(BorderStyleEnum style)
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

		internal static string FormatFont(Field field)
		{
			Font f = field.Font.Font;
			double fontSize = f.SizeInPoints;
			// For example, a field 200 twips high caps a 12pt font at 10pt.
			if (!field.CanGrow)
			{
				//size the font to fit the field, don't clip text
				fontSize = Math.Min(fontSize, field.Height/20);
			}
			string s = String.Empty;
			if (f.Bold) s += "bold ";
			if (f.Italic) s += "italic ";
			s += String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.#}pt", fontSize);
			s += " " + f.Name;

			// decorations:
			if (f.Underline || f.Strikeout)
			{
				// The semicolon ends the font value, so inside "font:{0};" this produces a
				// separate declaration, such as "bold 10pt Arial;text-decoration:underline
				// line-through".
				s += ";text-decoration:";
				if (f.Underline) s += "underline";
				if (f.Strikeout) s += " line-through";
			}
			return s;
		}

		internal static double GetSectionWidth(Section s)
		{
			// Subreport sections climb to the top-level report, so their width comes from the root
			// layout.
			TalleRen r = s.parentReport;
			while (r.ParentReportValue != null)
			{
				r = r.ParentReportValue;
			}

			Layout l = r.Layout;
			double width = l.Width;
			if (l.Columns > 1)
			{
				// These checks rely on the enum order. With several columns, the sections from
				// Header through PageFooter span all the columns. Sections from GroupHeader1 on
				// span them as well, but only when the column layout is not Normal.
				if (s.Type >= SectionTypeEnum.Header && s.Type <= SectionTypeEnum.PageFooter)
				{
					width *= l.Columns;
				} else if (l.ColumnLayout != ColumnLayoutEnum.Normal && s.Type >= SectionTypeEnum.GroupHeader1)
				{
					width *= l.Columns;
				}
			}
			return width;
		}
	}
}
