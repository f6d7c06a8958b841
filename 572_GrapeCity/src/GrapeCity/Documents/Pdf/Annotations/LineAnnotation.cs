/*
 * Models a line markup annotation: a segment between two points with optional line endings, leader
 * lines and a caption. Read loads the endpoints, ending styles, ending fill color, leader line
 * sizes, caption position and caption offsets from the annotation dictionary. UpdateCoords
 * converts both endpoints. Draw works in a local frame that is rotated and translated so the line
 * lies on the x axis, centred at the origin. The property setters return early when the value is
 * unchanged, and otherwise raise the appearance-changed notification.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Text;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Localization;
using System.Runtime.InteropServices.WindowsRuntime;
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Pdf.Parsing;
using System.Linq;

namespace GrapeCity.Documents.Pdf.Annotations
{
	internal class LineAnnotation : MarkupAnnotation
	{
		PointF _start;
		PointF _end;
		LineEndingStyle _lineStartStyle;
		LineEndingStyle _lineEndStyle;
		Color _lineEndingsFillColor = c_DefLineEndingsFillColor;
		float _leaderLinesLength;
		float _leaderLinesExtension;
		float _leaderLinesOffset;
		LineAnnotationTextPosition _textPosition;
		float _horizontalTextOffset;
		float _verticalTextOffset;

		private protected static new readonly HashSet<string> s_KnownProps;

		internal new const float c_DefLineWidth = 1;
		
		internal const LineEndingStyle c_DefLineStartStyle = LineEndingStyle.None;
		internal const LineEndingStyle c_DefLineEndStyle = LineEndingStyle.None;
		internal static readonly Color c_DefLineEndingsFillColor = Color.Transparent;

		/// <summary>
		/// This is the fixed caption size in points, used with Helvetica when the caption is laid
		/// out in Draw.
		/// </summary>
		internal const float c_FontSize = 8;

		public LineAnnotation()
		{
			//default color for LineAnnotation is black
			m_Color = Color.Black;
		}

		static LineAnnotation()
		{
			s_KnownProps = new HashSet<string>(MarkupAnnotation.s_KnownProps);
			s_KnownProps.Add("L");
			s_KnownProps.Add("LE");
			s_KnownProps.Add("IC");
			s_KnownProps.Add("LL");
			s_KnownProps.Add("LLE");
			s_KnownProps.Add("LLO");
			s_KnownProps.Add("Cap");
			s_KnownProps.Add("CP");
			s_KnownProps.Add("CO");
		}

		internal override HashSet<string> GetKnownProps()
		{
			return s_KnownProps;
		}

		internal override void UpdateCoords()
		{
			base.UpdateCoords();
			_start = Convert(_start);
			_end = Convert(_end);
		}

		internal override void Read(EldeRaDocument doc, IPdfDictHolder pdh)
		{
			base.Read(doc, pdh);
			// The endpoints are taken only when L holds exactly four numbers; otherwise both
			// points keep their current values.
			if (pdh.TryGetFloatArray("L", out float[] a, false) && a.Length == 4)
			{
				_start = new PointF(a[0], a[1]);
				_end = new PointF(a[2], a[3]);
			}
			// LE must hold exactly two names, and a name that fails to parse sets that style to
			// the enum's zero value.
			if (pdh.TryGetNameArray("LE", out string[] nn, false) && nn.Length == 2)
			{
				Enum.TryParse(nn[0], out _lineStartStyle);
				Enum.TryParse(nn[1], out _lineEndStyle);
			}
			_lineEndingsFillColor = pdh.GetColor("IC", c_DefLineEndingsFillColor);
			_leaderLinesLength = pdh.GetFloat("LL", 0);
			_leaderLinesExtension = pdh.GetFloat("LLE", 0);
			_leaderLinesOffset = pdh.GetFloat("LLO", 0);
			_textPosition = pdh.GetEnum("CP", LineAnnotationTextPosition.None);
			// CO is used only when it holds exactly two numbers; otherwise both caption offsets
			// stay at zero.
			if (pdh.TryGetFloatArray("CO", out float[] xy, false) && xy.Length == 2)
			{
				_horizontalTextOffset = xy[0];
				_verticalTextOffset = xy[1];
			}
		}

		internal override string GetPdfType()
		{
			return "Line";
		}

		private protected override Color GetDefColor()
		{
			return Color.Transparent;
		}

		internal override void Draw(C1Graphics graphics, Matrix3x2 m, Matrix3x2 mNoRotate)
		{
			var old = graphics.Transform;

			// The bounding box centre equals the segment midpoint. Rotating by the line angle,
			// then translating to that centre, then applying m puts the line on the local x axis.
			RectangleF lineRect = PdfUtil.GetEnclosingRectangle(new PointF[] { _start, _end });
			PointF cnt = new PointF(lineRect.X + lineRect.Width / 2, lineRect.Y + lineRect.Height / 2);

			Matrix3x2 m1 = Matrix3x2.CreateRotation((float)Math.Atan2(_end.Y - _start.Y, _end.X - _start.X));
			Matrix3x2 m2 = Matrix3x2.CreateTranslation(cnt.X, cnt.Y);
			graphics.SetTransform(Matrix3x2.Multiply(Matrix3x2.Multiply(m1, m2), m));

			// Half the box diagonal is half the segment length. For example, start (0,0) and end
			// (30,40) give a 30 by 40 box with diagonal 50, so p1 is (-25,0) and p2 is (25,0).
			float len = (float)Math.Sqrt(lineRect.Width * lineRect.Width + lineRect.Height * lineRect.Height) / 2;
			PointF p1 = new PointF(-len, 0);
			PointF p2 = new PointF(+len, 0);

			Color lineColor = PdfUtil.GetColor(Opacity, Color);
			Color lineEndingsFill = PdfUtil.GetColor(Opacity, _lineEndingsFillColor);
			Color lineEndingsDrawColor = PdfUtil.GetColor(Opacity, System.Drawing.Color.Black);

			float lineWidth = LineWidth;

			float figSize = GcGraphicsExt.LineEndingRenderer.GetFigureSize(lineWidth);

			PointF start, startl1, startl2, startl1e, 
				end, endl1, endl2, endl1e;
			// pdfShift starts at zero and is lowered by the endings or leader line size. It is
			// used only to place a caption that doesn't fit along the line.
			float pdfShift = p1.Y;
			if (_leaderLinesLength == 0)
			{
				// Without leader lines every derived point collapses onto an endpoint, so the main
				// line runs from p1 to p2.
				start = startl1 = startl2 = startl1e = p1;
				end = endl1 = endl2 = endl1e = p2;
				if (_lineStartStyle != LineEndingStyle.None || _lineEndStyle != LineEndingStyle.None)
				{
					pdfShift -= figSize;
				}
			}
			else
			{
				// The sign of the leader length chooses the side. Each step moves along y by minus
				// sign times the offset, then the length, then the extension. For example, length
				// 10, offset 2 and extension 3 move the start from (-25,0) to (-25,-2), then to
				// (-25,-12), then to (-25,-15).
				int sign = Math.Sign(_leaderLinesLength);
				start = p1;
				end = p2;
				startl1 = new PointF(start.X, start.Y - sign * _leaderLinesOffset);
				endl1 = new PointF(end.X, end.Y - sign * _leaderLinesOffset);
				startl2 = new PointF(startl1.X, startl1.Y - sign * _leaderLinesLength);
				endl2 = new PointF(endl1.X, endl1.Y - sign * _leaderLinesLength);
				startl1e = new PointF(startl2.X, startl2.Y - sign * _leaderLinesExtension);
				endl1e = new PointF(endl2.X, endl2.Y - sign * _leaderLinesExtension);
				float leaderLineHeight;
				if (sign < 0)
				{
					leaderLineHeight = startl2.Y - startl1.Y;
				}
				else
				{
					// With a positive leader length this difference equals the extension, which is
					// 3 in the example above.
					leaderLineHeight = startl2.Y - startl1e.Y;
				}
				if (_lineStartStyle != LineEndingStyle.None || _lineEndStyle != LineEndingStyle.None)
				{
					pdfShift -= Math.Max(leaderLineHeight, figSize);
				}
				else
				{
					pdfShift -= leaderLineHeight;
				}
			}

			PathEx textPath = null;
			RectangleF textRect = default;

			// A caption is laid out only when Contents is non-empty and a position other than None
			// is set. It uses unwrapped Helvetica text in opacity-adjusted black.
			if (!string.IsNullOrEmpty(Contents) && _textPosition != LineAnnotationTextPosition.None)
			{
				C1TextLayout tl = graphics.TextLayout;
				tl.Reset();
				var textFormat = new C1TextFormat2
				{
					Font = StandardFonts.Helvetica,
					FontSize = c_FontSize,
					ForeColor = lineEndingsDrawColor.ToC1Color()
				};
				tl.WordWrap = false;
				tl.AddText(Contents, textFormat);
				tl.MeasureLayout();
				float textWidth = (float)tl.Width;
				float textHeight = (float)tl.Height;
				// The room for the caption is the span between the shifted endpoints, minus the
				// line width and minus figSize for each ending style that is not None. For
				// example, a span of 50 with width 1 and both endings leaves 49 minus twice
				// figSize.
				float availableLineWidth = Math.Abs(endl2.X - startl2.X) - LineWidth;
				if (_lineEndStyle != LineEndingStyle.None)
				{
					availableLineWidth -= figSize;
				}
				if (_lineStartStyle != LineEndingStyle.None)
				{
					availableLineWidth -= figSize;
				}

				PointF textBoundsLocation = default;
				textBoundsLocation.X = -textWidth / 2;
				// When the caption fits, Inline centres it vertically on the main line and Top
				// raises it above the line by the line width; any other position leaves Y at zero.
				// A caption that does not fit is placed above pdfShift.
				if (textWidth < availableLineWidth)
				{
					switch (_textPosition)
					{
						case LineAnnotationTextPosition.Inline:
							textBoundsLocation.Y = startl2.Y - textHeight / 2;
							break;
						case LineAnnotationTextPosition.Top:
							textBoundsLocation.Y = startl2.Y - textHeight - lineWidth;
							break;
					}
				}
				else
				{
					textBoundsLocation.Y = pdfShift - textHeight;
				}

				// The horizontal offset is added and the vertical offset is subtracted, so a
				// positive vertical offset moves the caption toward negative local y. A negative
				// vertical offset also moves the box down by one text height.
				textBoundsLocation.X += _horizontalTextOffset;
				textBoundsLocation.Y -= _verticalTextOffset;

				if (_verticalTextOffset < 0)
				{
					textBoundsLocation.Y += textHeight;
				}

				graphics.DrawTextLayout(tl, textBoundsLocation);
				textRect = new RectangleF(textBoundsLocation.X, textBoundsLocation.Y, textWidth, textHeight);
				// The outer rectangle starts as the caption box, is passed each leader point, and
				// is then inflated by figSize. Under the Alternate fill mode, this outer rectangle
				// with the caption box inside it forms a frame with a hole, so the clip keeps line
				// drawing out of the caption.
				RectangleF r = textRect;
				PdfUtil.CheckPointInsideRect(ref r, startl1e);
				PdfUtil.CheckPointInsideRect(ref r, startl2);
				PdfUtil.CheckPointInsideRect(ref r, startl1);
				PdfUtil.CheckPointInsideRect(ref r, endl1e);
				PdfUtil.CheckPointInsideRect(ref r, endl2);
				PdfUtil.CheckPointInsideRect(ref r, endl1);
				r.Inflate(figSize, figSize);
				textPath = new GrapeCity.Documents.Drawing.PathEx(graphics.CreatePath());
				textPath.AddRect(r, GrapeCity.Documents.Drawing.FigureEnd.Closed);
				textPath.AddRect(textRect, GrapeCity.Documents.Drawing.FigureEnd.Closed);
				textPath.SetFillMode(GrapeCity.Documents.Drawing.FillMode.Alternate);
				textPath.Close();
			}

			// A clip is pushed only when a caption path exists, and the same region is popped and
			// disposed after all line drawing.
			C1.Xaml.Document.Util.IClipRegion cr = null;
			if (textPath != null)
			{
				cr = graphics.CreateClipRegion(textPath);
				graphics.PushClip(cr);
			}

			float[] dashPattern = PdfUtil.FromPdfDashPattern(LineDashPattern, lineWidth);
			// The main line is drawn between the leader-shifted points, with both ending styles.
			// Each leader line then runs from its extension end back to its offset point.
			graphics.DrawPdfLine(new PointF[] { startl2, endl2 }, lineWidth, lineColor, dashPattern,
							_lineStartStyle, _lineEndStyle, lineEndingsFill);
			if (_leaderLinesLength != 0)
			{
				graphics.DrawLine(startl1e, startl1, lineColor, lineWidth, dashPattern);
				graphics.DrawLine(endl1e, endl1, lineColor, lineWidth, dashPattern);
			}

			// When either caption offset is nonzero, a connector is drawn from the line midpoint
			// (0, startl2.Y) to the caption.
			if (!textRect.IsEmpty)
			{
				if (_horizontalTextOffset != 0 || _verticalTextOffset != 0)
				{
					float yOffset = 0, xOffset = 0;
					PointF p = new PointF(0, startl2.Y);
					// If the midpoint is above the caption, the connector drops to the caption's
					// vertical middle and then runs sideways to the nearer side edge. For example,
					// with the caption at left 5, top 10 and height 8, and p at (0,0), the
					// connector goes to (0,14) and then to (5,14). When p lies within the
					// caption's horizontal span, the connector only reaches the top edge.
					if (p.Y < textRect.Top)
					{
						yOffset = textRect.Top - p.Y + textRect.Height / 2;
						if (p.X < textRect.Left)
						{
							xOffset = textRect.Left - p.X;
						}
						else if (p.X > textRect.Right)
						{
							xOffset = textRect.Right - p.X;
						}
						else
						{
							yOffset = textRect.Top - p.Y;
						}
					}
					else if (p.Y > textRect.Bottom)
					{
						yOffset = textRect.Bottom - p.Y - textRect.Height / 2;
						if (p.X < textRect.Left)
						{
							xOffset = textRect.Left - p.X;
						}
						else if (p.X > textRect.Right)
						{
							xOffset = textRect.Right - p.X;
						}
						else
						{
							yOffset = textRect.Bottom - p.Y;
						}
					}
					// When the midpoint lies within the caption's vertical span, both offsets stay
					// zero and no connector is drawn.
					if (yOffset != 0)
					{
						using (PathEx path = new GrapeCity.Documents.Drawing.PathEx(graphics.CreatePath()))
						{
							path.BeginFigure(p);
							path.AddLine(new PointF(p.X, p.Y + yOffset));
							if (xOffset != 0)
							{
								path.AddLine(new PointF(p.X + xOffset, p.Y + yOffset));
							}
							path.EndFigure(GrapeCity.Documents.Drawing.FigureEnd.Open);
							path.Close();
							graphics.DrawPath(path, lineColor, lineWidth, dashPattern);
						}
					}
				}
			} 
			
			if (textPath != null)
			{
				graphics.PopClip(cr);
				cr.Dispose();
				textPath.Dispose();
			}

			// The transform saved at entry is restored, so later drawing on the same graphics is
			// unaffected.
			graphics.Transform = old;
		}

		/// <summary>
		/// Gets or sets the start point of this <see cref="LineAnnotation"/>.
		/// </summary>
		public PointF Start
		{
			get => _start;
			set 
			{
				if (_start == value)
					return;
				_start = value;
				OnPropertyAffectingAppearanceChanged();
			}
		}

		/// <summary>
		/// Gets or sets the end point of this <see cref="LineAnnotation"/>.
		/// </summary>
		public PointF End
		{
			get => _end;
			set 
			{
				if (_end == value)
					return;
				_end = value;
				OnPropertyAffectingAppearanceChanged();
			}
		}

		/// <summary>
		/// Gets or sets the width of the line of this <see cref="LineAnnotation"/>.
		/// </summary>
		public float LineWidth
		{
			get => Border.Width;
			set { Border.Width = value; }
		}

		/// <summary>
		/// Gets or sets the dash pattern of the line of this <see cref="LineAnnotation"/>. Set is to 
		/// null to draw a solid line.
		/// </summary>
		public float[] LineDashPattern
		{
			get => Border.DashPattern;
			set 
			{ 
				Border.DashPattern = value;
				// An empty or null pattern marks the border solid, and any other pattern marks it
				// dashed.
				Border.Style = value == null || value.Length == 0 ? BorderStyle.Solid : BorderStyle.Dashed;
			}
		}

		/// <summary>
		/// Gets or sets the line ending style of the start of this <see cref="LineAnnotation"/>.
		/// </summary>
		public LineEndingStyle LineStartStyle 
		{
			get => _lineStartStyle;
			set 
			{
				if (_lineStartStyle == value)
					return;
				_lineStartStyle = value; 
				OnPropertyAffectingAppearanceChanged();
			}
		} 

		/// <summary>
		/// Gets or sets the line ending style of the end of this <see cref="LineAnnotation"/>.
		/// </summary>
		public LineEndingStyle LineEndStyle
		{
			get => _lineEndStyle;
			set 
			{ 
				if (_lineEndStyle == value)
					return;
				_lineEndStyle = value;
				OnPropertyAffectingAppearanceChanged();
			}
		} 

		/// <summary>
		/// Gets or sets the color used for fill the line endings in this <see cref="LineAnnotation"/>.
		/// </summary>
		public Color LineEndingsFillColor
		{
			get => _lineEndingsFillColor;
			set 
			{ 
				if (_lineEndingsFillColor == value)
					return;
				_lineEndingsFillColor = value;
				OnPropertyAffectingAppearanceChanged();
			}
		}  

		/// <summary>
		/// Gets or sets the length of the leader lines in <see cref="LineAnnotation"/>.
		/// </summary>
		public float LeaderLinesLength
		{
			// Negative lengths are accepted here, unlike the extension and offset; Draw uses the
			// sign to place the leader lines on the opposite side of the line.
			get => _leaderLinesLength;
			set 
			{ 
				if (_leaderLinesLength == value)
					return;
				_leaderLinesLength = value;
				OnPropertyAffectingAppearanceChanged();
			}
		} 
		
		/// <summary>
		/// Gets or sets the length of the leader line extensions in this <see cref="LineAnnotation"/>.
		/// </summary>
		public float LeaderLinesExtension
		{
			get => _leaderLinesExtension;
			set 
			{ 
				if (_leaderLinesExtension == value)
					return;
				// The extension must be zero or more, and a negative value throws before anything
				// is stored.
				if(value < 0)
					throw new ArgumentException(Strings.CanNotBeNegative);
				_leaderLinesExtension = value;
				OnPropertyAffectingAppearanceChanged();
			}
		}

		/// <summary>
		/// Gets or sets the length of the leader line offset in this <see cref="LineAnnotation"/>.
		/// </summary>
		public float LeaderLineOffset
		{
			get => _leaderLinesOffset;
			set 
			{ 
				if (_leaderLinesOffset == value)
					return;
				// The offset must be zero or more, and a negative value throws before anything is
				// stored.
				if(value < 0)
					throw new ArgumentException(Strings.CanNotBeNegative);
				_leaderLinesOffset = value;
				OnPropertyAffectingAppearanceChanged();
			}
		}

		/// <summary>
		/// Gets or sets the text position in this <see cref="LineAnnotation"/>.
		/// </summary>
		public LineAnnotationTextPosition TextPosition 
		{
			get => _textPosition;
			set 
			{ 
				if (_textPosition == value)
					return;
				_textPosition = value;
				OnPropertyAffectingAppearanceChanged();
			}
		}

		/// <summary>
		/// Gets or sets the horizontal text offset in this <see cref="LineAnnotation"/>. 
		/// </summary>
		public float HorizontalTextOffset
		{
			get => _horizontalTextOffset;
			set 
			{ 
				if(_horizontalTextOffset == value)
					return;
				_horizontalTextOffset = value;
				OnPropertyAffectingAppearanceChanged();
			}
		}

		/// <summary>
		/// Gets or sets the vertical text offset in this <see cref="LineAnnotation"/>. 
		/// </summary>
		public float VerticalTextOffset
		{
			get => _verticalTextOffset;
			set
			{
				if (_verticalTextOffset == value)
					return;
				_verticalTextOffset = value;
				OnPropertyAffectingAppearanceChanged();
			}
		}
	}
}
