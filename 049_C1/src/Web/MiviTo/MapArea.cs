/*
 * Turns the elements of a DorviRo chart into HTML image-map area strings: labels, the plot area,
 * axes, legend entries, data points, area-chart segments, pie slices, 3D polygons and scroll bar
 * parts. Each writer loads shared base state (fallbackRect or customCoords, Shape2, customFlag and
 * values passed to Keywords.a) and then calls getHtmlArea, which reads that state, so these
 * assignments must come before each call. Data areas are built in two passes: dataMapAreaCount
 * sizes the output array, and each writer takes the next free index and returns the index after
 * its last entry, so the count and fill logic must agree slot for slot. When the plot area
 * rectangle is requested, it also rebuilds HtmlArea as JavaScript functions that convert image
 * pixel coordinates to data coordinates for each chart group. Plot-cache data is reached by
 * reflection on the group's non-public _plotCache property.
 */
#region ================================================================================================================ USING

using System;
using System.Reflection;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;

using C1.Win.DorviRo;
using C1.Web.MiviToBase;
using WinPoint = System.Drawing.Point;
using WinRectangle = System.Drawing.Rectangle;

using C1.Util.Localization;

#endregion

namespace C1.Web.MiviTo
{

	#region ============================================================================================================ CLASS: MapArea


	public class MapArea : baseChartMapArea
	{
		/// <summary>
		/// Per-series cache of DataPoint ranges, one ArrayList of DataPoint[] per series index,
		/// filled by getAreaMapAreaCount for whichever group it was last called with; it is
		/// reallocated when too short, which drops earlier entries.
		/// </summary>
		private ArrayList[] erosions;

		#region ------------------------------------------------------------------------------------------------------- PUBLIC

		#region ============================================================== Constructors

		public MapArea()
			: base()
		{
		}

		#endregion

		#region ============================================================== Properties

		/// <summary>
		/// The public enum is cast to and from the base's ChartDisplayMode value, so both enums
		/// must keep matching underlying values.
		/// </summary>
		[DefaultValue(AreaShapeEnum.Rectangle)]
		public AreaShapeEnum Shape
		{
			get
			{
				return (AreaShapeEnum)ShapeInternal;
			}

			set
			{
				base.ShapeInternal = (ChartDisplayMode)value;
			}
		}

		#endregion

		#endregion

		#region ------------------------------------------------------------------------------------------------------- INTERNAL

		#region ============================================================== Constructors

		internal MapArea(string parentName)
			: base(parentName)
		{
		}

		#endregion

		#region ============================================================== Methods

		/// <summary>
		/// Passes the label's text and the X, Y, series index and point index from its attach data
		/// to Keywords.a before getHtmlArea is called for that label.
		/// </summary>
		void FillkeywordsForLabel(C1.Win.DorviRo.Label label)
		{
			Keywords.a("#TEXT", label.Text);
			Keywords.a("#XVAL", label.AttachMethodData.X);
			Keywords.a("#YVAL", label.AttachMethodData.Y);
			Keywords.a("#ISERIES", label.AttachMethodData.SeriesIndex);
			Keywords.a("#IPOINT", label.AttachMethodData.PointIndex);
		}

		/// <summary>
		/// Appends one JavaScript function to HtmlArea, starting from an empty string when HtmlArea
		/// is null. For example, name "G_CoordToDataCoord(x,y)" on a chart whose ClientID is C
		/// becomes "var C_G_CoordToDataCoord = function(x,y)" followed by the body in braces.
		/// </summary>
		internal void AddScript(string name, string body)
		{
			if (base.HtmlArea == null)
			{
				base.HtmlArea = "";
			}
			// Only the first "(" matters here, because the name passed in is
			// "<group>_CoordToDataCoord(x,y)"; the opening parenthesis is where " = function" is
			// inserted.
			string function = name.Replace("(", " = function(");
			base.HtmlArea = base.HtmlArea + "var " + Chart.ClientID + "_" + function + "\n{\n" + body + "};\n";
		}

		#endregion

		#endregion

		#region ------------------------------------------------------------------------------------------------------- OVERRIDDEN

		#region ============================================================== Methods

		/// <summary>
		/// Returns null when there is no chart or no labels. An invisible label, or one that yields
		/// an empty area, keeps an empty string in its slot, so the array length always equals the
		/// label count.
		/// </summary>
		protected override string[] getLabelHtmlAreas()
		{
			string[] areas = null;
			C1.Win.DorviRo.DorviRo chart = (C1.Win.DorviRo.DorviRo)Chart.WinChart;
			if (chart != null)
			{
				LabelsCollection labels = chart.ChartLabels.LabelsCollection;
				int count = labels.Count;
				if (count > 0)
				{
					areas = (string[])Array.CreateInstance(typeof(string), count);
					for (int i = 0; i < count; ++i)
					{
						// Slots are filled in reverse, so label 0 ends up last; with three labels,
						// label 0 goes to index 2 and label 2 to index 0.
						areas[count - i - 1] = string.Empty;
						C1.Win.DorviRo.Label ll = labels[i];
						if (ll.Visible)
						{
							FillkeywordsForLabel(ll);
							base.fallbackRect = new WinRectangle(ll.Location, ll.Size);
							string area = getHtmlArea();
							if (!DrawingHelper.IsEmptyString(area))
							{
								areas[count - i - 1] = area;
							}
						}
					}
				}
			}
			return areas;
		}

		#region ------------------------------------------------------------------------------------------------------ SCRIPTS

		/// <summary>
		/// True only when group 0 is a Polar or Radar chart; group 1's type is not checked, and a
		/// missing chart counts as not circular.
		/// </summary>
		bool _isCircular
		{
			get
			{
				C1.Win.DorviRo.DorviRo chart = (C1.Win.DorviRo.DorviRo)Chart.WinChart;
				if (chart != null)
				{
					Chart2DTypeEnum type = chart.ChartGroups.Group0.ChartType;
					return type.Equals(Chart2DTypeEnum.Polar) || type.Equals(Chart2DTypeEnum.Radar);
				}
				return false;
			}
		}

		/// <summary>
		/// Derives a linear pixel-to-data mapping from three axis corners that are converted to
		/// pixels: (Xmax,Ymin), the origin (Xmin,Ymin) and (Xmin,Ymax). For example, if X runs
		/// 0..100 and maps to pixels 50..250, then ScaleX = 100/200 = 0.5 and OffsetX = 100 −
		/// 0.5·250 = −25, so pixel 50 gives 0.
		/// </summary>
		CoordTransform getCoordToDataCoord(Axis axisX, Axis axisY, ChartGroup group)
		{
			CoordTransform result = CoordTransform.Zero();

			DataPoint pt1 = new DataPoint(axisX.Max, axisY.Min);
			DataPoint pt2 = new DataPoint(axisX.Min, axisY.Min);
			DataPoint pt3 = new DataPoint(axisX.Min, axisY.Max);

			// An axis with Min equal to Max would give a zero data span; in that case, or when any
			// conversion fails, the all-zero transform is returned.
			if (pt1.X != pt2.X && pt1.Y != pt3.Y)
			{
				int x1 = 0, y1 = 0, xo = 0, yo = 0, x2 = 0, y2 = 0;
				if (
					group.DataCoordToCoord(pt1.X, pt1.Y, ref x1, ref y1) &&
					group.DataCoordToCoord(pt2.X, pt2.Y, ref xo, ref yo) &&
					group.DataCoordToCoord(pt3.X, pt3.Y, ref x2, ref y2))
				{
					// The data difference is a double, so the division is done in floating point
					// even though the pixel differences are ints.
					result.ScaleX = (pt1.X - pt2.X) / (x1 - xo);
					result.OffsetX = pt1.X - (result.ScaleX * x1);

					result.ScaleY = (pt3.Y - pt2.Y) / (y2 - yo);
					result.OffsetY = pt3.Y - (result.ScaleY * y2);
				}
			}
			return result;
		}

