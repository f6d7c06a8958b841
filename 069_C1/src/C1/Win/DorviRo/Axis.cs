/*
 * Wraps a ChartAxis core in a public Axis type for the designer. Nearly every property is a
 * pass-through to a getter/setter pair on Core. The only state the wrapper holds is the Core
 * reference and the IsSimpleCompass flag. The paired ShouldSerializeX and ResetX methods follow
 * the component-model naming convention that the Windows Forms designer and property grid look up
 * by name. They decide whether a value is persisted and what Reset restores. Several public
 * properties are hidden from designer serialization; state such as the crossing value, the layer
 * state and the scroll bar is persisted through internal counterparts instead.
 */
namespace C1.Win.DorviRo
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using C1.Win.DorviRoBase;

	/// <summary>
	/// Axis is a thin view over Core. Two wrappers built by FromCore on the same ChartAxis read and
	/// write the same underlying state.
	/// </summary>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public class Axis
	{
		/// <summary>
		/// The core is stored by reference when passed to the constructor, so every edit made
		/// through this wrapper lands directly on that ChartAxis.
		/// </summary>
		internal ChartAxis Core;
		/// <summary>
		/// Picks the plain path in the Compass setter. Only the parameterless constructor sets it
		/// to true. Wrappers built from an existing core keep the default false and go through the
		/// alignment-based compass logic.
		/// </summary>
		internal bool IsSimpleCompass;

		internal Axis()
		{
			this.Core = new ChartAxis();
			IsSimpleCompass = true;
		}

		/// <summary>
		/// Wraps an existing core and leaves IsSimpleCompass false, so Compass changes on this
		/// wrapper are checked against the axis orientation.
		/// </summary>
		internal Axis(ChartAxis axis)
		{
			this.Core = axis;
		}

		internal ChartAxis _axis
		{
			get
			{
				return this.Core;
			}
		}

		/// <summary>
		/// A null core yields null rather than a wrapper around nothing. Each call builds a fresh
		/// wrapper, so results for the same core are not reference-equal.
		/// </summary>
		internal static Axis FromCore(ChartAxis _Axis)
		{
			if (_Axis == null) return null;
			else return new Axis(_Axis);
		}
		/// <summary>
		/// Get the location of the AxisScale.
		/// Only useful after a chart is drawn.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public Rectangle GetAxisRect()
		{
			// An X axis that is also circular reports the whole plot rectangle. Every other axis,
			// including a circular axis that is not X, reports the rectangle stored in the core's
			// _rect.
			if (Core.IsXAxis() && Core.IsCircular())
				return Core.PlotRectangle();
			else
				return Core._rect;
		}

		//Style Properties
		[ChartDescription("Gets or sets the forecolor.  Inherits from the ChartArea.")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

		public Color ForeColor
		{
			get
			{
				return this.Core.Style.ForeColor;
			}
			set
			{
				this.Core.Style.ForeColor = value;
			}
		}

		/// <summary>
		/// True only when the style holds its own fore color, as reported by HasForeColor;
		/// ResetForeColor clears that local value again.
		/// </summary>
		public bool ShouldSerializeForeColor()
		{
			return this.Core.Style.HasForeColor();
		}

		public void ResetForeColor()
		{
			this.Core.Style.ResetForeColor();

		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ChartDescription("Gets or sets the font object.  Inherits from the ChartArea.")]
		public System.Drawing.Font Font
		{
			get
			{
				return this.Core.Style.Font;
			}
			set
			{
				this.Core.Style.Font = value;
			}
		}

		/// <summary>
		/// Same pattern as the fore color: the font is persisted only when the style reports a
		/// locally set one.
		/// </summary>
		public bool ShouldSerializeFont()
		{
			return this.Core.Style.HasFont();

		}

		public void ResetFont()
		{
			this.Core.Style.ResetFont();
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ChartDescription("Gets or sets the text alignment within the axis display.  Inherits from the ChartArea.")]
		[XmlAttribute]
		public StringAlignment Alignment
		{
			get
			{
				return this.Core.TextAlignment();
			}
			set
			{
				this.Core.SetTextAlignment(value);
			}
		}

		/// <summary>
		/// Center is the alignment treated as default: it is never persisted, and ResetAlignment
		/// restores it.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAlignment()
		{
			return this.Core.TextAlignment() != StringAlignment.Center;
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAlignment()
		{
			this.Core.SetTextAlignment(StringAlignment.Center);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[ChartDescription("Gets or sets the rotational orientation of the textual caption of the axis")]
		public RotationEnum Rotation
		{
			get
			{
				// The public and style RotationEnum types are converted by casting, which carries
				// the numeric value across. Their members must therefore keep matching underlying
				// values in both directions.
				return (RotationEnum)(this.Core.Style.Rotation);
			}
			set
			{
				this.Core.Style.Rotation = (C1.Util.Styles.RotationEnum)value;
			}
		}

		[ChartDescription("Gets or sets the textual caption of the axis")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		public String Text
		{
			get 
			{
				return this.Core.Text;
			}
			set 
			{
				this.Core.Text = value;
			}
		}


		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[ChartDescription("Gets or sets the maximum value of the axis")]
		public Double Max
		{
			get 
			{
				return this.Core.Maximum();
			}
			set 
			{
				this.Core.SetMaximum(value);
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets or sets the minimum value of the axis")]
		[XmlAttribute]
		public Double Min
		{
			get 
			{
				return this.Core.Minimum();
			}
			set 
			{
				this.Core.SetMinimum(value);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ChartDescription("Gets the axis name (X, Y or Y2)")]
		public String Name
		{
			get 
			{
				return this.Core.GetAxisName();
			}
		}

		public override string ToString()
		{
			return this.Core.GetAxisName();
		}
		/// <summary>
		/// Gets or sets the clockwise angle of rotation for the axis annotations
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(0)]
		[XmlAttribute]
		[ChartDescription("Gets or sets the clockwise angle of rotation for the axis annotations")]
		public int AnnotationRotation
		{
			get 
			{
				return this.Core.AnnotationRotation();
			}
			set 
			{
				this.Core.SetAnnotationRotation(value);
			}
		}
		/// <summary>
		/// Gets or sets the format of the axis annotation
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[ChartDescription("Gets or sets the annotation format")]
		public virtual FormatEnum AnnoFormat
		{
			get 
			{
				return this.Core.AnnotationFormat();
			}
			set 
			{
				this.Core.SetAnnotationFormat(value);
			}
		}
		/// <summary>
		/// NumericGeneral is the annotation format treated as default, both for persistence and for
		/// reset.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeAnnoFormat()
		{
			return (this.Core.AnnotationFormat() != FormatEnum.NumericGeneral);
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public void ResetAnnoFormat()
		{
			this.Core.SetAnnotationFormat(FormatEnum.NumericGeneral);
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		[ChartDescription("Gets or sets the annotation format string used with manual formats")]
		public virtual String AnnoFormatString
		{
			get 
			{
				return this.Core.AnnotationFormatString();
			}
			set 
			{
				this.Core.SetAnnotationFormatString(value);
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(2)]
		[XmlAttribute]
		[ChartDescription("Get or sets the thickness of the axis in pixels")]
		public int Thickness
		{
			get 
			{
				return this.Core.GetLineWidth();
			}
			set 
			{
				this.Core.SetLineWidth(value);
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[DefaultValue(false)]
		[ChartDescription("Get or sets whether the axis is normal or reversed (ascending or descending)")]
		public bool Reversed
		{
			get 
			{
				return this.Core.IsReversed();
			}
			set 
			{
				this.Core.SetReversed(value);
			}
		}

		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets or sets the units between major tick marks. Setting this value turns off AutoMajor.")]
		public double UnitMajor
		{
			get 
			{
				return this.Core.MajorUnit();
			}
			set 
			{
				this.Core.SetMajorUnit(value);
			}
		}

		[XmlAttribute]
		[ChartDescription("Gets or sets the units between minor tick marks. Setting this value turns off AutoMinor.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double UnitMinor
		{
			get 
			{
				return this.Core.MinorUnit();
			}
			set 
			{
				this.Core.SetMinorUnit(value);
			}
		}

		[ChartDescription("Get or sets whether major tickmark values are calculated automatically")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public bool AutoMajor
		{
			get 
			{
				return this.Core.AutoMajorUnit();
			}
			set 
			{
				this.Core.SetAutoMajorUnit(value);
			}
		}

		[XmlAttribute]
		[ChartDescription("Get or sets whether minor tickmark values are calculated automatically")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoMinor
		{
			get 
			{
				return this.Core.AutoMinorUnit();
			}
			set 
			{
				this.Core.SetAutoMinorUnit(value);
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[ChartDescription("Gets or sets whether the axis maximum value is calculated automatically")]
		public bool AutoMax
		{
			get 
			{
				return this.Core.AutoMin();
			}
			set 
			{
				this.Core.SetAutoMin(value);
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[ChartDescription("Gets or sets whether the axis minimum value is calculated automatically")]
		public bool AutoMin
		{
			get 
			{
				return this.Core.AutoMax();
			}
			set 
			{
				this.Core.SetAutoMax(value);
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[ChartDescription("Gets or sets the type of major tickmark")]
		public TickMarksEnum TickMajor
		{
			get 
			{
				return this.Core.MajorTickMarks();
			}
			set 
			{
				this.Core.SetMajorTickMarks(value);
			}
		}

		/// <summary>
		/// Outside is the major tick style treated as default; any other style is persisted, and
		/// reset returns to Outside.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTickMajor()
		{
			return (this.Core.MajorTickMarks() != TickMarksEnum.Outside);
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTickMajor()
		{
			this.Core.SetMajorTickMarks(TickMarksEnum.Outside);
		}

		[XmlAttribute]
		[ChartDescription("Gets or sets the type of minor tickmark")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public TickMarksEnum TickMinor
		{
			get 
			{
				return this.Core.MinorTickMarks();
			}
			set 
			{
				this.Core.SetMinorTickMarks(value);
			}
		}

		/// <summary>
		/// As for major ticks, Outside is the default minor tick style for persistence and reset.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTickMinor()
		{
			return (this.Core.MinorTickMarks() != TickMarksEnum.Outside);
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTickMinor()
		{
			this.Core.SetMinorTickMarks(TickMarksEnum.Outside);
		}

		[ChartDescription("Gets or sets the placement of the annotation labels relative the axis (currently not implemented)")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public TickLabelsEnum TickLabels
		{
			get 
			{
				return this.Core.TickLabels();
			}
			set 
			{
				this.Core.SetTickLabels(value);
			}
		}
		/// <summary>
		/// NextToAxis is the label placement treated as default for persistence and reset.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTickLabels()
		{
			return (this.Core.TickLabels() != TickLabelsEnum.NextToAxis);
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTickLabels()
		{
			this.Core.SetTickLabels(TickLabelsEnum.NextToAxis);
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets or sets the major grid lines object")]
		public ChartGridStyle GridMajor
		{
			get 
			{
				return this.Core.MajorGridStyle();
			}
			set 
			{
				this.Core.SetMajorGridStyle(value);
			}
		}

		[ChartDescription("Gets or sets the minor grid lines object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ChartGridStyle GridMinor
		{
			get 
			{
				return this.Core.MinorGridStyle();
			}
			set 
			{
				this.Core.SetMinorGridStyle(value);
			}
		}

		[ChartDescription("Gets or sets the method of annotation")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public AnnotationMethodEnum AnnoMethod
		{
			get 
			{
				return this.Core.AnnotationMethod();
			}
			set 
			{
				this.Core.SetAnnotationMethod(value);
			}
		}

		/// <summary>
		/// Values is the annotation method treated as default; only other methods are persisted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeAnnoMethod()
		{
			return this.Core.AnnotationMethod() != AnnotationMethodEnum.Values;
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public void ResetAnnoMethod()
		{
			this.Core.SetAnnotationMethod(AnnotationMethodEnum.Values);
		}

		/// <summary>
		/// Read-only: the collection comes from the core and is edited in place. Content visibility
		/// makes the designer serialize the items inside it rather than assign a new collection.
		/// </summary>
		[CollectionElementType(typeof(ValueLabel))]
		[ChartDescription("Gets the ValueLabels collection for this axis")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ValueLabelsCollection ValueLabels
		{
			get
			{
				return this.Core.ValueLabelsList();
			}
		}

		/// <summary>
		/// Internal integer layer state of the core, exposed to serialization. Because of
		/// DefaultValue(0), a value of zero is not written out.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(0)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal int _onTop
		{
			get
			{
				return this.Core.LayerState();
			}
			set
			{
				this.Core.SetLayerState(value);
			}
		}
		[ChartDescription("Gets or sets whether axis and gridlines appear on top of the chart image")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool OnTop
		{
			get
			{
				return this.Core.HasDepth();
			}
			set
			{
				this.Core.SetDepth(value);
			}

		}

		[ChartDescription("Gets or sets the general positioning of the axis.  X may be set to North/South, Y and Y2 may be set to East/West")]
		[XmlAttribute]
		[Editor(typeof(AxisCompassEditor), typeof(UITypeEditor))]
		[RefreshProperties (RefreshProperties.Repaint)]
		public CompassEnum Compass
		{
			get {return this.Core.Compass2(); }
			set
			{
				// A standalone axis built by the parameterless constructor hands the value
				// straight to the core with no orientation checks.
				if (IsSimpleCompass)
				{
					this.Core.SetCompass(value);
					return;
				}
				// vert takes IsHorizontal() as it stands, and cart takes IsCircular(). comp starts
				// as the current compass, so a rejected direction leaves it unchanged.
				bool vert = this.Core.IsHorizontal();
				bool cart = this.Core.IsCircular();
				CompassEnum comp = this.Core.Compass2();
				switch (value)
				{
					// North and South are accepted when IsHorizontal() is false or the axis is
					// circular; East and West when IsHorizontal() is true or the axis is circular.
					// An accepted value also sets the matching style alignment (North Top, South
					// Bottom, East Far, West Near). For example, with IsHorizontal() true on a
					// non-circular axis, setting North changes neither the alignment nor the
					// compass.
					case CompassEnum.North:
						if (!vert || cart)
						{
							this.Core.Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Top;
							comp = value;
						}
						break;
					case CompassEnum.South:
						if (!vert || cart)	//Same as above set Verticalalignment on axis which equates to compass direction
						{
							this.Core.Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Bottom;
							comp = value;
						}
						break;
					case CompassEnum.East:
						if (vert || cart)   //Same as above set Horizontalalignment on axis which equates to compass direction
						{
							this.Core.Style.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Far;
							comp = value;
						}
						break;
					case CompassEnum.West:
						if (vert || cart)
						{
							this.Core.Style.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Near;
							comp = value;
						}
						break;
				}
				// SetCompass runs only on a real change. When the accepted value already equals
				// the current compass, the alignment has still been written above, but SetCompass
				// is skipped.
				if (this.Core.Compass2() != comp)
					this.Core.SetCompass(comp);	

			}
		}
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(true)]
		[ChartDescription("Gets or sets the axis visibility")]
		[XmlAttribute]
		public bool Visible
		{
			get 
			{
				return this.Core.Visible;
			}
			set 
			{
				this.Core.Visible = value;
			}
		}

		[XmlAttribute]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets or sets whether the axis is logarithmic")]
		public bool IsLogarithmic
		{
			get 
			{
				return this.Core.IsLogScale();
			}
			set 
			{
				this.Core.SetLogScale(value);
			}
		}

		/// <summary>
		/// Origin is read from and written to OppositeAxis().CrossingValue, not this axis's own
		/// core. It is hidden from serialization; the persisted crossing value is the one each core
		/// exposes through _Origin.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ChartDescription("Gets or sets the axis origin.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double Origin
		{
			get
			{
				return this.Core.OppositeAxis().CrossingValue();
			}
			set
			{
				this.Core.OppositeAxis().SetCrossingValue(value);
			}
		}

		/// <summary>
		/// Like Origin, this flag lives on the opposite axis's core, so toggling it here changes
		/// how the other axis's crossing is chosen.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets or sets whether the axis origin is calculated automatically.")]
		public bool AutoOrigin
		{
			get
			{
				return this.Core.OppositeAxis().IsAutoCrossing();
			}
			set
			{
				this.Core.OppositeAxis().SetAutoCrossing(value);
			}
		}

		/// <summary>
		/// This internal pair holds this core's own crossing value and auto flag. That is the same
		/// state another axis reaches through Origin and AutoOrigin when this core is its
		/// OppositeAxis().
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(0)]
		[XmlAttribute]
		internal double _Origin
		{
			get
			{
				return this.Core.CrossingValue();
			}
			set
			{
				this.Core.SetCrossingValue(value);
			}
		}
		/// <summary>
		/// The crossing value is written only while auto crossing is off; with auto crossing on,
		/// _Origin is left out of the serialized output.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerialize_Origin()
		{
			return !this._AutoOrigin;
		}
		[DefaultValue(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[XmlAttribute]
		internal bool _AutoOrigin
		{
			get
			{
				return this.Core.IsAutoCrossing();
			}
			set
			{
				this.Core.SetAutoCrossing(value);
			}
		}

		[DefaultValue(10.0)]
		[XmlAttribute]
		[ChartDescription("Gets or sets the base of the logarithmic scale used.  Less than or equal to 1 specifies natural logs.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double LogarithmicBase
		{
			get 
			{
				return this.Core.GetLogBase();
			}
			set 
			{
				this.Core.SetLogBase(value);
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public Rectangle GetTitleRectangle()
		{
			// The title rectangle is built from the core's stored m_location and m_size, so it
			// reflects whatever the core last placed there.
			return new Rectangle(this._axis.m_location, this._axis.m_size);
		}
		/// <summary>
		/// Both bounds are handed to the core together in one call, as untyped objects. GetMin and
		/// GetMax read them back, and their Type overloads ask the core for the value as that type.
		/// </summary>
		public void SetMinMax(Object newMin, Object newMax)
		{
			this.Core.SetRangeFromObjects(newMin, newMax);
		}
		public Object GetMin()
		{
			return this.Core.MinimumValue();
		}
		public Object GetMin(System.Type t)
		{
			return this.Core.GetMinimumValue(t);
		}
		public Object GetMax()
		{
			return this.Core.MaximumValue();
		}
		public Object GetMax(System.Type t)
		{
			return this.Core.GetMaximumValue(t);
		}
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public void getAxisCompassEditorInfo(ref bool isCartesian, ref bool isVertical)
		{
			// Reports the flags through ref parameters. isCartesian comes from IsCartesian(), and
			// isVertical receives IsHorizontal() as it stands, the same call the Compass setter
			// stores in vert.
			isCartesian = this.Core.IsCartesian();
			isVertical = this.Core.IsHorizontal();
		}
		[ChartDescription("Gets the axis scroll bar.")]
		public AxisScrollBar ScrollBar
		{
			get {return this.Core.ScrollBar();}
		}
		/// <summary>
		/// Settable, serialized counterpart of the read-only public ScrollBar; both read the same
		/// core scroll bar.
		/// </summary>
		[XmlAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal AxisScrollBar ScrollBarInternal
		{
			get {return this.Core.ScrollBar();}
			set {this.Core.SetScrollBar(value);}
		}
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeSB()
		{
			// True only when a scroll bar exists and its settings differ from the defaults; a null
			// scroll bar is never persisted.
			return (this.ScrollBarInternal != null && !this.ScrollBarInternal.HasDefaultSettings());
		}
		[DefaultValue("")]
		public string TooltipText
		{
			get {
				return this.Core.TooltipText;
			}
			set {
				this.Core.TooltipText = value;
			}

		}

	}
}
