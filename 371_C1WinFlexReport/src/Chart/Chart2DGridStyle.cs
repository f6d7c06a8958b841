/*
 * Holds the settings for one chart grid line on top of the colour and pattern inherited from the
 * line style: whether the line is shown, and whether spacing between lines is computed
 * automatically or taken from a fixed value in data units. Each setter stores a new value and
 * raises OnPropertyChanged with the property's name only when the value differs. IsDefault,
 * AssignFrom and the static props table all read the same three fields, so a new setting must be
 * added to each of them.
 */
namespace C1.Win.FlexReport.Chart
{
	using System.ComponentModel;
	using System.Xml.Serialization;
	using C1.Win.BeldaTor.Serialization;
	using C1.Win.Interop;
	using C1.Win.Localization;

	[
	C1Description(typeof(AttrStrings), "Chart2DGridStyle", "Provides properties describing the style of Chart component grid line.")
	]
	public class Chart2DGridStyle : ChartLineStyle
	{
		/// <summary>
		/// Internal, so grid styles are created only inside the assembly, and Init runs before any
		/// caller can change the style.
		/// </summary>
		internal Chart2DGridStyle()
		{
			Init();
		}

		private void Init()
		{
			// Registers light grey and a dashed pattern with the base line style as this class's
			// defaults.
			SetDefColor(C1Colors.FromRgb(211, 211, 211));
			SetDefPattern(ChartLinePattern.Dash);
		}

		[
		C1Description(typeof(AttrStrings), "Chart2DGridStyle.AutoSpacing", "Specifies whether gridline spacing is calculated automatically."),
		DefaultValue(c_DefAutoSpacing),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public bool AutoSpacing
		{
			get
			{
				return _autoSpacing;
			}
			set
			{
				if (_autoSpacing == value)
					return;
				_autoSpacing = value;
				OnPropertyChanged(c_AutoSpacing);
			}
		}

		[
		C1Description(typeof(AttrStrings), "Chart2DGridStyle.Spacing", "Gridline spacing in data coordinate units."),
		DefaultValue(c_DefSpacing),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public double Spacing
		{
			get
			{
				return _spacing;
			}
			set
			{
				// Exact comparison, so assigning NaN always counts as a change because NaN never
				// equals itself.
				if (_spacing == value)
					return;
				_spacing = value;
				OnPropertyChanged(c_Spacing);
			}
		}

		[
		C1Description(typeof(AttrStrings), "Chart2DGridStyle.Visible", "Grid line visibility."),
		DefaultValue(c_DefVisible),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				if (_visible == value)
					return;
				_visible = value;
				OnPropertyChanged(c_Visible);
			}
		}

		internal override bool IsDefault
		{
			get
			{
				// True only when the base style and all three fields match their constants; for
				// example, setting Visible to true alone makes this false.
				return base.IsDefault && _autoSpacing == c_DefAutoSpacing
					&& _spacing == c_DefSpacing
					&& _visible == c_DefVisible;
			}
		}

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			// A source of another ChartObject type gets only its base part copied. Fields are
			// assigned directly, so no change notification fires for them.
			Chart2DGridStyle obj = source as Chart2DGridStyle;
			if (obj == null)
				return;
			_autoSpacing = obj._autoSpacing;
			_spacing = obj._spacing;
			_visible = obj._visible;
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private const string c_AutoSpacing = "AutoSpacing";
		private const string c_Spacing = "Spacing";
		private const string c_Visible = "Visible";

		private const bool c_DefAutoSpacing = true;
		private const double c_DefSpacing = 0;
		private const bool c_DefVisible = false;

		private double _spacing;
		private bool _visible;

		/// <summary>
		/// Initialised to true to agree with c_DefAutoSpacing; the other two fields rely on their
		/// zero values matching their default constants.
		/// </summary>
		private bool _autoSpacing = true;

		/// <summary>
		/// One table shared by every instance. Each entry pairs a writer that passes the field with
		/// its default constant and a reader that sets the field directly without raising
		/// OnPropertyChanged.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();
		private class PropsTable : PropsTable<Chart2DGridStyle>
		{
			public PropsTable()
			{
				RegisterProp(c_AutoSpacing,
					delegate(C1WriterBase w, Chart2DGridStyle o)
					{
						w.WriteBool(c_AutoSpacing, o._autoSpacing, c_DefAutoSpacing);
					},
					delegate(C1ReaderBase r, Chart2DGridStyle o)
					{
						o._autoSpacing = r.ReadBool();
					});
				RegisterProp(c_Visible,
					delegate(C1WriterBase w, Chart2DGridStyle o)
					{
						w.WriteBool(c_Visible, o._visible, c_DefVisible);
					},
					delegate(C1ReaderBase r, Chart2DGridStyle o)
					{
						o._visible = r.ReadBool();
					});
				RegisterProp(c_Spacing,
					delegate(C1WriterBase w, Chart2DGridStyle o)
					{
						w.WriteDouble(c_Spacing, o._spacing, c_DefSpacing);
					},
					delegate(C1ReaderBase r, Chart2DGridStyle o)
					{
						o._spacing = r.ReadDouble();
					});
			}
		}
	}
}