		/// <summary>
		/// Runs on the raw template before String.Format, so the prepended lines must not contain
		/// braces.
		/// </summary>
		void AdjustFunctionCodeForCallback(ref string code)
		{
			if (Chart.asCallback)
			{
				code =
					"  // When callbacks are enabled, this anonymous function may be\n" +
					"  // different after callback completion, even though the page\n" +
					"  // source may not reflect the changes\n" +
					"  //\n" +
					code;
			}
		}

		/// <summary>
		/// Emits a JavaScript function that turns an image pixel into a polar (angle, radius) data
		/// point: the offset from the plot center gives the radius and angle, the start angle is
		/// subtracted, the angle is wrapped into [0, 2π), and the radius is scaled from pixels to Y
		/// units.
		/// </summary>
		void generatePolarCoordToDataCoordScriptCode(Axis axisX, Axis axisY, ChartGroup group)
		{
			WinRectangle rc = WinRectangle.Empty;
			string def = string.Empty;
			// The template uses # and $ in place of JavaScript braces, because String.Format would
			// read real braces as placeholders; they are swapped back after formatting.
			string commentTemplate =
				"  // Converts coordinates relative to the image to data coordinates\n" +
				"  // of the group name specified in the function name\n" +
				"  var dp=new Object();\n" +
				"  var cosx = x-{0};\n" +
				"  var sinx = y-{1};\n" +
				"  var rad = Math.sqrt(cosx*cosx+sinx*sinx);\n" +
				"  if(rad != 0) #\n" +
				"\t cosx /= rad;\n" +
				"\t sinx /= {2}rad;\n" +
				"  $ else #\n" +
				"\t cosx = 0;\n" +
				"\t sinx = 0;\n" +
				"  $\n" +
				"  var theta = Math.atan2(sinx,cosx);\n" +
				"  var pi2 = 2.0*Math.PI;\n" +
				"  theta -= {3};\n" +
				"  theta %= pi2;\n" +
				"  if(theta < 0) theta += pi2;\n" +
				"{4}" + // Degrees conversion
				"  rad /= {5};\n" +
				"  rad = {6};\n" +
				"  dp.x = theta;\n" +
				"  dp.y = rad;\n" +
				"  return dp;\n" +
				"";
			AdjustFunctionCodeForCallback(ref commentTemplate);

			string type = string.Empty;
			string theta = string.Empty;
			string rad = string.Empty;

			double start = 0;
			double scale = 0;

			// The center comes from the X axis rectangle, using integer halves of its width and
			// height.
			rc = axisX.GetAxisRect();
			rc.X += rc.Width / 2;
			rc.Y += rc.Height / 2;

			// With a normal X axis the sine is divided by −rad, flipping screen Y (which grows
			// downward) into a mathematical angle that grows counterclockwise; a reversed axis
			// keeps the screen direction.
			if (!axisX.Reversed)
			{
				type = "-";
			}

			Circular polarCircular = (Circular)group.Polar;
			start = polarCircular.GetStartRadians();
			if (polarCircular.Degrees)
			{
				theta = "  theta *= 360.0/pi2;\n";
			}

			// Pixels per Y data unit, assuming the axis radius is half the rectangle width. For
			// example, a width of 200 and a Y range of 0..50 give 2, so a click 60 px from the
			// center becomes 30 and then Min+30 = 30, or Max−30 on a reversed axis.
			scale = rc.Width / (2.0 * (axisY.Max - axisY.Min));
			if (axisY.Reversed)
			{
				rad = axisY.Max.ToString(System.Globalization.CultureInfo.InvariantCulture) + "-rad";
			}
			else
			{
				rad = axisY.Min.ToString(System.Globalization.CultureInfo.InvariantCulture) + "+rad";
			}


			// The invariant culture keeps decimal points as "." in the generated JavaScript
			// whatever the server culture is.
			def = String.Format(
				System.Globalization.CultureInfo.InvariantCulture,
					commentTemplate,
					rc.X,
					rc.Y,
					type,
					start,
					theta,
					scale,
					rad
					);

			// Restores the braces the template stood in for; this must happen after formatting,
			// not before.
			def = def.Replace('#', '{');
			def = def.Replace('$', '}');
			AddScript(group.Name + "_CoordToDataCoord(x,y)", def);
		}

		/// <summary>
		/// Writes a coordinate function for group 0 against AxisY and for group 1 against AxisY2. A
		/// group with no series gets no function, and each group chooses the radar or the polar
		/// form from its own type.
		/// </summary>
		void generateScriptCode()
		{
			C1.Win.DorviRo.DorviRo chart = (C1.Win.DorviRo.DorviRo)Chart.WinChart;
			ChartGroup cg = chart.ChartGroups.Group0;
			C1.Win.DorviRo.Area area = null;
			Axis axisX = null;
			Axis axisY = null;
			if (cg.ChartData.SeriesList.Count > 0)
			{
				area = chart.ChartArea;
				axisX = area.AxisX;
				axisY = area.AxisY;

				if (cg.ChartType == Chart2DTypeEnum.Radar)
				{
					generateRadarCoordToDataCoordScriptCode(axisX, axisY, cg);
				}
				else
				{
					generatePolarCoordToDataCoordScriptCode(axisX, axisY, cg);
				}
			}

			// Group 1 reuses the area and X axis fetched for group 0 when that group had data;
			// otherwise it fetches them here.
			cg = chart.ChartGroups.Group1;
			if (cg.ChartData.SeriesList.Count > 0)
			{
				if (area == null)
				{
					area = chart.ChartArea;
				}
				if (axisX == null)
				{
					axisX = area.AxisX;
				}
				axisY = area.AxisY2;
				if (cg.ChartType == Chart2DTypeEnum.Radar)
				{
					generateRadarCoordToDataCoordScriptCode(axisX, axisY, cg);
				}
				else
				{
					generatePolarCoordToDataCoordScriptCode(axisX, axisY, cg);
				}
			}
		}

