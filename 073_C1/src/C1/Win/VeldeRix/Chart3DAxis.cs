using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// <para>The Chart3DAxis class defines the top level attributes for an axis. </para>
	/// <para>An axis is comprised of an axis title, tick marks, annotation (labels) and grid.</para>
	/// </summary>
	public class Chart3DAxis : INotifyChanges
	{

		private bool autoMax = true;
		private bool autoMin = true;

		private bool autoMajor = true;
		private bool autoMinor = true;

		private const double halfPI = Math.PI / 2;

		/// <summary>
		/// Current axis maximum
		/// </summary>
		private double fMaxVal = 1d;

		/// <summary>
		/// Current axis minimum
		/// </summary>
		private double fMinVal = -1d;

		/// <summary>
		/// Individual grid lines: major & minor
		/// </summary>
		private Chart3DGridLines grid;

		/// <summary>
		/// Units between major gridlines
		/// </summary>
		private double unitMajor = 0;

		/// <summary>
		/// Number of significant digits for the current axis
		/// </summary>
		private int numSigDigits = 1;
		
		/// <summary>
		/// Units between minor gridlines
		/// </summary>
		private double unitMinor = 0;

		///<summary>
		///Number of significant digits after the decimal point for the current axis
		///</summary>
		private int numSigDigitsAfterDecimal = 1;

		/// <summary>
		/// Is this axis annotation vertical?
		/// </summary>
		private bool vertical = false;

		/// <summary>
		/// Axis title
		/// </summary>
		private string title = "";

		/// <summary>
		/// Chart - parent object
		/// </summary>
		private VeldeRix chart		= null;

		/// <summary>
		/// 3D View - parent object
		/// </summary>
		private Chart3DView view	= null;

		/// <summary>
		/// 3D Chart Area - parent object
		/// </summary>
		private Chart3DArea chartArea = null;

		/// <summary>
		/// Type of axis - X, Y, Z
		/// </summary>
		private AxisTypeEnum		type;
		
		/// <summary>
		/// generic Annotation/Tick base class variables
		/// </summary>
		private baseChartAnnotation	annoBase = new baseChartAnnotation();

		/// <summary>
		/// Base length of tick marks
		/// </summary>
		private float tickLength = 0.05f;

		/// <summary>
		/// Axis title text offset
		/// </summary>
		private float titleOffset; 

		/// <summary>
		/// Visibility flag
		/// </summary>
		private bool visible			= true;

		private bool gridXFlag		= false;			// Does the axis grid run across X
		private bool gridYFlag		= false;			// Does the axis grid run across Y
		private bool gridZFlag		= false;			// Does the axis grid run across Z

		private Chart3DLineStyle gridStyle;
		private int[] boxOrder		= new int[8];
		private int[] axisOrder		= new int[2];
		private int[] axisEnd		= new int[2];
		private Chart3DAxisLabelsCollection valueLabels = new Chart3DAxisLabelsCollection();
		private AnnotationMethodEnum annotationMethod = AnnotationMethodEnum.Values;

		private int axisEndOfLineIndex;

		private bool axisStartOfLineVisible = true;

		private AnnoPositionEnum annoPosition;

		internal Chart3DAxis()
		{
		}

		// Set chart internal when added to collection or set
		internal void Attach(VeldeRix c, Chart3DArea chartArea)
		{
			this.chart = c;
			this.view = chartArea.View;
			this.chartArea = chartArea;

			switch (this.type)
			{
				case AxisTypeEnum.AxisX:
					this.boxOrder[0] = 0;
					this.boxOrder[1] = 7;
					this.boxOrder[2] = 3;
					this.boxOrder[3] = 4;
					this.boxOrder[4] = 2;
					this.boxOrder[5] = 5;
					this.boxOrder[6] = 1;
					this.boxOrder[7] = 6;
					break;
				case AxisTypeEnum.AxisY:
					this.boxOrder[0] = 0;
					this.boxOrder[1] = 3;
					this.boxOrder[2] = 1;
					this.boxOrder[3] = 2;
					this.boxOrder[4] = 5;
					this.boxOrder[5] = 6;
					this.boxOrder[6] = 4;
					this.boxOrder[7] = 7;
					break;
				case AxisTypeEnum.AxisZ:
					this.boxOrder[0] = 0;
					this.boxOrder[1] = 1;
					this.boxOrder[2] = 2;
					this.boxOrder[3] = 3;
					this.boxOrder[4] = 4;
					this.boxOrder[5] = 5;
					this.boxOrder[6] = 6;
					this.boxOrder[7] = 7;
					break;
			}

			chart.ChartGroups.DataChanged += new DataChangedHandler(this.chartGroups_DataChanged);
				
			if (gridStyle == null)
				gridStyle = new Chart3DLineStyle();
			else
				gridStyle.SetOwner(this);

			if (valueLabels == null)
				valueLabels = new Chart3DAxisLabelsCollection(this);
			else
				valueLabels.Owner = this;

			// With the default tick length of 0.05, the text offset is 0.06 in axis units.
			titleOffset = 1.2f * tickLength;
			UpdateScale();

			// set grid after axes are intialized
			if (grid == null)
				grid = new Chart3DGridLines(this);
			else
				grid.SetAxis(this);

		}

		// Constructor that takes axis type and chart 
		internal Chart3DAxis(VeldeRix c, Chart3DArea chartArea, AxisTypeEnum type)
		{
			this.type = type;
			Attach(c, chartArea);
		}

		private void chartGroups_DataChanged(object sender, EmptyEventArgs e) 
		{
			NotifyChanges();
		}

		/// <summary>
		/// Type converter for the form designer that displays actual names of various axes.
		/// </summary>
		/// <returns>Name of the current axis</returns>
		public override string ToString()
		{
			if (this.type == AxisTypeEnum.AxisX) 
			{
				return "X-axis";
			}
			if (this.type == AxisTypeEnum.AxisY) 
			{
				return "Y-axis";
			}
			if (this.type == AxisTypeEnum.AxisZ) 
			{
				return "Z-axis";
			}
			return "Unknown axis";
		}

		/// <summary>
		/// Do we care about the axis in a certain view?
		/// </summary>
		/// <param name="view3d">Current View</param>
		/// <returns>Axis is visible/not</returns>
		private bool isVisibleForView(View3DEnum view3d)
		{
			if (this.AxisType == AxisTypeEnum.AxisX)
			{
				if (view3d == View3DEnum.YZ_2D_Neg || view3d == View3DEnum.YZ_2D_Pos)
				{
					return false;
				}
			}
			if (this.AxisType == AxisTypeEnum.AxisY)
			{
				if (view3d == View3DEnum.XZ_2D_Neg || view3d == View3DEnum.XZ_2D_Pos)
				{
					return false;
				}
			}
			if (this.AxisType == AxisTypeEnum.AxisZ)
			{
				if (view3d == View3DEnum.XY_2D_Neg || view3d == View3DEnum.XY_2D_Pos)
				{
					return false;
				}
			}
			return true;
		}
							
		/// <summary>
		/// Draw backplane, annotation and gridlines. Since we need to know where the annotation is going to be before
		/// we draw the gridlines, this has to be separated into two passes.
		/// </summary>
		/// <param name="g">Current Graphics context</param>
		/// <param name="phase1">if true, first time through, else second time through</param>
		internal void DrawEdges(Graphics g, bool phase1) 
		{
			if (!this.Visible || !isVisibleForView(view.View3D))
			{
				return;
			}


			Pen gridPen = view.backPen;
			gridPen.Color = view.ForeColor;

		    int cnt = 0;

			// boxOrder holds four pairs of corner indices, one box edge per pair, all parallel to
			// this axis. The loop visits each pair (v, v+1).
			for (int v = 0; v <8; v += 2)
			{
				if ((boxOrder[v] == view.axisPlane) ||
					(boxOrder[v + 1] == view.axisPlane))
				{
					// Edges that touch the axis plane are drawn in the first pass, before the
					// data.
					if (phase1) 
					{
						g.DrawLine(gridPen, 
							(float)view.boxOrg[boxOrder[v]].X, 
							(float)view.boxOrg[boxOrder[v]].Y,
							(float)view.boxOrg[boxOrder[v + 1]].X, 
							(float)view.boxOrg[boxOrder[v + 1]].Y);
					}
				}
				else
				{
					if (!phase1)
					{ 
						// The edge at the proximal corner is drawn plainly and kept in axisEnd[0]
						// as the far side for grid lines. The two remaining edges are the
						// candidate axes.
						if ((boxOrder[v] == view.proximalCorner) || 
							(boxOrder[v + 1] == view.proximalCorner))
						{ // This one is definitely NOT hidden
							axisEnd[0] = v;
							g.DrawLine(gridPen, 
								(float)view.boxOrg[boxOrder[v]].X, 
								(float)view.boxOrg[boxOrder[v]].Y,
								(float)view.boxOrg[boxOrder[v + 1]].X, 
								(float)view.boxOrg[boxOrder[v + 1]].Y);
						}
						else
						{
							axisOrder[cnt] = v;
							cnt ++;
						} // of if (boxOrder[v] == view.proximalCorner)
					} // of if (!phase1)
				}   // of if (boxOrder[v] == view.axisPlane)
			} // of for (int v = 0; v <8; v += 2)

			// The second pass assumes exactly two candidate edges were collected in axisOrder. The
			// annotation side is chosen before the first one is drawn.
			if (!phase1)
			{
				axisEndOfLineIndex = axisOrder[0];
				axisStartOfLineVisible = getDisplaySecondAxisAnnotation(axisOrder[0], axisOrder[1]);

				drawAxis(g, gridPen, boxOrder[axisOrder[0]], boxOrder[axisOrder[0] + 1]);
				axisEndOfLineIndex = axisOrder[1];

				// With Near or Far, the visibility is inverted for the second edge, so exactly one
				// of the two edges gets text. With Both or None, both edges get the same setting.
				if (annoPosition == AnnoPositionEnum.Far || annoPosition == AnnoPositionEnum.Near)
					axisStartOfLineVisible = !axisStartOfLineVisible;

				drawAxis(g, gridPen, boxOrder[axisOrder[1]],boxOrder[axisOrder[1] + 1]);
			}
		}

		private bool getDisplaySecondAxisAnnotation(int startIndex, int endIndex)
		{
			if(annoPosition == AnnoPositionEnum.Both)
			{
				return true;
			}
			if(annoPosition == AnnoPositionEnum.None)
			{
				return false;
			}

			HomogeneousVector p = new HomogeneousVector();
			p.SetComponents((view.octant[boxOrder[startIndex]].X + view.octant[boxOrder[startIndex + 1]].X) * 0.5, 
				(view.octant[boxOrder[startIndex]].Y + view.octant[boxOrder[startIndex + 1]].Y) * 0.5,
				(view.octant[boxOrder[startIndex]].Z + view.octant[boxOrder[startIndex + 1]].Z) * 0.5);

			HomogeneousVector pEnd = new HomogeneousVector();
			pEnd.SetComponents((view.octant[boxOrder[endIndex]].X + view.octant[boxOrder[endIndex + 1]].X) * 0.5, 
				(view.octant[boxOrder[endIndex]].Y + view.octant[boxOrder[endIndex + 1]].Y) * 0.5,
				(view.octant[boxOrder[endIndex]].Z + view.octant[boxOrder[endIndex + 1]].Z) * 0.5);
		
			p.Transform(view.MtrxRot);
			pEnd.Transform(view.MtrxRot);

			bool displayStartOfLine = false;

			// In perspective, the side is chosen by screen X (or Y when the X values are nearly
			// equal). In orthographic views, the nearer depth Z decides.
			if(view.IsPerspective()) 
			{
				if(Math.Abs(p.X - pEnd.X) < 0.00001)
				{ 
					if (p.Y > pEnd.Y)
					{
						displayStartOfLine = true;
					}
				}
				else
				{
					if (p.X < pEnd.X)
					{
						displayStartOfLine = true;
					}
				}
			}
			else
			{
				if (p.Z > pEnd.Z)
				{
					displayStartOfLine = true;
				}
			}

			if(annoPosition == AnnoPositionEnum.Far)
				displayStartOfLine = !displayStartOfLine;

			return displayStartOfLine;
		}

		/// <summary>
		/// Draws the grid lines that run from an axis position across the enabled grid planes
		/// </summary>
		/// <param name="g">Graphics context</param>
		/// <param name="posOverride">Axis position of the grid line</param>
		/// <param name="pOnLine">Projected point on the axis</param>
		private void drawAxisEndLine(Graphics g, double posOverride, HomogeneousVector pOnLine) 
		{
			HomogeneousVector gTemp = new HomogeneousVector();
			
			if (gridXFlag) 
			{
				if (type == AxisTypeEnum.AxisY) 
				{
					gTemp.SetComponents(view.octant[boxOrder[axisEnd[0]]].Y,
						posOverride,
						view.octant[boxOrder[axisEndOfLineIndex]].Z);
				}

				if (type == AxisTypeEnum.AxisZ) 
				{
					gTemp.SetComponents(view.octant[boxOrder[axisEnd[0]]].X,
						view.octant[boxOrder[axisEndOfLineIndex]].Y,
						posOverride);
				}
				gTemp.Transform(view.MtrxRot);
				Chart3DArea.DrawSegmentD(g, gridStyle, pOnLine.X, pOnLine.Y, gTemp.X, gTemp.Y);
			}

			if (gridYFlag) 
			{
				if (type == AxisTypeEnum.AxisX) 
				{
					gTemp.SetComponents(posOverride,
						view.octant[boxOrder[axisEnd[0]]].Y,
						view.octant[boxOrder[axisEndOfLineIndex]].Z);
				}
				if (type == AxisTypeEnum.AxisZ) 
				{
					gTemp.SetComponents(view.octant[boxOrder[axisEndOfLineIndex]].X,
						view.octant[boxOrder[axisEnd[0]]].Y,
						posOverride);
				}
				gTemp.Transform(view.MtrxRot);
				Chart3DArea.DrawSegmentD(g, gridStyle, pOnLine.X, pOnLine.Y, gTemp.X, gTemp.Y);
			}

			if (gridZFlag) 
			{
				if (type == AxisTypeEnum.AxisX) 
				{
					gTemp.SetComponents(posOverride, 
						view.octant[boxOrder[axisEndOfLineIndex]].Y, 
						view.octant[boxOrder[axisEnd[0]]].Z);
				}
				if (type == AxisTypeEnum.AxisY) 
				{
					gTemp.SetComponents(view.octant[boxOrder[axisEndOfLineIndex]].X,
						posOverride,
						view.octant[boxOrder[axisEnd[0]]].Z);
				}
				gTemp.Transform(view.MtrxRot);
				Chart3DArea.DrawSegmentD(g, gridStyle, pOnLine.X, pOnLine.Y, gTemp.X, gTemp.Y);
			}
		}

		/// <summary>
		/// Gets TickLen
		/// </summary>
		private float tickLen 
		{
			get 
			{
				if (type == AxisTypeEnum.AxisX) 
				{
					// Ticks are shortened when the perpendicular dimension is scaled up. For
					// example, 0.05 with YScale 2 gives 0.025, so ticks keep their drawn length.
					// Scales of 1 or less leave the length unchanged.
					if (view.YScale <= 1.0f)
					{
						return this.tickLength;
					}
					return (float)(this.tickLength / view.YScale);
				}
				if (type == AxisTypeEnum.AxisY) 
				{
					if (view.XScale <= 1.0f)
					{
						return this.tickLength;
					}
					return (float)(this.tickLength / view.XScale);
				}
				if (type == AxisTypeEnum.AxisZ) 
				{
					if (view.XScale <= 1.0f && view.YScale <= 1.0f)
					{
						return this.tickLength;
					}
					// Z ticks use the larger of the X and Y scales.
					return (float)(this.tickLength / Math.Max(view.XScale, view.YScale));
					
				}
				return this.tickLength;
			}
		}

		/// <summary>
		/// Gets axis type
		/// </summary>
		internal AxisTypeEnum AxisType
		{
			get 
			{
				return type;
			}

			// Set axis type
			set 
			{
				type = value;
			}
		}

		/// <summary>
		/// Draws a tickmark on the axis
		/// </summary>
		/// <param name="g">Graphics Context</param>
		/// <param name="p">Pen to use</param>
		/// <param name="m">Tick mark transformation matrix</param>
		/// <param name="flipSide">Draw the tick to the other side</param>
		/// <param name="flip_text">Text flip location</param>
		/// <param name="flip_tick">Tick location</param>
		/// <param name="posOverride">Float value of annotation</param>
		private void drawTick(Graphics g, Pen p, 
			Matrix4 m, bool flipSide, 
			bool flip_text, bool flip_tick, 
			double posOverride) 
		{
			HomogeneousVector gTemp = new HomogeneousVector(0f,0f,0f);

			if (type == AxisTypeEnum.AxisX)
				gTemp.X = posOverride;
			if (type == AxisTypeEnum.AxisY)
				gTemp.Y = posOverride;
			if (type == AxisTypeEnum.AxisZ)
				gTemp.Z = posOverride;

			gTemp.Transform(view.MtrxAxes);
			double go;
			if (type == AxisTypeEnum.AxisX)
				go = gTemp.X;
			else if (type == AxisTypeEnum.AxisY)
				go = gTemp.Y;
			else
				go = gTemp.Z;
			
			// When ticks are flipped, the position is mirrored. drawTickAnnot passes -fp back to
			// drawAxisEndLine so the grid lines stay at the real value.
			if (flip_tick)
				go = -go;

			// push these back to gTemp
			gTemp.X = go;
			gTemp.Y = 0;
			gTemp.Z = 0;
			gTemp.W = 1;
			
			HomogeneousVector gEndTick;
			// Tick matrix is m
				
			if (flipSide) 
			{
				gEndTick = new HomogeneousVector(go, (double)-tickLen, 0d);
			}
			else
			{
				gEndTick = new HomogeneousVector(go, (double)tickLen, 0d);
			}

			// Apply the matrix
			gTemp.Transform(m);
			gEndTick.Transform(m);

			g.DrawLine(p, (float)gTemp.X, (float)gTemp.Y, (float)gEndTick.X, (float)gEndTick.Y);
		}
		
		/// <summary>
		/// Any format that is not in the numeric list is treated as a date or time format.
		/// </summary>
		private bool isTimeFormat 
		{
			get 
			{
				switch (AnnoFormat) 
				{
					case FormatEnum.NumericManual:
					case FormatEnum.NumericCurrency:
					case FormatEnum.NumericGeneral:
					case FormatEnum.NumericExponential:
					case FormatEnum.NumericPercentage:
					case FormatEnum.NumericRoundtrip:
					case FormatEnum.NumericHexadecimal:
						return false;
					default:
						return true;
				}
			}

		}

		/// <summary>
		/// Draws a tickmark and the axis annotation on the axis
		/// </summary>
		/// <param name="g">Graphics Context</param>
		/// <param name="p">Pen to use</param>
		/// <param name="mrot">Tick mark transformation matrix</param>
		/// <param name="start">Text transformation matrix</param>
		/// <param name="flipSide">Draw tick and text to the other side</param>
		/// <param name="flip_text">Text flip location</param>
		/// <param name="flip_tick">Tick location</param>
		/// <param name="posOverride">Float value of annotation</param>
		/// <param name="customText">Use custom/normal annotation</param>
		private void drawTickAnnot(Graphics g,
			Pen p,
			Matrix4 mrot,
			Matrix4 start,
			bool flipSide,
			bool flip_text,
			bool flip_tick,
			double posOverride, string customText) 
		{
			HomogeneousVector gTemp = new HomogeneousVector(0f,0f,0f);
			if (this.type == AxisTypeEnum.AxisX)
				gTemp.X = posOverride;
			if (this.type == AxisTypeEnum.AxisY)
				gTemp.Y = posOverride;
			if (this.type == AxisTypeEnum.AxisZ)
				gTemp.Z = posOverride;

			gTemp.Transform(view.MtrxAxes);

			// If the axis format is a time format:
			// We cannot round of the axis value, since it will go to a completely different date
			double fp;
			if(isTimeFormat) 
			{
				fp = posOverride;
			} 
			else 
			{	
				// A numeric value is rounded to one more decimal than the step needs, so
				// accumulated float steps such as 0.30000000000000004 print cleanly. Time values
				// are left unrounded, because rounding would shift the date.
				fp = Math.Round(posOverride, numSigDigitsAfterDecimal+1);
			}

			// Get position string and value
			String posStr;
			// An empty customText means the formatted value is used. Label callers never pass an
			// empty text, because they skip empty labels.
			if(String.Empty.Equals(customText)) 
			{
				posStr = annoBase.getAnnoFormatString(fp);
			} 
			else 
			{
				posStr = customText;
			}

			// Other way round
			if (this.type == AxisTypeEnum.AxisX)
				fp = gTemp.X;
			else if (this.type == AxisTypeEnum.AxisY)
				fp = gTemp.Y;
			else
				fp = gTemp.Z;
			
			// reverse the tick and text indicators
			if (flip_tick) 
			{
				fp = -fp;
			}

			// push these back to gTemp
			gTemp.X = fp;
			gTemp.Y = 0;
			gTemp.Z = 0;
			gTemp.W = 1;

			HomogeneousVector gEndTick;
			
			// Tick matrix is m			
			if (flipSide) 
			{
				gEndTick = new HomogeneousVector(fp, -tickLen, 0);
			} 
			else 
			{
				gEndTick = new HomogeneousVector(fp, tickLen, 0);
			}

			// Apply the matrix
			gTemp.Transform(mrot);
			gEndTick.Transform(mrot);

			// OK, now drawtick if it isn't one of the arbitrary values
			if (posOverride != fMinVal && posOverride != fMaxVal)
			{
				if (flip_tick)
				{
					drawAxisEndLine(g, -fp, gTemp);
				}
				else
				{
					drawAxisEndLine(g, fp, gTemp);
				}
			}
			g.DrawLine(p, (float)gTemp.X, (float)gTemp.Y, (float)gEndTick.X, (float)gEndTick.Y);

			// The tick and its grid lines are drawn on both axis edges, but the text is drawn only
			// on the edge chosen by axisStartOfLineVisible.
			if (!axisStartOfLineVisible)
				return;

			// flip texts
			if (this.vertical) 
			{
				if (flip_text) 
				{
					fp = -fp;
				}
			}

			if (this.type == AxisTypeEnum.AxisX && this.vertical) 
			{
				fp *= view.XScale;
			}
			else if (this.type == AxisTypeEnum.AxisY && this.vertical) 
			{
				fp *= view.YScale;
			}

			// Find the size of the label
			SizeF texSz = view.measureString(g, posStr, view.AxisFont);

			// Need to transform point - it's shifted.
			if (this.vertical) 
			{
				double ro;
				double u_o;

				view.projectVector(start, out ro, out u_o);

				// For rotated text, the shift corrects for the projection scale ro. When ro is 1,
				// there is no shift.
				float xShift = (float)(-0.5f * texSz.Width * (1.0f - 1.0f/ro));
				float yShift = (float)(fp - (texSz.Height / 2));
				
				if (flip_text) 
				{
					if (flipSide) 
					{
						view.drawString(g, posStr, this.view.AxisFont, p.Color, start, (-texSz.Width - this.titleOffset - xShift), yShift / texSz.Height);
					}
					else
					{
						view.drawString(g, posStr, this.view.AxisFont, p.Color, start, this.titleOffset + xShift, yShift / texSz.Height);
					}
				}
				else
				{
					if (flipSide) 
					{
						view.drawString(g, posStr, this.view.AxisFont, p.Color, start, this.titleOffset + xShift, yShift / texSz.Height);
					} 
					else 
					{
						view.drawString(g, posStr, this.view.AxisFont, p.Color, start, (-texSz.Width - this.titleOffset - xShift), yShift / texSz.Height);
					}
				}
			} 
			else 
			{
				float xShift = (float)(fp - (texSz.Width / 2));
				//Normal annotation
				if (flipSide) 
				{
						view.drawString(g, posStr, this.view.AxisFont, p.Color, start, xShift, (-texSz.Height - this.titleOffset) / texSz.Height);
				}
				else
				{
						view.drawString(g, posStr, this.view.AxisFont, p.Color, start, xShift, this.titleOffset / texSz.Height);
				}
			}
		}

		/// <summary>
		/// Draws a tickmarks and the axis annotations for an axis
		/// </summary>
		/// <param name="g">Graphics context</param>
		/// <param name="p">Pen used for lines</param>
		/// <param name="matrix">Annotation orientation matrix</param>
		/// <param name="start">Combined 3D transformation matrix</param>
		/// <param name="flipSide">Draw ticks and text to the other side</param>
		/// <param name="flip_text">Annotation location</param>
		/// <param name="flip_tick">Tick location</param>
		private void drawTickAnnot(Graphics g, Pen p, Matrix4 matrix, Matrix4 start,
			bool flipSide, bool flip_text, bool flip_tick) 
		{
			Matrix4 mrot;
			// We must rotate the annotation to words to the left if they are vertical
			if (this.vertical) 
			{
				mrot = new Matrix4(matrix);
				if (flip_text) 
				{
					mrot.RotateAroundAxis(AxisTypeEnum.AxisZ, halfPI);
				} 
				else 
				{
					mrot.RotateAroundAxis(AxisTypeEnum.AxisZ, -halfPI);
				}
			} 
			else 
			{
				mrot = matrix;
			}
		
			// We also need to pass another matrix to keep the text oriented correctly.

			double fp;
			double st;

			// A non-positive major step would make the tick loops below never end. It is replaced
			// by the full range, and this also overwrites the stored UnitMajor value.
			if (this.unitMajor <= 0)
			{
				this.unitMajor = (fMaxVal - fMinVal);
			}

			switch(this.annotationMethod)
			{
				case AnnotationMethodEnum.DataLabels:
					// Grab the chart data groups, check if we've got a valid grid, and if so, create some labels
					Chart3DData data2 = this.chart.ChartGroups[0].ChartData;
					Chart3DDataSetGrid g1 = null;
					if (data2.Set is Chart3DDataSetGrid) 
					{
						g1 = (Chart3DDataSetGrid)data2.Set;
					}
					if (g1 != null) 
					{
						if (this.type == AxisTypeEnum.AxisY) 
						{ // The X axis annotation should appear on each RowLabel
							foreach(Chart3DDataLabel d in this.chart.ChartGroups.RowLabels)
							{
								fp = g1.GetRowValueInternal(d.Index);
								if (this.IsInRange(fp)) 
								{
									if (!String.Empty.Equals(d.Text)) 
									{
										drawTickAnnot(g, p, start, mrot, flipSide, flip_text, flip_tick, fp, d.Text);
									}
								} 
							}
						} 
						else if (this.type == AxisTypeEnum.AxisX) 
						{
							foreach(Chart3DDataLabel d in this.chart.ChartGroups.ColumnLabels)
							{
								fp = g1.GetColumnValueInternal(d.Index);
								if (this.IsInRange(fp)) 
								{
									if (!String.Empty.Equals(d.Text)) 
									{
										drawTickAnnot(g, p, start, mrot,
											flipSide, flip_text, flip_tick, fp, d.Text);
									}
								} 
							}
						}
					} 
					break;
				case AnnotationMethodEnum.Values:
				{	
					// Draw major & minor ticks and annotation
					if (this.unitMajor != 0) 
					{
						// Determine first and last major tick position
						st = this.unitMajor * Math.Ceiling(fMinVal / this.unitMajor);
							
						// Draw major ticks
						fp = st;
						// The comparison includes a major tick and label exactly at the
						// maximum, as the minor loop below does.
						while (fp <= fMaxVal) 
						{
							drawTickAnnot(g, p, start, mrot, flipSide, flip_text, flip_tick, fp, String.Empty);
							fp += this.unitMajor;
						}
							
					}
					if (this.unitMinor > 0)
					{
						// Determine first and last minor tick position
						st = this.unitMinor * Math.Ceiling(fMinVal / this.unitMinor);

						// Draw minor ticks
						fp = st;
						while (fp <= fMaxVal)	// Equal needed due to rounding error
						{
							drawTick(g, p, start, flipSide, flip_text, flip_tick, fp);
							fp += this.unitMinor;
						}
					}
			}
					break;
				case AnnotationMethodEnum.ValueLabels:
			{
					for(int i=0; i<Labels.Count; i++) 
					{
						if (this.IsInRange(this.Labels[i].AxisValue)) 
						{
							if (!string.Empty.Equals(Labels[i].Text)) 
							{
								this.drawTickAnnot(g, p, start, mrot,
									flipSide, flip_text, flip_tick, this.Labels[i].AxisValue, this.Labels[i].Text);
							}
						}
					}
					break;
			}
			}
		}

		/// <summary>
		/// Draws an axis or draws an axis with annotation
		/// </summary>
		/// <param name="g">Graphics context</param>
		/// <param name="p">Pen to use</param>
		/// <param name="g1">Index of the axis start corner</param>
		/// <param name="g2">Index of the axis end corner</param>
		private void drawAxis(Graphics g, Pen p, int g1, int g2) 
		{
			Color foreColor = this.view.ForeColor;
	
			g.DrawLine(p, (float)this.view.boxOrg[g1].X, (float)this.view.boxOrg[g1].Y, 
				(float)this.view.boxOrg[g2].X, (float)this.view.boxOrg[g2].Y);

			// Interpolate
			DepthSortedPoint oMid = new DepthSortedPoint();
			oMid.SetPosition(
				(this.view.octant[g1].X + this.view.octant[g2].X) * 0.5,
				(this.view.octant[g1].Y + this.view.octant[g2].Y) * 0.5,
				(this.view.octant[g1].Z + this.view.octant[g2].Z) * 0.5);
				
			// Net net - want a matrix of rotations
			Matrix4 mRotStep1, mRotInterp;
			mRotStep1 = new Matrix4(this.view.MtrxAnno);
			mRotStep1.Scale(this.view.XScale, this.view.YScale, 1f);
			mRotStep1.Translate(oMid.PosX(), oMid.PosY(), oMid.PosZ());
			
			// There's a transformation taking place between the axis and the MtrxRot.  Need to know the correct
			// interpolation

			mRotInterp = new Matrix4();
			HomogeneousVector vMidTrans = new HomogeneousVector(this.view.boxOrgMid);

			if (this.type == AxisTypeEnum.AxisY) 
			{ // Need to change matrix  to x-z plane
				mRotStep1.RotateAroundAxis(AxisTypeEnum.AxisZ, halfPI);
				mRotInterp.RotateAroundAxis(AxisTypeEnum.AxisZ, -halfPI);
			}
			
			if (this.type == AxisTypeEnum.AxisZ) 
			{ // Need to change matrix  to y-z plane
				mRotStep1.RotateAroundAxis(AxisTypeEnum.AxisY, -halfPI);
				mRotInterp.RotateAroundAxis(AxisTypeEnum.AxisY, halfPI);
			}

			mRotInterp.Translate(-oMid.PosX(), -oMid.PosY(), -oMid.PosZ());
			vMidTrans.Transform(mRotInterp);

			bool smallInvert = false;
            // The annotation plane is switched when the box centre lies more along Y than Z
            // relative to the axis, so text faces the viewer.
            if (Math.Abs(vMidTrans.Y) > Math.Abs(vMidTrans.Z))
			{
				mRotStep1.RotateAroundAxis(AxisTypeEnum.AxisX, halfPI);		// On view plane
				mRotInterp.SetIdentity();						// Reuse old matrix
				mRotInterp.RotateAroundAxis(AxisTypeEnum.AxisX, -halfPI);		// Complement on view plane
				// Get right orientation
				if (type == AxisTypeEnum.AxisY) 
				{
					mRotInterp.RotateAroundAxis(AxisTypeEnum.AxisZ, -halfPI);
				}
				if (type == AxisTypeEnum.AxisZ) 
				{
					mRotInterp.RotateAroundAxis(AxisTypeEnum.AxisY, halfPI);
				}
				mRotInterp.Translate(-oMid.PosX(), -oMid.PosY(), -oMid.PosZ());
				vMidTrans.CopyFrom(this.view.boxOrgMid);
				vMidTrans.Transform(mRotInterp);
			}

			HomogeneousVector v1 = new HomogeneousVector(0.0, 0.0, 0.0), v2 = new HomogeneousVector(1.0, 0.0, 0.0), 
				v3 = new HomogeneousVector(0.0, 1.0, 0.0), v4 = new HomogeneousVector(0.0, 0.0, 1.0);

			// combine rotation matrices for axis annotation
			Matrix4 mAxCmb = new Matrix4(this.view.MtrxView);
			mAxCmb.Multiply(mRotStep1);

			// Apply the rotations to the vectors
			v1.Transform(mAxCmb);
			v2.Transform(mAxCmb);
			v3.Transform(mAxCmb);
			v4.Transform(mAxCmb);

			v2.Subtract(v1);
			v3.Subtract(v1);
			v4.Subtract(v1);

			// Calculate angle of rotation for the annotation
			// Determine degree of rotation to point axis number horizontally
			double ct;
			// When the box centre is behind the axis, the frame is turned half a turn so the text
			// is not mirrored.
			if (vMidTrans.Z < 0) 
			{
				mRotStep1.RotateAroundAxis(AxisTypeEnum.AxisY, Math.PI);
				ct = Math.Atan2(v2.Y, -v2.X);
			} 
			else 
			{
				ct = Math.Atan2(v2.Y, v2.X);
			}
			
			// Beyond 90 degrees the text would read upside down, so ticks and text are rotated
			// half a turn and smallInvert records this.
			if (Math.Abs(ct) > halfPI) 
			{
				mRotStep1.RotateAroundAxis(AxisTypeEnum.AxisZ, Math.PI);		// Flip ticks and text	
				smallInvert = true;
			}
								
			// Keep the rotations
			mAxCmb.SetIdentity();
			mAxCmb.Multiply(this.view.MtrxView);
			mAxCmb.Multiply(mRotStep1);

			SizeF textSz = view.measureString(g, this.title, view.AxisTitleFont);

			HomogeneousVector vtxtB = new HomogeneousVector(0.0f, tickLength, 0.0f);
			vtxtB.Transform(mAxCmb);

            float xShift = -textSz.Width / 2;
            float yShift = 1.1f * tickLength;
			
			if (this.vertical) 
			{
				// The title is pushed past the widest annotation, measured by width when the
				// annotation is rotated.
				yShift += (this.measureStringForAnnotationMethod(g)).Width + tickLength;
			}
			else
			{
				yShift += (this.measureStringForAnnotationMethod(g)).Height + tickLength;
			}
			
			bool yShiftTooClose = false;
			// When the text side would collapse onto the view direction, the title is moved to the
			// opposite side. Ticks and labels follow through flipSide.
			if(view.isTooCloseForVectorZ((float)vtxtB.X, (float)vtxtB.Y))
			{
				yShift = - textSz.Height - yShift;
				yShiftTooClose = true;
			}

			if(axisStartOfLineVisible && this.title.Length > 0)
			{
				view.drawString (g, this.title, view.AxisTitleFont, foreColor, mRotStep1, mAxCmb, xShift, yShift / textSz.Height);
			}
			
			bool flip_text = true;
			if (vMidTrans.Z < 0) 
			{
				// Know how the two axes cross. Turn around if annoation would have been suppressed
				ct = Math.Atan2(v3.Y, -v3.X);
				if (((Math.Cos(ct) >= 0) && !smallInvert) ||
					(Math.Cos(ct) < 0 && smallInvert != false)) 
				{
					flip_text = false;
				} 
				else 
				{
					flip_text = true;
				}
				smallInvert = !smallInvert;
			} 
			else 
			{
				// Determine orientation of annotation (synchronize with std annotation)
				ct = Math.Atan2(v3.Y, v3.X);
				if (((Math.Cos(ct) >= 0) && !smallInvert) ||
					(Math.Cos(ct) < 0 && smallInvert != false))	
				{
					flip_text = true;
				} 
				else 
				{
					flip_text = false;
				}
			}

			// Draw tick marks and annotation
			bool flip_tick = false;
			flip_tick = smallInvert;
			this.drawTickAnnot(g, p, mRotStep1, mAxCmb, 
				yShiftTooClose, flip_text, flip_tick);
		}

		/// <summary>
		/// Gets the minimum data value for this axis, or NaN if it is not available
		/// </summary>
		private double getChartGroupMin()
		{
			// Any failure, such as having no chart groups, is reported as NaN instead of throwing.
			try
			{
				return this.chart.ChartGroups[0].ChartData.GetMin(this.type);
			}
			catch
			{
				return double.NaN;
			}
		}

		/// <summary>
		/// Gets the maximum data value for this axis, or NaN if it is not available
		/// </summary>
		private double getChartGroupMax()
		{
			try
			{
				return this.chart.ChartGroups[0].ChartData.GetMax(this.type);
			}
			catch
			{
				return double.NaN;
			}
		}

		/// <summary>
		/// Gets or sets and retrieves the maximum value of the axis
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DescriptionText("Gets or sets the maximum value of the axis"),
		XmlAttribute ]
		public double Max 
		{
			get 
			{
				// Return the current Max
				return Convert.ToDouble(fMaxVal, System.Globalization.CultureInfo.InvariantCulture);
			}

			// Set the Max
			set 
			{
				// The end becomes manual even when the value is unchanged or rejected.
				this.autoMax = false;
				if (fMaxVal != value) 
				{
					// A maximum at or below the minimum is accepted only when the minimum is
					// automatic. In that case the minimum becomes value - 1 and turns manual;
					// otherwise the call is ignored.
					if (value <= fMinVal) 
					{
						if (!this.autoMin) 
						{
							return; // Do nothing
						}
						this.autoMin = false;
						fMinVal = value - 1.0;
					}

					double fp = getChartGroupMax();
					// A requested maximum below the data maximum is raised to the data maximum, so
					// data is not clipped by a manual Max.
					if (fp != double.NaN && value < fp) 
					{
						fMaxVal = fp;
					}
					else
					{
						fMaxVal = value;
					}
					NotifyChanges();
				}
			}
		}


		/// <summary>
		/// Determines whether the Max value should be serialized or not.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeMax()
		{
			return !(this.AutoMax);
		}

		/// <summary>
		/// Gets or sets and retrieves the minimum value of the axis
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DescriptionText("Gets or sets the minimum value of the axis"),
		XmlAttribute ]
		public double Min 
		{

			get 
			{
				// Return the current axis minimum value
				return Convert.ToDouble(fMinVal, System.Globalization.CultureInfo.InvariantCulture);
			}
			set 
			{
				this.autoMin = false;
				if (fMinVal != value) 
				{
					// A minimum at or above the maximum is accepted only when the maximum is
					// automatic. In that case the maximum becomes value + 1 and turns manual;
					// otherwise the call is ignored.
					if (value >= fMaxVal) 
					{
						if (!this.autoMax) 
						{
							return; // Do nothing
						}
						this.autoMax = false;
						fMaxVal = value + 1;
					}

					double fp = this.getChartGroupMin();
					// A requested minimum above the data minimum is lowered to the data minimum,
					// so data is not clipped by a manual Min.
					if (fp != Double.NaN && value > fp) 
					{
						fMinVal = fp;
					}
					else
					{
						fMinVal = value;
					}
					NotifyChanges();
				}
			}
		}
			
		/// <summary>
		/// Determines whether the Min value should be serialized
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeMin()
		{
			return !(this.AutoMin);
		}

		/// <summary>
		/// Gets and Sets Automajor
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DescriptionText("Get or sets whether major tickmark values are calculated automatically"),
		DefaultValue(true),
		XmlAttribute ]
		public bool AutoMajor 
		{
			get 
			{
				return this.autoMajor;
			}
			set 
			{
				this.autoMajor = value;
				NotifyChanges();
			}
		}


		/// <summary>
		/// Gets or sets whether minor tickmark values are calculated automatically
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DescriptionText("Get or sets whether minor tickmark values are calculated automatically"),
		DefaultValue(true),
		XmlAttribute ]
		public bool AutoMinor 
		{
			get 
			{
				return this.autoMinor;
			}
			set 
			{
				this.autoMinor = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the units between major tick marks
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DescriptionText("Gets or sets the units between major tick marks"),
		XmlAttribute ]
		public double UnitMajor 
		{
			get 
			{
				return this.unitMajor;
			}
			set 
			{
				// Set the manual major unit
				this.unitMajor = value;

				// Say that autoMajor is false
				this.autoMajor = false;

				// Set the unit minor to something reasonable
				if (this.unitMinor > this.unitMajor) 
				{
					this.unitMinor = this.unitMajor;
				}
				NotifyChanges();
			}
		}


		/// <summary>
		/// Determines whether the UnitMajor property should be serialized
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeUnitMajor()
		{
			return !(this.AutoMajor);
		}

		/// <summary>
		/// Gets or sets the units between minor tick marks
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DescriptionText("Gets or sets the units between minor tick marks"),
		XmlAttribute ]
		public double UnitMinor 
		{
			get 
			{
				return this.unitMinor;
			}
			// Set the minor increment
			set 
			{
				this.unitMinor = value;
				this.autoMinor = false;
				// The clamp applies only when the major step is manual, because an automatic major
				// step is recomputed later.
				if (!this.autoMajor && this.unitMinor > this.unitMajor) 
				{
					this.unitMinor = this.unitMajor;
				}
				NotifyChanges();
			}
		}


		/// <summary>
		/// Determines whether UnitMinor property should be serialized
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeUnitMinor()
		{
			return !(this.AutoMinor);
		}

		/// <summary>
		/// Gets and sets automatic max. Automatically determined when true
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DescriptionText("Gets or sets whether the axis minimum value is calculated automatically"),
		DefaultValue(true),
		XmlAttribute ]
		public bool AutoMax 
		{
			get 
			{
				return this.autoMax;
			}
			set 
			{
				if (value != autoMax) 
				{
					this.autoMax = value;
					// Only switching back to automatic triggers a rescale. Switching to manual
					// keeps the current value until Max is set.
					if (value) 
					{
						NotifyChanges();
					}
				}
			}
		}

		/// <summary>
		/// Gets and sets automatic min. Automatically determined when true
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DescriptionText("Gets or sets whether the axis minimum value is calculated automatically"),
		DefaultValue(true),
		XmlAttribute ]
		public bool AutoMin 
		{
			get 
			{
				return this.autoMin;
			}
			set 
			{
				if (value != this.autoMin) 
				{
					this.autoMin = value;
					if (value)
					{
						NotifyChanges();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets and retrieves the axis annotation format
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(FormatEnum.NumericGeneral),
		DescriptionText("Gets or sets the annotation format"),
		XmlAttribute ]
		public virtual FormatEnum AnnoFormat 
		{
			get 
			{
				return (FormatEnum)annoBase.AnnoFormat;
			}
			set 
			{
				annoBase.AnnoFormat = (AnnotationFormatEnum)value;
				UpdateScale();

				if (this.view != null)
					this.view.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets and retrieves the axis annotation manual format string
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(""),
		DescriptionText("Gets or sets the annotation format string used with manual formats"),
		XmlAttribute ]
		public virtual string AnnoFormatString 
		{
			get 
			{
				return annoBase.AnnoFormatString;
			}
			set 
			{
				annoBase.AnnoFormatString = value;
				this.UpdateScale();

				if (this.view != null)
					this.view.Invalidate();
			}
		}

		/// <summary>
		/// Gets and sets this.visible
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(true),
		DescriptionText("Is axis visible"),
		XmlAttribute ]
		public bool Visible 
		{
			get 
			{
				return this.visible;
			}
			set 
			{
				this.visible = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets and sets annotation vertical
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(false),
		DescriptionText("Is axis annotation rotated"),
		XmlAttribute ]
		public bool AnnoRotated 
		{
			get 
			{
				return this.vertical;
			}
			set 
			{
				this.vertical = value;
				this.UpdateScale();

				if (this.view != null)
					this.view.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets if the axis anno is vertical and retrieve the same result
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(false),
		DescriptionText("Is axis annotation vertical"),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		XmlAttribute ]
		internal bool Vertical 
		{
			get 
			{
				return this.vertical;
			}
			set 
			{
				this.vertical = value;
				NotifyChanges();
			}
		}
		
		/// <summary>
		/// Gets or sets  axis title and retrieves the axis title
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(""),
		DescriptionText("Axis title"),
		XmlAttribute,
		EditorBrowsable( EditorBrowsableState.Never ),
		Browsable(false)]

		public string Text 
		{
			get 
			{
				return this.title;
			}
			set 
			{
				this.title = value;
				
				if (this.view != null)
					this.view.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets  axis title and retrieves the axis title
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(""),
		DescriptionText("Axis title."),
		XmlAttribute,
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public string Title 
		{
			get 
			{
				return this.Text;
			}
			set 
			{
				this.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets the position of axis annotation and text
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DescriptionText("Determines position of axis annotation and text."),
		DefaultValue(AnnoPositionEnum.Both),
		XmlAttribute ]
		public AnnoPositionEnum AnnoPosition 
		{
			get 
			{
				return this.annoPosition;
			}
			set 
			{
				this.annoPosition = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Checks whether the parameter is between the axis minimum and maximum
		/// </summary>
		/// <param name="f">Parameter to check</param>
		internal bool IsInRange(double f) 
		{
			return ((f >= fMinVal) && (f <= fMaxVal));
		}


		/// <summary>
		/// Gets or sets GridX  and retrievs if axis grid runs across X
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(false),
		DescriptionText("Axis grid across X"),
		EditorBrowsable( EditorBrowsableState.Never ),
		XmlAttribute,
		Browsable(false) ]
		public bool GridX 
		{
			get 
			{
				return gridXFlag;
			}
			set 
			{
				// A grid across the axis's own direction is ignored, so the flag stays false.
				if (this.type != AxisTypeEnum.AxisX) 
				{
					this.gridXFlag = value;
					NotifyChanges();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets GridY  and retrievs if axis grid runs across Y
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(false),
		DescriptionText("Axis grid across Y"),
		EditorBrowsable( EditorBrowsableState.Never ),
		XmlAttribute,		
		Browsable(false)]
		public bool GridY 
		{
			get 
			{
				return this.gridYFlag;
			}
			set 
			{
				if (this.type != AxisTypeEnum.AxisY) 
				{
					this.gridYFlag = value;
					NotifyChanges();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets GridZ  and retrievs if axis grid runs across Z
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(false),
		DescriptionText("Axis grid across Z"),
		EditorBrowsable( EditorBrowsableState.Never ),
		XmlAttribute,
		Browsable(false) ]
		public bool GridZ 
		{
			get 
			{
				return this.gridZFlag;
			}
			set 
			{
				if (this.type != AxisTypeEnum.AxisZ) 
				{
					this.gridZFlag = value;
					NotifyChanges();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets dispStyle  and retrievs if axis grid style
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DescriptionText("Axis grid style"),
		EditorBrowsable( EditorBrowsableState.Never ),
		Browsable(false) ]
		public Chart3DLineStyle GridStyle 
		{
			get 
			{
				if (gridStyle != null)
					gridStyle.SetOwner(this);

				return this.gridStyle;
			}
			set 
			{
				this.gridStyle = value;
				if (this.gridStyle != null)
					this.gridStyle.SetOwner(this);
				NotifyChanges();
			}
		}
		/// <summary>
		/// VS.NET Forms Designer support
		/// Determines whether GridStyle should be serialized
		/// </summary>
		/// <returns></returns>
		[
		EditorBrowsable( EditorBrowsableState.Never ),
		Browsable(false) ]
		public bool ShouldSerializeGridStyle()
		{
			// gridStyle must not be null here. Attach always sets it.
			return !this.gridStyle.isDefault;
		}

		/// <summary>
		/// Gets axis value labels collection.
		/// </summary>
		[
		EditorBrowsable( EditorBrowsableState.Never ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Content),
		CollectionElementType(typeof(Chart3DAxisLabel)),
		Browsable(false) ]
		public Chart3DAxisLabelsCollection Labels 
		{
			get 
			{
				return this.valueLabels;
			}
		}

		/// <summary>
		/// Gets axis value labels collection.
		/// </summary>
		[
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		DescriptionText("Gets axis value labels collection."),
		RefreshProperties(RefreshProperties.Repaint) ]
		public Chart3DAxisLabelsCollection ValueLabels 
		{
			get 
			{
				return this.valueLabels;
			}
		}


		/// <summary>
		/// Gets and sets annotationmethod
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(AnnotationMethodEnum.Values),
		DescriptionText("Method of axis annotation."),
		XmlAttribute,
		TypeConverter(typeof(AnnoMethodTypeConverter))]
		public AnnotationMethodEnum AnnoMethod 
		{
			get 
			{
				return this.annotationMethod;
			}
			set 
			{
				// Data labels come from grid rows and columns, so they are refused for the Z axis
				// and the previous method is kept.
				if (value == AnnotationMethodEnum.DataLabels && this.type == AxisTypeEnum.AxisZ)
				{
					return;
				}
				this.annotationMethod = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets axis grid
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DescriptionText("Gets the axis grid."),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public Chart3DGridLines MajorGrid 
		{
			get 
			{
				return this.grid;
			}
		}

		/// <summary>
		/// Calculates the length of the longest annotation string for the current axis
		/// </summary>
		/// <returns>Maximum annotation length</returns>
		internal int MeasureAnnoLength()
		{
			// This local variable hides the field of the same name, so the field is not changed
			// here.
			int numSigDigits = 1;
			switch (this.annotationMethod)
			{
				case AnnotationMethodEnum.Values:
					numSigDigits = Math.Max(annoBase.getAnnoFormatString(fMinVal).Length, 
						annoBase.getAnnoFormatString(fMaxVal).Length);
					break;
				case AnnotationMethodEnum.ValueLabels:
					foreach(Chart3DAxisLabel axl in Labels) 
					{
						if (this.IsInRange(axl.AxisValue))
						{
							if (axl.Text.Length > numSigDigits)
							{
								numSigDigits = axl.Text.Length;
							}
						}
					}
					break;
			}

			return numSigDigits;
		}

		private static double ceilWith2SigDigitsBeforeDecimalPoint(int exp, double f)
		{
			// A negative value goes through the floor of its magnitude, so the result still rounds
			// toward positive infinity. For example, with exponent 1, -37 gives -(floor(3.7) * 10)
			// = -30.
			if(f < 0) 
			{
				return -(floorWith2SigDigitsBeforeDecimalPoint(exp, -f));
			}
			double basePow = Math.Pow(10.0, exp);
			double rr = f / basePow;
			rr = Math.Ceiling(rr);
			return rr * basePow;
		}

		private static double floorWith2SigDigitsBeforeDecimalPoint(int exp, double f)
		{
			// This mirrors ceilWith2SigDigitsBeforeDecimalPoint. A negative value takes the
			// ceiling of its magnitude, so -37 with exponent 1 gives -40, which rounds toward
			// negative infinity.
			if(f < 0) 
			{
				return -(ceilWith2SigDigitsBeforeDecimalPoint(exp, -f));
			}
			double basePow = Math.Pow(10.0, exp);
			double rr = f / basePow;
			rr = Math.Floor(rr);
			return rr * basePow;
		}

		/// <summary>
		/// Completely updates chart fMinVal,fMaxVal, and tick increments.(Specifcally adjust grid once minmax are known)
		/// </summary>
		internal void UpdateScale() 
		{

			// If our data run is not null
			if (!(this.chart == null || this.chart.ChartGroups.ChartGroupsCollection.Count == 0)) 
			{
				bool timeFormat = this.isTimeFormat;
				// Only the automatic ends are taken from the data. If the data gives NaN, a manual
				// opposite end keeps a range of one unit; otherwise the end falls back to 0.
				if (this.autoMin)
				{
					fMinVal = this.chart.ChartGroups[0].ChartData.GetMin(this.type);
					if (double.IsNaN(fMinVal)) 
					{
						if (this.autoMax)
						{
							fMinVal = 0;
						} 
						else 
						{
							fMinVal = fMaxVal - 1;
						}
					}
				}

				if (this.autoMax) 
				{
					this.fMaxVal = this.chart.ChartGroups[0].ChartData.GetMax(this.type);
					if (double.IsNaN(fMaxVal)) 
					{
						if (this.autoMin) 
						{
							fMaxVal = 0;
						} 
						else 
						{
							fMaxVal = fMinVal + 1;
						}
					}
				}

				// An empty range would make the tick step and the scale divide by zero. It is
				// widened by one unit around the single value, so 5..5 becomes 4.5..5.5.
				if (fMinVal == fMaxVal) 
				{
					fMinVal -= 0.5;
					fMaxVal += 0.5;
				}

				double fp = 0;
				string fmt = null;

				annoBase.DefaultAnnoFormatString = "";
				// The default format string is reset on each update, so a date default chosen for
				// an earlier range does not stick. In time formats, fp holds the smallest time
				// unit used for flooring and for the step.
				if (timeFormat) 
				{
					fmt = AnnoFormatString;
					// Get dates in
					if (this.AnnoFormat.Equals(FormatEnum.DateManual) && fmt.Length == 0)
					{ 
						// Default anno format string depending on the min/max range of the axis
						fmt = AnnoFormatHelper.getDefAnnoString(fMaxVal, fMinVal);
						annoBase.DefaultAnnoFormatString = fmt;
					}
					fp = AnnoFormatHelper.tf(0, (AnnotationFormatEnum)AnnoFormat, fmt);
				}

				// Adjust auto
				double fTmp = (fMaxVal - fMinVal);
				
				// Decide on how many units there are in the range
				this.numSigDigits = ChartMath.ndecs(fTmp);
				
				// Auto adjust the max
				if (this.autoMax) 
				{
					if (timeFormat) 
					{
						// Get the date ceiling
						double d = AnnoFormatHelper.hf(fMaxVal, fp, true);
						// The date ceiling is bumped by one unit when it lands below the maximum.
						// The maximum is only ever raised here, never lowered.
						if(d < fMaxVal) d = d + fp;
						if(d > fMaxVal) fMaxVal = d;
					} 
					else 
					{
						// The maximum is rounded up to a multiple of 10^-numSigDigits. For
						// example, with exponent 1, 37 becomes ceil(3.7) * 10 = 40, and with
						// exponent -1, 0.23 becomes ceil(2.3) * 0.1 = 0.3. A value that is already
						// a multiple stays as it is.
						fMaxVal = ceilWith2SigDigitsBeforeDecimalPoint(-numSigDigits, fMaxVal);
					}
				}

				// Auto adjust the min
				if (this.autoMin) 
				{
					if (timeFormat) 
					{
						// Get the date floor
						double d = AnnoFormatHelper.hf(fMinVal, fp, false);
						// The date floor only ever lowers the minimum, so data at the low end
						// stays inside the axis.
						if(d < fMinVal) fMinVal = d;
					} 
					else 
					{
						// The minimum is rounded down to the same power-of-ten step as the
						// maximum, so both ends sit on that grid. For example, with exponent 1, 37
						// becomes 30 and -37 becomes -40.
						fMinVal = floorWith2SigDigitsBeforeDecimalPoint(-numSigDigits, fMinVal);
					}
				}

				fTmp = (fMaxVal - fMinVal);

				// Recalculate					
				if (this.autoMajor) 
				{
					int majors = 0;
					
					// We need to know how much space we need:
					if (this.vertical)
					{
						// The number of major divisions depends on the font size and resolution.
						// Horizontal text also scales by the longest annotation length, so wider
						// labels give fewer majors. If no major fits (majors <= 0), unitMajor
						// keeps its previous value.
						majors = ChartMath.pctileToAxisAnno(2f / (this.view.AxisFont.Size * this.view.Resolution));
					}
					else
					{
						majors = ChartMath.pctileToAxisAnno(2f / (this.view.AxisFont.Size * this.view.Resolution * this.MeasureAnnoLength()));
					}

					if(majors>0) 
					{
						fTmp = fTmp / majors;
						
						// Math.Abs already makes this value non-negative, so only the upper clamp
						// to 14 can take effect. 14 is a digit count that Math.Round accepts in
						// drawTickAnnot.
						this.numSigDigitsAfterDecimal = Math.Abs(ChartMath.ndecs(fTmp));
						if(this.numSigDigitsAfterDecimal <0) 
							this.numSigDigitsAfterDecimal =0;
						if(this.numSigDigitsAfterDecimal >14) 
							this.numSigDigitsAfterDecimal = 14;
						
						if (timeFormat) 
						{
							if (fTmp < fp)
								unitMajor = fp;
							else 
								unitMajor = AnnoFormatHelper.tf(fTmp, (AnnotationFormatEnum)AnnoFormat, fmt);
						} 
						else 
						{
							// The first candidate step is twice the average major spacing, rounded
							// at the range's digit position. If that is still below the average
							// spacing, coarser rounding steps are tried, so the chosen step is
							// never smaller than fTmp when a later try succeeds.
							unitMajor = ChartMath.ceilwithnd(2.0 * fTmp, -this.numSigDigits, true);
							if(unitMajor < fTmp) 
								unitMajor = ChartMath.ceilwithnd(fTmp, -this.numSigDigits+1, false);
							if(unitMajor < fTmp) 
								unitMajor = ChartMath.ceilwithnd(fTmp);
						}
				
					} 

				}
				

				if (this.autoMinor) 
				{
					// An automatic minor step is always half the major step. For example, a major
					// step of 10 gives minor ticks every 5, so every other minor tick lands on a
					// major tick.
					this.unitMinor = unitMajor * 0.5;
				}
				// The view is told the final minimum and span (max - min) so it can scale this
				// axis dimension. This must come after both ends and the steps are settled.
				view.adjustAxis(type, fMinVal, fMaxVal-fMinVal);
			}
		}

		/// <summary>
		/// Calculates the "width" of the axis tick model for a given axis - used to compute the size
		/// so that the title falls an appropriate distance away from the axis.
		/// </summary>
		/// <param name="g">Graphics Context</param>
		/// <returns>Width of axis</returns>
		internal SizeF MeasureTotalSize(Graphics g) 
		{
			// Use the annotation strings
			SizeF sizeTxt = this.measureStringForAnnotationMethod(g);
			SizeF ret = view.measureString(g, Text, view.AxisTitleFont);
			if (this.vertical)
			{
				// The 1.3 factor adds spacing between the title and the annotation.
				ret.Height = 1.3f * (ret.Height + sizeTxt.Width) + titleOffset;
			}
			else
			{
				ret.Height = 1.3f * (ret.Height + sizeTxt.Height) + titleOffset;
			}

			// The width is never below 2.
			ret.Width = Math.Max(ret.Width, 2.0f);
			
			return ret;
		}
		
		/// <summary>
		/// Computes the size of a tick model for a given axis, much as chart2d
		/// </summary>
		/// <param name="g">Graphics context</param>
		/// <returns>Width of axis</returns>
		private SizeF measureStringForAnnotationMethod(Graphics g)
		{
			SizeF sizeStr1 = SizeF.Empty;
			SizeF sizeStr2 = SizeF.Empty;
			double gp, ip;
			SizeF dsz;
			switch (this.annotationMethod)
			{
				case AnnotationMethodEnum.Values:
				{
					// Only the labels at the first and last major ticks are measured. The "0,"
					// prefix adds padding to the measured size.
					ip = this.unitMajor * Math.Floor(this.fMaxVal / this.unitMajor);
					gp = this.unitMajor * Math.Ceiling(this.fMinVal / this.unitMajor);
					sizeStr1 = view.measureString(g, "0," + annoBase.getAnnoFormatString(ip), this.view.AxisFont);
					dsz = view.measureString(g, "0," + annoBase.getAnnoFormatString(gp), this.view.AxisFont);
					if (dsz.Width > sizeStr1.Width)
					{
						sizeStr1.Width = dsz.Width;
					}
					if (dsz.Height > sizeStr1.Height)
					{
						sizeStr1.Height = dsz.Height;
					}
					break;
				}
				case AnnotationMethodEnum.ValueLabels:
				{
					foreach (Chart3DAxisLabel axl in Labels)
					{
						if (this.IsInRange(axl.AxisValue))
						{
							sizeStr2 = view.measureString(g, axl.Text, this.view.AxisFont);
							if (sizeStr2.Width > sizeStr1.Width)
							{
								sizeStr1.Width = sizeStr2.Width;
							}
							if (sizeStr2.Height > sizeStr1.Height)
							{
								sizeStr1.Height = sizeStr2.Height;
							}
						}
					}
					break;
				}
				case AnnotationMethodEnum.DataLabels:
				{
					// Grab the chart data groups, check if we've got a valid grid, and if so, create some labels
					Chart3DData data2 = this.chart.ChartGroups[0].ChartData;
					Chart3DDataSetGrid g1 = null;
					if (data2.Set is Chart3DDataSetGrid) 
					{
						g1 = (Chart3DDataSetGrid)data2.Set;
					}
					if (g1 != null) 
					{
						if (this.type == AxisTypeEnum.AxisY) 
						{ // The X axis annotation should appear on each RowLabel
							foreach(Chart3DDataLabel d in this.chart.ChartGroups.RowLabels) 
							{
								ip = g1.GetRowValueInternal(d.Index);
								if (this.IsInRange(ip))
								{
									if (!String.Empty.Equals(d.Text)) 
									{
										sizeStr2 = view.measureString(g, d.Text, view.AxisFont);
										if (sizeStr2.Width > sizeStr1.Width)
										{
											sizeStr1.Width = sizeStr2.Width;
										}
										if (sizeStr2.Height > sizeStr1.Height)
										{
											sizeStr1.Height = sizeStr2.Height;
										}
									}
								}
							}
						}
						else if (this.type == AxisTypeEnum.AxisX)
						{
							foreach(Chart3DDataLabel d in this.chart.ChartGroups.ColumnLabels) 
							{
								ip = g1.GetColumnValueInternal(d.Index);
								if (this.IsInRange(ip))
								{
									if (!String.Empty.Equals(d.Text)) 
									{
										sizeStr2 = view.measureString(g, d.Text, this.view.AxisFont);
										if (sizeStr2.Width > sizeStr1.Width)
										{
											sizeStr1.Width = sizeStr2.Width;
										}
										if (sizeStr2.Height > sizeStr1.Height)
										{
											sizeStr1.Height = sizeStr2.Height;
										}
									}
								}
							}
						}
					} 
					break;
				}
			}
			return sizeStr1;
		}

		/// <summary>
		/// Implement serialization method for INotifyChanges interface
		/// </summary>
		[
		 EditorBrowsable( EditorBrowsableState.Never ) ]
		public void NotifyChanges()
		{
			// Before Attach there is no chart area, so changes are only stored and no rescale
			// happens.
			if (this.chartArea != null)
			{
				this.UpdateScale();
				this.chartArea.Invalidate();
			}
		}

		/// <summary>
		/// Determines whether a object contains default settings and should be serialized or not.
		/// </summary>
		/// <returns></returns>
		internal bool IsDefault()
		{
			// IsDefault is true only when every setting matches its declared default. It also
			// requires gridStyle to be non-null.
			return 
				this.autoMajor && 
				this.autoMin && 
				this.autoMax && 
				this.autoMinor && 
				this.visible && 
				!this.gridXFlag && 
				!this.gridYFlag && 
				!this.gridZFlag && 
				!this.vertical && 
				this.valueLabels.Count == 0 && 
				this.title.Length == 0 && 
			this.gridStyle.isDefault &&
				this.annotationMethod == AnnotationMethodEnum.Values && 
				this.annoPosition == AnnoPositionEnum.Both &&
				this.annoBase.AnnoFormat == AnnotationFormatEnum.NumericGeneral && 
				this.annoBase.AnnoFormatString.Length == 0 && 
				this.annoBase.AnnotationRotation == 0;
		}
	}
}
