/*
 * Draws the bars of a Gantt chart group. Each point's values[1] and values[2] give the two ends of
 * a bar along axisY, and axisX gives its slot: either the series' running order or, when labels
 * come from X values, values[0]. DrawContent stores a fresh hit-test cache on the chart group,
 * then works through the series. For each one it sorts the valid points with GanttOrderComparer,
 * maps each bar to pixels, and fills and outlines it, or queues it on the effects list when
 * usesEngine is set. It also records a HitEntry for the bar and can draw symbols at both ends. In
 * 3D mode it also collects face polygons, whose list is reversed once all series are done.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;

namespace C1.Win.DorviRo
{
	[TypeConverter(typeof(DorviRoBase.dorviRoTypeConverter))]
	internal class GanttSeriesRenderer : SeriesRenderer
	{
		public GanttSeriesRenderer(ChartControl p, ChartGroup cl)
			:base(p,cl)
		{
		}

		/// <summary>
		/// Gantt.Width is read as a percentage of one axis unit. For example, a Width of 80 gives
		/// 0.8 units, so a bar at position 2 spans 1.6 to 2.4.
		/// </summary>
		private float GetBarWidth()
		{
			return (float)chartGroup.Gantt.Width/100f;
		}


		public override void DrawContent(Graphics graphics, Rectangle rect)
		{
			// The cache is cleared before the visibility check, so an invisible item leaves no hit
			// data from an earlier draw.
			chartGroup._plotCache=null;
			if (chartItem.Visible)
			{
				ChartData data=chartGroup.ChartData;
				Axis2 axisX=GetPlotContext().g();
				Axis2 axisY;
				if (chartGroup.DrawingOrder==DrawingOrderEnum.ByGroup)
				{
					axisY=GetPlotContext().f();
				}
				else
				{
					axisY=GetPlotContext().j();
				}

				// The new cache goes onto chartGroup._plotCache right away, so it holds only the
				// bars recorded during this call.
				ae hitTester=new ae(chartItem,chartGroup);
				hitTester.abr=new HitEntryList();
				chartGroup._plotCache=hitTester;

				int seriesCount=data.SeriesList.Count;

				double scaleX=axisX.GetPixelsPerUnit();
				double scaleY=axisY.GetPixelsPerUnit();
				double offsetX=axisX.GetPixelOffset();
				double offsetY=axisY.GetPixelOffset();

				hitTester.SetTransform(IsInverted(),scaleX,scaleY,offsetX,offsetY);

				// Called here with false, before any series, and again with true at the end, so
				// both calls bracket the bars.
				data.FunctionsList.a(graphics,false);

				if (seriesCount>0)
				{
					bool useXValues=chartGroup.Gantt.AxisLabelsSource==AxisLabelsSourceEnum.XValues;

					BarTransform transform=CreateOffsetTransform(scaleX,scaleY,offsetX,offsetY);

					// A single pen serves every bar. It may be replaced for each bar when the
					// group is disabled, and it is disposed after the loop.
					Pen pen=new Pen(GetForeColor());

					Brush brush=null;

					float barWidth=GetBarWidth();

					bool is3D=chartItem.alx.Is3D && chartGroup.Use3D;

					bool logX=axisX.Logarithmic();
					bool logY=axisY.Logarithmic();

					// Both flags stay false outside 3D, so points sort ascending and series are
					// drawn in list order.
					bool descending=false;
					bool reverseOrder=false;

					if (is3D)
					{
						if (hitTester.Polygons3D==null)
						{
							hitTester.Polygons3D=new Polygons3DList();
						}
						else
						{
							hitTester.Polygons3D.Clear();
						}

						reverseOrder=chartItem.alx.IsReverseOrder;
						descending=chartItem.alx.a(axisY);
					}

					ChartDataSeries series=null;

					ArrayList points=new ArrayList();
					IComparer comparer=new GanttOrderComparer(descending);

					int count=data.SeriesList.Count;
					int shownIndex=0;

					int nonExcludedCount=data.SeriesList.CountNonExcluded;

					Ui.Util.VisualEffects.l effects=usesEngine?new Ui.Util.VisualEffects.l():null;

					for (int i=0;i<count;i++)
					{
						// With reverseOrder, for example 3 series all shown: i=0 draws series 2 at
						// position 2. shownIndex grows only for series that reach the end of the
						// loop body.
						int seriesIndex=reverseOrder?count-1-i:i;
						double position=reverseOrder?nonExcludedCount-1-shownIndex:(double)shownIndex;

						series=data.SeriesList[seriesIndex];

						if (series.HasDraw)
						{
							// A Draw handler that returns true skips the series completely. It
							// takes no slot and gets no PostDraw call.
							if (series.a(new DrawSeriesEventArgs(series,graphics)))
								continue;
						}

						if (series.Display==SeriesDisplayEnum.Exclude)
							continue;

						// A hidden series is not drawn but still uses up a slot, because
						// shownIndex is incremented below.
						if (series.Display!=SeriesDisplayEnum.Hide)
						{
							DorviRoBase.SymbolRenderer symbol=null;

							if (series.SymbolStyle.Shape!= 0)
							{
								symbol=new DorviRoBase.SymbolRenderer((DorviRoBase.SymbolShape)series.SymbolStyle.Shape,series.SymbolStyle.Color,series.SymbolStyle.Size,null);
								if (!series.SymbolStyle.OutlineColor.IsEmpty)
								{
									symbol.a(series.SymbolStyle.OutlineColor);
									symbol.a(series.SymbolStyle.OutlineWidth);
								}
							}

							points.Clear();

							for(int pi=0;pi<series.aeb.i();pi++)
							{
								double[] values=series.aeb.c(pi);
								// Points with a hole in either end value are dropped. values[0] is
								// not checked here.
								if (!data.IsHole(values[1]) && !data.IsHole(values[2]))
								{
									points.Add(new IndexedPoint(pi,values));
								}
							}

							// The sort fixes the drawing order, so later bars are painted over
							// earlier ones where they overlap.
							points.Sort(comparer);

							foreach(IndexedPoint point in points)
							{
								int pointIndex=point.Index;

								if (useXValues)
								{
									position=point.Values[0];
								}

								double[] pointValues=point.Values;

								BarRect bar;

								// The smaller end becomes the bar's origin. For example, ends 5
								// and 3 give a bar starting at 3 with height 2, so the height is
								// never negative.
								if (pointValues[1]<pointValues[2])
									bar=new BarRect(position-barWidth/2d,pointValues[1],barWidth,pointValues[2]-pointValues[1]);
								else
									bar=new BarRect(position-barWidth/2d,pointValues[2],barWidth,pointValues[1]-pointValues[2]);

								aj[] corners=new aj[]{new aj(bar.d(),bar.c()), new aj(bar.d()+bar.n(),bar.c()+bar.h())};

								corners[0].b(DorviRoBase.ChartGeometry.a(corners[0].k(),axisX.Min(),axisX.Max()));
								corners[0].a(DorviRoBase.ChartGeometry.a(corners[0].j(),axisY.Min(),axisY.Max()));
								corners[1].b(DorviRoBase.ChartGeometry.a(corners[1].k(),axisX.Min(),axisX.Max()));
								corners[1].a(DorviRoBase.ChartGeometry.a(corners[1].j(),axisY.Min(),axisY.Max()));

								if (logX | logY)
								{
									corners=ClipPointsAxes(corners,data.Hole,axisX,axisY);
								}

								corners=transform.c(corners);

								double swap=0d;
								// The transform can leave the corners in either order. Swapping
								// them gives pixelBar a non-negative width and height.
								if (corners[0].k() > corners[1].k()) 
								{
									swap=corners[0].k();
									corners[0].b(corners[1].k());
									corners[1].b(swap);
								}

								if (corners[0].j() > corners[1].j()) 
								{
									swap=corners[0].j();
									corners[0].a(corners[1].j());
									corners[1].a(swap);
								}

								BarRect pixelBar=new BarRect(corners[0].k(),corners[0].j(),corners[1].k()-corners[0].k(),corners[1].j()-corners[0].j());

								RectangleF barRect=pixelBar.b();

								FillStyle fillStyle=null;
								// A matching point style overrides the series fill for this one
								// point only.
								PointStyle pointStyle=data.PointStylesList.FindPointStyle(seriesIndex,pointIndex);
								if (pointStyle!=null)
									fillStyle=pointStyle.FillStyle;
								else
									fillStyle=series.FillStyle;

								DrawDataSeriesEventArgs drawArgs=new DrawDataSeriesEventArgs(groupIndex,seriesIndex,barRect);
								GetChart().OnDrawDataSeries(series,drawArgs);
								// A brush supplied by the DrawDataSeries handler takes priority
								// over the fill style's own brush.
								if(drawArgs.Brush!=null)
								{
									brush=drawArgs.Brush;
								}
								else
								{
									brush=fillStyle.CreateFillBrush(barRect);
								}

								// For a disabled group the outline pen is rebuilt from the fill
								// brush, so the outline matches the fill. The old pen is disposed
								// first.
								if (!IsGroupEnabled())
								{
									if (pen!=null)
										pen.Dispose();
									pen=new Pen (brush);
								}
								else
								{
									ApplyFillStyle(ref pen,fillStyle);
								}

								// 3D faces are built only for rectangles with positive area.
								// Zero-size bars still get a hit entry below.
								if(is3D && barRect.Width>0 && barRect.Height>0)
								{
									PolylineShape[] shapes;
									if(effects!=null)
									{
										shapes=chartItem.alx.a(graphics,null,null,barRect,true,1);
										for(int s=0;s<shapes.Length;s++)
										{
											System.Drawing.Drawing2D.GraphicsPath facePath=new System.Drawing.Drawing2D.GraphicsPath();
											facePath.AddPolygon(shapes[s].Points);
											effects.a(new Ui.Util.VisualEffects.t(fillStyle.AlphaColor1,facePath));
										}
									}
									else
									{
										System.Drawing.SolidBrush sideBrush=new SolidBrush(fillStyle.AlphaColor1);

										int groupOffset=chartItem.ama;

										// Example: with Num3DGroups 3 and ama 0, depth is 2, so
										// the rectangle moves by 2*DeltaXG and 2*DeltaYG.
										int depth=chartItem.alx.Num3DGroups-groupOffset-1;

										barRect.Offset(depth*chartItem.alx.DeltaXG,depth*chartItem.alx.DeltaYG);
										shapes=chartItem.alx.a(graphics,pen,sideBrush,barRect,true,1);

										sideBrush.Dispose();
									}

									// The shapes are tagged with the series and point so that 3D
									// hit tests can be traced back to the data. A second shape is
									// tagged only when exactly two are returned.
									shapes[0].anw = seriesIndex; 
									shapes[0].anx = pointIndex; 

									if (shapes.Length==2)
									{
										shapes[1].anw = seriesIndex; 
										shapes[1].anx = pointIndex; 
									}

									hitTester.Polygons3D.a(shapes);
								}

								if (effects!=null)
								{
									if(barRect.Width>0 && barRect.Height>0)
									{
										System.Drawing.Drawing2D.GraphicsPath barPath=new System.Drawing.Drawing2D.GraphicsPath();
										barPath.AddRectangle(barRect);
										effects.a(new Ui.Util.VisualEffects.t(fillStyle.AlphaColor1,barPath));
									}
								}
								else
								{
									if (brush!=null)
									{
										graphics.FillRectangle(brush,barRect);
									}

									graphics.DrawRectangle(pen,barRect.X,barRect.Y,barRect.Width,barRect.Height);
								}

								// The entry is recorded even when the bar has zero size, using the
								// rounded pixel rectangle.
								hitTester.abr.Add(new HitEntry(seriesIndex,pointIndex,Rectangle.Round(barRect)));

								drawArgs.a();

								if (chartGroup.Gantt.ShowSymbols)
								{
									if (symbol!=null || pointStyle!=null)
									{
										// A symbol needs position inside the X range. Each end is
										// then checked against the Y range on its own, so one end
										// can be drawn without the other.
										if(position>=axisX.Min() && position<=axisX.Max())
										{
											if (pointValues[1]>=axisY.Min() && pointValues[1]<=axisY.Max())
											{
												aj start=new aj(position,pointValues[1]);
												if (logX | logY)
												{
													start=ClipPointAxes(start,data.Hole,axisX,axisY);
												}

												PointF startPoint=transform.a(start);

												if (effects!=null)
												{
													DrawPointSymbol(effects,symbol,pointStyle,startPoint);
												}
												else if (pointStyle!=null)
												{
													pointStyle.DrawSymbol(graphics,startPoint);
												}
												else
												{
													symbol.b(graphics,startPoint);
												}
											}

											if (pointValues[2]>=axisY.Min() && pointValues[2]<=axisY.Max())
											{
												aj end=new aj(position,pointValues[2]);
												if (logX | logY)
												{
													end=ClipPointAxes(end,data.Hole,axisX,axisY);
												}

												PointF endPoint=transform.a(end);

												if (effects!=null)
												{
													DrawPointSymbol(effects,symbol,pointStyle,endPoint);
												}
												else if (pointStyle!=null)
												{
													pointStyle.DrawSymbol(graphics,endPoint);
												}
												else
												{
													symbol.b(graphics,endPoint);
												}
											}
										}
									}
								}
							}

							if (symbol!=null)
								symbol.g();
						}

						shownIndex++;

						if (series.HasPostDraw)
						{
							series.a((PostDrawSeriesEventArgs)new DrawSeriesEventArgs(series,graphics));
						}
					}

					if (is3D)
					{
						// The polygons are reversed once, after all series have been added, so the
						// list runs opposite to the order in which they were drawn.
						hitTester.Polygons3D.Reverse();
					}

					pen.Dispose();

					transform.c();
					if(effects!=null)
					{
						if (is3D)
						{
							painterEngine.a(graphics,effects,painterEngine.o(),Ui.Util.VisualEffects.b.b);
						}
						else
						{
							painterEngine.a(graphics,effects);
						}
						effects.Dispose();
					}
				}
				else 
				{
					// With no series, the same transform as above is applied again and the cache
					// stays empty.
					hitTester.SetTransform(IsInverted(),axisX.GetPixelsPerUnit(),axisY.GetPixelsPerUnit(),axisX.GetPixelOffset(),axisY.GetPixelOffset());
				}

				data.FunctionsList.a(graphics,true);
			}
		}

		private class IndexedPoint
		{
			public double[] Values;

			/// <summary>
			/// The index defaults to -1 until the constructor sets it.
			/// </summary>
			public int Index=-1;

			public IndexedPoint(int index, double[] values)
			{
				Index=index;
				Values=values;
			}
		}

		/// <summary>
		/// In ascending mode bars are ordered by the larger of their two ends. In descending mode
		/// they are ordered by the smaller end, with the sign flipped. Example: A (2,6) and B (3,4)
		/// ascending compare 6 with 4, so B comes first. Descending compares 2 with 3 and returns
		/// 1, so B again comes first.
		/// </summary>
		private class GanttOrderComparer:System.Collections.IComparer
		{
			private int direction=1;

			public GanttOrderComparer(bool descending)
			{
				direction=descending?-1:1;
			}

			int System.Collections.IComparer.Compare(object x, object y)
			{
				// Anything that is not an IndexedPoint, or has fewer than three values, compares
				// as equal. ArrayList.Sort is not stable, so such items and items with equal keys
				// have no guaranteed order.
				if (!(x is IndexedPoint) || !(y is IndexedPoint))
				{
					return 0;
				}

				IndexedPoint first=(IndexedPoint)x;
				IndexedPoint second=(IndexedPoint)y;

				double[] firstValues=first.Values;
				double[] secondValues=second.Values;

				if (firstValues.Length<3 || secondValues.Length<3)
				{
					return 0;
				}

				double firstKey,secondKey;

				if (direction==1)
				{
					firstKey=Math.Max(firstValues[1],firstValues[2]);
					secondKey=Math.Max(secondValues[1],secondValues[2]);
				}
				else
				{
					firstKey=Math.Min(firstValues[1],firstValues[2]);
					secondKey=Math.Min(secondValues[1],secondValues[2]);
				}

				if (firstKey<secondKey)
				{
					return -direction;
				}

				if (firstKey>secondKey)
				{
					return direction;
				}

				return 0;
			}
		}
	}
}
