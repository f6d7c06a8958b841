/*
 * Renders the HiLo, HiLoOpenClose and Candle chart types for one chart group. DrawContent walks
 * every visible series and point and converts each point to drawing coordinates. It then takes one
 * of two routes: straight GDI+ calls through the nested ChartDrawer, or shapes collected into an
 * EffectCollection that painterEngine paints at the end (DrawHiLoBar and DrawCandleStick). Point
 * arrays are read by index: 0 is x, 1 and 2 are the high/low pair, 3 is open and 4 is close.
 * Functions and trends are drawn both before and after the series, and a HiLoHitTester is stored
 * on the group during each pass.
 */
#region Using directives


using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Ui.Util.VisualEffects;
using C1.Win.DorviRoBase;
#endregion

namespace C1.Win.DorviRo
{
	/// <summary>
	/// HiLo 2D chart type.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(dorviRoTypeConverter))]
	internal class HiLoCandleRenderer : SeriesRenderer
	{
		public HiLoCandleRenderer(ChartControl chart, ChartGroup chartGroup) : base(chart, chartGroup)
		{}

		/// <summary>
		/// Re-reads chartGroup.HiLoData on every access, so option changes take effect on the next
		/// draw.
		/// </summary>
		private HiLoData _HLData
		{
			get
			{
				return chartGroup.HiLoData;
			}
		}

		private bool m_ShowOpen
		{
			get
			{
				return _HLData.ShowOpen;
			}
		}

		private bool m_ShowClose
		{
			get
			{
				return _HLData.ShowClose;
			}
		}

		private bool m_FullWidth
		{
			get
			{
				return _HLData.FullWidth;
			}
		}

		private bool m_HiLo
		{
			get
			{
				return(chartGroup.ChartType == Chart2DTypeEnum.HiLo);
			}
		}

		private bool m_HiLoOpenClose
		{
			get
			{
				return(chartGroup.ChartType == Chart2DTypeEnum.HiLoOpenClose);
			}
		}

		private bool m_Candle
		{
			get
			{
				return (chartGroup.ChartType == Chart2DTypeEnum.Candle);
			}
		}

		/// <summary>
		/// Combined with IsInverted to decide which side of the x value the open and close ticks
		/// go.
		/// </summary>
		internal bool	IsReversed
		{
			get
			{
				return GetPlotContext().GetAxisX().Reversed;
			}
		}