		/// <summary>
		/// Like the polar form, but the angle is snapped to the nearest radar spoke, and the
		/// function returns that spoke's X data value, taken from a table built here on the server,
		/// instead of the raw angle.
		/// </summary>
		void generateRadarCoordToDataCoordScriptCode(Axis axisX, Axis axisY, ChartGroup group)
		{
			WinRectangle rc = WinRectangle.Empty;
			string def = string.Empty;
			string commentTemplate =
				"  // Converts coordinates relative to the image to data coordinates\n" +
				"  // of the group name specified in the function name\n" +
				"  var dp=new Object();\n" +
				"  var cosx = x - {0};\n" +
				"  var sinx = y - {1};\n" +
				"  var rad = Math.sqrt(cosx*cosx+sinx*sinx);\n" +
				"  if(rad != 0) #\n" +
				"    cosx /= {2}rad;\n" +
				"    sinx /= -rad;\n" +
				"  $ else #\n" +
				"    cosx = 0;\n" +
				"    sinx = 0;\n" +
				"  $\n" +
				"  var pi2 = 2.0*Math.PI;\n" +
				"  var theta = Math.atan2(sinx,cosx);\n" +
				"  theta -= {3};\n" +
				"  theta %= pi2;\n" +
				"  if(theta < 0) theta += pi2;\n" +
				"  var xv = new Array({4});\n" +
				"  var xval = pi2/xv.length;\n" +
				"  x = Math.floor(theta/xval);\n" +
				"  if(x < xv.length-1) #\n" +
				"    if(Math.abs(theta-x*xval) > Math.abs((x+1)*xval-theta)) x++;\n" +
				"  $ else #\n" +
				"    if(Math.abs(theta-x*xval) > Math.abs(pi2-theta)) x=0;\n" +
				"  $\n" +
				"  rad /= {5};\n" +
				"  rad = {6};\n" +
				"  dp.x = xv[x];\n" +
				"  dp.y = rad;\n" +
				"  return dp;\n" +
				"";
			AdjustFunctionCodeForCallback(ref commentTemplate);

			string type = string.Empty;
			string xValues = string.Empty;
			string rad = string.Empty;

			double start = 0;
			double scale = 0;

			rc = axisX.GetAxisRect();
			rc.X += rc.Width / 2;
			rc.Y += rc.Height / 2;

			// Unlike the polar form, the negation is applied to the cosine only when the X axis is
			// reversed; the sine is always divided by −rad.
			if (axisX.Reversed)
			{
				type = "-";
			}

			Circular radar = (Circular)group.Radar;
			// A quarter turn is added so that angle 0 of the radar starts at the top rather than
			// on the right.
			start = radar.GetStartRadians() + Math.PI / 2;
			// The number of spokes is one full turn divided by the major unit, in degrees or
			// radians to match the axis. For example, 360 / 45 gives 8 spokes.
			int count = (int)Math.Round((radar.Degrees ? 360.0 : Math.PI * 2) / axisX.UnitMajor);

			double x = 0, y = 0;
			// Each spoke is sampled at this distance from the center and turned back into data
			// space to learn its X value.
			double rho = (axisY.Max + axisY.Min) / 2;

			// axis labels are at the middle of the axis, need to position coordinates
			// to be relative to the center of the radar plot.
			double angle_increment = axisX.UnitMajor;
			double factor = 1;
			if (radar.Degrees)
				factor = Math.PI / 180.0;
			double direction = 1;
			if (axisX.Reversed)
				direction = -1;

			// Walks the spokes in order from the start angle, stepping by the major unit converted
			// to radians; direction mirrors the horizontal component when the X axis is reversed.
			double curValue = radar.Start * factor + Math.PI / 2;
			for (int i = 0; i < count; i++)
			{
				double theta = curValue + i * angle_increment * factor;
				x = rc.X + direction * rho * Math.Cos(theta);
				y = rc.Y - rho * Math.Sin(theta);
				// x and y are both the pixel input, truncated to int, and the data output; only
				// the resulting X data value is kept for the table.
				group.CoordToDataCoord((int)x, (int)y, ref x, ref y);

				if (i != 0)
					xValues += ",";
				xValues += x.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}

			// Same radius scaling as the polar form: pixels per Y unit from half the axis
			// rectangle width.
			scale = rc.Width / (2.0 * (axisY.Max - axisY.Min));
			if (axisY.Reversed)
			{
				rad = axisY.Max.ToString(System.Globalization.CultureInfo.InvariantCulture) + "-rad";
			}
			else
			{
				rad = axisY.Min.ToString(System.Globalization.CultureInfo.InvariantCulture) + "+rad";
			}


			def = String.Format(
				System.Globalization.CultureInfo.InvariantCulture,
					commentTemplate,
					rc.X,
					rc.Y,
					type,
					start,
					xValues,
					scale,
					rad
					);

			def = def.Replace('#', '{');
			def = def.Replace('$', '}');
			AddScript(group.Name + "_CoordToDataCoord(x,y)", def);
		}

		/// <summary>
		/// Writes a linear pixel-to-data function for each group that has series and is not a Pie,
		/// where data = pixel·Scale + Offset on each axis. Group 0 uses AxisY and group 1 uses
		/// AxisY2.
		/// </summary>
		void generateLinearCoordToDataCoordScriptCode()
		{
			C1.Win.DorviRo.DorviRo chart = (C1.Win.DorviRo.DorviRo)Chart.WinChart;
			ChartGroup cg = chart.ChartGroups.Group0;
			C1.Win.DorviRo.Area area = null;
			Axis axisX = null;
			Axis axisY = null;
			CoordTransform transform = CoordTransform.Zero();
			string def = string.Empty;
			string commentTemplate =
				"  // Converts coordinates relative to the image to data coordinates\n" +
				"  // of the group name specified in the function name\n" +
				"  var dp=new Object();\n" +
				"  dp.x=x*{0}+{1};\n" +
				"  dp.y=y*{2}+{3};\n" +
				"  return dp;\n";
			AdjustFunctionCodeForCallback(ref commentTemplate);

			// Pie groups have no axis mapping, so they get no function.
			if (cg.ChartData.SeriesList.Count > 0 && cg.ChartType != Chart2DTypeEnum.Pie)
			{
				area = chart.ChartArea;
				axisX = area.AxisX;
				axisY = area.AxisY;
				transform = getCoordToDataCoord(axisX, axisY, cg);
				def = String.Format(
					System.Globalization.CultureInfo.InvariantCulture,
					commentTemplate,
					transform.ScaleX,
					transform.OffsetX,
					transform.ScaleY,
					transform.OffsetY);
				AddScript(cg.Name + "_CoordToDataCoord(x,y)", def);
			}

			cg = chart.ChartGroups.Group1;
			if (cg.ChartData.SeriesList.Count > 0 && cg.ChartType != Chart2DTypeEnum.Pie)
			{
				if (area == null)
				{
					area = chart.ChartArea;
				}
				if (axisX == null)
				{
					axisX = area.AxisX;
				}
				axisY = area.AxisY2;
				transform = getCoordToDataCoord(axisX, axisY, cg);
				def = String.Format(
					System.Globalization.CultureInfo.InvariantCulture,
					commentTemplate,
					transform.ScaleX,
					transform.OffsetX,
					transform.ScaleY,
					transform.OffsetY);
				AddScript(cg.Name + "_CoordToDataCoord(x, y)", def);
			}
		}
		#endregion


		#region ------------------------------------------------------------------------------------------------------ WINRECTS

		// rectangle which has to be enclosing the PlotArea in coordinates relative to the image
		WinRectangle getPlotAreaWinRectangle()
		{
			// Rebuilds every coordinate script each time it is called, because HtmlArea is reset
			// to null before the generators append to it. Returns an empty rectangle when there is
			// no chart or the plot area is hidden.
			C1.Win.DorviRo.DorviRo chart = (C1.Win.DorviRo.DorviRo)Chart.WinChart;
			if (chart != null)
			{
				PlotArea pa = chart.ChartArea.PlotArea;

				// Runs before the visibility check, so the empty #TEXT value is passed even when
				// an empty rectangle is returned.
				Keywords.a("#TEXT", "");

				if (pa != null && pa.Visible)
				{
					WinRectangle rt = new WinRectangle(pa.Location, pa.Size);

					base.HtmlArea = null;
					// Circular charts use the X axis rectangle as the map area and Mode2; other
					// charts use the plot area rectangle and Mode1.
					if (_isCircular)
					{
						base.Shape2 = ChartDisplayMode.Mode2;
						rt = chart.ChartArea.AxisX.GetAxisRect();
						generateScriptCode();
					}
					else
					{
						base.Shape2 = ChartDisplayMode.Mode1;
						generateLinearCoordToDataCoordScriptCode();
					}
					return rt;
				}
			}
			return WinRectangle.Empty;
		}

		// rectangle which has to be enclosing the axis in coordinates relative to the image
		WinRectangle getAxisWinRectangle()
		{
			// Chooses the rectangle by Label. In circular charts, the X axis maps to the plot
			// area, while AxisY and AxisY2 give an empty rectangle but still pass their titles as
			// #TEXT. An unknown label gives an empty rectangle.
			C1.Win.DorviRo.DorviRo chart = (C1.Win.DorviRo.DorviRo)Chart.WinChart;
			if (chart != null)
			{
				WinRectangle rt = WinRectangle.Empty;

				switch (Label)
				{
					case "AxisX":
						if (_isCircular)
						{
							base.Shape2 = ChartDisplayMode.Mode2;
							PlotArea pa = chart.ChartArea.PlotArea;
							rt = new WinRectangle(pa.Location, pa.Size);
						}
						else
						{
							base.Shape2 = ChartDisplayMode.Mode1;
							rt = chart.ChartArea.AxisX.GetAxisRect();
						}

						Keywords.a("#TEXT", chart.ChartArea.AxisX.Text);
						break;

					case "AxisY":
						if (!_isCircular)
						{
							rt = chart.ChartArea.AxisY.GetAxisRect();
						}
						Keywords.a("#TEXT", chart.ChartArea.AxisY.Text);
						break;

					case "AxisY2":
						if (!_isCircular)
						{
							rt = chart.ChartArea.AxisY2.GetAxisRect();
						}
						Keywords.a("#TEXT", chart.ChartArea.AxisY2.Text);
						break;
				}
				return rt;
			}
			return WinRectangle.Empty;
		}

