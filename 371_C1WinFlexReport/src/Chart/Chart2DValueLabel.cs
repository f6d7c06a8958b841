/*
 * Extends the value label with how it is drawn, background and foreground colours, whether a grid
 * line is drawn at its value, and a marker size. Setters skip unchanged values and otherwise raise
 * OnPropertyChanged with the property name. IsDefault, AssignFrom and the static props table each
 * repeat the same five fields, so any added setting must be handled in all three. The two colour
 * properties use ShouldSerialize and Reset method pairs instead of a DefaultValue attribute.
 */
namespace C1.Win.FlexReport.Chart
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Xml.Serialization;
	using C1.Win.BeldaTor.Serialization;
	using C1.Win.Interop;
	using C1.Win.Localization;

	[
	C1Description(typeof(AttrStrings), "Chart2DValueLabel", "Provides properties related to the Value Label for Chart2D component.")
	]
	public class Chart2DValueLabel : ChartValueLabel
	{
		[
		C1Description(typeof(AttrStrings), "Chart2DValueLabel.Appearance", "The appearance of Chart2DValueLabel."),
		DefaultValue(c_DefAppearancne),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public ChartValueLabelAppearance Appearance
		{
			get
			{
				return _appearance;
			}
			set
			{
				if (_appearance == value)
					return;
				_appearance = value;
				OnPropertyChanged(c_Appearance);
			}
		}

		[
		C1Description(typeof(AttrStrings), "Chart2DValueLabel.BackColor", "The background color of Chart2DValueLabel."),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public Color BackColor
		{
			get
			{
				return _backColor;
			}
			set
			{
				// Colours are compared through C1Colors.AreColorsEqual rather than ==.
				// ShouldSerializeBackColor and IsDefault use the same test, so all three agree on
				// what counts as a change.
				if (C1Colors.AreColorsEqual(_backColor, value))
					return;
				_backColor = value;
				OnPropertyChanged(c_BackColor);
			}
		}
		/// <summary>
		/// Found by name by the component model; returning false lets the designer skip persisting
		/// the value and show it as unmodified.
		/// </summary>
		private bool ShouldSerializeBackColor()
		{
			return !C1Colors.AreColorsEqual(_backColor, c_DefBackColor);
		}
		/// <summary>
		/// Used by the designer's Reset command. Going through the setter means a change
		/// notification fires only when the colour actually differs.
		/// </summary>
		private void ResetBackColor()
		{
			BackColor = c_DefBackColor;
		}

		[
		C1Description(typeof(AttrStrings), "Chart2DValueLabel.Color", "The color of Chart2DValueLabel."),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				if (C1Colors.AreColorsEqual(_color, value))
					return;
				_color = value;
				OnPropertyChanged(c_Color);
			}
		}
		private bool ShouldSerializeColor()
		{
			return !C1Colors.AreColorsEqual(_color, c_DefColor);
		}
		private void ResetColor()
		{
			Color = c_DefColor;
		}

		[
		C1Description(typeof(AttrStrings), "Chart2DValueLabel.GridLine", "Specifies whether a grid line is drawn at the Chart2DValueLabel."),
		DefaultValue(c_DefGridLine),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public bool GridLine
		{
			get
			{
				return _gridLine;
			}
			set
			{
				if (_gridLine == value)
					return;
				_gridLine = value;
				OnPropertyChanged(c_GridLine);
			}
		}

		[
		C1Description(typeof(AttrStrings), "Chart2DValueLabel.MarkerSize", "The marker size of Chart2DValueLabel, in twips."),
		DefaultValue(c_DefMarkerSize),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All),
		TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")
		]
		public double MarkerSize
		{
			// A new label starts at 120, matching c_DefMarkerSize. Appearance and GridLine instead
			// start at their type's zero value.
			get
			{
				return _markerSize;
			}
			set
			{
				if (_markerSize == value)
					return;
				_markerSize = value;
				OnPropertyChanged(c_MarkerSize);
			}
		}

		internal override bool IsDefault
		{
			get
			{
				// Each term mirrors one setter's equality test. Through base.IsDefault, a label
				// counts as default only when these five fields and the inherited Value and Text
				// all hold their defaults.
				return base.IsDefault
					&& _appearance == c_DefAppearancne
					&& C1Colors.AreColorsEqual(_backColor, c_DefBackColor)
					&& C1Colors.AreColorsEqual(_color, c_DefColor)
					&& _gridLine == c_DefGridLine
					&& _markerSize == c_DefMarkerSize;
			}
		}

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			// The base call copies Value and Text first; if the source is only a ChartValueLabel,
			// nothing more is copied. Fields are set directly, so no notifications fire.
			Chart2DValueLabel obj = source as Chart2DValueLabel;
			if (obj == null)
				return;
			_appearance = obj._appearance;
			_backColor = obj._backColor;
			_color = obj._color;
			_gridLine = obj._gridLine;
			_markerSize = obj._markerSize;
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private const string c_Appearance = "Appearance";
		private const string c_BackColor = "BackColor";
		private const string c_Color = "Color";
		private const string c_GridLine = "GridLine";
		private const string c_MarkerSize = "MarkerSize";

		/// <summary>
		/// The constant is used under this spelling by the attribute, IsDefault and the props
		/// table.
		/// </summary>
		private const ChartValueLabelAppearance c_DefAppearancne = ChartValueLabelAppearance.Label;
		/// <summary>
		/// Static readonly rather than const because a Color struct cannot be a compile-time
		/// constant. This is also why BackColor and Color have no DefaultValue attribute.
		/// </summary>
		private static readonly Color c_DefBackColor = C1Colors.Transparent;
		private static readonly Color c_DefColor = C1Colors.Transparent;
		private const bool c_DefGridLine = false;
		private const double c_DefMarkerSize = 120;

		private ChartValueLabelAppearance _appearance;
		private Color _backColor = c_DefBackColor;
		private Color _color = c_DefColor;
		private bool _gridLine;
		private double _markerSize = c_DefMarkerSize;

		/// <summary>
		/// Entries are registered in the order Appearance, BackColor, Color, MarkerSize, GridLine,
		/// which differs from declaration order. Readers assign fields without raising
		/// OnPropertyChanged.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();
		private class PropsTable : PropsTable<Chart2DValueLabel>
		{
			public PropsTable()
			{
				RegisterProp(c_Appearance,
					delegate(C1WriterBase w, Chart2DValueLabel o)
					{
						w.WriteEnum(c_Appearance, o._appearance, c_DefAppearancne);
					},
					delegate(C1ReaderBase r, Chart2DValueLabel o)
					{
						o._appearance = r.ReadEnum<ChartValueLabelAppearance>();
					});
				RegisterProp(c_BackColor,
					delegate(C1WriterBase w, Chart2DValueLabel o)
					{
						w.WriteColor(c_BackColor, o._backColor, c_DefBackColor);
					},
					delegate(C1ReaderBase r, Chart2DValueLabel o)
					{
						o._backColor = r.ReadColor();
					});
				RegisterProp(c_Color,
					delegate(C1WriterBase w, Chart2DValueLabel o)
					{
						w.WriteColor(c_Color, o._color, c_DefColor);
					},
					delegate(C1ReaderBase r, Chart2DValueLabel o)
					{
						o._color = r.ReadColor();
					});
				RegisterProp(c_MarkerSize,
					delegate(C1WriterBase w, Chart2DValueLabel o)
					{
						w.WriteDouble(c_MarkerSize, o._markerSize, c_DefMarkerSize);
					},
					delegate(C1ReaderBase r, Chart2DValueLabel o)
					{
						o._markerSize = r.ReadDouble();
					});
				RegisterProp(c_GridLine,
					delegate(C1WriterBase w, Chart2DValueLabel o)
					{
						w.WriteBool(c_GridLine, o._gridLine, c_DefGridLine);
					},
					delegate(C1ReaderBase r, Chart2DValueLabel o)
					{
						o._gridLine = r.ReadBool();
					});
			}
		}
	}
}
