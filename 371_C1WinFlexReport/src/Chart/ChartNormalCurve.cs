using System.ComponentModel;
using C1.Win.BeldaTor.Serialization;
#if !AVOID_DESIGN_STUFF
using C1.Win.Localization;
#endif

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents Normal curve display related settings.
	/// </summary>
	public class ChartNormalCurve : ChartObject
	{
		private const string 
			c_FillStyle			= "FillStyle",
			c_ForegroundDisplay	= "ForegroundDisplay",
			c_LineStyle			= "LineStyle",
			c_Visible			= "Visible",
			c_UseAntiAlias		= "UseAntiAlias";

		private static readonly bool 
			c_DefForegroundDisplay	= false,
			c_DefVisible			= false,
			c_DefUseAntiAlias		= false;

		private ChartFillStyle	_fillStyle;
		private bool			_foregroundDisplay;
		private ChartLineStyle	_lineStyle;
		private bool			_visible;
		private bool			_useAntiAlias;
		private Chart2DGroup	_group = null;

		internal ChartNormalCurve(Chart2DGroup group)
		{
			_group = group;
			Init();
		}

		private void Init()
		{
			_fillStyle = new ChartFillStyle(this);
			_lineStyle = new ChartLineStyle();
			_fillStyle.PropertyChanged += delegate(object s, PropertyChangedEventArgs e) { OnPropertyChanged(c_FillStyle); };
			_lineStyle.PropertyChanged += delegate(object s, PropertyChangedEventArgs e) { OnPropertyChanged(c_LineStyle); };
		}

		#region Public members
		internal Chart2DGroup Group
		{
			get { return _group; }
		}

		/// <summary>
		/// Specifies whether the Normal (Gaussian) curve is displayed on top of 
		/// the chart data display.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartNormalCurve.ForegroundDisplay", "Specifies whether the Normal (Gaussian) curve is displayed on top of the chart data display.")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool ForegroundDisplay
		{
			get { return _foregroundDisplay; }
			set
			{
				if (_foregroundDisplay == value)
					return;
				_foregroundDisplay = value;
				OnPropertyChanged(c_ForegroundDisplay);
			}
		}

		/// <summary>
		/// Specifies whether the Normal curve is drawn.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartNormalCurve.Visible", "Specifies whether the Normal curve is drawn.")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible == value)
					return;
				_visible = value;
				OnPropertyChanged(c_Visible);
			}
		}

		/// <summary>
		/// Specifies whether the Normal curve is drawn using anti-aliasing.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartNormalCurve.UseAntiAlias", "Specifies whether the Normal curve is drawn using anti-aliasing.")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool UseAntiAlias
		{
			get { return _useAntiAlias; }
			set
			{
				if (_useAntiAlias == value)
					return;
				_useAntiAlias = value;
				OnPropertyChanged(c_UseAntiAlias);
			}
		}

		/// <summary>
		/// Specifies the appearance of the area under the Normal curve.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartNormalCurve.FillStyle", "Specifies the appearance of the area under the Normal curve.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartFillStyle FillStyle
		{
			get { return _fillStyle; }
		}
		private bool ShouldSerializeFillStyle()
		{
			return !_fillStyle.IsDefault;
		}

		/// <summary>
		/// Specifies the appearance of the line representing the Normal curve.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartNormalCurve.LineStyle", "Specifies the appearance of the line representing the Normal curve.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartLineStyle LineStyle
		{
			get { return _lineStyle; }
		}
		private bool ShouldSerializeLineStyle()
		{
			return !_lineStyle.IsDefault;
		}
		#endregion

		#region Implementation
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault
					&& _foregroundDisplay == c_DefForegroundDisplay
					&& _visible == c_DefVisible
					&& _useAntiAlias == c_DefUseAntiAlias
					&& _fillStyle.IsDefault
					&& _lineStyle.IsDefault;
			}
		}

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			ChartNormalCurve n = source as ChartNormalCurve;
			if (n == null)
				return;

			_foregroundDisplay = n._foregroundDisplay;
			_visible = n._visible;
			_useAntiAlias = n._useAntiAlias;
			_fillStyle.AssignFrom(n._fillStyle);
			_lineStyle.AssignFrom(n._lineStyle);
		}
		#endregion

		#region Serialization
		private static readonly PropsTable s_PropsTable = new PropsTable();

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private class PropsTable : C1PropsTable<ChartNormalCurve>
		{
			public PropsTable()
			{
				RegisterProp(
					c_ForegroundDisplay,
					(w, o) => { w.WriteBool(c_ForegroundDisplay, o._foregroundDisplay, c_DefForegroundDisplay); },
					(r, o) => { o._foregroundDisplay = r.ReadBool(); }
				);

				RegisterProp(
					c_Visible,
					(w, o) => { w.WriteBool(c_Visible, o._visible, c_DefVisible); },
					(r, o) => { o._visible = r.ReadBool(); }
				);

				RegisterProp(
					c_UseAntiAlias,
					(w, o) => { w.WriteBool(c_UseAntiAlias, o._useAntiAlias, c_DefUseAntiAlias); },
					(r, o) => { o._useAntiAlias = r.ReadBool(); }
				);

				RegisterProp(
					c_FillStyle,
					(w, o) => { if (o.ShouldSerializeFillStyle())
							w.WriteObject(c_FillStyle, o._fillStyle, false, false);
						},
					(r, o) => { r.ReadObject(o._fillStyle, null); }
				);

				RegisterProp(
					c_LineStyle,
					(w, o) => { if (o.ShouldSerializeLineStyle())
							w.WriteObject(c_LineStyle, o._lineStyle, false, false);
						},
					(r, o) => { r.ReadObject(o._lineStyle, null); }
				);
			}
		}
		#endregion
	}
}