		/// <summary>
		/// Draws the type.
		/// </summary>
		/// <param name="g">The Graphics object.</param>
		/// <param name="policyRect">The draw policy rectangle.</param>
		public override void DrawContent(Graphics g, Rectangle policyRect )
		{
			// Cleared first so a hidden chart item leaves no stale hit tester behind; it is
			// replaced below only when the item is visible.
			chartGroup._plotCache = null;

			if (chartItem.Visible)
			{
				// Saved so the clips set below are undone by the Restore at the end.
				GraphicsState specialCS = g.Save();
				Rectangle	objRect = Rectangle.Empty;
				// The series clip spans the chart item along the value axis and the plot area
				// along the other, widened by one pixel so edge strokes are not cut.
				if (IsInverted())
				{
					objRect = new Rectangle(chartItem._left, GetPlotContext()._top, chartItem._width, GetPlotContext()._height);
					objRect.Inflate(1,0);
				}
				else
				{
					objRect = new Rectangle(GetPlotContext()._left, chartItem._top, GetPlotContext()._width, chartItem._height);
					objRect.Inflate(0,1);
				}

				ChartData chartData = chartGroup.ChartData;

				Axis2		xTrans = GetPlotContext().GetAxisX();
				Axis2		yTrans;
				// The group plots against Y unless its drawing order is something other than
				// LeftTop, in which case Y2 is used.
				if( chartGroup.DrawingOrder == DrawingOrderEnum.LeftTop)
				{
					yTrans = GetPlotContext().GetAxisY();
				}
				else
				{
					yTrans = GetPlotContext().GetAxisY2();
				}

				// Hit testing gets the same scale and offset used for drawing, so clicks map back
				// to the drawn points.
				HiLoHitTester plotCache = new HiLoHitTester(chartItem, chartGroup);
				chartGroup._plotCache = plotCache;

				bool xIsLog = xTrans.Logarithmic;
				bool yIsLog = yTrans.Logarithmic;
				int	i = 0;

				double xScale = xTrans.GetPixelsPerUnit();
				double yScale = yTrans.GetPixelsPerUnit();
				double xOffset = xTrans.GetPixelOffset();
				double yOffset = yTrans.GetPixelOffset();

				// Points whose x lies outside the axis Min..Max are skipped further down.
				double xDataMinHole = xTrans.Min;
				double xDataMaxHole = xTrans.Max;

				plotCache.SetTransform(IsInverted(), xScale, yScale, xOffset, yOffset);

				g.SetClip(chartItem._rect);
				chartData.FunctionsList.Draw(g,false);

				if( chartData.SeriesList.Count > 0 )
				{
					chartData.TrendsList.Draw(g, chartGroup, false);
					g.SetClip(objRect);
					ChartDrawer FLine = new ChartDrawer(g, CreateOffsetTransform(xScale, yScale, xOffset, yOffset));
					// A non-null BC selects the effect-engine route for every point in this pass;
					// null means direct GDI+ drawing through FLine.
					EffectCollection BC = (usesEngine)? new EffectCollection() : null;
					foreach (ChartDataSeries cd in chartData.SeriesList)
					{
						//---- draws this series ----
						if (cd.HasDraw == false || cd.RaiseDrawSeries(new DrawSeriesEventArgs(cd, g)) == false)
						{
							if (cd.PointData.Length > 0)
							{
								if (cd.Display == SeriesDisplayEnum.All || cd.Display ==  SeriesDisplayEnum.ExcludeHoles)
								{
									Pen usePen = null;
									// Listeners of OnDrawDataSeries may supply a brush, which then
									// replaces the series line pen for the whole series.
									DrawDataSeriesEventArgs dataEventArgs = new DrawDataSeriesEventArgs(groupIndex, chartData.SeriesList.IndexOf(cd), bounds);
									GetChart().OnDrawDataSeries(cd, dataEventArgs);
									if (dataEventArgs.Brush != null)
										usePen = new Pen(dataEventArgs.Brush, (float)cd.LineStyle.Thickness);
									else
										usePen = cd.LineStyle._createPen();
                                
									if (usePen != null )
									{
										// Bar and tick half-width in data units. For a non-candle
										// series with symbol size 5 and thickness 1 this is (5 +
										// 0.5*2)/xScale; at 2 pixels per unit that is 6/2 = 3
										// units.
										double barDashValue;
										if (this.m_Candle)
											barDashValue = cd.SymbolStyle.Size/xScale;
										else
											barDashValue = (cd.SymbolStyle.Size + 0.5f*(float)(cd.LineStyle.Thickness + 1))/xScale;

										// Flipped when exactly one of inverted or reversed holds,
										// so open ticks stay on the visual left.
										if (IsInverted() != IsReversed)
														barDashValue = -barDashValue;

										int ptAmount = cd.DataCache.GetSize();
										// draws point one by one
										for ( int ptIdx = 0; ptIdx < ptAmount; ptIdx++ )
										{
											Pen backupPen = usePen;
											// A per-point style replaces the pen for this point
											// only; the original is kept in backupPen and restored
											// at the end of the iteration.
											PointStyle usePointStyle = chartData.PointStylesList.GetPointStyle(chartData.SeriesList.IndexOf(cd), ptIdx);
											if (usePointStyle != null)
												usePen = usePointStyle.LineStyle._createPen();
										
											double[] currPoint = cd.DataCache.GetData(ptIdx);
										
											// On log axes, non-positive values cannot be
											// log-transformed, so they become holes and the point
											// is skipped.
											if (xIsLog == true)
											{
												if (currPoint[0] <= 0)	currPoint[0] = chartData.Hole;
											}
											if (yIsLog == true)
											{
												for ( i =1; i < currPoint.Length; i ++ )
												{
													if( currPoint[i] <= 0 )			currPoint[i] = chartData.Hole;
												}
											}
											// A point needs x, high and low to be non-holes and x
											// within the axis range; open and close are checked
											// separately below.
											if (!cd.IsHole(currPoint[0]) && !cd.IsHole(currPoint[1]) && !cd.IsHole(currPoint[2]) && currPoint[0] >= xDataMinHole && currPoint[0] <= xDataMaxHole)
											{
												//---- transforms x,Y to log scale ----
												if (xIsLog == true)
												{
													currPoint[0] = xTrans.ToLog( currPoint[0] );
												}
												if ( yIsLog == true )
												{
													for ( i =1; i < currPoint.Length; i++ )
													{
														if ( !cd.IsHole(currPoint[i]) )
														{
															currPoint[i] = yTrans.ToLog( currPoint[i] );
														}
													}
												}

												// Candles also need open and close; a candle missing
												// either is not drawn at all.
												if (m_Candle)
												{
													if (!cd.IsHole(currPoint[3]) && !cd.IsHole(currPoint[4]))
													{
														if (BC != null)
															this.DrawCandleStick(BC, usePen, cd, usePointStyle, currPoint, xScale, yScale, xOffset, yOffset);
														else
														{
															// Falling means close below open. The swap below
															// ensures index 1 holds the larger of the high/low
															// pair.
															bool falling = (currPoint[4] < currPoint[3]);
															double tmp = 0;
															if (currPoint[1] < currPoint[2])
															{
																tmp = currPoint[1];
																currPoint[1] = currPoint[2];
																currPoint[2] = tmp;
															}

															// Upper wick runs from the high to the body top: the
															// open when falling, the close when rising. The
															// lower wick runs from the low to the other end of
															// the body.
															FLine.DrawLine(usePen, currPoint[0],currPoint[1],currPoint[0],((falling) ? currPoint[3] : currPoint[4]));
															FLine.DrawLine(usePen, currPoint[0],currPoint[2],currPoint[0],((falling) ? currPoint[4] : currPoint[3]));

															// symbol bar
															double y = (falling) ? currPoint[4] : currPoint[3];
															// Body is centered on x with width barDashValue. Its
															// bottom edge is the smaller of open and close in
															// data units, which is close when falling.
															DoubleRect fBar = new DoubleRect(currPoint[0] - barDashValue /2 , y, barDashValue, Math.Abs(currPoint[4] - currPoint[3]));

															// Candles whose direction matches FillFalling are
															// filled with the pen color. The others are either
															// transparent or filled with the point style's
															// symbol color, falling back to the series symbol
															// color.
															Color symbolColor = (falling == _HLData.FillFalling) ? usePen.Color : ((_HLData.FillTransparent) ? Color.Transparent : (usePointStyle != null) ? usePointStyle.SymbolStyle.Color : cd.SymbolStyle.Color);
															// An open equal to the close gives a zero-height
															// body, drawn as a horizontal line instead.
															if (fBar.GetHeight() == 0)
																FLine.DrawLine(usePen, fBar.GetLeft(), fBar.GetTop(), fBar.GetRight(), fBar.GetTop());
															else
															{
																System.Drawing.Brush usedBrush = null;
																if (dataEventArgs.Brush != null && falling == _HLData.FillFalling)
																{
																	usedBrush = dataEventArgs.Brush;
																}
																else
																{
																	usedBrush = new System.Drawing.SolidBrush(symbolColor);
																}
																FLine.FillAndOutline(usePen, usedBrush, fBar);

																// Only a brush created here is disposed; the brush
																// from the event args belongs to the event.
																if (dataEventArgs.Brush == null || falling != _HLData.FillFalling)
																	usedBrush.Dispose();
															}
														}
													}
												}
												else
												{
													if (BC != null)
														DrawHiLoBar(BC, usePen, cd, currPoint, xScale, yScale, xOffset, yOffset);
													else
													{
														FLine.DrawLine(usePen, currPoint[0],currPoint[1],currPoint[0],currPoint[2]);

														// Open tick runs left from x and close tick right
														// from x, each barDashValue long. With FullWidth,
														// dashValue extends each tick across both sides of
														// the bar.
														if (m_HiLoOpenClose)
														{
															double dashValue = 0;
															if (!cd.IsHole(currPoint[3]) && m_ShowOpen)
															{
																if (m_FullWidth)
																	dashValue = barDashValue;
																FLine.DrawLine(usePen, currPoint[0]+dashValue,currPoint[3],currPoint[0] - barDashValue,currPoint[3] );
															}
															if (!cd.IsHole(currPoint[4]) && m_ShowClose)
															{
																if (m_FullWidth)
																	dashValue = -barDashValue;

																FLine.DrawLine(usePen, currPoint[0]+dashValue,currPoint[4],currPoint[0]+ barDashValue,currPoint[4] );
															}
														}
													}
												}
											}
										
											// restore Pen
											if (usePointStyle != null)
											{
												// Frees the point-style pen and returns to the
												// series pen for the next point.
												if (usePen != null)
													usePen.Dispose();
												usePen = backupPen;
											}
										}
									}
									if (usePen != null)
										usePen.Dispose();

									// Ends the event-args lifetime begun by OnDrawDataSeries for
									// this series.
									dataEventArgs.__end();
								}
							}
							if (cd.HasPostDraw)
								cd.RaisePostDrawSeries(new PostDrawSeriesEventArgs(cd, g));
                
						}
					}

					if (BC != null)
					{
						// All shapes collected for every series are handed to the painter engine
						// in one call and then released.
						painterEngine.Add(g, BC);
						BC.Dispose();
					}

					// Lets the offset transform finish any work it holds for this pass.
					FLine.Flush();
				}
				else
				{
					// With no series, the hit tester's transform is set again from the same axes.
					plotCache.SetTransform(IsInverted(), xTrans.GetPixelsPerUnit(), yTrans.GetPixelsPerUnit(), xTrans.GetPixelOffset(), yTrans.GetPixelOffset());
				}
				// Trends and functions drawn here use the chart-item clip, so they can extend
				// beyond the narrower series clip.
				g.SetClip(chartItem._rect);
				chartData.TrendsList.Draw(g, chartGroup, true);
				chartData.FunctionsList.Draw(g, true);
				g.Restore(specialCS);
			}
		}

