#if WINDOWS_UWP
using Windows.UI;
#else
using System.Drawing;
#endif
#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
	internal partial class OpenXmlWriter {

		#region ** Methods

		/// <summary>
		/// Writes one border container element named by name, with top, bottom, left, right,
		/// insideH, insideV and, for diagonal objects, tr2bl and tl2br children. When nil is true
		/// every edge side is written, as "nil" where no width applies; when false only sides with
		/// a positive width appear.
		/// </summary>
		private void WriteBorders(System.Xml.XmlWriter writer, string name, Objects.RtfBorderObject cbo, bool nil) {
			Objects.RtfCell cell = cbo as Objects.RtfCell;
			if (!nil) {
				// With nil false and no edge width on the object, nothing is written for a
				// non-cell with no grid or diagonal lines; a cell is skipped only when its row and
				// table also have no edge width, so an empty container is not emitted.
				if (cbo.TopBorderWidth <= 0.0f && cbo.BottomBorderWidth <= 0.0f && cbo.LeftBorderWidth <= 0.0f && cbo.RightBorderWidth <= 0.0f) {
					Objects.RtfDiagonalObject diag = cbo as Objects.RtfDiagonalObject;
					if (cell == null && cbo.HorizontalGridWidth <= 0.0f && cbo.VerticalGridWidth <= 0.0f && (diag == null || (diag.ForwardDiagonalWidth <= 0.0f && diag.BackwardDiagonalWidth <= 0.0f))) {
						return;
					}
					if (cell != null) {
						if (cell.Row.TopBorderWidth <= 0.0f && cell.Row.BottomBorderWidth <= 0.0f && cell.Row.LeftBorderWidth <= 0.0f && cell.Row.RightBorderWidth <= 0.0f && cell.Table.TopBorderWidth <= 0.0f && cell.Table.BottomBorderWidth <= 0.0f && cell.Table.LeftBorderWidth <= 0.0f && cell.Table.RightBorderWidth <= 0.0f) {
							return;
						}
					}
				}
			}
			writer.WriteStartElement(name, _nsMain);
			float num;
			Objects.RtfBorderObject abo = cbo;
			// A cell with no top width takes the row's top border, or the table's top border when
			// the cell sits in the first row; cells in other rows keep their own zero width and
			// write no top border.
			if (abo.TopBorderWidth == 0.0f && cell != null) {
				Objects.RtfBorderObject rtfBO;
				if (!(cell.Row.TopBorderWidth > 0.0f)) {
					rtfBO = ((cell.Row.Index == 0) ? (cell.Table) : abo);
				}
				else {
					rtfBO = cell.Row;
				}
				abo = rtfBO;
			}
			if (nil || abo.TopBorderWidth > 0.0f) {
				writer.WriteStartElement("top", _nsMain);
				if (abo.TopBorderWidth > 0.0f) {
					// Widths are multiplied by 8 because sz is counted in eighths of a point, so a
					// 0.5 pt border gives sz 4 and a 1.5 pt border gives sz 12.
					num = 8.0f * abo.TopBorderWidth;
					writer.WriteAttributeString("w", "val", _nsMain, GetBorderStyleText(abo.TopBorderStyle));
					writer.WriteAttributeString("w", "sz", _nsMain, num.ToString(System.Globalization.CultureInfo.InvariantCulture));
					// The spacing is scaled by the same factor of 8 and goes through ToText, so
					// 0.25 becomes ".25"... wait, 8 × 0.25 = 2 and is written as "2".
					writer.WriteAttributeString("w", "space", _nsMain, ToText(8.0f * abo.TopSpace));
					// A black colour is written as "auto" rather than as an explicit value.
					writer.WriteAttributeString("w", "color", _nsMain, GetColorText(abo.TopBorderColor, Color.FromArgb(255, 0, 0, 0)));
				}
				else {
					writer.WriteAttributeString("w", "val", _nsMain, "nil");
				}
				writer.WriteEndElement();
			}
			// Each side restarts from the original object so that a fallback chosen for the top
			// does not leak into the bottom.
			abo = cbo;
			if (abo.BottomBorderWidth == 0.0f && cell != null) {
				Objects.RtfBorderObject rtfBO2;
				if (!(cell.Row.BottomBorderWidth > 0.0f)) {
					// The bottom falls back to the table only for a cell in the last row,
					// mirroring the first-row rule for the top.
					rtfBO2 = ((cell.Row.Index == cell.Table.Rows.Count - 1) ? (cell.Table) : abo);
				}
				else {
					rtfBO2 = cell.Row;
				}
				abo = rtfBO2;
			}
			if (nil || abo.BottomBorderWidth > 0.0f) {
				writer.WriteStartElement("bottom", _nsMain);
				if (abo.BottomBorderWidth > 0.0f) {
					num = 8.0f * abo.BottomBorderWidth;
					writer.WriteAttributeString("w", "val", _nsMain, GetBorderStyleText(abo.BottomBorderStyle));
					writer.WriteAttributeString("w", "sz", _nsMain, num.ToString(System.Globalization.CultureInfo.InvariantCulture));
					writer.WriteAttributeString("w", "space", _nsMain, ToText(8.0f * abo.BottomSpace));
					writer.WriteAttributeString("w", "color", _nsMain, GetColorText(abo.BottomBorderColor, Color.FromArgb(255, 0, 0, 0)));
				}
				else {
					writer.WriteAttributeString("w", "val", _nsMain, "nil");
				}
				writer.WriteEndElement();
			}
			abo = cbo;
			// The left fallback applies only to the first cell of a row, and the right fallback
			// only to the last, so inner cell edges never inherit the outer row or table edge.
			if (abo.LeftBorderWidth == 0.0f && cell != null && cell.Index == 0) {
				Objects.RtfBorderObject rtfBO3;
				if (!(cell.Row.LeftBorderWidth > 0.0f)) {
					rtfBO3 = cell.Table;
				}
				else {
					rtfBO3 = cell.Row;
				}
				abo = rtfBO3;
			}
			if (nil || abo.LeftBorderWidth > 0.0f) {
				writer.WriteStartElement("left", _nsMain);
				if (abo.LeftBorderWidth > 0.0f) {
					num = 8.0f * abo.LeftBorderWidth;
					writer.WriteAttributeString("w", "val", _nsMain, GetBorderStyleText(abo.LeftBorderStyle));
					writer.WriteAttributeString("w", "sz", _nsMain, num.ToString(System.Globalization.CultureInfo.InvariantCulture));
					writer.WriteAttributeString("w", "space", _nsMain, ToText(8.0f * abo.LeftSpace));
					writer.WriteAttributeString("w", "color", _nsMain, GetColorText(abo.LeftBorderColor, Color.FromArgb(255, 0, 0, 0)));
				}
				else {
					writer.WriteAttributeString("w", "val", _nsMain, "nil");
				}
				writer.WriteEndElement();
			}
			abo = cbo;
			if (abo.RightBorderWidth == 0.0f && cell != null && cell.Index == cell.Row.Cells.Count - 1) {
				Objects.RtfBorderObject rtfBO4;
				if (!(cell.Row.RightBorderWidth > 0.0f)) {
					rtfBO4 = cell.Table;
				}
				else {
					rtfBO4 = cell.Row;
				}
				abo = rtfBO4;
			}
			if (nil || abo.RightBorderWidth > 0.0f) {
				writer.WriteStartElement("right", _nsMain);
				if (abo.RightBorderWidth > 0.0f) {
					num = 8.0f * abo.RightBorderWidth;
					writer.WriteAttributeString("w", "val", _nsMain, GetBorderStyleText(abo.RightBorderStyle));
					writer.WriteAttributeString("w", "sz", _nsMain, num.ToString(System.Globalization.CultureInfo.InvariantCulture));
					writer.WriteAttributeString("w", "space", _nsMain, ToText(8.0f * abo.RightSpace));
					writer.WriteAttributeString("w", "color", _nsMain, GetColorText(abo.RightBorderColor, Color.FromArgb(255, 0, 0, 0)));
				}
				else {
					writer.WriteAttributeString("w", "val", _nsMain, "nil");
				}
				writer.WriteEndElement();
			}
			Objects.RtfBorderObject rtfBO5;
			// Inner grid lines and diagonals fall back from the cell to the row and then the table
			// without any position check; for a non-cell object the object itself is used.
			if (!(cbo.HorizontalGridWidth > 0.0f)) {
				if (cell == null) {
					rtfBO5 = cbo;
				}
				else if (!(cell.Row.HorizontalGridWidth > 0.0f)) {
					rtfBO5 = cell.Table;
				}
				else {
					rtfBO5 = cell.Row;
				}
			}
			else {
				rtfBO5 = cbo;
			}
			abo = rtfBO5;
			if (abo.HorizontalGridWidth > 0.0f) {
				writer.WriteStartElement("insideH", _nsMain);
				num = 8.0f * abo.HorizontalGridWidth;
				writer.WriteAttributeString("w", "val", _nsMain, GetBorderStyleText(abo.HorizontalGridStyle));
				writer.WriteAttributeString("w", "sz", _nsMain, num.ToString(System.Globalization.CultureInfo.InvariantCulture));
				// Inner grid lines and diagonals are always written with zero spacing.
				writer.WriteAttributeString("w", "space", _nsMain, "0");
				writer.WriteAttributeString("w", "color", _nsMain, GetColorText(abo.HorizontalGridColor, Color.FromArgb(255, 0, 0, 0)));
				writer.WriteEndElement();
			}
			Objects.RtfBorderObject rtfBO6;
			if (!(cbo.VerticalGridWidth > 0.0f)) {
				if (cell == null) {
					rtfBO6 = cbo;
				}
				else if (!(cell.Row.VerticalGridWidth > 0.0f)) {
					rtfBO6 = cell.Table;
				}
				else {
					rtfBO6 = cell.Row;
				}
			}
			else {
				rtfBO6 = cbo;
			}
			abo = rtfBO6;
			if (abo.VerticalGridWidth > 0.0f) {
				writer.WriteStartElement("insideV", _nsMain);
				num = 8.0f * abo.VerticalGridWidth;
				writer.WriteAttributeString("w", "val", _nsMain, GetBorderStyleText(abo.VerticalGridStyle));
				writer.WriteAttributeString("w", "sz", _nsMain, num.ToString(System.Globalization.CultureInfo.InvariantCulture));
				writer.WriteAttributeString("w", "space", _nsMain, "0");
				writer.WriteAttributeString("w", "color", _nsMain, GetColorText(abo.VerticalGridColor, Color.FromArgb(255, 0, 0, 0)));
				writer.WriteEndElement();
			}
			// Diagonals are looked at only when the object itself is a diagonal object, and each
			// diagonal restarts from it.
			if (cbo is Objects.RtfDiagonalObject) {
				Objects.RtfDiagonalObject rtfDO = (Objects.RtfDiagonalObject)cbo;
				Objects.RtfDiagonalObject rtfDiagonalObject;
				if (!(rtfDO.ForwardDiagonalWidth > 0.0f)) {
					if (cell == null) {
						rtfDiagonalObject = rtfDO;
					}
					else if (!(cell.Row.ForwardDiagonalWidth > 0.0f)) {
						rtfDiagonalObject = cell.Table;
					}
					else {
						rtfDiagonalObject = cell.Row;
					}
				}
				else {
					rtfDiagonalObject = rtfDO;
				}
				rtfDO = rtfDiagonalObject;
				if (rtfDO.ForwardDiagonalWidth > 0.0f) {
					writer.WriteStartElement("tr2bl", _nsMain);
					num = 8.0f * rtfDO.ForwardDiagonalWidth;
					writer.WriteAttributeString("w", "val", _nsMain, GetBorderStyleText(rtfDO.ForwardDiagonalStyle));
					writer.WriteAttributeString("w", "sz", _nsMain, num.ToString(System.Globalization.CultureInfo.InvariantCulture));
					writer.WriteAttributeString("w", "space", _nsMain, "0");
					writer.WriteAttributeString("w", "color", _nsMain, GetColorText(rtfDO.ForwardDiagonalColor, Color.FromArgb(255, 0, 0, 0)));
					writer.WriteEndElement();
				}
				rtfDO = (Objects.RtfDiagonalObject)cbo;
				Objects.RtfDiagonalObject rtfDiagonalObject2;
				if (!(rtfDO.BackwardDiagonalWidth > 0.0f)) {
					if (cell == null) {
						rtfDiagonalObject2 = rtfDO;
					}
					else if (!(cell.Row.BackwardDiagonalWidth > 0.0f)) {
						rtfDiagonalObject2 = cell.Table;
					}
					else {
						rtfDiagonalObject2 = cell.Row;
					}
				}
				else {
					rtfDiagonalObject2 = rtfDO;
				}
				rtfDO = rtfDiagonalObject2;
				if (rtfDO.BackwardDiagonalWidth > 0.0f) {
					writer.WriteStartElement("tl2br", _nsMain);
					num = 8.0f * rtfDO.BackwardDiagonalWidth;
					writer.WriteAttributeString("w", "val", _nsMain, GetBorderStyleText(rtfDO.BackwardDiagonalStyle));
					writer.WriteAttributeString("w", "sz", _nsMain, num.ToString(System.Globalization.CultureInfo.InvariantCulture));
					writer.WriteAttributeString("w", "space", _nsMain, "0");
					writer.WriteAttributeString("w", "color", _nsMain, GetColorText(rtfDO.BackwardDiagonalColor, Color.FromArgb(255, 0, 0, 0)));
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Moves the stream to position before adding it, so by default the first three bytes are
		/// left out of the entry.
		/// </summary>
		private static void AddEntry(C1.Zip.C1ZipFile zip, System.IO.Stream zs, string entryName, int position = 3) {
			zs.Position = position;
			// zip names part folders with "/" (403 turns only the platform's separator into it, and "\\" is none on Linux)
			zip.Entries.Add(zs, entryName.Replace('\\', '/'));
		}

		/// <summary>
		/// Unknown styles map to an empty string, which callers must handle.
		/// </summary>
		private static string GetShapeLineText(Canvas.ShapeLineStyle lineStyle) {
			switch (lineStyle) {
			case Canvas.ShapeLineStyle.Simple:
				return "sng";
			case Canvas.ShapeLineStyle.Double:
				return "dbl";
			case Canvas.ShapeLineStyle.ThickThin:
				return "thickThin";
			case Canvas.ShapeLineStyle.ThinThick:
				return "thinThick";
			case Canvas.ShapeLineStyle.Triple:
				return "tri";
			default:
				return string.Empty;
			}
		}

		private static string GetShapeDashedLineText(Canvas.ShapeDashedLineStyle lineStyle) {
			switch (lineStyle) {
			case Canvas.ShapeDashedLineStyle.Solid:
				return "solid";
			case Canvas.ShapeDashedLineStyle.Dash:
				return "sysDash";
			case Canvas.ShapeDashedLineStyle.Dot:
				return "sysDot";
			case Canvas.ShapeDashedLineStyle.DashDot:
				return "sysDashDot";
			case Canvas.ShapeDashedLineStyle.DashDotDot:
				return "sysDashDotDot";
			case Canvas.ShapeDashedLineStyle.SquareDot:
				return "dot";
			case Canvas.ShapeDashedLineStyle.ShortDash:
				return "dash";
			case Canvas.ShapeDashedLineStyle.LongDash:
				return "lgDash";
			case Canvas.ShapeDashedLineStyle.ShortDashDot:
				return "dashDot";
			case Canvas.ShapeDashedLineStyle.LongDashDot:
				return "lgDashDot";
			case Canvas.ShapeDashedLineStyle.LongDashDotDot:
				return "lgDashDotDot";
			default:
				return string.Empty;
			}
		}

		/// <summary>
		/// Gives a dash pattern as alternating dash and gap lengths; solid and unknown styles give
		/// an empty string, meaning no pattern.
		/// </summary>
		private static string GetShapeLineDashed(Canvas.ShapeDashedLineStyle lineStyle) {
			switch (lineStyle) {
			case Canvas.ShapeDashedLineStyle.Solid:
				return string.Empty;
			case Canvas.ShapeDashedLineStyle.Dash:
				return "3 1";
			case Canvas.ShapeDashedLineStyle.Dot:
				return "1 1";
			case Canvas.ShapeDashedLineStyle.DashDot:
				return "3 1 1 1";
			case Canvas.ShapeDashedLineStyle.DashDotDot:
				return "3 1 1 1 1 1";
			case Canvas.ShapeDashedLineStyle.SquareDot:
				return "2 2";
			case Canvas.ShapeDashedLineStyle.ShortDash:
				return "2 1";
			case Canvas.ShapeDashedLineStyle.LongDash:
				return "4 1";
			case Canvas.ShapeDashedLineStyle.ShortDashDot:
				return "2 1 1 1";
			case Canvas.ShapeDashedLineStyle.LongDashDot:
				return "4 1 1 1";
			case Canvas.ShapeDashedLineStyle.LongDashDotDot:
				return "4 1 1 1 1 1";
			default:
				return string.Empty;
			}
		}

		/// <summary>
		/// Formats with two decimals in invariant culture, dropping a leading zero and a ".00"
		/// tail: 0.5 gives ".50", -0.25 gives "-.25", 3 gives "3", 2.5 gives "2.50". Zero
		/// short-circuits to "0".
		/// </summary>
		private static string ToText(float value) {
			if (value == 0.0f) {
				return "0";
			}
			string result = value.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
			if (result.StartsWith("0.")) {
				result = result.Substring(1);
			}
			else {
				if (result.StartsWith("-0.")) {
					result = "-" + result.Substring(2);
				}
				else {
					if (result.EndsWith(".00")) {
						result = result.Substring(0, result.Length - 3);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Zero is written without a unit; otherwise 12 gives "12pt".
		/// </summary>
		private static string PointToText(float value) {
			if (value == 0.0f) {
				return "0";
			}
			return string.Format("{0}pt", ToText(value));
		}

		/// <summary>
		/// A twip is a twentieth of a point, so 10.5 pt gives 210; the result is rounded to the
		/// nearest integer.
		/// </summary>
		private static string PointToTwips(float value) {
			return ((int)System.Math.Round(value * 20.0f)).ToString();
		}

		private static string GetListTypeText(
			RtfListType listType) {
			switch (listType) {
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
			// All zero-padded numeral variants map to the same single format.
			case RtfListType.ZeroArabicNumeral:
			case RtfListType.Zero2ArabicNumeral:
			case RtfListType.Zero3ArabicNumeral:
			case RtfListType.Zero4ArabicNumeral:
				return "decimalZero";
			case RtfListType.None:
				return "none";
			default:
				return "none";
			}
		}

		private static string GetAlignmentText(RtfHorizontalAlignment alignment) {
			switch (alignment) {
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

		private static string GetUnderlineText(RtfUnderlineStyle underline) {
			switch (underline) {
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

		private static string GetBorderStyleText(RtfBorderStyle borderStyle) {
			switch (borderStyle) {
			// An undefined style is written as single, so a border with a width is never dropped
			// for lack of a style.
			case RtfBorderStyle.Undefined:
			case RtfBorderStyle.Single:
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

		private static string GetPatternText(RtfPatternType pattern) {
			switch (pattern) {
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
			// Any other member whose name starts with "Percent" is parsed from the rest of its
			// name, with '_' read as a decimal point; the fraction is truncated, so Percent12_5
			// gives "pct12". Names that fail to parse fall back to "clear".
			default:
				{
				string text = pattern.ToString();
				if (text.StartsWith("Percent")) {
					text = text.Substring(7).Replace('_', '.');
					try {
						int value = (int)System.Convert.ToSingle(text, System.Globalization.CultureInfo.InvariantCulture);
						return string.Format("pct{0}", value);
					}
					catch {
					}
				}
				break;
				}
			}
			return "clear";
		}

		private static string GetWrapText(Canvas.ShapeWrapType wrapType) {
			switch (wrapType) {
			case Canvas.ShapeWrapType.Around:
				return "square";
			case Canvas.ShapeWrapType.Through:
				return "through";
			case Canvas.ShapeWrapType.Tight:
				return "tight";
			default:
				return "default";
			}
		}

		private static string GetFillTypeText(Canvas.FillType fillType) {
			switch (fillType) {
			case Canvas.FillType.Picture:
				return "frame";
			case Canvas.FillType.ShadeScale:
				return "gradient";
			case Canvas.FillType.Solid:
				return "solid";
			case Canvas.FillType.Background:
			default:
				// Background and any other value use the lower-cased enum name.
				return fillType.ToString().ToLower();
			}
		}

		private static string GetColorText(Color clr, Color clrAuto) {
			if (clr.A == clrAuto.A && clr.B == clrAuto.B && clr.G == clrAuto.G && clr.R == clrAuto.R) {
				return "auto";
			}
			return ElbeLioDocument.GetColorText(clr);
		}

		/// <summary>
		/// Uses the shortest invariant form and drops only a leading "0." zero, so 0.75 gives
		/// ".75"; negatives keep their zero.
		/// </summary>
		private static string GetFloatText(float value) {
			string result = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
			if (result.StartsWith("0.")) {
				return result.Substring(1);
			}
			return result;
		}

		/// <summary>
		/// For media parts and .xml names, returns the letters of the last path segment up to the
		/// first digit or dot, so "media/image12.png" gives "image"; any other relation is treated
		/// as a hyperlink.
		/// </summary>
		private static string GetRelationType(string relation) {
			if (relation.StartsWith("media") || relation.EndsWith(".xml")) {
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				foreach (char ch in relation)
				{
					if (ch == '\\' || ch == '/') {
						sb.Clear();
					}
					else {
						if (char.IsDigit(ch) || ch == '.') {
							break;
						}
						sb.Append(ch);
					}
				}
				return sb.ToString();
			}
			return "hyperlink";
		}

		private static string GetUniversalTime(System.DateTime dt) {
			// The "u" format gives "yyyy-MM-dd HH:mm:ssZ" in UTC; the space is replaced with 'T'
			// to give an ISO 8601 timestamp.
			System.Text.StringBuilder sb = new System.Text.StringBuilder(dt.ToUniversalTime().ToString("u"));
			sb.Replace(' ', 'T');
			return sb.ToString();
		}

		/// <summary>
		/// The format is first reduced to its base format; anything not recognised is written as
		/// png.
		/// </summary>
		private static string GetImageExt(ImageFormat format) {
			format = Objects.RtfPicture.GetBaseImageFormat(format);
			if (format == ImageFormat.Jpeg) {
				return "jpeg";
			}
			if (format == ImageFormat.Png) {
				return "png";
			}
			if (format == ImageFormat.Gif) {
				return "gif";
			}
			if (format == ImageFormat.Bmp) {
				return "bmp";
			}
			return "png";
		}

		#endregion

		/// <summary>
		/// Flags of namespace groups; Set, Settings and Document are unions of the single bits, so
		/// changing a bit value also changes what those unions include.
		/// </summary>
		[System.Flags]
		private enum AtributePart : int {
			Office = 1,
			Drawing = 4,
			Math = 8,
			Vml = 16,
			Word = 32,
			Group = 64,
			Ink = 128,
			ML = 256,
			Shape = 512,
			Canvas = 1024,
			Markup = 2048,
			SchemaLibrary = 4096,
			Relationships = 8192,
			Set = 10272,
			Settings = 14377,
			Document = 12285,
		}
	}
}
