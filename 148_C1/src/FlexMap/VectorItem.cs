using System.ComponentModel;
using C1.Win.Interop;

namespace C1.FlexMap
{
	/// <summary>
	/// Represents item in the Map control.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class VectorItem
	{
		#region ** fields

		private GeoGeometry _geometry;
		private IMapStyle _style;

		private LOD _lod;

		private object _tag;

		private bool _actualVisible;
		private Rect _bnds;
		private Rect _gbnds;

		private bool _track = true;
		private double _opacity = 1;
		private bool _visible = true;

		#endregion

		/// <summary>
		/// Initializes a new instance of the VectorItem class.
		/// </summary>
		protected VectorItem()
		{
		}

		/// <summary>
		/// Gets or sets item's geometry.
		/// </summary>
		public GeoGeometry Geometry
		{
			get
			{
				return _geometry;
			}
			set
			{
				_geometry = value;
				// The bounds are stored when the geometry is assigned, and GetBounds and
				// GetScreenBounds(map) read them from here. A null geometry leaves them empty.
				_gbnds = _geometry == null ? Rect.Empty : _geometry.Bounds;
			}
		}

		/// <summary>
		/// Gets or sets style for the item.
		/// </summary>
		public IMapStyle Style
		{
			get
			{
				return _style;
			}
			set
			{
				_style = value;
			}
		}

		/// <summary>
		/// Gets or sets level of detail (LOD) for the item.
		/// </summary>
		public LOD Lod
		{
			get
			{
				return _lod;
			}
			set
			{
				_lod = value;
			}
		}

		/// <summary>
		/// Enable interaction with item pointer.
		/// </summary>
		public bool Track
		{
			get
			{
				return _track;
			}
			set
			{
				_track = value;
			}
		}

		/// <summary>
		/// Gets or sets opacity for item.
		/// </summary>
		public double Opacity
		{
			get
			{
				return _opacity;
			}
			set
			{
				_opacity = value;
			}
		}

		/// <summary>
		/// Gets or sets whether item is visible.
		/// </summary>
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				_visible = value;
			}
		}

		/// <summary>
		/// Gets whether visiblity of items was detected
		/// on last update of visual tree of layer.
		/// </summary>
		internal bool ActualVisible
		{
			get
			{
				return _actualVisible;
			}
			set
			{
				_actualVisible = value;
			}
		}

		/// <summary>
		/// Gets or sets an arbitrary object value that can be
		/// used to store custom information about item.
		/// </summary>
		public object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}

		#region ** public interface

		internal virtual void UpdateShape(IMapDevice device, C1FlexMap map)
		{
		}

		protected internal virtual Rect GetBounds()
		{
			return _gbnds;
		}

		/// <summary>
		/// Projects the two geographic corners to the screen and takes the rectangle enclosing
		/// both, because the projected corners need not keep their order. The result is also stored
		/// for GetScreenBounds().
		/// </summary>
		protected internal virtual Rect GetScreenBounds(C1FlexMap map)
		{
			Point location = new Point(_gbnds.Left, _gbnds.Top);
			Point dimensions = new Point(_gbnds.Right, _gbnds.Bottom);

			location = map.GeographicToScreen(location);
			dimensions = map.GeographicToScreen(dimensions);

			_bnds = MapUtils.GetBounds(new Point[] { location, dimensions });
			return _bnds;
		}

		protected internal virtual Rect GetScreenBounds()
		{
			return _bnds;
		}

		protected internal virtual void SetScreenBounds(Rect bounds)
		{
			_bnds = bounds;
		}

		/// <summary>
		/// minsz2 is a squared length and is compared with the squared screen diagonal, so no
		/// square root is taken. For example, bounds of 3x4 give size 25, which passes a minimum
		/// size of 5 (minsz2 25).
		/// </summary>
		internal virtual bool IsVisible(double minsz2, double zoom)
		{
			if (!_visible)
				return false;

			double size = 0;
			var bnds = GetScreenBounds();
			// Empty screen bounds count as size 0.
			if (MapUtils.IsEmpty(bnds) == false)
				size = bnds.Width * bnds.Width + bnds.Height * bnds.Height;

			if (_lod.IsDefault)
				return size >= minsz2;

			bool visible = zoom >= _lod.MinZoom && zoom <= _lod.MaxZoom;
			if (visible)
			{
				// A zero MaxSize or MinSize means there is no upper or lower size limit, and both
				// zero means any size passes. The zoom range includes both ends, but with both
				// sizes set the upper size limit is exclusive.
				if (_lod.MaxSize == 0)
					visible = size >= _lod.MinSize * _lod.MinSize;
				else if (_lod.MinSize == 0)
					visible = size <= _lod.MaxSize * _lod.MaxSize;
				else
					visible = size >= _lod.MinSize * _lod.MinSize && size < _lod.MaxSize * _lod.MaxSize;
			}

			return visible;
		}

		internal virtual bool HitTest(IMapDevice device, Point point)
		{
			return false;
		}

		#endregion
	}
}
