/*
 * Three hit testers for 2D chart groups turn series data points into screen bounds and find the
 * point nearest a cursor position. The high-low tester reads at least three column values per
 * point (x first, then two values whose midpoint is the plot y). It projects them with the
 * inherited scale and offset fields. The bar tester takes bar rectangles from a slice index and
 * measures the cursor's distance to each rectangle. It can hand the search to a custom layout's
 * own hit test. The line tester reuses the bar tester but takes bounds from a line layout. When
 * fEleSwapDataEntryMatrix is set, the screen roles of x and y are swapped throughout.
 */
using System.Drawing;
using System;


namespace C1.Win.DorviRo 
{
	#region ** DataView classes
	// HiLoOpenClose 2D ========================================================================================
	internal class HiLoOpenCloseHitTester: PointHitTester
	{
#region ** ctor
		internal HiLoOpenCloseHitTester(ChartLayer layer, ChartGroup grp) : base(layer, grp) { }
#endregion ** ctor

		/// <summary>
		/// Returns an empty point for a hidden series or a hole in any of the first three columns.
		/// Otherwise x is column 0 and y is the midpoint of columns 1 and 2. For example, 10 and 4
		/// give y = 7.
		/// </summary>
		public override DataPoint GetPlotPoint(int serIndex, int ptIndex)
		{
			DataPoint pt = GetEmptyPoint();
			ChartDataSeries css = GetSeries(serIndex);
			if (!IsSeriesVisible(css))
				return pt;
			double[] vals = css.GetColumnValues(ptIndex);
			if (css.IsHole(vals[0]) || css.IsHole(vals[1]) || css.IsHole(vals[2]))
				return pt;
			pt.SetX(vals[0]);
			pt.SetY(0.5 * (vals[1] + vals[2]));
			return pt;
		}

		public override RectangleF GetMarkerBounds(int serIndex, int ptIndex)
		{
			RectangleF rect = Rectangle.Empty;
			ChartDataSeries css = GetSeries(serIndex);
			if (!IsSeriesVisible(css))
				return rect;
			double[] vals = css.GetColumnValues(ptIndex);
			if (css.IsHole(vals[0]) || css.IsHole(vals[1]) || css.IsHole(vals[2]))
				return rect;
			var len = vals.Length;
			// Width across the value axis starts at the line thickness. When more than three
			// columns exist, HiLoOpenClose adds twice the symbol size, so thickness 1 and size 5
			// give 11. Other chart types use the symbol size alone.
			int symbolSize = css.LineStyle.thickness;
			if (len > 3)
			{
				if (group.ChartType.Equals(Chart2DTypeEnum.HiLoOpenClose))
					symbolSize += 2 * css.SymbolStyle.Size;
				else
					symbolSize = css.SymbolStyle.Size;
			}
			double x, y, wid, hgt;
			// With the swap set, the value span lies along the horizontal axis, scaled by
			// scaleDataX. Column 0 is then placed vertically with scaleDataY and offsetY2.
			if (fEleSwapDataEntryMatrix)
			{
				hgt = symbolSize;
				wid = Math.Round(Math.Abs((vals[1] - vals[2]) * scaleDataX));
				y = vals[0] * scaleDataY + offsetY2;
				x = 0.5 * (vals[1] + vals[2]) * scaleDataX + offsetX1;
			}
			else
			{
				hgt = Math.Round(Math.Abs((vals[1] - vals[2]) * scaleDataY));
				wid = symbolSize;
				x = vals[0] * scaleDataX + offsetX1;
				y = 0.5 * (vals[1] + vals[2]) * scaleDataY + offsetY2;
			}
			// Centres the rectangle on the computed point. For example, x = 100 with width 11
			// gives left 94.5.
			rect = new RectangleF((float)(x - (wid/2.0)), (float)(y - (hgt/2.0)), (float)wid, (float)hgt);
			return rect;
		}

