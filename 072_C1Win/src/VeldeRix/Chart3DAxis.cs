/*
 * Computes the numeric range, tick spacing and labels of one axis of a 3D chart and draws its box
 * edges, tick marks, value labels, grid lines and title. Initialize binds the axis to the chart,
 * area and view, picks the box edges for its axis type and runs UpdateScale, which derives min,
 * max and tick units from the first chart group's data and the format settings. Property setters
 * mostly end in NotifyChanges, which reruns UpdateScale and invalidates the area. Drawing runs
 * DrawEdges, which fills the shared fields _iy, _iz, _val and _flag before DrawAxisTickMarks,
 * DrawTicks, DrawValueString and DrawGridLine read them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// 3D chart axis.
	/// <seealso cref="Chart3DArea"/>
	/// <seealso cref="VeldeRix"/>
	/// </summary>
	public class Chart3DAxis : INotifyChanges
    {
		/// <summary>
		/// Angle constants are used only as arguments to Matrix4.RotateAxis and Math.Atan2
		/// comparisons in the drawing code.
		/// </summary>
		private const double PI = 3.141592653589793;
		private const double Halfpi = 1.5707963267948966;

		#region Fields

		/// <summary>
		/// Created or rebound to this axis at the end of Initialize and exposed through MajorGrid.
		/// </summary>
		private Chart3DGridLines _gridlines;
		private VeldeRix		_chartControl;
		private Chart3DView		_view;
		private Chart3DArea		_area;

		/// <summary>
		/// Also the base length of a tick mark (see AxisUnitLength) and the offset of the axis
		/// title.
		/// </summary>
		private float			_axisWidth = 0.05f; // semi width of the cube, diameter = 2X
		/// <summary>
		/// Set to 1.2 times _axisWidth in Initialize and used as the gap between tick marks and
		/// label text, and in GetTitleSize.
		/// </summary>
		private float			_axisHeight; // height of tickmarks and space between label and tickmarks
		private Chart3DLineStyle _axisGridStyle;
		/// <summary>
		/// Four pairs of corner indices into the view's point arrays; DrawEdges treats entries i
		/// and i+1 as one edge. Initialize fills it by axis type; for AxisTypeEnum.None it stays
		/// all zeros.
		/// </summary>
		private int [] _IX = new int [8]{0, 0, 0, 0, 0, 0, 0, 0};
		/// <summary>
		/// Indices into _IX of the two edges that get tick marks, written by DrawEdges in its
		/// non-base pass.
		/// </summary>
		private int [] _iy = new int[2];
		/// <summary>
		/// Element 0 holds the index into _IX of the edge touching the view's back corner;
		/// DrawGridLine uses its corner as the far end of grid lines.
		/// </summary>
		private int [] _iz = new int[2];

		/// <summary>
		/// Index into _IX of the edge currently being ticked; DrawEdges sets it before each
		/// DrawAxisTickMarks call so DrawGridLine can read that edge's corner.
		/// </summary>
		private int _val;

		private Chart3DAxisLabelsCollection _chart3DAxisLabels = new Chart3DAxisLabelsCollection();

		/// <summary>
		/// The auto flags decide whether UpdateScale overwrites the matching value; setting Max,
		/// Min, UnitMajor or UnitMinor clears the flag.
		/// </summary>
		private bool			_autoMax = true;
		private bool			_autoMin = true;
		private bool			_autoMajor = true;
		private bool			_autoMinor = true;
		private double			_max = 1.0;
		private double			_min = -1.0;
		/// <summary>
		/// Zero until UpdateScale computes it; DrawTicks replaces a value at or below zero with the
		/// whole range.
		/// </summary>
		private double			_majorUnit = 0.0;
		private double			_minorUnit = 0.0;
		private int				_decimals = 1;
		/// <summary>
		/// Decimal count derived in UpdateScale from one label step; non-even labels are rounded to
		/// this plus one digit in DrawValueString.
		/// </summary>
		private int				_viewportDecimals = 1;
	
		private bool			_annoRotated = false;
		private string			_text = "";

		private C1.Win.DorviRoBase.baseChartAnnotation _annotation = 
			new C1.Win.DorviRoBase.baseChartAnnotation();
		private AxisTypeEnum	_type = AxisTypeEnum.None;

		private AnnotationMethodEnum _annoMethod = AnnotationMethodEnum.Values;

		private bool			_visible = true;
		private AnnoPositionEnum _annoPosition = AnnoPositionEnum.Both;

		private bool			_gridX = false;
		private bool			_gridY = false;
		private bool			_gridZ = false;

		/// <summary>
		/// True when the current edge should carry label text; set in DrawEdges and read by
		/// DrawValueString and DrawAxisTickMarks.
		/// </summary>
		private bool			_flag = true;

		#endregion

		#region Init

		/// <summary>
		/// Leaves _chartControl, _view and _area null, so NotifyChanges does nothing and
		/// UpdateScale returns early until Initialize is called.
		/// </summary>
		internal Chart3DAxis()
		{
		}

		/// <summary>
		/// _type must already be set, because the edge table below is chosen from it. The view and
		/// area are taken before UpdateScale, which reads _view when computing the major unit.
		/// </summary>
		internal void Initialize(VeldeRix chart, Chart3DArea area)
		{
			_chartControl = chart;
			_view = area.View;
			_area = area;
			switch (_type)
			{
				case AxisTypeEnum.AxisX:
					_IX[0] = 0;
					_IX[1] = 7;
					_IX[2] = 3;
					_IX[3] = 4;
					_IX[4] = 2;
					_IX[5] = 5;
					_IX[6] = 1;
					_IX[7] = 6;
					break;
				case AxisTypeEnum.AxisY:
					_IX[0] = 0;
					_IX[1] = 3;
					_IX[2] = 1;
					_IX[3] = 2;
					_IX[4] = 5;
					_IX[5] = 6;
					_IX[6] = 4;
					_IX[7] = 7;
					break;
				case AxisTypeEnum.AxisZ:
					_IX[0] = 0;
					_IX[1] = 1;
					_IX[2] = 2;
					_IX[3] = 3;
					_IX[4] = 4;
					_IX[5] = 5;
					_IX[6] = 6;
					_IX[7] = 7;
					break;
			}

			// Changes to the chart groups trigger NotifyChanges, which recomputes the scale from
			// the new data.
			_chartControl.ChartGroups.OnChanged += new ChartEventHandler(this.onGroupsChanged);

			// Existing style, label and grid objects are kept and only pointed back at this axis;
			// missing ones are created.
			if(_axisGridStyle == null)
				_axisGridStyle = new Chart3DLineStyle();
			else
				_axisGridStyle.SetOwner(this);

			if (_chart3DAxisLabels == null)
				_chart3DAxisLabels = new Chart3DAxisLabelsCollection(this);
			else
				_chart3DAxisLabels.Owner = this;

			// Must precede UpdateScale and any drawing, which use the tick gap.
			_axisHeight = 1.2f * _axisWidth;
			UpdateScale();
			if (_gridlines == null)
				_gridlines = new Chart3DGridLines(this);
			else
				_gridlines.SetAxis(this);
		}

		internal Chart3DAxis(VeldeRix chart, Chart3DArea area, AxisTypeEnum type)
		{
			_type = type;
			Initialize(chart, area);
		}

		private void onGroupsChanged(object sender, Chart3DGroupsEventArgs e)
		{
			NotifyChanges();
		}
		#endregion

		#region Drawing
		public override string ToString()
		{
			// Gives each axis type a readable name; any other type, including None, reads as
			// unknown.
			switch (_type)
			{
				case AxisTypeEnum.AxisX:
					return "X-axis";
				case AxisTypeEnum.AxisY:
					return "Y-axis";
				case AxisTypeEnum.AxisZ:
					return "Z-axis";
				default:
					return "Unknown axis";
			}
		}

		/// <summary>
		/// Returns false for the two 2D views of the plane that does not contain this axis, e.g.
		/// the X axis in either YZ view; true otherwise.
		/// </summary>
		private bool IsValidView(View3DEnum viewEnum)
		{
			if(AxisType == AxisTypeEnum.AxisX)
			{
                if (viewEnum == View3DEnum.YZ_2D_Neg || viewEnum == View3DEnum.YZ_2D_Pos)
					return false;
			}
			if(AxisType == AxisTypeEnum.AxisY)
			{
                if (viewEnum == View3DEnum.XZ_2D_Neg || viewEnum == View3DEnum.XZ_2D_Pos)
					return false;
			}
			if(AxisType == AxisTypeEnum.AxisZ)
			{
                if (viewEnum == View3DEnum.XY_2D_Neg || viewEnum == View3DEnum.XY_2D_Pos)
					return false;
			}
			return true;
		}
		/// <summary>
		/// Runs in two passes: drawBase true draws only edges touching the view's _inPP corner;
		/// drawBase false draws the edge touching _back and ticks the other two. Returns early if
		/// the axis is hidden, the view excludes it, or the first group has no data set.
		/// </summary>
		internal void DrawEdges(Graphics g, bool drawBase)
		{
			if (!(Visible && IsValidView(_view.View3D)))
				return;
			if (_chartControl.ChartGroups[0].ChartData.Set == null)
				return;
			// The view's shared foreground pen is recoloured here and used for every line this
			// axis draws.
			Pen pen = _view._foregroundPen;
			pen.Color = _view.ForeColor;
			int k = 0;
			
			// draw the planes
			for (int i = 0; i < _IX.Length; i += 2)
			{
				// An edge that touches the _inPP corner belongs to the base pass only.
				if (_IX[i] == _view._inPP || _IX[i + 1] == _view._inPP)
				{
					if (drawBase)
						g.DrawLine(pen, (float)_view._pointsViewPort[_IX[i]].X, (float)_view._pointsViewPort[_IX[i]].Y, (float)_view._pointsViewPort[_IX[i + 1]].X, (float)_view._pointsViewPort[_IX[i + 1]].Y);
				}
				else
				{
					if (!drawBase)
					{
						// Edges away from the back corner are recorded in _iy for tick marks; k
						// counts them into the two slots.
						if (_IX[i] != _view._back && _IX[i + 1] != _view._back)
						{
							_iy[k] = i;
							k ++;
						}
						else
						{
							_iz[0] = i;
							g.DrawLine(pen, (float)_view._pointsViewPort[_IX[i]].X, (float)_view._pointsViewPort[_IX[i]].Y, (float)_view._pointsViewPort[_IX[i + 1]].X, (float)_view._pointsViewPort[_IX[i + 1]].Y);
						}
					}
				}
					
			}

			if (!drawBase)
			{	
				// The first ticked edge gets labels when IsInPositive says so; for Both that is
				// always, for None never.
				_val = _iy[0];

				_flag = IsInPositive(_iy[0], _iy[1]);

				DrawAxisTickMarks(g, pen, _IX[_iy[0]], _IX[_iy[0] + 1]);
				
				_val = _iy[1];

				// For Near and Far exactly one of the two edges keeps labels: the second edge gets
				// the opposite flag of the first. For Both the flag stays true on both edges, and
				// for None it stays false.
				if (_annoPosition == AnnoPositionEnum.Far || _annoPosition == AnnoPositionEnum.Near)
					_flag = !_flag;

				DrawAxisTickMarks(g, pen, _IX[_iy[1]], _IX[_iy[1] + 1]);

			}
		}

		/// <summary>
		/// Picks which of two edges (given as indices into _IX) is the labelled one for Near and
		/// Far. Each edge's midpoint is transformed to view space; in the YZ 2D view the edge
		/// further left wins, with ties within 0.00001 going to the higher one; otherwise the edge
		/// with larger Z wins. Far inverts the result.
		/// </summary>
		private bool IsInPositive(int i, int j)
		{
			if (_annoPosition == AnnoPositionEnum.Both)
			{
				return true;
			}
			else
			{
				if (_annoPosition == AnnoPositionEnum.None)
				{
					return false;
				}
			}
			
			Vector4 posl1, posl2;
			posl1 = new Vector4();
			// position of middle of point0 and point 1
			posl1.Set((_view._pointsOrigin[_IX[i]].X + _view._pointsOrigin[_IX[i + 1]].X) * 0.5, 
				(_view._pointsOrigin[_IX[i]].Y + _view._pointsOrigin[_IX[i + 1]].Y) * 0.5, 
				(_view._pointsOrigin[_IX[i]].Z + _view._pointsOrigin[_IX[i + 1]].Z) * 0.5);

			posl2 = new Vector4();
			// position of middle of point2 and point 3
			posl2.Set((_view._pointsOrigin[_IX[j]].X + _view._pointsOrigin[_IX[j + 1]].X) * 0.5,
				(_view._pointsOrigin[_IX[j]].Y + _view._pointsOrigin[_IX[j + 1]].Y) * 0.5,
				(_view._pointsOrigin[_IX[j]].Z + _view._pointsOrigin[_IX[j + 1]].Z) * 0.5);

			posl1.Transform(_view._transformation);
			posl2.Transform(_view._transformation);

			bool returnValue = false;
			if (_view.Is2DYZ())
			{
				if (Math.Abs(posl1.X - posl2.X) < 0.00001)
				{
					if (posl1.Y > posl2.Y)
						returnValue = true;
				}
				else if (posl1.X < posl2.X)
					returnValue = true;
			}
			else if (posl1.Z > posl2.Z)
				returnValue = true;

			if (_annoPosition == AnnoPositionEnum.Far)
				returnValue = !returnValue;

			return returnValue;
		}

		/// <summary>
		/// Draws up to three grid lines from the tick point to the opposite side of the box. p2
		/// puts value on this axis's coordinate, takes the grid direction's coordinate from the
		/// back edge (_iz[0]) and the remaining one from the current edge (_val). Each enabled grid
		/// flag whose direction differs from this axis adds a segment.
		/// </summary>
		private void DrawGridLine(Graphics g, double value, Vector4 point)
		{
			Vector4 p2;
			p2 = new Vector4();
			if (_gridX)
			{
				if (_type == AxisTypeEnum.AxisY)
					p2.Set(_view._pointsOrigin[_IX[_iz[0]]].X, value, _view._pointsOrigin[_IX[_val]].Z);
				if (_type == AxisTypeEnum.AxisZ)
					p2.Set(_view._pointsOrigin[_IX[_iz[0]]].X, _view._pointsOrigin[_IX[_val]].Y, value);
				p2.Transform(_view._transformation);
				Chart3DArea.DrawSegment(g, _axisGridStyle, point.X, point.Y, p2.X, p2.Y);
			}
			if (_gridY)
			{
				if (_type == AxisTypeEnum.AxisX)
					p2.Set(value, _view._pointsOrigin[_IX[_iz[0]]].Y, _view._pointsOrigin[_IX[_val]].Z);
				if (_type == AxisTypeEnum.AxisZ)
					p2.Set(_view._pointsOrigin[_IX[_val]].X, _view._pointsOrigin[_IX[_iz[0]]].Y, value);
				p2.Transform(_view._transformation);
				Chart3DArea.DrawSegment(g, _axisGridStyle, point.X, point.Y, p2.X, p2.Y);
			}
			if (_gridZ)
			{
				if (_type == AxisTypeEnum.AxisX)
					p2.Set(value, _view._pointsOrigin[_IX[_val]].Y, _view._pointsOrigin[_IX[_iz[0]]].Z);
				if (_type == AxisTypeEnum.AxisY)
					p2.Set(_view._pointsOrigin[_IX[_val]].X, value, _view._pointsOrigin[_IX[_iz[0]]].Z);
				p2.Transform(_view._transformation);
				Chart3DArea.DrawSegment(g, _axisGridStyle, point.X, point.Y, p2.X, p2.Y);
			}
		}
		/// <summary>
		/// Tick length in axis units, shrunk when the view stretches the crossing direction so
		/// ticks keep a similar size. Example: an X axis with YScale 2 gives 0.05 / 2 = 0.025; with
		/// YScale at or below 1 it stays 0.05. Z axis divides by the larger of XScale and YScale.
		/// </summary>
		private float AxisUnitLength
		{
			get
			{
				if (_type == AxisTypeEnum.AxisX)
				{
					if(_view.YScale <= 1.0f)
						return _axisWidth;
					else
						return (float)(_axisWidth / _view.YScale);
				}
				if (_type == AxisTypeEnum.AxisY)
				{
					if (_view.XScale <= 1.0f)
						return _axisWidth;
					else
						return (float)(_axisWidth /_view.XScale);
				}
				if (_type == AxisTypeEnum.AxisZ)
				{
					if (_view.XScale <= 1.0f && _view.YScale <= 1.0f)
						return _axisWidth;
					else
						return (float)(_axisWidth / Math.Max(_view.XScale, _view.YScale));
				}
				else
					return _axisWidth;
			}
		}

		internal AxisTypeEnum AxisType
		{
			set { _type = value;}
			get { return _type;}
		}

		/// <summary>
		/// Draws a minor tick at data value v. v is placed on this axis's coordinate and scaled
		/// through the view's viewport, then used as X in the edge's local frame given by point,
		/// where the tick runs from (r, 0) to (r, ±AxisUnitLength); flip picks the sign.
		/// </summary>
		private void DrawAxisTickMark(Graphics g, Pen p, Matrix4 point, bool flip, bool increasing, bool switchDir, double v)
		{
			Vector4 p_1 = new Vector4(0f, 0f, 0f);
			if (_type == AxisTypeEnum.AxisX)
			{
				p_1.X = v;
			}
			else if (_type == AxisTypeEnum.AxisY)
			{
				p_1.Y = v;
			}
			else
			{
				p_1.Z = v;
			}

			// scale the point
			p_1.Transform(_view._viewport);

			double r;
			if (_type == AxisTypeEnum.AxisX)
			{
				r = p_1.X;
			}
			else if (_type == AxisTypeEnum.AxisY)
			{
				r = p_1.Y;
			}
			else
			{
				r = p_1.Z;
			}

			// Negated when DrawAxisTickMarks rotated the local frame 180 degrees about Z, so
			// values still land at their place on the edge.
			if (switchDir)
			{
				r = -r;
			}

			p_1.X = r;
			p_1.Y = 0.0;
			p_1.Z = 0.0;
			p_1.W = 1.0;
			Vector4 p_2;
			if (flip)
			{
				p_2 = new Vector4(r, -AxisUnitLength, 0.0);
			}
			else
			{
				p_2 = new Vector4(r, AxisUnitLength, 0.0);
			}

			// set up the 2D coordinate
			p_1.Transform(point);
			p_2.Transform(point);
		
			g.DrawLine(p, (float)p_1.X, (float)p_1.Y, (float)p_2.X, (float)p_2.Y);
		}

		/// <summary>
		/// True for every format outside the numeric list, such as DateManual. UpdateScale then
		/// rounds with the formatter's step instead of powers of ten, and DrawValueString skips
		/// decimal rounding.
		/// </summary>
		private bool IsEvenLabel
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
		/// Draws a major tick at data value v, its grid lines, and, if _flag is set, its label.
		/// drawIt holds label text; an empty string means the value itself is formatted. point
		/// places the tick in the edge frame and point4 places the text.
		/// </summary>
		private void DrawValueString(Graphics g, Pen pen, Matrix4 point, Matrix4 point4, bool flip, bool increasing, bool switchDir, double v, string drawIt)
		{
			Vector4 p_1 = new Vector4(0f, 0f, 0f);
			if (_type == AxisTypeEnum.AxisX)
			{
				p_1.X = v;
			}
			else if (_type == AxisTypeEnum.AxisY)
			{
				p_1.Y = v;
			}
			else
			{
				p_1.Z = v;
			}
			p_1.Transform(_view._viewport);

			double v_2;
			if (IsEvenLabel)
			{
				v_2 = v;
			}
			else
			{
				// Rounding to one digit past _viewportDecimals removes accumulated error from
				// repeated additions of the unit in DrawTicks before formatting.
				v_2 = Math.Round(v, _viewportDecimals + 1);
			}
			string str;
			if (drawIt == string.Empty)
				str = _annotation.getAnnoFormatString(v_2);
			else
				str = drawIt;

			if (_type == AxisTypeEnum.AxisX)
			{
				v_2 = p_1.X;
			}
			else if (_type == AxisTypeEnum.AxisY)
			{
				v_2 = p_1.Y;
			}
			else
			{
				v_2 = p_1.Z;
			}


			if (switchDir)
				v_2 = -v_2;

			p_1.X = v_2;
			p_1.Y = 0.0;
			p_1.Z = 0.0;
			p_1.W = 1.0;

			Vector4 p_2;
			if (flip == true)
			{
				p_2 = new Vector4(v_2, -AxisUnitLength, 0.0);
			}
			else
			{
				p_2 = new Vector4(v_2, AxisUnitLength, 0.0);
			}
			
			// set up the 2D coordinate
			p_1.Transform(point);
			p_2.Transform(point);
			// No grid line at the range ends, where the box edges already lie.
			if (v != _min && v != _max)
			{
				// Undoing the switchDir negation hands DrawGridLine the viewport-scaled value
				// rather than the mirrored local X.
				if (switchDir)
					DrawGridLine(g, -v_2, p_1);
				else
					DrawGridLine(g, v_2, p_1);
			}

			g.DrawLine(pen, (float)p_1.X, (float)p_1.Y, (float)p_2.X, (float)p_2.Y);
			
			// Ticks and grid lines are drawn on both edges, but text only on the edge chosen in
			// DrawEdges.
			if (!_flag)
				return;

			if(_annoRotated)
			{
				if (increasing)
				{
					v_2 = -v_2;
				}
			}

			if(_type == AxisTypeEnum.AxisX)
			{
				if(_annoRotated)
					v_2 *= _view.XScale;
			}
			else if(_type == AxisTypeEnum.AxisY)
			{
				if(_annoRotated)
					v_2 *= _view.YScale;
			}

			SizeF textSize = _view.GetTextBounds(g, str, _view.AxisFont);

			double scaleT, v_3;
			float v_4, v_5;
			// Rotated labels are placed perpendicular to the axis: the text is shifted by its
			// width plus the tick gap to whichever side matches flip and increasing, with v_4
			// correcting for the view's text scale. Vertical offsets are passed in units of text
			// height.
			if(_annoRotated)
			{
				_view.GetTextScale(point4, out scaleT, out v_3);
				v_4 = (float)(-(0.5f * textSize.Width + _axisHeight) * (1 - (1.0 / scaleT)));

				v_5 = (float)(v_2 - (textSize.Height / 2.0f));

				if (increasing)
				{
					if (flip)
						_view.DrawActualText(g, str, _view.AxisFont, pen.Color, point4, -textSize.Width - _axisHeight - v_4, 
							v_5/textSize.Height);
					else
						_view.DrawActualText(g, str, _view.AxisFont, pen.Color, point4, _axisHeight + v_4, v_5/textSize.Height);
				}
				else
				{
					if (flip)
						_view.DrawActualText(g, str, _view.AxisFont, pen.Color, point4, _axisHeight + v_4, v_5/textSize.Height);
					else
						_view.DrawActualText(g, str, _view.AxisFont, pen.Color, point4, -textSize.Width - _axisHeight - v_4, v_5/textSize.Height);
				}
			}
			else
			{
				// Unrotated labels are centred on the tick and placed below or above it depending
				// on flip.
				float v_6 = (float)(v_2 - (textSize.Width / 2.0f));
				if (flip)
					_view.DrawActualText(g, str, _view.AxisFont, pen.Color, point4, v_6, (-textSize.Height - _axisHeight)/textSize.Height);
				else
					_view.DrawActualText(g, str, _view.AxisFont, pen.Color, point4, v_6, _axisHeight/textSize.Height);
			}
		}

		/// <summary>
		/// Chooses where labels go according to AnnoMethod and draws them with ticks. With rotated
		/// labels the text matrix is turned 90 degrees about Z, its sign following increasing, so
		/// text runs across the axis.
		/// </summary>
		private void DrawTicks(Graphics g, Pen pen, Matrix4 rotation, Matrix4 axis, bool flip, bool increasing, bool switchDir)
		{
			Matrix4 textMatrix;
			if (_annoRotated)
			{
				textMatrix = new Matrix4(rotation);
				if (increasing)
					textMatrix.RotateAxis(AxisTypeEnum.AxisZ, Halfpi);
				else
					textMatrix.RotateAxis(AxisTypeEnum.AxisZ, -Halfpi);
			}
			else
				textMatrix = rotation;

			if (_majorUnit <= 0.0)
				_majorUnit = _max - _min;

			double value, start;
			switch (_annoMethod)
			{
				// Data labels apply to grid data sets only: row labels feed the Y axis and column
				// labels the X axis, each positioned at the grid value of its index. Labels
				// outside Min..Max or with empty text are skipped.
				case AnnotationMethodEnum.DataLabels:
				{
					Chart3DData data = _chartControl.ChartGroups[0].ChartData;
					Chart3DDataSetGrid set = null;
					if (data.Set is Chart3DDataSetGrid)
					{
						set = (Chart3DDataSetGrid) data.Set;
					}
					if (set != null)
					{
						if (_type == AxisTypeEnum.AxisY)
						{
							foreach (Chart3DDataLabel dl in _chartControl.ChartGroups.RowLabels)
							{
								value = set.GetRowValueInternal(dl.Index);
								if (IsInRange(value) && !dl.Text.Equals(string.Empty))
									DrawValueString(g, pen, axis, textMatrix, flip, increasing, switchDir, value, dl.Text);
							}
						}
						else if (_type == AxisTypeEnum.AxisX)
						{
							foreach (Chart3DDataLabel dl in _chartControl.ChartGroups.ColumnLabels)
							{
								value = set.GetColumnValueInternal(dl.Index);
								if (IsInRange(value) && !dl.Text.Equals(string.Empty))
									DrawValueString(g, pen, axis, textMatrix, flip, increasing, switchDir, value, dl.Text);
							}
						}
					}
					break;
				}
				case AnnotationMethodEnum.Values:
				{
					if (_majorUnit != 0.0)
					{
						// Labels start at the first multiple of the unit at or above _min; _max
						// itself gets a major label, as minor ticks do.
						start = _majorUnit * Math.Ceiling(_min / _majorUnit);
						// Example: Min -1.3, Max 1.2, unit 0.5 gives start 0.5 * ceiling(-2.6) =
						// -1.0 and labels at -1.0, -0.5, 0, 0.5 and 1.0.
						for (value = start; value <= _max; value += _majorUnit)
							DrawValueString(g, pen, axis, textMatrix, flip, increasing, switchDir, value, string.Empty);
					}
					// Minor ticks are drawn over the same range, including positions that coincide
					// with major ticks.
					if (_minorUnit > 0.0)
					{
						start = _minorUnit * Math.Ceiling(_min / _minorUnit);
						for (value = start; value <= _max; value += _minorUnit)
							DrawAxisTickMark(g, pen, axis, flip, increasing, switchDir, value);
					}
					break;
				}
				// User labels from Labels are drawn at their AxisValue when in range and
				// non-empty.
				case AnnotationMethodEnum.ValueLabels:
				{
					for (int i = 0; i < Labels.Count; i++)
					{
						if (IsInRange(Labels[i].AxisValue) && !Labels[i].Text.Equals(string.Empty))
							DrawValueString(g, pen, axis, textMatrix, flip, increasing, switchDir, Labels[i].AxisValue, Labels[i].Text);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Draws the edge from corner _i to corner _j, builds a local frame at the edge midpoint
		/// whose X runs along the axis, orients it for readable text, draws the axis title and then
		/// calls DrawTicks. Corners are indices into the view's point arrays.
		/// </summary>
		private void DrawAxisTickMarks(Graphics g, Pen pen, int _i, int _j)
		{
			Color etc = _view.ForeColor;

			g.DrawLine(pen, (float)_view._pointsViewPort[_i].X, (float)_view._pointsViewPort[_i].Y, (float)_view._pointsViewPort[_j].X, (float)_view._pointsViewPort[_j].Y);

			// draw annotation
			ScenePoint middle = new ScenePoint();
			middle.SetPosition((_view._pointsOrigin[_i].X + _view._pointsOrigin[_j].X) * 0.5, 
				(_view._pointsOrigin[_i].Y + _view._pointsOrigin[_j].Y) * 0.5, 
				(_view._pointsOrigin[_i].Z + _view._pointsOrigin[_j].Z) * 0.5);

			// translate the viewport to the mid of the axis
			Matrix4 viewPort1 = new Matrix4(_view._viewPort);
			viewPort1.Scale(_view.XScale, _view.YScale, 1f);
			viewPort1.Translate(middle.X, middle.Y, middle.Z);

			Matrix4 inverse = new Matrix4();
			Vector4 mAxis = new Vector4(_view._pointsViewOrigin);

			// rotate the viewport coordinate if necessary
			if (_type == AxisTypeEnum.AxisY)
			{
				viewPort1.RotateAxis(AxisTypeEnum.AxisZ, Halfpi);
				inverse.RotateAxis(AxisTypeEnum.AxisZ, -Halfpi);
			}
			if (_type == AxisTypeEnum.AxisZ)
			{
				viewPort1.RotateAxis(AxisTypeEnum.AxisY, -Halfpi);
				inverse.RotateAxis(AxisTypeEnum.AxisY, Halfpi);
			}

			// translate the projected zero point to the projected mid of the axis
			inverse.Translate(-middle.X, -middle.Y, -middle.Z);
			mAxis.Transform(inverse);

			bool altFlag = false;
			// If the viewer lies more along local Y than Z, the frame is turned 90 degrees about X
			// so the text plane faces the viewer; inverse is rebuilt the same way and mAxis
			// recomputed.
			if (Math.Abs(mAxis.Y) > Math.Abs(mAxis.Z))
			{
				viewPort1.RotateAxis(AxisTypeEnum.AxisX, Halfpi);
				inverse.SetIdentity();
				inverse.RotateAxis(AxisTypeEnum.AxisX, -Halfpi);

				if (_type == AxisTypeEnum.AxisY)
					inverse.RotateAxis(AxisTypeEnum.AxisZ, -Halfpi);
				if (_type == AxisTypeEnum.AxisZ)
					inverse.RotateAxis(AxisTypeEnum.AxisY, Halfpi);

				inverse.Translate(-middle.X, -middle.Y, -middle.Z);

				mAxis.Assign(_view._pointsViewOrigin);
				mAxis.Transform(inverse);
			}	

			// calculate the x, y and z unit axis of 2D screen after project
			Vector4 p0 = new Vector4(0.0, 0.0, 0.0);
			Vector4 px = new Vector4(1.0, 0.0, 0.0);
			Vector4 py = new Vector4(0.0, 1.0, 0.0);
			Vector4 pz = new Vector4(0.0, 0.0, 1.0);

			Matrix4 axis = new Matrix4(_view._viewPoint);
			axis.Multiply(viewPort1);

			p0.Transform(axis);
			px.Transform(axis);
			py.Transform(axis);
			pz.Transform(axis);
			px.Subtract(p0);
			py.Subtract(p0);
			pz.Subtract(p0);

			// get the rotation angle of y direction in 2D screen
			double _rotationangle;
			// A viewer behind the text plane would see mirrored text, so the frame is turned 180
			// degrees about Y and px.X is mirrored for the angle test.
			if (mAxis.Z < 0.0)
			{
				// around y axis
				viewPort1.RotateAxis(AxisTypeEnum.AxisY, PI);
				_rotationangle = Math.Atan2(px.Y, -px.X);
			}
			else
				_rotationangle = Math.Atan2(px.Y, px.X);
			// If the local X axis points leftward on screen (angle beyond 90 degrees either way),
			// the frame is turned 180 degrees about Z; altFlag records this so values are negated
			// in the tick code.
			if (Math.Abs(_rotationangle) > Halfpi)
			{
				// around z axis
				viewPort1.RotateAxis(AxisTypeEnum.AxisZ, PI);
				altFlag = true;
			}

			// The combined matrix is rebuilt after the rotations above.
			axis.SetIdentity();
			axis.Multiply(_view._viewPoint);
			axis.Multiply(viewPort1);

			// draw annotation text
			// get the anchoring position
			SizeF texts = _view.GetTextBounds(g, _text, _view.AxisTitleFont);

			Vector4 txtpos = new Vector4(0f, _axisWidth, 0f);
			txtpos.Transform(axis);
			float _cx, _cy;
			float _dpos;
			_cx = - texts.Width / 2.0f;
			// The title sits beyond the tick labels: 1.1 times the half width plus the largest
			// label extent (width if rotated, height otherwise) plus one more half width.
			_dpos = 1.1f * _axisWidth;
			if (_annoRotated)
				_dpos += GetAnnoSize(g).Width + _axisWidth;
			else
				_dpos += GetAnnoSize(g).Height + _axisWidth;

			bool fg = false;

			// When the test point lies on that side of the view, the title is moved to the
			// opposite side and fg makes ticks and labels flip too.
			if(_view.IsViewPortInstancePos((float)(txtpos.X), (float)(txtpos.Y)))
			{
				_dpos = -texts.Height - _dpos;
				fg = true;
			}
			if(_flag && _text.Length > 0)
				_view.DrawActualText(g, _text, _view.AxisTitleFont, etc, 
					viewPort1, axis, _cx, _dpos/texts.Height);
			
			// increasing tells the label code which way along local Y the text should sit, derived
			// from the projected Y direction and altFlag; in the behind-the-plane case altFlag is
			// also toggled.
			bool increasing = true;
			if (mAxis.Z < 0.0)
			{
				_rotationangle = Math.Atan2(py.Y, -py.X);
				if ((Math.Cos(_rotationangle) >= 0.0 && !altFlag) || (Math.Cos(_rotationangle) < 0.0 && altFlag == true))
					increasing = false;
				else
					increasing = true;

				altFlag = !altFlag;
			}
			else
			{
				_rotationangle = Math.Atan2(py.Y, py.X);
				if ((Math.Cos(_rotationangle) >= 0.0 && !altFlag) || (Math.Cos(_rotationangle) < 0.0) && (altFlag == true))
					increasing = true;
				else
					increasing = false;
			}

			bool switchDir = false;

			switchDir = altFlag;

			DrawTicks(g, pen, viewPort1, axis, fg, increasing, switchDir);
		}

		/// <summary>
		/// Returns the first group's data minimum for this axis type, or NaN if the lookup throws.
		/// </summary>
		private double GetMin()
		{
			try 
			{
				return _chartControl.ChartGroups[0].ChartData.GetMin(_type);
			}
			catch 
			{
				return double.NaN;
			}
		}

		/// <summary>
		/// Returns the first group's data maximum for this axis type, or NaN if the lookup throws.
		/// </summary>
		private double GetMax()
		{
			try 
			{
				return _chartControl.ChartGroups[0].ChartData.GetMax(_type);
			}
			catch 
			{
				return double.NaN;
			}
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the maximum value of the axis.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets or sets the maximum value of the axis")]
		[XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint)]
		public double Max
		{
			get
			{
				return _max;
			}
			// Setting any value makes Max manual. A value at or below Min moves an automatic Min
			// to value - 1 and makes it manual; a manual Min makes the call return without
			// changing the value. A value below the data maximum is raised to it: with data
			// reaching 10, setting Max to 5 keeps 10.
			set
			{
				_autoMax = false;
				if (_max != value)
				{
					if (value <= _min)
					{
						if (!_autoMin)
							return;
						_autoMin = false;
						_min = value - 1.0;
					}
					double tmp = GetMax();
					if (tmp != double.NaN && value < tmp)
						_max = tmp;
					else
						_max = value;
					NotifyChanges();
				}
			}
		}

		public bool ShouldSerializeMax()
		{
			return !_autoMax;
		}

		/// <summary>
		/// Gets or sets the minimum value of the axis.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets or sets the minimum value of the axis")]
		[XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint)]
		public double Min
		{
			get
			{
				return _min;
			}
			// Mirror of Max: a value at or above Max moves an automatic Max to value + 1, a manual
			// Max rejects it, and a value above the data minimum is lowered to that minimum.
			set
			{
				_autoMin = false;
				if (_min != value)
				{
					if (value >= _max)
					{
						if (!_autoMax)
							return;
						_autoMax = false; 
						_max = value + 1.0;
					}
					double tmp = GetMin();
					if (tmp != double.NaN && value > tmp)
						_min = tmp;
					else
						_min = value;
					NotifyChanges();
				}
			}
		}

		public bool ShouldSerializeMin()
		{
			return !_autoMin;
		}

		/// <summary>
		/// Get or sets whether major tickmark values are calculated automatically..
		/// </summary>
		[C1.Util.Localization.C1Description("Get or sets whether major tickmark values are calculated automatically")]
		[XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(true)]
		public bool AutoMajor
		{
			get
			{
				return _autoMajor;
			}
			// Changing the flag reruns UpdateScale through NotifyChanges; true recomputes the
			// major unit there.
			set
			{
				_autoMajor = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Get or sets whether minor tickmark values are calculated automatically.
		/// </summary>
		[C1.Util.Localization.C1Description("Get or sets whether minor tickmark values are calculated automatically")]
		[XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(true)]
		public bool AutoMinor
		{
			get
			{
				return _autoMinor;
			}
			set
			{
				_autoMinor = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the units between major tick marks.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets or sets the units between major tick marks")]
		[XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint)]
		public double UnitMajor
		{
			get
			{
				return _majorUnit;
			}
			// Also makes the major unit manual and lowers the minor unit to it if larger, e.g.
			// major 2 with minor 5 leaves minor 2.
			set
			{
				_majorUnit = value;
				_autoMajor = false;
				if (_minorUnit > _majorUnit)
				{
					_minorUnit = _majorUnit;
				}
				NotifyChanges();
			}
		}

		public bool ShouldSerializeUnitMajor()
		{
			return !_autoMajor;
		}

		/// <summary>
		///  Gets or sets the units between minor tick marks. 
		/// </summary>
		[C1.Util.Localization.C1Description("Gets or sets the units between minor tick marks")]
		[XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint)]
		public double UnitMinor
		{
			get
			{
				return _minorUnit;
			}
			// The minor unit is clamped to the major unit only when the major unit is manual; an
			// automatic major unit is recomputed later and may end smaller.
			set
			{
				_minorUnit = value;
				_autoMinor = false;
				if (!_autoMajor && this._minorUnit > this._majorUnit)
				{
					_minorUnit = _majorUnit;
				}
				NotifyChanges();
			}
		}

		public bool ShouldSerializeUnitMinor()
		{
			return !_autoMinor;
		}

		/// <summary>
		/// Gets or sets whether the axis maximum value is calculated automatically.
		/// </summary>
		[DefaultValue(true)]
		[C1.Util.Localization.C1Description("Gets or sets whether the axis minimum value is calculated automatically")]
		[XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoMax
		{
			get
			{
				return this._autoMax;
			}
			// Only turning the flag on triggers a rescale; turning it off keeps the current Max.
			set
			{
				if (value != this._autoMax)
				{
					_autoMax = value;
					if (value)
					{
						NotifyChanges();
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets whether the axis minimum value is calculated automatically.
		/// </summary>
		[DefaultValue(true)]
		[C1.Util.Localization.C1Description("Gets or sets whether the axis minimum value is calculated automatically")]
		[XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoMin
		{
			get
			{
				return this._autoMin;
			}
			// Only turning the flag on triggers a rescale; turning it off keeps the current Min.
			set
			{
				if (value != this._autoMin)
				{
					_autoMin = value;
					if (value)
					{
						NotifyChanges();
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the annotation format.
		/// </summary>
		[DefaultValue(FormatEnum.NumericGeneral)]
		[C1.Util.Localization.C1Description("Gets or sets the annotation format")]
		[XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint)]
		public virtual FormatEnum AnnoFormat
		{
			get
			{
				return (FormatEnum)_annotation.AnnoFormat;
			}
			// The format lives in the shared annotation object; the scale is recomputed because
			// the format decides the rounding in UpdateScale, and the view is refreshed directly.
			set
			{
				_annotation.AnnoFormat = (C1.Win.DorviRoBase.AnnotationFormatEnum)value;
				UpdateScale();
				if (_view != null)
					_view.UpdateView();
			}
		}

		/// <summary>
		/// Gets or sets the annotation format string used with manual formats.
		/// </summary>
		[DefaultValue("")]
		[C1.Util.Localization.C1Description("Gets or sets the annotation format string used with manual formats")]
		[XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint)]
		public virtual string AnnoFormatString
		{
			get
			{
				return _annotation.AnnoFormatString;
			}
			set
			{
				_annotation.AnnoFormatString = value;
				UpdateScale();
				if (_view != null)
					_view.UpdateView();
			}
		}

		/// <summary>
		/// Is axis visible.
		/// </summary>
		[DefaultValue(true)]
		[C1.Util.Localization.C1Description("Is axis visible")]
		[XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint)]
		public bool Visible
		{
			get
			{
				return this._visible;
			}
			set
			{
				this._visible = value;
				this.NotifyChanges();
			}
		}
		/// <summary>
		/// Is axis annotation rotated.
		/// </summary>
		[DefaultValue(false)]
		[C1.Util.Localization.C1Description("Is axis annotation rotated")]
		[XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint)]
		public bool AnnoRotated
		{
			get
			{
				return _annoRotated;
			}
			// Rotation changes how many labels fit, so the scale is recomputed before the view is
			// updated.
			set
			{
				_annoRotated = value;
				UpdateScale();
				if (_view != null)
					_view.UpdateView();
			}
		}

		/// <summary>
		/// Is axis annotation vertical.
		/// </summary>
		[DefaultValue(false)]
		[C1.Util.Localization.C1Description("Is axis annotation vertical")]
		[XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool AnnoRotatedVertical
		{
			get
			{
				return _annoRotated;
			}
			// Shares _annoRotated with AnnoRotated but refreshes through NotifyChanges instead.
			set
			{
				_annoRotated = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Axis title
		/// </summary>
		[DefaultValue("")]
		[C1.Util.Localization.C1Description("Axis title")]
		[XmlAttribute,
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		RefreshProperties(RefreshProperties.Repaint)]
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
				if (_view != null)
					_view.UpdateView();
			}
		}

		/// <summary>
		/// Axis title.
		/// </summary>
		[DefaultValue("")]
		[C1.Util.Localization.C1Description("Axis title.")]
		[XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Title
		{
			get
			{
				return Text;
			}
			// Forwards to Text, so both names read and write the same title.
			set
			{
				Text = value;
			}
		}

		/// <summary>
		/// Determines position of axis annotation and text.
		/// </summary>
		[DefaultValue(AnnoPositionEnum.Both)]
		[C1.Util.Localization.C1Description("Determines position of axis annotation and text.")]
		[XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint)]
		public AnnoPositionEnum AnnoPosition
		{
			get
			{
				return _annoPosition;
			}
			set
			{
				_annoPosition = value;
				this.NotifyChanges();
			}
		}


		/// <summary>
		/// Inclusive on both ends; used to filter data labels and user labels.
		/// </summary>
		internal bool IsInRange(double val)
		{
			return val >= _min && val <= _max;
		}

		#region Used for grid lines on all three axis planes
		/// <summary>
		/// Axis grid across X. It is used for Y and Z axis only.
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		RefreshProperties(RefreshProperties.Repaint)]
		[C1.Util.Localization.C1Description("Axis grid across X")]
		[DefaultValue(false),
		XmlAttribute]
		public bool GridX
		{
			get
			{
				return this._gridX;
			}
			// Ignored on the X axis itself; a grid across X is drawn only from Y and Z.
			set
			{
				if (_type != AxisTypeEnum.AxisX)
				{
					this._gridX = value;
					this.NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Axis grid across Y. It is used for Z and X axis only.
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		RefreshProperties(RefreshProperties.Repaint)]
		[C1.Util.Localization.C1Description("Axis grid across Y")]
		[DefaultValue(false),
		XmlAttribute]
		public bool GridY
		{
			get
			{
				return _gridY;
			}
			// Ignored on the Y axis itself.
			set
			{
				if (_type != AxisTypeEnum.AxisY)
				{
					_gridY = value;
					this.NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Axis grid across Z. It is used for X and Y axis only.
		/// </summary>
		[Browsable(false),
		RefreshProperties(RefreshProperties.Repaint),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(false),
		XmlAttribute]
		[C1.Util.Localization.C1Description("Axis grid across Z")]
		public bool GridZ
		{
			get
			{
				return _gridZ;
			}
			// Ignored on the Z axis itself.
			set
			{
				if (_type != AxisTypeEnum.AxisZ)
				{
					_gridZ = value;
					this.NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Axis grid style.
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		RefreshProperties(RefreshProperties.Repaint)]
		[C1.Util.Localization.C1Description("Axis grid style")]
		public Chart3DLineStyle GridStyle
		{
			// The owner is reassigned on every read so the style reports changes to this axis.
			get 
			{
				if(_axisGridStyle != null) _axisGridStyle.SetOwner(this);
				return _axisGridStyle;
			}
			set 
			{
				_axisGridStyle = value;
				if(_axisGridStyle != null) 
					_axisGridStyle.SetOwner(this);
				this.NotifyChanges();
			}
		}

		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGridStyle()
		{
			return !_axisGridStyle.IsDefaultLine;
		}
		#endregion
		#endregion

		#region Annotation

		/// <summary>
		/// Gets axis value labels collection.
		/// </summary>
		[C1.Win.DorviRoBase.CollectionElementType(typeof(Chart3DAxisLabel)),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Chart3DAxisLabelsCollection Labels 
		{
			get 
			{ 
				return _chart3DAxisLabels; 
			}
		}

		/// <summary>
		/// Gets axis value labels collection.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets axis value labels collection.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DAxisLabelsCollection ValueLabels
		{
			get { return Labels; }
		}

		/// <summary>
		/// Gets or sets the method of axis annotation.
		/// </summary>
		[DefaultValue(AnnotationMethodEnum.Values),
		C1.Util.Localization.C1Description("Method of axis annotation.")]
		[XmlAttribute,
		TypeConverter(typeof(AnnoMethodTypeConverter)),
		RefreshProperties(RefreshProperties.Repaint)]
		public AnnotationMethodEnum AnnoMethod
		{
			get
			{
				return _annoMethod;
			}
			set
			{
				// Data labels come from grid rows and columns, so the Z axis refuses them and
				// keeps its current method.
				if (value == AnnotationMethodEnum.DataLabels && _type == AxisTypeEnum.AxisZ)
					return;
				_annoMethod = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets axis grid.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets the axis grid.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DGridLines MajorGrid
		{
			get
			{
				return _gridlines;
			}
		}
		/// <summary>
		/// Estimates label length in characters for spacing in UpdateScale. Values: the longer
		/// formatted text of Min and Max. ValueLabels: the longest in-range label, at least 1. Any
		/// other method gives 1.
		/// </summary>
		internal int  GetAnnotationLength()
		{
			int size = 1;
			AnnotationMethodEnum method = _annoMethod;
			switch (method)
			{
				case AnnotationMethodEnum.Values:
				{
					size = Math.Max(_annotation.getAnnoFormatString(this._min).Length,
						_annotation.getAnnoFormatString(this._max).Length);
					break;
				}
				case AnnotationMethodEnum.ValueLabels:
				{
					foreach (Chart3DAxisLabel lab in Labels)
					{
						if (IsInRange(lab.AxisValue) && lab.Text.Length > size)
						{
							size = lab.Text.Length;
						}
					}
					break;
				}
			}
			return size;
		}

		// return the lowest multiple of 10^base >= d
		private static double ceiling(int baseIndex, double d)
		{
			// Negative inputs reuse floor by symmetry. Example: ceiling(-1, -0.73) = -floor(-1,
			// 0.73) = -0.7.
			if (d < 0.0)
			{
				return - floor(baseIndex, -d);
			}
			double r;
			r = Math.Pow(10.0, baseIndex);
			double mult = d / r;

			// Example: ceiling(-1, 0.73) divides by 0.1 to get 7.3, rounds up to 8 and returns
			// 0.8.
			mult = Math.Ceiling(mult);
			return mult * r;
		}

		// return the highest multiple of 10^base <= d
		private static double floor(int baseIndex, double d)
		{
			if (d < 0.0)
			{
				return - ceiling(baseIndex, -d);
			}
			double r;
			r = Math.Pow(10.0, baseIndex);
			double mult = d / r;

			// Example: floor(-1, 0.73) gives 7 and returns 0.7.
			mult = Math.Floor(mult);
			return mult * r;
		}

		/// <summary>
		/// Derives Min, Max, the decimal counts and, when automatic, the major and minor units,
		/// then passes Min and the range to the view. It returns early until Initialize has run and
		/// at least one chart group exists.
		/// </summary>
		internal void UpdateScale()
		{
			if (_chartControl == null || _chartControl.ChartGroups.ChartGroupsCollection.Count == 0)
				return;
			bool even = IsEvenLabel;
			// get the min max values
			if (_autoMin)
			{
				_min = _chartControl.ChartGroups[0].ChartData.GetMin(_type);
				// With no data, an automatic Min becomes 0 if Max is automatic too, else one below
				// Max.
				if (double.IsNaN(_min))
				{
					if (_autoMax)
						_min = 0;
					else
						_min = _max - 1;
				}
			}

			if (_autoMax)
			{
				_max = _chartControl.ChartGroups[0].ChartData.GetMax(_type);
				if (double.IsNaN(_max))
				{
					if (_autoMin)
						_max = 0;
					else
						_max = _min + 1;
				}
			}

			// A zero-width range is widened around its value: 3 and 3 become 2.5 and 3.5.
			if (_min == _max)
			{
				_min -= 0.5;
				_max += 0.5;
			}

			double eps = 0;
			string key = null;
			_annotation.DefaultAnnoFormatString = "";
			// For non-numeric formats eps is the formatter's smallest rounding step; a manual date
			// format with an empty format string gets a default string chosen from the range and
			// stored as the annotation's default.
			if (even)
			{
				key = AnnoFormatString;
				if (AnnoFormat.Equals(FormatEnum.DateManual) && key.Length==0)
				{
					key = C1.Win.DorviRoBase.AnnotationFormatter.AxisDefaultDateFormatString(_max,_min);
					_annotation.DefaultAnnoFormatString = key;
				}
				eps = C1.Win.DorviRoBase.AnnotationFormatter.RoundData(0, 
					(C1.Win.DorviRoBase.AnnotationFormatEnum)AnnoFormat, key);
			}

			// get the magnitude of the order of the range
			double range = _max - this._min;
			_decimals = C1.Win.DorviRoBase.ScaleMath.FormatRang(range);

			// make sure the extremes get drawn
			if (_autoMax)
			{
				if (even)
				{
					double newmax;
					// For non-numeric formats the rounded Max is bumped by eps if rounding lowered
					// it, and only a larger result replaces Max.
					newmax = C1.Win.DorviRoBase.AnnotationFormatter.FormatRoundUp(_max, eps, true);
					if (newmax < this._max)
						newmax += eps;
					if (newmax > this._max)
						this._max = newmax;
				}
				else
					this._max = ceiling(-this._decimals, this._max);
			}
			if (_autoMin)
			{
				if (even)
				{
					double newmin;
					newmin = C1.Win.DorviRoBase.AnnotationFormatter.FormatRoundUp(_min, eps, false);
					if (newmin < this._min)
						this._min = newmin;
				}
				else
					this._min = floor(-this._decimals, this._min);
			}

			// get the new min max values
			range = _max - _min;
			if (_autoMajor)
			{
				int divSize = 0;
				if (_annoRotated)
				{
					// divSize estimates how many labels fit along the axis from font size and
					// device unit; unrotated labels also divide by the character count, since
					// longer text needs more room.
					divSize = C1.Win.DorviRoBase.ScaleMath.RoundToInt(2f / (_view.AxisFont.Size * _view._deviceUnit));
				}
				else
				{
					divSize = C1.Win.DorviRoBase.ScaleMath.RoundToInt(2f / (_view.AxisFont.Size * _view._deviceUnit * GetAnnotationLength()));
				}
				if (divSize > 0)
				{
					// range now holds the span of one label step, from which the label decimals
					// are taken and clamped to at most 14.
					range /= divSize;
                    _viewportDecimals = Math.Abs(C1.Win.DorviRoBase.ScaleMath.FormatRang(range));
					if (_viewportDecimals < 0)
						_viewportDecimals = 0;
					if (_viewportDecimals > 14)
						_viewportDecimals = 14;

					if (even)
					{
						if (range < eps)
							this._majorUnit = eps;
						else
							this._majorUnit = C1.Win.DorviRoBase.AnnotationFormatter.RoundData(range, 
								(C1.Win.DorviRoBase.AnnotationFormatEnum)AnnoFormat, key);
					}
					else
					{
						// Numeric steps try a rounding of twice the step first, then a finer
						// rounding, then the largest value at the step's significant digit, taking
						// the first that is not smaller than the step.
						this._majorUnit = C1.Win.DorviRoBase.ScaleMath.RoundAtMaxDecimal(2*range, 
							-_decimals, true);
						if (this._majorUnit < range)
							this._majorUnit = C1.Win.DorviRoBase.ScaleMath.RoundAtMaxDecimal(range, 
								-_decimals + 1, false);
						if (this._majorUnit < range)
							this._majorUnit = C1.Win.DorviRoBase.ScaleMath.MaxValueAtSignificantDigit(range);
					}
				}
			}

			if (_autoMinor)
			{
				// Automatic minor ticks are half the major unit, e.g. 0.5 gives 0.25.
				this._minorUnit = this._majorUnit / 2.0;
			}			

			_view.FloorCeilLogYR(this._type, this._min , this._max - this._min);
			return;
		}

		/// <summary>
		/// Height adds title and label extents (label width when rotated), enlarges them by 30
		/// percent and adds the tick gap; width is at least 2.
		/// </summary>
		internal SizeF GetTitleSize(Graphics g)  // give out the biggest size of axis annotation text
		{
			SizeF anno = GetAnnoSize(g);
			// combine this with the size of the axis title text

			SizeF s = _view.GetTextBounds(g, Text, _view.AxisTitleFont);

			if(_annoRotated)
			{
				s.Height = 1.3f * (s.Height + anno.Width) + _axisHeight;
			}
			else
			{
				s.Height = 1.3f * (s.Height + anno.Height) + _axisHeight;	
			}
			s.Width = Math.Max(s.Width, 2f);
			return s;
		}

		/// <summary>
		/// Returns the largest width and height found among the labels the current method would
		/// draw. Values measures only the extreme label values, the largest multiple of the unit at
		/// or below Max and the smallest at or above Min, each prefixed with "0,".
		/// </summary>
		private SizeF GetAnnoSize(Graphics g)   // give out the greatest size of all the annotation points
		{
			SizeF size;
			size = System.Drawing.SizeF.Empty;
			SizeF extr;
			extr = System.Drawing.SizeF.Empty;

			double value;
			AnnotationMethodEnum method = _annoMethod;
			switch (method)
			{
				case AnnotationMethodEnum.Values:
				{
					//find the biggest size of annotation points
					double maxvalue = _majorUnit * Math.Floor(this._max /_majorUnit);
					double minvalue = _majorUnit * Math.Ceiling(_min / _majorUnit);

					size = _view.GetTextBounds(g, "0," + _annotation.getAnnoFormatString(maxvalue), _view.AxisFont);
					extr = _view.GetTextBounds(g, "0," + _annotation.getAnnoFormatString(minvalue), _view.AxisFont);
					if (extr.Width > size.Width)
					{
						size.Width = extr.Width;
					}
					if (extr.Height > size.Height)
					{
						size.Height = extr.Height;
					}
					break;
				}
				case AnnotationMethodEnum.ValueLabels:
				{
					size = System.Drawing.SizeF.Empty;
					foreach (Chart3DAxisLabel vl in Labels)
					{
						if (IsInRange(vl.AxisValue))
						{
							extr = _view.GetTextBounds(g, vl.Text, _view.AxisFont);
							if (extr.Width > size.Width)
							{
								size.Width = extr.Width;
							}
							if (extr.Height > size.Height)
							{
								size.Height = extr.Height;
							}
						}
					}
					break;
				}
				// Uses the same grid-data selection as DrawTicks, so the measured labels match the
				// drawn ones.
				case AnnotationMethodEnum.DataLabels:
				{
					Chart3DData data = _chartControl.ChartGroups[0].ChartData;
					Chart3DDataSetGrid set = null;
					if (data.Set is Chart3DDataSetGrid)
					{
						set = (Chart3DDataSetGrid) data.Set;
					}
					if (set != null)
					{
						if (_type == AxisTypeEnum.AxisY)
						{
							foreach (Chart3DDataLabel dl in _chartControl.ChartGroups.RowLabels)
							{
								value = set.GetRowValueInternal(dl.Index);
								if (IsInRange(value) && !dl.Text.Equals(string.Empty))
								{
									extr = _view.GetTextBounds(g, dl.Text, _view.AxisFont);
									if (extr.Width > size.Width)
									{
										size.Width = extr.Width;
									}
									if (extr.Height > size.Height)
									{
										size.Height = extr.Height;
									}
								}
							}
						}
						else if (_type == AxisTypeEnum.AxisX)
						{
							foreach (Chart3DDataLabel dl in _chartControl.ChartGroups.ColumnLabels)
							{
								value = set.GetColumnValueInternal(dl.Index);
								if (IsInRange(value) && !dl.Text.Equals(string.Empty))
								{
									extr = _view.GetTextBounds(g, dl.Text, _view.AxisFont);
									if (extr.Width > size.Width)
									{
										size.Width = extr.Width;
									}
									if (extr.Height > size.Height)
									{
										size.Height = extr.Height;
									}
								}
							}
						}
					}
					break;
				}
			}
			return size;
		}

		/// <summary>
		/// Does nothing until Initialize has set the area; then the scale is recomputed before the
		/// area is invalidated, so the next paint uses the new range.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			if (_area != null)
			{
				UpdateScale();
				_area.Invalidate();
			}
		}

		/// <summary>
		/// True only when every listed setting matches its initial value: all auto flags set,
		/// visible, no grids, unrotated, no labels or title, default grid line, Values method, Both
		/// position, NumericGeneral format with an empty format string and zero annotation
		/// rotation.
		/// </summary>
		internal bool IsDefaultState()
		{
			return    _autoMajor 
				&& _autoMin && _autoMax && _autoMinor && _visible
				&& !_gridX && !_gridY && !_gridZ 
				&& !_annoRotated
				&&    _chart3DAxisLabels.Count == 0
				&&    _text.Length == 0
				&&    _axisGridStyle.IsDefaultLine
				&&    _annoMethod == AnnotationMethodEnum.Values
				&&    _annoPosition == AnnoPositionEnum.Both
				&&    _annotation.AnnoFormat == C1.Win.DorviRoBase.AnnotationFormatEnum.NumericGeneral
				&&    _annotation.AnnoFormatString.Length == 0
				&&    _annotation.AnnotationRotation == 0
				;
		}
		#endregion
    }
}
