/*
 * Draws polar and radar chart groups inside the circular plot area. DrawContent clips to the
 * ellipse of the X axis plot rectangle and stores a new PolarSeries plot cache on the chart group.
 * It then walks the series from last to first: each series collects one value per group from a
 * SeriesGrouper (accumulated when stacked), maps the group index to an angle and the value to a
 * radius, converts these to Cartesian points and then to pixels. Lines, curves, filled shapes and
 * symbols are painted directly, or queued in an EffectCollection that is painted once after the
 * loop. The Graphics state is saved first and restored at the end.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

using C1.Win.DorviRo;
using C1.Win.DorviRoBase;

using Ui.Util.VisualEffects;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Series renderer for a polar chart group; all drawing happens in DrawContent, and alarm zones
	/// reuse the base radar routine.
	/// </summary>
	[TypeConverter(typeof(DorviRoBase.dorviRoTypeConverter))]
	internal class PolarSeriesRenderer : SeriesRenderer
	{
		public PolarSeriesRenderer(ChartControl parent, ChartGroup group) : base(parent, group) { }
		internal Chart2DTypeEnum GetChartType() { return chartGroup.ChartType; }
		public override void DrawAlarmZones(System.Drawing.Graphics g, System.Drawing.Rectangle rect)
		{
			base.DrawRadarAlarmZones(g,rect);		
		}
		
		
		public override void DrawContent(System.Drawing.Graphics g, System.Drawing.Rectangle rect)
		{
			// Cleared before the early returns below, so a hidden item or a missing circular group
			// leaves no cache from an earlier paint.
			chartGroup._plotCache = null;
			if (!chartItem.Visible)
				return;
			
			Axis2 vXaxis=GetPlotContext().GetAxisX();
			Axis2 vYaxis=GetPlotContext().GetAxisY();

			// Without a circular group there is no way to turn group indexes into angles, so
			// nothing is drawn.
			if (vXaxis.GetCircularGroup()==null)
				return;
			
			// Saved because the clip is changed below; it is restored on the last line of the
			// method.
			GraphicsState gstate = g.Save();
			
			ChartData chartdata=chartGroup.ChartData;
			// Per-point styles or highlighting need original point indexes, so this flag is passed
			// to SeriesPointSet and also turns on the symbol pass.
			bool isWithStyles = (chartdata.PointStylesList.Count>0) || (chartdata.HighLight.Enabled);

			using(GraphicsPath gp = new GraphicsPath())
			{
				// The path is only needed to build the clip, so drawing is cut at the ellipse
				// inscribed in the plot rectangle.
				gp.AddEllipse(vXaxis.GetPlotRect());
				g.SetClip(gp);
			}

			PolarSeries vplcachestore = new PolarSeries(chartItem,chartGroup);		
			// Assigned before any series is examined, so the cache exists even when the series
			// list is empty.
			chartGroup._plotCache = (PlotCache)vplcachestore;

			if (chartdata.SeriesList.Count>0)
			{	
				#region Scalers and other data
				double xScalerMul = vXaxis.GetPixelsPerUnit();
				double yScalerMul = vYaxis.GetPixelsPerUnit();
				double xTransMin = vXaxis.GetPixelOffset();
				double yTransMin = vYaxis.GetPixelOffset();
				
				AffineTransform s = CreateTransform(xScalerMul,
					yScalerMul,
					xTransMin,
					yTransMin,
					false);
				
				double yScaleMax = vYaxis.Max;
				double yScaleMin = vYaxis.Min;

				// The flag read from the X axis mirrors Cartesian X. The flag read from the Y axis
				// measures the radius down from Max instead of up from Min.
				bool yAxisReversed = vXaxis.Reversed;
				bool yAZAxisReversed = vYaxis.Reversed;
				bool isRadarFilled = chartGroup.Radar.Filled;
				ChartDataSeries chartdataseries;
				SeriesGrouper stackrenderdata = new SeriesGrouper(chartdata);
				bool isStacked=chartGroup.Stacked;

				if (isStacked)
				{
					// When stacked, values are accumulated across series and the cache reads from
					// the grouper instead of the raw data.
					stackrenderdata.Accumulate();
					vplcachestore.SetDataSource(stackrenderdata);
				}

				int series_count = stackrenderdata.GroupCount();

				// One angular step is the angle for the circular maximum divided by the group
				// count, and group k sits at k times this step.
				double angleRadians=vXaxis.GetCircularGroup().GetAngle(vXaxis.GetCircularMax() / series_count);
				// A quarter turn is added to the start angle, so group 0 with zero start radians
				// gives cos 0 and sin 1.
				double yStartAngle=vXaxis.GetCircularGroup().GetStartRadians() + (Math.PI/2);

				// Reused for every series; each slot is rewritten in the loop below, and missing
				// points become DataPoint.Empty.
				DataPoint[] renderdata = (DataPoint[])Array.CreateInstance(typeof(DataPoint),series_count);

				if (isRadarFilled)
					vplcachestore.pAreaPoints = new ArrayList();
				
				#endregion
				bool useDataDrawEvent = GetChart().HasDrawDataSeries;
				EffectCollection clipeffects=usesEngine?new EffectCollection():null;

				#region series loop
				// Runs in reverse, so the last series is drawn first and earlier series are
				// painted over it.
				for (int series_index = chartdata.SeriesList.Count-1; series_index>=0; series_index--)
				{
					chartdataseries = chartdata.SeriesList[series_index];
					
					#region DrawSeries event
					bool isDrawCancled=false;
					// A handler can cancel drawing. This only skips the segment loop, so the
					// outline and its end symbols are skipped too because the first point stays
					// unset.
					if (chartdataseries.HasDraw)
						isDrawCancled=chartdataseries.RaiseDrawSeries(new DrawSeriesEventArgs(chartdataseries,g));
					#endregion

					// Series with no points or another display mode draw nothing, but the
					// post-draw event below is still raised.
					if (chartdataseries.PointData.Length>0 && ( chartdataseries.Display == SeriesDisplayEnum.Everything || chartdataseries.Display == SeriesDisplayEnum.ExcludeHoles ))
					{
						FitTypeEnum seriesfittype=chartdataseries.FitType;

						#region DrawDataSeries event
						DrawDataSeriesEventArgs drawDataSeriesArgs=null;
						if (useDataDrawEvent)
						{
							drawDataSeriesArgs=new DrawDataSeriesEventArgs(groupIndex,series_index,bounds);
							GetChart().OnDrawDataSeries(chartdataseries, drawDataSeriesArgs);
						}
						#endregion

						Pen pseriesline = null;
						bool IsPenDisposable=true;

						#region Create Pen
						// A filled radar takes its pen from the fill style. Otherwise the pen
						// comes from a DrawDataSeries brush or pen, then from a series point
						// style, then from the line style.
						if (isRadarFilled && IsGroupEnabled())
							ApplyFillStyle(ref pseriesline,chartdataseries.FillStyle);
						else
						{
							if (!isRadarFilled && drawDataSeriesArgs!=null
								&& (drawDataSeriesArgs.Brush!=null || drawDataSeriesArgs.Pen!=null))
							{
								if (drawDataSeriesArgs.Brush!=null)
									pseriesline=new Pen(drawDataSeriesArgs.Brush,(float)chartdataseries.LineStyle.Thickness);
								else
								{
									pseriesline=drawDataSeriesArgs.Pen;
									// This pen comes from the event handler, so it is not disposed
									// at the end of the series.
									IsPenDisposable=false;
								}
							}
							else
							{
								PointStyle ps = chartdata.PointStylesList.Find(series_index);
								if (ps!=null)
									pseriesline = ps.LineStyle._createPen();
								else
									pseriesline = chartdataseries.LineStyle._createPen(true);
							}
						}
						
						#endregion
						#region CreateBrush
						Brush seriesbrush=null;
						if(isRadarFilled)
						{
							if (drawDataSeriesArgs!=null && drawDataSeriesArgs.Brush!=null)
								seriesbrush=drawDataSeriesArgs.Brush;
							else
								seriesbrush = chartdataseries.FillStyle.GetBrush(bounds);
						}
						#endregion

						#region Create symbol
						SymbolRenderer uniSym=null; 
						// Symbols are only drawn for unfilled radars.
						if (chartdataseries.SymbolStyle.Shape!=Symbols.None && !isRadarFilled)
						{
							uniSym = new SymbolRenderer((SymbolShape)chartdataseries.SymbolStyle.Shape,
								chartdataseries.SymbolStyle.Color,
								chartdataseries.SymbolStyle.Size,
								null);
							if (!chartdataseries.SymbolStyle.OutlineColor.IsEmpty)
							{
								uniSym.SetOutlineColor(chartdataseries.SymbolStyle
.OutlineColor);
								uniSym.SetOutlineWidth(chartdataseries.SymbolStyle
.OutlineWidth);
							}
						}
						#endregion

						#region Transform Point data
						int pnt_count=0;
						// Collects this series' value from each group. A missing point leaves an
						// Empty slot and is not counted in pnt_count.
						for (int stackpnt_index = 0; stackpnt_index < series_count; stackpnt_index++)
						{
							SeriesGrouper.SeriesPoint osp=stackrenderdata.GetGroup(stackpnt_index).GetPoint(series_index);
							if (osp==null)
							{
								renderdata[stackpnt_index]=DataPoint.Empty;
								continue;
							}							
							renderdata[stackpnt_index].X=stackpnt_index*angleRadians;
							// In a filled radar, a hole is moved to the radial origin (Min, or Max
							// when reversed). The polygon passes through the centre instead of
							// being split.
							if (isRadarFilled && chartdataseries.Display != SeriesDisplayEnum.ExcludeHoles
								&& chartdataseries.IsHole(osp.Value))
							{
								if (yAZAxisReversed)
									renderdata[stackpnt_index].Y=yScaleMax;
								else 
									renderdata[stackpnt_index].Y=yScaleMin;
							}
							else renderdata[stackpnt_index].Y=osp.Value;
							pnt_count++;
						}
						// Compacts the slots whose X is not NaN, which drops the Empty entries,
						// into an array of exactly pnt_count points.
						DataPoint[] renderdata2 = (DataPoint[])Array.CreateInstance(typeof(DataPoint),pnt_count);
						int i2 = 0;
						for (int i = 0; i < series_count; i++)
						{
							if (!double.IsNaN(renderdata[i].X))
							{
								renderdata2[i2].X=renderdata[i].X;
								renderdata2[i2].Y=renderdata[i].Y;
								i2++;
							}								
						}
						// With a Hole value of 0, an X of exactly 0 (group 0) becomes
						// Double.Epsilon, so it no longer equals the hole value; the change in
						// angle is negligible.
						if (chartdata.Hole==0)
							for(int ii = 0; ii<renderdata2.Length;ii++)
								if (renderdata2[ii].X==0.0d) 
									renderdata2[ii].X=Double.Epsilon;

						#endregion

						// Splits the points into the segments that the loop below enumerates, each
						// one an array of DataPoint.
						SeriesPointSet segmentedseries = new SeriesPointSet(chartdata.Hole,
							renderdata2,
							chartdataseries.Display == SeriesDisplayEnum.ExcludeHoles,
							isWithStyles);

						#region series
						// Record the first point of the first multi-point segment and the last
						// point of the last one, so an unfilled outline can be closed after the
						// loop.
						bool lIsFirstDisabled = false;
						bool lIsLastDisabled=false;
						DataPoint yFirst = DataPoint.Empty;
						DataPoint yLast=yFirst;
						int lChartPointIndex=0;
						if (!isDrawCancled)
						foreach(DataPoint[] vals in segmentedseries)
						{
							int length=vals.Length;
							int[] chartpointIndexes=(isWithStyles)?segmentedseries.GetPointIndexes(vals):null;
							bool[] disabled=(bool[])Array.CreateInstance(typeof(bool),length);
							Array.Clear(disabled,0,length);
							for(int i = 0; i < length; i++)
							{
								// Polar to Cartesian: with Min 0 and start radians 0, value 5 at
								// group 0 gives angle π/2 and radius 5, so the point becomes (0,
								// -5).
								double actAngle = vals[i].X+yStartAngle;
								double actRadius;
								if (yAZAxisReversed)
									actRadius=(yScaleMax-vals[i].Y);
								else actRadius=(vals[i].Y-yScaleMin);
								// Out-of-range values are still part of the line, which the
								// ellipse clip cuts, but their symbols are suppressed.
								disabled[i]=(vals[i].Y>yScaleMax || vals[i].Y<yScaleMin);
								vals[i].X=actRadius*Math.Cos(actAngle);
								if (yAxisReversed)
									vals[i].X=-vals[i].X;
								vals[i].Y=-(actRadius*Math.Sin(actAngle));
							}
							if (length>1)
							{
								// Only set by the first qualifying segment, because afterwards X
								// is no longer NaN.
								if (double.IsNaN(yFirst.X) && (!isRadarFilled))
								{
									yFirst.X=vals[0].X;
									yFirst.Y=vals[0].Y;
									lIsFirstDisabled=disabled[0];
								}
							}
							if (length>1 && !isRadarFilled)
							{
								yLast.X=vals[length-1].X;
								yLast.Y=vals[length-1].Y;
								lIsLastDisabled=disabled[length-1];
							}


							#region TransformVals
							PointF[] pvals = s.TransformToPointFs(vals);
							// Area data exists only for filled radars; lChartPointIndex counts
							// segments, not points.
							if (vplcachestore.pAreaPoints!=null)
								vplcachestore.pAreaPoints.Add(new Chart2DRenderer2.PlotSeriesData(chartGroup.ChartData.SeriesList.IndexOf(chartdataseries), lChartPointIndex, pvals, false));
							lChartPointIndex++;
							int points_len=pvals.Length;
							#endregion

							if (points_len>1)
							{
								#region draw lines
								GraphicsPath lsb = new GraphicsPath();
								if (isRadarFilled)
									lsb.StartFigure();						
								// Splines with fewer than 3 points and Beziers with fewer than 4
								// fall back to straight lines.
								bool isSplineOrBeziersContained = (seriesfittype==FitTypeEnum.Spline && points_len<3 ||
									seriesfittype==FitTypeEnum.Beziers && points_len<4);
						
						
								if (seriesfittype==FitTypeEnum.Line || isSplineOrBeziersContained)
									lsb.AddLines(pvals);
								else if (seriesfittype==FitTypeEnum.Beziers && !isRadarFilled)
								{
									// rendering for Beziers
									int amountRange = pvals.Length;
									// The first rest_count points go to AddBeziers. The rest are
									// drawn as straight lines starting again at index
									// rest_count-1, so the two pieces join.
									int rest_count = (ToPixelPair(amountRange-4,3)*3)+4;
									int rest_count2 = amountRange-rest_count;
									if (rest_count>0)
									{
										PointF[] tmppoints=(PointF[])Array.CreateInstance(typeof(PointF),rest_count);
										for (int i3 = 0; i3 < rest_count; i3++)
											tmppoints[i3]=pvals[i3];
										lsb.AddBeziers(tmppoints);
										if (rest_count2>0)
										{
											// The Bezier part is drawn at once with the pen, even
											// when effects are queued, before the path is replaced
											// for the remaining lines.
											g.DrawPath(pseriesline,lsb);
											lsb.Dispose();
											lsb = new GraphicsPath();										
											tmppoints=(PointF[])Array.CreateInstance(typeof(PointF),rest_count2+1);
											int i5 = 0;
											for (int i4 = rest_count-1; i4 < amountRange; i4++)
											{
												tmppoints[i5]=pvals[i4];
												i5++;
											}
											lsb.AddLines(tmppoints);
										}
									}
								}
								else
								{
									// Closed curve: the first point is appended, so AddCurve
									// returns to the start. This branch also handles Beziers in
									// filled radars.
									PointF[] cur = (PointF[])Array.CreateInstance(typeof(PointF),pvals.Length+1);
									Array.Copy(pvals,cur,pvals.Length);
									cur[cur.Length-1] = cur[0];
									lsb.AddCurve(cur);
								}
								//define when clip
								if (clipeffects!=null)
								{
									if (isRadarFilled)
									{
										lsb.CloseFigure();
										if (seriesbrush!=null)
										{
											SolidBrush sb = seriesbrush as SolidBrush;
											Color clr = (sb!=null)?sb.Color:chartdataseries
.FillStyle.AlphaColor1;
											clipeffects.AddEffect(new EffectShape(clr,lsb));
										}
									}
									else 
									{
										PathEffectItem dce = new PathEffectItem(pseriesline.Color,
											lsb,
											painterEngine.GetClipPenWidth(pseriesline.Width),
											g.Clip);
										// Marked straight for the Line fit or when there are too
										// few points for a curve.
										dce.IsStraight = seriesfittype == FitTypeEnum.Line ||
											pvals.Length<4;
										clipeffects.AddEffect(dce);
									}
								}
								else
								{
									if (isRadarFilled)
									{
										lsb.CloseFigure();
										if (seriesbrush!=null)
											g.FillPath(seriesbrush,lsb);
									}								
									g.DrawPath(pseriesline,lsb);
									lsb.Dispose();
								}
								#endregion
							}
							if (uniSym!=null || isWithStyles)
							{
								int g_pnt_index = 0;
								// Symbols are clipped to the chart item rectangle instead of the
								// ellipse, and the previous clip is put back afterwards.
								Region clip=g.Clip;
								g.SetClip(chartItem._rect);
								foreach (PointF g_point in pvals)
								{
									if (!disabled[g_pnt_index])
									{
										// Point styles are looked up by the original point index
										// that SeriesPointSet reports for each segment point.
										PointStyle ps = (chartpointIndexes!=null)?chartdata.PointStylesList.Find(series_index,chartpointIndexes[g_pnt_index]):null;
										if (clipeffects!=null)
											DrawPointSymbol(clipeffects, 
												uniSym, 
												ps,
												g_point);
										else if (ps!=null)
											ps.DrawSymbol(g,g_point);
										else if (uniSym!=null)
											uniSym.Draw(g,g_point);
									}
									g_pnt_index++;
								}
								g.SetClip(clip,CombineMode.Replace);
								clip.Dispose();
							}

						}
						#endregion

						#region draw connect lines for radar
						if (!isRadarFilled)
						{
							// Closes an unfilled outline from the last point back to the first
							// one. Only the Line fit gets a connecting segment, but the end
							// symbols are drawn for every fit.
							if (!double.IsNaN(yFirst.X) && !yFirst.Equals(yLast))
							{
								PointF pfirst = s.TransformPoint(yFirst);							
								PointF plast = s.TransformPoint(yLast);
								if (seriesfittype==FitTypeEnum.Line)
								{
									GraphicsPath lsb = new GraphicsPath();
									lsb.AddLine(pfirst,plast);
									if (clipeffects!=null)
									{
										clipeffects.AddEffect(new PathEffectItem(pseriesline.Color,
											lsb,
											painterEngine.GetClipPenWidth(pseriesline.Width),
											g.Clip));
									}
									else
									{
										g.DrawPath(pseriesline,lsb);
										lsb.Dispose();
									}
								}
								if (uniSym!=null)
								{
									Region clip=g.Clip;
									g.SetClip(chartItem._rect);
									if (!lIsFirstDisabled)
									{
										PointStyle ps = (isWithStyles)?chartdata.PointStylesList.Find(series_index,0):null;
										if (clipeffects!=null)
											DrawPointSymbol(clipeffects, 
												uniSym, 
												ps,
												pfirst);
										else if (ps!=null)
											ps.DrawSymbol(g,pfirst);
										else if (uniSym!=null)
											uniSym.Draw(g,pfirst);
									}
									if (!lIsLastDisabled)
									{
										// The last symbol's style uses the index of the last
										// non-empty point.
										PointStyle ps2 = (isWithStyles)?chartdata.PointStylesList.Find(series_index,pnt_count-1):null;
										if (clipeffects!=null)
											DrawPointSymbol(clipeffects, 
												uniSym, 
												ps2,
												plast);
										else if (ps2!=null)
											ps2.DrawSymbol(g,plast);
										else if (uniSym!=null)
											uniSym.Draw(g,plast);
									}
									g.SetClip(clip,CombineMode.Replace);
									clip.Dispose();
								}
							}							
						}
						#endregion

						#region free symbol
						if (uniSym!=null)
						{
							uniSym.FreeResources();
							uniSym=null;
						}
						#endregion

						if (drawDataSeriesArgs!=null)
							drawDataSeriesArgs.FreeResources();

						// Only pens created here are disposed.
						if (IsPenDisposable)
							pseriesline.Dispose();
					}
					// Raised for every series, including series that were skipped or cancelled.
					if (chartdataseries.HasPostDraw)
						chartdataseries.RaisePostDrawSeries(new PostDrawSeriesEventArgs(chartdataseries,g));
				}// end of series loop
				
				if (clipeffects!=null)
				{
					// Queued effects for all series are painted together after the loop.
					painterEngine.DoPaint(g,clipeffects);
					clipeffects.Dispose();
				}
				s.Finish();
				#endregion
			}

			// Restores the clip and the other state saved at the start.
			g.Restore(gstate);
		}
	}
}