		/// <summary>
		/// A serIndex within range limits the search to that one series; any other value searches
		/// every series. The comparison is strict, so on ties the first point found is kept.
		/// </summary>
		public override bool HitTestSeriesPoints(int x, int y, CoordinateFocusEnum focus, ref int serIndex, out int pointIndex, out int distance)
		{
			bool rst = false;
			pointIndex = -1;
			distance = -1;

			// The single-axis modes compare raw column values with ptFix. Only the winning
			// distance is scaled to pixels after the loop.
			DataPoint ptFix = GetLabelPoint(x, y);
			double minDistance = Double.MaxValue, cptDistance = 0;
			var count = GetSeriesList().Count;
			int iS = 0;
			if (serIndex >= 0 && serIndex < count)
			{
				iS = serIndex;
				count = serIndex + 1;
			}
			for (int i = iS; i < count; i++)
			{
				ChartDataSeries css = GetSeriesList()[i];
                    
				if (IsSeriesVisible(css))
				{
					int size = css.seriesCalculator.GetPointCount();
					for (int j = 0; j < size; j++)
					{
						double[] p = css.GetColumnValues(j);
						// Points with a hole, or whose span fails HasValueSpanInRange, are never
						// candidates.
						if (css.IsHole(p[0]) || css.IsHole(p[1]) || css.IsHole(p[2]) || !HasValueSpanInRange(p[0], p[1], p[2]))
							continue;
						switch (focus)
						{
							case CoordinateFocusEnum.XandYCoord:
								// Converts the three columns to pixels in place. It then passes
								// the two ends of the high-low segment at the point's position,
								// together with the cursor, to ComputeRatio.
								if (fEleSwapDataEntryMatrix)
								{
									p[0] = p[0] * scaleDataY + offsetY2;
									p[1] = p[1] * scaleDataX + offsetX1;
									p[2] = p[2] * scaleDataX + offsetX1;
									cptDistance = ComputeRatio(p[1], p[0], p[2], p[0], x, y);
								}
								else
								{
									p[0] = p[0] * scaleDataX + offsetX1;
									p[1] = p[1] * scaleDataY + offsetY2;
									p[2] = p[2] * scaleDataY + offsetY2;
									cptDistance = ComputeRatio(p[0], p[1], p[0], p[2], x, y);
								}
								break;
							case CoordinateFocusEnum.XCoord:
								cptDistance = Math.Abs(p[0] - ptFix.GetX());
								break;
							case CoordinateFocusEnum.YCoord:
                                // A cursor value between the two span ends scores 0 whichever of
                                // them is larger. Otherwise the score is the gap to the nearer
                                // end. For example, ends 10 and 4 with cursor 12 give 2.
                                if ((p[2] <= ptFix.GetY() && ptFix.GetY() <= p[1]) || (p[1] <= ptFix.GetY() && ptFix.GetY() <= p[2]))
                                    cptDistance = 0;
                                else
                                {
                                    var a2 = Math.Abs(p[1] - ptFix.GetY());
                                    var b2 = Math.Abs(p[2] - ptFix.GetY());
                                    if (a2 < b2) cptDistance = a2;
                                    else cptDistance = b2;
                                }
								break;
						}
						if (cptDistance < minDistance)
						{
							serIndex = i;
							pointIndex = j;
							minDistance = cptDistance;
							rst = true;
						}
					}
				}
			}
			// The combined mode already scored in pixels, so only the single-axis modes are
			// rescaled here. With the swap set, column 0 lies on the vertical axis, so XCoord uses
			// scaleDataY.
			if (rst)
			{
				switch (focus)
				{
					case CoordinateFocusEnum.XCoord:
						if (fEleSwapDataEntryMatrix)
							minDistance = Math.Abs(scaleDataY * minDistance);
						else
							minDistance = Math.Abs(scaleDataX * minDistance);
						break;
					case CoordinateFocusEnum.YCoord:
						if (fEleSwapDataEntryMatrix)
							minDistance = Math.Abs(scaleDataX * minDistance);
						else
							minDistance = Math.Abs(scaleDataY * minDistance);
						break;
				}
				distance = (int)Math.Round(minDistance);
			}
			return rst;
		}
	}		

	internal class BarHitTester: PointHitTester
	{
#region ** ctor
		/// <summary>
		/// sliceIndex starts null, so GetMarkerBounds returns empty bounds until it is assigned.
		/// </summary>
		internal BarHitTester(ChartLayer layer, ChartGroup grp) : base(layer, grp){ sliceIndex = null; }

	    private bool IsHasCategory
	    {
            get { return layer.GetPlotArea().GetBarGroup().HasCategory(); }
        }
#endregion ** ctor

		/// <summary>
		/// Anchors the label at the bar's top-left corner and centres it along the bar's width or
		/// height. (Width + 1) / 2 rounds up, so a width of 7 moves it by 4. The category flag then
		/// decides whether it also moves to the bottom edge (vertical) or the right edge
		/// (horizontal).
		/// </summary>
		public override Point GetLabelScreenPoint(int serIndex, int ptIndex)
		{
			var pt = GetDefaultPoint();
			var rect = Rectangle.Round(GetSymbolBounds(serIndex, ptIndex));
			if (rect.Width <= 0 || rect.Height <= 0)
				return pt;
			pt = rect.Location;
			if (fEleSwapDataEntryMatrix)
			{
				pt.Y += (rect.Height + 1) / 2;
				if (!IsHasCategory)
					pt.X += rect.Width;
			}
			else
			{
				pt.X += (rect.Width + 1) / 2;
				if (IsHasCategory)
					pt.Y += rect.Height;
			}
			return pt;
		}

