/*
 * Holds a chart's 3D view settings (elevation, rotation, depth, shading) and turns them into a
 * depth offset and shaded bar faces. UpdateOffsets must run before drawing: it clamps elevation,
 * derives m_deltaX and m_deltaY from the angles and host size, and splits them among the 3D
 * groups. The BuildSurfaces family reads those deltas to choose a viewing corner, fills two side
 * faces with brushes from ShadeBrush, and returns them as PolygonElement objects for hit testing.
 * Property setters clamp values and call ChangeChanges so the chart repaints.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.DorviRo
{			
	#region View3D
	/// <summary>
	/// Use the View3D class to manipulate the appearance of chart in 3D. Gets a value that 
	/// indicates whether 3D presentation is set up.
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	public partial class View3D
	{
		internal bool Is3D
		{
			get
			{
				// Only the first group's type is checked: a pie needs only depth, other types also
				// need a nonzero elevation or rotation.
				if(this.host.GetOwnerChart().ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
				{
					return(m_Depth > 0);
				}
				else
				{
					return (m_Depth > 0) && ((m_Elevation != 0) || (m_Rotation != 0));
				}
			}
		}
		/// <summary>
		/// Outside 3D this is false. An inverted chart tests the vertical delta, otherwise the
		/// horizontal one, and a reversed X axis flips the sign tested.
		/// </summary>
		internal bool IsReverseOrder
		{
			get
			{
				if(!Is3D)
				{
					return false;
				}
				if(this.host.GetChartHost().GetInverted())
				{
					if(this.host.GetChartHost().GetAxisX().IsReversed())
					{
						return m_deltaY < 0;
					}
					else
					{
						return m_deltaY > 0;
					}
				}
				else
				{
					if(this.host.GetChartHost().GetAxisX().IsReversed())
					{
						return m_deltaX > 0;
					}
					else
					{
						return m_deltaX < 0;
					}
				}
			}
		}
		/// <summary>
		/// Same idea for a given axis, with the deltas swapped: an inverted chart tests m_deltaX,
		/// otherwise m_deltaY.
		/// </summary>
		internal bool IsReverseFor(ChartAxis axis)
		{
			if(!Is3D)
			{
				return false;
			}
			if(this.host.GetChartHost().GetInverted())
			{
				if(axis.IsReversed())
				{
					return m_deltaX > 0;
				}
				else
				{
					return m_deltaX < 0;
				}
			}
			else
			{
				if(axis.IsReversed())
				{
					return m_deltaY < 0;
				}
				else
				{
					return m_deltaY > 0;
				}
			}
		}
		private int m_Elevation = 0;
		private int m_Rotation = 0;
		private int m_Depth = 0;
		private int m_num3DGroups = 0;
		/// <summary>
		/// Faces shaded with ShadeDirection.X scale RGB by 1 plus or minus 0.3, and those shaded
		/// with ShadeDirection.Y by 1 plus or minus 0.1.
		/// </summary>
		private float m_RelLightnessF = 0.3f;	//coefficient of dependancy of Light color from Base color
		private float m_RelLightnessD = 0.1f;	//coefficient of dependancy of Dark color from Base color
		private ShadingEnum m_Shading = ShadingEnum.ColorDark;
		/// <summary>
		/// Most members call through host, so it must be set for them to work.
		/// </summary>
		internal ChartPanel host = null;
		internal View3D(ChartPanel ch)
		{
			host = ch;
		}

		//reset values
		internal void ResetDelta()
		{
			m_deltaX = 0f;
			m_deltaY = 0f;
		}

		internal void UpdateOffsets()
		{
			//calculate depth parallel shift to the X and Y axis
			ClampElevation();
			// Example: width 400, depth 20, rotation 30, elevation 30 give hyp = 400 / (1 + 0.5 *
			// 0.866 * 0.2), about 368.1, and depth about 73.6. Then deltaX is about 31.9 and
			// deltaY about -36.8. hyp plus the horizontal shift equals the host width, and a
			// negative deltaY moves depth up the screen.
			double sinRotation = Math.Sin(m_Rotation * Math.PI/180);
			double sinElevation = Math.Sin(m_Elevation * Math.PI/180);
			double cosElevation = Math.Cos(m_Elevation * Math.PI/180);
			double hyp = host.Size.Width / (1 + Math.Abs(sinRotation) * cosElevation * m_Depth * 0.01);
			double depth = hyp * m_Depth * 0.01;
			m_deltaX = (float)(depth * sinRotation * cosElevation);
			m_deltaY = (float)(-depth * sinElevation);
			//next code restruct delta to be less than height
			float fDepthY = (float)Math.Abs(m_deltaY);
			// The vertical shift is capped at 0.75 of the host height, and both deltas are scaled
			// by the same ratio to keep the direction; with height 40, -36.8 becomes -30 and 31.9
			// becomes about 26.
			if(fDepthY > host.Size.Height * 0.75f)
			{
				float ratio = host.Size.Height * 0.75f / fDepthY;
				m_deltaY *= ratio;
				m_deltaX *= ratio;
			}
			//computing of delta for retangle of 3D group
			//and number of 3D groups
			ChartGroups cgs = host.GetOwnerChart().ChartGroups;
			int num3DGroups=0;
			foreach(ChartGroup cg in cgs.ChartGroupsCollection)
			{
				if(cg.Is3DPlot)
				{
					num3DGroups++;
				}
			}
			// Each 3D group gets an equal share of the shift; with no 3D groups all deltas are
			// zeroed, so nothing is drawn with depth.
			if(num3DGroups!=0)
			{
				m_deltaXG = m_deltaX / num3DGroups;
				m_deltaYG = m_deltaY / num3DGroups;
			}
			else
			{
				m_deltaXG = 0;
				m_deltaYG = 0;
				m_deltaY = 0;
				m_deltaX = 0;
			}
			m_num3DGroups = num3DGroups;
		}

		//notify the chart about changes
		private void ChangeChanges()
		{
			// Without a host this does nothing; otherwise labels are invalidated and both the
			// chart rectangle and the chart area are notified.
			if(host != null)
			{
				DorviRo chart = host.GetOwnerChart();
				if(chart.ChartLabels != null)
				{
					chart.ChartLabels.InvalidateChart();
				}
				((C1.Win.DorviRoBase.baseChartRect)host.GetChartHost()).NotifyChanges();
				chart._chartarea.NotifyChanges();
			}
		}

		//keep elevation in the allowed range
		internal void ClampElevation()
		{
			// A pie in the first or second group keeps elevation within 5..85; any other chart
			// keeps it within -45..45.
			if(host.GetOwnerChart().ChartGroups[0].ChartType == Chart2DTypeEnum.Pie || host.GetOwnerChart().ChartGroups[1].ChartType == Chart2DTypeEnum.Pie)
			{
				m_Elevation = AdjustInt(m_Elevation, 5, 85);
				return;
			}
			m_Elevation = AdjustInt(m_Elevation, -45, 45);
		}

		private float m_deltaX;
		private float m_deltaY;
		private float m_deltaXG;
		private float m_deltaYG;

		//gets delta-x coordinate, effect of the depth
		internal float DeltaX
		{
			get
			{
				return m_deltaX;
			}
		}
		//gets delta-y coordinate, effect of the depth
		internal float DeltaY
		{
			get
			{
				return m_deltaY;
			}
		}
		//gets delta-x coordinate, effect of the depth
		internal float DeltaXG
		{
			get
			{
				return m_deltaXG;
			}
		}
		//gets delta-y coordinate, effect of the depth
		internal float DeltaYG
		{
			get
			{
				return m_deltaYG;
			}
		}
		internal int Num3DGroups
		{
			get
			{
				return m_num3DGroups;
			}
		}
		#region Properties
		/// <summary>
		/// Gets or sets the apparent degree of inclination of the eye-point above the X-axis
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		C1.Util.Localization.Localized("Gets or sets the apparent degree of inclination of the eye-point above the X-axis.")
		]
		public int Elevation 
		{
			get 
			{
				return m_Elevation;
			}
			set 
			{
				m_Elevation = value;
				ClampElevation();
				ChangeChanges();
			}
		} 
		/// <summary>
		/// Gets or sets the apparent degree of rotation of the eye-point to the right of the Y-axis
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		C1.Util.Localization.Localized("Gets or sets the apparent degree of rotation of the eye-point to the right of the Y-axis.")
		]
		public int Rotation 
		{
			get 
			{
				return m_Rotation;
			}
			set 
			{
				m_Rotation = AdjustInt(value, -45, 45);
				ChangeChanges();
			}
		} 

		/// <summary>
		/// Gets or sets the apparent chart depth as a percentage of chart width
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		C1.Util.Localization.Localized("Gets or sets the apparent chart depth as a percentage of chart width.")
		]
		public int Depth 
		{
			get 
			{
				return m_Depth;
			}
			set 
			{
				m_Depth = AdjustInt(value, 0, 100);
				ClampElevation();
				ChangeChanges();
			}
		} 
		/// <summary>
		/// Gets or sets the type of shading applied to 3D areas of the chart
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		C1.Util.Localization.Localized("Gets or sets the type of shading applied to 3D areas of the chart.")
		]
		public ShadingEnum Shading
		{
			get
			{
				return m_Shading;
			}
			set
			{
				m_Shading = value;
				ChangeChanges();
			}
		}
		#endregion
		internal PolygonElement[] BuildSurfaces(Graphics g,Pen pen, Brush brush, 
			RectangleF rect, bool needResult, float commonRatio)
		{
			// The corner index comes from the signs of the total deltas: 0 for deltaX >= 0 and
			// deltaY < 0, 1 for both negative, 2 for both >= 0, 3 for deltaX < 0 and deltaY >= 0.
			if(m_deltaX >= 0 && m_deltaY < 0)
			{
				return BuildSurfaces(g,pen, brush, rect, 0, needResult, commonRatio);
			}
			else if(m_deltaX < 0 && m_deltaY < 0)
			{
				return BuildSurfaces(g,pen, brush, rect, 1, needResult, commonRatio);
			}
			else if(m_deltaX >= 0 && m_deltaY >= 0)
			{
				return BuildSurfaces(g,pen, brush, rect, 2, needResult, commonRatio);
			}
			else if(m_deltaX < 0 && m_deltaY >= 0)
			{
				return BuildSurfaces(g,pen, brush, rect, 3, needResult, commonRatio);
			}
			else
			{
				return null;
			}
		}
		
		
		private PolygonElement[] BuildSurfaces(Graphics g,Pen pen, Brush brush, RectangleF rect,int where, bool needResult, float commonRatio)
		{
			// The per-group shift is scaled by commonRatio; stPoint is the corner the depth grows
			// from, and endPoint is the opposite one.
			float dX = m_deltaXG * commonRatio;
			float dY = m_deltaYG * commonRatio;
			PointF[] polyPoints =(PointF[])Array.CreateInstance(typeof(PointF),5);
			PointF stPoint = PointF.Empty;
			PointF endPoint = PointF.Empty;
			switch(where)
			{
			case 0:
				stPoint = new PointF(rect.Right, rect.Top);
				endPoint = new PointF(rect.Left, rect.Bottom);
				break;
			case 1:
				stPoint = new PointF(rect.Left, rect.Top);
				endPoint = new PointF(rect.Right, rect.Bottom);
				break;
			case 2:
				stPoint = new PointF(rect.Right, rect.Bottom);
				endPoint = new PointF(rect.Left, rect.Top);
				break;
			case 3:
				stPoint = new PointF(rect.Left, rect.Bottom);
				endPoint = new PointF(rect.Right, rect.Top);
				break;
			}
			PolygonElement[] resPoly = null;
			// needResult asks for both faces; otherwise one face is built, chosen by inversion,
			// and it lands in slot 0.
			int polysCount = 2;
			//define number of polygons:
			if(needResult == false)
			{
				polysCount = 1;
			}
			resPoly = (PolygonElement[])Array.CreateInstance(typeof(PolygonElement),polysCount);

			bool shadeBack = true;
			BrushShader tempCW = new BrushShader(brush);
			//back wall of TEMP *cube*:
			if(pen!= null)
			{
				// With a pen, the hidden back corner is drawn: a depth line from endPoint, then
				// one edge of width and one of height from its end, with signs from dX and dY so
				// they follow the back face.
				if(shadeBack)
				{
					g.DrawLine(pen, endPoint.X, endPoint.Y, endPoint.X + dX, endPoint.Y + dY);
					endPoint.X += dX;
					endPoint.Y += dY;
					float countX = (float)rect.Width;
					float countY = (float)rect.Height;
					if(dX < 0)
					{
						countX = -countX;
					}
					if(dY >=0)
					{
						countY = -countY;
					}
					g.DrawLine(pen, endPoint.X, endPoint.Y, endPoint.X + countX, endPoint.Y);
					g.DrawLine(pen, endPoint.X, endPoint.Y, endPoint.X, endPoint.Y - countY);
				}
			}

			// Point 4 repeats point 0 to close the outline; point 1 is the corner moved by the
			// depth shift.
			polyPoints[0].X = stPoint.X;
			polyPoints[0].Y = stPoint.Y;
			polyPoints[4].X = stPoint.X;
			polyPoints[4].Y = stPoint.Y;
			polyPoints[1].X = stPoint.X + dX;
			polyPoints[1].Y = stPoint.Y + dY;
			// This face spans the rectangle's width, with the sign taken from m_deltaX, and is
			// shaded along Y. It is cloned because polyPoints is reused for the next face.
			if(needResult || host.GetChartHost().GetInverted())
			{
				if(m_deltaX >= 0)
				{
					polyPoints[2].X = polyPoints[1].X - rect.Width;
					polyPoints[3].X = polyPoints[0].X - rect.Width;
				}
				else
				{
					polyPoints[2].X = polyPoints[1].X + rect.Width;
					polyPoints[3].X = polyPoints[0].X + rect.Width;
				}
				polyPoints[2].Y = polyPoints[1].Y;
				polyPoints[3].Y = polyPoints[0].Y;
				
				//define shadow color:
				Brush shadow = ShadeBrush(tempCW, ShadeDirection.Y);
				if(shadow != null) 
				{
					g.FillPolygon(shadow, polyPoints);
					// When ShadeBrush returns the caller's brush itself, it is not disposed.
					if(!shadow.Equals(brush))
					{
						shadow.Dispose();
					}
				}
				if(pen != null)
				{
					g.DrawPolygon(pen, polyPoints);
				}
				resPoly[polysCount-1] = new PolygonElement(polyPoints.Clone() as PointF[]);
			}
			// This face spans the height, shaded along X; polyPoints is stored without a copy
			// because it is no longer reused.
			if(needResult || !host.GetChartHost().GetInverted())
			{
				if(m_deltaY >= 0)
				{
					polyPoints[2].Y = polyPoints[1].Y - rect.Height;
					polyPoints[3].Y = polyPoints[0].Y - rect.Height;
				}
				else 
				{
					polyPoints[2].Y = polyPoints[1].Y + rect.Height;
					polyPoints[3].Y = polyPoints[0].Y + rect.Height;
				}
				polyPoints[2].X = polyPoints[1].X;
				polyPoints[3].X = polyPoints[0].X;
			
				Brush sideShd = ShadeBrush(tempCW, ShadeDirection.X);
				if(sideShd != null) 
				{
					g.FillPolygon(sideShd, polyPoints);
					if(!sideShd.Equals(brush))
					{
						sideShd.Dispose();
					}
				}
				if(pen != null)
				{
					g.DrawPolygon(pen, polyPoints);
				}
				resPoly[0] = new PolygonElement(polyPoints);
			}
			tempCW.ApplyColors();
			return resPoly;
		}
		
		internal PolygonElement[] BuildSurfacesAuto(Graphics g, Pen pen, Brush brush,  
			RectangleF rect, float commonRatio)
		{
			// Rectangles 1 pixel or less in either dimension get no faces.
			if(rect.Width <= 1 || rect.Height <= 1)
			{
				return null;
			}
			// An inverted chart picks only by the sign of deltaX (1 or 3); otherwise only by the
			// sign of deltaY (0 or 2).
			if(host.GetChartHost().GetInverted())
			{
				if(m_deltaX >= 0 && m_deltaY < 0)
				{
					return BuildSurfacesAuto(g,pen, brush, rect, 1, commonRatio);
				}
				else if(m_deltaX < 0 && m_deltaY < 0)
				{
					return BuildSurfacesAuto(g,pen, brush, rect, 3, commonRatio);
				}
				else if(m_deltaX >= 0 && m_deltaY >= 0)
				{
					return BuildSurfacesAuto(g,pen, brush, rect, 1, commonRatio);
				}
				else if(m_deltaX < 0 && m_deltaY >= 0)
				{
					return BuildSurfacesAuto(g,pen, brush, rect, 3, commonRatio);
				}
			}
			else
			{
				if(m_deltaX >= 0 && m_deltaY < 0)
				{
					return BuildSurfacesAuto(g,pen, brush, rect, 0, commonRatio);
				}
				else if(m_deltaX < 0  && m_deltaY < 0)
				{
					return BuildSurfacesAuto(g,pen, brush, rect, 0, commonRatio);
				}
				else if(m_deltaX >= 0  && m_deltaY >= 0)
				{
					return BuildSurfacesAuto(g,pen, brush, rect, 2, commonRatio);
				}
				else if(m_deltaX < 0 && m_deltaY >= 0)
				{
					return BuildSurfacesAuto(g,pen, brush, rect, 2, commonRatio);
				}
			}
			
			return null;
		}
		
		internal PolygonElement[] BuildShadedSurfaces(Graphics g, Pen pen, Brush brush,  
			RectangleF unitedRect, float top, float width, float height,
			bool shouldSwap, bool  hoverBarInverted)
		{
			// Same size test and corner choice as BuildSurfacesAuto, applied to the united
			// rectangle.
			if(unitedRect.Width <= 1 || unitedRect.Height <= 1)
			{
				return null;
			}
			if(host.GetChartHost().GetInverted())
			{
				if(m_deltaX >= 0 && m_deltaY < 0)
				{
					return BuildShadedSurfaces(g,pen, brush, unitedRect, 1, top, width, height, shouldSwap, hoverBarInverted);
				}
				else if(m_deltaX < 0 && m_deltaY < 0)
				{
					return BuildShadedSurfaces(g,pen, brush, unitedRect, 3, top, width, height, shouldSwap, hoverBarInverted);
				}
				else if(m_deltaX >= 0 && m_deltaY >= 0)
				{
					return BuildShadedSurfaces(g,pen, brush, unitedRect, 1, top, width, height, shouldSwap, hoverBarInverted);
				}
				else if(m_deltaX < 0 && m_deltaY >= 0)
				{
					return BuildShadedSurfaces(g,pen, brush, unitedRect, 3, top, width, height, shouldSwap, hoverBarInverted);
				}
			}
			else
			{
				if(m_deltaX >= 0 && m_deltaY < 0)
				{
					return BuildShadedSurfaces(g,pen, brush, unitedRect, 0, top, width, height, shouldSwap, hoverBarInverted);
				}
				else if(m_deltaX < 0  && m_deltaY < 0)
				{
					return BuildShadedSurfaces(g,pen, brush, unitedRect, 0, top, width, height, shouldSwap, hoverBarInverted);
				}
				else if(m_deltaX >= 0  && m_deltaY >= 0)
				{
					return BuildShadedSurfaces(g,pen, brush, unitedRect, 2, top, width, height, shouldSwap, hoverBarInverted);
				}
				else if(m_deltaX < 0 && m_deltaY >= 0)
				{
					return BuildShadedSurfaces(g,pen, brush, unitedRect, 2, top, width, height, shouldSwap, hoverBarInverted);
				}
			}
			
			return null;
		}
		
		// the faces of a bar seen from the given corner (written from the callers above: the corner-specific form of
		// BuildSurfacesAuto and BuildShadedSurfaces, over BuildSurfaces)
		private PolygonElement[] BuildSurfacesAuto(Graphics g, Pen pen, Brush brush, RectangleF rect, int where,
			float commonRatio)
		{
			return BuildSurfaces(g, pen, brush, rect, where, true, commonRatio);
		}

		// the faces of one segment of a stacked bar: the segment starts at top along the bar and has the given
		// width and height; swapped bars run along X
		private PolygonElement[] BuildShadedSurfaces(Graphics g, Pen pen, Brush brush, RectangleF unitedRect,
			int where, float top, float width, float height, bool shouldSwap, bool hoverBarInverted)
		{
			// top is an X position when shouldSwap is set and a Y position otherwise; the segment
			// is drawn at full per-group depth (ratio 1).
			RectangleF segment = shouldSwap
				? new RectangleF(top, unitedRect.Y, width, height)
				: new RectangleF(unitedRect.X, top, width, height);
			return BuildSurfaces(g, pen, brush, segment, where, true, 1f);
		}

		private RectangleF AdjustRect(RectangleF rect)
		{
			if(rect.Width < 1f)
			{
				rect.Width = 1;
			}
			if(rect.Height < 1f)
			{
				rect.Height = 1;
			}
			return rect;
		}

		//get shaded Color
		private Color GetShadedColor(Color c, float relShade)
		{
			// Alpha is kept, and each channel is scaled and clamped: R 200 becomes 255 at factor
			// 1.3 (260 clamped) and 140 at factor 0.7.
			return Color.FromArgb((int)c.A, AdjustInt((int)(c.R * relShade),0,255), AdjustInt((int)(c.G * relShade),0,255), AdjustInt((int)(c.B * relShade),0,255));
		}
		//adjust int into range
		private int AdjustInt(int val, int from, int to)
		{
			// Inclusive clamp: values equal to from or to come back unchanged.
			if(val < from)
			{
				return from;
			}
			if(val > to)
			{
				return to;
			}
			return val;
		}
		//shade a color
		//Coordinate = where face is supposed to place
		internal Color ShadeColor(Color c, ShadeDirection coordinat)
		{
			// With shading None, the color comes back unchanged; any direction other than X or Y
			// does too.
			if(m_Shading == ShadingEnum.None)
			{
				return c;
			}
			ShadeDirection sideShade = coordinat;
			switch(sideShade)
			{
			case ShadeDirection.Y:
				if(m_Shading == ShadingEnum.ColorDark)
				{
					return GetShadedColor(c, 1 - m_RelLightnessD);
				}
				else
				{
					return GetShadedColor(c, 1 + m_RelLightnessD);
				}
			case ShadeDirection.X:
				if(m_Shading == ShadingEnum.ColorDark)
				{
					return GetShadedColor(c, 1 - m_RelLightnessF);
				}
				else
				{
					return GetShadedColor(c, 1 + m_RelLightnessF);
				}
			default:
				return c;

			}
		}
		//the same for a brush:
		internal Brush ShadeBrush(BrushShader cW, ShadeDirection coordinat)
		{
			// Unlike ShadeColor, an unknown direction gives null, and BuildSurfaces then skips the
			// fill.
			if(m_Shading == ShadingEnum.None)
			{
				return cW.Brush;
			}
			ShadeDirection sideShade = coordinat;
			switch(sideShade)
			{
			case ShadeDirection.Y:
				if(m_Shading == ShadingEnum.ColorDark)
				{
					return cW.GetShadedBrush(1 - m_RelLightnessD);
				}
				else
				{
					return cW.GetShadedBrush(1 + m_RelLightnessD);
				}
			case ShadeDirection.X:
				if(m_Shading == ShadingEnum.ColorDark)
				{
					return cW.GetShadedBrush(1 - m_RelLightnessF);
				}
				else
				{
					return cW.GetShadedBrush(1 + m_RelLightnessF);
				}
			default:
				return null;
			}
		}
		
		internal void ApplyConfiguration(int Depth, int Elevation, int Rotation, ShadingEnum Shading)
		{
			// Fields are set without ChangeChanges. Depth and rotation are clamped here, while
			// elevation is clamped later by ClampElevation, for example in UpdateOffsets.
			m_Depth = AdjustInt(Depth, 0, 100);
			m_Elevation = Elevation;
			m_Rotation = AdjustInt(Rotation, -45, 45);
			m_Shading = Shading;
		}

	}
	#endregion
	
}
