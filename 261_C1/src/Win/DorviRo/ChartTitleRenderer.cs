/*
 * Draws a chart header or footer, painting its background and its text through the owner's effect
 * engine when the matching effect group is active. The background group is named Header or Footer,
 * and the text group is that name plus .Text. A part whose group is missing, or whose c() returns
 * false, is drawn by the base class instead.
 */
using System;
using C1.Util;
using C1.Util.Localization;
using C1.Util.Styles;
using Ui.Util.VisualEffects;
using C1.Win.DorviRoBase;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Draws a chart header or footer, routing background and text through effect groups when the
	/// owning chart is a DorviRo and has them enabled.
	/// </summary>
	internal class ChartTitleRenderer : baseChartTitle
	{
		public ChartTitleRenderer(baseChartStyle style, iChartRect rect, CompassEnum compass) : base(style, rect, compass)
		{
		}

		public override void Draw(Graphics graphics, Rectangle bounds)
		{
			// Only a DorviRo owner has the effect engine, so any other owner gets the plain base
			// drawing.
			DorviRo ex = m_owner as DorviRo;
			if (ex != null)
			{
				Rectangle rectangle = new Rectangle(this.m_location, this.m_size);
				// Only style names starting with Header select the Header groups; every other name
				// falls into Footer.
				string text = this.Style.r().StartsWith("Header") ? "Header" : "Footer";
				// A zero or negative width or height skips all drawing, including the base
				// fallback.
				if (rectangle.Width > 0 && rectangle.Height > 0)
				{
					EffectGroup smartPainter = ex.SmartPainterEngine.c(text);
					string text2 = text + ".Text";
					EffectGroup smartPainter2 = ex.SmartPainterEngine.c(text2);
					bool flag = smartPainter != null && smartPainter.c();
					bool flag2 = smartPainter2 != null && smartPainter2.c();
					if (flag || flag2)
					{
						if (flag)
						{
							// An active background group paints only for opaque styles, so a
							// transparent style gets no background at all.
							if (this.Style.Opaque)
							{
								ex.SmartPainterEngine.a(graphics, this.Style.BackColor, rectangle, text);
							}
						}
						else
						{
							this.m_ChartStyle.Draw(graphics, rectangle, "", null);
						}
						if (flag2)
						{
							if (this.m_ChartStyle.Image != null)
							{
								this.m_ChartStyle.DrawContent(graphics, rectangle, "", this.m_ChartStyle.Image);
							}
							// With an active text group and empty text, no text is drawn by either
							// the engine or the base class.
							if (this.Text.Length > 0)
							{
								StringFormat stringFormat = this.m_ChartStyle.s().a(this.Text, graphics, this.Style.Font);
								RotationEnum rotation = this.m_ChartStyle.Rotation;
								// For 90 and 270 degrees the box is swapped around its centre, so
								// the turned text runs along the rectangle's height. For example,
								// a 100x20 box at (0,0) has centre (50,10) and becomes 20 wide at
								// X 40 and 100 tall at Y -40.
								if (rotation != RotationEnum.Rotate0)
								{
									bool flag3 = (stringFormat.FormatFlags & StringFormatFlags.DirectionVertical) != 0;
									RectangleF rectangleF = rectangle;
									PointF pointF = new PointF(rectangleF.X + 0.5f * rectangleF.Width, rectangleF.Y + 0.5f * rectangleF.Height);
									float angle = 0f;
									switch (rotation)
									{
									case RotationEnum.Rotate90:
										angle = 90f;
										rectangleF.Width = (float)rectangle.Height;
										rectangleF.X = pointF.X - rectangleF.Width / 2f;
										rectangleF.Height = (float)rectangle.Width;
										rectangleF.Y = pointF.Y - rectangleF.Height / 2f;
										if (flag3)
										{
											rectangleF.Y += 2f;
										}
										break;
									case RotationEnum.Rotate180:
										angle = 180f;
										if (flag3)
										{
											rectangleF.X -= 3f;
										}
										break;
									case RotationEnum.Rotate270:
										angle = 270f;
										rectangleF.Width = (float)rectangle.Height;
										rectangleF.X = pointF.X - rectangleF.Width / 2f;
										rectangleF.Height = (float)rectangle.Width;
										rectangleF.Y = pointF.Y - rectangleF.Height / 2f;
										if (flag3)
										{
											rectangleF.X -= 1f;
											rectangleF.Y += 1f;
										}
										break;
									}
									ex.SmartPainterEngine.a(graphics, this.Text, this.Style.Font, this.Style.ForeColor, rectangleF, text2, stringFormat, angle);
									return;
								}
								ex.SmartPainterEngine.a(graphics, this.Text, this.Style.Font, this.Style.ForeColor, rectangle, text2, stringFormat, 0f);
								return;
							}
						}
						else
						{
							// An inactive text group leaves the text to the base class's i.
							base.i(graphics, bounds);
						}
					}
					else
					{
						base.Draw(graphics, bounds);
					}
				}
			}
			else
			{
				base.Draw(graphics, bounds);
			}
		}
	}
}