		/// <summary>
		/// Dispatches by Label. The scroll bar cases return the fallbackRect that
		/// getScrollBarHtmlAreas stores before each getHtmlArea call.
		/// </summary>
		protected override WinRectangle ChartRect
		{
			get
			{
				switch (Label)
				{
					case "PlotArea":
						return getPlotAreaWinRectangle();

					case "AxisX":
					case "AxisY":
					case "AxisY2":
						return getAxisWinRectangle();

					case "AxisScrollBar.Buttons":
						return base.fallbackRect;

					case "AxisScrollBar.Track":
						return base.fallbackRect;

					default:
						return base.ChartRect;
				}
			}
		}

		#endregion

		/// <summary>
		/// A view counts as 3D only with non-zero depth and some rotation or elevation; depth alone
		/// is not enough.
		/// </summary>
		bool is3DMap(C1.Win.DorviRo.DorviRo cChart)
		{
			View3D view = cChart.ChartArea.PlotArea.View3D;
			return view.Depth != 0 && (view.Rotation != 0 || view.Elevation != 0);
		}

		/// <summary>
		/// Counts all data areas first, allocates one array, then fills it in the same group order.
		/// Groups that are invisible count zero and are skipped during the fill, so the two passes
		/// stay in step.
		/// </summary>
		protected override string[] getDataHtmlAreas()
		{
			string[] areas = null;
			string[] descendingZIndexed3DWallAreas = null;

			C1.Win.DorviRo.DorviRo chart = (C1.Win.DorviRo.DorviRo)Chart.WinChart;

			if (chart != null)
			{
				int rcount = 0;
				int write_i = 0;
				bool has3DWallAreas = false;

				for (int g = 0; g < chart.ChartGroups.Count; ++g)
				{
					// dataMapAreaCount also fills the erosions cache, which the area and
					// filled-radar writers refill for their own group before reading it.
					rcount += dataMapAreaCount(chart.ChartGroups[g]);
					if (NeedsSpecialWalls(chart.ChartGroups[g]))
					{
						has3DWallAreas = true;
					}
				}

				// When any visible Area group exists, the four wall strips take the first four
				// slots, ahead of all data areas.
				if (has3DWallAreas)
				{
					descendingZIndexed3DWallAreas = getWallHtmlAreas();
					rcount += descendingZIndexed3DWallAreas.Length;
				}

				areas = (string[])Array.CreateInstance(typeof(string), rcount);

				if (has3DWallAreas)
				{
					//highest z index first for browsers.
					for (int z = 0; z < descendingZIndexed3DWallAreas.Length; z++)
					{
						areas[z] = descendingZIndexed3DWallAreas[z];
						write_i++;
					}
				}

				// Each writer starts at write_i and returns the next free index. The Pie and Bar
				// cases call two writers in turn, and their combined output matches what
				// dataMapAreaCount counted for that group.
				for (int g = 0; g < chart.ChartGroups.Count; ++g)
				{
					ChartGroup group = chart.ChartGroups[g];
					if (group.Visible)
					{
						switch (group.ChartType)
						{
							case Chart2DTypeEnum.Radar:
								if (group.Radar.Filled)
								{
									write_i = getPolyDataHtmlAreas(areas, write_i, group);
								}
								else
								{
									write_i = getScatterDataHtmlAreas(areas, write_i, group);
								}
								break;

							case Chart2DTypeEnum.Pie:
								write_i = getPieDataHtmlAreas(areas, write_i, group);
								write_i = getPaneDataHtmlAreas(areas, write_i, group);
								break;

							case Chart2DTypeEnum.Area:
								write_i = getAreaDataHtmlAreas(areas, write_i, group);
								break;

							case Chart2DTypeEnum.Bar:
								write_i = getScatterDataHtmlAreas(areas, write_i, group);
								write_i = getPaneDataHtmlAreas(areas, write_i, group);
								break;

							case Chart2DTypeEnum.XYPlot:
								if (group.Use3D && is3DMap(chart))
								{
									write_i = getPaneDataHtmlAreas(areas, write_i, group);
								}
								else
								{
									write_i = getScatterDataHtmlAreas(areas, write_i, group);
								}
								break;

							default:
								write_i = getScatterDataHtmlAreas(areas, write_i, group);
								break;
						}
					}
				}
			}
			return areas;
		}

		#region ------------------------------------------------------------------------------------------------------ AREAS
		/// <summary>
		/// Returns null when there is no chart or the legend is hidden; otherwise it returns one
		/// entry per series not marked Exclude, across all groups and in group then series order.
		/// </summary>
		protected override string[] getLegendItemHtmlAreas()
		{
			string[] areas = null;
			C1.Win.DorviRo.DorviRo chart = (C1.Win.DorviRo.DorviRo)Chart.WinChart;
			if (chart != null && chart.Legend.Visible)
			{
				// calculate the number of the ItemAreas required
				int n = 0;
				// Output index, kept separate from the series index because excluded series take
				// no slot.
				int n_out = 0;
				int g = 0;
				int s = 0;
				ChartDataSeriesCollection seriesList = null;

				for (g = 0; g < chart.ChartGroups.Count; g++)
				{
					seriesList = chart.ChartGroups[g].ChartData.SeriesList;
					for (s = 0; s < seriesList.Count; s++)
					{
						if (seriesList[s].Display != SeriesDisplayEnum.Exclude)
						{
							n++;
						}
					}
				}

				areas = (string[])Array.CreateInstance(typeof(string), n);

				//Compute the ItemAreas
				for (g = 0; g < chart.ChartGroups.Count; g++)
				{
					seriesList = chart.ChartGroups[g].ChartData.SeriesList;
					for (s = 0; s < seriesList.Count; s++)
					{
						if (seriesList[s].Display != SeriesDisplayEnum.Exclude)
						{
							areas[n_out] = string.Empty;
							Keywords.a("#TEXT", seriesList[s].Label);
							Keywords.a("#ISERIES", s);

							base.fallbackRect = chart.Legend.RectFromSeries(g, s);
							string area = getHtmlArea();

							if (!DrawingHelper.IsEmptyString(area))
							{
								areas[n_out] = area;
							}
							// Advances even when the area is empty, so each non-excluded series
							// keeps its own position.
							n_out++;
						}
					}
				}
			}

			return areas;
		}

		/// <summary>
		/// Returns true if series is shown in the chart
		/// </summary>
		/// <param name="series"></param>
		/// <returns></returns>
		bool isValidHeatMapSeries(ChartDataSeries series)
		{
			return (series.Display == SeriesDisplayEnum.Show || series.Display == SeriesDisplayEnum.ExcludeHoles);
		}

		/// <summary>
		/// Returns how many slots the group's writers will fill; this must stay in step with
		/// getDataHtmlAreas. For Bar, Pie and Area groups, the 3D polygon count from the plot cache
		/// is added when it can be reached by reflection. Area and filled Radar series then add
		/// their range counts, and other charts add one slot per point.
		/// </summary>
		private int dataMapAreaCount(ChartGroup group)
		{
			// Return zero if not visible
			if (!group.Visible)
				return 0;

			ChartDataSeriesCollection seriesList = group.ChartData.SeriesList;
			int htmlAreaCount = 0;

			if (group.ChartType == Chart2DTypeEnum.Bar ||
				group.ChartType == Chart2DTypeEnum.Pie ||
				group.ChartType == Chart2DTypeEnum.Area)
			{
				// Reads a non-public property by reflection; if the property or the method is
				// missing, nothing is added for 3D polygons.
				PropertyInfo pi = group.GetType().GetProperty("_plotCache",
									BindingFlags.NonPublic | BindingFlags.Instance);
				if (pi != null)
				{
					object obj = pi.GetValue(group, null);
					if (obj != null)
					{
						MethodInfo mi = obj.GetType().GetMethod("get3DPolyCount");
						if (mi != null)
						{
							htmlAreaCount += (int)mi.Invoke(obj, null);
						}
					}
				}
			}

			if (group.ChartType == Chart2DTypeEnum.Area)
			{
				for (int j = 0; j < seriesList.Count; j++)
				{
					if (isValidHeatMapSeries(seriesList[j]))
					{
						htmlAreaCount += getAreaMapAreaCount(group, j);
					}
				}
			}
			else if (group.ChartType == Chart2DTypeEnum.Radar)
			{
				for (int j = 0; j < seriesList.Count; j++)
				{
					if (isValidHeatMapSeries(seriesList[j]))
					{
						if (group.Radar.Filled)
						{
							htmlAreaCount += getAreaMapAreaCount(group, j);
						}
						else
						{
							htmlAreaCount += seriesList[j].Length;
						}
					}
				}
			}
			else
			{
				for (int j = 0; j < seriesList.Count; j++)
				{
					if (isValidHeatMapSeries(seriesList[j]))
					{
						htmlAreaCount += seriesList[j].Length;
					}
				}
			}

			return htmlAreaCount;
		}

