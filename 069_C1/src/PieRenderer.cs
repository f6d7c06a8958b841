/*
 * Draws a pie chart group as a grid of pies, one per point index, with each non-excluded series
 * supplying one slice of every pie. Draw first finds how many pies are needed and the largest
 * offset any slice explodes by. It then lets CalcOptimalRowsColumns choose the grid that gives the
 * largest pie, and shrinks each pie so exploded slices still fit. Slice angles come from each
 * value's share of the pie's positive total, and the last series closes the circle. In 2D each
 * slice is filled and outlined at once; in 3D slices are collected, shaded, sorted and drawn as
 * solid shapes before their top faces are painted, with positions and angles recorded in a
 * PiePlotCache.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using C1.Win.DorviRo;

[System.ComponentModel.TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
internal class PieRenderer : SeriesRenderer
{
	//===========================================================
	// CONSTANTS

	private const int SPACING = 5;

	//===========================================================
	// CONSTRUCTOR
	public PieRenderer(ChartPanel view, ChartGroup group) : base(view, group)
	{}

	//========================================================
	// PRIVATE STUFF
	#region -- gets --
	private int GetStart()
	{
		// Start is an angle in degrees; every slice's start angle is turned back by it before
		// drawing.
		return Group.Pie.Start;
	}

	private int GetOtherSliceOffset()
	{
		// OtherOffset is the starting value for the largest slice offset found in Draw, so it also
		// takes part in shrinking every pie.
		return Group.Pie.OtherOffset;
	}
	#endregion

	//.......................................................
	// calculates number of rows and columns to fit labels optimal
	// picks such configuration, which gives the max raduis
	private int CalcOptimalRowsColumns(int seriesCount, Rectangle rect, out int columns, out int rows)
	{
		// With no series or an empty area, the defaults and a zero radius are returned, and Draw
		// stops on the zero radius.
		rows = seriesCount;
		columns = 1;

		if(seriesCount < 1){ return 0; }

		if(rect.Height <= 0 || rect.Width <= 0){ return 0; }

		// vars to save best results
		int maxR = 0;

		int colCount = 0;

		// rate from 1 row to N rows
		for(colCount = 1; colCount <= seriesCount; colCount++)
		{
			// seriesCount + (colCount - 1) over colCount is the usual form for rounding up: it
			// gives the number of lines needed to hold every pie when colCount pies sit across.
			int rowsCount = this.ToPixel(seriesCount + (colCount - 1), colCount);

			int radiusX = this.ToPixel(rect.Width, colCount);
			int radiusY = this.ToPixel(rect.Height, rowsCount);

			// A pie must fit its cell both ways, so the smaller side is its radius. For example, 5
			// pies in a 400 by 200 area give cells of 400 by 40 with one across, 133 by 100 with
			// three across and two down, and 80 by 200 with five across, so three across wins with
			// 100.
			int radius = radiusY;
			if(radiusY > radiusX){ radius = radiusX; }

			if(radius > maxR)
			{
				maxR = radius;

				// The out parameter rows receives the count across and columns the count down.
				// Draw passes seriesPerRow and seriesPerColumn, so these become pies per row and
				// pies per column.
				rows = colCount;
				columns = rowsCount;
			}
		}

		// The returned size is recomputed from the chosen counts; if no layout beat zero, rows and
		// columns keep their defaults.
		Size size = new Size(this.ToPixel(rect.Width, rows),
			this.ToPixel(rect.Height, columns));

		if(size.Width < size.Height){ return size.Width; }
		                        else{ return size.Height; }
	}

	//.......................................................
	// calculate one slice area
	private Rectangle CalcSliceArea(Rectangle rect, int offset, double startAngle, double sweepAngle)
	{
		const double DEGREE_TO_RADIANS = Math.PI / (180.0);

		// The slice moves along the bisector of its arc by offset * width * 0.005; for example,
		// offset 20 on a 100-pixel pie moves it 10 pixels, which is 20% of the radius.
		double angle = (startAngle + sweepAngle / 2.0) * DEGREE_TO_RADIANS;
		double offsetDouble = (offset * rect.Width * 0.005);

		rect.Offset(ToPixel(offsetDouble * Math.Cos(angle)), 
			ToPixel(offsetDouble * Math.Sin(angle)));

		return rect;
	}
	#region -- Draw --
	public override void Draw(Graphics gr, Rectangle rect)
	{
		//-----------------------------------------------------------
		// object
		Group._plotCache = null;

		if(!this.View.Visible){ return; }

		GraphicsState gs = gr.Save();

		bool use3d = false;
		System.Collections.ArrayList dChart3D = null;

		use3d = (this.View.view3D.Is3D && this.Group.Use3D);

		if(use3d)
		{
			dChart3D = new System.Collections.ArrayList();
			this.View.view3D.UpdateOffsets();
		}

		//-----------------------------------------------------------
		// draw region
		Rectangle plotRect = this.View._rect;

		this.View.ApplyMargins(ref plotRect, SPACING);

		// clip to plot area
		gr.SetClip(plotRect);

		ChartData chData = this.Group.ChartData;

		int objCount = chData.SeriesList.Count;
		int maxY = 0;
		// start ends as the largest explode offset among OtherOffset, the series offsets and the
		// point-style offsets, and sets how far every pie is shrunk below.
		int start = this.GetOtherSliceOffset();
		
		#region calc start, maxY
		int y;
		double total_value = 0;
		foreach(ChartDataSeries sd in chData.SeriesList)
		{
			if(sd.Display == SeriesDisplayEnum.Exclude) { continue; }
			// maxY is the longest point count among non-excluded series, which is the number of
			// pies; shorter series are treated as holes for the missing indexes.
			y = sd.PointData.Length;

			if(y <= 0){ continue; }

			// find max y
			if(y > maxY){ maxY = y; }

			// find biggest offset
			if(sd.Offset > start) { start = sd.Offset; }
		}

		int pseudo = chData.PointStylesList.GetMaxOffset();
		if(pseudo > start){ start = pseudo; }
		#endregion

		//.............................................................
		// rows & columns
		int seriesPerColumn;
		int seriesPerRow;
		
		// find out available rows and columns
		int radius = this.CalcOptimalRowsColumns(maxY, plotRect, out seriesPerColumn, out seriesPerRow);

		// A zero radius means nothing fits, so the saved state is restored before returning and
		// the Graphics is left unchanged.
		if(radius <= 0) { gr.Restore(gs); return; }

		// Space left after placing the pies is split into one more gap than there are pies along
		// each side, so the margins between pies and at the edges are equal.
		Size range = new Size(this.ToPixel(plotRect.Width - seriesPerRow * radius, seriesPerRow + 1),
			this.ToPixel(plotRect.Height - seriesPerColumn * radius, seriesPerColumn + 1));
		//.............................................................
		// draw rect
		Rectangle r = new Rectangle();

		r.X = plotRect.X;
		r.Y = plotRect.Y;
		r.Width = radius;
		r.Height = radius;

		PiePlotCache plotCache = new PiePlotCache(this.View, this.Group,
			this.ToRectangleF(plotRect), seriesPerColumn, seriesPerRow, objCount, maxY);
		Group._plotCache = plotCache;

		bool isDraw = (this.GetChart().HasDrawDataSeries);

		//.............................................................
		// draw
		for(int i=0; i<maxY; i++)
		{
			// The first pass adds only positive non-hole values, so negatives and holes take no
			// share of the 360 degrees.
			double total = 0;

			int count = 0;

			foreach(ChartDataSeries sd in chData.SeriesList)
			{
				if(sd.Display == SeriesDisplayEnum.Exclude) { continue; }
				y = sd.PointData.Length;

				if(y <= 0){ continue; }

				if(i < y)
				{
					total_value = sd.Y.GetValue(i);
				}
				else
				{
					total_value = chData.Hole;
				}

				// calculate total value
				if(!sd.IsHole(total_value) && total_value > 0)
				{
					total += total_value;
				}
				count++;
			}

			double startAngle = 0;

			Rectangle rPos = r;
			// The pie's cell comes from its index: i % seriesPerRow gives the column and
			// ToPixel(i, seriesPerRow) the row, each step being one radius plus one gap.
			rPos.X += (i % seriesPerRow) * (radius + range.Width) + range.Width;
			rPos.Y += this.ToPixel(i, seriesPerRow) * (radius + range.Height) + range.Height;

			rPos.Inflate(this.ToPixel(-radius, 20), this.ToPixel(-radius, 20));

			if(start > 0)
			{
				// Shrinks the pie so exploded slices stay inside the cell. For example, start 20
				// on a 120-pixel pie gives 120*0.5*20/120 = 10, leaving 100 pixels; a slice offset
				// of 20 then moves 100*20*0.005 = 10 pixels, exactly the room freed.
				int shift = ToPixel(rPos.Width * 0.5 * (start / (start + 100.0)));

				rPos.Inflate(-shift, -shift);
			}

			plotCache.SetRadiusScale(this.ToPixel(rPos.Width));

			count = 0;

			foreach(ChartDataSeries sd in chData.SeriesList)
			{
				// count tracks the series index in SeriesList, so it also advances for excluded
				// and empty series, keeping slice indexes matched to their series.
				if(sd.Display == SeriesDisplayEnum.Exclude) { count++; continue; }

				y = sd.PointData.Length;
				if(y <= 0){ count++; continue; }

				if(i < y)
				{
					total_value = sd.Y.GetValue(i);
				}
				else
				{
					total_value = chData.Hole;
				}

				// holes & negatives value get an empty slice
				if(chData.IsHole(total_value) || total_value <= 0 || total == 0)
				{
					// Holes, values of zero or less, and pies whose total is zero get an empty
					// cache entry with hole coordinates and zero angles, and nothing is drawn for
					// them.
					plotCache.SetSliceBounds(count, i, chData.Hole, chData.Hole, 0, 0);
					count++;
					continue;
				}

				if(count < objCount - 1)
				{
					// Each slice's sweep is its share of 360 degrees. The last series takes 360
					// plus the accumulated negative startAngle, which is whatever remains, so
					// rounding cannot leave a gap; for example, values 1, 1 and 2 give 90, 90,
					// then 360 - 180 = 180.
					total_value = total_value * 360.0 / total;
				}
				else
				{
					total_value = 360 + startAngle;
				}

				//--------------------------------------------
				Brush br = null; Pen pen = null;

				// Sweeps are passed as negative numbers, so slices are laid counter-clockwise from
				// a start angle turned by the group's Start setting.
				double _startAngle = startAngle - this.GetStart();
				Rectangle _rPos = rPos;
				
				PointStyle ps = chData.PointStylesList.FindSelectedStyle(count, i);
				int offset = (ps != null) ? ps.Offset : sd.Offset;

				if(offset > 0)
				{
					// CalcSliceArea gets the negative sweep so the shift follows the middle of the
					// slice as it is actually drawn.
					_rPos = this.CalcSliceArea(rPos, offset, _startAngle, -total_value);

					if(use3d)
					{
						// In 3D the vertical part of the shift is scaled by the sine of the
						// elevation, so an exploded slice moves less up or down on a tilted pie.
						float deltaY = (rPos.Y - _rPos.Y);
						deltaY = (float)(Math.Sin(View.view3D.Elevation * Math.PI / (180)) * deltaY);
						_rPos.Y = (int)(rPos.Y - deltaY);
					}
					else
					{
						// 2D slice bounds are stored now; 3D bounds are stored later, once the
						// angles are adjusted for the tilt.
						plotCache.SetSliceBounds(count, i, _rPos.X + this.ToPixel(_rPos.Width), _rPos.Y + this.ToPixel(_rPos.Height), _startAngle,  -total_value);
					}
				}
				else if(!use3d)
				{
					plotCache.SetSliceBounds(count, i, rPos.X + this.ToPixel(rPos.Width), rPos.Y + this.ToPixel(rPos.Height), _startAngle,  -total_value);
				}

				RectangleF rFl = new RectangleF(_rPos.X, _rPos.Y, _rPos.Width, _rPos.Height);

				DrawDataSeriesEventArgs ev = null;
				if(isDraw)
				{
					ev = new DrawDataSeriesEventArgs(this.GroupIndex, count, rFl);
				}

				// Hidden series get no brush or pen. Their slice still uses its angle and advances
				// startAngle, which leaves a gap in the pie.
				if(sd.Display == SeriesDisplayEnum.Show || sd.Display == SeriesDisplayEnum.ExcludeHoles)
				{
					if(!use3d)
					{
						// In 3D the DrawDataSeries event is not raised here but later, when the
						// top faces are filled.
						if(isDraw){this.GetChart().OnDrawDataSeries(sd, ev); }
					}

					if(ev != null && ev.Brush != null)
					{
						br = ev.Brush;
					}
					else
					{
						if(ps != null)
						{
							br = ps.FillStyle.GetBrush(rFl);
						}
						else
						{
							br = sd.FillStyle.GetBrush(rFl);
						}
					}

					// A synced pen uses the fore colour; otherwise the outline is drawn with the
					// slice's own brush.
					if(this.ShouldSyncPen())
					{
						pen = new Pen(this.GetForeColor());
					}
					else
					{
						pen = new Pen(br);
					}
				}

				//---------------------------------------------
				// draw
				if(use3d)
				{
					// 3D slices are only collected here, along with their pen and brush, and are
					// drawn once every slice of this pie is known.
					dChart3D.Add(new PieSliceInfo(count, i, pen, br, _rPos, (float)_startAngle, (float)(-total_value)));
				}
				else
				{
					if(br != null) gr.FillPie(br, _rPos, (float)_startAngle, (float)(-total_value));
					if(pen != null) gr.DrawPie(pen, _rPos, (float)_startAngle, (float)(-total_value));
				}

				startAngle = startAngle - total_value;

				if(use3d == false)
				{
					// 2D pens are disposed right after use; a handler's brush is disposed only
					// when DisposeBrush is set.
					if(pen != null) pen.Dispose();
					if(br != null && ev != null && ev.Brush != null && ev.DisposeBrush)
					{
						ev.Brush.Dispose();
					}
				}

				count++;
			} // end foreach
			//..........................................................
			// draw 3D pie
			if(use3d)
			{
				// rotate --> add geometry
				float depth = (float)(this.View.view3D.Depth * rPos.Width / 100 * Math.Cos(this.View.view3D.Elevation * Math.PI / 180));

				// The ellipse height is the pie size shrunk by the sine of the elevation, and the
				// side depth is the Depth percentage of the width times the cosine. If the two
				// together exceed the cell, both are scaled down; for example, elevation 30 on a
				// 100-pixel pie gives height 50, and Depth 20 gives about 17.3, which fits without
				// scaling.
				float height = (float)(Math.Sin(this.View.view3D.Elevation * Math.PI / 180) * rPos.Height);
				float totalHeight = height + depth;				

				float scaleY = 1f;

				// find out best height
				if(totalHeight > rPos.Height)
				{
					scaleY = rPos.Height / totalHeight;
					depth = (float)(depth * scaleY);
					totalHeight = (float)(totalHeight * scaleY);
				}

				// startPoint centres the pie and its sides vertically in the cell.
				float startPoint = (rPos.Height - totalHeight) / 2.0f;

				plotCache.SetEllipseRadii(rPos.Width * scaleY / 2.0, (float)(height * scaleY / 2));

				ShapeList bcList = new ShapeList();

				foreach(PieSliceInfo bc in dChart3D)
				{
					// rect
					RectangleF _rPos = new RectangleF(bc.bounds.X, bc.bounds.Y, bc.bounds.Width, height);
					_rPos.Y += startPoint;

					if(scaleY != 1)
					{
						// When scaled, each slice rectangle shrinks and moves right by half the
						// lost width, so the pie stays centred horizontally.
						_rPos.X += rPos.Width * (1 - (float)scaleY) / 2f;
						_rPos.Height = (float)(_rPos.Height * scaleY);
						_rPos.Width = (float)(_rPos.Width * scaleY);
					}

					// angles
					double startRad = plotCache.AdjustAngle(bc.startAngle * Math.PI / 180, true);
					double endRad = plotCache.AdjustAngle((bc.startAngle + bc.sweepAngle) * Math.PI / 180, true);

					// After adjustment the end angle may land before the start, so a full turn is
					// added; a 360-degree slice is forced to a full turn because both of its ends
					// map to the same angle.
					if(endRad < startRad) endRad += 2 * Math.PI;
					if(Math.Abs(bc.sweepAngle) == 360){ endRad = startRad + 2 * Math.PI; }
					
					float _startAngle = (float)(startRad * 180 / Math.PI);
					float _sweepAngle = (float)((endRad - startRad) * 180 / Math.PI);

					plotCache.SetSliceBounds(bc.seriesIndex, bc.pointIndex, _rPos.X + _rPos.Width/2, _rPos.Y + _rPos.Height/2, _startAngle, _sweepAngle);
					
					// add geometry
					bc.startAngle = _startAngle;
					bc.sweepAngle = _sweepAngle;
					bc.rect = _rPos;

					if(bc.color.IsEmpty == false)
					{
						// The slice colour is shaded for the 3D view, and when the pen is not
						// synced the outline follows that colour.
						Color color = this.View.view3D.ShadeColor(bc.color, C1.Win.DorviRo.ShadeDirection.X);
						
						bc.SetColor(color);

						if(this.ShouldSyncPen() == false)
						{
							if(bc.pen != null)
							{
								bc.pen.Color = color;
							}
						}
					}
					
					bcList.Add(bc.GetPieSlice(_rPos, _startAngle, _sweepAngle, depth));
				}

				// sort 
				bcList.Sort();

				// The solid shapes are drawn in the order the list's Sort left them.
				foreach(ShapeBase pc in bcList)
				{
					pc.DrawShape(gr);
				}

				// The list is reversed before being handed to the cache for this pie's labels.
				bcList.Reverse();
				plotCache.SetSliceLabels(i, bcList);

				// The second pass paints the top face of every slice over the solid shapes.
				// DrawDataSeries is raised here so a handler's brush can replace the fill.
				foreach(PieSliceInfo br in dChart3D)
				{
					if(br.brush != null)
					{
						DrawDataSeriesEventArgs ev = null;

						if(isDraw)
						{
							ev = new DrawDataSeriesEventArgs(this.GroupIndex, br.seriesIndex, br.rect);

							this.GetChart().OnDrawDataSeries(this.Group.ChartData.SeriesList[br.seriesIndex], ev);
						}

						if(ev != null && ev.Brush != null)
						{
							gr.FillPie(ev.Brush, br.rect.X, br.rect.Y, br.rect.Width, br.rect.Height, br.startAngle, br.sweepAngle);
							if(ev.DisposeBrush) ev.Brush.Dispose();
						}
						else
						{
							br.SetBrush();

							gr.FillPie(br.brush, br.rect.X, br.rect.Y, br.rect.Width, br.rect.Height, br.startAngle, br.sweepAngle);
						}
					}

					if(br.pen != null)
					{
						if(this.ShouldSyncPen() == false && !br.color.IsEmpty)
						{
							br.pen.Color = br.color;
						}
						gr.DrawPie(br.pen, br.rect, br.startAngle, br.sweepAngle);
						// Each 3D pen is disposed here, after its last use.
						br.pen.Dispose();
					}

				}
				
				// delete
				dChart3D.Clear();
			}
		} // end for

		gr.Restore(gs);
	}
	#endregion -- Draw --
	#region -- DrawAlarmZones --
	/// <summary>
	/// Pie groups draw no alarm zones, so the override is empty.
	/// </summary>
	public override void DrawAlarmZones(Graphics gr, Rectangle rect)
	{}
	#endregion -- DrawAlarmZones --
} //end class PieRenderer