		private void DrawHiLoBar(EffectCollection anAtts, System.Drawing.Pen usePen, ChartDataSeries cd, double[] currPoint, double xScale, double yScale, double xOffset, double yOffset)
		{
			// Values are mapped to pixels as value*scale + offset; log conversion has already been
			// applied by the caller.
			float x = (float)(currPoint[0]*xScale + xOffset);
			float yHigh = (float)(currPoint[1]*yScale + yOffset);
			float yLow = (float)(currPoint[2]*yScale + yOffset);
			float lineWidth = painterEngine.RealPixelNeed(usePen.Width);

			GraphicsPath gp = new GraphicsPath();
			// The high-low stroke is a rectangle lineWidth wide centered on x. When it is taller
			// than the base line width, it is trimmed by half that width at each end.
			RectangleF lineBounds = new RectangleF(x - 0.5f * lineWidth, Math.Min(yHigh, yLow), lineWidth, Math.Abs(yLow - yHigh));
			float baseWidth = painterEngine.RealPixelNeed(painterEngine.GetBaseLineWidth());
			if (lineBounds.Height > baseWidth)
				lineBounds.Inflate(0f, -baseWidth * 0.5f);
			// For inverted charts the rectangle is transposed by swapping X with Y and width with
			// height.
			if (IsInverted())
				lineBounds = new RectangleF(lineBounds.Y, lineBounds.X, lineBounds.Height, lineBounds.Width);
			// A zero-sized side is forced to one pixel so the shape still has area.
			if (lineBounds.Height == 0f)
				lineBounds.Height = 1f;
			if (lineBounds.Width == 0f)
				lineBounds.Width = 1f;
			gp.AddRectangle(lineBounds);

			EffectShape lineShape = new EffectShape(usePen.Color);

			if (m_HiLoOpenClose)
			{
				// A negative x scale means x grows leftward. Without FullWidth, the open tick then
				// starts at x and the close tick ends at x, which mirrors their sides.
				bool reversedX = xScale < 0;
				lineShape.FillColor = true;
				float tickSize = painterEngine.RealPixelNeed((float)cd.SymbolStyle.Size);
				// Ticks are tickSize long on one side, or twice that from x - tickSize when
				// FullWidth is set.
				float tickLength = m_FullWidth ? tickSize * 2f : tickSize;

				// open tick
				if (!cd.IsHole(currPoint[3]) && m_ShowOpen)
				{
					float yOpen = (float)(currPoint[3]*yScale + yOffset);
					float left = (reversedX && !m_FullWidth) ? x : x - tickSize;
					RectangleF tick = new RectangleF(left, yOpen - 0.5f * lineWidth, tickLength, lineWidth);
					if (IsInverted())
						tick = new RectangleF(tick.Y, tick.X, tick.Height, tick.Width);
					gp.AddRectangle(tick);
				}

				// close tick
				if (!cd.IsHole(currPoint[4]) && m_ShowClose)
				{
					float yClose = (float)(currPoint[4]*yScale + yOffset);
					float left = (!reversedX && !m_FullWidth) ? x : x - tickSize;
					RectangleF tick = new RectangleF(left, yClose - 0.5f * lineWidth, tickLength, lineWidth);
					if (IsInverted())
						tick = new RectangleF(tick.Y, tick.X, tick.Height, tick.Width);
					gp.AddRectangle(tick);
				}
			}

			// Shapes wholly outside bounds are not queued, and their path is disposed instead.
			if (RectangleF.Intersect(gp.GetBounds(), bounds) != RectangleF.Empty)
			{
				lineShape.Path = gp;
				lineShape.Bounds = bounds;
				anAtts.AddEffect(lineShape);
				return;
			}
			gp.Dispose();
		}

