/*
 * Builds a DirectWrite text layout used only to measure and hit-test text, never to draw it. Init
 * turns the default format into a DirectWrite TextFormat, sets flow and reading direction, creates
 * the layout, then applies wrapping and alignment. SetFormat then overrides font attributes per
 * character range, but only where they differ from the stored defaults. Measure and MeasureEx read
 * layout metrics, while HitTest, HitTestTextPosition and BuildSelection first call CheckHeight,
 * which may enlarge the layout's max height. The layout is created by this object and released in
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Globalization;

using C1.Util.DX;
using C1.Util.DX.DirectWrite;
using DirectWrite = C1.Util.DX.DirectWrite;

namespace C1.Xaml.Document.Util
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1DXMeasurementTextLayout : C1TextLayout
	{
		/// <summary>
		/// Created in Init, released in Dispose and exposed through DWTextLayout; every other
		/// member dereferences it.
		/// </summary>
		protected TextLayout m_TextLayout;

		// The measuring layout neither draws nor holds inline objects: the drawing layout (C1DXTextLayout) does.
		public override void Draw(C1Graphics graphics, double x, double y) { throw new NotSupportedException(); }
		public override void SetInlineObject(int firstIndex, int length, RenderParagraphInlineContainer pio, IList<C1FragmentHighlight> highlight) { throw new NotSupportedException(); }

		/// <summary>
		/// Max height as given to the layout, or float infinity when unbounded; CheckHeight
		/// compares the measured text height against it.
		/// </summary>
		private float _maxHeight;
		/// <summary>
		/// Defaults from the base format; SetFormat compares each range's values with these and
		/// skips the ones that are equal.
		/// </summary>
		private string _defFontName;
		private C1FontWeight _defFontWeight;
		private C1FontStyle _defFontStyle;
		private float _defFontSize;
		private CultureInfo _defCulture;
		protected Windows.UI.Color m_DefForeColor;

		public C1DXMeasurementTextLayout(Factory dwFactory, string text, IC1TextFormat format, 
			double maxWidth, double maxHeight, bool gdiCompatible)
		{
			// Init is virtual, so an override in a derived class runs here, before that class's
			// own constructor body.
			Init(dwFactory, text, format, maxWidth, maxHeight, gdiCompatible);
		}

		// MaxHeight life-hack
		internal void CheckHeight()
		{
			if (float.IsPositiveInfinity(_maxHeight))
				return;

			// With Near alignment the text starts at the top whatever the max height, so hit-test
			// positions do not depend on it.
			if (m_TextLayout.GetParagraphAlignment() == ParagraphAlignment.Near)	// Current layout works as well
				return;

			TextMetrics metrics;
			m_TextLayout.GetMetrics(out metrics);
			if (FC.LEQ(metrics.Height, _maxHeight))	// Current layout works as well
				return;

			// Otherwise, for Center or Far, the max height is raised to the text height. For
			// example, a limit of 20 with text 50 high becomes 50, so the box matches the text.
			m_TextLayout.SetMaxHeight(metrics.Height);
		}

		/// <summary>
		/// Initialize TextLayout
		/// </summary>
		internal virtual void Init(Factory dwFactory, string text, IC1TextFormat textFormat, 
			double maxWidth, double maxHeight, bool gdiCompatible)
		{
			// remember default text format params
			_defFontName = textFormat.FontName;
			_defFontWeight = textFormat.FontWeight;
			_defFontStyle = textFormat.FontStyle;
			_defFontSize = textFormat.FontSize;
			_defCulture = textFormat.Culture;
			m_DefForeColor = textFormat.ForeColor;

			// remember RTL flag
			bool rtl = textFormat.RightToLeft;

			// The font size is converted from points to DIPs, and a null culture becomes an empty
			// locale name.
			TextFormat tf = TextFormat.Create(dwFactory, _defFontName, null,
					FontWeightToDXFontWeight(_defFontWeight),
					FontStyleToDXFontStyle(_defFontStyle),
					DirectWrite.FontStretch.Normal,
					FontSizeToDXFontSize(_defFontSize),
					CultureToDXLocaleName(_defCulture));

			// tf is needed only to create the layout, so the finally block releases it even when a
			// setter or Create throws.
			try
			{
				// horizontal or vertical layout
				if(!Utils.IsWindows8_1OrHigher() || textFormat.WritingMode == WritingMode.Horizontal)
				{
					// Used for horizontal text, or for any text when the Utils Windows 8.1 check
					// fails, so vertical modes are applied only when that check passes.
					tf.SetFlowDirection(DirectWrite.FlowDirection.TopToBottom);

					// tweak isRTL
					tf.SetReadingDirection(rtl ? ReadingDirection.RightToLeft : ReadingDirection.LeftToRight);
				}
				else
				{
					// Vertical modes stack lines left to right or right to left, while characters
					// within a line read top to bottom.
					if (textFormat.WritingMode == WritingMode.VerticalLeftToRight)
						tf.SetFlowDirection(DirectWrite.FlowDirection.LeftToRight);
					else
						tf.SetFlowDirection(DirectWrite.FlowDirection.RightToLeft);

					tf.SetReadingDirection(ReadingDirection.TopToBottom);
				}

				// TextLayout
				float textMaxWidth = double.IsPositiveInfinity(maxWidth) ? float.PositiveInfinity : (float)maxWidth;
				// Infinite doubles map to float infinity, and finite values are cast to float.
				_maxHeight = double.IsPositiveInfinity(maxHeight) ? float.PositiveInfinity : (float)maxHeight;

				if (gdiCompatible)
				{
					m_TextLayout = TextLayout.Create(dwFactory, text, tf, textMaxWidth, _maxHeight,
						1.0f, true);
				}
				else
				{
					m_TextLayout = TextLayout.Create(dwFactory, text, tf, textMaxWidth, _maxHeight);
				}
			}
			finally
			{
				if (tf != null)
					tf.Dispose();
			}

			// set attributes
			m_TextLayout.SetWordWrapping(textFormat.WordWrap ? WordWrapping.Wrap : WordWrapping.NoWrap);

			// horizontal align
			switch (textFormat.TextAlignHorz)
			{
				// Leading and Trailing follow the reading direction, so with right-to-left text
				// Near aligns to the right edge.
				case AlignHorzEnum.Near:
					m_TextLayout.SetTextAlignment(TextAlignment.Leading);
					break;
				case AlignHorzEnum.Center:
					m_TextLayout.SetTextAlignment(TextAlignment.Center);
					break;
				case AlignHorzEnum.Far:
					m_TextLayout.SetTextAlignment(TextAlignment.Trailing);
					break;
				// Justify and JustifyChars both map to the single Justified mode; unknown values
				// fall back to Leading.
				case AlignHorzEnum.Justify:
				case AlignHorzEnum.JustifyChars:
					m_TextLayout.SetTextAlignment(TextAlignment.Justified);
					break;
				default:
					m_TextLayout.SetTextAlignment(TextAlignment.Leading);
					break;
			}

			// vertical align
			switch (textFormat.TextAlignVert)
			{
				// Only Bottom and Center change the alignment; every other value, Top included,
				// gives Near, which CheckHeight treats as needing no adjustment.
				case AlignVertEnum.Bottom:
					m_TextLayout.SetParagraphAlignment(ParagraphAlignment.Far);
					break;
				case AlignVertEnum.Center:
					m_TextLayout.SetParagraphAlignment(ParagraphAlignment.Center);
					break;
				default:
					m_TextLayout.SetParagraphAlignment(ParagraphAlignment.Near);
					break;
			}
		}

		/// <summary>
		/// Maps the listed names one by one; any other value, Normal included, gives
		/// FontWeight.Normal.
		/// </summary>
		public static FontWeight FontWeightToDXFontWeight(C1FontWeight fontWeight)
		{
			switch (fontWeight)
			{
				case C1FontWeight.Black:		return FontWeight.Black;
				case C1FontWeight.Bold:			return FontWeight.Bold;
				case C1FontWeight.ExtraBlack:	return FontWeight.ExtraBlack;
				case C1FontWeight.ExtraBold:	return FontWeight.ExtraBold;
				case C1FontWeight.ExtraLight:	return FontWeight.ExtraLight;
				case C1FontWeight.Light:		return FontWeight.Light;
				case C1FontWeight.Medium:		return FontWeight.Medium;
				case C1FontWeight.SemiBold:		return FontWeight.SemiBold;
				case C1FontWeight.SemiLight:	return FontWeight.SemiLight;
				case C1FontWeight.Thin:			return FontWeight.Thin;
			}

			return FontWeight.Normal;	// Regular
		}

		/// <summary>
		/// Only Italic is carried over; every other style becomes Normal.
		/// </summary>
		public static DirectWrite.FontStyle FontStyleToDXFontStyle(C1FontStyle fontStyle)
		{
			switch (fontStyle)
			{
				case C1FontStyle.Italic:	return DirectWrite.FontStyle.Italic;
			}

			return DirectWrite.FontStyle.Normal;	// Regular
		}

		/// <summary>
		/// A point is 1/72 inch and a DIP 1/96 inch, so 12 points give 16 DIPs.
		/// </summary>
		public static float FontSizeToDXFontSize(float fontSize)
		{
			return (float)Unit.Convert(fontSize, UnitTypeEnum.Point, UnitTypeEnum.Dip);
		}

		public static string CultureToDXLocaleName(CultureInfo culture)
		{
			// A null culture yields string.Empty, and otherwise the culture name such as "en-US".
			if (culture != null)
				return culture.Name;

			return string.Empty;
		}

		public override void Dispose()
		{
			if (m_TextLayout != null)
			{
				// Nulling the field makes a second Dispose do nothing.
				m_TextLayout.Dispose();
				m_TextLayout = null;
			}
		}

		/// <summary>
		/// Applies only font family, size, style, weight and locale to the range. The layout
		/// already carries the defaults from tf, so equal values are skipped.
		/// </summary>
		public override void SetFormat(int startPosition, int length, IC1TextFormat textFormat, IList<C1FragmentHighlight> highlight)
		{
			TextRange textRange = new TextRange(startPosition, length);

			// If differs from default value
			string fontName = textFormat.FontName;
			if (fontName != _defFontName)
				m_TextLayout.SetFontFamilyName(fontName, textRange);

			float fontSize = textFormat.FontSize;
			// Sizes are compared in points, before conversion to DIPs.
			if (fontSize != _defFontSize)
				m_TextLayout.SetFontSize(FontSizeToDXFontSize(fontSize), textRange);

			C1FontStyle fontStyle = textFormat.FontStyle;
			if (fontStyle != _defFontStyle)
				m_TextLayout.SetFontStyle(FontStyleToDXFontStyle(fontStyle), textRange);

			C1FontWeight fontWeight = textFormat.FontWeight;
			if (fontWeight != _defFontWeight)
				m_TextLayout.SetFontWeight(FontWeightToDXFontWeight(fontWeight), textRange);

			CultureInfo culture = textFormat.Culture;
			// Cultures are compared with Utils.IsCulturesSame rather than by reference.
			if (!Utils.IsCulturesSame(culture, _defCulture))
				m_TextLayout.SetLocaleName(CultureToDXLocaleName(culture), textRange);
		}

		/// <summary>
		/// Measure text layout
		/// </summary>
		public override Metrics Measure()
		{
			TextMetrics txtMetrics;
			// Copies height, width and line count straight from DirectWrite's TextMetrics.
			m_TextLayout.GetMetrics(out txtMetrics);

			Metrics m;
			m.Height = txtMetrics.Height;
			m.Width = txtMetrics.Width;
			m.LineCount = txtMetrics.LineCount;
			return m;
		}


		public override MetricsEx MeasureEx()
		{
			TextMetrics txtMetrics;
			m_TextLayout.GetMetrics(out txtMetrics);

			MetricsEx res = new MetricsEx();
			res.Metrics = new Metrics()
			{
				Height = txtMetrics.Height,
				Width= txtMetrics.Width,
				LineCount= txtMetrics.LineCount,
			};
			// Lines is filled only when at least one line is reported and line metrics are
			// available.
			if (txtMetrics.LineCount <= 0)
				return res;

			LineMetrics[] lineMetrics = m_TextLayout.GetLineMetrics();
			if (lineMetrics == null || lineMetrics.Length <= 0)
				return res;

			res.Lines = new MetricsEx.Line[lineMetrics.Length];
			// One entry per layout line. Length counts the line's characters including its
			// trailing whitespace and newline, which are also reported separately.
			for (int i = 0; i < lineMetrics.Length; i++)
			{
				res.Lines[i].Height = lineMetrics[i].Height;
				res.Lines[i].Length = lineMetrics[i].Length;
				res.Lines[i].NewlineLength = lineMetrics[i].NewlineLength;
				res.Lines[i].TrailingWhitespaceLength = lineMetrics[i].TrailingWhitespaceLength;
			}

			return res;
		}

		/// <summary>
		/// Hit Testing a coordinate
		/// </summary>
		public override HitTestInfo HitTest(double x, double y)
		{
			CheckHeight();	// MaxHeight is maintained at real-time

			Bool isTrailingHit;
			Bool isInside;
			// x and y are relative to the layout's origin; the hit cluster's bounds come back in
			// the same space.
			HitTestMetrics hitTest = m_TextLayout.HitTestPoint((float)x, (float)y, out isTrailingHit, out isInside);

			HitTestInfo res = new HitTestInfo();
			res.StartPosition = hitTest.TextPosition;
			res.Length = hitTest.Length;
			res.BidiLevel = hitTest.BidiLevel;
			res.Bounds = new Windows.Foundation.Rect(
				hitTest.Left, hitTest.Top, hitTest.Width, hitTest.Height);
			res.IsInside = isInside;
			res.IsText = hitTest.IsText;
			res.IsTrailingHit = isTrailingHit;
			res.IsTrimmed = hitTest.IsTrimmed;
			return res;
		}

		public override Windows.Foundation.Rect HitTestTextPosition(int textPosition, bool isTrailingHit)
		{
			CheckHeight();	// MaxHeight is maintained at real-time

			float left, top;
			HitTestMetrics hitTest = m_TextLayout.HitTestTextPosition(textPosition, isTrailingHit, out left, out top);

			// Builds a zero-width caret rectangle at the position's left and top, as tall as the
			// hit cluster.
			return new Windows.Foundation.Rect(left, top, 0.0d, hitTest.Height);
		}

		public override void BuildSelection(IC1TextSelectionContext ctx)
		{
			CheckHeight();	// MaxHeight is maintained at real-time

			// One rectangle for each run of the whole text, measured from origin 0,0; cluster
			// metrics are fetched lazily, only when a rectangle is partly selected.
			HitTestMetrics[] testMetrics = m_TextLayout.HitTestTextRange(0, int.MaxValue, 0, 0);
			ClusterMetrics[] clusterMetrics = null;

			List<C1TextRange> textRanges = new List<C1TextRange>();

			for (int i = 0; i < testMetrics.Length; i++)
			{
				HitTestMetrics hm = testMetrics[i];
				Windows.Foundation.Rect hmBounds = new Windows.Foundation.Rect(hm.Left, hm.Top, hm.Width, hm.Height);

				// totally within selection area
				if (ctx.ContainsTextBlock(hmBounds))
				{
					// A rectangle fully inside the selection is taken whole, with no per-cluster
					// work.
					C1TextRange hmTextRange = new C1TextRange(hm.TextPosition, hm.Length);
					textRanges.Add(hmTextRange);
					ctx.AddTextRange(hmTextRange, hmBounds);
					continue;
				}

				// partially within selection area
				if (ctx.IntersectsWithTextBlock(hmBounds) == false)
					continue;

				// calculate cluster metrics
				if (clusterMetrics == null)
					clusterMetrics = m_TextLayout.GetClusterMetrics();

				// char by char check from start
				double x = hmBounds.X;
				// Finds the cluster where the rectangle starts by summing cluster lengths. With
				// lengths 1,2,1 and TextPosition 3, it stops at cluster 2 with charPos 3.
				int cluster = 0;
				int charPos = 0;
				while (charPos < hm.TextPosition)
				{
					charPos += clusterMetrics[cluster].Length;
					cluster++;
				}

				// From here on, charPos counts characters relative to the rectangle's start.
				charPos = 0;
				while (charPos < hm.Length)
				{
					// char by char check - single hit for partially selected char
					while (charPos < hm.Length)
					{
						// Walks clusters left to right from the rectangle's left edge, advancing x
						// before the test, and stops at the first cluster the context reports as
						// selected.
						Windows.Foundation.Rect area = new Windows.Foundation.Rect(x, hm.Top, clusterMetrics[cluster].Width, hm.Height);
						x += clusterMetrics[cluster].Width;

						// char is selected
						if (ctx.ContainsChar(area))
							break;

						charPos += clusterMetrics[cluster].Length;
						cluster++;
					}

					// for whole region of the character
					if (charPos >= hm.Length)
						continue;
					else
					{
						// lookup for continuous selected area (TFS #145099)
						int startCharPos = charPos;
						// x has already moved past the first selected cluster, so its width is
						// taken back to start the rectangle at that cluster's left edge.
						double startX = x - clusterMetrics[cluster].Width;
						// Takes in the first selected cluster, then extends the run while the
						// following clusters are selected. With 5-wide single-character clusters
						// where clusters 2 and 3 are selected, startX is 10 and the loop ends at x
						// 20, giving position 2, length 2 and width 10.
						charPos += clusterMetrics[cluster].Length;
						cluster++;
						while (charPos < hm.Length)
						{
							// char is not selected
							Windows.Foundation.Rect area = new Windows.Foundation.Rect(x, hm.Top, clusterMetrics[cluster].Width, hm.Height);
							if (ctx.ContainsChar(area) == false)
								break;
							x += clusterMetrics[cluster].Width;

							charPos += clusterMetrics[cluster].Length;
							cluster++;
						}

						C1TextRange hmTextRange = new C1TextRange(hm.TextPosition + startCharPos, charPos - startCharPos);
						ctx.AddTextRange(hmTextRange, new Windows.Foundation.Rect(startX, hmBounds.Y, x - startX, hmBounds.Height));
						textRanges.Add(hmTextRange);

						if (charPos >= hm.Length)
							continue;

						// The cluster that ended the run is known to be unselected and x was not
						// advanced past it, so it is skipped before the search for the next run.
						x += clusterMetrics[cluster].Width;
						charPos += clusterMetrics[cluster].Length;
						cluster++;
					}
				}
			}

			// sort parts of text layout range in text position ascending order
			if (textRanges.Count > 0)
			{
				// Whole and partial ranges arrive in hit-test order, so they are sorted by start
				// before being grouped into one block range.
				textRanges.Sort(C1TextRangeComparer.Instance);
				ctx.AddTextBlockRange(new C1TextBlockRange(textRanges));
			}
		}

		/// <summary>
		/// Access internal text layout
		/// </summary>
		public TextLayout DWTextLayout { get { return m_TextLayout; } }

		private class C1TextRangeComparer : IComparer<C1TextRange>
		{
			public int Compare(C1TextRange x, C1TextRange y)
			{
				// Text positions are non-negative, so the difference cannot overflow.
				return x.StartPosition - y.StartPosition;
			}

			/// <summary>
			/// The comparer holds no state, so one shared instance serves every sort.
			/// </summary>
			public static readonly C1TextRangeComparer Instance = new C1TextRangeComparer();
		}
	}
}
