/*
 * Draws one bar chart group. DrawContent clips to the plot rectangle, picks the X axis and the Y
 * or Y2 axis, and stores a new BarHitTester on the group as its plot cache. A BarLayout then sorts
 * the data into one bucket of cells per x value. For each bucket the bar rectangles are built in
 * axis units, either side by side, stacked or 100% stacked, then clipped and turned into pixels.
 * Each bar is drawn as a flat rectangle, 3D box, cylinder, cone or pyramid, and its rectangle and
 * shapes are recorded in the cache for hit testing and for the bar lines that join neighbouring
 * stacks. With a painter engine, the shapes are first collected into a FakeLight batch and
 * rendered after the loop.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Ui.Util.VisualEffects;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Derives from SeriesRenderer; the chartGroup, chartItem, usesEngine, painterEngine and
	/// groupIndex members read below come from there.
	/// </summary>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	internal class BarChartRenderer : SeriesRenderer
	{
		public BarChartRenderer(ChartControl control, ChartGroup group) : base(control, group)
		{
		}
		
		/// <summary>
		/// Overlap as a fraction of one bar width: a stored 20 gives 0.2, so each following bar
		/// moves by 0.8 of a bar width.
		/// </summary>
		private float ClusterOverlap
		{
			get {return this.chartGroup.Bar.ClusterOverlap / 100f;}
		}
		/// <summary>
		/// Width of one cluster as a fraction of one x unit; it is also the base for the depth-row
		/// widths in multi-row 3D.
		/// </summary>
		private float ClusterWidth
		{
			get {return this.chartGroup.Bar.ClusterWidth / 100f;}
		}
		/// <summary>
		/// Together with 3D, this becomes the mx flag. mx is passed to layout.Init and turns on the
		/// split of a stack into a negative run and a positive run.
		/// </summary>
		private bool MixedStacking
		{
			get {return this.chartGroup.Bar.MixedStacking;}
		}

		/// <summary>
		/// The plot cache is cleared first, so a hidden chart item returns with no cache, and
		/// nothing is saved or clipped before that return.
		/// </summary>
		public override void DrawContent(Graphics g, Rectangle bounds)
		{
			/////////////////////////////////////////////////////////
			// INIT V2 DATA
			/////////////////////////////////////////////////////////
			#region INIT V2 DATA
			this.chartGroup._plotCache = null;
			// Stacking decides how cell values are read: as running totals, drawn as one column,
			// instead of one bar per cell.
			bool bBarWithStacking = this.chartGroup.Stacked;
			// The 100% flag counts only when stacking is on; each segment is then divided by the
			// stack total.
			bool bBar100Percent = bBarWithStacking && this.chartGroup.Is100Percent;
			#endregion INIT V2 DATA
			/////////////////////////////////////////////////////////
			// PREPARE
			/////////////////////////////////////////////////////////
			#region PREPARE
			if(!this.chartItem.Visible)
				return;
			// Saved here and restored as the last step, so the clip set below does not leak to
			// later painting.
			GraphicsState _gs = g.Save();
			Rectangle rect = this.chartItem._rect;
			// Grown by one pixel on each side so that outlines drawn on the plot edge stay inside
			// the clip.
			rect.Inflate(1, 1);
			g.SetClip(rect);
			ChartData _cd = this.chartGroup.ChartData;
			Axis2 hAxis = this.GetPlotContext().GetAxisX();
			Axis2 vAxis;
			// DrawingOrder 0 uses the primary Y axis; any other value uses Y2.
			if(this.chartGroup.DrawingOrder == 0)
				vAxis = this.GetPlotContext().GetAxisY();
			else
				vAxis = this.GetPlotContext().GetAxisY2();
				
			// A new hit tester replaces the group's cache on every paint. It keeps the pixel
			// rectangles and 3D shapes used for hit tests and for finding bar-line ends.
			BarHitTester thisPlotCache = new BarHitTester(this.chartItem, this.chartGroup);
			this.chartGroup._plotCache = thisPlotCache;
			int seriesCountCanDisplay = _cd.SeriesList.Count;
			// Pixels per unit and pixel offset of each axis. They are given to the cache here and
			// used again by the transform that turns axis units into pixels.
			double xScale = hAxis.GetPixelsPerUnit(), yScale = vAxis.GetPixelsPerUnit(), xOffset = hAxis.GetPixelOffset(), yOffset = vAxis.GetPixelOffset();
			thisPlotCache.SetTransform(this.IsInverted(), xScale, yScale, xOffset, yOffset);
			#endregion PREPARE
			/////////////////////////////////////////////////////////
			// DRAW
			/////////////////////////////////////////////////////////
			#region DRAW
			_cd.FunctionsList.Draw(g,false);
			// Read before the series check, then narrowed below once the 3D and stacking flags are
			// known.
			bool multiRow = chartGroup.Bar.MultiRow;
			// With no series there are no bars; the else branch only sets the cache transform
			// again, and trends and functions are still drawn.
			if (seriesCountCanDisplay > 0)
			{ 
				// Trends and functions are drawn with false before the bars and with true after
				// them.
				_cd.TrendsList.Draw(g, this.chartGroup, false);
				// Maps bar corners from axis units to pixels; disposed after the group loop.
				BarTransform matrix = this.CreateOffsetTransform(xScale, yScale, xOffset, yOffset);
				// One pen is shared by every bar; its color is reset for each point below.
				Pen pen = new Pen(this.GetForeColor());
				Brush brush = null;
				bool b3d = this.chartItem.plotArea.Is3D && this.chartGroup.Use3D;				
				// Multi-row means that each cell gets its own depth row instead of a side-by-side
				// slot. It is only possible in 3D and only without stacking.
				multiRow = multiRow && b3d && !bBarWithStacking;
				bool mx = this.MixedStacking || b3d;
				
				// Without stacking, Init is not called.
				BarLayout layout = new BarLayout(_cd);
				if (bBarWithStacking)
					layout.Init(mx,bBar100Percent);
					
				thisPlotCache.PlotLayout = layout;
				
				// Bar lines are drawn only for stacked, flat (not 3D) bars of the plain
				// appearance, and only when BarLines is on.
				bool drawBarLines = bBarWithStacking && !b3d && (this.chartGroup.Bar.Appearance == 0) && this.chartGroup.Bar.BarLines;
				// With a reversed Y axis, the edges taken from neighbouring bars are flipped, so
				// the lines still join the facing edges.
				bool barLinesX = drawBarLines && vAxis.Reversed;
				
				int xGroupCount = layout.GetGroupCount();
				
				// Starting width of one cluster in axis units: ClusterWidth, which arrives as a
				// percentage and is divided by 100. With ClusterWidth 80 it is 0.8.
				double barWidth = this.ClusterWidth;
				// Overlap stays 0 in 3D, so 3D bars sit side by side without sharing width.
				float xOverlap = 0;
				if (!b3d)
					xOverlap = this.ClusterOverlap;
				int numMultiRowsCount = layout.GetMaxRowCount();
				// When several rows share a slot side by side, one bar is sized so that n bars
				// overlapping by xOverlap fill the cluster: width / (n*(1-o)+o). With n=4, o=0.2
				// that is 0.8 / 3.4.
				if (numMultiRowsCount > 1 && !bBarWithStacking && !multiRow)
					barWidth /= numMultiRowsCount * (1 - xOverlap) + xOverlap;
				
				// A logarithmic axis adds an extra clip step before the transform.
				bool xLog = hAxis.Logarithmic;
				bool yLog = vAxis.Logarithmic;
				
				// Both flags stay false in 2D; only the 3D plot area can reverse the row order or
				// flip the stack direction.
				bool reverseOrder = false;
				bool reversedStack = false;
				bool isConeOrPyramid = this.chartGroup.Bar.Appearance == BarAppearanceEnum.Cone || this.chartGroup.Bar.Appearance == BarAppearanceEnum.Pyramid;
				// The shape list is kept between paints and cleared here. Cones and pyramids need
				// it in 2D as well, because their polygons are added for hit testing.
				if(b3d || isConeOrPyramid)
					if(thisPlotCache.Polygons3D == null)
						thisPlotCache.Polygons3D = new Polygons3DList();
					else
						thisPlotCache.Polygons3D.Clear();
				if(b3d)
				{
					reverseOrder = this.chartItem.plotArea.IsReverseOrder;
					reversedStack = this.chartItem.plotArea.IsAxisFlipped(vAxis);
				}
				
				// A user DrawSeries handler that returns true takes over that series: its bars are
				// skipped below and its PostDraw is not raised.
				bool[] bseriesDraws = new bool[seriesCountCanDisplay];
				for (int i = 0; i < seriesCountCanDisplay; i++)
					if (_cd[i].HasDraw)
						bseriesDraws[i] = _cd[i].DrawSeries(new DrawSeriesEventArgs(_cd[i], g));
					else
						bseriesDraws[i] = false;
				//Cache各序列是否有用户DrawDataSeries事件
				bool hasDataSeriesDraw = this.GetChart().HasDrawDataSeries;
				
				
				// With a painter engine, draw calls get no pen or brush, and each shape is queued
				// in this batch with its fill's alpha color.
				FakeLight fakeLight = null;
				if (this.usesEngine)
					fakeLight = new FakeLight();
				// Pixel coordinates of the stack top (or vAxis.Max at 100%) and of vAxis.Min. They
				// are set for stacked cones and pyramids so the shape narrows along the whole
				// stack.
				float y0Left = 0, y0Right = 0;
				// The 3D flip is kept here because the cell loop overwrites reversedStack while
				// drawing a stack with mixed signs.
				bool reversedStackInit = reversedStack;
				for (int atgn = 0; atgn < xGroupCount; atgn++)//每行
				{
					int xGroup;
					// MinValue means that no value has been seen yet. In stacked mode it ends as
					// the last cell's value, which is the stack total, because cell values are
					// running totals.
					double sum = double.MinValue;
					reversedStack = reversedStackInit;
					// In reverse order the buckets are walked from the last one to the first.
					if (reverseOrder)
						xGroup = xGroupCount - 1 - atgn;
					else
						xGroup = atgn;
					//获得该行同方向的柱
					BarLayout.BarBucket xGroupNode = layout.GetBucket(xGroup);
					BarLayout.BarCell[] nodes = xGroupNode.GetNodes();
					bool doDrawing = true;
					ChartDataSeries csd = null;
					// Counts the slots that take space; ExcludeHoles cells give up their slot.
					// holes counts the cells that keep a slot but draw nothing. Example: with 4
					// cells, 1 hidden and 1 ExcludeHoles hole, the result is lenCannnotHole 3 and
					// holes 1.
					int lenCannnotHole = nodes.Length;
					int holes = 0;
					int orderPos = 0;
					// First pass: counts slots and holes, and registers values in the cache, one
					// per cell when unstacked or the stack total when stacked.
					for (orderPos = 0; orderPos < lenCannnotHole; orderPos++)
					{
						csd = _cd.SeriesList[nodes[orderPos].iSerie];
						if (csd.Display != SeriesDisplayEnum.Hide)
							doDrawing = true;
						else
							doDrawing = false;
						if (doDrawing && _cd.IsHole(nodes[orderPos].value))
						{
							if (csd.Display == SeriesDisplayEnum.ExcludeHoles)
								lenCannnotHole--;
							else
							{
								holes++;
								if (!bBarWithStacking)
									thisPlotCache.SetPointCache(xGroupNode.xValue, nodes[orderPos].value);
								else
									sum = nodes[orderPos].value;
							}
						}
						else
							if (!bBarWithStacking)
								thisPlotCache.SetPointCache(xGroupNode.xValue, nodes[orderPos].value);
							else
								sum = nodes[orderPos].value;
						// A hidden series takes up space like a hole that is kept.
						if (!doDrawing)
							holes++;
					}
					// The bucket is skipped when no slot is left or when every slot is a hole or
					// hidden.
					if (lenCannnotHole >= 1 && lenCannnotHole != holes)
					{
						if(bBarWithStacking && sum > double.MinValue)
							thisPlotCache.SetPointCache(xGroupNode.xValue, sum);
						// Cluster width in axis units. Side by side it is n*(1-o)+o bars: 0.8/3.4
						// × (4×0.8+0.2) gives 0.8 back. Stacked and multi-row bars use one bar
						// width.
						double pxBarWidth;
						if(bBarWithStacking || multiRow)
							pxBarWidth = barWidth;
						else
							pxBarWidth = barWidth * (lenCannnotHole * (1 - xOverlap) + xOverlap);
						// k is the index of the last negative cell before the first non-negative
						// one: [-3,-1,2,5] gives k=1, [2,5] gives -1, and all negatives give
						// Length-1. bGoPow is set only when both signs are present.
						int k = -1;
						bool bGoPow = false;
						if (mx && bBarWithStacking)
						{
							k = 0;
							for (; k < nodes.Length; k++)
							{
								if(nodes[k].value >= 0)
								{
									k--;
									break;
								}
							}
							if(k == nodes.Length)
								k = nodes.Length - 1;
							bGoPow = k >= 0 && k < nodes.Length - 1;
						}
						// The starting rectangle in axis units is the left edge of the cluster, Y
						// 0, one bar wide, with the first cell's height. In reverse order it
						// starts at the rightmost slot with the last cell.
						BarRect barrec3D;
						if (reverseOrder && !bBarWithStacking && !multiRow)
							barrec3D = new BarRect(xGroupNode.xValue + pxBarWidth / 2 - barWidth, 0, barWidth, nodes[nodes.Length-1].value);
						else
							barrec3D = new BarRect(xGroupNode.xValue - pxBarWidth / 2, 0, barWidth, nodes[0].value);
						bool drawAllFaces = true;
						// Second pass: orderPos picks the cell drawn at step j, so that stacks
						// grow outward from zero.
						for (int j = 0; j < nodes.Length; j++)
						{
							if(reverseOrder && !bBarWithStacking && !multiRow)
								orderPos = nodes.Length - 1 - j;
							else if(bBarWithStacking)
							{
								// A 100% stack is drawn bottom-up, or top-down when the stack is
								// flipped.
								if(bBar100Percent)
									orderPos = reversedStackInit ? nodes.Length - 1 - j : j;
								else if(bGoPow)
								{
									// With mixed signs the negative run is drawn outward from zero
									// with reversedStack set. For [-3,-1,2,5] with k=1, the order
									// is 1,0,2,3. When flipped, j<2 gives cells 3,2 (reversed) and
									// later steps give cells 0,1.
									if(reversedStackInit)
										if(j < nodes.Length - (k+1))
										{
											orderPos = nodes.Length - 1 - j;
											reversedStack = true;
										}
										else
										{
											orderPos = j - (nodes.Length - (k+1));
											reversedStack = false;
										}
									else
										if(j <= k)
										{
											orderPos = k - j;
											reversedStack = true;
										}
										else
										{
											orderPos = j;
											reversedStack = false;
										}
								}
								else
								{
									// Without both signs, k<0 means that there is no negative run
									// and the flip is kept. Otherwise the whole stack is negative,
									// the flip is inverted, and the order follows from it.
									reversedStack = k < 0 ? reversedStackInit : !reversedStackInit;
									orderPos = reversedStack ? nodes.Length - 1 - j : j;
								}
							}
							else
								orderPos = j;
							csd = _cd.SeriesList[nodes[orderPos].iSerie];
							if (csd.Display != SeriesDisplayEnum.Hide)
								doDrawing = true;
							else
								doDrawing = false;
							// Series taken over by a DrawSeries handler still update the bar
							// position, but they are not drawn.
							if (doDrawing)
								doDrawing = !bseriesDraws[nodes[orderPos].iSerie];
							if (doDrawing)
							{
								// Holes, and unstacked cells marked orgBaseZer0, are not drawn.
								// ExcludeHoles skips the whole step, so X does not advance and the
								// next bar takes this slot.
								if (_cd.IsHole(nodes[orderPos].value) || (nodes[orderPos].orgBaseZer0 && !bBarWithStacking))//隐藏缺失数据
								{
									if (csd.Display == SeriesDisplayEnum.ExcludeHoles)
										continue;
									else
										doDrawing = false;
								}
							}
							// Stacked values are running totals: the height is this total minus
							// the previous one, and Y is the previous total. Values 2,5,9 give the
							// segments 0–2, 2–5 and 5–9.
							if(bBarWithStacking)
							{
								if(bBar100Percent)
								{
									// 100% divides by the last total: 2,5,10 give heights 0.2,
									// 0.3, 0.5 at Y 0, 0.2, 0.5. A zero total draws nothing.
									double pxMax = nodes[nodes.Length-1].value;
									if (pxMax == 0)
										doDrawing = false;
									else
									{	
										barrec3D.Height = nodes[orderPos].value / pxMax;
										if(reversedStack && orderPos == 0)
											barrec3D.Y = 0;
										else
											if(orderPos > 0)
											{
												barrec3D.Height -= nodes[orderPos - 1].value / pxMax;
												barrec3D.Y = nodes[orderPos - 1].value / pxMax;
											}
									}
								}
								else
								{
									barrec3D.Height = nodes[orderPos].value;
									// Cell 0 and cell k+1, the first cell after the sign change,
									// take their full value as height. Y is reset to 0 only when
									// reversedStack is set; otherwise it keeps what the previous
									// cell left.
									if(orderPos == 0 || orderPos == k+1)
									{
										if(reversedStack)
											barrec3D.Y = 0;
									}
									else
									{
										barrec3D.Height -= nodes[orderPos - 1].value;
										barrec3D.Y = nodes[orderPos - 1].value;
									}
								}
							}
							else
								if (j > 0)
								{
									if (!multiRow)
										if(reverseOrder)
											barrec3D.X -= barrec3D.Width * (1 - xOverlap);
										else
											barrec3D.X += barrec3D.Width * (1 - xOverlap);
									barrec3D.Height = nodes[orderPos].value;
								}
							
							if (doDrawing)
							{
								// The two opposite corners of the bar in axis units.
								ChartPoint[] data = new ChartPoint[] { new ChartPoint(barrec3D.X, barrec3D.Y), new ChartPoint(barrec3D.X + barrec3D.Width, barrec3D.Y + barrec3D.Height) };
								// True when some corner lies inside the X range and some corner
								// inside the Y range. Only then is a zero-size pixel rectangle
								// widened to 0.5 px, so a visible zero bar still shows.
								bool keyNotEqualZero = (hAxis.Min <= data[0].X && data[0].X <= hAxis.Max || hAxis.Min <= data[1].X && data[1].X <= hAxis.Max)
							         && (vAxis.Min <= data[0].Y && data[0].Y <= vAxis.Max || vAxis.Min <= data[1].Y && data[1].Y <= vAxis.Max);
								data[0].X = ChartGeometry.Clip(data[0].X, hAxis.Min, hAxis.Max);
								data[0].Y = ChartGeometry.Clip(data[0].Y, vAxis.Min, vAxis.Max);
								data[1].X = ChartGeometry.Clip(data[1].X, hAxis.Min, hAxis.Max);
								data[1].Y = ChartGeometry.Clip(data[1].Y, vAxis.Min, vAxis.Max);
								// Log axes pass the corners through ClipPointsAxes with the hole
								// value before transforming.
								if (xLog || yLog)
									data = this.ClipPointsAxes(data, _cd.Hole, hAxis, vAxis);
								// Inverted or reversed axes can swap the corners, so they are
								// reordered to make the first corner the top-left one.
								data = matrix.TransformPoints(data);
								double _x = 0;
								if (data[0].X > data[1].X)
								{
									_x = data[0].X;
									data[0].X = data[1].X;
									data[1].X = _x;
								}
								if (data[0].Y > data[1].Y)
								{
									_x = data[0].Y;
									data[0].Y = data[1].Y;
									data[1].Y = _x;
								}
								BarRect barRec = new BarRect(data[0].X, data[0].Y, data[1].X - data[0].X, data[1].Y - data[0].Y);
								RectangleF rcPixel = barRec.ToRectangleF();
								if (keyNotEqualZero)
								{
									if (rcPixel.Width == 0)
										rcPixel.Width = 0.5f;
									if (rcPixel.Height == 0)
										rcPixel.Height = 0.5f;
								}
								// Stored for hit testing and for bar lines; in 3D it is
								// overwritten below with the rectangle shifted by depth.
								nodes[orderPos].rect = rcPixel;
								FillStyle fs = csd.FillStyle;
								DrawDataSeriesEventArgs dd = null;
								PolylineShape args;
								// A DrawDataSeries handler may supply the brush. If it does not, a
								// point style overrides the series fill for this point. A
								// non-plain appearance gets a FillStyleBrush, bounded later to the
								// shape; plain bars get a brush sized to the rectangle.
								if (hasDataSeriesDraw)
								{
									dd = new DrawDataSeriesEventArgs(this.groupIndex, nodes[orderPos].iSerie, rcPixel);
									this.GetChart().OnDrawDataSeries(csd, dd);
									if (dd.Brush != null)
										brush =dd.Brush;
									else
									{
										PointStyle pstyle = _cd.PointStylesList.Style(nodes[orderPos].iSerie, nodes[orderPos].iValue);
										if (pstyle != null)
											fs = pstyle.FillStyle;
										if (this.chartGroup.Bar.Appearance != 0)
											brush = new FillStyleBrush(fs);
										else
											brush = fs.CreateFillBrush(rcPixel);
									}
								}
								else
								{
									PointStyle pstyle = _cd.PointStylesList.Style(nodes[orderPos].iSerie, nodes[orderPos].iValue);
									if (pstyle != null)
										fs = pstyle.FillStyle;
									if (this.chartGroup.Bar.Appearance != 0)
										brush = new FillStyleBrush(fs);
									else
										brush = fs.CreateFillBrush(rcPixel);
								}
								// A disabled group outlines each bar in its fill's first color;
								// otherwise the pen follows the fill style.
								if(!this.IsGroupEnabled())
									pen.Color = fs.Color1;
								else
									this.ApplyFillStyle(ref pen, fs);
								// For stacked cones and pyramids the whole stack narrows between
								// y0Left and y0Right. Inverted charts use X coordinates.
								if(isConeOrPyramid && bBarWithStacking)
								{
									if (bBarWithStacking)
									{
										ChartPoint point = new ChartPoint(0, bBar100Percent ? vAxis.Max : nodes[nodes.Length - 1].value);
										PointF ptf = matrix.TransformPoint(point);
										ChartPoint centerPoint = new ChartPoint(0, vAxis.Min);
										PointF centerPtf = matrix.TransformPoint(centerPoint);
										y0Left = this.IsInverted() ? ptf.X : ptf.Y;
										y0Right = this.IsInverted() ? centerPtf.X : centerPtf.Y;
									}
								}
								// 3D shapes are drawn only for rectangles with positive width and
								// height.
								if (b3d && rcPixel.Width > 0 && rcPixel.Height > 0)
								{
									// Depth offset in group steps: with 3 groups, index3D 0 gives
									// f2 2. The rectangle is then shifted by f2 × DeltaXG and f2 ×
									// DeltaYG.
									int iZ = this.chartItem.index3D;  
									float f2 = this.chartItem.plotArea.Num3DGroups - iZ - 1;
									// In multi-row mode each depth row is ClusterWidth split over
									// the visible cells: 0.8/4 gives 0.2.
									float owArg = multiRow ? this.ClusterWidth / (lenCannnotHole-holes) : 1f;
									// Multi-row adds the cell's row from the back plus half the
									// unused width. With 4 visible cells, j=0 and width 0.8: 3/4 +
									// 0.5×0.2×0.2 = 0.77.
									if (multiRow)
									{
										if(this.chartItem.plotArea.IsReverseOrder)
												f2 = iZ + (nodes.Length - 1f - j) / (lenCannnotHole - holes) + 0.5f * (1 - this.ClusterWidth) * owArg;
											else
												f2 += (nodes.Length - 1f - j) / (lenCannnotHole - holes) + 0.5f * (1 - this.ClusterWidth) * owArg;
									}
									rcPixel.Offset(f2 * this.chartItem.plotArea.DeltaXG, f2 * this.chartItem.plotArea.DeltaYG);
									
									PolylineShape[] array = null;
									// With the engine, the shapes are built without pen or brush,
									// and their paths are queued for lit rendering.
									if (fakeLight!=null)
									{
										if (this.chartGroup.Bar.Appearance == BarAppearanceEnum.Cylinder)
										{
											// For cylinders, only the first two returned shapes
											// are queued.
											array = this.chartItem.plotArea.DrawCylinder(g,null,null,rcPixel, owArg);
											if (array != null)
											{
												GraphicsPath gp1 = array[0].ToPath();
												fakeLight.AddRenderable(new FakeLightRenderableData(fs.AlphaColor1, gp1));
												GraphicsPath gp2 = array[1].ToPath();
												fakeLight.AddRenderable(new FakeLightRenderableData(fs.AlphaColor1, gp2));
											}
										}
										else if (isConeOrPyramid)
										{
											array = this.chartItem.plotArea.DrawCone(g, null, null, rcPixel, owArg, y0Left, y0Right
												, this.chartGroup.Bar.Appearance == BarAppearanceEnum.Pyramid, vAxis.Reversed);
											if (array != null)
												for (int i = 0; i < array.Length; i++)
												{
													GraphicsPath gp1 = array[i].ToPath();
													FakeLightRenderableData frd1 = new FakeLightRenderableData(fs.AlphaColor1, gp1);
													frd1.Rect = rect;
													fakeLight.AddRenderable(frd1);
												}
										}
										else
										{
											// Each box face is queued as its own polygon path.
											array = this.chartItem.plotArea.DrawBox(g, null, null, rcPixel, drawAllFaces, owArg);
											for (int i = 0; i < array.Length; i++)
											{
												GraphicsPath gp1 = new GraphicsPath(); 
												gp1.AddPolygon(array[i].Points);
												fakeLight.AddRenderable(new FakeLightRenderableData(fs.AlphaColor1, gp1));
											}
										}									
									}
									else if (this.chartGroup.Bar.Appearance == BarAppearanceEnum.Cylinder)
									{
										// Without the engine, the shape is painted directly and
										// the paths of the returned shapes are released.
										array = this.chartItem.plotArea.DrawCylinder(g, pen, brush, rcPixel, owArg);
										if (array != null)
											foreach (PolylineShape areasold in array)
												areasold.ReleasePath();
									}
									else if (isConeOrPyramid)
									{
										array = this.chartItem.plotArea.DrawCone(g, pen, brush, rcPixel, owArg, y0Left, y0Right
											, this.chartGroup.Bar.Appearance == BarAppearanceEnum.Pyramid, vAxis.Reversed);
										if (array != null)
											foreach (PolylineShape areasold in array)
												areasold.ReleasePath();
									}
									else
									{
										// The box faces use a solid brush of the fill's alpha
										// color, not the gradient brush.
										SolidBrush solidbrush2 = new SolidBrush(fs.AlphaColor1);
										array = this.chartItem.plotArea.DrawBox(g, pen, solidbrush2, rcPixel, drawAllFaces, owArg);
										solidbrush2.Dispose();
									}
									// Shapes are tagged with series and point for hit tests. In
									// multi-row mode, depth order is -(series×groupCount ± point),
									// which the final Sort uses: series 2, point 3 and 10 groups
									// give -23, or -17 in reverse order.
									if(array!=null)
									{
										for(int i1 = 0; i1 < array.Length; i1++)
										{
											array[i1]._iDataSeries = nodes[orderPos].iSerie;
											array[i1]._iPoint = nodes[orderPos].iValue;
											if(multiRow)
												array[i1]._iDepthOrder = -(array[i1]._iDataSeries * xGroupCount + array[i1]._iPoint *  (reverseOrder ? -1 : 1));
										}
										thisPlotCache.Polygons3D.AddShapes(array);
										// Plain multi-row bars also add their front rectangle as a
										// shape, with the same depth order.
										if (multiRow && this.chartGroup.Bar.Appearance == 0)
										{
											PolylineShape s3d = new PolylineShape(nodes[orderPos].iSerie, nodes[orderPos].iValue,
													new PointF[]{
												new PointF(rcPixel.X, rcPixel.Y), new PointF(rcPixel.Right, rcPixel.Y), new PointF(rcPixel.Right, rcPixel.Bottom), new PointF(rcPixel.Left, rcPixel.Bottom),
												new PointF(rcPixel.X, rcPixel.Y)});
											s3d._iDepthOrder = -(array[1]._iDataSeries * xGroupCount + array[1]._iPoint *  (reverseOrder ? -1 : 1));
											thisPlotCache.Polygons3D.Add(s3d);
										}
									}
									nodes[orderPos].rect = rcPixel;
								}

								// Holds a 2D cone or pyramid polygon, which is added to the shape
								// list for hit testing.
								args = null;
								if (fakeLight != null)
								{
									if (b3d)
									{
										// In 3D with the engine, only the plain front rectangle is
										// queued here; other appearances were queued above.
										if (this.chartGroup.Bar.Appearance == 0)
										{
											GraphicsPath gp1 = new GraphicsPath();
											gp1.AddRectangle(rcPixel);
											fakeLight.AddRenderable(new FakeLightRenderableData(fs.AlphaColor1, gp1));
										}
									}
									else if (isConeOrPyramid)
									{
										// With the engine, the polygon is only built and not
										// painted; its path is queued with the plot rectangle.
										args = this.drawConeOrPyramidData(g
											, rcPixel, null, null, bBarWithStacking, vAxis.Reversed, y0Left, y0Right);
										FakeLightRenderableData frd1 = new FakeLightRenderableData(fs.AlphaColor1, args.ToPath());
										frd1.Rect = rect;
										fakeLight.AddRenderable(frd1);
									}
									else
									{
										fakeLight.AddRenderable(new FakeLightRectangleF(fs.AlphaColor1, rcPixel));
									}
								}
								else if (!b3d || this.chartGroup.Bar.Appearance == 0)
								{
									// This branch is reached for 2D bars and for plain 3D bars,
									// whose front rectangle is painted over the box just drawn.
									if (isConeOrPyramid)
									{
										args = this.drawConeOrPyramidData(g
											, rcPixel, pen, brush, bBarWithStacking, vAxis.Reversed, y0Left, y0Right);
									}
									else
									{
										if (brush != null)
										{
											// A FillStyleBrush is first bounded to this rectangle
											// so that its gradient spans the bar.
											if(brush is FillStyleBrush)
												g.FillRectangle(((FillStyleBrush)brush).CreateBoundedBrush(rcPixel), rcPixel);
											else
												g.FillRectangle(brush, rcPixel);
										}
										g.DrawRectangle(pen, rcPixel.X, rcPixel.Y, rcPixel.Width, rcPixel.Height);
									}
								}
								if (args != null)
								{
									args._iDataSeries = nodes[orderPos].iSerie;
									args._iPoint = nodes[orderPos].iValue;
									thisPlotCache.Polygons3D.Add(args);
								}
								if (dd != null)
									dd.Dispose();
							}
						}
					}
					// Bar lines join each series' stack in this group to the previous group (the
					// next group in reverse order); group 0 is skipped.
					if (drawBarLines && xGroup != 0)
						for (int k1 = 0; k1 < seriesCountCanDisplay; k1++)
						{
							int i = k1;
							int d1 = reverseOrder ? xGroup + 1 : xGroup - 1;
							int tgi = 1;
							// An empty rectangle means that the series has no bar in that group.
							RectangleF curPointRect = thisPlotCache.GetSymbolBounds(i, xGroup);
							RectangleF nextPointRect = thisPlotCache.GetSymbolBounds(i, d1);
							int tgi0 = -tgi;
							// If the series has no bar, lower series indexes are tried first. A
							// found neighbour is collapsed to its top or bottom edge (its left or
							// right edge when inverted); the side depends on the search direction
							// and the reversed axis.
							while (curPointRect == RectangleF.Empty && (i + tgi0 >= 0 && i + tgi0 < seriesCountCanDisplay))
							{
								curPointRect = thisPlotCache.GetSymbolBounds(i + tgi0, xGroup);
								if (curPointRect != RectangleF.Empty)
								{
									if (this.IsInverted())
									{
										if ((tgi0 < 0) != barLinesX)
											curPointRect.X = curPointRect.Right;
										curPointRect.Width = 0;
									}
									else 
									{
										if ((tgi0 > 0) != barLinesX)
											curPointRect.Y = curPointRect.Bottom;
										curPointRect.Height = 0;
									}
								}
								tgi0 -= tgi;
							}
							// If no lower series has a bar, higher series indexes are searched the
							// same way.
							if (curPointRect == RectangleF.Empty)
							{
								tgi0 = tgi;
								while (curPointRect == RectangleF.Empty && (i + tgi0 >= 0 && i + tgi0 < seriesCountCanDisplay))
								{
									curPointRect = thisPlotCache.GetSymbolBounds(i + tgi0, xGroup);
									if (curPointRect != RectangleF.Empty)
									{
										if (this.IsInverted())
										{
											if ((tgi0 < 0) != barLinesX)
												curPointRect.X = curPointRect.Right;
											curPointRect.Width = 0;
										}
										else 
										{
											if ((tgi0 > 0) != barLinesX)
												curPointRect.Y = curPointRect.Bottom;
											curPointRect.Height = 0;
										}
									}
									tgi0 += tgi;
								}
							}
							// The same search is run for the bar in the neighbouring group.
							tgi0 = -tgi;
							while (nextPointRect == RectangleF.Empty && (i + tgi0 >= 0 && i + tgi0 < seriesCountCanDisplay))
							{
								nextPointRect = thisPlotCache.GetSymbolBounds(i + tgi0, d1);
								if (nextPointRect != RectangleF.Empty)
								{
									if (this.IsInverted())
									{
										if ((tgi0 < 0) != barLinesX)
											nextPointRect.X = nextPointRect.Right;
										nextPointRect.Width = 0;
									}
									else 
									{
										if ((tgi0 > 0) != barLinesX)
											nextPointRect.Y = nextPointRect.Bottom;
										nextPointRect.Height = 0;
									}
								}
								tgi0 -= tgi;
							}
							if (nextPointRect == RectangleF.Empty)
							{
								tgi0 = tgi;
								while (nextPointRect == RectangleF.Empty && (i + tgi0 >= 0 && i + tgi0 < seriesCountCanDisplay))
								{
									nextPointRect = thisPlotCache.GetSymbolBounds(i + tgi0, d1);
									if (nextPointRect != RectangleF.Empty)
									{
										if (this.IsInverted())
										{
											if ((tgi0 < 0) != barLinesX)
												nextPointRect.X = nextPointRect.Right;
											nextPointRect.Width = 0;
										}
										else 
										{
											if ((tgi0 > 0) != barLinesX)
												nextPointRect.Y = nextPointRect.Bottom;
											nextPointRect.Height = 0;
										}
									}
									tgi0 += tgi;
								}
							}
							// Two round-capped lines are drawn: across the tops of the facing
							// edges, then across the bottoms. The ends swap when the neighbouring
							// bar lies past the current one.
							if (curPointRect != RectangleF.Empty && nextPointRect != RectangleF.Empty)
							{
								int barLineThickness = this.chartGroup.Bar.BarLineThickness;
								Color barLineColor = this.chartGroup.Bar.BarLineColor;
								// An empty bar-line color falls back to the renderer's fore color.
								if (barLineColor == Color.Empty)
									barLineColor = this.GetForeColor();
								using (Pen barLinePen = new Pen(barLineColor, barLineThickness))
								{
									barLinePen.StartCap = barLinePen.EndCap = LineCap.Round;
									if(this.IsInverted())
									{
										PointF pointFNext = new PointF(nextPointRect.Left, nextPointRect.Top);
										PointF pointFCurr = new PointF(curPointRect.Left, curPointRect.Bottom);
										if (pointFNext.Y < pointFCurr.Y)
										{
											pointFNext.Y = nextPointRect.Bottom;
											pointFCurr.Y = curPointRect.Top;
										}
										g.DrawLine(barLinePen, pointFNext, pointFCurr);
										pointFNext.X = nextPointRect.Right;
										pointFCurr.X = curPointRect.Right;
										g.DrawLine(barLinePen, pointFNext, pointFCurr);
									}
									else
									{
										PointF pointFNext = new PointF(nextPointRect.Right, nextPointRect.Top);
										PointF pointFCurr = new PointF(curPointRect.Left, curPointRect.Top);
										if (pointFNext.X > pointFCurr.X)
										{
											pointFNext.X = nextPointRect.Left;
											pointFCurr.X = curPointRect.Right;
										}
										g.DrawLine(barLinePen, pointFNext, pointFCurr);
										pointFNext.Y = nextPointRect.Bottom;
										pointFCurr.Y = curPointRect.Bottom;
										g.DrawLine(barLinePen, pointFNext, pointFCurr);
									}
								}
							}
						}
				}
				// In 3D, multi-row shapes are sorted by depth order; otherwise the list is
				// reversed.
				if (b3d)
				{
					if (multiRow)
						thisPlotCache.Polygons3D.Sort();
					else
						thisPlotCache.Polygons3D.Reverse();
				}
				pen.Dispose();

				matrix.Dispose();
				
				// The queued shapes are painted in one pass; 3D adds the engine's light effect
				// from the center.
				if (fakeLight!=null)
				{
					if (b3d)
						this.painterEngine.Render(g, fakeLight, this.painterEngine.GetLightEffect(), FakeLightDirection.Center);
					else
						this.painterEngine.Render(g, fakeLight);
					fakeLight.Dispose();
				}
				
				// PostDraw runs after all bars, and only for series that no DrawSeries handler
				// took over.
				for (int i = 0; i < seriesCountCanDisplay; i++)
				if (_cd[i].HasPostDraw && !bseriesDraws[i])
					_cd[i].PostDrawSeries(new PostDrawSeriesEventArgs(_cd[i], g));
			}
			else
				thisPlotCache.SetTransform(this.IsInverted(), xScale, yScale, xOffset, yOffset);
				
			// The clip is set again before the after-bars pass of trends and functions.
			g.SetClip(rect);
			_cd.TrendsList.Draw(g, this.chartGroup, true);
			_cd.FunctionsList.Draw(g,true);
			// Undoes the clip and any other changes to the graphics state made since the Save.
			g.Restore(_gs);
			#endregion DRAW
		}

		/// <summary>
		/// Builds a closed polygon for one 2D cone or pyramid segment, paints it with any pen and
		/// brush given, and returns it as a shape. Stacked segments form a trapezoid whose
		/// half-width is scaled by the edge's position between y0Left and y0Right. With y0Left 50,
		/// y0Right 250, edges 100 and 200 and width 40, the half-widths are 5 and 15. Unstacked
		/// segments form a triangle with its apex on the value end.
		/// </summary>
		private PolylineShape drawConeOrPyramidData(Graphics g, RectangleF rectF, Pen pen, Brush brushColor, bool bBarWithStacking, bool oppositeSign, float y0Left, float y0Right)
		{
			PointF[] points = null;
			if (bBarWithStacking)
			{
				// Four corners plus a closing point.
				points = new PointF[5];
				if (this.IsInverted())
				{
					float height = 0.5f * rectF.Height;
					float centerY = rectF.Top + height;
					// On inverted charts the stack runs along X, so the scale factors use the left
					// and right edges.
					float widthFactorLeft = (rectF.Left - y0Left) / (y0Right - y0Left);
					float widthFactorRight = (rectF.Right - y0Left) / (y0Right - y0Left);
					if (oppositeSign)
					{
						points[0] = new PointF(rectF.Left, centerY + height * widthFactorLeft);
						points[1] = new PointF(rectF.Left, centerY - height * widthFactorLeft);
						points[2] = new PointF(rectF.Right, centerY - height * widthFactorRight);
						points[3] = new PointF(rectF.Right, centerY + height * widthFactorRight);
					}
					else
					{
						points[0] = new PointF(rectF.Left, centerY + height * widthFactorLeft);
						points[1] = new PointF(rectF.Left, centerY - height * widthFactorLeft);
						points[2] = new PointF(rectF.Right, centerY - height * widthFactorRight);
						points[3] = new PointF(rectF.Right, centerY + height * widthFactorRight);
					}
				}
				else
				{
					float width = 0.5f * rectF.Width;
					float centerX = rectF.Left + width;
					float heightFactorTop = (rectF.Top - y0Left) / (y0Right - y0Left);
					float heightFactorBottom = (rectF.Bottom - y0Left) / (y0Right - y0Left);
					if (oppositeSign)
					{
						points[0] = new PointF(centerX - width * heightFactorTop, rectF.Top);
						points[1] = new PointF(centerX + width * heightFactorTop, rectF.Top);
						points[2] = new PointF(centerX + width * heightFactorBottom, rectF.Bottom);
						points[3] = new PointF(centerX - width * heightFactorBottom, rectF.Bottom);
					}
					else
					{
						points[0] = new PointF(centerX - width * heightFactorTop, rectF.Top);
						points[1] = new PointF(centerX + width * heightFactorTop, rectF.Top);
						points[2] = new PointF(centerX + width * heightFactorBottom, rectF.Bottom);
						points[3] = new PointF(centerX - width * heightFactorBottom, rectF.Bottom);
					}
				}
			}
			else
			{
				// Three corners plus a closing point.
				points = new PointF[4];
				if (this.IsInverted())
				{
					if (oppositeSign)
					{
						// Inverted with the opposite sign: the apex is at the left middle and the
						// base on the right edge; otherwise the apex is on the right.
						points[0] = new PointF(rectF.Left, rectF.Top + 0.5f * rectF.Height);
						points[1] = new PointF(rectF.Right, rectF.Top);
						points[2] = new PointF(rectF.Right, rectF.Bottom);
					}
					else
					{
						points[0] = new PointF(rectF.Left, rectF.Top);
						points[1] = new PointF(rectF.Right, rectF.Top + 0.5f * rectF.Height);
						points[2] = new PointF(rectF.Left, rectF.Bottom);
					}
				}
				else
				{
					if (oppositeSign)
					{
						// Upright with the opposite sign: the base is on top and the apex at the
						// bottom middle; otherwise the apex is at the top middle.
						points[0] = new PointF(rectF.Left, rectF.Top);
						points[1] = new PointF(rectF.Right, rectF.Top);
						points[2] = new PointF(rectF.Left + 0.5f * rectF.Width, rectF.Bottom);
					}
					else
					{
						points[0] = new PointF(rectF.Left, rectF.Bottom);
						points[1] = new PointF(rectF.Left + 0.5f * rectF.Width, rectF.Top);
						points[2] = new PointF(rectF.Right, rectF.Bottom);
					}

				}
			}
			// Repeats the first corner so that the polygon is closed.
			points[points.Length - 1] = points[0];

			// A FillStyleBrush is bounded to the polygon's points so that the fill matches the
			// shape.
			if (brushColor != null && brushColor is FillStyleBrush)
				brushColor = ((FillStyleBrush)brushColor).CreateBoundedBrush(ChartPoint.ConvertFrom(points));

			if (brushColor != null)
				g.FillPolygon(brushColor, points);

			if (pen != null)
				g.DrawPolygon(pen, points);

			return new PolygonShape(points);
		}
	}
}
