/*
 * Draws high-low, high-low-open-close and candle series for one chart group onto a Graphics.
 * Render saves the graphics state and stores a hit tester, configured with the axis scale and
 * pixel offset, in group._plotCache. It then draws functions and trends, and walks each series
 * point by point, turning non-positive values on logarithmic axes into holes and skipping points
 * outside the X axis range. Points are either drawn at once through ShapePainter, which maps data
 * coordinates to pixels, or, when noFill is set, collected as path effects that symbolEffects
 * draws in one batch. Trends and functions are drawn again afterwards, and the saved state is
 * restored.
 */
namespace C1.Win.DorviRo
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Text;
	using System.Drawing.Drawing2D;
	using System.IO;
	using System.ComponentModel.Design.Serialization;
	using global::Util.VisualEffects;

	/// <summary>
	/// 绘制高低图、高低开收图和蜡烛图。
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	internal class FinancialChartRenderer : SeriesRenderer
	{
		public FinancialChartRenderer(ChartLayer parentObject, ChartGroup parentChartGroup) : base(parentObject, parentChartGroup)
		{

		}

		#region *** properties ***

		/// <summary>
		/// These properties re-read group settings on every access, so a change to the group takes
		/// effect on the next render.
		/// </summary>
		private HiLoData _hiLoData
		{
			get {return group.HiLoData;}
		}
		private bool _openVisible
		{
			get { return _hiLoData.ShowOpen; }
		}
		private bool _closeVisible
		{
			get { return _hiLoData.ShowClose;	}
		}
		private bool _fullWidth
		{
			get { return _hiLoData.FullWidth;	}
		}
		private bool _isHiLo
		{
			get { return group.ChartType == Chart2DTypeEnum.HiLo; }
		}
		private bool _isHiLoOpenClose
		{
			get { return group.ChartType == Chart2DTypeEnum.HiLoOpenClose; }
		}
		private bool _isCandle
		{
			get { return group.ChartType == Chart2DTypeEnum.Candle; }
		}
		/// <summary>
		/// Used with IsHorizontal in Render to decide which way tick offsets point.
		/// </summary>
		internal bool IsInverted
		{
			get
			{
				return GetPlotArea()._getAxisX().IsReversed;
			}
		}
		#endregion

		#region *** draw ***
		/// <summary>
		/// 绘制图形
		/// </summary>
		/// <param name="rc">绘制区域</param>
		/// <param name="g">绘制区域对应的Graphics</param>
		public override void Render(System.Drawing.Graphics g, Rectangle rc)
		{
			// force cache clearing:
			group._plotCache = null;
			// The cache is cleared before this check, so a hidden chart keeps no stale hit-test
			// data.
			if (!chartCore.Visible)
				return;

			// 保存当前绘图环境
			System.Drawing.Drawing2D.GraphicsState _graphicsState = g.Save();

			// The clip spans the plot area horizontally and chartCore vertically. It is grown by
			// one pixel above and below so strokes lying on those edges stay visible.
			Rectangle seriesClipRect = new Rectangle(((C1.Win.DorviRoBase.baseChartRect)GetPlotArea())._left, chartCore._top, ((C1.Win.DorviRoBase.baseChartRect)GetPlotArea())._width, chartCore._height);
			seriesClipRect.Inflate(0, 1);

			ChartData _chartData = group.ChartData;

			#region *** range ***
			ChartAxis aX = GetPlotArea()._getAxisX();
			ChartAxis aY;
			// DrawingOrder XY pairs the series with the primary Y axis; any other order uses Y2.
			if (group.DrawingOrder == DrawingOrderEnum.XY)
			{
				aY = GetPlotArea()._getAxisY();
			}
			else
			{
				aY = GetPlotArea()._getAxisY2();
			}

			// The hit tester is stored on the group before drawing, so hit tests use the same
			// transform as the drawing.
			HiLoOpenCloseHitTester _mapperCache = new HiLoOpenCloseHitTester(chartCore, group);
			group._plotCache = _mapperCache;

			bool xLogarithmic = aX.Logarithmic;
			bool yLogarithmic = aY.Logarithmic;

			double Xs = aX.ScaleFactor;
			double Ys = aY.ScaleFactor;

			double Xoffset = aX.PixelOffset;
			double Yoffset = aY.PixelOffset;
			double Xmin = aX.Minimum;
			double Xmax = aX.Maximum;

			_mapperCache.SetAxisTransform(IsHorizontal, Xs, Ys, Xoffset, Yoffset);
			#endregion

			g.SetClip(chartCore._rect);

			// Functions and trends are drawn with false before the series and with true after
			// them.
			_chartData.FunctionsList.Draw(g, false);

			int ds_count = _chartData.SeriesList.Count;

			if (ds_count > 0)
			{
				_chartData.TrendsList.Draw(g, group, false);

				g.SetClip(seriesClipRect);

				ShapePainter wrapper = new ShapePainter(g, this.BuildTransform(Xs, Ys, Xoffset, Yoffset));

				// A non-null collection switches every point to the _draw3d path instead of direct
				// drawing.
				EffectCollection vec = noFill ? new EffectCollection() : null;

				foreach(ChartDataSeries cds in _chartData.SeriesList)
				{
					if (cds.HasDraw)
					{
						// When a Draw handler returns true, it replaces the default drawing, and
						// the continue also skips the PostDraw event for this series.
						if (cds.InvokeDraw(new DrawSeriesEventArgs (cds, g)))
							continue;
					}

					if (cds.PointData.Length > 0 && (cds.Display == SeriesDisplayEnum.Show || cds.Display == SeriesDisplayEnum.ExcludeHoles))
					{
						Pen cds_pen = null;
						DrawDataSeriesEventArgs dse = new DrawDataSeriesEventArgs (groupIndex, _chartData.SeriesList.IndexOf(cds), bounds);
						// A handler may supply a brush; if it does, the pen is built from that
						// brush with the series line thickness.
						this.GetChart().OnDrawDataSeries(cds, dse);
						if (dse.Brush != null)
							cds_pen = new Pen(dse.Brush, (float)(cds.LineStyle.Thickness));
						else
							cds_pen = cds.LineStyle._createPen();
						if (cds_pen != null)
						{
							// The width is converted from pixels to data units. A candle with
							// symbol size 8 and Xs 2 gives 4. For other types, size 8 with
							// thickness 1 adds (1+1)*0.5, so (8+1)/2 = 4.5.
							double rectWidth;
							if (this._isCandle)
								rectWidth = cds.SymbolStyle.Size / Xs;
							else
								rectWidth = (cds.SymbolStyle.Size + ((cds.LineStyle.Thickness + 1)*0.5f)) / Xs;

							// The sign flips when axis reversal and orientation disagree, which
							// keeps ticks on a consistent side on screen.
							if (!this.IsInverted.Equals (this.IsHorizontal))
								rectWidth = -rectWidth;

							int pt_count = cds.seriesCalculator.CountData();
							for (int i = 0; i < pt_count; i++)
							{
								// The series pen is kept so a per-point pen from a PointStyle can
								// be disposed and swapped back after the point.
								Pen oldPen = cds_pen;
								PointStyle ps = _chartData.PointStylesList.findPointStyle(_chartData.SeriesList.IndexOf(cds), i);
								if (ps != null)
									cds_pen = ps.LineStyle._createPen();
								// xy holds x, high, low, open and close in that order; the candle
								// and tick code below reads indexes 3 and 4.
								Double[] xy = cds.seriesCalculator.GetData(i);

								// Values a logarithmic axis cannot show become holes, so the hole
								// checks below skip the point.
								if (xLogarithmic && xy[0] <= 0)
									xy[0] = _chartData.Hole; // convert to null...

								if (yLogarithmic)
								{
									for (int count = 1; count < xy.Length; ++count)
									{
										if (xy[count] <= 0)
											xy[count] = _chartData.Hole; // convert to null...
									}
								}

								// A point needs x, high and low, and x inside the axis range.
								// Otherwise nothing is drawn, but the pen is still restored below.
								if (!cds.IsHole(xy[0]) && !cds.IsHole(xy[1]) && !cds.IsHole(xy[2]) && xy[0] >= Xmin && xy[0] <= Xmax)
								{
									if (xLogarithmic)
										xy[0] = aX.ToLogScale(xy[0]);

									// Holes are left unconverted so the later open/close hole
									// checks still recognise them.
									if (yLogarithmic)
									{
										for (int count = 1; count < xy.Length; ++count)
										{
											if (!cds.IsHole(xy[count]))
												xy[count] = aY.ToLogScale(xy[count]);
										}
									}

									if (this._isCandle)
									{
										if (!cds.IsHole(xy[3]) && !cds.IsHole(xy[4]))
										{
											if (vec != null)
											{
												this._draw3d(vec, cds_pen, cds, ps, xy, Xs, Ys, Xoffset, Yoffset);
											}
											else
											{
												// risingPrice is true when xy[4] is below xy[3]. It
												// decides which stem meets which body edge and how
												// the body is filled.
												bool risingPrice = xy[4] < xy[3]; // open/close relationship

												double temp = 0;
												// make sure high >= low:
												if (xy[1] < xy[2])
												{
													temp = xy[1]; xy[1] = xy[2]; xy[2] = temp;
												}

												// draw stems:
												if (risingPrice)
												{
													// Stems run from each extreme to the nearer body
													// edge and never cross the body. For high 10, low 2,
													// xy[3] 8 and xy[4] 4, the stems are 10→8 and 2→4.
													wrapper.DrawLine(cds_pen, xy[0], xy[1], xy[0], xy[3]);
													wrapper.DrawLine(cds_pen, xy[0], xy[2], xy[0], xy[4]);
												}
												else
												{
													wrapper.DrawLine(cds_pen, xy[0], xy[1], xy[0], xy[4]);
													wrapper.DrawLine(cds_pen, xy[0], xy[2], xy[0], xy[3]);
												}

												// draw body:
												double bodyTop;
												if (risingPrice) 
													bodyTop = xy[4];
												else
													bodyTop = xy[3];

												// The body is centred on x with width rectWidth and
												// starts at the smaller of open and close. In the
												// example above, it starts at 4 with height 4.
												DoubleBounds body = new DoubleBounds(xy[0] - rectWidth * 0.5f, bodyTop, rectWidth, Math.Abs(xy[4] - xy[3]));

												Color clr_2;
												// When risingPrice matches FillFalling, the body is
												// filled with the pen colour. Otherwise it is
												// transparent if FillTransparent is set, or else
												// takes the symbol colour, with the point style
												// winning over the series.
												if (risingPrice == _hiLoData.FillFalling)
													clr_2 = cds_pen.Color;
												else if (_hiLoData.FillTransparent)
													clr_2 = System.Drawing.Color.Transparent;
												else
													clr_2 = ps != null ? ps.SymbolStyle.Color : cds.SymbolStyle.Color;

												// A zero-height body becomes a horizontal line,
												// because FillAndStrokeRect draws nothing for empty
												// rectangles.
												if (body.getHeight() == 0)
													wrapper.DrawLine(cds_pen, body.getLeft(), body.getTop(), body.getRight(), body.getTop());
												else
												{
													Brush br = null;
													// The event brush belongs to the event args, so only
													// a brush created here is disposed afterwards.
													if (dse.Brush != null && risingPrice == _hiLoData.FillFalling)
														br = dse.Brush;
													else
														br = new SolidBrush(clr_2);

													wrapper.FillAndStrokeRect(cds_pen, br, body);

													if (dse.Brush == null || risingPrice != _hiLoData.FillFalling)
														br.Dispose();
												}
											}
										}
									}
									else // hi/low
									{
										if (vec != null)
										{
											this._draw3d(vec, cds_pen, cds, xy, Xs, Ys, Xoffset, Yoffset);
										}
										else
										{
											// draw stems:
											wrapper.DrawLine(cds_pen, xy[0], xy[1], xy[0], xy[2]);

											// draw ticks:
											if (this._isHiLoOpenClose)
											{
												if (!cds.IsHole(xy[3]) && this._openVisible)
												{
													// Open ticks extend toward x − rectWidth and close
													// ticks toward x + rectWidth. With FullWidth, each
													// tick starts on the opposite side and spans both.
													wrapper.DrawLine(cds_pen, _fullWidth && !_isHiLo ? xy[0] + rectWidth : xy[0], xy[3], xy[0] - rectWidth, xy[3]);
												}

												if (!cds.IsHole(xy[4]) && this._closeVisible)
												{
													wrapper.DrawLine(cds_pen, _fullWidth && !_isHiLo ? xy[0] - rectWidth : xy[0], xy[4], xy[0] + rectWidth, xy[4]);
												}
											}
										}
									}
								}
								// Only a pen made for this point is disposed here; the series pen
								// is disposed once after the loop.
								if (ps != null)
								{
									if (cds_pen != null)
										cds_pen.Dispose();
									cds_pen = oldPen;
								}
							}

							if (cds_pen != null)
								cds_pen.Dispose();
						}

						// Releases whatever the event args own, such as a handler-supplied brush,
						// after the series' pens are done.
						dse.DisposeOwned();
					}

					if (cds.HasPostDraw)
						cds.InvokePostDraw(new PostDrawSeriesEventArgs (cds, g));
				}

				if (vec != null)
				{
					// Effects from all series are drawn together after the loop, then released.
					symbolEffects.DrawEffects(g, vec);
					vec.Dispose();
				}

				// Resets the transform used by the painter once all lines and bodies are drawn.
				wrapper.Flush();
			}
			else
			{
				_mapperCache.SetAxisTransform(IsHorizontal, aX.ScaleFactor, aY.ScaleFactor, aX.PixelOffset, aY.PixelOffset);
			}

			g.SetClip(chartCore._rect);
			_chartData.TrendsList.Draw(g, group, true);

			_chartData.FunctionsList.Draw(g, true);

			// 恢复绘图环境
			g.Restore(_graphicsState);
		}

		/// <summary>
		/// Builds one filled path in the pen colour for a high-low point, in pixel coordinates. The
		/// stem is a rectangle of scaled pen width, trimmed by half a border when tall enough, and
		/// swapped for horizontal plots. Zero sizes are forced to 1 pixel. Open and close ticks are
		/// added as further rectangles.
		/// </summary>
		private void _draw3d(EffectCollection vec, Pen p, ChartDataSeries point, double[] xy, double scaleX, double scaleY, double offsetX, double offsetY)
		{
			float x = (float)(xy[0] * scaleX + offsetX);
			float sublength1y = (float)(xy[1] * scaleY + offsetY);
			float sublength2y = (float)(xy[2] * scaleY + offsetY);

			float size = symbolEffects.ScaleSize(p.Width);
			GraphicsPath path = new GraphicsPath ();

			RectangleF rc = new System.Drawing.RectangleF(x - 0.5F*size, Math.Min(sublength1y, sublength2y), size, Math.Abs(sublength2y - sublength1y));
			float borderSize = symbolEffects.ScaleSize(symbolEffects.GetBorderSize());
			if (rc.Height > borderSize)
				rc.Inflate (0F, -borderSize * 0.5f);
			if (IsHorizontal)
				rc = new RectangleF (rc.Y, rc.X, rc.Height, rc.Width);

			if (rc.Height == 0f)
				rc.Height = 1;
			if (rc.Width == 0f)
				rc.Width = 1;

			path.AddRectangle(rc);

			ColoredPathEffect ib = new ColoredPathEffect (p.Color);

			if (this._isHiLoOpenClose)
			{
				// A negative X scale means pixels run opposite to data, so the open and close
				// ticks trade sides.
				bool isCoordinateReversed = scaleX < 0;

				ib.IsFilled = true;
				float len = symbolEffects.ScaleSize ((float)(point.SymbolStyle.Size));
				if (!point.IsHole(xy[3]) && _openVisible)
				{
					float y = (float)(xy[3] * scaleY + offsetY);
					if (isCoordinateReversed)
						rc = new RectangleF (_fullWidth ? x - len : x, y - 0.5f * size, _fullWidth ? len * 2f : len, size);
					else
						rc = new RectangleF (x - len, y - 0.5f * size, _fullWidth ? len * 2F : len, size);

					if (IsHorizontal)
						rc = new RectangleF (rc.Y, rc.X, rc.Height, rc.Width);

					path.AddRectangle(rc);
				}

				if (!point.IsHole(xy[4]) && _closeVisible)
				{
					float y = (float)(xy[4] * scaleY + offsetY);
					if (isCoordinateReversed)
						rc = new RectangleF (x - len, y - 0.5f * size, _fullWidth ? len * 2F : len, size);
					else
						rc = new RectangleF (_fullWidth ? x - len : x, y - 0.5f * size, _fullWidth ? len * 2f : len, size);

					if (IsHorizontal)
						rc = new RectangleF (rc.Y, rc.X, rc.Height, rc.Width);

					path.AddRectangle(rc);
				}
			}

			ib.Path = path;

			vec.Add (ib);
		}

		/// <summary>
		/// Builds candle effects in pixels. Stems become rectangles twice the half pen width wide,
		/// and the body is added to the same outline path in the pen colour. A fill colour other
		/// than the pen colour or transparent is added as a second effect, inset by 1.5 × size.
		/// </summary>
		private void _draw3d (EffectCollection vec, Pen p, ChartDataSeries point, PointStyle ps, Double[] xy, double scaleX, double scaleY, double offsetX, double offsetY)
		{
			bool risingPrice = xy[4] < xy[3];

			double temp = 0;
			if (xy[1] < xy[2]) // ensure high > low
			{
				temp = xy[1]; xy[1] = xy[2]; xy[2] = temp;
			}

			float x = (float)(xy[0] * scaleX + offsetX);
			float high = (float)(xy[1] * scaleY + offsetY);
			float low = (float)(xy[2] * scaleY + offsetY);
			float open = (float)(xy[3] * scaleY + offsetY);
			float close = (float)(xy[4] * scaleY + offsetY);

			GraphicsPath path = new GraphicsPath ();

			float size = symbolEffects.ScaleSize (p.Width * 0.5f);

			bool isFlipped = this.IsHorizontal;

			// stems:
			if (risingPrice)
			{
				_addRectangle (path, new RectangleF (x - size, Math.Min(high, open), size * 2f, Math.Abs(open - high)), isFlipped);
				_addRectangle (path, new RectangleF (x - size, Math.Min(low, close), size * 2f, Math.Abs(close - low)), isFlipped);
			}
			else
			{
				_addRectangle (path, new RectangleF (x - size, Math.Min(high, close), size * 2f, Math.Abs(close - high)), isFlipped);
				_addRectangle (path, new RectangleF (x - size, Math.Min(low, open), size * 2f, Math.Abs(open - low)), isFlipped);
			}

			Color clr_2;
			if (risingPrice == _hiLoData.FillFalling)
				clr_2 = p.Color;
			else if (_hiLoData.FillTransparent)
				clr_2 = System.Drawing.Color.Transparent;
			else
				clr_2 = ps != null ? ps.SymbolStyle.Color : point.SymbolStyle.Color;

			// create body:
			float szBody = symbolEffects.ScaleSize ((float)(point.SymbolStyle.Size)) * 0.5f;
			// The body is flipped here for horizontal plots, which is why it is added below
			// without the flip flag.
			RectangleF rc = new RectangleF(x - szBody, Math.Min(open, close), szBody*2, Math.Abs(open-close));
			if (IsHorizontal)
				rc = new RectangleF (rc.Y, rc.X, rc.Height, rc.Width);

			if (clr_2 == Color.Transparent)
			{
				// With GraphicsPath's default alternate fill mode, the inset inner rectangle cuts
				// a hole, leaving a hollow body.
				_addRectangle (path, rc);
				rc.Inflate(-1.5f*size, -1.5f*size);
				if (rc.Width > 0 && rc.Height > 0)
				{
					path.AddRectangle(rc);
				}
			}
			else
				_addRectangle (path, rc);

			Color borderColor = p.Color;

			vec.Add (new ColoredPathEffect(borderColor, path));

			if (clr_2 != p.Color && clr_2 != Color.Transparent)
			{
				rc.Inflate(-1.5f*size, -1.5f*size);
				path = new GraphicsPath ();
				_addRectangle (path, rc);
				vec.Add(new ColoredPathEffect(clr_2, path));
			}
		}

		private void _addRectangle (GraphicsPath gp, RectangleF rc)
		{
			this._addRectangle (gp, rc, false);
		}

		/// <summary>
		/// Swaps axes for flipped plots, then widens any zero or negative dimension to 1 pixel
		/// centred on the original edge. A width of 0 at x 10 becomes x 9.5 with width 1.
		/// </summary>
		private void _addRectangle (GraphicsPath gp, RectangleF rc, bool isPlotFlipped)
		{
			if (isPlotFlipped)
				rc = new RectangleF (rc.Y, rc.X, rc.Height, rc.Width);

			if (rc.Width <= 0)
			{
				rc.X -= 0.5f;
				rc.Width = 1;
			}

			if (rc.Height <= 0)
			{
				rc.Y -= 0.5f;
				rc.Height = 1;
			}
			gp.AddRectangle(rc);
		}
		#endregion
		#region *** inner class ***
		/// <summary>
		/// Draws lines and rectangles given in data coordinates, mapping them to pixels through
		/// Mapper when one is set.
		/// </summary>
		private class ShapePainter
		{
			private Graphics _g = null;
			internal PointTransform Mapper = null;
			public ShapePainter(Graphics g, PointTransform scale)
			{
				_g = g;
				Mapper = scale;
			}

			public void DrawLine(Pen p, double x1, double y1, double x2, double y2)
			{
				if (p == null)
					return;
				PointD[] result = new PointD[]{new PointD (x1,y1), new PointD (x2,y2)};
				if (Mapper != null)
					Mapper.TransformPoints(result);
				_g.DrawLine(p, (float)(result[0].GetX()), (float)(result[0].GetY()), (float)(result[1].GetX()), (float)(result[1].GetY()));
			}

			public void FillAndStrokeRect(Pen p, Brush br, DoubleBounds r)
			{
				// After mapping, rectangles with no width or height are neither filled nor
				// outlined.
				RectangleF rct = this.Mapper.TransformBounds(r).ToRectangleF();
				if(rct.Width > 0 && rct.Height > 0)
				{
					if (br != null)
						_g.FillRectangle(br, rct.X, rct.Y, rct.Width, rct.Height);
					if (p != null)
						_g.DrawRectangle(p, rct.X, rct.Y, rct.Width, rct.Height);
				}
			}

			public void Flush()
			{
				if (Mapper != null)
					Mapper.Reset();
			}
		}
		#endregion
	}
}