		/// <summary>
		/// Only a visible Area group makes the wall strips get generated.
		/// </summary>
		private bool NeedsSpecialWalls(ChartGroup group)
		{
			return group.ChartType == Chart2DTypeEnum.Area &&
				group.Visible;
		}

		/// <summary>
		/// Produces four rectangles between the chart area edges and the plot area: above, left,
		/// right and below, in that order. It borrows the collection's "ChartArea" map area, or a
		/// new MapArea when none exists.
		/// </summary>
		private string[] getWallHtmlAreas()
		{
			MapAreaCollection base_areas = (MapAreaCollection)Chart.el;
			C1.Win.DorviRo.DorviRo chart = (C1.Win.DorviRo.DorviRo)Chart.WinChart;
			PlotArea pltanrea = chart.ChartArea.PlotArea;
			MapArea parentArea = (MapArea)base_areas.getByString("ChartArea");
			if (parentArea == null)
				parentArea = new MapArea();
			// With customFlag set, parentArea uses customCoords; the flag is cleared again at the
			// end so the borrowed area is left as it was found.
			parentArea.customFlag = true;

			string[] rt_areas = new string[4];
			int[] t = new int[4];
			// The same array is assigned once and then overwritten before each getHtmlArea call,
			// so each call reads the current four values.
			parentArea.customCoords = t;

			t[0] = chart.ChartArea.Location.X;
			t[1] = chart.ChartArea.Location.Y;
			t[2] = chart.ChartArea.Size.Width;
			t[3] = pltanrea.Location.Y;
			rt_areas[0] = parentArea.getHtmlArea();

			t[0] = chart.ChartArea.Location.X;
			t[1] = chart.ChartArea.Location.Y;
			t[2] = pltanrea.Location.X;
			t[3] = chart.ChartArea.Size.Height;
			rt_areas[1] = parentArea.getHtmlArea();

			t[0] = pltanrea.Location.X + pltanrea.Size.Width;
			t[1] = chart.ChartArea.Location.Y;
			t[2] = chart.ChartArea.Location.X + chart.ChartArea.Size.Width;
			t[3] = chart.ChartArea.Location.Y + chart.ChartArea.Size.Height;
			rt_areas[2] = parentArea.getHtmlArea();

			t[0] = chart.ChartArea.Location.X;
			t[1] = pltanrea.Location.Y + pltanrea.Size.Height;
			t[2] = chart.ChartArea.Location.X + chart.ChartArea.Size.Width;
			t[3] = chart.ChartArea.Location.Y + chart.ChartArea.Size.Height;
			rt_areas[3] = parentArea.getHtmlArea();

			parentArea.customFlag = false;
			return rt_areas;
		}


		/// <summary>
		/// Passes the point index and the X, Y, Y1, Y2 and Y3 values to Keywords.a. For Pie and Bar
		/// it also passes %YVAL, the point's share of the total at that position. For example, Y =
		/// 25 with a sum of 100 gives 0.25.
		/// </summary>
		private void FillLegendItemKeywords(ChartDataSeries series, int pointIndex)
		{
			Keywords.a("#IPOINT", pointIndex);
			Keywords.a("#XVAL", series.X[pointIndex]);
			Keywords.a("#YVAL", series.Y[pointIndex]);

			Chart2DTypeEnum type = series.Group.ChartType;
			if ((type == Chart2DTypeEnum.Pie) ||
				(type == Chart2DTypeEnum.Bar))
			{
				Double sum = 0;
				ChartGroup cache = series.Group;
				PropertyInfo pi = cache.GetType().GetProperty("_plotCache",
									BindingFlags.NonPublic | BindingFlags.Instance);
				if (pi != null)
				{
					object obj = pi.GetValue(cache, null);
					if (obj != null)
					{
						MethodInfo mi = obj.GetType().GetMethod("getSumAtPointValue", new Type[] { typeof(double) });
						if (mi != null)
						{
							// Pie totals are looked up by point index, and Bar totals by the
							// point's X value.
							object arg = (type == Chart2DTypeEnum.Pie ? (object)pointIndex : series.X[pointIndex]);
							if (arg != null)
							{
								double point = Convert.ToDouble(arg);
								if (!Double.IsNaN(point))
								{
									object ob = mi.Invoke(obj, new object[] { point });
									if (ob != null && ob is double)
									{
										sum = (double)ob;
									}
								}
							}
						}
					}
				}
				// A zero sum, including when the plot cache lookup fails, skips %YVAL and avoids
				// dividing by zero.
				if (sum != 0)
				{
					object obj = series.Y[pointIndex];
					if (obj != null)
					{
						double point = Convert.ToDouble(obj);
						if (!Double.IsNaN(point))
							Keywords.a("%YVAL", point / sum);
					}
				}
			}

			Keywords.a("#Y1VAL", series.Y1[pointIndex]);
			Keywords.a("#Y2VAL", series.Y2[pointIndex]);
			Keywords.a("#Y3VAL", series.Y3[pointIndex]);
		}

		/// <summary>
		/// Called before writers whose polygons cover a whole series rather than one point; it
		/// passes empty strings for the per-point keys that FillLegendItemKeywords supplies.
		/// </summary>
		void clearLegendItemKeywords()
		{
			Keywords.a("#IPOINT", string.Empty);
			Keywords.a("#XVAL", string.Empty);
			Keywords.a("#YVAL", string.Empty);
			Keywords.a("#Y1VAL", string.Empty);
			Keywords.a("#Y2VAL", string.Empty);
			Keywords.a("#Y3VAL", string.Empty);
		}

		/// <summary>
		/// Writes one rectangle area per point, walking series from last to first. Series that fail
		/// isValidHeatMapSeries take no slots, which matches the per-point count in
		/// dataMapAreaCount.
		/// </summary>
		int getScatterDataHtmlAreas(string[] areas, int outPosition, ChartGroup group)
		{
			ChartDataSeriesCollection seriesList = group.ChartData.SeriesList;

			for (int i = seriesList.Count - 1; i >= 0; i--)
			{
				if (isValidHeatMapSeries(seriesList[i]))
				{
					Keywords.a("#TEXT", seriesList[i].Label);
					Keywords.a("#ISERIES", i);

					for (int j = 0; j < seriesList[i].Length; j++)
					{
						areas[outPosition] = string.Empty;
						WinRectangle rc = group.DataIndexToRect(i, j);

						if (!rc.IsEmpty)
						{
							base.fallbackRect = rc;
							base.Shape2 = ChartDisplayMode.Mode1;
							FillLegendItemKeywords(seriesList[i], j);
							string area = getHtmlArea();

							if (!DrawingHelper.IsEmptyString(area))
							{
								areas[outPosition] = area;
							}
						}
						// Every point uses one slot even when its rectangle is empty, so the index
						// stays aligned with the count.
						outPosition++;
					}
				}
			}

			return outPosition;
		}