		/// <summary>
		/// Finds the slice group by the plot point's x value, then the entry for this series. If
		/// either lookup fails, or the point is out of bounds, the result is empty.
		/// </summary>
		public override RectangleF GetMarkerBounds(int serIndex, int ptIndex)
		{
			var rect = RectangleF.Empty;
			var grp = base.GetPlotPoint(serIndex, ptIndex);
			if (!IsWithinBounds(grp) || (sliceIndex == null))
				return rect;
                
			PieSliceIndex.SliceGroup bd2 = sliceIndex.FindGroupByValue(grp.GetX());
            if (bd2 != null)
            {
                PieSliceIndex.SliceEntry bd3 = bd2.FindEntry(serIndex);
                if (bd3 != null)
                {
                    rect = bd3.Bounds;
                }
            }
            return rect;
		}

		/// <summary>
		/// Distance from the cursor to a bar rectangle. An empty rectangle yields Double.MaxValue,
		/// which can never beat the caller's starting minimum.
		/// </summary>
		private double GetHitDistance(int x, int y, CoordinateFocusEnum focus, 
			int serIndex, int pointIndex)
		{
			double result = Double.MaxValue;
			RectangleF rectBar = GetSymbolBounds(serIndex, pointIndex);
			if (rectBar.IsEmpty)
			{
				return result;
			}

			double wPt = 0, hPt = 0;
			switch(focus)
			{
				// Inside the rectangle the distance is 0. Beside an edge it is the perpendicular
				// gap, and diagonally outside it is the distance to the nearest corner. For
				// example, rectangle (10,20)-(30,40) and cursor (7,16) give sqrt(9 + 16) = 5.
				case CoordinateFocusEnum.XandYCoord:
					if (x < rectBar.Left)
					{
						wPt = rectBar.Left - x;
						if (y < rectBar.Top)
						{
							hPt = rectBar.Top - y;
							result = Math.Sqrt(wPt * wPt + hPt * hPt);
						}
						else if (y > rectBar.Bottom)
						{
							hPt = y - rectBar.Bottom;
							result = Math.Sqrt(wPt * wPt + hPt * hPt);
						}
						else//(y >= rectBar.Top && y <= rectBar.Bottom)
						{
							result = wPt;
						}
					}
					else if (x > rectBar.Right)
					{
						wPt = x - rectBar.Right;
						if (y < rectBar.Top)
						{
							hPt = rectBar.Top - y;
							result = Math.Sqrt(wPt * wPt + hPt * hPt);
						}
						else if (y > rectBar.Bottom)
						{
							hPt = y - rectBar.Bottom;
							result = Math.Sqrt(wPt * wPt + hPt * hPt);
						}
						else//(y >= rectBar.Top && y <= rectBar.Bottom)
						{
							result = wPt;
						}
					}
					else//(x >= rectBar.Left && x <= rectBar.Right)
					{
						if (y < rectBar.Top)
						{
							result = rectBar.Top - y;
						}
						else if (y > rectBar.Bottom)
						{
							result = y - rectBar.Bottom;
						}
						else
						{
							result = 0;
						}
					}
					break;
				// Only the axis that carries x counts, which is vertical when swapped. The result
				// is 0 inside the bar's extent, otherwise the gap to the nearer edge.
				case CoordinateFocusEnum.XCoord:
					if (fEleSwapDataEntryMatrix)
					{
						if (y >= rectBar.Top && y <= rectBar.Bottom)
						{
							wPt = 0;
							hPt = 0;
						}
						else
						{
							wPt = Math.Abs(y - rectBar.Top);
							hPt = Math.Abs(y - rectBar.Bottom);
						}
					}
					else
					{
						if (x >= rectBar.Left && x <= rectBar.Right)
						{
							wPt = 0;
							hPt = 0;
						}
						else
						{
							wPt = Math.Abs(x - rectBar.Left);
							hPt = Math.Abs(x - rectBar.Right);
						}
					}
					// The smaller of the two edge gaps is the distance to the nearer edge.
					if (wPt < hPt)
					{
						result = wPt;
					}
					else
					{
						result = hPt;
					}
					break;
				// Mirror of the XCoord case, measuring along the axis that carries y.
				case CoordinateFocusEnum.YCoord:
					if (fEleSwapDataEntryMatrix)
					{
						if (x >= rectBar.Left && x <= rectBar.Right)
						{
							wPt = 0;
							hPt = 0;
						}
						else
						{
							wPt = Math.Abs(x - rectBar.Left);
							hPt = Math.Abs(x - rectBar.Right);
						}
					}
					else 
					{
						if (y >= rectBar.Top && y <= rectBar.Bottom)
						{
							wPt = 0;
							hPt = 0;
						}
						else
						{
							wPt = Math.Abs(y - rectBar.Top);
							hPt = Math.Abs(y - rectBar.Bottom);
						}
					}
					if (wPt < hPt)
					{
						result = wPt;
					}
					else
					{
						result = hPt;
					}
					break;
			}
			return result;
		}

