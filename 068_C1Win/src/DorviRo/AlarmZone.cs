// Written from its callers (AlarmZonesCollection, the XY and polar renderers), in no part: a band of the plot area
// drawn behind the data, between two X values (near and far) and two Y values (lower and upper); 0 and 0 on an axis
// mean the axis' whole range. The renderers fill it with the brush c() and outline it with the pen b().
using System;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// A colored zone of the plot area.
	/// </summary>
	public class AlarmZone
	{
		internal ChartPanel _plotarea;
		// X and Width hold the near and far X bounds, Y and Height the lower and upper Y bounds
		internal RectangleD _extents;
		private string name = "";
		private bool visible = true;
		private Color backColor = Color.Red;
		private Color foreColor = Color.Empty;

		/// <summary>Gets or sets the name that finds the zone in its collection.</summary>
		public string Name
		{
			get { return name; }
			set { name = value == null ? "" : value; }
		}

		/// <summary>Gets or sets whether the zone is drawn.</summary>
		[DefaultValue(true)]
		public bool Visible
		{
			get { return visible; }
			set { visible = value; Changed(); }
		}

		/// <summary>Gets or sets the fill color of the zone.</summary>
		public Color BackColor
		{
			get { return backColor; }
			set { backColor = value; Changed(); }
		}

		/// <summary>Gets or sets the outline color of the zone (empty: no outline).</summary>
		public Color ForeColor
		{
			get { return foreColor; }
			set { foreColor = value; Changed(); }
		}

		/// <summary>Gets or sets the X value where the zone begins.</summary>
		public double NearExtent
		{
			get { return _extents.X; }
			set { _extents.X = value; Changed(); }
		}

		/// <summary>Gets or sets the X value where the zone ends.</summary>
		public double FarExtent
		{
			get { return _extents.Width; }
			set { _extents.Width = value; Changed(); }
		}

		/// <summary>Gets or sets the Y value where the zone begins.</summary>
		public double LowerExtent
		{
			get { return _extents.Y; }
			set { _extents.Y = value; Changed(); }
		}

		/// <summary>Gets or sets the Y value where the zone ends.</summary>
		public double UpperExtent
		{
			get { return _extents.Height; }
			set { _extents.Height = value; Changed(); }
		}

		private void Changed()
		{
			if (_plotarea != null && _plotarea.GetOwnerChart() != null)
				_plotarea.GetOwnerChart().Invalidate();
		}

		/// <summary>The brush the zone is filled with.</summary>
		internal Brush c()
		{
			return new SolidBrush(backColor);
		}

		/// <summary>The pen the zone is outlined with (transparent when the outline color is empty).</summary>
		internal Pen b()
		{
			return new Pen(foreColor.IsEmpty ? Color.Transparent : foreColor);
		}

		/// <summary>Copies the settings of another zone.</summary>
		internal void SetZone(AlarmZone zone)
		{
			name = zone.name;
			visible = zone.visible;
			backColor = zone.backColor;
			foreColor = zone.foreColor;
			_extents = zone._extents;
		}

		/// <summary>Binds the zone to the plot area of its collection, under the given name.</summary>
		internal void SetPlotArea(ChartPanel plotArea, string zoneName)
		{
			_plotarea = plotArea;
			if (name.Length == 0)
				name = zoneName;
		}

		/// <summary>Whether the point of the control lies in the zone.</summary>
		internal bool IsInsideZone(int x, int y)
		{
			if (_plotarea == null || !visible)
				return false;
			ChartAreaWithAxes area = _plotarea.GetChartHost();
			ChartAxis axisX = area.GetAxisX(), axisY = area.GetAxisY();
			bool inverted = area.GetInverted();
			double dx = ToData(axisX, inverted ? y : x);
			double dy = ToData(axisY, inverted ? x : y);
			return Within(dx, _extents.X, _extents.Width, axisX) && Within(dy, _extents.Y, _extents.Height, axisY);
		}

		private static double ToData(ChartAxis axis, int pixel)
		{
			double v = (pixel - axis.ScreenOffset()) / axis.ScaleFactor();
			return axis.IsLogScale() ? axis.ExpTransform(v) : v;
		}

		private static bool Within(double v, double a, double b, ChartAxis axis)
		{
			if (a == 0 && b == 0)
			{
				a = axis.Minimum();
				b = axis.Maximum();
			}
			return v >= Math.Min(a, b) && v <= Math.Max(a, b);
		}
	}
}
