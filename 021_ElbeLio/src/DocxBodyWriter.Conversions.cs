/*
 * Turns the document model's formatting values into WordprocessingML attribute text for the DOCX
 * body writer. WriteBorders is the one element writer here. It emits a border container for a
 * cell, row, table or other bordered object, fills a cell's missing edges from its row and then
 * its table, and uses the static converters below for style names, colors and numbers. The
 * remaining helpers are pure mappings from model enums to fixed attribute strings. Each falls back
 * to a neutral value ("none", "clear", "default", "" or "png") for values it does not list.
 * Alongside them are number, date, part-name and zip-entry utilities.
 */
using System;
using System.Xml;
using System.IO;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Text;

using C1.ElbeLio;
using C1.ElbeLio.Objects;
using C1.ElbeLio.Canvas;
using C1.Zip;

internal partial class DocxBodyWriter
{
	[Flags]
	private enum ControlFlags
	{
		Flag1 = 1,
		Flag4 = 4,
		Flag8 = 8,
		Flag16 = 16,
		Flag32 = 32,
		Flag64 = 64,
		Flag128 = 128,
		Flag256 = 256,
		Flag512 = 512,
		Flag1024 = 1024,
		Flag2048 = 2048,
		Flag4096 = 4096,
		Flag8192 = 8192,
		Combo10272 = 10272,
		Combo14377 = 14377,
		Combo12285 = 12285,
	}

