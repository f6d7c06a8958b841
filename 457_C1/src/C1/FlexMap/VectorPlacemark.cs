using System.CodeDom;
using System.ComponentModel;
using C1.Win.Interop;

namespace C1.FlexMap
{
	/// <summary>
	/// Represents a vector point on <see cref="C1FlexMap"/> and also stores the point's geometry.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class VectorPlacemark : VectorItem
	{
		#region Fields

		private object _label;
		private bool _showLabel;
		private LabelPosition _labelPosition;
		private IMapStyle _labelStyle;
		private MapMarker _marker;
		private VectorPoint[] _points;
		private double _labelWidth = -1;

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the placemark's label.
		/// </summary>
		public object Label
		{
			get
			{
				return _label;
			}
			set
			{
				_label = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the label should be shown.
		/// </summary>
		public bool ShowLabel
		{
			get
			{
				return _showLabel;
			}
			set
			{
				_showLabel = value;
			}
		}

		/// <summary>
		/// Gets or sets the position of the label relative to the placemark marker.
		/// </summary>
		public LabelPosition LabelPosition
		{
			get
			{
				return _labelPosition;
			}
			set
			{
				_labelPosition = value;
			}
		}

		/// <summary>
		/// Gets or sets the clockwise rotation angle of the label in degrees.
		/// </summary>
		public float LabelAngle { get; set; }

		/// <summary>
		/// Gets or sets the width of the label in screen pixels.
		/// </summary>
		public double LabelWidth
		{
			get
			{
				return _labelWidth;
			}
			set
			{
				_labelWidth = value;
			}
		}

		/// <summary>
		/// Gets or sets the style of the label used for calculating its size.
		/// </summary>
		public IMapStyle LabelStyle
		{
			get
			{
				return _labelStyle;
			}
			set
			{
				_labelStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets placemark's marker which is shown at place of each point of the placemark.
		/// </summary>
		public MapMarker Marker
		{
			get
			{
				return _marker;
			}
			set
			{
				_marker = value;
			}
		}

		/// <summary>
		/// Gets placemark's points in screen coordinates
		/// </summary>
		public VectorPoint[] Points
		{
			get
			{
				return _points;
			}
		}

		#endregion

		#region Implementation

		internal override void UpdateShape(IMapDevice device, C1FlexMap map)
		{
			// The clip test and the screen bounds below use the converted screen points, not the
			// original ones. GetBounds therefore works on the values from ConvertPoints.
			Point[] originals = MapUtils.GetPlacemarkPoints(Geometry);
			Point[] points = MapUtils.ConvertPoints(originals, map);
			Rect bounds = MapUtils.GetBounds(points);
			// Clipping runs only when the bounds are wider or taller than the clip area. Smaller
			// sets are kept whole even if they lie partly outside.
			if (bounds.Width > map.ActualClipBounds.Width || bounds.Height > map.ActualClipBounds.Height)
			{
				points = ClippingEngine.ClipPoints(points, map.ActualClipBounds);
				bounds.Intersect(map.ActualClipBounds);
			}

			SetScreenBounds(bounds);
			// The points are rebuilt on every shape update, so any per-point state set earlier
			// (such as LabelVisible) is lost.
			_points = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(points, delegate (Point p)
			{
				return new VectorPoint(p);
			}));
			// Marker, shape and label bounds are computed when a marker exists. Without one,
			// these VectorPoint rectangles keep their default values.
			if (_marker != null)
			{
				Size mSize = _marker.Size;
				Size lSize = device.GetPlacemarkLabelSize(this);
				for (int i = 0; i < _points.Length; i++)
				{
					var point = _points[i];
					var ptLoc = point.Location;
					// The marker is centred on the point. For example, a 10x10 marker at (100,50)
					// gives Rect(95,45,10,10).
					var ptMarkerBounds = new Rect(ptLoc.X - mSize.Width / 2, ptLoc.Y - mSize.Height / 2, mSize.Width, mSize.Height);
					var ptShapeBounds = device.GetPlacemarkShapeBounds(this, ptMarkerBounds);
					point.MarkerBounds = ptMarkerBounds;
					point.ShapeBounds = ptShapeBounds;
					// ptLoc becomes the label's top-left corner. For example, Center with a 40x20
					// label at (100,50) gives (80,40).
					switch (_labelPosition)
					{
						case C1.FlexMap.LabelPosition.Center:
							ptLoc.X = ptLoc.X - 0.5 * lSize.Width;
							ptLoc.Y = ptLoc.Y - 0.5 * lSize.Height;
							break;
						case C1.FlexMap.LabelPosition.Bottom:
							ptLoc.X = ptLoc.X - 0.5 * lSize.Width;
							ptLoc.Y = ptShapeBounds.Bottom;
							break;
						case C1.FlexMap.LabelPosition.Top:
							ptLoc.X = ptLoc.X - 0.5 * lSize.Width;
							ptLoc.Y = ptShapeBounds.Y - lSize.Height;
							break;
						case C1.FlexMap.LabelPosition.Left:
							// In right-to-left layout, Left and Right swap, so "Left" places the
							// label after the shape.
							if (device.RightToLeft)
								ptLoc.X = ptShapeBounds.Right;
							else
								ptLoc.X = ptShapeBounds.X - lSize.Width;
							ptLoc.Y = ptLoc.Y - 0.5 * lSize.Height;
							break;
						case C1.FlexMap.LabelPosition.Right:
							if (device.RightToLeft)
								ptLoc.X = ptShapeBounds.X - lSize.Width;
							else
								ptLoc.X = ptShapeBounds.Right;
							ptLoc.Y = ptLoc.Y - 0.5 * lSize.Height;
							break;
						// An unknown position leaves the label's top-left at the point itself.
						default:
							break;
					}
					point.LabelBounds = new Rect(ptLoc, lSize);
				}
			}
		}

		internal override bool IsVisible(double minsz2, double zoom)
		{
			if (Visible == false)
				return false;
			if (!Lod.IsDefault)
			{
				// Visible only when zoom lies within [MinZoom, MaxZoom], both ends included. The
				// size argument is not used here.
				if (!(zoom < Lod.MinZoom || zoom > Lod.MaxZoom))
					return true;
				return false;
			}
			return true;
		}

		internal override bool HitTest(IMapDevice device, Point point)
		{
			if (!ActualVisible || _points == null)
				return false;
			return device.HitTestPlacemark(this, point);
		}

		#endregion
	}

	/// <summary>
	/// Represents a single vector placemark point's screen coordinates along with the bounds of its label, marker and complete shape.
	/// </summary>
	public class VectorPoint
	{
		public VectorPoint(Point location)
		{
			Location = location;
		}

		public Point Location { get; set; }

		public bool LabelVisible { get; set; }

		public Rect LabelBounds { get; set; }

		public Rect MarkerBounds { get; set; }

		public Rect ShapeBounds { get; set; }
	}
}