		private void DrawCandleStick(EffectCollection anAtts, System.Drawing.Pen usePen, ChartDataSeries cd, PointStyle usePointStyle, double[] currPoint, double xScale, double yScale, double xOffset, double yOffset)
		{
			bool falling = (currPoint[4] < currPoint[3]);

			// candleStick lines
			double tmp = 0;
			if (currPoint[1] < currPoint[2])
			{
				tmp = currPoint[1];
				currPoint[1] = currPoint[2];
				currPoint[2] = tmp;
			}

			// Pixel y values: y is the larger of the high/low pair after the swap, y1 the smaller,
			// y2 the open and y3 the close.
			float x = (float)(currPoint[0]*xScale + xOffset);
			float y = (float)(currPoint[1]*yScale + yOffset);
			float y1 = (float)(currPoint[2]*yScale + yOffset);
			float y2 = (float)(currPoint[3]*yScale + yOffset);
			float y3 = (float)(currPoint[4]*yScale + yOffset);

			GraphicsPath gp = new GraphicsPath();
			// Wicks are built as rectangles 2*width wide, where width is half the pen width in
			// real pixels.
			float width = painterEngine.RealPixelNeed(usePen.Width * 0.5f);
			bool transp = this.IsInverted();

			// Falling: the wicks join the high with the open and the low with the close. Rising:
			// the high with the close and the low with the open.
			if (falling)
			{
				addRectToGp(gp, new RectangleF(x - width, System.Math.Min(y, y2), width * 2f, Math.Abs(y2 - y)), transp);
				addRectToGp(gp, new RectangleF(x - width, Math.Min(y1, y3), width * 2f, Math.Abs(y3 - y1)), transp);
			}
			else
			{
				addRectToGp(gp, new RectangleF(x - width, System.Math.Min(y, y3), width * 2f, Math.Abs(y3 - y)), transp);
				addRectToGp(gp, new RectangleF(x - width, Math.Min(y1, y2), width * 2f, Math.Abs(y2 - y1)), transp);
			}

			Color symbolColor = (falling == _HLData.FillFalling) ? usePen.Color : ((_HLData.FillTransparent) ? Color.Transparent : (usePointStyle != null) ? usePointStyle.SymbolStyle.Color : cd.SymbolStyle.Color);

			// symbol bar
			float symbolWidth = painterEngine.RealPixelNeed((float)cd.SymbolStyle.Size) * 0.5f;

			RectangleF symbBounds = new RectangleF(x - symbolWidth, Math.Min(y2, y3), symbolWidth * 2f, Math.Abs(y2 - y3));
			if (transp)
				symbBounds = new RectangleF(symbBounds.Y, symbBounds.X, symbBounds.Height, symbBounds.Width);
			
			// A transparent body adds a second rectangle inset by 1.5*width on each side to the
			// same path, but only while the inset size stays positive.
			if (symbolColor == Color.Transparent)
			{
				addRectToGp(gp, symbBounds);
				symbBounds.Inflate(-1.5f*width, -1.5f*width);
				if (symbBounds.Width > 0 && symbBounds.Height > 0)
					gp.AddRectangle(symbBounds);
			}
			else
			{
				addRectToGp(gp, symbBounds);
			}

			// Wicks and body outline are painted in the pen color as one shape, queued only when
			// it touches bounds.
			EffectShape darkerColorT = new EffectShape(usePen.Color, gp);

			if (RectangleF.Intersect(gp.GetBounds(), bounds) != RectangleF.Empty)
			{
				darkerColorT.Bounds = bounds;
				anAtts.AddEffect(darkerColorT);
			}
			else
			{
				darkerColorT.ReleaseRegion();
			}

			// A distinct fill color is drawn as a second shape inset by 1.5*width, over the
			// pen-colored outline.
			if (symbolColor != usePen.Color && symbolColor != Color.Transparent)
			{
				symbBounds.Inflate(-1.5f*width, -1.5f*width);
				if (RectangleF.Intersect(symbBounds, bounds) != RectangleF.Empty)
				{
					gp = new GraphicsPath();
					addRectToGp(gp, symbBounds);

					EffectShape brighterColorT = new EffectShape(symbolColor, gp);
					brighterColorT.Bounds = bounds;
					anAtts.AddEffect(brighterColorT);
				}
			}
		}

