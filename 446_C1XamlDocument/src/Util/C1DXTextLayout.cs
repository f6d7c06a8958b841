/*
 * Lays out text with DirectWrite and paints it through a C1Graphics that also serves as the glyph
 * renderer. Each SetFormat call applies underline and strikethrough to a span and registers one or
 * more Range objects as drawing effects. Each effect is keyed in _drawingEffects by the pointer
 * that DirectWrite hands back during drawing. Highlights split a span into sub-ranges whose back
 * and fore colors are kept as stacks. Draw creates a TextRenderer1 whose callbacks look up the
 * Range for each glyph run or decoration line, fill backgrounds, then draw glyphs and lines. Init
 * must run before SetFormat because it creates the dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Util.DX;
using C1.Util.DX.DirectWrite;
using MeasuringMode = C1.Util.DX.Direct2D.MeasuringMode;
using Matrix = Windows.UI.Xaml.Media.Matrix;
using Windows.UI;

namespace C1.Xaml.Document.Util
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1DXTextLayout : C1DXMeasurementTextLayout
	{
		/// <summary>
		/// Callback object passed to the layout's Draw. TextLayout and Renderer must both be set
		/// before drawing, because every callback reads them.
		/// </summary>
		private class TextRenderer1 : TextRenderer1Base
		{
			/// <summary>
			/// Degrees, indexed by the integer value of GlyphOrientationAngle.
			/// </summary>
			static int[] s_Angles = new[] {0, 90, 180, 270};
			public C1DXTextLayout TextLayout;
			public IC1DXTextRenderer Renderer;

			public override HResult DrawGlyphRun(object clientDrawingContext,
				float baselineOriginX, float baselineOriginY,
				GlyphOrientationAngle orientationAngle, MeasuringMode measuringMode,
				GlyphRun glyphRun, GlyphRunDescription glyphRunDescription,
				IntPtr clientDrawingEffectPtr)
			{
				if (glyphRun.GlyphCount == 0)
					return HResult.Ok;

				ColorStack backentCs = null;
				ColorStack textentCs = null;

				// Without a registered effect, the run uses the layout's default fore color, a
				// transparent background and no brush.
				Color textColor = TextLayout.m_DefForeColor;
				Color backColor = C1Colors.Transparent;
				C1Brush textBrush = null;

				Range highlightRange;
				if (clientDrawingEffectPtr != IntPtr.Zero && TextLayout._drawingEffects.TryGetValue(clientDrawingEffectPtr, out highlightRange))
				{
					backentCs = highlightRange.BackColor;
					textentCs = highlightRange.ForeColor;
					textColor = highlightRange.TextFormat.ForeColor;
					backColor = highlightRange.TextFormat.BackColor;
					textBrush = highlightRange.TextFormat.Brush;
				}

				TextRange textRangePos;
				var fontContext = TextLayout.m_TextLayout.GetFontCollection(glyphRunDescription.TextPosition, out textRangePos);
				try
				{
					var font = fontContext.GetFontFromFontFace(glyphRun.FontFace);
					try
					{
						var metrics = font.Metrics;

						var widthRun = 0.0;
						for (var i = 0; i < glyphRun.GlyphCount; ++i)
							widthRun += glyphRun.Advances[i];

						// Odd bidi levels are right-to-left, so the run extends leftward from its
						// origin.
						var bRtl = (glyphRun.BidiLevel%2) != 0;

						double height, y, x;

						// For sideways or rotated runs, width and height swap: the box width
						// becomes the font's ascent-plus-descent height and its height becomes the
						// advance sum. For example, FontSize 12, ascent 1854, descent 434 and 2048
						// units per em give a width of 12*2288/2048 = 13.40625.
						if (glyphRun.IsSideways || orientationAngle != GlyphOrientationAngle.Zero)
						{
							var swap = widthRun;
							widthRun = (glyphRun.FontSize*(metrics.Ascent + metrics.Descent))
									/ metrics.DesignUnitsPerEm;

							if (bRtl)
								y = baselineOriginY - swap;
							else
								y = baselineOriginY;

							x = baselineOriginX;
							switch (orientationAngle)
							{
								case GlyphOrientationAngle.Zero:
									// A sideways run at angle zero has its box centred
									// horizontally on the origin.
									x -= widthRun/2;
									break;
								case GlyphOrientationAngle.Clockwise90:
									x -= (glyphRun.FontSize*metrics.Descent)
										/ metrics.DesignUnitsPerEm;
									break;
								case GlyphOrientationAngle.Clockwise180:
									break;
								case GlyphOrientationAngle.Clockwise270:
									break;
							}

							height = swap;
						}
						else
						{
							// Horizontal runs put the box top one ascent above the baseline. With
							// the numbers above that is 12*1854/2048 ≈ 10.86 DIPs, and the height
							// is 13.41.
							y = baselineOriginY - (glyphRun.FontSize * metrics.Ascent)
								/ metrics.DesignUnitsPerEm;

							height = (glyphRun.FontSize * (metrics.Ascent + metrics.Descent))
									/ metrics.DesignUnitsPerEm;

							if (bRtl)
								x = baselineOriginX - widthRun;
							else
								x = baselineOriginX;
						}

						var drawingRect = new Windows.Foundation.Rect(x, y, widthRun, height);

						// A non-transparent format back color fills the box; the brush is used
						// only when that color is transparent.
						if (!C1Colors.IsTransparent(backColor))
						{
							Renderer.Graphics.FillRectangle(backColor, drawingRect);
						}
						else
						{
							if (textBrush != null)
								Renderer.Graphics.FillRectangle(textBrush, drawingRect);
						}

						// Highlight back colors are painted over the format background in stack
						// order, so translucent layers blend in turn.
						if (backentCs != null)
						{
							foreach (var c in backentCs)
							{
								Renderer.Graphics.FillRectangle(c, drawingRect);
							}
						}

						int drawAngle = 0;
						Matrix saveTransform = Matrix.Identity;
						// Rotation is applied here only when the renderer asks for it. Sideways
						// runs get a further 90 degrees, so a sideways Clockwise90 run draws at
						// 180.
						if (Renderer.IsTransformShouldBeAppliedBeforeDrawGlyphRun(orientationAngle, glyphRun, glyphRunDescription))
						{
							drawAngle = s_Angles[(int) orientationAngle];
							if (glyphRun.IsSideways)
								drawAngle += 90;
						}

						if (drawAngle != 0)
						{
							saveTransform = Renderer.Graphics.Transform;
							// The rotation about the baseline origin comes before the saved
							// transform in the product, so it acts in layout space and the
							// existing transform applies on top. The saved matrix is restored
							// after the glyphs are drawn.
							var dx = Matrix3x2.Rotation(drawAngle, new Point2F(baselineOriginX, baselineOriginY)) * new Matrix3x2(saveTransform.M11, saveTransform.M12,saveTransform.M21, saveTransform.M22,saveTransform.M31, saveTransform.M32);
							Renderer.Graphics.Transform = new Matrix(dx.M11, dx.M12, dx.M21, dx.M22, dx.M31, dx.M32);
						}

						// Base glyphs are drawn in the format color first, then redrawn in each
						// highlight fore color in stack order.
						if (C1Colors.IsVisible(textColor))
						{
							Renderer.DrawGlyphRun(TextLayout, baselineOriginX, baselineOriginY,
								drawingRect, orientationAngle,
								glyphRun, glyphRunDescription,
								font, textColor, measuringMode);
						}
						
						if (textentCs != null)
						{
							foreach (var c in textentCs)
							{
								Renderer.DrawGlyphRun(TextLayout, baselineOriginX, baselineOriginY,
									drawingRect, orientationAngle,
									glyphRun, glyphRunDescription,
									font, c, measuringMode);
							}
						}

						if (drawAngle != 0)
						{
							Renderer.Graphics.Transform = saveTransform;
						}
						
					}
					finally
					{
						// The font and its font collection are released even if drawing throws.
						font.Dispose();
					}
				}
				finally
				{
					fontContext.Dispose();
				}

				return HResult.Ok;
			}


			public override HResult DrawGlyphRun(object clientDrawingContext, float baselineOriginX,
				float baselineOriginY, MeasuringMode measuringMode, GlyphRun glyphRun,
				GlyphRunDescription glyphRunDescription, IntPtr clientDrawingEffectPtr)
			{
				return DrawGlyphRun(clientDrawingContext, baselineOriginX, baselineOriginY,
					GlyphOrientationAngle.Zero, measuringMode,
					glyphRun, glyphRunDescription, clientDrawingEffectPtr);
			}

			public override HResult DrawInlineObject(object clientDrawingContext, float originX, float originY,
				GlyphOrientationAngle orientationAngle, InlineObject inlineObject, bool isSideways, bool isRightToLeft,
				IntPtr clientDrawingEffectPtr)
			{
				return HResult.NotImplemented;
			}
			
			public override HResult DrawInlineObject(object clientDrawingContext, float originX, float originY,
				InlineObject inlineObject, bool isSideways, bool isRightToLeft,
				IntPtr clientDrawingEffectPtr)
			{
				return DrawInlineObject(clientDrawingContext, originX, originY,
					GlyphOrientationAngle.Zero,
					inlineObject, isSideways, isRightToLeft, clientDrawingEffectPtr);
			}

			/// <summary>
			/// The decoration color follows the range's format fore color, or the layout default
			/// when no effect is registered. Nothing is drawn when that color is not visible, and
			/// the highlight fore stack is not used here.
			/// </summary>
			public override HResult DrawStrikethrough(object clientDrawingContext, float baselineOriginX, float baselineOriginY,
				GlyphOrientationAngle orientationAngle, ref Strikethrough strikethrough,
				IntPtr clientDrawingEffectPtr)
			{
				Range range = null;
				if (clientDrawingEffectPtr != IntPtr.Zero)
					TextLayout._drawingEffects.TryGetValue(clientDrawingEffectPtr, out range);

				Color clr = TextLayout.m_DefForeColor;
				if (range != null)
					clr = range.TextFormat.ForeColor;

				if (C1Colors.IsVisible(clr))
				{
					// Horizontal directions draw at baseline plus Offset, extending by Width to
					// the right for LeftToRight and to the left for RightToLeft. Both vertical
					// directions draw a vertical line Offset to the left of the baseline x,
					// running downward by Width.
					switch (strikethrough.ReadingDirection)
					{
						case ReadingDirection.LeftToRight:
							Renderer.Graphics.DrawLine(baselineOriginX, baselineOriginY + strikethrough.Offset,
								baselineOriginX + strikethrough.Width, baselineOriginY + strikethrough.Offset,
								clr, strikethrough.Thickness, DashStyle.Solid);
							break;
						case ReadingDirection.RightToLeft:
							Renderer.Graphics.DrawLine(baselineOriginX, baselineOriginY + strikethrough.Offset,
								baselineOriginX - strikethrough.Width, baselineOriginY + strikethrough.Offset,
								clr, strikethrough.Thickness, DashStyle.Solid);
							break;
						case ReadingDirection.TopToBottom:
						case ReadingDirection.BottomToTop:
							Renderer.Graphics.DrawLine(baselineOriginX - strikethrough.Offset, baselineOriginY,
								baselineOriginX - strikethrough.Offset, baselineOriginY + strikethrough.Width,
								clr, strikethrough.Thickness, DashStyle.Solid);
							break;
					}
				}

				return HResult.Ok;
			}

			public override HResult DrawStrikethrough(object clientDrawingContext, float baselineOriginX, float baselineOriginY,
				ref Strikethrough strikethrough,
				IntPtr clientDrawingEffectPtr)
			{
				return DrawStrikethrough(clientDrawingContext, baselineOriginX, baselineOriginY,
					GlyphOrientationAngle.Zero, ref strikethrough, clientDrawingEffectPtr);
			}

			/// <summary>
			/// Chooses the color and geometry the same way as the strikethrough, using the
			/// underline's offset, width and thickness.
			/// </summary>
			public override HResult DrawUnderline(object clientDrawingContext, float baselineOriginX, float baselineOriginY,
				GlyphOrientationAngle orientationAngle, ref Underline underline,
				IntPtr clientDrawingEffectPtr)
			{
				Range range = null;
				if (clientDrawingEffectPtr != IntPtr.Zero)
					TextLayout._drawingEffects.TryGetValue(clientDrawingEffectPtr, out range);

				Color clr = TextLayout.m_DefForeColor;
				if (range != null)
					clr = range.TextFormat.ForeColor;

				if (C1Colors.IsVisible(clr))
				{
					switch (underline.ReadingDirection)
					{
						case ReadingDirection.LeftToRight:
							Renderer.Graphics.DrawLine(baselineOriginX, baselineOriginY + underline.Offset,
								baselineOriginX + underline.Width, baselineOriginY + underline.Offset, clr, underline.Thickness,
								DashStyle.Solid);
							break;
						case ReadingDirection.RightToLeft:
							Renderer.Graphics.DrawLine(baselineOriginX, baselineOriginY + underline.Offset,
								baselineOriginX - underline.Width, baselineOriginY + underline.Offset, clr, underline.Thickness,
								DashStyle.Solid);
							break;
						case ReadingDirection.TopToBottom:
						case ReadingDirection.BottomToTop:
							Renderer.Graphics.DrawLine(baselineOriginX - underline.Offset, baselineOriginY,
								baselineOriginX - underline.Offset, baselineOriginY + underline.Width, clr, underline.Thickness,
								DashStyle.Solid);
							break;
					}
				}

				return HResult.Ok;
			}

			public override HResult DrawUnderline(object clientDrawingContext, float baselineOriginX, float baselineOriginY,
				ref Underline underline,
				IntPtr clientDrawingEffectPtr)
			{
				return DrawUnderline(clientDrawingContext, baselineOriginX, baselineOriginY,
					GlyphOrientationAngle.Zero,
					ref underline, clientDrawingEffectPtr);
			}

			/// <summary>
			/// Reports one pixel per DIP, so DirectWrite treats layout units as device pixels.
			/// </summary>
			public override float GetPixelsPerDip(object clientDrawingContext)
			{
				return 1f;
			}

			public override Matrix3x2 GetCurrentTransform(object clientDrawingContext)
			{
				// Gives DirectWrite the graphics' current transform, including any rotation set in
				// DrawGlyphRun.
				Matrix matrix = Renderer.Graphics.Transform;
				return new Matrix3x2(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32);
			}
		}
		
		public C1DXTextLayout(Factory dwFactory, string text,
			IC1TextFormat textFormat,
			double maxWidth, double maxHeight,
			bool gdiCompatible) : base(dwFactory, text, textFormat, maxWidth, maxHeight, gdiCompatible) { }

		private Dictionary<IntPtr, Range> _drawingEffects;

		internal override void Init(Factory dwFactory, string text, IC1TextFormat textFormat, double maxWidth,
			double maxHeight, bool gdiCompatible)
		{
			base.Init(dwFactory, text, textFormat, maxWidth, maxHeight, gdiCompatible);

			// Decorations from the base format span the whole text; later SetFormat calls add them
			// per span.
			if (textFormat.TextDecoration != 0)
			{
				var textRange = new TextRange(0, text.Length);
				if ((textFormat.TextDecoration & C1TextDecoration.Underline) != 0)
				{
					m_TextLayout.SetUnderline(true, textRange);
				}
				if ((textFormat.TextDecoration & C1TextDecoration.Strikeout) != 0)
				{
					m_TextLayout.SetStrikethrough(true, textRange);
				}
			}

			_drawingEffects = new Dictionary<IntPtr, Range>();
		}

		private void AddDrawingEffect(Range range)
		{
			// The pointer returned here is the key DirectWrite passes back as
			// clientDrawingEffectPtr. Dictionary.Add throws if the same pointer is returned twice.
			var id = m_TextLayout.SetDrawingEffect(range,
				new TextRange(range.StartPosition, range.Length));
			_drawingEffects.Add(id, range);
		}

		public override void SetFormat(int startPosition, int length,
			IC1TextFormat textFormat, IList<C1FragmentHighlight> highlight)
		{
			base.SetFormat(startPosition, length, textFormat, highlight);

			var tr = new TextRange(startPosition, length);

			if ((textFormat.TextDecoration & C1TextDecoration.Underline) != 0)
				m_TextLayout.SetUnderline(true, tr);
			if ((textFormat.TextDecoration & C1TextDecoration.Strikeout) != 0)
				m_TextLayout.SetStrikethrough(true, tr);

			// Without highlights, one Range covers the span. Otherwise the span is split at
			// highlight boundaries, and each piece is registered as its own effect with its
			// stacked colors.
			if (highlight == null || highlight.Count <= 0)
			{
				var range = new Range();
				range.TextFormat = textFormat;
				range.StartPosition = tr.StartPosition;
				range.Length = tr.Length;
				AddDrawingEffect(range);
			}
			else
			{
				var ranges = new Ranges();
				ranges.Add(startPosition, length, textFormat);
				ranges.MixWith(highlight);
				foreach (var range in ranges)
					AddDrawingEffect(range);
			}
		}
		
		public override void Draw(C1Graphics graphics, double x, double y)
		{
			// The cast requires graphics to implement IC1DXTextRenderer. The renderer is disposed
			// once Draw returns, and the drawing context is null because the callbacks read their
			// state from the renderer's fields.
			CheckHeight();
			using (var textRenderer = new TextRenderer1
			{
				TextLayout = this,
				Renderer = (IC1DXTextRenderer)graphics
			})
				m_TextLayout.Draw(null, textRenderer, (float)x, (float)y);
		}

		internal class Range
		{
			public int StartPosition;
			public int Length;

			public IC1TextFormat TextFormat;

			public void MixWith(C1HighlightAttrs attrs)
			{
				BackColor.MixWith(attrs.BackColor);
				ForeColor.MixWith(attrs.ForeColor);
			}

			/// <summary>
			/// The clone shares the text format and copies both color stacks, but not the
			/// positions, which callers set.
			/// </summary>
			public Range Clone()
			{
				var range = new Range();
				range.TextFormat = TextFormat;
				range.BackColor.AddRange(BackColor);
				range.ForeColor.AddRange(ForeColor);
				return range;
			}

			/// <summary>
			/// Inclusive last index: start 5 and length 3 give 7; a zero length gives start - 1.
			/// </summary>
			public int EndPosition
			{
				get { return StartPosition + Length - 1; }
			}

			public ColorStack BackColor = new ColorStack();
			public ColorStack ForeColor = new ColorStack();
		}

		internal class ColorStack : List<Windows.UI.Color>
		{
			/// <summary>
			/// Invisible colors are ignored. An opaque color clears the stack because it hides
			/// everything below it, while a translucent one is appended. For example, [translucent
			/// red] plus opaque blue gives [blue], and adding translucent green then gives [blue,
			/// translucent green].
			/// </summary>
			public void MixWith(Color color)
			{
				if (!C1Colors.IsVisible(color))
					return;
				if (C1Colors.IsOpaque(color))
					Clear();
				Add(color);
			}
		}

		internal class Ranges : List<Range>
		{
			/// <summary>
			/// Splits ranges at each sub-range boundary of the highlight and mixes its attrs into
			/// the pieces inside, so the list must not be empty. For example, with one range 0..9
			/// and a highlight 3..5, a left piece 0..2 is inserted, the original is cut to 3..5 and
			/// mixed, and a right piece 6..9 follows.
			/// </summary>
			private void MixWith(C1FragmentHighlight ph)
			{
				int index = 0;
				int textRangeIndex;
				// FindTextRange picks the highlight sub-range index to start from, based on the
				// first range's position.
				ph.Range.FindTextRange(this[0].StartPosition, out textRangeIndex);

				var endPhPosition = this[Count - 1].EndPosition;

				// Stops once a highlight sub-range begins after the last character the list
				// covers.
				while (index < Count && textRangeIndex < ph.Range.Count && ph.Range[textRangeIndex].StartPosition <= endPhPosition)
				{
					while (index < Count && this[index].EndPosition < ph.Range[textRangeIndex].StartPosition)
					{
						++index;
					}

					if (this[index].StartPosition < ph.Range[textRangeIndex].StartPosition)
					{
						// left part
						var leftRange = this[index].Clone();
						leftRange.StartPosition = this[index].StartPosition;
						// The left piece's length is the gap before the highlight start, for
						// example 3 - 0 = 3 for 0..9 against 3..5.
						leftRange.Length = ph.Range[textRangeIndex].StartPosition - this[index].StartPosition;

						this[index].StartPosition = ph.Range[textRangeIndex].StartPosition;
						this[index].Length -= leftRange.Length;
						Insert(index, leftRange);
						++index;
					}

					while (index < Count && this[index].EndPosition <= ph.Range[textRangeIndex].EndPosition) // contained
					{
						this[index].MixWith(ph.Attrs);
						++index;
					}

					if (index < Count && this[index].StartPosition <= ph.Range[textRangeIndex].EndPosition &&
						this[index].EndPosition > ph.Range[textRangeIndex].EndPosition)
					{
						var rightRange = this[index].Clone();
						rightRange.StartPosition = ph.Range[textRangeIndex].EndPosition + 1;
						// Right piece: start 5 + 1 = 6 and length 9 - 5 = 4; the current range is
						// then cut to 5 - 3 + 1 = 3 characters.
						rightRange.Length = this[index].EndPosition - ph.Range[textRangeIndex].EndPosition;

						this[index].Length = ph.Range[textRangeIndex].EndPosition - this[index].StartPosition + 1;
						this[index].MixWith(ph.Attrs);

						++index;
						Insert(index, rightRange);
					}

					++textRangeIndex;
				}
			}

			public void Add(int startPosition, int length, IC1TextFormat textFormat)
			{
				var range = new Range();
				range.StartPosition = startPosition;
				range.Length = length;
				range.TextFormat = textFormat;
				Add(range);
			}

			/// <summary>
			/// Highlights are applied in list order, so later ones stack over earlier ones.
			/// </summary>
			public void MixWith(IList<C1FragmentHighlight> phl)
			{
				foreach (C1FragmentHighlight ph in phl)
					MixWith(ph);
			}
		}
	}
}
