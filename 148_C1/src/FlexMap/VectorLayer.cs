using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
	/// <summary>
	/// Represents an high level vector map layer.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class VectorLayer : MapLayer
	{
		#region ** fields

		private LabelVisibility _labelVisibility = FlexMap.LabelVisibility.Hidden;

		private bool _track = true;
		private double _opacity = 1;

		private double _minSize = 3;

		private IList<VectorItem> _items = new List<VectorItem>();

		#endregion

		/// <summary>
		/// Initializes a new instance of the VectorLayer class.
		/// </summary>
		/// <param name="map"></param>
		public VectorLayer(C1FlexMap map)
			: base(map)
		{
		}

		/// <summary>
		/// Enable interaction with layer items pointer.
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
		/// Gets or sets opacity for items in layer.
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
		/// Gets or sets mode of visibility of items labels.
		/// </summary>
		public LabelVisibility LabelVisibility
		{
			get
			{
				return _labelVisibility;
			}
			set
			{
				_labelVisibility = value;
			}
		}

		/// <summary>
		/// Gets or sets min item size for AutoHide mode of Labels visibility.
		/// </summary>
		public double MinSize
		{
			get
			{
				return _minSize;
			}
			set
			{
				_minSize = value;
			}
		}

		/// <summary>
		/// Returns collection of <see cref="VectorItem"/> in layer.
		/// </summary>
		public IList<VectorItem> Items
		{
			get
			{
				return _items;
			}
		}

		/// <summary>
		/// Returns the first visible, tracked item under the point, or null when nothing is hit or
		/// the layer is not tracked or not visible at the current zoom.
		/// </summary>
		public override HitTestInfo HitTest(IMapDevice device, Point point)
		{
			if (_track && MapUtils.IsLayerVisible(this, ParentMap.Zoom))
			{
				// Outside the limit bounds nothing is hit, even where an item's shape extends
				// there.
				if (ParentMap.HasLimitBounds && !MapUtils.IsInViewportBounding(ParentMap, ParentMap.LimitBounds, point))
					return null;

				// The walk runs from last to first, so where items overlap a later item wins over
				// an earlier one.
				foreach (var item in Items.Reverse())
				{
					// ActualVisible reflects the last visual tree update, so an item culled there
					// is skipped even while Visible is true.
					if (!item.Visible || !item.ActualVisible || !item.Track)
						continue;

					if (item.HitTest(device, point))
						return new HitTestInfo(this, item, point);
				}
			}

			return null;
		}
	}
}
