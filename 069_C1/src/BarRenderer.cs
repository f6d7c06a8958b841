/*
 * Draws a bar or column chart group. It builds a BarPlotCache holding the axis transform and
 * groups points by X value through SeriesPointIndex, then works out a width for each cluster. For
 * each group it lays out one rectangle per series, either side by side with optional overlap or
 * stacked on running totals, optionally as 100 percent. Each rectangle is clamped to the axis
 * ranges, log-scaled when needed, mapped to screen, filled and outlined, and its screen bounds are
 * written back into the point held by the cache. In 3D the faces also go into the cache's unsorted
 * geometry, and per-series Draw and PostDraw events run before and after the bars.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using C1.Win.DorviRo;

//=================================================================
// column
[System.ComponentModel.TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
internal class BarRenderer : SeriesRenderer
{
	//===========================================================
	// CONSTRUCTOR
	public BarRenderer(ChartPanel view, ChartGroup group) : base(view, group)
	{}

	//========================================================
	// PRIVATE STUFF
	#region -- gets --
	private float getOverlap()
	{
		// ClusterOverlap is a percentage, so dividing by 100 gives a fraction; for example 50
		// becomes 0.5, the share of a bar width that neighbouring bars in a cluster cover.
		return Group.Bar.ClusterOverlap / 100f;
	}

	private float getWidth()
	{
		// ClusterWidth is a percentage of the smallest X step; for example 80 gives 0.8, so a
		// cluster fills 80% of the gap between the nearest X values.
		return Group.Bar.ClusterWidth / 100f;
	}
	#endregion

	//========================================================
	// PUBLIC STUFF
	// column elements
	#region -- Draw --
	public override void Draw(Graphics gr, Rectangle rect)
	{
		//-----------------------------------------------------------
		// object
		Group._plotCache = null;

		bool isStacked = this.Group.Stacked;
		// Percent mode applies only to stacked groups; an unstacked group with Is100Percent still
		// draws raw values.
		bool isPercent = (isStacked && this.Group.Is100Percent);

		// The cache was cleared first, so a hidden view returns leaving the group with no plot
		// cache rather than one from an earlier paint.
		if(!this.View.Visible){ return; }

		// Saved here and restored at the end so the clip set below does not carry over to later
		// drawing on the same Graphics.
		GraphicsState gs = gr.Save();

		//-----------------------------------------------------------
		// draw region
		Rectangle plotRect = this.View._rect;

		// The clip is one pixel larger than the plot rect on each side, so the outline of a bar
		// clamped to an axis limit, which lands on the border, is not cut off.
		plotRect.Inflate(1, 1);

		// clip to plot area
		gr.SetClip(plotRect);

		ChartData chData = this.Group.ChartData;

		ChartAxis XAxis = this.GetPlotArea().GetAxisX();

		ChartAxis YAxis;
		// DrawingOrder 0 plots against the primary Y axis and any other value uses Y2; all scaling
		// and clamping below then follows that axis.
		YAxis = this.Group.DrawingOrder == 0
			? this.GetPlotArea().GetAxisY() : this.GetPlotArea().GetAxisY2();

		BarPlotCache plotCache = new BarPlotCache(this.View, this.Group);
		// The cache is set on the group before drawing, so the transform and the point bounds
		// filled in below are held by the group's cache.
		Group._plotCache = plotCache;

		int count = chData.SeriesList.Count;

		double xScale = XAxis.ScaleFactor();
		double yScale = YAxis.ScaleFactor();
		double xOffset = XAxis.ScreenOffset();
		double yOffset = YAxis.ScreenOffset();

		plotCache.SetTransform(this.IsHorizontal(), xScale, yScale, xOffset, yOffset);

		// The functions and trends lists get one call with false here, before the bars, and
		// another with true after them, so each has a pass under and over the series.
		chData.FunctionsList.DrawFiltered(gr, false);

		//--------------------------------------------------
		// draw series
		#region -- draw series --
		if(count > 0)
		{
			chData.TrendsList.DrawFiltered(gr, this.Group, false);

			AffineTransform transform = this.CreateTransform(xScale, yScale, xOffset, yOffset);

			// One pen serves every bar. Its colour is changed per bar when it is not synced to the
			// fore colour, and it is disposed after the loop.
			Pen pen = new Pen(this.GetForeColor());
			Brush brush = null;
			SeriesPointIndex seriesItems = new SeriesPointIndex(chData);

			// After AccumulateOffsets each point's XValue holds the running total of its group up
			// to that series. The stacked branch below turns these back into segment heights by
			// subtracting the previous entry.
			if(isStacked) seriesItems.AccumulateOffsets();

			plotCache.Series = seriesItems;

			int seriesCount = seriesItems.GroupCount();

			double width = seriesItems.GetMinimumXStep();
			double _width = width * this.getWidth();
			double undefWidth = _width;

			bool use3d = (this.View.view3D.Is3D && this.Group.Use3D);
			float overlap = 0;

			// in 3D mode column is located by Z order depending of series index,
			// so we don't need shift columns
			if(!use3d) overlap = this.getOverlap();

			int noncluster = seriesItems.GetVisibleSeriesCount();

			if(noncluster > 1 && isStacked == false)
			{
				// Worked example: with a minimum X step of 1, ClusterWidth 60 and three visible
				// series, no overlap gives 0.6 / 3 = 0.2 per bar. Overlap 0.5 gives 0.6 / (3*0.5 +
				// 0.5) = 0.3 per bar, each starting 0.15 after the previous one, so the cluster
				// still spans 0.3 + 2*0.15 = 0.6. Stacked groups keep the full cluster width for
				// their single bar.
				undefWidth = undefWidth / (noncluster * (1 - overlap) + overlap);
			}

			bool isXLog = XAxis.IsLogScale();
			bool isYLog = YAxis.IsLogScale();
			bool is3dRightToLeft = false;
			bool is3dOverlap = false;

			if(use3d)
			{
				// Created when null; otherwise emptied so faces from an earlier pass are not kept.
				if(plotCache.UnSortedGeometry == null)
				{
					plotCache.UnSortedGeometry = new ElementList();
				}
				else
				{
					plotCache.UnSortedGeometry.Clear();
				}

				is3dRightToLeft = this.View.view3D.IsReverseOrder;
				// IsReverseFor(YAxis) decides below whether stacked segments are walked from the
				// top of the stack down.
				is3dOverlap = this.View.view3D.IsReverseFor(YAxis);
			}

			// exclude marks series whose Draw handler returned true; those series get no bars and
			// no PostDraw event.
			bool[] exclude = new bool[count];

			for(int i = 0; i < count; i++)
			{
				if(chData[i].HasDraw)
				{
					exclude[i] = chData[i].RaiseDraw(new DrawSeriesEventArgs(chData[i], gr));
				}
				else { exclude[i] = false; }
			}

			bool isDraw = (this.GetChart().HasDrawDataSeries);

			for(int k = 0; k < seriesCount; k++)
			{
				int index;

				// 3D reverse order for right 3D view
				if(is3dRightToLeft) {
					index = seriesCount - 1 - k;
				} else { index = k; }


				SeriesPointIndex.PointGroup size = seriesItems.GetGroupByIndex(index);
				SeriesPointIndex.SeriesPoint[] values = size.GetPointArray();

				bool flag = true;

				ChartDataSeries obj = null;

				int len = values.Length;
				int len2 = 0;

				int j;
				// First pass counts slots. len drops for holes in ExcludeHoles series, which take
				// no slot, while len2 counts hidden series and other holes, which keep a slot but
				// draw nothing.
				for(j = 0; j < len; j++)
				{
					obj = chData.SeriesList[values[j].SeriesIndex];
					flag = (obj.Display != SeriesDisplayEnum.Hide);

					if(flag && chData.IsHole(values[j].XValue))
					{
						if(obj.Display == SeriesDisplayEnum.ExcludeHoles)
						{
							len--;
						}
						else
						{
							len2++;
						}
					}

					if(flag == false) { len2++; }

				}

				// The group is laid out only when some slot holds a point that is neither hidden
				// nor a hole; for example, three series that are all hidden give len 3 and len2 3,
				// so the group is skipped.
				if(len >= 1 && len != len2)
				{
					double curWidth;

					if(isStacked)
					{
						curWidth = undefWidth;
					}
					else
					{
						// curWidth is the span of the whole cluster with len bars. The first bar
						// starts half of it left of the group's X, so the cluster is centred on
						// that X.
						curWidth = undefWidth * (len * (1 - overlap) + overlap);
					}


					RectangleD column;

					if(is3dRightToLeft && !isStacked)
					{
						// Right-to-left 3D starts at the right end of the cluster, steps leftwards
						// and walks values from the last entry.
						column = new RectangleD(size.XValue + curWidth / 2 - undefWidth, 0, undefWidth, values[values.Length-1].XValue);
					}
					else
					{
						column = new RectangleD(size.XValue - curWidth / 2, 0, undefWidth, values[0].XValue);
					}

					bool first3DItem = true;

					for(j = 0; j < values.Length; j++)
					{
						if(is3dRightToLeft && !isStacked)
						{
							index = values.Length - 1 - j;
						}
						else if(isStacked && is3dOverlap)
						{
							index = values.Length - 1 - j;
						}
						else
						{
							index = j;
						}

						obj = chData.SeriesList[values[index].SeriesIndex];
						flag = (obj.Display != SeriesDisplayEnum.Hide);
						if(flag == true)
						{
							flag = !exclude[values[index].SeriesIndex]; 
						}

						if(flag == true)					
						{
							// SameAsPrevious points are skipped only when unstacked. In an
							// ExcludeHoles series the continue also skips the X shift below, so
							// the bar takes no slot, matching the len count above.
							if(chData.IsHole(values[index].XValue) || (values[index].SameAsPrevious && !isStacked))
							{
								if(obj.Display == SeriesDisplayEnum.ExcludeHoles){continue;}
								flag = false;
							}
						}

						if(isStacked)
						{
							if(isPercent)
							{
								// The last entry of a stacked group holds the group's total, so
								// each segment becomes a fraction of it; for example, running
								// totals 2, 5 and 10 give segments 0.2, 0.3 and 0.5 based at 0,
								// 0.2 and 0.5.
								double sum = values[values.Length - 1].XValue;

								column.Height = values[index].XValue / sum;
								// When is3dOverlap walks the stack from the top, the bottom
								// segment is reset to start at zero, since column.Y still holds
								// the base of the segment handled before it.
								if(is3dOverlap && index == 0)
								{
									column.Y = 0;
								}
								else if(index > 0)
								{
									column.Height = column.Height - values[index - 1].XValue / sum;
									column.Y = values[index - 1].XValue / sum;
								}
							}
							else
							{
								column.Height = values[index].XValue;
								if(is3dOverlap && index == 0)
								{
									column.Y = 0;
								}
								else if(index > 0)
								{
									column.Height = column.Height - values[index - 1].XValue;
									column.Y = values[index - 1].XValue;
								}
							}
						}
						else if(j > 0)
						{
							if(is3dRightToLeft)
							{
								column.X = column.X - column.Width * (1 - overlap);
							}
							else
							{
								// Each further bar moves right by its width times (1 - overlap);
								// with overlap 0.5, neighbouring bars share half a bar width.
								column.X = column.X + column.Width * (1 - overlap);
							}
							
							column.Height = values[index].XValue;
						}
					
						if(flag == true)
						{				
							//................................................
							PointD[] r = new PointD[2];
							r[0] = new PointD(column.X, column.Y);
							r[1] = new PointD(column.X + column.Width, column.Y + column.Height);
								
							// Both corners are clamped to the axis ranges, so a bar running past
							// an axis limit stops at the plot edge.
							r[0].X = ScaleUtil.Clamp(r[0].X, XAxis.Minimum(), XAxis.Maximum());
							r[0].Y = ScaleUtil.Clamp(r[0].Y, YAxis.Minimum(), YAxis.Maximum());
								
							r[1].X = ScaleUtil.Clamp(r[1].X, XAxis.Minimum(), XAxis.Maximum());
							r[1].Y = ScaleUtil.Clamp(r[1].Y, YAxis.Minimum(), YAxis.Maximum());
							
							if(isXLog || isYLog)
							{
								r = this.ApplyAxisScale(r, chData.Hole, XAxis, YAxis);
							}

							r = transform.Transform(r);

							double tmp = 0;

							// After the transform either corner may be the larger, for instance
							// when screen Y runs downward. The corners are swapped so the
							// rectangle has non-negative width and height.
							if(r[0].X > r[1].X)
							{
								tmp = r[0].X;
								r[0].X = r[1].X;
								r[1].X = tmp;
							}

							if(r[0].Y > r[1].Y)
							{
								tmp = r[0].Y;
								r[0].Y = r[1].Y;
								r[1].Y = tmp;
							}

							RectangleD rect2 = new RectangleD(r[0].X, r[0].Y, r[1].X - r[0].X, r[1].Y - r[0].Y);
							
							// The screen bounds are written into the point held by the cache's
							// Series, so the cache keeps the drawn rectangle of each drawn bar.
							values[index].Bounds = rect2.ToRectangle();

							RectangleF rFl = rect2.ToRectangleF();
							
							FillStyle fs = chData.SeriesList[values[index].SeriesIndex].FillStyle;

							DrawDataSeriesEventArgs ev = null;
							if(isDraw)
							{
								ev = new DrawDataSeriesEventArgs(this.GroupIndex, values[index].SeriesIndex, rFl);

								// A DrawDataSeries handler may supply its own brush. Otherwise a
								// selected point style's fill overrides the series fill, the same
								// rule as in the branch without a handler.
								this.GetChart().OnDrawDataSeries(chData.SeriesList[values[index].SeriesIndex], ev);

								if(ev.Brush != null)
								{
									brush = ev.Brush;
								}
								else
								{
									PointStyle ps = chData.PointStylesList.FindSelectedStyle(values[index].SeriesIndex, values[index].PointIndex);
									if(ps != null) { fs = ps.FillStyle; }

									brush = fs.GetBrush(rFl);
								}
							}
							else
							{
								PointStyle ps = chData.PointStylesList.FindSelectedStyle(values[index].SeriesIndex, values[index].PointIndex);
								if(ps != null) { fs = ps.FillStyle;}

								brush = fs.GetBrush(rFl);
							}
							
							// When the outline is not synced to the fore colour it takes the
							// fill's first colour, and the shared pen keeps that colour until a
							// later bar changes it.
							if(this.ShouldSyncPen() == false)
							{
								pen.Color = fs.Color1;
							}

							// 3D faces are built only for bars with visible area. The bar is
							// shifted by its group's depth slot; for example, with 3 groups, the
							// group at depth 0 moves by 2 steps of DeltaXG and DeltaYG.
							if(use3d && rFl.Width > 0 && rFl.Height > 0)
							{
								int pos = this.View.depth3DCount;
								int max = this.View.view3D.Num3DGroups;
								int delta = max - pos - 1;

								rFl.Offset(delta * this.View.view3D.DeltaXG,
									delta * this.View.view3D.DeltaYG);

								Brush _brush = new SolidBrush(fs.AlphaColor1);

								PolygonElement[] geoms = this.View.view3D.BuildSurfaces(gr, pen, _brush, rFl, first3DItem, 1f);

								_brush.Dispose();
								
								// The faces are tagged with series and point index so each face
								// can be traced back to its data point.
								geoms[0].anchorX = values[index].SeriesIndex;
								geoms[0].anchorY = values[index].PointIndex;

								if(geoms.Length == 2)
								{
									geoms[1].anchorX = values[index].SeriesIndex;
									geoms[1].anchorY = values[index].PointIndex;
								}

								plotCache.UnSortedGeometry.AddRange(geoms);

								// In 3D the point's bounds are replaced by the shifted front face,
								// rounded to whole pixels.
								values[index].Bounds = System.Drawing.Rectangle.Round(rFl);
							}

							if(brush != null)
							{
								gr.FillRectangle(brush, rFl);
							}

							gr.DrawRectangle(pen, rFl.X, rFl.Y, rFl.Width, rFl.Height);

							// A handler-supplied brush is disposed only when the handler asks for
							// it through DisposeBrush.
							if(ev != null && ev.DisposeBrush && ev.Brush != null)
							{
								ev.Brush.Dispose();
							}
						}	
					} // for j
				} // end if
			} // end for k 	
			
			if(use3d)
				plotCache.UnSortedGeometry.Reverse();

			pen.Dispose();

			transform.Commit();

			for(int i = 0; i < count; i++)
			{
				// PostDraw runs after the bars of every series are painted, and is skipped for
				// series excluded by their Draw handler.
				if(!chData[i].HasPostDraw || exclude[i]) { continue; }

				chData[i].RaisePostDraw(new PostDrawSeriesEventArgs(chData[i], gr));
			}
		}
		#endregion -- draw series --

		else
		{
			plotCache.SetTransform(this.IsHorizontal(), XAxis.ScaleFactor(), YAxis.ScaleFactor(),
				XAxis.ScreenOffset(), YAxis.ScreenOffset());
		}

		chData.TrendsList.DrawFiltered(gr, this.Group, true);
		
		chData.FunctionsList.DrawFiltered(gr, true);

		gr.Restore(gs);
	}
	#endregion -- Draw --
} // end class BarRenderer
