/*
 * Holds the settings of one chart alarm zone: two colors, four extents, minimum sizes, a group
 * index, a name, a hatch pattern, a shape and visibility. Colors are kept in a private ChartStyle
 * whose base style follows the owning collection's plot area, while every other setting is a plain
 * field. Each public setter returns early when the value is unchanged and otherwise raises
 * OnPropertyChanged. The nested PropsTable maps each serialization name to a write lambda and a
 * read lambda. Reading assigns fields directly, so loading bypasses the setters.
 */
namespace C1.Win.FlexReport.Chart
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using C1.Win.BeldaTor.Serialization;
	using C1.Win.Interop;
	using C1.Win.Localization;

	/// <summary>
	/// Marks a specific range of data (horizontal or vertical) with a colored region across the plot area.
	/// </summary>
	public class ChartAlarmZone : ChartObject
	{
		#region Serialization names
		/// <summary>
		/// Keys used both by PropsTable and as the property names passed to OnPropertyChanged, so
		/// each must stay in step with its property.
		/// </summary>
		private const string
			c_BackColor = "BackColor",
			c_ForeColor = "ForeColor",
			c_FarExtent = "FarExtent",
			c_NearExtent = "NearExtent",
			c_UpperExtent = "UpperExtent",
			c_LowerExtent = "LowerExtent",
			c_GroupIndex = "GroupIndex",
			c_MinHeight = "MinHeight",
			c_MinWidth = "MinWidth",
			c_Name = "Name",
			c_PatternStyle = "PatternStyle",
			c_PatternVisible = "PatternVisible",
			c_Shape = "Shape",
			c_Visible = "Visible";
		#endregion

		#region Properties defaults
		/// <summary>
		/// Default values checked by IsDefault, passed to the writer and used in DefaultValue
		/// attributes; changing one changes all three.
		/// </summary>
		private const double
			c_DefFarExtent = 0,
			c_DefNearExtent = 0,
			c_DefUpperExtent = 0,
			c_DefLowerExtent = 0,
			c_DefMinHeight = 0,
			c_DefMinWidth = 0;

		private const int c_DefGroupIndex = 0;

		private const string c_DefName = "";

		private const ChartHatchStyle
			c_DefPatternStyle = ChartHatchStyle.BackwardDiagonal;

		private const bool
			c_DefPatternVisible = false,
			c_DefVisible = false;

		private const ChartAlarmZoneShape c_DefShape = ChartAlarmZoneShape.Rectangle;

		/// <summary>
		/// Assembly-qualified name given as a string to the TypeConverter attribute on MinHeight
		/// and MinWidth, so this assembly needs no reference to the design assembly.
		/// </summary>
		private const string c_PageUnitConverterType = "C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513";
		#endregion

		#region Fields
		private double _farExtent;
		private double _nearExtent;
		private double _upperExtent;
		private double _lowerExtent;
		private int _groupIndex;
		private double _minHeight;
		private double _minWidth;
		/// <summary>
		/// Only _name and _patternStyle have initializers; the other fields start at the runtime's
		/// zero values.
		/// </summary>
		private string _name = c_DefName;
		private ChartHatchStyle _patternStyle = c_DefPatternStyle;
		private bool _patternVisible;
		private ChartAlarmZoneShape _shape;
		private bool _visible;

		/// <summary>
		/// Owning collection. It is used for the name uniqueness check and for the base style, and
		/// is null while the zone is detached.
		/// </summary>
		private ChartAlarmZonesCollection _parent;

		/// <summary>
		/// Stores BackColor and ForeColor. A color that was never set explicitly is read through
		/// the base style assigned in Parent.
		/// </summary>
		private readonly ChartStyle _style = new ChartStyle();
		#endregion

		#region PropsTable

		/// <summary>
		/// One table is shared by all instances and is handed out by GetPropsTable.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		internal class PropsTable : C1PropsTable<ChartAlarmZone>
		{
			/// <summary>
			/// Registers one pair of lambdas per serialized property. Color writes are guarded by
			/// ShouldSerialize, while the other writes pass the field with its default constant.
			/// </summary>
			public PropsTable()
			{
				RegisterProp(c_BackColor,
					(w, o) =>
					{
						// Only a color set explicitly on this zone is written; a color inherited
						// from the plot area style is left out.
						if (o.ShouldSerializeBackColor())
							w.WriteColor(c_BackColor, o.BackColor);
					},
					(r, o) => { o._style.BackColor = r.ReadColor(); });

				RegisterProp(c_ForeColor,
					(w, o) =>
					{
						if (o.ShouldSerializeForeColor())
							w.WriteColor(c_ForeColor, o.ForeColor);
					},
					(r, o) => { o._style.ForeColor = r.ReadColor(); });

				RegisterProp(c_FarExtent,
					(w, o) => w.WriteDouble(c_FarExtent, o._farExtent, c_DefFarExtent),
					(r, o) => { o._farExtent = r.ReadDouble(); });

				RegisterProp(c_NearExtent,
					(w, o) => w.WriteDouble(c_NearExtent, o._nearExtent, c_DefNearExtent),
					(r, o) => { o._nearExtent = r.ReadDouble(); });

				RegisterProp(c_UpperExtent,
					(w, o) => w.WriteDouble(c_UpperExtent, o._upperExtent, c_DefUpperExtent),
					(r, o) => { o._upperExtent = r.ReadDouble(); });

				RegisterProp(c_LowerExtent,
					(w, o) => w.WriteDouble(c_LowerExtent, o._lowerExtent, c_DefLowerExtent),
					(r, o) => { o._lowerExtent = r.ReadDouble(); });

				RegisterProp(c_MinHeight,
					(w, o) => w.WriteDouble(c_MinHeight, o._minHeight, c_DefMinHeight),
					(r, o) => { o._minHeight = r.ReadDouble(); });

				RegisterProp(c_MinWidth,
					(w, o) => w.WriteDouble(c_MinWidth, o._minWidth, c_DefMinWidth),
					(r, o) => { o._minWidth = r.ReadDouble(); });

				RegisterProp(c_GroupIndex,
					(w, o) => w.WriteInt(c_GroupIndex, o._groupIndex, c_DefGroupIndex),
					(r, o) => { o._groupIndex = r.ReadInt(); });

				// The read lambda skips IsValidName, so a loaded name is not checked against the
				// other zones.
				RegisterProp(c_Name,
					(w, o) => w.WriteString(c_Name, o._name, c_DefName),
					(r, o) => { o._name = r.ReadString(); });

				RegisterProp(c_Visible,
					(w, o) => w.WriteBool(c_Visible, o._visible, c_DefVisible),
					(r, o) => { o._visible = r.ReadBool(); });

				RegisterProp(c_PatternVisible,
					(w, o) => w.WriteBool(c_PatternVisible, o._patternVisible, c_DefPatternVisible),
					(r, o) => { o._patternVisible = r.ReadBool(); });

				RegisterProp(c_PatternStyle,
					(w, o) => w.WriteEnum<ChartHatchStyle>(c_PatternStyle, o._patternStyle, c_DefPatternStyle),
					(r, o) => { o._patternStyle = r.ReadEnum<ChartHatchStyle>(); });

				RegisterProp(c_Shape,
					(w, o) => w.WriteEnum<ChartAlarmZoneShape>(c_Shape, o._shape, c_DefShape),
					(r, o) => { o._shape = r.ReadEnum<ChartAlarmZoneShape>(); });
			}
		}
		#endregion

		#region Object model

		/// <summary>
		/// Gets or sets a reference to the parent ChartAlarmZone object collection.
		/// </summary>
		internal ChartAlarmZonesCollection Parent
		{
			get
			{
				return _parent;
			}
			set
			{
				// The field is assigned first because the next line reads _parent to locate the
				// plot area.
				_parent = value;
				// Chains this zone's style to the plot area's InternalStyle so unset colors fall
				// back to it. A null parent clears the base style.
				_style.SetBaseStyle(_parent == null ? null : _parent.PlotArea.InternalStyle);
			}
		}

		/// <summary>
		/// Gets or sets the background color of the ChartAlarmZone.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAlarmZone.BackColor", "The background color of the ChartAlarmZone."), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public Color BackColor
		{
			get
			{
				return _style.BackColor;
			}
			set
			{
				// The early return happens only when the color is already set locally and equal.
				// Assigning a value that matches the inherited color still stores it, which makes
				// it explicit.
				if (_style.ShouldSerializeBackColor() && C1Colors.AreColorsEqual(_style.BackColor, value))
					return;
				_style.BackColor = value;
				OnPropertyChanged(c_BackColor);
			}
		}

		public bool ShouldSerializeBackColor()
		{
			return _style.ShouldSerializeBackColor();
		}

		/// <summary>
		/// Clears the local color so it falls back to the base style again. The notification is
		/// raised even if nothing was set.
		/// </summary>
		public void ResetBackColor()
		{
			_style.ResetBackColor();
			OnPropertyChanged(c_BackColor);
		}

		/// <summary>
		/// Gets or sets the foreground color of the Chart2DAlarmZone.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAlarmZone.ForeColor", "The foreground color of the Chart2DAlarmZone."), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public Color ForeColor
		{
			get
			{
				return _style.ForeColor;
			}
			set
			{
				// Same rule as BackColor: an equal inherited color is still stored locally.
				if (_style.ShouldSerializeForeColor() && C1Colors.AreColorsEqual(_style.ForeColor, value))
					return;
				_style.ForeColor = value;
				OnPropertyChanged(c_ForeColor);
			}
		}

		public bool ShouldSerializeForeColor()
		{
			return _style.ShouldSerializeForeColor();
		}

		/// <summary>
		/// Falls back to the inherited ForeColor and always notifies.
		/// </summary>
		public void ResetForeColor()
		{
			_style.ResetForeColor();
			OnPropertyChanged(c_ForeColor);
		}

		/// <summary>
		/// Gets or sets the far extent of the ChartAlarmZone in X-axis data coordinates.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAlarmZone.FarExtent", "The far extent of the ChartAlarmZone in X-axis data coordinates.")
		, DefaultValue(c_DefFarExtent), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public double FarExtent
		{
			get
			{
				return _farExtent;
			}
			set
			{
				// Exact double comparison, so only a bit-identical value is skipped. The same
				// pattern is used in the other numeric setters.
				if (_farExtent == value)
					return;
				_farExtent = value;
				OnPropertyChanged(c_FarExtent);
			}
		}

		/// <summary>
		/// Gets or sets the near extent of the ChartAlarmZone in X-axis data coordinates.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAlarmZone.NearExtent", "The near extent of the ChartAlarmZone in X-axis data coordinates.")
		, DefaultValue(c_DefNearExtent), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public double NearExtent
		{
			get
			{
				return _nearExtent;
			}
			set
			{
				if (_nearExtent == value)
					return;
				_nearExtent = value;
				OnPropertyChanged(c_NearExtent);
			}
		}

		/// <summary>
		/// Gets or sets the upper extent of the ChartAlarmZone in Y-axis data coordinates.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAlarmZone.UpperExtent", "The upper extent of the ChartAlarmZone in Y-axis data coordinates.")
		, DefaultValue(c_DefUpperExtent), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public double UpperExtent
		{
			get
			{
				return _upperExtent;
			}
			set
			{
				if (_upperExtent == value)
					return;
				_upperExtent = value;
				OnPropertyChanged(c_UpperExtent);
			}
		}

		/// <summary>
		/// Gets or sets the lower extent of the ChartAlarmZone in Y-axis coordinates.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAlarmZone.LowerExtent", "The lower extent of the ChartAlarmZone in Y-axis data coordinates.")
		, DefaultValue(c_DefLowerExtent), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public double LowerExtent
		{
			get
			{
				return _lowerExtent;
			}
			set
			{
				if (_lowerExtent == value)
					return;
				_lowerExtent = value;
				OnPropertyChanged(c_LowerExtent);
			}
		}

		/// <summary>
		/// Gets or sets the index of the data group of the ChartAlarmZone.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAlarmZone.GroupIndex", "The index of the data group of the ChartAlarmZone.")
		, DefaultValue(c_DefGroupIndex), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public int GroupIndex
		{
			get
			{
				return _groupIndex;
			}
			set
			{
				if (_groupIndex == value)
					return;
				_groupIndex = value;
				OnPropertyChanged(c_GroupIndex);
			}
		}

		/// <summary>
		/// Gets or sets the ChartAlarmZone minimum height, in twips.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAlarmZone.MinHeight", "The ChartAlarmZone minimum height, in twips.")
		, DefaultValue(c_DefMinHeight), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)
		, TypeConverter(c_PageUnitConverterType)]
		public double MinHeight
		{
			get
			{
				return _minHeight;
			}
			set
			{
				if (_minHeight == value)
					return;
				_minHeight = value;
				OnPropertyChanged(c_MinHeight);
			}
		}

		/// <summary>
		/// Gets or sets the ChartAlarmZone minimum width, in twips.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAlarmZone.MinWidth", "Gets or sets the ChartAlarmZone minimum width, in twips.")
		, DefaultValue(c_DefMinWidth), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)
		, TypeConverter(c_PageUnitConverterType)]
		public double MinWidth
		{
			get
			{
				return _minWidth;
			}
			set
			{
				if (_minWidth == value)
					return;
				_minWidth = value;
				OnPropertyChanged(c_MinWidth);
			}
		}

		/// <summary>
		/// Gets or sets the name of the ChartAlarmZone.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAlarmZone.Name", "The name of the ChartAlarmZone.")
		, DefaultValue(c_DefName)]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// Returning before validation stops the zone's own current name from matching
				// itself in IsValidName.
				if (_name == value)
					return;
				// For example, if the parent holds zones named "A" and "B", setting this zone's
				// name to "A" throws. Unlike the other setters, success raises no
				// OnPropertyChanged.
				if (!IsValidName(value))
					throw new ArgumentException(DevStrings.ChartFieldExceptionAlarmZonesUniqueName);
				_name = value;
			}
		}

		/// <summary>
		/// Scans every zone in the parent, this one included, using ordinal case-sensitive
		/// string.Equals. Without a parent, any name is accepted.
		/// </summary>
		private bool IsValidName(string name)
		{
			if (_parent != null)
				foreach (ChartAlarmZone obj in _parent)
					if (string.Equals(obj.Name, name))
						return false;
			return true;
		}

		/// <summary>
		/// Gets or sets the pattern style to be used if <see cref="PatternVisible"/> is true.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAlarmZone.PatternStyle", "The pattern style to be used if PatternVisible is true.")
		, DefaultValue(c_DefPatternStyle), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public ChartHatchStyle PatternStyle
		{
			get
			{
				return _patternStyle;
			}
			set
			{
				if (_patternStyle == value)
					return;
				_patternStyle = value;
				OnPropertyChanged(c_PatternStyle);
			}
		}

		/// <summary>
		/// Indicates whether the specified <see cref="PatternStyle"/> should be used to brush the background
		/// of the ChartAlarmZone.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAlarmZone.PatternVisible", "Indicates whether the specified PatternStyle should be used to brush the background of the ChartAlarmZone.")
		, DefaultValue(c_DefPatternVisible), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public bool PatternVisible
		{
			get
			{
				return _patternVisible;
			}
			set
			{
				if (_patternVisible == value)
					return;
				_patternVisible = value;
				OnPropertyChanged(c_PatternVisible);
			}
		}

		/// <summary>
		/// Gets or sets the shape of the ChartAlarmZone.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAlarmZone.Shape", "The shape of the ChartAlarmZone."), DefaultValue(c_DefShape), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public ChartAlarmZoneShape Shape
		{
			get
			{
				return _shape;
			}
			set
			{
				if (_shape == value)
					return;
				_shape = value;
				OnPropertyChanged(c_Shape);
			}
		}

		/// <summary>
		/// Gets or sets the visibility of the ChartAlarmZone.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAlarmZone.Visible", "The visibility of the ChartAlarmZone.")
		, DefaultValue(c_DefVisible), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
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

		#endregion

		#region Public & Internals

		/// <summary>
		/// True only when the base object, the style and every field equal their defaults. For
		/// example, setting FarExtent to 5 makes it false, and so does setting any color
		/// explicitly.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault && _style.IsDefault
					   && _farExtent == c_DefFarExtent
					   && _nearExtent == c_DefNearExtent
					   && _upperExtent == c_DefUpperExtent
					   && _lowerExtent == c_DefLowerExtent
					   && _groupIndex == c_DefGroupIndex
					   && _minHeight == c_DefMinHeight
					   && _minWidth == c_DefMinWidth
					   && _name == c_DefName
					   && _patternStyle == c_DefPatternStyle
					   && _patternVisible == c_DefPatternVisible
					   && _shape == c_DefShape
					   && _visible == c_DefVisible;
			}
		}

		/// <summary>
		/// The base part is copied first. A source that is not a ChartAlarmZone stops after that,
		/// leaving this zone's own settings unchanged.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			if (!(source is ChartAlarmZone s)) return;

			// Fields are copied directly: no change notifications are raised, the name is not
			// checked for uniqueness, and _parent is left as it was.
			_style.AssignFrom(s._style);
			_farExtent = s._farExtent;
			_nearExtent = s._nearExtent;
			_upperExtent = s._upperExtent;
			_lowerExtent = s._lowerExtent;
			_groupIndex = s._groupIndex;
			_minHeight = s._minHeight;
			_minWidth = s._minWidth;
			_name = s._name;
			_patternStyle = s._patternStyle;
			_patternVisible = s._patternVisible;
			_shape = s._shape;
			_visible = s._visible;
		}

		/// <summary>
		/// Returns the shared static table built in PropsTable's constructor.
		/// </summary>
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
		#endregion
	}
}
