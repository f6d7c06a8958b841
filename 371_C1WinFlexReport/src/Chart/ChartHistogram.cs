using System.ComponentModel;
using C1.Win.BeldaTor.Serialization;
#if !AVOID_DESIGN_STUFF
using C1.Win.Localization;
#endif

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents histogram related settings.
	/// </summary>
	public class ChartHistogram : ChartObject
	{
		private const string 
			c_NormalDisplay					= "NormalDisplay",
			c_NormalizationInterval			= "NormalizationInterval",
			c_Normalized					= "Normalized";

		private const double
			c_DefNormalizationInterval		= -1.0;
		private const bool
			c_DefNormalized					= false;

		private ChartNormalCurve	_normalDisplay;
		private double				_normalizationInterval = -1.0;
		private bool				_normalized;
		private Chart2DGroup		_group = null;

		internal ChartHistogram(Chart2DGroup group)
		{
			_group = group;
			Init();
		}

		private void Init()
		{
			_normalDisplay = new ChartNormalCurve(_group);
			_normalDisplay.PropertyChanged += delegate(object s, PropertyChangedEventArgs e) { OnPropertyChanged(c_NormalDisplay); };
		}

		#region Public members

		internal Chart2DGroup Group
		{
			get { return _group; }
		}

		/// <summary>
		/// Specifies the appearance of a Gaussian (normal) curve display.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartHistogram.NormalDisplay", "Specifies the appearance of a Gaussian normal curve display.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartNormalCurve NormalDisplay
		{
			get { return _normalDisplay; }
		}
		private bool ShouldSerializeNormalDisplay()
		{
			return !_normalDisplay.IsDefault;
		}

		/// <summary>
		/// Specifies the normalization interval width.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartHistogram.NormalizationInterval", "The normalization interval width.")]
		[DefaultValue(-1.0)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double NormalizationInterval
		{
			get { return _normalizationInterval; }
			set
			{
				if (_normalizationInterval == value)
					return;
				_normalizationInterval = value;
				OnPropertyChanged(c_NormalizationInterval);
			}
		}

		/// <summary>
		/// Specifies whether a normalization rule is applied.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartHistogram.Normalized", "The normalization interval width.")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Normalized
		{
			get { return _normalized; }
			set
			{
				if (_normalized == value)
					return;
				_normalized = value;
				OnPropertyChanged(c_Normalized);
			}
		}
		#endregion

		#region Implementation

		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault
					&& _normalized == c_DefNormalized
					&& _normalizationInterval == c_DefNormalizationInterval
					&& _normalDisplay.IsDefault;
			}
		}

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			ChartHistogram h = source as ChartHistogram;
			if (h == null)
				return;

			_normalized = h._normalized;
			_normalizationInterval = h._normalizationInterval;
			_normalDisplay.AssignFrom(h._normalDisplay);
		}
		#endregion

		#region Serialization

		private static readonly PropsTable s_PropsTable = new PropsTable();

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private class PropsTable : C1PropsTable<ChartHistogram>
		{
			public PropsTable()
			{
				RegisterProp(
					c_Normalized,
					(w, o) => { w.WriteBool(c_Normalized, o._normalized, c_DefNormalized); },
					(r, o) => { o._normalized = r.ReadBool(); }
				);

				RegisterProp(
					c_NormalizationInterval,
					(w, o) => { w.WriteDouble(c_NormalizationInterval, o._normalizationInterval, c_DefNormalizationInterval); },
					(r, o) => { o._normalizationInterval = r.ReadDouble(); }
				);

				RegisterProp(
					c_NormalDisplay,
					(w, o) => { if (o.ShouldSerializeNormalDisplay())
							w.WriteObject(c_NormalDisplay, o._normalDisplay, false, false);
						},
					(r, o) => { r.ReadObject(o._normalDisplay, null); }
				);
			}
		}
		#endregion
	}
}