		/// <summary>
		/// A series index of −1 tells getBarDataHtmlAreas to write polygons for every series.
		/// </summary>
		int getPaneDataHtmlAreas(string[] areas, int outPosition, ChartGroup group)
		{
			return getBarDataHtmlAreas(areas, outPosition, group, -1);
		}

		/// <summary>
		/// Writes one polygon area for each 3D polygon in the plot cache; a 2D group adds nothing.
		/// Each polygon carries its (series, point) data index, and when seriesIndex is not −1,
		/// polygons of other series are skipped without using a slot.
		/// </summary>
		int getBarDataHtmlAreas(string[] areas, int outPosition, ChartGroup group, int seriesIndex)
		{
			if (!group.Use3D)
				return outPosition;

			ChartDataSeriesCollection seriesList = group.ChartData.SeriesList;

			PropertyInfo pi = group.GetType().GetProperty("_plotCache",
				BindingFlags.NonPublic | BindingFlags.Instance);
			if (pi == null)
				return outPosition;

			object obj = pi.GetValue(group, null);
			if (obj == null)
				return outPosition;

			MethodInfo mi1 = obj.GetType().GetMethod("get3DPolyCount");
			MethodInfo mi2 = obj.GetType().GetMethod("get3DPolyDataIndex");
			MethodInfo mi3 = obj.GetType().GetMethod("get3DPoly");
			if (mi1 == null || mi2 == null || mi3 == null)
				return outPosition;

			int polyCount = (int)mi1.Invoke(obj, null);
			for (int p = 0; p < polyCount; p++)
			{
				WinPoint dataIndex = (WinPoint)mi2.Invoke(obj, new object[] { p });
				PointF[] poly = (PointF[])mi3.Invoke(obj, new object[] { p });
				if (poly != null)
				{
					int i = dataIndex.X;
					int j = dataIndex.Y;

					// execute only if seriesIndex is -1, or  i == seriesIndex
					if (seriesIndex == -1 || i == seriesIndex)
					{
						Keywords.a("#TEXT", seriesList[i].Label);
						Keywords.a("#ISERIES", i);
						// A point index of −1 marks a polygon that belongs to the series but to no
						// single point, so no point values are passed.
						if (j != -1)
						{
							FillLegendItemKeywords(seriesList[i], j);
						}

						base.Shape2 = ChartDisplayMode.Mode3;
						// Polygon vertices are flattened into x,y pairs, so n vertices become 2n
						// ints.
						int[] intPts = (int[])Array.CreateInstance(typeof(int), poly.Length * 2);
						for (int m = 0; m < poly.Length; m++)
						{
							intPts[2 * m] = DrawingHelper.FloatToInt(poly[m].X);
							intPts[2 * m + 1] = DrawingHelper.FloatToInt(poly[m].Y);
						}
						base.customCoords = intPts;

						string area = getHtmlArea();
						if (!DrawingHelper.IsEmptyString(area))
						{
							areas[outPosition] = area;
						}
						outPosition++;
					}
				}
			}

			return outPosition;
		}

		/// <summary>
		/// Builds each pie slice as a polygon from its bounding rectangle and its data coordinate.
		/// The distance between the two gives the radius used for the arc points, and each point
		/// takes one slot even when its rectangle is empty.
		/// </summary>
		int getPieDataHtmlAreas(string[] areas, int outPosition, ChartGroup group)
		{
			ChartDataSeriesCollection seriesList = group.ChartData.SeriesList;
			View3D view = ((C1.Win.DorviRo.DorviRo)Chart.WinChart).ChartArea.PlotArea.View3D;

			for (int i = seriesList.Count - 1; i >= 0; i--)
			{
				if (isValidHeatMapSeries(seriesList[i]))
				{
					Keywords.a("#TEXT", seriesList[i].Label);
					Keywords.a("#ISERIES", i);

					for (int j = 0; j < seriesList[i].Length; j++)
					{
						areas[outPosition] = string.Empty;
						WinRectangle rc = group.DataIndexToRect(i, j);
						int x = -1;
						int y = -1;

						if (!rc.IsEmpty && group.DataIndexToCoord(i, j, ref x, ref y))
						{
							FillLegendItemKeywords(seriesList[i], j);

							int depth = DrawingHelper.DoubleToInt(Math.Sqrt((rc.X - x) * (rc.X - x) + (rc.Y - y) * (rc.Y - y)));
							int back = depth;

							// In 3D, elevation flattens the pie vertically, so the vertical offset
							// is stretched by 1/|sin(elevation)| to recover the true radius. For
							// example, at 30° elev = 2; with deltaX = 30 and deltaY = 20, num =
							// √(900+4·400) = 50, giving depth 50 and back 25.
							if (view.Depth != 0 && group.Use3D)
							{
								double elev = Math.Abs(1 / Math.Sin(view.Elevation * DrawingHelper.DegreesToRadians));
								double deltaX = rc.X - x;
								double deltaY = rc.Y - y;
								double num = Math.Sqrt(deltaX * deltaX + elev * elev * deltaY * deltaY);
								back = DrawingHelper.DoubleToInt(num / elev);
								depth = DrawingHelper.DoubleToInt(num);
							}

							// Stacked support
							int front = -1;
							// Stacked pies also measure the radius of the next point in the
							// series; the last point, or a failed lookup, keeps front at −1.
							if (group.Stacked && j < seriesList[i].Length - 1)
							{
								WinRectangle rc2 = group.DataIndexToRect(i, j + 1);
								int x1 = -1;
								int y1 = -1;
								if (!rc2.IsEmpty && group.DataIndexToCoord(i, j + 1, ref x1, ref y1))
								{
									int inc_x1 = rc2.X - x1;
									int inc_y1 = rc2.Y - y1;
									front = DrawingHelper.DoubleToInt(Math.Sqrt(inc_x1 * inc_x1 + inc_y1 * inc_y1));
								}
							}

							WinPoint[] pts = DrawingHelper.GetArcPointsByAngle(rc.Location, rc.Width, rc.Height, depth, back, front);

							int[] intPts = (int[])Array.CreateInstance(typeof(int), pts.Length * 2);
							for (int m = 0; m < pts.Length; m++)
							{
								intPts[2 * m] = pts[m].X;
								intPts[2 * m + 1] = pts[m].Y;
							}
							base.Shape2 = ChartDisplayMode.Mode3;
							base.customCoords = intPts;

							string area = getHtmlArea();
							if (!DrawingHelper.IsEmptyString(area))
							{
								areas[outPosition] = area;
							}
						}
						outPosition++;
					}
				}
			}
			return outPosition;
		}
		#endregion

		#region ------------------------------------------------------------------------- AREA CHART

		/// <summary>
		/// Fills erosions[i] with the series' ranges from the plot cache as DataPoint arrays and
		/// returns its slot count. Radar counts one per range. Other charts count Length−1 segments
		/// per range of three or more points, so ranges of 5 and 2 points give 4.
		/// </summary>
		int getAreaMapAreaCount(ChartGroup group, int i)
		{
			// A cache that is too short is replaced and loses all earlier ranges, so callers
			// refill a series before reading it.
			if (erosions == null || erosions.Length < group.ChartData.SeriesList.Count)
			{
				erosions = new ArrayList[group.ChartData.SeriesList.Count];
			}

			PropertyInfo pi = group.GetType().GetProperty("_plotCache",
				BindingFlags.NonPublic | BindingFlags.Instance);
			if (pi == null)
				return 0;

			object obj = pi.GetValue(group, null);
			if (obj == null)
				return 0;

			MethodInfo mi1 = obj.GetType().GetMethod("getAreaArrayCount");
			MethodInfo mi2 = obj.GetType().GetMethod("getAreaX");
			MethodInfo mi3 = obj.GetType().GetMethod("getAreaY");
			if (mi1 == null || mi2 == null || mi3 == null)
				return 0;

			// The series entry is replaced only after the reflection checks pass; an early return
			// of 0 leaves the previous entry in place.
			int arrayCount = (int)mi1.Invoke(obj, new object[] { i });
			erosions[i] = new ArrayList();

			int wallt = 0;
			for (int q = 0; q < arrayCount; q++)
			{
				double[] xValues = (double[])mi2.Invoke(obj, new object[] { i, q });
				double[] yValues = (double[])mi3.Invoke(obj, new object[] { i, q });
				if (xValues != null && yValues != null)
				{
					DataPoint[] c = new DataPoint[xValues.Length];
					for (int j = 0; j < c.Length; j++)
					{
						c[j] = new DataPoint(xValues[j], yValues[j]);
					}
					erosions[i].Add(c);
					if (c.Length >= 3)
						wallt += c.Length - 1;
				}
			}
			if (group.ChartType == Chart2DTypeEnum.Radar)
				return erosions[i].Count;
			return wallt;
		}

