using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Xml;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Abstract base class for Gauge decorators that need two locations or values (start and end), i.e. the RangeBar and the Tape decorators.
	/// </summary>
	public abstract class C1GaugeMultivalueDecorator : C1GaugeDecorator
	{
		/// <summary>
		/// Each default passed here matches the field initialiser and the DefaultValue attribute,
		/// so a missing attribute restores the default setting.
		/// </summary>
		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			Location2 = GaugeXmlHelper.ReadDoubleAttribute(node, "location2", double.NaN);
			From = GaugeXmlHelper.ReadDoubleAttribute(node, "from", double.NaN);
			To = GaugeXmlHelper.ReadDoubleAttribute(node, "to", double.NaN);
			FromPointerIndex = GaugeXmlHelper.ReadIntAttribute(node, "fromPointerIndex", -1);
			ToPointerIndex = GaugeXmlHelper.ReadIntAttribute(node, "toPointerIndex", -1);
			ScaleFrom = GaugeXmlHelper.ReadDoubleAttribute(node, "scaleFrom", double.NaN);
			ScaleTo = GaugeXmlHelper.ReadDoubleAttribute(node, "scaleTo", double.NaN);
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			// Each value is written with the same default that LoadAttributes reads back, so the
			// saved and loaded forms stay symmetric.
			GaugeXmlHelper.WriteDoubleAttribute(writer, "location2", Location2, double.NaN);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "from", From, double.NaN);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "to", To, double.NaN);
			GaugeXmlHelper.WriteIntAttribute(writer, "fromPointerIndex", FromPointerIndex, -1);
			GaugeXmlHelper.WriteIntAttribute(writer, "toPointerIndex", ToPointerIndex, -1);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "scaleFrom", ScaleFrom, double.NaN);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "scaleTo", ScaleTo, double.NaN);
		}

		/// <summary>
		/// View attributes carry only the layout value Location2, while the range settings stay in
		/// LoadAttributes.
		/// </summary>
		internal override void LoadViewAttributes(XmlNode node)
		{
			base.LoadViewAttributes(node);
			Location2 = GaugeXmlHelper.ReadDoubleAttribute(node, "location2", double.NaN);
		}

		internal override void SaveViewAttributes(XmlWriter writer)
		{
			base.SaveViewAttributes(writer);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "location2", Location2, double.NaN);
		}

		internal override void CopySettingsFrom(C1GaugeDecorator d)
		{
			base.CopySettingsFrom(d);
			// The cast throws InvalidCastException if d is not a multivalue decorator. Callers
			// must pass the same family of decorator.
			var md = (C1GaugeMultivalueDecorator)d;
			_loc2 = md._loc2;
			_low = md._low;
			_high = md._high;
			_loi = md._loi;
			_hii = md._hii;
			_lows = md._lows;
			_highs = md._highs;
		}

		/// <summary>
		/// Gets or sets the low edge value (in the units of the Gauge).
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1GaugeMultivalueDecorator.From", "Specifies the value where the decorator starts. Set to Double.NaN to bind to Gauge's minimum.")]
		[DefaultValue(double.NaN)]
		public double From
		{
			get
			{
				return _low;
			}
			set
			{
				// The != test is always true when both values are NaN, so setting NaN again still
				// calls NotifyOwner.
				if (_low != value)
				{
					_low = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the high edge value (in the units of the Gauge).
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1GaugeMultivalueDecorator.To", "Specifies the value where the decorator ends. Set to Double.NaN to bind to Gauge's maximum.")]
		[DefaultValue(double.NaN)]
		public double To
		{
			get
			{
				return _high;
			}
			set
			{
				if (_high != value)
				{
					_high = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the low edge value as a pointer's index (in the Gauge's Pointers collection).
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1GaugeMultivalueDecorator.FromPointerIndex", "Index of a Pointer that specifies where the decorator starts (large value binds to the main Pointer).")]
		[DefaultValue(-1)]
		public int FromPointerIndex
		{
			get
			{
				return _loi;
			}
			set
			{
				if (_loi != value)
				{
					_loi = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the high edge value as a pointer's index (in the Guage's Pointers collection).
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1GaugeMultivalueDecorator.ToPointerIndex", "Index of a Pointer that specifies where the decorator ends (large value binds to the main Pointer).")]
		[DefaultValue(-1)]
		public int ToPointerIndex
		{
			get
			{
				return _hii;
			}
			set
			{
				if (_hii != value)
				{
					_hii = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the low scale edge value. By default the beginning of the RangeBar is used to draw the scale, but this base class
		/// provides a possibility to draw the scale on a part only of the decorator, for example from 10 to 30 on a decorator ranging from 0 to 100.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1GaugeMultivalueDecorator.ScaleFrom", "Specifies the value where the scale graduation starts. Set to Double.NaN to bind to the From value.")]
		[DefaultValue(double.NaN)]
		public double ScaleFrom
		{
			get
			{
				return _lows;
			}
			set
			{
				if (_lows != value)
				{
					_lows = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the high scale edge value. By default the end of the RangeBar is where the scale stops, but this base class
		/// provides a possibility to stop the scale earlier, for example at 40 for a decorator ranging from 0 to 100.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1GaugeMultivalueDecorator.ScaleTo", "Specifies the value where the scale graduation ends. Set to Double.NaN to bind to the To value.")]
		[DefaultValue(double.NaN)]
		public double ScaleTo
		{
			get
			{
				return _highs;
			}
			set
			{
				if (_highs != value)
				{
					_highs = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the end location of the C1GaugeDecorator (see Location property).
		/// If this property is set to Double.NaN, the location will be taken
		/// from the Location property and the end location will coincide with the start location.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1GaugeMultivalueDecorator.Location2", "Specifies the end location of the C1GaugeDecorator (Location is the start location).")]
		[DefaultValue(double.NaN)]
		public double Location2
		{
			get
			{
				return _loc2;
			}
			set
			{
				// Equals is used instead of != so that assigning NaN over NaN counts as no change.
				// With != the owner would be notified on every such set.
				if (!_loc2.Equals(value))
				{
					_loc2 = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Checks whether the decorator references a pointer and therefore may be animated.
		/// </summary>
		internal override bool IsBound()
		{
			// An explicit From or To value takes precedence over its pointer index, so the index
			// only binds when the value is NaN.
			if (FromPointerIndex >= 0 && Double.IsNaN(From))
				return true;
			if (ToPointerIndex >= 0 && Double.IsNaN(To))
				return true;
			return base.IsBound();
		}

		/// <summary>
		/// Resolves the value range to draw and the scale section inside it. Returns false when a
		/// bound follows a pointer whose value is NaN, and the outputs must not be used then.
		/// Example: gauge 0..100, From 120, To NaN bound to a pointer at 30 gives min 30, max 100
		/// after the swap and clamp.
		/// </summary>
		internal bool ResolveBounds(out double min, out double max, out double soff, out double smax)
		{
			double gmin = Owner.Minimum;
			double gmax = Owner.Maximum;
			// A gauge with Minimum above Maximum is normalised here so every clamp below can
			// assume gmin <= gmax.
			if (gmin > gmax)
				GaugeUtils.Swap(ref gmin, ref gmax);
			min = From;
			max = To;
			soff = ScaleFrom;
			smax = ScaleTo;
			if (Double.IsNaN(min))
			{
				if (FromPointerIndex < 0)
					min = gmin;
				else
				{
					min = Owner.GetPointerValue(FromPointerIndex, false);
					if (Double.IsNaN(min))
						return false;
				}
			}
			if (Double.IsNaN(max))
			{
				if (ToPointerIndex < 0)
					max = gmax;
				else
				{
					max = Owner.GetPointerValue(ToPointerIndex, false);
					if (Double.IsNaN(max))
						return false;
				}
			}
			// Swap before clamping so that a reversed From/To pair still clamps each end against
			// the matching gauge edge.
			if (min > max)
				GaugeUtils.Swap(ref min, ref max);
			if (min < gmin)
				min = gmin;
			if (max > gmax)
				max = gmax;
			// The scale section defaults to the clamped range, so the defaults are applied after
			// the clamp. An explicit ScaleFrom/ScaleTo is not clamped to min..max.
			if (Double.IsNaN(soff))
				soff = min;
			if (Double.IsNaN(smax))
				smax = max;
			if (soff > smax)
				GaugeUtils.Swap(ref soff, ref smax);
			// A logarithmic scale cannot place values at or below zero, so such scale edges fall
			// back to the gauge minimum. Example: ScaleFrom -5 on a 1..1000 log gauge becomes 1.
			if (Owner.IsLogarithmic)
			{
				if (soff <= 0)
					soff = gmin;
				if (smax <= 0)
					smax = gmin;
			}
			return true;
		}

		/// <summary>
		/// rs scales both locations after the fallbacks are applied. A NaN Location2 makes the end
		/// coincide with the start. Example: Location 0.5, Location2 NaN, rs 200 gives loc1 = loc2
		/// = 100.
		/// </summary>
		internal void ResolveLocation(out double loc1, out double loc2, double rs)
		{
			loc1 = Location;
			if (Double.IsNaN(loc1))
				loc1 = DefaultLocation;
			loc2 = Location2;
			if (Double.IsNaN(loc2))
				loc2 = loc1;
			loc1 *= rs;
			loc2 *= rs;
		}

		/// <summary>
		/// NaN means unset: From/To fall back to a pointer or to the gauge range, ScaleFrom/ScaleTo
		/// fall back to the resolved range, and Location2 falls back to Location.
		/// </summary>
		private double _low = Double.NaN;
		private double _high = Double.NaN;
		private double _lows = Double.NaN;
		private double _highs = Double.NaN;
		private double _loc2 = Double.NaN;

		/// <summary>
		/// Any negative index means the edge is not bound to a pointer.
		/// </summary>
		private int _loi = -1;
		private int _hii = -1;

		/// <summary>
		/// Initializes a new instance of the C1GaugeMultivalueDecorator class.
		/// </summary>
		protected C1GaugeMultivalueDecorator()
		{
		}
	}
}
