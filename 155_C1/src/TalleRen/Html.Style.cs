/*
 * Builds the CSS for an HTML export of a TalleRen report. The constructor creates one base rule
 * for each distinct section and each distinct field, gathered from the report and, recursively,
 * from its subreports. Render writes these rules as .s{n}_{id} and .f{n}_{id}, where n is the
 * insertion order in the ListDictionary. GetStyleIndex returns that same position, so markup and
 * rules line up. GetStyle rebuilds a style for a placed element and keeps only the declarations
 * missing from that element's base rule, which gives a short inline override. Layout values come
 * in twips and become points by dividing by 20.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Text;

namespace C1.TalleRen
{
	internal class StyleSheet
	{
		private TalleRen _report;

		/// <summary>
		/// Appended to every class name after the index, so two sheets built with different ids
		/// produce distinct selectors.
		/// </summary>
		private string _stylePrefix;

		/// <summary>
		/// Maps each Section to its base declarations. ListDictionary keeps insertion order, and
		/// that order fixes the n in .s{n}.
		/// </summary>
		private ListDictionary _sectionStyles;

		/// <summary>
		/// Keyed by Field; its insertion order numbers the .f{n} classes in the same way.
		/// </summary>
		private ListDictionary _fieldStyles;

		internal StyleSheet(TalleRen report, string id)
		{
			this._report = report;
			this._stylePrefix = id;
			this._sectionStyles = new ListDictionary();
			this._fieldStyles = new ListDictionary();
			// Both dictionaries are complete when the constructor returns, so Render and
			// GetStyleIndex both see the final numbering.
			this.CreateSectionStyles(report);
			this.CreateFieldStyles(report);
		}

		internal void Render(StreamWriter sw, bool startCollapsed)
		{
			int count = 0;
			foreach (string style in this._sectionStyles.Values)
			{
				string s = style;
				// Only the first section rule, index 0, gets display:none when startCollapsed is
				// set.
				if (count == 0 && startCollapsed)
					s += "display:none;";
				// Braces are doubled to emit literal { }. For example, index 2 with id "r1" writes
				// .s2_r1, a tab, then {declarations}.
				sw.WriteLine(".s{0}_{1}\t{{{2}}}", count, this._stylePrefix, s);
				count++;
			}

			count = 0;
			foreach (string style in this._fieldStyles.Values)
			{
				sw.WriteLine(".f{0}_{1}\t{{{2}}}", count, this._stylePrefix, style);
				count++;
			}
		}

		internal int GetStyleIndex(Section section)
		{
			// Walks the keys in insertion order, so the position matches the n that Render wrote.
			// A result of -1 means the section was never registered.
			int i = 0;
			foreach (Section s in this._sectionStyles.Keys)
			{
				if (s.Equals(section))
					return i;
				i++;
			}
			return -1;
		}

		internal int GetStyleIndex(Field field)
		{
			// Same linear scan over field keys, with the index matching the .f{n} class.
			int i = 0;
			foreach (Field f in this._fieldStyles.Keys)
			{
				// NOTE: reference equality will not work for Interactive fields
				if (f.Equals(field))
					return i;
				i++;
			}
			return -1;
		}

		internal string GetStyle(Section section, double x, double y, double height)
		{
			// The base rule is the one created at construction. Passing it lets CreateStyle drop
			// any declaration the class already supplies.
			string baseStyle = this._sectionStyles[section] as string;
			return this.CreateStyle(section, baseStyle, x, y, height);
		}

		internal string GetStyle(Field field, double x, double y, double height, double width)
		{
			// Works like the section overload but also passes a width, since fields carry their
			// own width.
			string baseStyle = this._fieldStyles[field] as string;
			return this.CreateStyle(field, baseStyle, x, y, height, width);
		}

		#region --section styles

		/// <summary>
		/// Recurses through every field that holds a Subreport, so nested reports share this sheet.
		/// The Contains check skips a section already seen, because ListDictionary.Add throws on a
		/// duplicate key.
		/// </summary>
		private void CreateSectionStyles(TalleRen report)
		{
			foreach (Section section in report.Sections)
			{
				if (!this._sectionStyles.Contains(section))
				{
					// An x and y of -1 skip the left/top pair, so a base section rule carries only
					// position, width, height and maybe background.
					string style = this.CreateStyle(section, string.Empty, -1, -1, section.Height);
					this._sectionStyles.Add(section, style);
				}
			}

			foreach (Field f in report.Fields)
			{
				if (f.Subreport != null)
					this.CreateSectionStyles(f.Subreport);
			}
		}

		private void CreateFieldStyles(TalleRen report)
		{
			foreach (Field field in report.Fields)
			{
				if (!this._fieldStyles.Contains(field))
				{
					// Passing -1 for every value makes GetRoundedValue fall back to the field's
					// own Left, Top, Height and Width.
					string style = this.CreateStyle(field, string.Empty, -1, -1, -1, -1);
					this._fieldStyles.Add(field, style);
				}
			}

			foreach (Field f in report.Fields)
			{
				if (f.Subreport != null)
					this.CreateFieldStyles(f.Subreport);
			}
		}

		/// <summary>
		/// Builds a section rule: relative positioning, an optional offset, width from
		/// GetSectionWidth rather than the section, height from the argument, and a background
		/// unless the color is white.
		/// </summary>
		private string CreateStyle(Section section, string baseStyle, double x, double y, double height)
		{
			string style = string.Empty;

			style = this.Combine(style, baseStyle, "position:relative;");
			// Offsets are added only when either value is positive. The constructor passes -1, so
			// base rules never contain left or top.
			if (x > 0 || y > 0)
			{
				style = this.Combine(style, baseStyle, string.Format("left:{0};", EncodePtSize(x / 20d)));
				style = this.Combine(style, baseStyle, string.Format("top:{0};", EncodePtSize(y / 20d)));
			}

			double width = GetSectionWidth(section);

			double sectionHeight = height;

			style = this.Combine(style, baseStyle, string.Format("width:{0};", EncodePtSize(width / 20d)));
			style = this.Combine(style, baseStyle, string.Format("height:{0};", EncodePtSize(sectionHeight / 20d)));

			// White backgrounds are omitted. The second test adds one anyway when the base rule
			// already mentions a background, and Combine then keeps it only if its text differs.
			if (!C1.FenleVel.Utils.IsColorWhite(section.BackColor) || baseStyle.IndexOf("background") > -1)
				style = this.Combine(style, baseStyle, string.Format("background:{0};", EncodeColor(section.BackColor)));
			return style;
		}

		/// <summary>
		/// Builds a field rule: absolute box, font, wrapping, alignment, padding, border and
		/// colors, each appended through Combine so declarations already in baseStyle are left out.
		/// </summary>
		private string CreateStyle(Field field, string baseStyle, double x, double y, double height, double width)
		{
			string style = string.Empty;

			style = this.Combine(style, baseStyle, "position:absolute;");

			// Values within 3 twips of the field's own geometry snap to it. For example, x=1442
			// with Left=1440 gives 1440, so the left declaration matches the base rule and is
			// dropped.
			x = this.GetRoundedValue(x, field.Left);
			y = this.GetRoundedValue(y, field.Top);
			height = this.GetRoundedValue(height, field.Height);
			width = this.GetRoundedValue(width, field.Width);

			bool drawBorder;

			// A visible rectangle border keeps each dimension at least 20 twips (1pt) or the line
			// width. For example, LineWidth 30 and height 0 give height 30, which is 1.5pt.
			if (field.BorderStyle != BorderStyleEnum.Transparent && field.ShapeType == ShapeType.Rectangle)
			{
				// special case for pagenumber field showing in the layout page.
				double minDimension = Math.Max(20d, field.LineWidth);
				height = Math.Max(height, minDimension);
				width = Math.Max(width, minDimension);
			}

			style = this.Combine(style, baseStyle, string.Format("left:{0};", EncodePtSize(x / 20d)));
			style = this.Combine(style, baseStyle, string.Format("top:{0};", EncodePtSize(y / 20d)));
			style = this.Combine(style, baseStyle, string.Format("width:{0};", EncodePtSize(width / 20d)));
			style = this.Combine(style, baseStyle, string.Format("height:{0};", EncodePtSize(height / 20d)));

			style = this.Combine(style, baseStyle, string.Format("font:{0};", EncodeFont(field)));

			// Growing, wrapping fields that are not bottom-aligned get an explicit line height:
			// the size in points times _lineSpacing / 100, then times 0.98. For example, 10pt at
			// 100 gives 9.8pt. This value is already in points, so it is not divided by 20.
			if (field.CanGrow && field.WordWrap
				&& field.Align != FieldAlignEnum.CenterBottom && field.Align != FieldAlignEnum.JustBottom
				&& field.Align != FieldAlignEnum.LeftBottom && field.Align != FieldAlignEnum.RightBottom)
			{
				double val = (field.Font.Font.SizeInPoints * field._lineSpacing) / 100;
				val *= 0.98;
				style = this.Combine(style, baseStyle, string.Format("line-height:{0};", EncodePtSize(val)));
			}

			// Content is clipped unless the field can both grow and wrap.
			if (!field.CanGrow || !field.WordWrap)
				style = this.Combine(style, baseStyle, "overflow:hidden;");

			if (field.WordWrap)
				style = this.Combine(style, baseStyle, "word-wrap:break-word;");

			switch (field.Align)
			{
				case FieldAlignEnum.CenterTop:
				case FieldAlignEnum.CenterBottom:
				case FieldAlignEnum.CenterMiddle:
					style = this.Combine(style, baseStyle, "text-align:center;");
					break;
				case FieldAlignEnum.RightTop:
				case FieldAlignEnum.RightBottom:
				case FieldAlignEnum.RightMiddle:
					style = this.Combine(style, baseStyle, "text-align:right;");
					break;
				case FieldAlignEnum.JustTop:
				case FieldAlignEnum.JustBottom:
				case FieldAlignEnum.JustMiddle:
					style = this.Combine(style, baseStyle, "text-align:justify;");
					break;
				case FieldAlignEnum.LeftTop:
				case FieldAlignEnum.LeftBottom:
				case FieldAlignEnum.LeftMiddle:
					style = this.Combine(style, baseStyle, "text-align:left;");
					break;
			}

			// Vertical placement applies only to unrotated fields that cannot shrink. Without
			// wrapping, line-height equals the box height, so a single line sits at the bottom or
			// middle of the box. Top alignment adds nothing.
			if (field.TextAngle == 0f && !field.CanShrink)
			{
				switch (field.Align)
				{
					case FieldAlignEnum.LeftBottom:
					case FieldAlignEnum.CenterBottom:
					case FieldAlignEnum.RightBottom:
					case FieldAlignEnum.JustBottom:

						if (field.WordWrap)
							style = this.Combine(style, baseStyle, string.Format("vertical-align:bottom;", EncodePtSize(height / 20d)));
						else
							style = this.Combine(style, baseStyle, string.Format("line-height:{0};vertical-align:bottom;", EncodePtSize(height / 20d)));
						break;
					case FieldAlignEnum.LeftMiddle:
					case FieldAlignEnum.CenterMiddle:
					case FieldAlignEnum.RightMiddle:
					case FieldAlignEnum.JustMiddle:

						if (field.WordWrap)
							style = this.Combine(style, baseStyle, string.Format("vertical-align:middle;", EncodePtSize(height / 20d)));
						else
							style = this.Combine(style, baseStyle, string.Format("line-height:{0};vertical-align:middle;", EncodePtSize(height / 20d)));
						break;
				}
			}

			// Padding order is top, right, bottom, left, as the CSS shorthand expects. It is
			// omitted when all four margins are zero.
			if (field.MarginTop != 0
				|| field.MarginLeft != 0
				|| field.MarginBottom != 0
				|| field.MarginRight != 0
				)
			{
				style = this.Combine(style, baseStyle,
					string.Format("padding:{0} {1} {2} {3};",
					EncodePtSize(field.MarginTop / 20d),
					EncodePtSize(field.MarginRight / 20d),
					EncodePtSize(field.MarginBottom / 20d),
					EncodePtSize(field.MarginLeft / 20d)));
			}

			// Shapes exported as images get no CSS border.
			drawBorder = field.BorderStyle != BorderStyleEnum.Transparent && HtmlFilter.ExportShapeAsImage(field) == false;

			// A straight line thinner than 20 twips in either direction loses its border. A
			// slanted line larger than 20 twips in both directions loses it too.
			if (drawBorder && field.ShapeType == ShapeType.Line)
			{
				LineShape shape = field.Shape as LineShape;
				if (shape != null)
				{
					switch (shape.LineSlant)
					{
						case LineSlantEnum.NoSlant:
							if (width < 20d || height < 20d)
								drawBorder = false;
							break;
						case LineSlantEnum.Up:
						case LineSlantEnum.Down:
							if (width > 20d && height > 20d)
								drawBorder = false;
							break;
					}
				}
			}

			if (drawBorder)
			{
				string borderType = string.Empty;
				// A slanted line that reaches this point is thin in one direction, so it is drawn
				// as a single edge: border-top when Width >= Height, otherwise border-left. For
				// example, Width 1440 and Height 10 give border-top.
				if (field.Shape != null && field.ShapeType == ShapeType.Line)
				{
					// normal line fields have no shape while larger line fields,
					// will use rectangle shape to draw a border in layout page.
					if (((LineShape)field.Shape).LineSlant != LineSlantEnum.NoSlant)
					{
						borderType = field.Width >= field.Height ? "-top" : "-left";
					}
				}
				// The border width is at least 0.5pt; LineWidth 5 gives 0.25, which is raised to
				// 0.5pt.
				style = this.Combine(style, baseStyle, string.Format("border{0}:{1} {2} {3};",
					borderType,
					EncodeBorderStyle(field._borderStyle),
					EncodeColor(field.BorderColor),
					EncodePtSize(Math.Max(field.LineWidth / 20d, 0.5))));

				// A bordered box with a transparent background is lifted to z-index 1.
				if (C1.FenleVel.Utils.IsColorTransparent(field.BackColor))
				{
					style = this.Combine(style, baseStyle, "z-index:1;");
				}
			}

			// A black foreground writes no color declaration.
			if (!C1.FenleVel.Utils.IsColorBlack(field.ForeColor))
			{
				style = this.Combine(style, baseStyle, string.Format("color:{0};", EncodeColor(field.ForeColor)));
			}

			// Background is written only for opaque fields that are not exported as images and are
			// not slanted line shapes.
			if (HtmlFilter.ExportShapeAsImage(field) == false && C1.FenleVel.Utils.IsColorTransparent(field.BackColor) == false)
			{
				LineShape lshape = field.Shape as LineShape;
				if (lshape == null || lshape.LineSlant == LineSlantEnum.NoSlant)
					style = this.Combine(style, baseStyle, string.Format("background:{0};", EncodeColor(field.BackColor)));
			}

			return style;
		}

		/// <summary>
		/// A negative value means use the field's value. Anything within 3 of that value also
		/// returns it; otherwise the given value stands.
		/// </summary>
		private double GetRoundedValue(double value, double defVal)
		{
			if (value < 0)
				return defVal;

			if (Math.Abs(value - defVal) <= 3)
				return defVal;

			return value;
		}

		/// <summary>
		/// Returns style unchanged when elem occurs anywhere in baseStyle as exact text, so only
		/// differing declarations are added.
		/// </summary>
		private string Combine(string style, string baseStyle, string elem)
		{
			if (!this.Contains(baseStyle, elem))
				return style + elem;
			return style;
		}

		/// <summary>
		/// Null or empty text or elem counts as not contained.
		/// </summary>
		private bool Contains(string text, string elem)
		{
			if (text == null || text.Length == 0)
				return false;
			if (elem == null || elem.Length == 0)
				return false;
			return (text.IndexOf(elem) > -1);
		}

		#endregion

		#region --Encoding methods

		/// <summary>
		/// Turns text into HTML: it is encoded, line breaks become &lt;br /&gt;, characters above
		/// 254 become numeric entities, and leading spaces become &amp;nbsp; so HTML does not
		/// collapse them.
		/// </summary>
		internal static string EncodeString(string str)
		{
			if (str == null || str.Length == 0)
				return string.Empty;

			str = C1.FenleVel.Utils.HtmlEncode(str);
			// CRLF is replaced first, so a Windows line break yields one <br /> rather than a
			// carriage return left before it.
			if (str.IndexOf("\r\n") > -1)
			{
				str = str.Replace("\r\n", "<br />");
			}
			if (str.IndexOf("\n") > -1)
			{
				str = str.Replace("\n", "<br />");
			}

			// A first pass checks whether any character needs an entity, so the StringBuilder pass
			// runs only when needed. For example, U+4E2D becomes &#20013;.
			bool hash = false;
			foreach (char c in str)
			{
				if (c > 254)
				{
					hash = true;
					break;
				}
			}

			if (hash)
			{
				StringBuilder sb = new StringBuilder();
				foreach (char c in str)
				{
					if (c > 254)
						sb.AppendFormat("&#{0};", (int)c);
					else
						sb.Append(c);
				}
				str = sb.ToString();
			}

			// For example, "  ab" becomes "&nbsp;&nbsp;ab".
			if (str.Length > 0 && str[0] == ' ')
			{
				int spaceCount = 0;
				for (int i = 0; i < str.Length; i++)
				{
					if (str[i] != ' ')
						break;
					spaceCount++;
				}
				// Replace the ' ' of the first few character to "&nbsp;"
				string nbsp = new string(' ', spaceCount);
				str = nbsp.Replace(" ", "&nbsp;") + str.TrimStart();
			}
			return str;
		}

		/// <summary>
		/// Values up to 200000 print in points with at most two decimals, so 72 gives "72pt".
		/// Larger values print in inches, so 288000 gives "4000in". The invariant culture keeps a
		/// dot as the decimal separator.
		/// </summary>
		internal static string EncodePtSize(double d)
		{
			if (d <= 200000)
				return string.Format(CultureInfo.InvariantCulture, "{0:0.##}pt", d);
			return string.Format(CultureInfo.InvariantCulture, "{0:0.###}in", d / 72d);
		}

		internal static string EncodeColor(System.Drawing.Color c)
		{
			// ColorTranslator.ToHtml returns an empty string for Color.Empty, and Black is used in
			// that case.
			string color = System.Drawing.ColorTranslator.ToHtml(c);
			if (color.Length == 0)
				color = "Black";
			return color;
		}

		/// <summary>
		/// WPF colors are converted to System.Drawing colors and then encoded the same way.
		/// </summary>
		internal static string EncodeColor(System.Windows.Media.Color c)
		{
			return EncodeColor(C1.FenleVel.Utils.FromWpfColor(c));
		}

		/// <summary>
		/// CSS has no dash-dot styles, so all dash variants map to dashed. Any other value falls
		/// back to solid.
		/// </summary>
		internal static string EncodeBorderStyle(BorderStyleEnum style)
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
					return "solid";
				default:
					return "solid";
			}
		}

		/// <summary>
		/// Produces the value for the font shorthand: optional bold and italic, the size with one
		/// decimal, then the font name. For fields that cannot grow, the size is capped at the
		/// field height in points, so 12pt in a 200-twip field becomes 10pt. Underline or strikeout
		/// ends the font value with ';' and starts a text-decoration declaration, which the
		/// caller's trailing ';' closes.
		/// </summary>
		internal static string EncodeFont(Field field)
		{
			System.Drawing.Font font = field.Font.Font;

			double em = font.SizeInPoints;
			if (!field.CanGrow)
				em = Math.Min(em, field.Height / 20d);
			string style = string.Empty;
			if (font.Bold)
				style += "bold ";
			if (font.Italic)
				style += "italic ";
			style += string.Format(CultureInfo.InvariantCulture, "{0:0.#}pt {1}", em, font.Name);
			if (font.Underline || font.Strikeout)
			{
				style += ";text-decoration:";
				if (font.Underline)
					style += "underline";
				if (font.Strikeout)
					style += " line-through";
			}
			return style;
		}

		/// <summary>
		/// The width comes from the Layout of the outermost report, reached by following
		/// _ownerReport up the chain.
		/// </summary>
		internal static double GetSectionWidth(Section section)
		{
			// Check sub report page layout.
			TalleRen report = section._ownerReport;
			while (report._ownerReport != null)
				report = report._ownerReport;

			Layout layout = report.Layout;
			double width = layout.Width;

			// With several columns, the width is multiplied by the column count for section types
			// from Header through PageFooter, and for GroupHeader1 and later types when
			// ColumnLayout is nonzero. For example, 7200 twips and 2 columns give 14400, which
			// CreateStyle prints as 720pt.
			if (layout.Columns > 1)
			{
				if (section.Type >= SectionTypeEnum.Header && section.Type <= SectionTypeEnum.PageFooter)
				{
					width *= layout.Columns;
				}
				else if (section.Type >= SectionTypeEnum.GroupHeader1 && layout.ColumnLayout != 0)
				{
					width *= layout.Columns;
				}
			}

			return width;
		}

		#endregion
	}
}