		/// <summary>
		/// Clamps v into the axis range [Min, Max].
		/// </summary>
		private double toBounds(double v, Axis axis)
		{
			if (v < axis.Min)
				return axis.Min;
			if (v > axis.Max)
				return axis.Max;
			return v;
		}

		/// <summary>
		/// Writes, for each valid series, its 3D polygons first and then one polygon per segment of
		/// each range that has three or more points, clipped to the axes. The Y axis follows
		/// DrawingOrder: 0 uses AxisY, anything else uses AxisY2.
		/// </summary>
		int getAreaDataHtmlAreas(string[] areas, int outPosition, ChartGroup group)
		{
			C1.Win.DorviRo.DorviRo chart = (C1.Win.DorviRo.DorviRo)Chart.WinChart;
			ChartDataSeriesCollection seriesList = group.ChartData.SeriesList;

			clearLegendItemKeywords();

			Axis xah = chart.ChartArea.AxisX;

			Axis yah;
			if (group.DrawingOrder == 0)
				yah = chart.ChartArea.AxisY;
			else
				yah = chart.ChartArea.AxisY2;
			for (int i = 0; i < seriesList.Count; i++)
			{
				// Unstacked series are written last to first; stacked series keep their natural
				// order.
				int ind = i;
				if (!group.Stacked)
				{
					ind = seriesList.Count - 1 - i;
				}
				if (isValidHeatMapSeries(seriesList[ind]))
				{
					int eatX = 0, eatY = 0;
					bool eatBool = false;
					// For 3D views, the first segment that is drawn takes an offset from its
					// range's final point, and the offset stays in effect for all later segments
					// of this series.
					bool spikeRequest = this.is3DMap(chart) && group.Use3D;

					outPosition = getBarDataHtmlAreas(areas, outPosition, group, ind);

					Keywords.a("#TEXT", seriesList[ind].Label);
					Keywords.a("#ISERIES", ind);

					// Called again here because the cache may hold another group's ranges from the
					// counting pass.
					getAreaMapAreaCount(group, ind);
					if (erosions != null && erosions[ind] != null)
					{
						foreach (DataPoint[] range in erosions[ind])
						{
							int length = range.Length;
							if (length >= 3)
							{
								// Six x,y pairs: the start, the clipped entry point, the clipped
								// exit point, the end, then the baseline under the end and under
								// the start. One array is reused and overwritten for each segment.
								int[] points = new int[12];

								for (int j = 0; j < length - 1; j++)
								{
									// Every segment takes a slot, even one that is skipped as a
									// hole, lies outside the X range or throws, so the count from
									// getAreaMapAreaCount holds.
									areas[outPosition] = string.Empty;
									try
									{
										double x1 = range[j].X;
										double y1 = range[j].Y;
										double x2 = range[j + 1].X;
										double y2 = range[j + 1].Y;

										if (!seriesList[ind].IsHole(x1) && !seriesList[ind].IsHole(y1) &&
											!seriesList[ind].IsHole(x2) && !seriesList[ind].IsHole(y2) &&
											x1 != x2)
										{
											if (!(x1 < xah.Min && x2 < xah.Min) && !(x1 > xah.Max && x2 > xah.Max))
											{
												// clips the segment so that it is not drawn beyond the x axis limits.
												double dd;
												// Clips the ends to the X range by linear
												// interpolation. For example, (−10,0)→(10,20) with
												// Min 0 gives x1 = 0 and y1 = 20·10/20 = 10.
												double d = toBounds(x1, xah);
												if (d != x1)
												{
													if (x1 == x2)
														y1 = y2;
													else
														y1 = (y2 - y1) * (d - x1) / (x2 - x1) + y1;
													x1 = d;
												}

												d = toBounds(x2, xah);
												if (d != x2)
												{
													if (x1 == x2)
														y2 = y1;
													else
														y2 = (y2 - y1) * (d - x1) / (x2 - x1) + y1;
													x2 = d;
												}

												// The baseline is Y = 0, clamped into the Y axis
												// range.
												double zeroY = toBounds(0, yah);
												// A segment rising through Min, or falling through
												// Max, gets an extra vertex where it crosses, and
												// its start is clamped to that bound; otherwise pair
												// 1 repeats pair 0.
												if (y1 < yah.Min && y2 > yah.Min)
												{
													dd = x1 + (x2 - x1) * (yah.Min - y1) / (y2 - y1);
													group.DataCoordToCoord(dd, yah.Min, ref points[2], ref points[3]);
													y1 = yah.Min;
													group.DataCoordToCoord(x1, y1, ref points[0], ref points[1]);
												}
												else if (y1 > yah.Max && y2 < yah.Max)
												{
													dd = x1 + (x2 - x1) * (yah.Max - y1) / (y2 - y1);
													group.DataCoordToCoord(dd, yah.Max, ref points[2], ref points[3]);
													y1 = yah.Max;
													group.DataCoordToCoord(x1, y1, ref points[0], ref points[1]);
												}
												else
												{
													group.DataCoordToCoord(x1, y1, ref points[0], ref points[1]);
													points[2] = points[0];
													points[3] = points[1];
												}

												// The same for the end: when the segment crosses Max
												// upward or Min downward, pair 2 is the crossing and
												// the end is clamped; otherwise pair 2 repeats pair
												// 3.
												if (y1 < yah.Max && y2 > yah.Max)
												{
													dd = x1 + (x2 - x1) * (yah.Max - y1) / (y2 - y1);
													group.DataCoordToCoord(dd, yah.Max, ref points[4], ref points[5]);
													y2 = yah.Max;
													group.DataCoordToCoord(x2, y2, ref points[6], ref points[7]);
												}
												else if (y1 > yah.Min && y2 < yah.Min)
												{
													dd = x1 + (x2 - x1) * (yah.Min - y1) / (y2 - y1);
													group.DataCoordToCoord(dd, yah.Min, ref points[4], ref points[5]);
													y2 = yah.Min;
													group.DataCoordToCoord(x2, y2, ref points[6], ref points[7]);
												}
												else
												{
													group.DataCoordToCoord(x2, y2, ref points[6], ref points[7]);
													points[4] = points[6];
													points[5] = points[7];
												}
												group.DataCoordToCoord(x2, zeroY, ref points[8], ref points[9]);
												group.DataCoordToCoord(x1, zeroY, ref points[10], ref points[11]);

												if (spikeRequest)
												{
													eatX = (int)Math.Round(range[length - 1].X);
													eatY = (int)Math.Round(range[length - 1].Y);
													eatBool = true;
													spikeRequest = false;
												}

												base.Shape2 = ChartDisplayMode.Mode3;

												// The offset is added to all six pairs, baseline
												// included.
												if (eatBool)
												{
													for (int u = 0; u < 6; u++)
													{
														points[u * 2] += eatX;
														points[u * 2 + 1] += eatY;
													}
												}

												base.customCoords = points;
												string area = getHtmlArea();
												if (!DrawingHelper.IsEmptyString(area))
												{
													areas[outPosition] = area;
												}
											}
										}
									}
									catch
									{
									}
									outPosition++;
								}
							}
						}
					}
				}
			}

			return outPosition;
		}

		#endregion

