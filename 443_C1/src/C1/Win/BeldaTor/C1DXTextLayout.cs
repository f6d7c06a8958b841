/*
 * Wraps a DirectWrite text layout that is built from a Style. Init fixes the default font,
 * culture, flow, reading direction and alignment. SetStyle then overrides font properties per span
 * and, unless the layout is measure-only, attaches a Range as the DirectWrite drawing effect.
 * Paragraph highlights first split that Range into pieces. Draw runs the layout through a
 * TextRenderer, which maps each effect pointer back to its Range in _drawingEffects to paint
 * backgrounds, glyphs, underlines and strikethroughs. Measure, HitTest, HitTestTextPosition and
 * BuildSelection query the same native layout, and Dispose releases it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using C1.Util.DX;
using C1.Util.DX.DirectWrite;
using C1.Win.BeldaTor.Graphics;
using C1.Win.Interop;
using DirectWrite = C1.Util.DX.DirectWrite;

namespace C1.Win.BeldaTor
{
	public class C1DXTextLayout : IDisposable
	{
		#region private structs

		/// <summary>
		/// A span of text positions with its base Style and the highlight colors painted over it.
		/// EndPosition is inclusive, so start 5 with length 3 ends at 7.
		/// </summary>
		private class Range
		{
			public int StartPosition;
			public int Length;
			public Style Style;
			public ColorStack BackColor = new ColorStack();
			public ColorStack ForeColor = new ColorStack();

			public int EndPosition { get { return StartPosition + Length - 1; } }

			/// <summary>
			/// Pushes the highlight's back and fore colors onto the two stacks, following
			/// ColorStack's rules.
			/// </summary>
			public void MixWith(C1HighlightAttrs attrs)
			{
				BackColor.MixWith(attrs.BackColor);
				ForeColor.MixWith(attrs.ForeColor);
			}

			/// <summary>
			/// Copies the style and both color stacks but not the position or length, which callers
			/// set on the copy afterwards.
			/// </summary>
			public Range Clone()
			{
				Range result = new Range();
				result.Style = Style;
				result.BackColor.AddRange(BackColor);
				result.ForeColor.AddRange(ForeColor);
				return result;
			}
		}

		/// <summary>
		/// Colors are painted in list order, bottom first. Invisible colors are ignored, and an
		/// opaque color clears everything before it, so the stack only holds colors that can still
		/// show.
		/// </summary>
		private class ColorStack : List<Color>
		{
			public void MixWith(Color color)
			{
				if (!C1Colors.IsVisible(color))
					return;
				if (C1Colors.IsOpaque(color))
					Clear();
				Add(color);
			}
		}

		private class Ranges : List<Range>
		{
			public void Add(int startPosition, int length, Style style)
			{
				Add(new Range { StartPosition = startPosition, Length = length, Style = style });
			}

			/// <summary>
			/// Highlights are applied in list order, so colors from later highlights land on top of
			/// the stacks.
			/// </summary>
			public void MixWith(IList<C1ParagraphHighlight> phl)
			{
				foreach (C1ParagraphHighlight ph in phl)
					MixWith(ph);
			}

			/// <summary>
			/// Walks this list and the highlight's text ranges together, both in position order.
			/// Ranges are split at highlight borders so that each piece lies wholly inside or
			/// wholly outside a highlight span, and only the inside pieces get the colors. The list
			/// must hold at least one range.
			/// </summary>
			private void MixWith(C1ParagraphHighlight ph)
			{
				int i1 = 0;
				int i2;
				// The loop starts from the highlight-range index that FindTextRange returns for
				// the first range's start.
				ph.Range.FindTextRange(this[0].StartPosition, out i2);
				int last = this[Count - 1].EndPosition;
				// The loop stops when either list runs out or the next highlight span begins after
				// the last covered position.
				while (i1 < Count && i2 < ph.Range.Count && ph.Range[i2].StartPosition <= last)
				{
					// Skips ranges that end before the current highlight span starts.
					while (i1 < Count && this[i1].EndPosition < ph.Range[i2].StartPosition)
						++i1;
					// Split on the left if needed
					if (this[i1].StartPosition < ph.Range[i2].StartPosition)
					{
						// Example: the range covers 0..9 and the highlight starts at 4. The copy
						// becomes 0..3 with length 4, the original becomes 4..9 with length 6, and
						// the copy is inserted in front so i1 moves to the original.
						var oldRange = this[i1].Clone();
						oldRange.StartPosition = this[i1].StartPosition;
						oldRange.Length = ph.Range[i2].StartPosition - this[i1].StartPosition;
						this[i1].StartPosition = ph.Range[i2].StartPosition;
						this[i1].Length -= oldRange.Length;
						Insert(i1, oldRange);
						++i1;
					}
					// Each range that ends inside the highlight span is fully covered, so its
					// colors are mixed whole.
					while (i1 < Count && this[i1].EndPosition <= ph.Range[i2].EndPosition)
					{
						this[i1].MixWith(ph.Attrs);
						++i1;
					}
					// Split on the right if needed
					if (i1 < Count)
					{
						// This range starts inside the highlight span but ends past it, so it is
						// cut at the span's end.
						if (this[i1].StartPosition <= ph.Range[i2].EndPosition)
						{
							if (this[i1].EndPosition > ph.Range[i2].EndPosition)
							{
								// Example: the highlight covers 4..7 and the range covers 4..9.
								// The copy becomes 8..9 with length 2 and stays unmixed. The
								// original is trimmed to 4..7, length 4, and mixed, and the copy
								// goes after it, where i1 now points.
								var oldRange = this[i1].Clone();
								oldRange.StartPosition = ph.Range[i2].EndPosition + 1;
								oldRange.Length = this[i1].EndPosition - ph.Range[i2].EndPosition;
								this[i1].Length = ph.Range[i2].EndPosition - this[i1].StartPosition + 1;
								this[i1].MixWith(ph.Attrs);
								++i1;
								Insert(i1, oldRange);
							}
						}
					}
					// i1 is not reset for the next span, because both lists advance in position
					// order.
					++i2;
				}
			}
		}

		/// <summary>
		/// A scoped rotation of the graphics context, used in a using block. Dispose puts back the
		/// transform that was saved when it was built.
		/// </summary>
		private struct Transform : IDisposable
		{
			/// <summary>
			/// Indexed by the numeric value of GlyphOrientationAngle.
			/// </summary>
			private static readonly int[] s_Angles = new [] { 0, 90, 180, 270 };

			private C1DXGraphics m_Graphics;
			private Matrix3x2 m_oldTransform;

			public Transform(C1DXGraphics graphics, GlyphOrientationAngle glyphOrientationAngle, bool isSideways, Point2F rotationPoint)
			{
				m_Graphics = graphics;
				int angle = s_Angles[(int) glyphOrientationAngle];
				// Sideways runs get an extra quarter turn, so Angle0Degrees with isSideways gives
				// 90.
				if (isSideways)
					angle += 90;
				// With no rotation the graphics reference is cleared, so Dispose leaves the
				// context untouched.
				if (angle == 0)
				{
					m_Graphics = null;
					m_oldTransform = Matrix3x2.Identity;
					return;
				}
				m_oldTransform = graphics.Context.Transform;
				// The rotation about rotationPoint is multiplied in front of the existing
				// transform, so it is applied in layout coordinates before the caller's transform.
				m_Graphics.Context.Transform =
					Matrix3x2.Rotation(angle, rotationPoint) * m_oldTransform;
			}

			public void Dispose()
			{
				if (m_Graphics != null)
				{
					m_Graphics.Context.Transform = m_oldTransform;
					m_Graphics = null;
				}
			}
		}

		/// <summary>
		/// Callbacks that DirectWrite invokes during _textLayout.Draw. TextLayout and Graphics must
		/// be set before drawing starts.
		/// </summary>
		private class TextRenderer : TextRendererBase
		{
			public C1DXTextLayout TextLayout;
			public C1DXGraphics Graphics;

			/// <summary>
			/// Maps an advance width and a perpendicular offset into x and y by reading direction.
			/// For example, BottomToTop with width 10 and offset 2 gives (-2, -10).
			/// </summary>
			private void GetOffsets(ReadingDirection readingDirection, double width, double offset, out double offsetX, out double offsetY)
			{
				switch (readingDirection)
				{
					case ReadingDirection.RightToLeft:
						offsetX = -width;
						offsetY = offset;
						break;
					case ReadingDirection.TopToBottom:
						offsetX = offset;
						offsetY = width;
						break;
					case ReadingDirection.BottomToTop:
						offsetX = -offset;
						offsetY = -width;
						break;
					default: // ReadingDirection.LeftToRight
						offsetX = width;
						offsetY = offset;
						break;
				}
			}

			/// <summary>
			/// Finds the run's Range, builds a background rectangle from font metrics and glyph
			/// advances, fills the background layers, then draws the glyphs once per foreground
			/// layer.
			/// </summary>
			public override HResult DrawGlyphRun(
				object clientDrawingContext,
				float baselineOriginX, float baselineOriginY,
				C1.Util.DX.Direct2D.MeasuringMode measuringMode,
				GlyphRun glyphRun,
				GlyphRunDescription glyphRunDescription,
				IntPtr clientDrawingEffectPtr)
			{
				if (glyphRun.GlyphCount == 0)
					return HResult.Ok;
				Range range = null;
				// Runs with no registered effect are not drawn at all, glyphs included.
				// Measure-only layouts never register effects.
				if (clientDrawingEffectPtr != IntPtr.Zero)
					TextLayout._drawingEffects.TryGetValue(clientDrawingEffectPtr, out range);
				if (range == null)
					return HResult.Ok;
				RectF rect = RectF.Empty;
				TextRange textRange;
				// Metrics come from the font that matches the run's face in the font collection at
				// the run's text position.
				using (FontCollection fontCollection = TextLayout._textLayout.GetFontCollection(glyphRunDescription.TextPosition, out textRange))
				using (DirectWrite.Font font = fontCollection.GetFontFromFontFace(glyphRun.FontFace))
				{
					FontMetrics metrics = font.Metrics;
					if (glyphRun.IsSideways)
					{
						// For sideways runs, the cell height is ascent plus descent, scaled from
						// design units and centred on the baseline. For example, size 16 with
						// ascent 1800, descent 200 and 2048 units per em gives 15.625, or about
						// 7.8 on each side.
						float height = glyphRun.FontSize * (metrics.Ascent + metrics.Descent) / metrics.DesignUnitsPerEm;
						rect.Top = baselineOriginY - height / 2;
						rect.Bottom = baselineOriginY + height / 2;
					}
					else
					{
						// Horizontal runs extend the ascent above the baseline and the descent
						// below it, both scaled to the font size.
						rect.Top = baselineOriginY - glyphRun.FontSize * metrics.Ascent / metrics.DesignUnitsPerEm;
						rect.Bottom = baselineOriginY + glyphRun.FontSize * metrics.Descent / metrics.DesignUnitsPerEm;
					}
					rect.Left = baselineOriginX;
					rect.Right = rect.Left;
					// The rectangle's width is the sum of the glyph advances in the run.
					for (int i = 0; i < glyphRun.GlyphCount; ++i)
						rect.Right += glyphRun.Advances[i];
				}
				// Sideways runs are turned 90 degrees about the baseline origin so the
				// horizontally computed rectangle lines up with the rotated glyphs.
				using (new Transform(Graphics, GlyphOrientationAngle.Angle0Degrees, glyphRun.IsSideways, new Point2F(baselineOriginX, baselineOriginY)))
				{
					Color backColor = range.Style.BackColor;
					var r = new Rect(rect.X, rect.Y, rect.Width, rect.Height);
					// The style's back color wins over the style's brush, which is used only when
					// the back color is transparent. Highlight back colors are then layered on
					// top.
					if (!C1Colors.IsTransparent(backColor))
						Graphics.FillRectangle(backColor, r);
					else
					{
						C1Brush brush = range.Style.Brush;
						if (brush != null)
							Graphics.FillRectangle(brush, r);
					}
					foreach (Color backColor2 in range.BackColor)
						Graphics.FillRectangle(backColor2, r);

					// The base fore color is drawn first. Each highlight fore color then redraws
					// the same glyphs over it, so an opaque highlight hides the base color.
					Color foreColor = range.Style.ForeColor;
					if (C1Colors.IsVisible(foreColor))
					{
						Graphics.SolidBrush.SetColor(new ColorF(foreColor));
						Graphics.Context.DrawGlyphRun(new Point2F(baselineOriginX, baselineOriginY), glyphRun, glyphRunDescription, Graphics.SolidBrush, measuringMode);
					}
					foreach (Color foreColor2 in range.ForeColor)
					{
						Graphics.SolidBrush.SetColor(new ColorF(foreColor2));
						Graphics.Context.DrawGlyphRun(new Point2F(baselineOriginX, baselineOriginY), glyphRun, glyphRunDescription, Graphics.SolidBrush, measuringMode);
					}
				}
				return HResult.Ok;
			}

			/// <summary>
			/// The line takes the Range style's fore color, or black when no Range is found, and is
			/// skipped if that color is invisible. Horizontal lines run from the origin at the
			/// baseline plus the offset, leftward for RightToLeft. Vertical lines run downward from
			/// the origin, shifted left by the offset.
			/// </summary>
			public override HResult DrawUnderline(
				object clientDrawingContext,
				float baselineOriginX, float baselineOriginY,
				ref Underline underline,
				IntPtr clientDrawingEffectPtr)
			{
				Range range = null;
				if (clientDrawingEffectPtr != IntPtr.Zero)
					TextLayout._drawingEffects.TryGetValue(clientDrawingEffectPtr, out range);
				Color foreColor = C1Colors.Black;
				if (range != null)
					foreColor = range.Style.ForeColor;
				if (C1Colors.IsVisible(foreColor))
				{
					switch (underline.ReadingDirection)
					{
						case ReadingDirection.LeftToRight:
							Graphics.DrawLine(
								baselineOriginX, baselineOriginY + underline.Offset,
								baselineOriginX + underline.Width, baselineOriginY + underline.Offset,
								foreColor, underline.Thickness, LineStyle.Solid);
							break;
						case ReadingDirection.RightToLeft:
							Graphics.DrawLine(
								baselineOriginX, baselineOriginY + underline.Offset,
								baselineOriginX - underline.Width, baselineOriginY + underline.Offset,
								foreColor, underline.Thickness, LineStyle.Solid);
							break;
						case ReadingDirection.TopToBottom:
						case ReadingDirection.BottomToTop: // vertical case
							Graphics.DrawLine(
								baselineOriginX - underline.Offset, baselineOriginY,
								baselineOriginX - underline.Offset, baselineOriginY + underline.Width,
								foreColor, underline.Thickness, LineStyle.Solid);
							break;
					}
				}
				return HResult.Ok;
			}

			/// <summary>
			/// Uses the same color rules and geometry as DrawUnderline, with the strikethrough's
			/// offset, width and thickness.
			/// </summary>
			public override HResult DrawStrikethrough(
				object clientDrawingContext,
				float baselineOriginX, float baselineOriginY,
				ref Strikethrough strikethrough,
				IntPtr clientDrawingEffectPtr)
			{
				Range range = null;
				if (clientDrawingEffectPtr != IntPtr.Zero)
					TextLayout._drawingEffects.TryGetValue(clientDrawingEffectPtr, out range);
				Color foreColor = C1Colors.Black;
				if (range != null)
					foreColor = range.Style.ForeColor;
				if (C1Colors.IsVisible(foreColor))
				{
					switch (strikethrough.ReadingDirection)
					{
						case ReadingDirection.LeftToRight:
							Graphics.DrawLine(
								baselineOriginX, baselineOriginY + strikethrough.Offset,
								baselineOriginX + strikethrough.Width, baselineOriginY + strikethrough.Offset,
								foreColor, strikethrough.Thickness, LineStyle.Solid);
							break;
						case ReadingDirection.RightToLeft:
							Graphics.DrawLine(
								baselineOriginX, baselineOriginY + strikethrough.Offset,
								baselineOriginX - strikethrough.Width, baselineOriginY + strikethrough.Offset,
								foreColor, strikethrough.Thickness, LineStyle.Solid);
							break;
						case ReadingDirection.TopToBottom:
						case ReadingDirection.BottomToTop: // vertical case
							Graphics.DrawLine(
								baselineOriginX - strikethrough.Offset, baselineOriginY,
								baselineOriginX - strikethrough.Offset, baselineOriginY + strikethrough.Width,
								foreColor, strikethrough.Thickness, LineStyle.Solid);
							break;
					}
				}
				return HResult.Ok;
			}

			/// <summary>
			/// Inline objects are not drawn; DirectWrite gets NotImplemented.
			/// </summary>
			public override HResult DrawInlineObject(
				object clientDrawingContext,
				float originX, float originY,
				InlineObject inlineObject,
				bool isSideways, bool isRightToLeft,
				IntPtr clientDrawingEffectPtr)
			{
				return HResult.NotImplemented;
			}

			/// <summary>
			/// Reports one pixel per DIP, so DirectWrite applies no extra DPI scaling.
			/// </summary>
			public override float GetPixelsPerDip(object clientDrawingContext)
			{
				return 1;
			}

			/// <summary>
			/// Returns the live context transform, so DirectWrite sees any rotation that Transform
			/// has applied.
			/// </summary>
			public override Matrix3x2 GetCurrentTransform(object clientDrawingContext)
			{
				return Graphics.Context.Transform;
			}
		}

		#endregion

		/// <summary>
		/// The laid-out size and line count, copied from the native text metrics by Measure.
		/// </summary>
		public struct Metrics
		{
			public double Width;
			public double Height;
			public int    LineCount;
		}

		/// <summary>
		/// The four boolean properties are packed into bits of _flags using the c_flg constants.
		/// </summary>
		public struct HitTestInfo // HitTestMetrics
		{
			public const int c_flgIsText        = 0x0001;
			public const int c_flgIsTrimmed     = 0x0002;
			public const int c_flgIsTrailingHit = 0x0004;
			public const int c_flgIsInside      = 0x0008;

			private int _flags;
			public int StartPosition;
			public int Length;
			public Rect Bounds;
			public int BidiLevel;

			public bool IsText
			{
				get { return Utils.GetFlag(_flags, c_flgIsText); }
				set { Utils.SetFlag(ref _flags, c_flgIsText, value); }
			}

			public bool IsTrimmed
			{
				get { return Utils.GetFlag(_flags, c_flgIsTrimmed); }
				set { Utils.SetFlag(ref _flags, c_flgIsTrimmed, value); }
			}

			public bool IsTrailingHit
			{
				get { return Utils.GetFlag(_flags, c_flgIsTrailingHit); }
				set { Utils.SetFlag(ref _flags, c_flgIsTrailingHit, value); }
			}

			public bool IsInside
			{
				get { return Utils.GetFlag(_flags, c_flgIsInside); }
				set { Utils.SetFlag(ref _flags, c_flgIsInside, value); }
			}

			/// <summary>
			/// The caret position for the hit. A trailing hit moves past the cluster, so start 5
			/// with length 2 gives 7.
			/// </summary>
			public int TextPosition { get { return IsTrailingHit ? (StartPosition + Length) : StartPosition; } }
		}

		/// <summary>
		/// Orders ranges by start position, which BuildSelection needs before building a paragraph
		/// range.
		/// </summary>
		private class C1TextRangeComparer : IComparer<C1TextRange>
		{
			public static readonly C1TextRangeComparer Instance = new C1TextRangeComparer();

			public int Compare(C1TextRange x, C1TextRange y)
			{
				return x.StartPosition - y.StartPosition;
			}
		}

		/// <summary>
		/// When true, SetStyle stops after the font properties: no decorations, effects or
		/// highlight splitting are set, and _drawingEffects stays null.
		/// </summary>
		private bool _measureOnly = false;
		private TextLayout1 _textLayout;
		/// <summary>
		/// Defaults from the constructor's style, kept so that SetStyle only sets properties that
		/// differ from them.
		/// </summary>
		private string            _defFontName;
		private FontWeight        _defFontWeight;
		private FontStyle         _defFontStyle;
		private float             _defFontSize;
		private CultureInfo       _defCulture;
		/// <summary>
		/// Maps each pointer returned by SetDrawingEffect to its Range, so the renderer callbacks
		/// can find the style and colors for a run.
		/// </summary>
		private Dictionary<IntPtr, Range> _drawingEffects;

		/// <summary>
		/// context.Handle must be a DirectWrite Factory, because the cast throws for any other
		/// type.
		/// </summary>
		public C1DXTextLayout(IC1TextMeasurementContext context, string text, Style style, double maxWidth, double maxHeight, bool gdiCompatible, bool measureOnly)
		{
			_measureOnly = measureOnly;
			Init((C1.Util.DX.DirectWrite.Factory)context.Handle, text, style, maxWidth, maxHeight, gdiCompatible);
		}

		private void Init(C1.Util.DX.DirectWrite.Factory factory, string text, Style style, double maxWidth, double maxHeight, bool gdiCompatible)
		{
			_defFontName = style.FontName;
			_defFontWeight = style.FontWeight;
			_defFontStyle = style.FontStyle;
			_defFontSize = style.FontSize;
			_defCulture = style.Culture;
			Direction direction = style.Direction;
			using (TextFormat format = TextFormat.Create(
				factory,
				_defFontName,
				null,
				FontWeightToDXFontWeight(_defFontWeight),
				FontStyleToDXFontStyle(_defFontStyle),
				FontStretch.Normal,
				FontSizeToDXFontSize(_defFontSize),
				CultureToDXLocaleName(_defCulture)))
			{
				// In HorizontalTB, lines stack top to bottom and characters read by Direction.
				// Otherwise lines flow left to right and characters read top to bottom, or bottom
				// to top for RTL.
				if (style.WritingMode == WritingMode.HorizontalTB)
				{
					format.SetFlowDirection(FlowDirection.TopToBottom);
					switch (direction)
					{
						case Direction.RTL:
							format.SetReadingDirection(ReadingDirection.RightToLeft);
							break;
						default: // Direction.LTR
							format.SetReadingDirection(ReadingDirection.LeftToRight);
							break;
					}
				}
				else
				{
					format.SetFlowDirection(FlowDirection.LeftToRight);
					switch (direction)
					{
						case Direction.RTL:
							format.SetReadingDirection(ReadingDirection.BottomToTop);
							break;
						default: // Direction.LTR
							format.SetReadingDirection(ReadingDirection.TopToBottom);
							break;
					}
				}
				// Infinite limits are kept infinite instead of being cast, meaning no wrapping or
				// clipping bound.
				float width = double.IsPositiveInfinity(maxWidth) ? float.PositiveInfinity : (float)maxWidth;
				float height = double.IsPositiveInfinity(maxHeight) ? float.PositiveInfinity : (float)maxHeight;
				// Actually we do not need a LineHeight, because we can obtain it from GetMetrics()
				_textLayout = TextLayout1.Create(
					factory,
					text,
					format,
					width, height,
					1,
					!gdiCompatible);
			}
			// The effect map exists only for layouts that will be drawn.
			if (!_measureOnly)
				_drawingEffects = new Dictionary<IntPtr, Range>();
			// Near maps to Leading, Far to Trailing, and both justify modes to Justified. Any
			// other value falls back to Leading.
			switch(style.TextAlignHorz)
			{
				case AlignHorzEnum.Center:
					_textLayout.SetTextAlignment(TextAlignment.Center);
					break;
				case AlignHorzEnum.Far:
					_textLayout.SetTextAlignment(TextAlignment.Trailing);
					break;
				case AlignHorzEnum.Justify:
				case AlignHorzEnum.JustifyChars:
					_textLayout.SetTextAlignment(TextAlignment.Justified);
					break;
				default:
					_textLayout.SetTextAlignment(TextAlignment.Leading);
					break;
			}
			// Bottom maps to Far and Center to Center; any other value gives Near.
			switch(style.TextAlignVert)
			{
				case AlignVertEnum.Bottom:
					_textLayout.SetParagraphAlignment(ParagraphAlignment.Far);
					break;
				case AlignVertEnum.Center:
					_textLayout.SetParagraphAlignment(ParagraphAlignment.Center);
					break;
				default:
					_textLayout.SetParagraphAlignment(ParagraphAlignment.Near);
					break;
			}
		}

		/// <summary>
		/// Registers the Range as the drawing effect over its span. Dictionary.Add throws if the
		/// same key comes back twice.
		/// </summary>
		private void AddDrawingEffect(Range range)
		{
			IntPtr key = _textLayout.SetDrawingEffect(range, new TextRange(range.StartPosition, range.Length));
			_drawingEffects.Add(key, range);
		}

		/// <summary>
		/// A second call does nothing, because the layout reference is cleared.
		/// </summary>
		public virtual void Dispose()
		{
			if (_textLayout != null)
			{
				_textLayout.Dispose();
				_textLayout = null;
			}
		}

		/// <summary>
		/// Font family, size, style, weight and locale are set only where they differ from the
		/// defaults. Only Underline or Strikeout add a decoration. Without highlights the whole
		/// span gets one Range; otherwise Ranges splits it by the highlights and each piece becomes
		/// its own drawing effect.
		/// </summary>
		public void SetStyle(int startPosition, int length, Style style, IList<C1ParagraphHighlight> highlight)
		{
			var range = new TextRange(startPosition, length);
			string fontName = style.FontName;
			if (fontName != _defFontName)
				_textLayout.SetFontFamilyName(fontName, range);
			float fontSize = style.FontSize;
			if (fontSize != _defFontSize)
				_textLayout.SetFontSize(FontSizeToDXFontSize(fontSize), range);
			FontStyle fontStyle = style.FontStyle;
			if (fontStyle != _defFontStyle)
				_textLayout.SetFontStyle(FontStyleToDXFontStyle(fontStyle), range);
			FontWeight fontWeight = style.FontWeight;
			if (fontWeight != _defFontWeight)
				_textLayout.SetFontWeight(FontWeightToDXFontWeight(fontWeight), range);
			CultureInfo culture = style.Culture;
			if (!Utils.IsCulturesSame(culture, _defCulture))
				_textLayout.SetLocaleName(CultureToDXLocaleName(culture), range);
			if (_measureOnly)
				return;
			switch (style.TextDecoration)
			{
				case TextDecoration.Underline:
					_textLayout.SetUnderline(true, range);
					break;
				case TextDecoration.Strikeout:
					_textLayout.SetStrikethrough(true, range);
					break;
			}
			if (highlight == null || highlight.Count <= 0)
				AddDrawingEffect(new Range { Style = style, StartPosition = range.StartPosition, Length = range.Length });
			else
			{
				var ranges = new Ranges();
				ranges.Add(startPosition, length, style);
				ranges.MixWith(highlight);
				foreach (var item in ranges)
					AddDrawingEffect(item);
			}
		}

		/// <summary>
		/// Any weight not listed here maps to Normal.
		/// </summary>
		public static DirectWrite.FontWeight FontWeightToDXFontWeight(FontWeight fontWeight)
		{
			switch (fontWeight)
			{
			case FontWeight.Black:
				return DirectWrite.FontWeight.Black;
			case FontWeight.Bold:
				return DirectWrite.FontWeight.Bold;
			case FontWeight.ExtraBlack:
				return DirectWrite.FontWeight.ExtraBlack;
			case FontWeight.ExtraBold:
				return DirectWrite.FontWeight.ExtraBold;
			case FontWeight.ExtraLight:
				return DirectWrite.FontWeight.ExtraLight;
			case FontWeight.Light:
				return DirectWrite.FontWeight.Light;
			case FontWeight.Medium:
				return DirectWrite.FontWeight.Medium;
			case FontWeight.SemiBold:
				return DirectWrite.FontWeight.SemiBold;
			case FontWeight.SemiLight:
				return DirectWrite.FontWeight.SemiLight;
			case FontWeight.Thin:
				return DirectWrite.FontWeight.Thin;
			default:
				return DirectWrite.FontWeight.Normal;
			}
		}

		/// <summary>
		/// Only Italic is mapped; every other style maps to Normal.
		/// </summary>
		public static DirectWrite.FontStyle FontStyleToDXFontStyle(FontStyle fontStyle)
		{
			switch (fontStyle)
			{
			case FontStyle.Italic:
				return DirectWrite.FontStyle.Italic;
			default:
				return DirectWrite.FontStyle.Normal;
			}
		}

		/// <summary>
		/// Converts points to DIPs, so 12 pt becomes 16 DIPs, since a point is 1/72 inch and a DIP
		/// is 1/96 inch.
		/// </summary>
		public static float FontSizeToDXFontSize(float fontSize)
		{
			return (float)C1.Win.BeldaTor.Unit.Convert(fontSize,
				UnitTypeEnum.Point,
				UnitTypeEnum.Dip);
		}

		public static string CultureToDXLocaleName(CultureInfo culture)
		{
			// As far as we use culture only for font selection at the moment,
			// it is enough to provide only its ISO code.
			if (culture != null)
				return culture.Name;
			// A null culture gives an empty locale name.
			return string.Empty;
		}

		#region Layout building

		/// <summary>
		/// graphics must be a C1DXGraphics, because the cast throws otherwise. The renderer reads
		/// this layout's _drawingEffects for every run.
		/// </summary>
		public void Draw(C1Graphics graphics, double x, double y)
		{
			using (TextRenderer renderer = new TextRenderer
				{
					TextLayout = this,
					Graphics = (C1DXGraphics)graphics
				})
			{
				_textLayout.Draw(null, renderer, (float)x, (float)y);
			}
		}

		/// <summary>
		/// Copies the native layout metrics, truncating the line count to int.
		/// </summary>
		public Metrics Measure()
		{
			TextMetrics nativeMetrics;
			_textLayout.GetMetrics(out nativeMetrics);
			return new Metrics
				{
					Height = nativeMetrics.Height,
					Width = nativeMetrics.Width,
					LineCount = (int)nativeMetrics.LineCount
				};
		}

		/// <summary>
		/// Hit-tests a point, copying the native metrics and the trailing and inside flags into a
		/// HitTestInfo.
		/// </summary>
		public HitTestInfo HitTest(double x, double y)
		{
			Bool isTrailingHit, isInside;
			HitTestMetrics metrics = _textLayout.HitTestPoint(
				(float)x, (float)y,
				out isTrailingHit,
				out isInside);
			return new HitTestInfo
				{
					StartPosition = (int)metrics.TextPosition,
					Length = (int)metrics.Length,
					BidiLevel = (int)metrics.BidiLevel,
					Bounds = new Rect(metrics.Left, metrics.Top, metrics.Width, metrics.Height),
					IsInside = isInside,
					IsText = metrics.IsText,
					IsTrailingHit = isTrailingHit,
					IsTrimmed = metrics.IsTrimmed
				};
		}

		/// <summary>
		/// Returns a zero-width caret rectangle at the position, as tall as the hit metrics.
		/// </summary>
		public Rect HitTestTextPosition(int textPosition, bool isTrailingHit)
		{
			float pointX, pointY;
			HitTestMetrics metrics = _textLayout.HitTestTextPosition(textPosition, isTrailingHit, out pointX, out pointY);
			return new Rect(pointX, pointY, 0, metrics.Height);
		}

		/// <summary>
		/// Gets per-line hit metrics for the whole text. Lines that lie fully inside the selection
		/// area are added whole. Lines that only intersect it are scanned character by character
		/// for runs of contained characters. Cluster metrics are fetched once, on first need.
		/// </summary>
		public void BuildSelection(IC1TextSelectionContext ctx)
		{
			HitTestMetrics[] lines = _textLayout.HitTestTextRange(0, int.MaxValue, 0, 0);
			ClusterMetrics[] charBounds = null;
			List<C1TextRange> ranges = new List<C1TextRange>();
			for (int i1 = 0; i1 < lines.Length; ++i1)
			{
				HitTestMetrics ctm = lines[i1];
				Rect rect = new Rect(ctm.Left, ctm.Top, ctm.Width, ctm.Height);
				if (ctx.ContainsTextBlock(rect))
				{
					C1TextRange textRange = new C1TextRange((int)ctm.TextPosition, (int)ctm.Length);
					ranges.Add(textRange);
					ctx.AddTextRange(textRange, rect);
				}
				else if (ctx.IntersectsWithTextBlock(rect))
				{
					if (charBounds == null)
						charBounds = _textLayout.GetClusterMetrics();
					// x moves from the line's left edge by each character's width, in order.
					double x = rect.X;
					for (int i2 = 0; i2 < ctm.Length; ++i2)
					{
						Rect charRect = new Rect(x, ctm.Top,
							charBounds[i2 + (int)ctm.TextPosition].Width,
							ctm.Height);
						x += charBounds[i2 + (int)ctm.TextPosition].Width;
						if (ctx.ContainsChar(charRect))
						{
							// i3 marks the first contained character, and the inner loop extends
							// the run while characters stay contained. For example, if characters
							// 3 to 5 are contained, the range starts at TextPosition + 3 with
							// length 3.
							int i3 = i2++;
							double x1 = charRect.X;
							while (i2 < ctm.Length)
							{
								charRect = new Rect(
									x, ctm.Top,
									charBounds[i2 + (int)ctm.TextPosition].Width,
									ctm.Height);
								x += charBounds[i2 + (int)ctm.TextPosition].Width;
								if (!ctx.ContainsChar(charRect))
									break;
								++i2;
							}
							C1TextRange textRange = new C1TextRange((int)(ctm.TextPosition + i3), i2 - i3);
							// The run's rectangle spans from the first character's left edge to
							// the x reached after the run.
							ctx.AddTextRange(textRange, new Rect(x1, rect.Top, x - x1, rect.Height));
							ranges.Add(textRange);
						}
					}
				}
			}
			// Nothing is reported when no character was selected; otherwise all ranges go out
			// sorted as one paragraph range.
			if (ranges.Count > 0)
			{
				ranges.Sort(C1TextRangeComparer.Instance);
				ctx.AddParagraphRange(new C1ParagraphRange(ranges));
			}
		}
		#endregion
	}
}