		public override bool HitTestSeriesPoints(int x, int y, CoordinateFocusEnum focus, 
			ref int serIndex, out int pointIndex, out int distance)
		{
			bool result = false;
			pointIndex = -1;
			distance = -1;

			double minDistance = Double.MaxValue, cptDistance = 0;
			int count = GetSeriesList().Count;
			int iS = 0;
			int sIn = -1;
			if (serIndex >= 0 && serIndex < count)
			{
				iS = serIndex; sIn = serIndex;
				count = serIndex + 1;
			}
                
			// Custom path elements, multi-row unstacked bars and cone or pyramid shapes all skip
			// the rectangle search below. For these, the customLayout hit test further down is the
			// only way to get a result.
			bool hasCustom = (customLayout != null && customLayout.Count > 0
				&& customLayout.GetItem(0) is PathElement);
			bool hasBars = (customLayout != null && customLayout.Count > 0
				&& group.Bar.MultiRow && !group._isStacked);
			bool hasCone = (group.Bar.Appearance == BarAppearanceEnum.Cone || group.Bar.Appearance == BarAppearanceEnum.Pyramid);
			if (!hasCustom && !hasBars && !hasCone)
			{
				for (int i = iS; i < count; i++)
				{
					ChartDataSeries css = GetSeriesList()[i];
					DataPoint[] pda = css.PointData.GetPoints();
					int size = pda.Length;
                    
					for (int j = 0; j < size; j++)
					{
						DataPoint pd = pda[j];
						// Holes in either coordinate are skipped before any bounds are requested.
						if (css.IsHole(pd.GetX()) || css.IsHole(pd.GetY()))
							continue;
						cptDistance = GetHitDistance(x, y, focus, i, j);
						if (cptDistance < minDistance)
						{
							serIndex = i;
							pointIndex = j;
							minDistance = cptDistance;
							result = true;
						}
					}
				}
				if (result)
				{
					distance = (int)Math.Round(minDistance);
				}
			}

			// An exact hit (distance 0) keeps the rectangle result. Otherwise the custom layout is
			// asked, with the current best distance, and its answer replaces the earlier one. sIn
			// stays -1 when every series was searched.
			if (customLayout != null && distance != 0)
			{
				int serIdx = sIn; int ptIdx; int dis;
				if (customLayout.HitTest(x, y, minDistance, ref serIdx, out ptIdx, out dis))
				{
					serIndex = serIdx;
                    pointIndex = ptIdx;
                    distance = dis;
					result = true;
				}
			}
			return result;
		}
	}		

	internal class LineHitTester: BarHitTester
	{
#region ** ctor
		/// <summary>
		/// lineLayout starts null, so marker bounds stay empty until a layout is assigned.
		/// </summary>
		internal LineHitTester(ChartLayer layer, ChartGroup grp) : base(layer, grp){ lineLayout = null; }
#endregion ** ctor

		public override RectangleF GetMarkerBounds(int serIndex, int ptIndex)
		{
			RectangleF rect = Rectangle.Empty;
			if (lineLayout != null)
				return lineLayout.GetBounds(serIndex, ptIndex);
			return rect;
		}