		private void addRectToGp(GraphicsPath gp, RectangleF rectF)
		{
			addRectToGp(gp, rectF, false);
		}
		/// <summary>
		/// Transposes the rectangle when isTransponent is true. A non-positive width or height
		/// becomes one pixel centered on the original edge: X=10 with width 0 becomes X=9.5 with
		/// width 1.
		/// </summary>
		private void addRectToGp(GraphicsPath gp, RectangleF rectF, bool isTransponent)
		{
			if (isTransponent == true)
			{
				rectF = new RectangleF(rectF.Y, rectF.X, rectF.Height, rectF.Width);
			}
			if ( rectF.Width <= 0 )
			{
				rectF.X -= 0.5f;
				rectF.Width = 1;
			}
			if ( rectF.Height <= 0 )
			{
				rectF.Y -= 0.5f;
				rectF.Height = 1;
			}
			gp.AddRectangle(rectF);
		}

		/// <summary>
		/// Draws in data units by mapping each point through an AffineTransform before calling
		/// Graphics. A null transform leaves DrawLine coordinates unchanged.
		/// </summary>
		private class ChartDrawer
		{
			private Graphics graphics;
			internal AffineTransform transform;

			public ChartDrawer(Graphics graphics, AffineTransform transform)
			{
				this.graphics = graphics;
				this.transform = transform;
			}

