using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Map.Rendering;

namespace C1.Win.Map
{
	#region MapSubItem

	/// <summary>
	/// The base class of map items with some common functionalities.
	/// </summary>
	public class MapSubItem : MapVisualItem
	{
		private const bool DefVisible = true;
		private const int DefZOrder = 0;
		private const ContentAlignment DefAlignment = ContentAlignment.TopLeft;

		private ContentAlignment _alignment = DefAlignment;
		/// <summary>
		/// An empty rectangle means no explicit bounds are set, and then Bounds is not serialized.
		/// </summary>
		private Rectangle _bounds = Rectangle.Empty;
		private bool _visible = DefVisible;
		private int _zOrder = DefZOrder;
		private MapItemTracker _tracker;

		internal MapItemTracker Tracker
		{
			get
			{
				// The tracker is built lazily on first use, through the virtual CreateTracker, so
				// subclasses such as MapPanTool supply their own kind.
				if (_tracker == null) _tracker = CreateTracker();
				return _tracker;
			}
		}

		/// <summary>
		/// Gets or sets the bounds of this element.
		/// </summary>
		[C1Description("MapSubItem.Bounds", "Gets or sets the bounds of this element."), C1Category("Layout"), NotifyParentProperty(true)]
		public Rectangle Bounds
		{
			get
			{
				return _bounds;
			}
			set
			{
				if (_bounds == value) return;
				_bounds = value;
				NotifyChanges();
			}
		}

		private bool ShouldSerializeBounds()
		{
			// Rectangle is a struct, so IsEmpty is used in place of a DefaultValue attribute.
			return !_bounds.IsEmpty;
		}

		private void ResetBounds()
		{
			Bounds = Rectangle.Empty;
		}

		/// <summary>
		/// Gets or sets the alignment of this item relative to its parent area.
		/// </summary>
		[C1Description("MapSubItem.Alignment", "Gets or sets the alignment of this item relative to its parent area."), C1Category("Layout"),
		NotifyParentProperty(true), DefaultValue(DefAlignment)]
		public ContentAlignment Alignment
		{
			get
			{
				return _alignment;
			}
			set
			{
				if (_alignment == value) return;
				_alignment = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the visibility of this element.
		/// </summary>
		[C1Description("MapSubItem.Visible", "Gets or sets the visibility of this element."), C1Category("Appearance"),
		NotifyParentProperty(true), DefaultValue(DefVisible)]
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				if (_visible == value) return;
				_visible = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the z-index of this element.
		/// </summary>
		[C1Description("MapSubItem.ZOrder", "Gets or sets the z-index of this element."), C1Category("Layout"),
		NotifyParentProperty(true), DefaultValue(DefZOrder)]
		public int ZOrder
		{
			get
			{
				return _zOrder;
			}
			set
			{
				if (_zOrder == value) return;
				_zOrder = value;
				NotifyChanges();
			}
		}

		internal virtual MapItemTracker CreateTracker()
		{
			return new MapItemTracker();
		}

		internal override bool ShouldSerialize()
		{
			return base.ShouldSerialize() || _visible != DefVisible || _zOrder != DefZOrder || _alignment != DefAlignment || ShouldSerializeBounds();
		}

		internal override void Reset()
		{
			base.Reset();
			// Values are reset directly; ResetBounds goes through the setter and notifies only if
			// the bounds were not empty.
			_visible = DefVisible;
			_zOrder = DefZOrder;
			_alignment = DefAlignment;
			ResetBounds();
		}
	}
	#endregion

	#region MapSubItemTitle
	/// <summary>
	/// Represents the title of an <see cref="C1.Win.Map.MapSubItem"/>.
	/// </summary>
	public class MapSubItemTitle : MapVisualItem
	{
		private const DockStyle DefPosition = DockStyle.Top;

		private DockStyle _positionn = DefPosition;
		private string _caption = string.Empty;

		/// <summary>
		/// Gets or sets the position of this item relative to its parent area.
		/// </summary>
		[C1Description("MapSubItemTitle.Position", "Gets or sets the position of this item relative to its parent area."),
		C1Category("Layout"), NotifyParentProperty(true), DefaultValue(DefPosition)]
		public DockStyle Position
		{
			get
			{
				return _positionn;
			}
			set
			{
				if (_positionn == value) return;
				_positionn = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the caption of the tile.
		/// </summary>
		[C1Description("MapSubItemTitle.Caption", "Gets or sets the caption of the tile."), C1Category("Appearance"),
		NotifyParentProperty(true), DefaultValue("")]
		public string Caption
		{
			get
			{
				return _caption;
			}
			set
			{
				if (_caption == value) return;
				_caption = value;
				NotifyChanges();
			}
		}

		internal override bool ShouldSerialize()
		{
			// A caption that is null or empty counts as the default.
			return base.ShouldSerialize() || _positionn != DefPosition || !string.IsNullOrEmpty(_caption);
		}

		internal override void Reset()
		{
			base.Reset();
			// Reset sends no notification of its own; the owner that resets the title sends it, as
			// MapLegend.ResetTitle does.
			_positionn = DefPosition;
			_caption = string.Empty;
		}
	}
	#endregion
}
