using System;
using System.ComponentModel;
using C1.Win.Map.Localization;

namespace C1.Win.Map
{
	/// <summary>
	/// Indicates the distance scale bar shown on the map.	
	/// </summary>
	public class MapDistanceScale : MapSubItem
	{
		#region fields
		private Style _barStyle = new Style();
		private int _barWidth = DefaultBarWidth;
		private bool _showMetric = DefaultShowMetric;
		private bool _showImperial = DefaultShowImperial;
		private readonly C1Map _map;
		private const int DefaultBarWidth = 2;
		private const bool DefaultShowMetric = true;
		private const bool DefaultShowImperial = true;
		#endregion

		internal MapDistanceScale(C1Map map)
		{
			_map = map;
			// The bar style reports its own changes through this scale bar.
			_barStyle.SetNotifier(this);
		}

		#region public properties

		/// <summary>
		/// Gets or sets the style of the scale bar.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("MapDistanceScale.BarStyle", "Gets or sets the style of the scale bar.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style BarStyle
		{
			get { return _barStyle; }
			set
			{
				// Null is rejected, so the style is never null; later code calls HasLocalValues
				// and ClearValues on it without checks.
				if (value == null) throw new ArgumentNullException();
				// Detaches the old style so it stops notifying this scale bar.
				if (_barStyle != null) _barStyle.SetNotifier(null);
				_barStyle = value;
				if (_barStyle != null) _barStyle.SetNotifier(this);
				NotifyChanges();
			}
		}

		private bool ShouldSerializeBarStyle()
		{
			// The style is serialized only when some of its values were set locally.
			return _barStyle.HasLocalValues();
		}

		private void ResetBarStyle()
		{
			// Clears the existing style in place instead of replacing the instance, so its
			// notifier link is kept.
			_barStyle.ClearValues();
			NotifyChanges();
		}

		/// <summary>
		/// Gets or sets the width of the scale bar.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("MapDistanceScale.BarWidth", "Gets or sets the width of the scale bar.")]
		[NotifyParentProperty(true)]
		[DefaultValue(DefaultBarWidth)]
		public int BarWidth
		{
			get { return _barWidth; }
			set
			{
				if (_barWidth == value) return;
				_barWidth = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether show the scale bar which has metric unit.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("MapDistanceScale.ShowMetric", 
			"Gets or sets a value indicating whether show the scale bar which has metric unit.")]
		[NotifyParentProperty(true)]
		[DefaultValue(DefaultShowMetric)]
		public bool ShowMetric
		{
			get { return _showMetric; }
			set
			{
				if (_showMetric == value) return;
				_showMetric = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether show the scale bar which has imperial unit.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("MapDistanceScale.ShowImperial",
			"Gets or sets a value indicating whether show the scale bar which has imperial unit.")]
		[NotifyParentProperty(true)]
		[DefaultValue(DefaultShowImperial)]
		public bool ShowImperial
		{
			get { return _showImperial; }
			set
			{
				if (_showImperial == value) return;
				_showImperial = value;
				NotifyChanges();
			}
		}
		#endregion

		#region overridden infrastructures for serialization

		internal override bool HasNonDefaultValues()
		{
			return base.HasNonDefaultValues() ||
				_barWidth != DefaultBarWidth ||
				_showImperial != DefaultShowImperial ||
				_showMetric != DefaultShowMetric ||
				_barStyle.HasLocalValues();
		}

		/// <summary>
		/// The simple fields are assigned directly and raise no notification of their own;
		/// ResetBarStyle at the end raises one.
		/// </summary>
		internal override void ResetAll()
		{
			base.ResetAll();
			_barWidth = DefaultBarWidth;
			_showImperial = DefaultShowImperial;
			_showMetric = DefaultShowMetric;
			ResetBarStyle();
		}
		#endregion
	}
}