			public void DrawLine(Pen pen, double x1, double y1, double x2, double y2)
			{
				if (pen == null)
					return;

				DataPoint[] points = new DataPoint[] { new DataPoint(x1, y1), new DataPoint(x2, y2) };
				if (transform != null)
					transform.TransformPoints(points);

				graphics.DrawLine(pen, (float)points[0].GetX(), (float)points[0].GetY(), (float)points[1].GetX(), (float)points[1].GetY());
			}

			public void FillAndOutline(Pen pen, Brush brush, DoubleRect rect)
			{
				// The rectangle is converted to pixels; one with no positive width or height is
				// skipped entirely.
				RectangleF pixelRect = transform.TransformRect(rect).ToRectangleF();
				if (pixelRect.Width > 0f && pixelRect.Height > 0f)
				{
					if (brush != null)
						graphics.FillRectangle(brush, pixelRect.X, pixelRect.Y, pixelRect.Width, pixelRect.Height);
					if (pen != null)
						graphics.DrawRectangle(pen, pixelRect.X, pixelRect.Y, pixelRect.Width, pixelRect.Height);
				}
			}

			/// <summary>
			/// Called once after all series so the transform can complete the pass.
			/// </summary>
			public void Flush()
			{
				if (transform != null)
					transform.Finish();
			}
		}
	}
}