		#region ------------------------------------------------------------------------- POLYGON FILLER
		/// <summary>
		/// Writes one polygon per cached range of each valid series, for filled radar charts. The
		/// range points are truncated to ints and used as vertices, and each range takes one slot,
		/// matching the radar count in getAreaMapAreaCount.
		/// </summary>
		private int getPolyDataHtmlAreas(string[] areas, int out_pos, ChartGroup group)
		{
			ChartDataSeriesCollection seriesList = group.ChartData.SeriesList;

			clearLegendItemKeywords();

			for (int i = 0; i < seriesList.Count; i++)
			{
				if (isValidHeatMapSeries(seriesList[i]))
				{
					Keywords.a("#TEXT", seriesList[i].Label);
					Keywords.a("#ISERIES", i);

					getAreaMapAreaCount(group, i);
					if (erosions != null && erosions[i] != null)
					{
						foreach (DataPoint[] range in erosions[i])
						{
							areas[out_pos] = string.Empty;
							try
							{
								int innerPoints = range.Length;
								int[] translate = new int[innerPoints * 2];

								for (int ii = 0; ii < innerPoints; ii++)
								{
									translate[2 * ii + 0] = (int)range[ii].X;
									translate[2 * ii + 1] = (int)range[ii].Y;
								}

								base.Shape2 = ChartDisplayMode.Mode3;
								base.customCoords = translate;

								string area = getHtmlArea();
								if (!DrawingHelper.IsEmptyString(area))
								{
									areas[out_pos] = area;
								}
							}
							catch
							{
							}
							// A range that throws while being converted still uses its slot.
							out_pos++;
						}
					}
				}
			}
			return out_pos;
		}
		#endregion

		#region ------------------------------------------------------------------------- AXES

		/// <summary>
		/// Name is "AxisX" on a circular chart: writes eight ring polygons plus a title rectangle
		/// when the axis has text. The scroll bar names collect areas from every axis. Every other
		/// case falls back to the base.
		/// </summary>
		internal override string[] getHtmlAreas()
		{
			C1.Win.DorviRo.DorviRo chart = (C1.Win.DorviRo.DorviRo)Chart.WinChart;
			switch (Name)
			{
				case "AxisX":
					if (_isCircular)
					{
						int count = 8;
						if (chart.ChartArea.AxisX.Text.Length > 0)
						{
							count = 9;
						}
						string[] areas = (string[])Array.CreateInstance(typeof(string), count);

						WinRectangle rc = getAxisWinRectangle();
						// Each radius is half the smaller side of its rectangle; a 300×200
						// rectangle gives 100.
						int outerRadius;
						if (rc.Width < rc.Height)
						{
							outerRadius = rc.Width / 2;
						}
						else
						{
							outerRadius = rc.Height / 2;
						}
						WinPoint center = new WinPoint(rc.X + rc.Width / 2, rc.Y + rc.Height / 2);

						// This call also rebuilds the coordinate scripts in HtmlArea and sets
						// Shape2, which is then replaced by Mode3 below.
						rc = getPlotAreaWinRectangle();
						int innerRadius;
						if (rc.Width < rc.Height)
						{
							innerRadius = rc.Width / 2;
						}
						else
						{
							innerRadius = rc.Height / 2;
						}

						// customFlag stays set for the whole loop, so getHtmlArea uses the Coords
						// written for each polygon; it is cleared before returning.
						base.Shape2 = ChartDisplayMode.Mode3;
						base.customFlag = true;
						for (int p = 0; p < 8; p++)
						{
							WinPoint[] pts = DrawingHelper.GetEllipsePoints(center, outerRadius, innerRadius, 15, p);
							int[] intPts = (int[])Array.CreateInstance(typeof(int), pts.Length * 2);
							for (int s = 0; s < pts.Length; s++)
							{
								intPts[2 * s] = pts[s].X;
								intPts[2 * s + 1] = pts[s].Y;
							}
							Coords = intPts;
							areas[p] = getHtmlArea();
						}

						if (count == 9)
						{
							base.Shape2 = ChartDisplayMode.Mode1;
							WinRectangle title = chart.ChartArea.AxisX.GetTitleRectangle();
							Coords = new int[] { title.Left, title.Top, title.Right, title.Bottom };
							areas[8] = getHtmlArea();
						}
						base.customFlag = false;
						return areas;
					}
					break;

				case "AxisScrollBar.Buttons":
					return getScrollBarHtmlAreas(chart, true);

				case "AxisScrollBar.Track":
					return getScrollBarHtmlAreas(chart, false);
			}
			return base.getHtmlAreas();
		}

		/// <summary>
		/// Concatenates the two areas from each axis whose scroll bar is visible; returns null when
		/// no axis contributes any.
		/// </summary>
		private string[] getScrollBarHtmlAreas(C1.Win.DorviRo.DorviRo chart, bool buttons)
		{
			StringCollection list = new StringCollection();
			foreach (Axis axis in chart.ChartArea.Axes)
			{
				string[] axisAreas = getScrollBarHtmlAreas(axis, buttons);
				if (axisAreas != null)
				{
					list.AddRange(axisAreas);
				}
			}
			if (list.Count > 0)
			{
				string[] result = new string[list.Count];
				list.CopyTo(result, 0);
				return result;
			}
			return null;
		}

		/// <summary>
		/// Returns two rectangle areas for one axis, from scroll bar rectangles 0 and 1 when
		/// buttons is true and 2 and 3 when it is false. Decrement comes first unless the axis is
		/// reversed, which swaps the two titles.
		/// </summary>
		private string[] getScrollBarHtmlAreas(Axis axis, bool buttons)
		{
			if (!axis.Visible || !axis.ScrollBar.Visible)
			{
				return null;
			}

			C1.Win.DorviRoBase.IRectangleMapProvider provider = axis.ScrollBar;
			int index = buttons ? 0 : 2;
			string size = buttons ? LocalizedText.a("Small") : LocalizedText.a("Large");
			string[] directions = new string[] { LocalizedText.a("Decrement"), LocalizedText.a("Increment") };
			string first = " " + size + " " + directions[axis.Reversed ? 1 : 0];
			string second = " " + size + " " + directions[axis.Reversed ? 0 : 1];
			string[] areas = new string[2];

			base.Shape2 = ChartDisplayMode.Mode1;
			Keywords.a("#TEXT", axis.Name + first);
			base.fallbackRect = provider.GetRect(index);
			areas[0] = getHtmlArea();

			Keywords.a("#TEXT", axis.Name + second);
			base.fallbackRect = provider.GetRect(index + 1);
			areas[1] = getHtmlArea();

			// With callbacks on, an onclick handler is added to each area that lacks one by
			// replacing ">" with the attribute followed by ">". For example, "<area …>" becomes
			// "<area … onclick=\"C_Callbacks.AxisScroll(event);\">"; any other ">" in the string
			// is replaced as well.
			if (Chart.asCallback)
			{
				string onClick = " onclick=\"" + Chart.ClientID + "_Callbacks.AxisScroll(event);\">";
				for (int p = 0; p < areas.Length; p++)
				{
					if (areas[p].IndexOf("onclick") < 0)
					{
						areas[p] = areas[p].Replace(">", onClick);
					}
				}
			}
			return areas;
		}

		#endregion

		#endregion

		#endregion

		#region ------------------------------------------------------------------------------------------------------- TYPES

		internal struct DataPoint
		{
			public double X;
			public double Y;

			public DataPoint(double x, double y)
			{
				X = x;
				Y = y;
			}
		}

		/// <summary>
		/// Maps an image pixel to data as data = pixel·Scale + Offset on each axis; all zeros
		/// stands for no usable mapping.
		/// </summary>
		private struct CoordTransform
		{
			public double ScaleX;
			public double ScaleY;
			public double OffsetY;
			public double OffsetX;

			public CoordTransform(double scaleX, double scaleY, double offsetX, double offsetY)
			{
				ScaleX = scaleX;
				ScaleY = scaleY;
				OffsetX = offsetX;
				OffsetY = offsetY;
			}

			public static CoordTransform Zero()
			{
				return new CoordTransform(0, 0, 0, 0);
			}
		}

		#endregion
	}

	#endregion
}
