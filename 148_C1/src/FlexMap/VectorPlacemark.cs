using System.ComponentModel;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
	/// <summary>
	/// Represents markers in map.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class VectorPlacemark : VectorItem
	{
		#region ** fields

		private object _label;
		private bool _showLabel;
		private LabelPosition _labelPosition;
		private double _labelWidth = -1;
		private IMapStyle _labelStyle;

		private MapMarker _marker;
		private VectorPoint[] _points;

		#endregion

		/// <summary>
		/// Initializes a new instance of the VectorPlacemark class.
		/// </summary>
		public VectorPlacemark()
		{
		}

		/// <summary>
		/// Gets or sets value that represents
		/// a label. Use <see cref="ShowLabel"/> 
		/// property to enable/disable label.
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
		/// Gets or sets whether label is visible.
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
		/// Gets or sets position of label.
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
		/// Gets or sets max width of label in screen pixels.
		/// Use -1 for default value calculated by map.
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
		/// Gets or sets style for label.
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
		/// Gets or sets <see cref="MapMarker"/> object
		/// that represents customized graphical marker.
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
		/// Returns array of <see cref="VectorPoint"/> objects
		/// that contains bounds of marker and visibility of it's label.
		/// This property is calculated in real time.
		/// </summary>
		public VectorPoint[] Points
		{
			get
			{
				return _points;
			}
		}

		#region ** public interface

		/// <summary>
		/// Converts the placemark points to screen, clips them when needed, then computes the
		/// marker, shape and label rectangles for each point.
		/// </summary>
		internal override void UpdateShape(IMapDevice device, C1FlexMap map)
		{
			var points = MapUtils.GetPlacemarkPoints(Geometry);

			var cpoints = MapUtils.ConvertPoints(points, map);

			var gbnds = MapUtils.GetBounds(cpoints);

			// clip points if necessary.
			if (gbnds.Width > map.ActualClipBounds.Width 
				|| gbnds.Height > map.ActualClipBounds.Height)
			{
				cpoints = ClippingEngine.ClipPoints(cpoints, map.ActualClipBounds);
				gbnds.Intersect(map.ActualClipBounds);
			}

			SetScreenBounds(gbnds);

			// Fresh VectorPoint objects are created on every update, so LabelVisible starts false
			// each time.
			_points = cpoints.Select(p => new VectorPoint(p)).ToArray();

			// update marker bounds of each point
			if (_marker != null)
			{
				var msize = _marker.Size;
				// The label size is measured once and shared by every point of this placemark.
				var lsize = device.GetPlacemarkLabelSize(this);

				for (int i = 0; i < _points.Length; i++)
				{
					var point = _points[i];

					var mloc = point.Location;
					// The marker is centred on the point. For example, a point at (100,50) with a
					// 10x6 marker gives the rectangle (95,47,10,6).
					var mbnds = new Rect(
						mloc.X - msize.Width / 2, mloc.Y - msize.Height / 2,
						msize.Width, msize.Height);

					// The device may return shape bounds that differ from the marker rectangle.
					// The Top, Bottom, Left and Right label positions are placed against this
					// shape, not against mbnds.
					var marker = device.GetPlacemarkShapeBounds(this, mbnds);

					point.MarkerBounds = mbnds;
					point.ShapeBounds = marker;

					var lloc = mloc;
					// A position not listed below leaves the label's top-left corner at the point.
					// For Center, a point at (100,50) with a 40x12 label gives a top-left corner
					// of (80,44).
					switch (_labelPosition)
					{
						case FlexMap.LabelPosition.Center:
							lloc.X = mloc.X - 0.5 * lsize.Width;
							lloc.Y = mloc.Y - 0.5 * lsize.Height;
							break;
						case FlexMap.LabelPosition.Bottom:
							lloc.X = mloc.X - 0.5 * lsize.Width;
							lloc.Y = marker.Bottom;
							break;
						case FlexMap.LabelPosition.Top:
							lloc.X = mloc.X - 0.5 * lsize.Width;
							lloc.Y = marker.Y - lsize.Height;
							break;
						case FlexMap.LabelPosition.Left:
							// In right-to-left rendering, Left and Right swap sides, so a Left
							// label is placed after the shape's right edge.
							if (device.RightToLeft)
							{
								lloc.X = marker.Right;
							}
							else
							{
								lloc.X = marker.X - lsize.Width;
							}
							lloc.Y = mloc.Y - 0.5 * lsize.Height;
							break;
						case FlexMap.LabelPosition.Right:
							if (device.RightToLeft)
							{
								lloc.X = marker.X - lsize.Width;
							}
							else
							{
								lloc.X = marker.Right;
							}
							lloc.Y = mloc.Y - 0.5 * lsize.Height;
							break;
					}
					point.LabelBounds = new Rect(lloc, lsize);
				}
			}
		}

		internal override bool IsVisible(double minsz2, double zoom)
		{
			if (!Visible)
				return false;

			// don't eval based on LOD.MinSize property,
			// placemarks have constant size.
			if (!Lod.IsDefault)
			{
				return zoom >= Lod.MinZoom && zoom <= Lod.MaxZoom;
			}

			// Without a LOD, a placemark ignores minsz2 and is always visible.
			return true;
		}

		internal override bool HitTest(IMapDevice device, Point point)
		{
			// _points stays null until UpdateShape has run.
			if (!ActualVisible || _points == null)
				return false;

			return device.HitTestPlacemark(this, point);
		}

		#endregion
	}

	/// <summary>
	/// Represents visual elements of <see cref="VectorPlacemark"/>.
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