	/// <summary>
	/// Writes one border container element named by name, with top, bottom, left, right, insideH,
	/// insideV and, for diagonal-capable objects, tr2bl and tl2br children. With full set, the four
	/// outer edges are always written, using val "nil" for an edge with neither width nor style.
	/// Inner grid lines and diagonals are written only when they have a width or a style. A width
	/// above zero with style None still yields val "none".
	/// </summary>
	private void WriteBorders(XmlWriter w, string name, RtfBorderObject border, bool full)
	{
		// cell is null for rows, tables and other objects, and every edge fallback below depends
		// on it, so a non-cell only ever uses its own values.
		RtfCell cell = border as RtfCell;

		// Return if nothing to save
		if (!full && border.TopBorderWidth <= 0 && border.BottomBorderWidth <= 0
			&& border.LeftBorderWidth <= 0 && border.RightBorderWidth <= 0)
		{
			// Only a cell can inherit borders from its row or table, so any other object with no
			// widths and no grid or diagonal lines writes nothing.
			RtfDiagonalObject diag = border as RtfDiagonalObject;
			if (cell == null && border.HorizontalGridWidth <= 0 && border.VerticalGridWidth <= 0
				&& (diag == null || (diag.ForwardDiagonalWidth <= 0 && diag.BackwardDiagonalWidth <= 0)))
				return;

			// Return if row and table have no borders either
			if (cell != null && !full && cell.Row.TopBorderWidth <= 0 && cell.Row.BottomBorderWidth <= 0
				&& cell.Row.LeftBorderWidth <= 0 && cell.Row.RightBorderWidth <= 0
				&& cell.Table.TopBorderWidth <= 0 && cell.Table.BottomBorderWidth <= 0
				&& cell.Table.LeftBorderWidth <= 0 && cell.Table.RightBorderWidth <= 0)
				return;
		}

		// The container is opened only after the early returns, so nothing at all is written for
		// an empty border; the final WriteEndElement closes it.
		w.WriteStartElement(name, "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		float valw;
		// o is the object each edge is written from, and it is reset to border before every edge
		// so a fallback chosen for one edge does not carry into the next.
		RtfBorderObject o = border;

		// Top border 
		if (o.TopBorderWidth == 0 && cell != null)
		{
			// A cell's missing top edge comes from its row when the row has one. Only cells in the
			// first row (Row.Index 0) then fall back to the table's top, so inner rows do not
			// repeat the table's outer edge.
			if (cell.Row.TopBorderWidth > 0)
				o = cell.Row;
			else if (cell.Row.Index == 0)
				o = cell.Table;
		}
		// The edge is written if full is set, or if the chosen object has a width or a non-None
		// style; a style with zero width gives sz "0".
		if (full || o.TopBorderWidth > 0 || o.TopBorderStyle != RtfBorderStyle.None)
		{
			w.WriteStartElement("top", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			// With full set but no width or style, the edge is still emitted, as val "nil", so the
			// element lists all four outer edges.
			if (o.TopBorderWidth > 0 || o.TopBorderStyle != RtfBorderStyle.None)
			{
				// sz is in eighths of a point, so a width of 0.75 gives sz "6". The spacing is
				// also multiplied by 8 and passed through FormatDecimal, so a spacing of 0.25
				// gives "2".
				valw = 8 * o.TopBorderWidth;
				w.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToBorderStyleValue(o.TopBorderStyle));
				w.WriteAttributeString("w", "sz", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", valw.ToString(CultureInfo.InvariantCulture));
				w.WriteAttributeString("w", "space", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", FormatDecimal(8 * o.TopSpace));
				// Opaque black is passed as the default, so a black border is written as color
				// "auto" and any other color goes through ElbeLioDocument.GetColorString.
				w.WriteAttributeString("w", "color", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToColorValue(o.TopBorderColor, System.Drawing.Color.FromArgb(255, 0, 0, 0)));
			}
			else
				w.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "nil");
			w.WriteEndElement();
		}

		// Bottom border
		o = border;
		if (o.BottomBorderWidth == 0 && cell != null)
		{
			// Bottom mirrors top: the row is tried first, then the table, but only for the last
			// row (Index equal to Rows.Count - 1).
			if (cell.Row.BottomBorderWidth > 0)
				o = cell.Row;
			else if (cell == null || cell.Row.Index == cell.Table.Rows.Count - 1)
				o = cell.Table;
		}
		if (full || o.BottomBorderWidth > 0 || o.BottomBorderStyle != RtfBorderStyle.None)
		{
			w.WriteStartElement("bottom", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			if (o.BottomBorderWidth > 0 || o.BottomBorderStyle != RtfBorderStyle.None)
			{
				valw = 8 * o.BottomBorderWidth;
				w.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToBorderStyleValue(o.BottomBorderStyle));
				w.WriteAttributeString("w", "sz", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", valw.ToString(CultureInfo.InvariantCulture));
				w.WriteAttributeString("w", "space", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", FormatDecimal(8 * o.BottomSpace));
				w.WriteAttributeString("w", "color", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToColorValue(o.BottomBorderColor, System.Drawing.Color.FromArgb(255, 0, 0, 0)));
			}
			else
				w.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "nil");
			w.WriteEndElement();
		}

		// Left border
		o = border;
		// Left and right differ from top and bottom. Only the first cell in a row (Index 0) falls
		// back at all, and it falls back to the table even when the table's left width is also
		// zero. In that case nothing is written unless full is set or the table has a style.
		if (o.LeftBorderWidth == 0 && cell != null && cell.Index == 0)
		{
			if (cell.Row.LeftBorderWidth > 0)
				o = cell.Row;
			else
				o = cell.Table;
		}
		if (full || o.LeftBorderWidth > 0 || o.LeftBorderStyle != RtfBorderStyle.None)
		{
			w.WriteStartElement("left", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			if (o.LeftBorderWidth > 0 || o.LeftBorderStyle != RtfBorderStyle.None)
			{
				valw = 8 * o.LeftBorderWidth;
				w.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToBorderStyleValue(o.LeftBorderStyle));
				w.WriteAttributeString("w", "sz", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", valw.ToString(CultureInfo.InvariantCulture));
				w.WriteAttributeString("w", "space", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", FormatDecimal(8 * o.LeftSpace));
				w.WriteAttributeString("w", "color", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToColorValue(o.LeftBorderColor, System.Drawing.Color.FromArgb(255, 0, 0, 0)));
			}
			else
				w.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "nil");
			w.WriteEndElement();
		}

		// Right border 
		o = border;
		// Only the last cell (Index equal to Cells.Count - 1) inherits a right edge, from the row
		// if the row has one, otherwise from the table.
		if (o.RightBorderWidth == 0 && cell != null && cell.Index == cell.Row.Cells.Count - 1)
		{
			if (cell.Row.RightBorderWidth > 0)
				o = cell.Row;
			else
				o = cell.Table;
		}
		if (full || o.RightBorderWidth > 0 || o.RightBorderStyle != RtfBorderStyle.None)
		{
			w.WriteStartElement("right", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			if (o.RightBorderWidth > 0 || o.RightBorderStyle != RtfBorderStyle.None)
			{
				valw = 8 * o.RightBorderWidth;
				w.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToBorderStyleValue(o.RightBorderStyle));
				w.WriteAttributeString("w", "sz", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", valw.ToString(CultureInfo.InvariantCulture));
				w.WriteAttributeString("w", "space", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", FormatDecimal(8 * o.RightSpace));
				w.WriteAttributeString("w", "color", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToColorValue(o.RightBorderColor, System.Drawing.Color.FromArgb(255, 0, 0, 0)));
			}
			else
				w.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "nil");
			w.WriteEndElement();
		}

		// InsideH border
		o = border;
		// Grid lines fall back for every cell whatever its position: to the row if the row has a
		// horizontal grid width, otherwise to the table. A non-cell keeps border.
		if (o.HorizontalGridWidth <= 0)
		{
			if (cell == null)
				o = border;
			else if (cell.Row.HorizontalGridWidth > 0)
				o = cell.Row;
			else
				o = cell.Table;
		}
		else
			o = border;
		// Unlike the outer edges, insideH ignores full and never writes "nil", and its space is
		// fixed at "0".
		if (o.HorizontalGridWidth > 0 || o.HorizontalGridStyle != RtfBorderStyle.None)
		{
			w.WriteStartElement("insideH", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			valw = 8 * o.HorizontalGridWidth;
			w.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToBorderStyleValue(o.HorizontalGridStyle));
			w.WriteAttributeString("w", "sz", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", valw.ToString(CultureInfo.InvariantCulture));
			w.WriteAttributeString("w", "space", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "0");
			w.WriteAttributeString("w", "color", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToColorValue(o.HorizontalGridColor, System.Drawing.Color.FromArgb(255, 0, 0, 0)));
			w.WriteEndElement();
		}

		// InsideV border
		o = border;
		// insideV follows the same row-then-table rule and the same write condition as insideH.
		if (o.VerticalGridWidth <= 0)
		{
			if (cell == null)
				o = border;
			else if (cell.Row.VerticalGridWidth > 0)
				o = cell.Row;
			else
				o = cell.Table;
		}
		else
			o = border;
		if (o.VerticalGridWidth > 0 || o.VerticalGridStyle != RtfBorderStyle.None)
		{
			w.WriteStartElement("insideV", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			valw = 8 * o.VerticalGridWidth;
			w.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToBorderStyleValue(o.VerticalGridStyle));
			w.WriteAttributeString("w", "sz", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", valw.ToString(CultureInfo.InvariantCulture));
			w.WriteAttributeString("w", "space", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "0");
			w.WriteAttributeString("w", "color", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToColorValue(o.VerticalGridColor, System.Drawing.Color.FromArgb(255, 0, 0, 0)));
			w.WriteEndElement();
		}

		// Diagonals
		if (border is RtfDiagonalObject)
		{
			// Row and Table are assigned to o2 directly, so they are diagonal-capable objects too,
			// and the same row-then-table fallback applies.
			RtfDiagonalObject o2 = (RtfDiagonalObject)border;
			if (o2.ForwardDiagonalWidth <= 0)
			{
				if (cell == null)
					o2 = (RtfDiagonalObject)border;
				else if (cell.Row.ForwardDiagonalWidth > 0)
					o2 = cell.Row;
				else
					o2 = cell.Table;
			}
			else
				o2 = (RtfDiagonalObject)border;
			if (o2.ForwardDiagonalWidth > 0 || o2.ForwardDiagonalStyle != RtfBorderStyle.None)
			{
				// The forward diagonal is written as tr2bl (top-right to bottom-left) and the
				// backward one as tl2br (top-left to bottom-right). Each has the grid lines' write
				// condition and fixed space "0".
				w.WriteStartElement("tr2bl", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
				valw = 8 * o2.ForwardDiagonalWidth;
				w.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToBorderStyleValue(o2.ForwardDiagonalStyle));
				w.WriteAttributeString("w", "sz", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", valw.ToString(CultureInfo.InvariantCulture));
				w.WriteAttributeString("w", "space", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "0");
				w.WriteAttributeString("w", "color", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToColorValue(o2.ForwardDiagonalColor, System.Drawing.Color.FromArgb(255, 0, 0, 0)));
				w.WriteEndElement();
			}
			// Reset before the backward diagonal so a row or table chosen for the forward one is
			// not reused.
			o2 = (RtfDiagonalObject)border;
			if (o2.BackwardDiagonalWidth <= 0)
			{
				if (cell == null)
					o2 = (RtfDiagonalObject)border;
				else if (cell.Row.BackwardDiagonalWidth > 0)
					o2 = cell.Row;
				else
					o2 = cell.Table;
			}
			else
				o2 = (RtfDiagonalObject)border;
			if (o2.BackwardDiagonalWidth > 0 || o2.BackwardDiagonalStyle != RtfBorderStyle.None)
			{
				w.WriteStartElement("tl2br", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
				valw = 8 * o2.BackwardDiagonalWidth;
				w.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToBorderStyleValue(o2.BackwardDiagonalStyle));
				w.WriteAttributeString("w", "sz", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", valw.ToString(CultureInfo.InvariantCulture));
				w.WriteAttributeString("w", "space", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "0");
				w.WriteAttributeString("w", "color", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToColorValue(o2.BackwardDiagonalColor, System.Drawing.Color.FromArgb(255, 0, 0, 0)));
				w.WriteEndElement();
			}
		}
		w.WriteEndElement();
	}

	/// <summary>
	/// Sets the stream position to start, 3 unless given, just before Add, so the position the
	/// archive sees does not depend on earlier writes to m.
	/// </summary>
	static private void AddZipEntry(C1ZipFile z, Stream m, string fn, int start = 3)
	{
		m.Position = start;
		z.Entries.Add(m, fn);
	}

	/// <summary>
	/// Maps a shape line style to its compound line name; any style outside the five listed cases
	/// returns an empty string.
	/// </summary>
	static private string ToLineStyleValue(ShapeLineStyle a)
	{
		switch (a)
		{
			case ShapeLineStyle.Simple:
				return "sng";
			case ShapeLineStyle.Double:
				return "dbl";
			case ShapeLineStyle.ThickThin:
				return "thickThin";
			case ShapeLineStyle.ThinThick:
				return "thinThick";
			case ShapeLineStyle.Triple:
				return "tri";
			default:
				return "";
		}
	}

	/// <summary>
	/// The four basic dash styles use the system-scaled names (sysDash, sysDot and so on), while
	/// SquareDot and the Short and Long variants use plain preset names. An unlisted value returns
	/// an empty string.
	/// </summary>
	static private string ToDashStyleValue(ShapeDashedLineStyle a)
	{
		switch (a)
		{
			case ShapeDashedLineStyle.Solid:
				return "solid";

			case ShapeDashedLineStyle.Dash:
				return "sysDash";

			case ShapeDashedLineStyle.Dot:
				return "sysDot";

			case ShapeDashedLineStyle.DashDot:
				return "sysDashDot";

			case ShapeDashedLineStyle.DashDotDot:
				return "sysDashDotDot";

			case ShapeDashedLineStyle.SquareDot:
				return "dot";

			case ShapeDashedLineStyle.ShortDash:
				return "dash";

			case ShapeDashedLineStyle.LongDash:
				return "lgDash";

			case ShapeDashedLineStyle.ShortDashDot:
				return "dashDot";

			case ShapeDashedLineStyle.LongDashDot:
				return "lgDashDot";

			case ShapeDashedLineStyle.LongDashDotDot:
				return "lgDashDotDot";

			default:
				return "";
		}
	}

	/// <summary>
	/// Gives the same styles as a space-separated list of segment lengths, e.g. DashDot gives "3 1
	/// 1 1". Solid and unlisted values both give an empty string, so the result alone cannot tell
	/// them apart.
	/// </summary>
	static private string ToDashPattern(ShapeDashedLineStyle a)
	{
		switch (a)
		{
			case ShapeDashedLineStyle.Solid:
				return "";

			case ShapeDashedLineStyle.Dash:
				return "3 1";

			case ShapeDashedLineStyle.Dot:
				return "1 1";

			case ShapeDashedLineStyle.DashDot:
				return "3 1 1 1";

			case ShapeDashedLineStyle.DashDotDot:
				return "3 1 1 1 1 1";

			case ShapeDashedLineStyle.SquareDot:
				return "2 2";

			case ShapeDashedLineStyle.ShortDash:
				return "2 1";

			case ShapeDashedLineStyle.LongDash:
				return "4 1";

			case ShapeDashedLineStyle.ShortDashDot:
				return "2 1 1 1";

			case ShapeDashedLineStyle.LongDashDot:
				return "4 1 1 1";

			case ShapeDashedLineStyle.LongDashDotDot:
				return "4 1 1 1 1 1";

			default:
				return "";
		}
	}

	static private string FormatDecimal(float a)
	{
		// Only an exact zero short-circuits to "0"; a value that rounds to zero, such as 0.001,
		// still goes through formatting and comes out as ".00".
		if (a == 0)
			return "0";

		// Always two decimals in the invariant culture, then trimmed: 0.5 becomes ".50", -0.25
		// becomes "-.25" and 3 becomes "3". 1.5 stays "1.50", because only an exact ".00" is
		// removed.
		string s = a.ToString("F2", CultureInfo.InvariantCulture);
		if (s.StartsWith("0."))
			s = s.Substring(1);
		else if (s.StartsWith("-0."))
			s = "-" + s.Substring(2);
		else if (s.EndsWith(".00"))
			s = s.Substring(0, s.Length - 3);
		return s;
	}

	/// <summary>
	/// Appends a point unit after FormatDecimal, e.g. 12 gives "12pt" and 1.5 gives "1.50pt"; zero
	/// gives a bare "0" with no unit.
	/// </summary>
	static private string FormatPointsWithUnit(float a)
	{
		if (a == 0)
			return "0";

		return string.Format("{0}pt", FormatDecimal(a));
	}

	/// <summary>
	/// Converts points to twips (20 per point) and rounds to the nearest integer. Math.Round's
	/// default rounds halves to even, so 10.125 pt, which is 202.5, gives "202".
	/// </summary>
	static private string ToTwips(float a)
	{
		return ((int)Math.Round(20 * a)).ToString();
	}

	/// <summary>
	/// None and any unlisted list type give "none". All four zero-padded Arabic types share
	/// "decimalZero", so their padding width is not carried over.
	/// </summary>
	static private string ToNumberFormatValue(RtfListType a)
	{
		switch (a)
		{
			case RtfListType.None:
				return "none";
			case RtfListType.ArabicNumeral:
				return "decimal";
			case RtfListType.Bullet:
				return "bullet";
			case RtfListType.LowerLetter:
				return "lowerLetter";
			case RtfListType.UpperLetter:
				return "upperLetter";
			case RtfListType.LowerRomanNumeral:
				return "lowerRoman";
			case RtfListType.UpperRomanNumeral:
				return "upperRoman";
			case RtfListType.EnclosedCircle:
				return "decimalEnclosedCircle";
			case RtfListType.FullWidthBullet:
				return "aiueoFullWidth";
			case RtfListType.OrdinalNumber:
				return "ordinal";
			case RtfListType.OrdinalTextNumber:
				return "ordinalText";
			case RtfListType.CardinalTextNumber:
				return "cardinalText";
			case RtfListType.ZeroArabicNumeral:
			case RtfListType.Zero2ArabicNumeral:
			case RtfListType.Zero3ArabicNumeral:
			case RtfListType.Zero4ArabicNumeral:
				return "decimalZero";
			default:
				return "none";
		}
	}

	/// <summary>
	/// Undefined and unlisted alignments both give "none"; Justify becomes "both".
	/// </summary>
	static private string ToJustificationValue(RtfHorizontalAlignment a)
	{
		switch (a)
		{
			case RtfHorizontalAlignment.Undefined:
				return "none";
			case RtfHorizontalAlignment.Left:
				return "left";
			case RtfHorizontalAlignment.Right:
				return "right";
			case RtfHorizontalAlignment.Center:
				return "center";
			case RtfHorizontalAlignment.Justify:
				return "both";
			default:
				return "none";
		}
	}

	/// <summary>
	/// Unlisted underline styles give "none"; the heavy dotted variants are written as dashDotHeavy
	/// and dashDotDotHeavy.
	/// </summary>
	static private string ToUnderlineValue(RtfUnderlineStyle a)
	{
		switch (a)
		{
			case RtfUnderlineStyle.None:
				return "none";
			case RtfUnderlineStyle.Single:
				return "single";
			case RtfUnderlineStyle.ByWord:
				return "words";
			case RtfUnderlineStyle.Double:
				return "double";
			case RtfUnderlineStyle.Dotted:
				return "dotted";
			case RtfUnderlineStyle.Hidden:
				return "hidden";
			case RtfUnderlineStyle.Thick:
				return "thick";
			case RtfUnderlineStyle.Dash:
				return "dash";
			case RtfUnderlineStyle.DashedHeavy:
				return "dashedHeavy";
			case RtfUnderlineStyle.DashLong:
				return "dashLong";
			case RtfUnderlineStyle.DashLongHeavy:
				return "dashLongHeavy";
			case RtfUnderlineStyle.Dot:
				return "dot";
			case RtfUnderlineStyle.DotDash:
				return "dotDash";
			case RtfUnderlineStyle.DotDashHeavy:
				return "dashDotHeavy";
			case RtfUnderlineStyle.DotDotDash:
				return "dotDotDash";
			case RtfUnderlineStyle.DotDotDashHeavy:
				return "dashDotDotHeavy";
			case RtfUnderlineStyle.Wave:
				return "wave";
			case RtfUnderlineStyle.WavyDouble:
				return "wavyDouble";
			case RtfUnderlineStyle.WavyHeavy:
				return "wavyHeavy";
			default:
				return "none";
		}
	}

	/// <summary>
	/// Undefined is written as "single", so an edge with a width and an undefined style still draws
	/// a line. None and unlisted styles give "none".
	/// </summary>
	static private string ToBorderStyleValue(RtfBorderStyle a)
	{
		switch (a)
		{
			case RtfBorderStyle.None:
				return "none";
			case RtfBorderStyle.Single:
			case RtfBorderStyle.Undefined:
				return "single";
			case RtfBorderStyle.DoubleThick:
				return "doubleThick";
			case RtfBorderStyle.Shadowed:
				return "shadowed";
			case RtfBorderStyle.Dotted:
				return "dotted";
			case RtfBorderStyle.Dashed:
				return "dashed";
			case RtfBorderStyle.DashSmall:
				return "dashSmallGap";
			case RtfBorderStyle.Hairline:
				return "hairline";
			case RtfBorderStyle.Triple:
				return "triple";
			case RtfBorderStyle.Double:
				return "double";
			case RtfBorderStyle.DotDash:
				return "dotDash";
			case RtfBorderStyle.DotDotDash:
				return "dotDotDash";
			case RtfBorderStyle.ThickThin:
				return "thickThinSmallGap";
			case RtfBorderStyle.ThinThick:
				return "thinThickSmallGap";
			case RtfBorderStyle.ThinThickThin:
				return "thinThickThinSmallGap";
			case RtfBorderStyle.ThickThinMedium:
				return "thickThinMediumGap";
			case RtfBorderStyle.ThinThickMedium:
				return "thinThickMediumGap";
			case RtfBorderStyle.ThinThickThinMedium:
				return "thinThickThinMediumGap";
			case RtfBorderStyle.ThickThinLarge:
				return "thickThinLargeGap";
			case RtfBorderStyle.ThinThickLarge:
				return "thinThickLargeGap";
			case RtfBorderStyle.ThinThickThinLarge:
				return "thinThickThinLargeGap";
			case RtfBorderStyle.Wavy:
				return "wave";
			case RtfBorderStyle.DoubleWavy:
				return "doubleWave";
			case RtfBorderStyle.DashDotStroked:
				return "dashDotStroked";
			case RtfBorderStyle.Emboss:
				return "threeDEmboss";
			case RtfBorderStyle.Engrave:
				return "threeDEngrave";
			default:
				return "none";
		}
	}

	/// <summary>
	/// The named hatch patterns map directly and Automatic maps to "clear"; every other value goes
	/// through the default branch.
	/// </summary>
	static private string ToPatternValue(RtfPatternType a)
	{
		switch (a)
		{
			case RtfPatternType.Automatic:
				return "clear";
			case RtfPatternType.Solid:
				return "solid";
			case RtfPatternType.DarkHorizontal:
				return "horzStripe";
			case RtfPatternType.DarkVertical:
				return "vertStripe";
			case RtfPatternType.DarkForwardDiagonal:
				return "reverseDiagStripe";
			case RtfPatternType.DarkBackwardDiagonal:
				return "diagStripe";
			case RtfPatternType.DarkCross:
				return "horzCross";
			case RtfPatternType.DarkDiagonalCross:
				return "diagCross";
			case RtfPatternType.Horizontal:
				return "thinHorzStripe";
			case RtfPatternType.Vertical:
				return "thinVertStripe";
			case RtfPatternType.ForwardDiagonal:
				return "thinReverseDiagStripe";
			case RtfPatternType.BackwardDiagonal:
				return "thinDiagStripe";
			case RtfPatternType.Cross:
				return "thinHorzCross";
			case RtfPatternType.DiagonalCross:
				return "thinDiagCross";
			default:
				string s = a.ToString();
				// Members whose name starts with Percent carry their shade in the name. The text
				// after the prefix, with underscores read as a decimal point, is parsed and
				// truncated, so a name Percent12_5 would give "pct12".
				if (s.StartsWith("Percent"))
				{
					s = s.Substring(7).Replace('_', '.');
					int val;
					try
					{
						val = (int)Convert.ToSingle(s, CultureInfo.InvariantCulture);
					}
					catch
					{
						// Text that does not parse gives "clear", the same as any other unlisted
						// pattern.
						return "clear";
					}
					return string.Format("pct{0}", val);
				}
				return "clear";
		}
	}

	/// <summary>
	/// Through, Tight and Around map to wrap names, with Around written as "square"; every other
	/// wrap type gives "default".
	/// </summary>
	static private string ToWrapValue(ShapeWrapType a)
	{
		switch (a)
		{
			case ShapeWrapType.Through:
				return "through";
			case ShapeWrapType.Tight:
				return "tight";
			case ShapeWrapType.Around:
				return "square";
			default:
				return "default";
		}
	}

	/// <summary>
	/// Background and any unlisted value use the enum member name in lower case, e.g. Background
	/// gives "background".
	/// </summary>
	static private string ToFillValue(FillType a)
	{
		switch (a)
		{
			case FillType.Picture:
				return "frame";
			case FillType.ShadeScale:
				return "gradient";
			case FillType.Solid:
				return "solid";
			case FillType.Background:
			default:
				return a.ToString().ToLower();
		}
	}

	/// <summary>
	/// Compares the four ARGB channels one by one rather than using Color equality, so a named
	/// color and an ARGB color with the same channels both match b and give "auto".
	/// </summary>
	static private string ToColorValue(Color a, Color b)
	{
		if (a.A == b.A && a.B == b.B && a.G == b.G && a.R == b.R)
			return "auto";

		return ElbeLioDocument.GetColorString(a);
	}

	/// <summary>
	/// Uses the default float text, not fixed decimals, and strips only a leading "0.": 0.5 gives
	/// ".5", 1.25 stays "1.25", and -0.5 keeps its zero as "-0.5".
	/// </summary>
	static private string FormatWithoutLeadingZero(float a)
	{
		string s = a.ToString(CultureInfo.InvariantCulture);
		if (s.StartsWith("0."))
			return s.Substring(1);

		return s;
	}

	/// <summary>
	/// For media paths and .xml names, returns the letters of the last path segment up to the first
	/// digit or dot. "media/image12.png" gives "image" and "word/header2.xml" gives "header"; any
	/// other name gives "hyperlink".
	/// </summary>
	static private string GetPartName(string a)
	{
		if (a.StartsWith("media") || a.EndsWith(".xml"))
		{
			StringBuilder s = new StringBuilder();
			foreach (char c in a)
			{
				// A slash or backslash discards what has been collected so far, so only the final
				// segment survives.
				if (c == '/' || c == '\\')
					s.Remove(0, s.Length);
				else if (char.IsDigit(c) || c == '.')
					break;
				else
					s.Append(c);
			}
			return s.ToString();
		}
		return "hyperlink";
	}

	static private string FormatUtcDate(DateTime a)
	{
		// A DateTime of unspecified kind is treated as local time by ToUniversalTime. The "u"
		// format yields yyyy-MM-dd HH:mm:ssZ, and swapping the space for T gives
		// yyyy-MM-ddTHH:mm:ssZ.
		StringBuilder s = new StringBuilder(a.ToUniversalTime().ToString("u"));
		s.Replace(' ', 'T');
		return s.ToString();
	}

	/// <summary>
	/// The format is first passed through RtfPicture.TranslateFormat, then compared against the
	/// standard ImageFormat values. Jpeg gives "jpeg" and Tiff gives "tif", and any format that
	/// matches none of them gives "png".
	/// </summary>
	static private string GetImageExtension(ImageFormat a)
	{
		a = RtfPicture.TranslateFormat(a);
		if (a == ImageFormat.Emf)
			return "emf";

		if (a == ImageFormat.Wmf)
			return "wmf";

		if (a == ImageFormat.Tiff)
			return "tif";

		if (a == ImageFormat.Icon)
			return "ico";

		if (a == ImageFormat.Jpeg)
			return "jpeg";

		if (a == ImageFormat.Png)
			return "png";

		if (a == ImageFormat.Gif)
			return "gif";

		if (a == ImageFormat.Bmp)
			return "bmp";

		return "png";
	}
}
