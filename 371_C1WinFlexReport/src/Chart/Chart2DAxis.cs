/*
 * Holds the settings of one axis (X, Y or Y2) of a 2D chart area and raises OnPropertyChanged
 * under a fixed key whenever one of them changes. Its text look comes from a private ChartStyle
 * that inherits from the area's style, and Init sets that style's rotation and alignment according
 * to the axis id. AutoOrigin and Origin are not stored on the axis that exposes them: they are
 * stored on whichever axis OppositeAxis returns at the time of the call. Invert and
 * AdjustCartesianCompass move the compass to a side that suits the area's inversion. Saving and
 * loading go through one static props table of writer and reader pairs.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Serialization;
using C1.Win.Interop;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents an FR2D axis.
	/// </summary>
	public class Chart2DAxis : ChartAxis
	{
		#region ** members
		/// <summary>
		/// Key names passed to OnPropertyChanged and used as the keys of the writer and reader
		/// pairs registered in PropsTable.
		/// </summary>
		private const string c_Compass = "Compass";
		private const string c_Alignment = "Alignment";
		private const string c_AnnoVerticalText = "AnnoVerticatText";
		private const string c_AnnoMethod = "AnnoMethod";
		private const string c_AnnoRotation = "AnnoRotation";
		private const string c_AutoOrigin = "AutoOrigin";
		private const string c_IsLogarithmic = "IsLogarithmic";
		private const string c_Font = "Font";
		private const string c_ForeColor = "ForeColor";
		private const string c_GridMajor = "GridMajor";
		private const string c_GridMinor = "GridMinor";
		private const string c_LogarithmicBase = "LogarithmicBase";
		private const string c_NoAnnoOverlap = "NoAnnoOverlap";
		private const string c_OnTop = "OnTop";
		private const string c_Origin = "Origin";
		private const string c_Reversed = "Reversed";
		private const string c_Rotation = "Rotation";
		private const string c_Thickness = "Thickness";
		private const string c_TickFactorMajor = "TickFactorMajor";
		private const string c_TickFactorMinor = "TickFactorMinor";
		private const string c_TickGauge = "TickGauge";
		private const string c_TickLabels = "TickLabels";
		private const string c_TickMajor = "TickMajor";
		private const string c_TickMinor = "TickMinor";
		private const string c_ValueLabels = "ValueLabels";
		private const string c_VerticalText = "VerticalText";

		/// <summary>
		/// Default values; they match the initial values of the backing fields declared below.
		/// </summary>
		private const bool c_DefAnnoVerticalText = false;
		private const Chart2DAnnotationMethod c_DefAnnoMethod = Chart2DAnnotationMethod.Values;
		private const int c_DefAnnoRotation = 0;
		private const bool c_DefAutoOrigin = true;
		private const bool c_DefIsLogarithmic = false;
		private const double c_DefLogarithmicBase = 10d;
		private const bool c_DefNoAnnoOverlap = false;
		private const bool c_DefOnTop = false;
		private const double c_DefOrigin = 0d;
		private const bool c_DefReversed = false;
		private const double c_DefThickness = 30d;
		private const int c_DefTickFactorMajor = 1;
		private const int c_DefTickFactorMinor = 1;
		private const int c_DefTickGauge = 0;
		private const Chart2DTickLabels c_DefTickLabels = Chart2DTickLabels.NextToAxis;
		private const Chart2DTickMarks c_DefTickMajor = Chart2DTickMarks.Outside;
		private const Chart2DTickMarks c_DefTickMinor = Chart2DTickMarks.Outside;
		
		/// <summary>
		/// The _autoOrigin and _origin on this instance are read and written by the perpendicular
		/// axis's AutoOrigin and Origin properties, not by this axis's own.
		/// </summary>
		private bool _autoOrigin = true;
		private ChartCompass _compass;
		/// <summary>
		/// Fixed at construction. It is the baseline for ShouldSerializeCompass, ResetCompass,
		/// IsDefault and the Compass writer, because the default side depends on the constructor
		/// argument.
		/// </summary>
		private readonly ChartCompass _defCompass;
		/// <summary>
		/// Backs VerticalText, Rotation, ForeColor, Font and Alignment; its base style is the
		/// area's style, set in Init.
		/// </summary>
		private ChartStyle _style;
		private bool _annoVerticalText = false;
		private Chart2DAnnotationMethod _annoMethod = Chart2DAnnotationMethod.Values;
		private int _annoRotation = 0;
		private bool _isLogarithmic = false;
		private Chart2DGridStyle _gridMajor;
		private Chart2DGridStyle _gridMinor;
		private double _logarithmicBase = 10;
		private bool _noAnnoOverlap = false;
		private bool _onTop = false;
		private double _origin = 0;
		private bool _reversed = false;
		private double _thickness = 30;
		private int _tickFactorMajor = 1;
		private int _tickFactorMinor = 1;
		private int _tickGauge = 0;
		private Chart2DTickLabels _tickLabels = Chart2DTickLabels.NextToAxis;
		private Chart2DTickMarks _tickMajor = Chart2DTickMarks.Outside;
		private Chart2DTickMarks _tickMinor = Chart2DTickMarks.Outside;
		private Chart2DValueLabelsCollection _valueLabels;

		/// <summary>
		/// Set to true in Init for Y and Y2 only. It chooses whether Alignment maps onto the
		/// vertical or the horizontal alignment of _style.
		/// </summary>
		private bool _isVertical = false;
		private Chart2DArea _area;
		#endregion

		#region ** constructor
		/// <summary>
		/// The given compass becomes both the current side and the default side. _area must be
		/// assigned before Init runs, because Init reads _area.Style.
		/// </summary>
		internal Chart2DAxis(Chart2DArea area, ChartAxisId axisId, ChartCompass compass)
			: base(area.Chart, axisId)
		{
			_area = area;
			_compass = _defCompass = compass;
			Init();
		}

		/// <summary>
		/// Creates the grid styles, the value label collection and the style, then gives the style
		/// an orientation that depends on the axis id. Last, it hooks the change events of the
		/// nested objects.
		/// </summary>
		private void Init()
		{
			_gridMajor = new Chart2DGridStyle();
			_gridMinor = new Chart2DGridStyle();
			_valueLabels = new Chart2DValueLabelsCollection();

			_style = new ChartStyle();
			// Values that are not set on _style fall back to the area's style.
			_style.SetBaseStyle(_area.Style);

			// X keeps unrotated text aligned to the bottom. Y is rotated 270 and aligned near, and
			// Y2 is rotated 90 and aligned far; both are marked vertical. Any other axis id leaves
			// the style and _isVertical unchanged.
			switch(AxisID)
			{
				case ChartAxisId.X:
					_style.Rotation = ChartRotation.Rotate0;
					_style.VerticalAlignment = ChartAlignVert.Bottom;
					break;
				case ChartAxisId.Y:
					_style.Rotation = ChartRotation.Rotate270;
					_style.HorizontalAlignment = ChartAlignHorz.Near;
					_isVertical = true;
					break;
				case ChartAxisId.Y2:
					_style.Rotation = ChartRotation.Rotate90;
					_style.HorizontalAlignment = ChartAlignHorz.Far;
					_isVertical = true;
					break;
			}
			// Each nested change is raised again as this axis's own property change under its key,
			// so listeners on the axis see edits made inside the font, the grids and the value
			// labels. The font handler is attached to the FontHolder instance that exists at this
			// point.
			_style.Font.PropertyChanged += (s, e) => OnPropertyChanged(c_Font);
			_gridMajor.PropertyChanged += (s, e) => OnPropertyChanged(c_GridMajor);
			_gridMinor.PropertyChanged += (s, e) => OnPropertyChanged(c_GridMinor);
			_valueLabels.CollectionChanged += (s, e) => OnPropertyChanged(c_ValueLabels);
		}
		#endregion

		#region ** public

		/// <summary>
		/// Moves the compass to the matching side after the area's inversion flips. The first
		/// branch runs for X when isInverted is true and for Y or Y2 when it is false. In that
		/// branch North becomes East with one rotation step up, and South becomes West with one
		/// step down. Otherwise East becomes North with a step down, and West becomes South with a
		/// step up. Example: X on South with isInverted true becomes West, and its rotation moves
		/// one step down. Only the field is updated, so no property change is raised.
		/// </summary>
		internal void Invert(bool isInverted)
		{
			var c = Compass;
			var axis = (AxisID == ChartAxisId.X);

			// Both sides are bools, so this tests "X and inverted" or "not X and not inverted"
			// together.
			if (isInverted == axis)
			{
				if (c == ChartCompass.North)
				{
					c = ChartCompass.East;
					this.RotateUp();
				}
				else
					if (c == ChartCompass.South)
					{
						c = ChartCompass.West;
						this.RotateDown();
					}
			}
			else
			{
				if (c == ChartCompass.East)
				{
					c = ChartCompass.North;
					this.RotateDown();
				}
				else
					if (c == ChartCompass.West)
					{
						c = ChartCompass.South;
						this.RotateUp();
					}
			}

			if (this._compass != c)
			{
				this._compass = c;
			}
		}

		/// <summary>
		/// Advances the rotation by one enum position and wraps at the end, so with n values the
		/// last index n-1 becomes 0. The cast of Rotation to int is used as an array index. That
		/// only lines up when the ChartRotation values run from zero with no gaps, because
		/// Enum.GetValues returns them in numeric order.
		/// </summary>
		private void RotateUp()
		{
			var r = (ChartRotation[])Enum.GetValues(typeof(ChartRotation));
			var u1 = (int)this.Rotation;
			var u2 = r.Length;
			u1 = ((u1 + 1)%u2);
			// Writes to the style directly, so the Rotation setter's notification is not raised.
			_style.Rotation = r[u1];
		}

		/// <summary>
		/// Steps the rotation back by one position. Adding the array length before the modulo keeps
		/// the index non-negative, since the C# % operator keeps the sign of a negative operand.
		/// Example with n values: index 0 gives (0 - 1 + n) % n = n - 1.
		/// </summary>
		private void RotateDown()
		{
			var r = (ChartRotation[])Enum.GetValues(typeof(ChartRotation));
			var u1 = (int)this.Rotation;
			var u2 = r.Length;
			u1 = ((u1 - 1 + u2)%u2);
			_style.Rotation = r[u1];
		}
		#endregion

		#region ** implementation

		/// <summary>
		/// Puts the compass back on a side allowed for the area's current inversion, and leaves it
		/// alone if it is already on an allowed side. Not inverted: X on East or West goes to
		/// South, Y on North or South goes to West, and Y2 on North or South goes to East.
		/// Inverted: X on North or South goes to West, Y on East or West goes to South, and Y2 on
		/// East or West goes to North. Y and Y2 are sent to opposite sides. The field is set
		/// directly, so no notification is raised.
		/// </summary>
		internal void AdjustCartesianCompass()
		{
			var isInverted = _area.Inverted;

			switch(AxisID)
			{
				case ChartAxisId.X:
					if (isInverted)
					{
						if (_compass == ChartCompass.North || _compass == ChartCompass.South)
							_compass = ChartCompass.West;
					}
					else
					{
						if (_compass == ChartCompass.East || _compass == ChartCompass.West)
							_compass = ChartCompass.South;
					}
					break;
				case ChartAxisId.Y:
					if (isInverted)
					{
						if (_compass == ChartCompass.East || _compass == ChartCompass.West)
							_compass = ChartCompass.South;
					}
					else
					{
						if (_compass == ChartCompass.North || _compass == ChartCompass.South)
							_compass = ChartCompass.West;
					}
					break;
				case ChartAxisId.Y2:
					if (isInverted)
					{
						if (_compass == ChartCompass.East || _compass == ChartCompass.West)
							_compass = ChartCompass.North;
					}
					else
					{
						if (_compass == ChartCompass.North || _compass == ChartCompass.South)
							_compass = ChartCompass.East;
					}
					break;
			}
		}
		#endregion

		#region ** Chart2DAxis properties

		/// <summary>
		/// Sets or gets the general positioning of the axis.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.Compass", "The general positioning of the axis. X may be set to North/South, Y and Y2 may be set to East/West.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartCompass Compass
		{
			get
			{
				return _compass;
			}
			// The setter does not check the side against the axis orientation;
			// AdjustCartesianCompass performs that coercion. Assigning an equal value returns
			// early, so no duplicate notification is raised.
			set
			{
				if (_compass == value)
					return;
				_compass = value;
				OnPropertyChanged(c_Compass);
			}
		}

		private bool ShouldSerializeCompass()
		{
			return _compass != _defCompass;
		}

		/// <summary>
		/// Goes through the setter, so a notification is raised only if the compass actually
		/// changes.
		/// </summary>
		private void ResetCompass()
		{
			this.Compass = _defCompass;
		}

		/// <summary>
		/// Returns the perpendicular axis. For Y and Y2 this is always X. For X it is Y2 only when
		/// group 0 is hidden or has no series and group 1 is visible with at least one series;
		/// otherwise it is Y. Example: group 0 visible but empty and group 1 visible with 2 series
		/// gives Y2; both groups empty gives Y. The result can change as the chart groups change,
		/// so the axis that holds X's origin settings can change too.
		/// </summary>
		internal Chart2DAxis OppositeAxis
		{
			get
			{
				if (AxisID == ChartAxisId.X)
				{
					var groups = _area.Chart.ChartGroups2D;
					if (!groups.Group0.Visible || groups.Group0.ChartData.SeriesValues.Count == 0)
					{
						if (groups.Group1.Visible && groups.Group1.ChartData.SeriesValues.Count > 0)
							return _area.AxisY2;
					}
					return _area.AxisY;
				}

				return _area.AxisX;
			}
		}

		/// <summary>
		/// Sets or gets whether the axis origin is calculated automatically.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.AutoOrigin", "Specifies whether the axis origin is caculated automatically.")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool AutoOrigin
		{
			get
			{
				// X's value lives on Y or Y2, and the value for Y and Y2 lives on X. Any change
				// notification is therefore raised by the opposite axis, not by this one.
				return OppositeAxis.AutoOriginInternal;
			}
			set
			{
				OppositeAxis.AutoOriginInternal = value;
			}
		}

		/// <summary>
		/// The value this axis holds for its perpendicular axis. The equality check avoids raising
		/// a notification when nothing changes.
		/// </summary>
		internal bool AutoOriginInternal
		{
			get
			{
				return _autoOrigin;
			}
			set
			{
				if (_autoOrigin == value)
					return;
				_autoOrigin = value;
				OnPropertyChanged(c_AutoOrigin);
			}
		}

		/// <summary>
		/// Sets or gets the value on axis where the perpendicular axis is rendered.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.Origin", "The axis origin, the value on axis where the perpendicular axis is rendered.")]
		[DefaultValue(0d)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double Origin
		{
			get
			{
				// Like AutoOrigin, it is stored on OppositeAxis; X's Origin is read from Y or Y2
				// depending on the chart groups at the time of the call.
				return OppositeAxis.OriginInternal;
			}
			set
			{
				OppositeAxis.OriginInternal = value;
			}
		}

		internal double OriginInternal
		{
			get
			{
				return _origin;
			}
			set
			{
				if (_origin == value)
					return;
				_origin = value;
				OnPropertyChanged(c_Origin);
			}
		}

		/// <summary>
		/// Sets or gets whether text is displayed vertically or horizontally
		/// when the axis is horizontal.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.AnnoVerticalText", "Specifies whether annotation text is displayed vertically.")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool AnnoVerticalText
		{
			get
			{
				return _annoVerticalText;
			}
			// The plain setters in this region all follow the same pattern: an equal value returns
			// without notifying; otherwise the field is stored and OnPropertyChanged is raised
			// with the key. They do no range checks, so any value is kept as given.
			set
			{
				if (_annoVerticalText == value)
					return;
				_annoVerticalText = value;
				OnPropertyChanged(c_AnnoVerticalText);
			}
		}

		/// <summary>
		/// Sets or gets the method of annotation used for this axis.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.AnnoMethod", "Specifies the method of annotation.")]
		[DefaultValue(Chart2DAnnotationMethod.Values)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart2DAnnotationMethod AnnoMethod
		{
			get
			{
				return _annoMethod;
			}
			set
			{
				if (_annoMethod == value)
					return;
				_annoMethod = value;
				OnPropertyChanged(c_AnnoMethod);
			}
		}

		/// <summary>
		/// Sets or gets the clockwise angle of rotation, in degrees, for
		/// the axis annotations.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.AnnoRotation", "The clockwise angle of rotation for the axis annotations, in degrees.")]
		[DefaultValue(0)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int AnnoRotation
		{
			get
			{
				return _annoRotation;
			}
			set
			{
				if (_annoRotation == value)
					return;
				_annoRotation = value;
				OnPropertyChanged(c_AnnoRotation);
			}
		}

		/// <summary>
		/// Sets or gets whether the axis is scaled logarithmically.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.IsLogarithmic", "Specifies whether the axis is scaled logarithmically.")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool IsLogarithmic
		{
			get
			{
				return _isLogarithmic;
			}
			set
			{
				if (_isLogarithmic == value)
					return;
				_isLogarithmic = value;
				OnPropertyChanged(c_IsLogarithmic);
			}
		}

		/// <summary>
		/// Contains the styles applied to the primary grid lines generated
		/// by this axis.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.GridMajor", "The major grid lines object.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart2DGridStyle GridMajor
		{
			// Get-only. The instance created in Init is never replaced here, so the
			// PropertyChanged handler hooked there stays attached.
			get
			{
				return _gridMajor;
			}
		}

		/// <summary>
		/// Written only when the grid style differs from its defaults.
		/// </summary>
		private bool ShouldSerializeGridMajor()
		{
			return !_gridMajor.IsDefault;
		}

		/// <summary>
		/// Contains the styles to use when rendering the secondary grid lines
		/// generated by this axis.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.GridMinor", "The minor grid lines object.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart2DGridStyle GridMinor
		{
			get
			{
				return _gridMinor;
			}
		}

		private bool ShouldSerializeGridMinor()
		{
			return !_gridMinor.IsDefault;
		}

		/// <summary>
		/// Sets or gets the base of the logarithmic scale used when the value
		/// of IsLogarithmic is true.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.LogarithmicBase", "The base of the logarithmic scale used. Less than or equal to 1 specifies natural logs.")]
		[DefaultValue(10d)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double LogarithmicBase
		{
			get
			{
				return _logarithmicBase;
			}
			// Any double is accepted; the setter does not check the base.
			set
			{
				if (_logarithmicBase == value)
					return;
				_logarithmicBase = value;
				OnPropertyChanged(c_LogarithmicBase);
			}
		}

		/// <summary>
		/// Sets or gets whether axis annotations are permitted to overlap.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.NoAnnoOverlap", "Specifies whether axis annotations are permitted to overlap.")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool NoAnnoOverlap
		{
			get
			{
				return _noAnnoOverlap;
			}
			set
			{
				if (_noAnnoOverlap == value)
					return;
				_noAnnoOverlap = value;
				OnPropertyChanged(c_NoAnnoOverlap);
			}
		}

		/// <summary>
		/// Sets or gets whether the axis and gridlines appear on top of the
		/// chart image.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.OnTop", "Specifies whether axis and gridlines appear on top of the chart image.")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool OnTop
		{
			get
			{
				return _onTop;
			}
			set
			{
				if (_onTop == value)
					return;
				_onTop = value;
				OnPropertyChanged(c_OnTop);
			}
		}

		/// <summary>
		/// Sets or gets whether the axis is normal or reversed.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.Reversed", "Specifies whether the axis is normal or reversed (ascending or descending).")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Reversed
		{
			get
			{
				return _reversed;
			}
			set
			{
				if (_reversed == value)
					return;
				_reversed = value;
				OnPropertyChanged(c_Reversed);
			}
		}

		/// <summary>
		/// Sets or gets the line thickness, in twips, of the axis.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.Thickness", "The line thickness of the axis, in twips.")]
		[DefaultValue(30d)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
		public double Thickness
		{
			get
			{
				return _thickness;
			}
			// Any double is accepted and stored as given.
			set
			{
				if (_thickness == value)
					return;
				_thickness = value;
				OnPropertyChanged(c_Thickness);
			}
		}

		/// <summary>
		/// Sets or gets an integral factor for major tick mark length.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.TickFactorMajor", "An integral factor for major tick mark length.")]
		[DefaultValue(1)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int TickFactorMajor
		{
			get
			{
				return _tickFactorMajor;
			}
			// Any int is accepted, including zero and negative values.
			set
			{
				if (_tickFactorMajor == value)
					return;
				_tickFactorMajor = value;
				OnPropertyChanged(c_TickFactorMajor);
			}
		}

		/// <summary>
		/// Sets or gets an integral factor for minor tick mark length.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.TickFactorMinor", "An integral factor for minor tick mark length.")]
		[DefaultValue(1)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int TickFactorMinor
		{
			get
			{
				return _tickFactorMinor;
			}
			set
			{
				if (_tickFactorMinor == value)
					return;
				_tickFactorMinor = value;
				OnPropertyChanged(c_TickFactorMinor);
			}
		}

		/// <summary>
		/// Sets or gets the approximate number of intervals delineated by gauge
		/// marks between major tick marks.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.TickGauge", "The approximate number of intervals delineated by gauge marks between major tick marks.")]
		[DefaultValue(0)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int TickGauge
		{
			get
			{
				return _tickGauge;
			}
			// Stored as given; the setter does not limit the gauge count.
			set
			{
				if (_tickGauge == value)
					return;
				_tickGauge = value;
				OnPropertyChanged(c_TickGauge);
			}
		}

		/// <summary>
		/// Sets or gets the placement of the annotation labels relative to
		/// the axis.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.TickLabels", "The placement of the annotation labels relative to the axis.")]
		[DefaultValue(Chart2DTickLabels.NextToAxis)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart2DTickLabels TickLabels
		{
			get
			{
				return _tickLabels;
			}
			set
			{
				if (_tickLabels == value)
					return;
				_tickLabels = value;
				OnPropertyChanged(c_TickLabels);
			}
		}

		/// <summary>
		/// Sets or gets the type of major tick mark.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.TickMajor", "The type of major tick mark.")]
		[DefaultValue(Chart2DTickMarks.Outside)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart2DTickMarks TickMajor
		{
			get
			{
				return _tickMajor;
			}
			set
			{
				if (_tickMajor == value)
					return;
				_tickMajor = value;
				OnPropertyChanged(c_TickMajor);
			}
		}

		/// <summary>
		/// Sets or gets the type of minor tick mark.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.TickMinor", "The type of minor tick mark.")]
		[DefaultValue(Chart2DTickMarks.Outside)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart2DTickMarks TickMinor
		{
			get
			{
				return _tickMinor;
			}
			set
			{
				if (_tickMinor == value)
					return;
				_tickMinor = value;
				OnPropertyChanged(c_TickMinor);
			}
		}

		/// <summary>
		/// Contains the Chart2DValueLabels objects.
		/// The collection is always valid.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.ValueLabels", "The Chart2DValueLabels collection for this axis.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart2DValueLabelsCollection ValueLabels
		{
			// Get-only and created once in Init, so the collection is never null and its
			// CollectionChanged handler stays attached.
			get
			{
				return _valueLabels;
			}
		}

		/// <summary>
		/// An empty collection is not written; one or more labels cause it to be written.
		/// </summary>
		private bool ShouldSerializeValueLabels()
		{
			return _valueLabels.Count > 0;
		}

		/// <summary>
		/// Sets or gets whether the axis label is rendered vertically by the control.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.VerticalText", "Specifies whether the label text is displayed vertically.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool VerticalText
		{
			get
			{
				return _style.VerticalText;
			}
			set
			{
				// The early return applies only when the style already holds its own equal value.
				// If the value is only inherited, assigning the same value still stores it on the
				// style and raises a change, which makes it serializable.
				if (_style.ShouldSerializeVerticalText() && _style.VerticalText == value)
					return;
				_style.VerticalText = value;
				OnPropertyChanged(c_VerticalText);
			}
		}

		/// <summary>
		/// Returns whether the default value of the VerticalText property was changed.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeVerticalText()
		{
			return _style.ShouldSerializeVerticalText();
		}

		/// <summary>
		/// Resets the VerticalText property to its default value.
		/// </summary>
		public void ResetVerticalText()
		{
			_style.ResetVerticalText();
			OnPropertyChanged(c_VerticalText);
		}

		/// <summary>
		/// Sets or gets the rotational orientation of the textual caption of the axis.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.Rotation", "The rotational orientation of the textual caption of the axis.")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public ChartRotation Rotation
		{
			get
			{
				return _style.Rotation;
			}
			set
			{
				// Same rule as VerticalText: an inherited rotation is made explicit even when the
				// value assigned is equal to it.
				if (_style.ShouldSerializeRotation() && _style.Rotation == value)
					return;
				_style.Rotation = value;
				OnPropertyChanged(c_Rotation);
			}
		}

		/// <summary>
		/// Returns whether the default value of the Rotation property was changed.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeRotation()
		{
			return _style.ShouldSerializeRotation();
		}

		/// <summary>
		/// Resets the Rotation property to its default value.
		/// </summary>
		public void ResetRotation()
		{
			_style.ResetRotation();
			OnPropertyChanged(c_Rotation);
		}

		/// <summary>
		/// Sets or gets the color of the axis line
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.ForeColor", "The foreground color. Used to set the color of the axis line and annotations.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Color ForeColor
		{
			get
			{
				return _style.ForeColor;
			}
			set
			{
				// Colors are compared with C1Colors.AreColorsEqual. As with the other style-backed
				// setters, an inherited color is stored explicitly even if it is equal.
				if (_style.ShouldSerializeForeColor() && C1Colors.AreColorsEqual(_style.ForeColor, value))
					return;
				_style.ForeColor = value;
				OnPropertyChanged(c_ForeColor);
			}
		}

		/// <summary>
		/// Returns whether the default value of the ForeColor property was changed.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeForeColor()
		{
			return _style.ShouldSerializeForeColor();
		}

		/// <summary>
		/// Resets the ForeColor property to its default value.
		/// </summary>
		public void ResetForeColor()
		{
			_style.ResetForeColor();
			OnPropertyChanged(c_ForeColor);
		}

		/// <summary>
		/// Sets or gets the FontHolder object.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.Font", "The FontHolder object.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public FontHolder Font
		{
			get
			{
				return _style.Font;
			}
			set
			{
				// No equality check; every assignment raises the Font change.
				_style.Font = value;
				OnPropertyChanged(c_Font);
			}
		}

		/// <summary>
		/// Returns whether the default value of the Font property was changed.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeFont()
		{
			return _style.ShouldSerializeFont();
		}

		/// <summary>
		/// Resets the Font property to its default value.
		/// </summary>
		public void ResetFont()
		{
			_style.ResetFont();
			OnPropertyChanged(c_Font);
		}

		/// <summary>
		/// Sets or gets the text alignment within the axis display.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DAxis.Alignment", "The text alignment within the axis display.")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public ChartAxisAlignment Alignment
		{
			// For Y and Y2 the value maps from the style's vertical alignment, and for X from its
			// horizontal alignment. Vertical: Bottom is Near, Top is Far, anything else is Center.
			// Horizontal: Near is Near, Far is Far, anything else is Center.
			get
			{
				return !_isVertical ? HorzToAlignment() : VertToAlignment();
			}
			set
			{
				// Skips only when the relevant style alignment is already set explicitly and maps
				// to the same value; an inherited alignment is always written.
				if (this.ShouldSerializeAlignment() && Alignment == value)
					return;

				// Any value other than Near or Far becomes Center on the style.
				if (_isVertical)
					VertFromAlignment(value);
				else
					HorzFromAlignment(value);

				OnPropertyChanged(c_Alignment);
			}
		}

		/// <summary>
		/// Looks at the same style alignment that Alignment maps to, so an X axis ignores its
		/// vertical alignment here.
		/// </summary>
		internal bool ShouldSerializeAlignment()
		{
			return _isVertical ? _style.ShouldSerializeVerticalAlignment() : _style.ShouldSerializeHorizontalAlignment();
		}

		/// <summary>
		/// Clears only the alignment used for this axis's orientation, then notifies.
		/// </summary>
		void ResetAlignment()
		{
			if (_isVertical)
				_style.ResetVerticalAlignment();
			else
				_style.ResetHorizontalAlignment();
			OnPropertyChanged(c_Alignment);
		}

		/// <summary>
		/// Example: a Y axis whose style has VerticalAlignment Top reports Far.
		/// </summary>
		ChartAxisAlignment VertToAlignment()
		{
			if (_style.VerticalAlignment == ChartAlignVert.Bottom)
				return ChartAxisAlignment.Near;
			if (_style.VerticalAlignment == ChartAlignVert.Top)
				return ChartAxisAlignment.Far;
			return ChartAxisAlignment.Center;
		}

		ChartAxisAlignment HorzToAlignment()
		{
			if (_style.HorizontalAlignment == ChartAlignHorz.Near)
				return ChartAxisAlignment.Near;
			if (_style.HorizontalAlignment == ChartAlignHorz.Far)
				return ChartAxisAlignment.Far;
			return ChartAxisAlignment.Center;
		}

		/// <summary>
		/// Inverse of VertToAlignment: Near goes to Bottom, Far goes to Top, anything else goes to
		/// Center.
		/// </summary>
		void VertFromAlignment(ChartAxisAlignment sa)
		{
			if (sa == ChartAxisAlignment.Near)
				_style.VerticalAlignment = ChartAlignVert.Bottom;
			else if (sa == ChartAxisAlignment.Far)
				_style.VerticalAlignment = ChartAlignVert.Top;
			else
				_style.VerticalAlignment = ChartAlignVert.Center;
		}

		/// <summary>
		/// Inverse of HorzToAlignment, with Center as the fallback.
		/// </summary>
		void HorzFromAlignment(ChartAxisAlignment sa)
		{
			if (sa == ChartAxisAlignment.Near)
				_style.HorizontalAlignment = ChartAlignHorz.Near;
			else if (sa == ChartAxisAlignment.Far)
				_style.HorizontalAlignment = ChartAlignHorz.Far;
			else
				_style.HorizontalAlignment = ChartAlignHorz.Center;
		}

		#endregion

		#region ** internal
		/// <summary>
		/// True only when the base part and every setting match their defaults. AutoOrigin and
		/// Origin are read through OppositeAxis, so this axis's default state depends on fields
		/// held by its perpendicular axis. The compass is compared with the per-instance
		/// _defCompass; ValueLabels counts as default when it is empty.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault
					&& _compass == _defCompass
					&& this.AutoOrigin
					&& this.Origin == 0
					&& _style.IsDefault
					&& !_annoVerticalText
					&& _annoMethod == Chart2DAnnotationMethod.Values
					&& _annoRotation == 0
					&& !_isLogarithmic
					&& _logarithmicBase == c_DefLogarithmicBase
					&& !_noAnnoOverlap
					&& !_onTop
					&& !_reversed
					&& _thickness == c_DefThickness
					&& _tickFactorMajor == 1
					&& _tickFactorMinor == 1
					&& _tickGauge == 0
					&& _tickLabels == Chart2DTickLabels.NextToAxis
					&& _tickMajor == Chart2DTickMarks.Outside
					&& _tickMinor == Chart2DTickMarks.Outside
					&& _gridMajor.IsDefault
					&& _gridMinor.IsDefault
					&& !this.ShouldSerializeValueLabels()
					;
			}
		}

		/// <exclude/>
		public override void AssignFrom(ChartObject source)
		{
			// Copies the base part first, and stops there if the source is not a Chart2DAxis.
			base.AssignFrom(source);

			var src = source as Chart2DAxis;

			if (src == null)
				return;

			// Reads the source's public AutoOrigin and Origin, which come from the source's
			// opposite axis. They are written straight into this axis's opposite axis, so the
			// origin stays attached to the same perpendicular pairing.
			this.OppositeAxis._autoOrigin = src.AutoOrigin;
			this.OppositeAxis._origin = src.Origin;
			// All fields are assigned directly, so no property change is raised during the copy.
			// _defCompass and _isVertical keep this axis's own values.
			_style.AssignFrom(src._style);
			_compass = src._compass;
			_annoVerticalText = src._annoVerticalText;
			_annoMethod = src._annoMethod;
			_annoRotation = src._annoRotation;
			_isLogarithmic = src._isLogarithmic;
			_logarithmicBase = src._logarithmicBase;
			_noAnnoOverlap = src._noAnnoOverlap;
			_onTop = src._onTop;
			_reversed = src._reversed;
			_thickness = src._thickness;
			_tickFactorMajor = src._tickFactorMajor;
			_tickFactorMinor = src._tickFactorMinor;
			_tickGauge = src._tickGauge;
			_tickLabels = src._tickLabels;
			_tickMajor = src._tickMajor;
			_tickMinor = src._tickMinor;
			// Nested objects are filled in place rather than replaced, which keeps the change
			// handlers hooked up in Init.
			_gridMajor.AssignFrom(src._gridMajor);
			_gridMinor.AssignFrom(src._gridMinor);
			_valueLabels.AssignFrom(src._valueLabels);
		}

		/// <summary>
		/// One table shared by every instance and built once. Each entry pairs a key with a writer
		/// and a reader.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : ChartAxis.PropsTable<Chart2DAxis>
		{
			/// <summary>
			/// Writers for plain fields pass the default value alongside the current one. Writers
			/// for style-backed values and nested objects write only when the matching
			/// ShouldSerialize method returns true. Most readers assign fields directly without
			/// raising notifications.
			/// </summary>
			public PropsTable()
			{

				this.RegisterProp(c_AutoOrigin,
					(w, o) => w.WriteBool(c_AutoOrigin, o.AutoOrigin, true),
					(r, o) => o.OppositeAxis._autoOrigin = r.ReadBool());

				this.RegisterProp(c_Origin,
					(w, o) => w.WriteDouble(c_Origin, o.Origin, 0),
					(r, o) => o.OppositeAxis._origin = r.ReadDouble());

				this.RegisterProp(c_Compass,
					(w, o) => w.WriteEnum(c_Compass, o._compass, o._defCompass),
					(r, o) => o._compass = r.ReadEnum<ChartCompass>());

				this.RegisterProp(c_AnnoVerticalText,
					(w, o) => w.WriteBool(c_AnnoVerticalText, o._annoVerticalText, false),
					(r, o) => o._annoVerticalText = r.ReadBool());

				this.RegisterProp(c_AnnoMethod,
					(w, o) => w.WriteEnum(c_AnnoMethod, o._annoMethod, Chart2DAnnotationMethod.Values),
					(r, o) => o._annoMethod = r.ReadEnum<Chart2DAnnotationMethod>());

				this.RegisterProp(c_IsLogarithmic,
					(w, o) => w.WriteBool(c_IsLogarithmic, o._isLogarithmic, false),
					(r, o) => o._isLogarithmic = r.ReadBool());

				this.RegisterProp(c_LogarithmicBase,
					(w, o) => w.WriteDouble(c_LogarithmicBase, o._logarithmicBase, c_DefLogarithmicBase),
					(r, o) => o._logarithmicBase = r.ReadDouble());

				this.RegisterProp(c_TickLabels,
					(w, o) => w.WriteEnum(c_TickLabels, o._tickLabels, Chart2DTickLabels.NextToAxis),
					(r, o) => o._tickLabels = r.ReadEnum<Chart2DTickLabels>());

				this.RegisterProp(c_TickMajor,
					(w, o) => w.WriteEnum(c_TickMajor, o._tickMajor, Chart2DTickMarks.Outside),
					(r, o) => o._tickMajor = r.ReadEnum<Chart2DTickMarks>());

				this.RegisterProp(c_TickMinor,
					(w, o) => w.WriteEnum(c_TickMinor, o._tickMinor, Chart2DTickMarks.Outside),
					(r, o) => o._tickMinor = r.ReadEnum<Chart2DTickMarks>());

				this.RegisterProp(c_NoAnnoOverlap,
					(w, o) => w.WriteBool(c_NoAnnoOverlap, o._noAnnoOverlap, false),
					(r, o) => o._noAnnoOverlap = r.ReadBool());

				this.RegisterProp(c_OnTop,
					(w, o) => w.WriteBool(c_OnTop, o._onTop, false),
					(r, o) => o._onTop = r.ReadBool());

				this.RegisterProp(c_Reversed,
					(w, o) => w.WriteBool(c_Reversed, o._reversed, false),
					(r, o) => o._reversed = r.ReadBool());

				this.RegisterProp(c_AnnoRotation,
					(w, o) => w.WriteInt(c_AnnoRotation, o._annoRotation, 0),
					(r, o) => o._annoRotation = r.ReadInt());

				this.RegisterProp(c_Thickness,
					(w, o) => w.WriteDouble(c_Thickness, o._thickness, c_DefThickness),
					(r, o) => o._thickness = r.ReadDouble());

				this.RegisterProp(c_TickFactorMajor,
					(w, o) => w.WriteInt(c_TickFactorMajor, o._tickFactorMajor, 1),
					(r, o) => o._tickFactorMajor = r.ReadInt());

				this.RegisterProp(c_TickFactorMinor,
					(w, o) => w.WriteInt(c_TickFactorMinor, o._tickFactorMinor, 1),
					(r, o) => o._tickFactorMinor = r.ReadInt());

				this.RegisterProp(c_TickGauge,
					(w, o) => w.WriteInt(c_TickGauge, o._tickGauge, 0),
					(r, o) => o._tickGauge = r.ReadInt());

				this.RegisterProp(c_Alignment,
					(w, o) => { if (o.ShouldSerializeAlignment()) w.WriteEnum(c_Alignment, o.Alignment); },
					(r, o) => o.Alignment = r.ReadEnum<ChartAxisAlignment>());

				this.RegisterProp(c_Rotation,
					(w, o) => { if (o.ShouldSerializeRotation()) w.WriteEnum(c_Rotation, o.Rotation); },
					(r, o) => o._style.Rotation = r.ReadEnum<ChartRotation>());

				this.RegisterProp(c_ForeColor,
					(w, o) => { if (o.ShouldSerializeForeColor()) w.WriteColor(c_ForeColor, o.ForeColor); },
					(r, o) => o._style.ForeColor = r.ReadColor());

				this.RegisterProp(c_VerticalText,
					(w, o) => { if (o.ShouldSerializeVerticalText()) w.WriteBool(c_VerticalText, o.VerticalText); },
					(r, o) => o._style.VerticalText = r.ReadBool());

				this.RegisterProp(c_Font,
					(w, o) => { if (o.ShouldSerializeFont()) w.WriteFont(c_Font, o.Font); },
					(r, o) => r.ReadFont(o._style.Font));

				this.RegisterProp(c_GridMajor,
					(w, o) => { if (o.ShouldSerializeGridMajor()) w.WriteObject(c_GridMajor, o._gridMajor); },
					(r, o) => r.ReadObject(o._gridMajor));

				this.RegisterProp(c_GridMinor,
					(w, o) => { if (o.ShouldSerializeGridMinor()) w.WriteObject(c_GridMinor, o._gridMinor); },
					(r, o) => r.ReadObject(o._gridMinor));

				this.RegisterProp(c_ValueLabels,
					(w, o) => { if (o.ShouldSerializeValueLabels()) w.WriteCollection(c_ValueLabels, o._valueLabels); },
					(r, o) => r.ReadCollection(o._valueLabels));
			}
		}

		/// <summary>
		/// Returns the shared static table.
		/// </summary>
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
		#endregion
	}
}