		/// <summary>
		/// Same rectangle distance as the bar tester's private helper, applied to line marker
		/// bounds. It is needed because HitTestSeriesPoints here cannot call the base class's
		/// private copy.
		/// </summary>
		private double GetHitDistance(int x, int y, CoordinateFocusEnum focus, 
			int serIndex, int pointIndex)
		{
			double result = Double.MaxValue;
			RectangleF rectBar = GetSymbolBounds(serIndex, pointIndex);
			if (rectBar.IsEmpty)
			{
				return result;
			}

			double wPt = 0, hPt = 0;
			switch(focus)
			{
				case CoordinateFocusEnum.XandYCoord:
					if (x < rectBar.Left)
					{
						wPt = rectBar.Left - x;
						if (y < rectBar.Top)
						{
							hPt = rectBar.Top - y;
							result = Math.Sqrt(wPt * wPt + hPt * hPt);
						}
						else if (y > rectBar.Bottom)
						{
							hPt = y - rectBar.Bottom;
							result = Math.Sqrt(wPt * wPt + hPt * hPt);
						}
						else//(y >= rectBar.Top && y <= rectBar.Bottom)
						{
							result = wPt;
						}
					}
					else if (x > rectBar.Right)
					{
						wPt = x - rectBar.Right;
						if (y < rectBar.Top)
						{
							hPt = rectBar.Top - y;
							result = Math.Sqrt(wPt * wPt + hPt * hPt);
						}
						else if (y > rectBar.Bottom)
						{
							hPt = y - rectBar.Bottom;
							result = Math.Sqrt(wPt * wPt + hPt * hPt);
						}
						else//(y >= rectBar.Top && y <= rectBar.Bottom)
						{
							result = wPt;
						}
					}
					else//(x >= rectBar.Left && x <= rectBar.Right)
					{
						if (y < rectBar.Top)
						{
							result = rectBar.Top - y;
						}
						else if (y > rectBar.Bottom)
						{
							result = y - rectBar.Bottom;
						}
						else
						{
							result = 0;
						}
					}
					break;
				case CoordinateFocusEnum.XCoord:
					if (fEleSwapDataEntryMatrix)
					{
						if (y >= rectBar.Top && y <= rectBar.Bottom)
						{
							wPt = 0;
							hPt = 0;
						}
						else
						{
							wPt = Math.Abs(y - rectBar.Top);
							hPt = Math.Abs(y - rectBar.Bottom);
						}
					}
					else
					{
						if (x >= rectBar.Left && x <= rectBar.Right)
						{
							wPt = 0;
							hPt = 0;
						}
						else
						{
							wPt = Math.Abs(x - rectBar.Left);
							hPt = Math.Abs(x - rectBar.Right);
						}
					}
					if (wPt < hPt)
					{
						result = wPt;
					}
					else
					{
						result = hPt;
					}
					break;
				case CoordinateFocusEnum.YCoord:
					if (fEleSwapDataEntryMatrix)
					{
						if (x >= rectBar.Left && x <= rectBar.Right)
						{
							wPt = 0;
							hPt = 0;
						}
						else
						{
							wPt = Math.Abs(x - rectBar.Left);
							hPt = Math.Abs(x - rectBar.Right);
						}
					}
					else 
					{
						if (y >= rectBar.Top && y <= rectBar.Bottom)
						{
							wPt = 0;
							hPt = 0;
						}
						else
						{
							wPt = Math.Abs(y - rectBar.Top);
							hPt = Math.Abs(y - rectBar.Bottom);
						}
					}
					if (wPt < hPt)
					{
						result = wPt;
					}
					else
					{
						result = hPt;
					}
					break;
			}
			return result;
		}

		public override bool HitTestSeriesPoints(int x, int y, CoordinateFocusEnum focus, 
			ref int serIndex, out int pointIndex, out int distance)
		{
			bool result = false;
			pointIndex = -1;
			distance = -1;

			double minDistance = Double.MaxValue, cptDistance = 0;
			int count = GetSeriesList().Count;
			int iS = 0;
			int sIn = -1;
			if (serIndex >= 0 && serIndex < count)
			{
				iS = serIndex; sIn = serIndex;
				count = serIndex + 1;
			}
                
            // Unlike the bar tester, holes are not skipped and no layout flags gate the loop.
            // Points whose bounds are empty score Double.MaxValue and so never win.
            for (int i = iS; i < count; i++)
            {
                ChartDataSeries css = GetSeriesList()[i];
                DataPoint[] pda = css.PointData.GetPoints();
                int size = pda.Length;
                    
                for (int j = 0; j < size; j++)
                {
                    cptDistance = GetHitDistance(x, y, focus, i, j);
                    if (cptDistance < minDistance)
                    {
                        serIndex = i;
                        pointIndex = j;
                        minDistance = cptDistance;
                        result = true;
                    }
                }
            }
			if (result)
			{
				distance = (int)Math.Round(minDistance);
			}

			// As in the bar tester, anything short of an exact hit lets the custom layout override
			// the result.
			if (customLayout != null && distance != 0)
			{
				int serIdx = sIn; int ptIdx; int dis;
				if (customLayout.HitTest(x, y, minDistance, ref serIdx, out ptIdx, out dis))
				{
					serIndex = serIdx;
                    pointIndex = ptIdx;
                    distance = dis;
					result = true;
				}
			}
			return result;
		}
	}		
	#endregion // DataView classes
}
