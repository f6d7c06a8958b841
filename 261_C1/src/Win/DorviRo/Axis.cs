using System;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

using C1.Util;
using C1.Util.Localization;
using C1.Win.DorviRo.Designer;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Contains the axis appearance and configuration information for one of the chart axes (X, Y or Y2).
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.HiddenPropsTypeConverter))]
    public class Axis 
	{

		#region Serialized properties...

		/// <summary>
		/// This is the persisted integer form of OnTop. OnTop itself is hidden from designer
		/// serialization, so this is the only place that state is saved.
		/// </summary>
		[DefaultValue(0)]
		[XmlAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal int _onTop
		{
			get { return app.Plot3DState(); }
			set { app.Plot3DState(value); }
		}

		/// <summary>
		/// Gets or sets whether axis and gridlines appear on top of the chart image.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets whether axis and gridlines appear on top of the chart image")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool OnTop 
		{
			get { return app.Plot3D(); }
			set { app.Plot3D(value); }
		}

		/// <summary>
		/// Gets or sets the general positioning of the axis. X may be
		/// set to North/South, Y and Y2 may be set to East/West
		/// </summary>
		[Editor(typeof(AxisCompassEditor), typeof(UITypeEditor))]
		[C1Description("Gets or sets the general positioning of the axis.  X may be set to North/South, Y and Y2 may be set to East/West")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public CompassEnum Compass 
		{
			get 
			{ 
				return app.AxisCompass();
			}
			// Two paths. An Axis built with the parameterless constructor stores any value as
			// given. An Axis wrapping an existing model checks the value against the axis
			// orientation first.
			set 
			{
				if (IsDirectCompass)
				{
					app.AxisCompass(value);
					return;
				}

				// North and South are accepted for a horizontal axis, and East and West for a
				// vertical one. A circular chart accepts all four. Any other combination is
				// ignored without an error. For example, setting East on a non-circular X axis
				// leaves the current compass and style alignment as they were.
				bool isVert = app.IsVerticalAxis();
				bool isCircular = app.IsCircular();

				// This starts as the current compass, so a rejected value or an unlisted enum
				// member writes nothing back.
				CompassEnum newCompass = app.AxisCompass();

				switch(value) 
				{
					case CompassEnum.North:
						if (!isVert || isCircular) 
						{
							// The style alignment is changed together with the compass, so both
							// stay consistent for accepted values.
							app.Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Top;
							newCompass = value;
						}
						break;
					case CompassEnum.South:
						if (!isVert || isCircular) 
						{
							app.Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Bottom;
							newCompass = value;
						}
						break;
					case CompassEnum.East:
						if (isVert || isCircular) 
						{
							app.Style.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Far;
							newCompass = value;
						}
						break;
					case CompassEnum.West:
						if (isVert || isCircular) 
						{
							app.Style.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Near;
							newCompass = value;
						}
						break;
				}
				// The model is written only when the compass actually changes.
				if (app.AxisCompass() != newCompass)
					app.AxisCompass(newCompass);
			}
		}

		/// <summary>
		/// Gets or sets the axis visibility.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("Gets or sets the axis visibility")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public bool Visible
		{
			get { return app.Visible; }
			set { app.Visible = value;}
		}

		/// <summary>
		/// Gets or sets whether the axis is logarithmic.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("Gets or sets whether the axis is logarithmic")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public bool IsLogarithmic 
		{
			get 
			{ 
				return app.Logarithmic();
			}
			set 
			{
				app.Logarithmic(value);
			}
		}

		/// <summary>
		/// Gets or sets the axis origin.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets the axis origin.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double Origin 
		{
			get 
			{ 
				// This axis's origin is stored as the crossing value of the paired axis, not of
				// this axis. The matching _Origin and _AutoOrigin below persist each axis's own
				// crossing state, so Origin and AutoOrigin are hidden from serialization to avoid
				// writing the same value twice.
				return app.GetPairedAxis().CrossingValue();
			}
			set 
			{
				app.GetPairedAxis().CrossingValue(value);
			}
		}

		/// <summary>
		/// Gets or sets whether the axis origin is calculated automatically.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets whether the axis origin is calculated automatically.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoOrigin 
		{
			get { return app.GetPairedAxis().IsAutoCrossing(); }
			set { app.GetPairedAxis().IsAutoCrossing(value); }
		}

		/// <summary>
		/// This is the serialized form of this axis's own crossing value. Loading it sets the
		/// Origin seen through the paired axis.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(0)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal double _Origin
		{
			get { return app.CrossingValue(); }
			set { app.CrossingValue(value); }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerialize_Origin()
		{
			// An automatic crossing value is recomputed, so it is persisted only when automatic
			// crossing is off.
			if (_AutoOrigin) return false;
			return true;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[XmlAttribute]
		[DefaultValue(true)]
		internal bool _AutoOrigin
		{
			get { return app.IsAutoCrossing(); }
			set { app.IsAutoCrossing(value); }
		}

		/// <summary>
		/// Gets or sets the base of the logarithmic scale used. Less than or equal to
		/// 1 specifies natural logs.
		/// </summary>
		[DefaultValue(10.0)]
		[C1Description("Gets or sets the base of the logarithmic scale used.  Less than or equal to 1 specifies natural logs.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public double LogarithmicBase 
		{
			get 
			{ 
				return app.LogBase();
			}
			set 
			{
				app.LogBase(value);
			}
		}

		#endregion // Serialized properties...

		#region Non-serialized properties...

		/// <summary>
		/// Gets the rectangle of the axis title.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public Rectangle GetTitleRectangle()
		{
			return new Rectangle(Model.m_location, Model.m_size);
		}

		/// <summary>
		/// Gets the rectangle representing the axis bounds
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public Rectangle GetAxisRect()
		{
			// For an X axis on a circular chart, the plot rectangle is returned instead of the
			// axis rectangle.
			if (app.IsXAxis() && app.IsCircular())
				return app.GetPlotRect();
			return app._rect;
		}

		#endregion // Non-serialized properties...

		#region Appearance properties...

		[RefreshProperties(RefreshProperties.Repaint)]
        [TabProperty("Appearance")]
		[XmlAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets the forecolor.  Inherits from the ChartArea.")]
		public Color ForeColor
		{
			get { return app.Style.ForeColor; }
			set { app.Style.ForeColor = value;}
		}

        /// <summary>
        /// Determines if the ForeColor is different from inherited one.
        /// </summary>
        /// <returns>True if different, False otherwise.</returns>
        public bool ShouldSerializeForeColor()
        {
            // Persisted only when the style holds its own color rather than one inherited from the
            // chart area.
            return app.Style.ShouldSerializeForeColor();
        }

        /// <summary>
        /// Reset the ForeColor property to its default value (inherited).
        /// </summary>
        public void ResetForeColor()
        {
            app.Style.ResetForeColor();
        }

		[RefreshProperties(RefreshProperties.Repaint)]
        [TabProperty("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets the font object.  Inherits from the ChartArea.")]
		public Font Font
		{
			get { return app.Style.Font; }
			set { app.Style.Font = value;}
		}

        /// <summary>
        /// Determines if the Font is different from inherited one.
        /// </summary>
        /// <returns>True if different, False otherwise.</returns>
        public bool ShouldSerializeFont()
		{
			// Persisted only when the style holds its own font rather than one inherited from the
			// chart area.
			return app.Style.ShouldSerializeFont();
		}

        /// <summary>
        /// Reset the Font property to its default value (inherited).
        /// </summary>
        public void ResetFont()
		{
			app.Style.ResetFont();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Gets or sets the text alignment within the axis display.  Inherits from the ChartArea.")]
		public StringAlignment Alignment
		{
			get { return app.GetLabelAlignment(); }
			set { app.SetLabelAlignment(value);   }
		}

		/// <summary>
		/// Alignment has no DefaultValue attribute, so this method and ResetAlignment define Center
		/// as the default. Both must use the same value.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAlignment()
		{
			return (app.GetLabelAlignment() != StringAlignment.Center);
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAlignment()
		{
			app.SetLabelAlignment(StringAlignment.Center);
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets the rotational orientation of the textual caption of the axis")]
		public RotationEnum Rotation
		{
			// This is a cast between two different RotationEnum types. Both directions depend on
			// their underlying values matching.
			get { return (RotationEnum)app.Style.Rotation; }
			set { 
				app.Style.Rotation = (C1.Util.Styles.RotationEnum)value;
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		[TabProperty("Appearance")]
		[C1Description("Gets or sets the textual caption of the axis")]
		public string Text
		{
			get { return app.Text; }
			set { app.Text = value;}
		}
		
		#endregion // Appearance properties...

		#region Orientation and location...

		/// <summary>
		/// Max and Min carry no DefaultValue attribute and no ShouldSerialize method, so the
		/// designer always writes them.
		/// </summary>
		[C1Description("Gets or sets the maximum value of the axis")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public double Max
		{
			get { return app.Max(); }
			set { app.Max(value); }
		}

		[C1Description("Gets or sets the minimum value of the axis")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public double Min
		{
			get { return app.Min(); }
			set { app.Min(value); }
		}

		#endregion Orientation and location...

		#region Annotation

		/// <summary>
		/// Gets the axis name (X, Y or Y2)
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets the axis name (X, Y or Y2)")]
		public string Name
		{
			// Name and ToString return the same model name, so the designer shows the axis by its
			// name.
			get { return app.Name(); }
		}

		/// <summary>
		///  Gets the axis name.
		/// </summary>
		public override string ToString()
		{
			return app.Name();
		}

		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Gets or sets the clockwise angle of rotation for the axis annotations")]
		public int AnnotationRotation
		{
			get { return app.AnnotationRotation(); }
			set { app.AnnotationRotation(value); }
		}

		/// <summary>
		/// Gets or sets the annotation format.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Gets or sets the annotation format")]
		public virtual FormatEnum AnnoFormat
		{
			get { return app.AnnoFormat(); }
			set { app.AnnoFormat(value); }
		}

		/// <summary>
		/// AnnoFormat has no DefaultValue attribute, so NumericGeneral is the default here.
		/// ResetAnnoFormat must use the same value.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAnnoFormat()
		{
			return (app.AnnoFormat() != FormatEnum.NumericGeneral);
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAnnoFormat()
		{
			app.AnnoFormat(FormatEnum.NumericGeneral);
		}

		/// <summary>
		/// Gets or sets the annotation format string used with manual formats.
		/// </summary>
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the annotation format string used with manual formats")]
		public virtual string AnnoFormatString
		{
			get { return app.AnnoFormatString(); }
			set { app.AnnoFormatString(value); }
		}

		/// <summary>
		/// Gets or sets whether the annotation text is displayed vertically.
		/// AnnoVerticalText allows some double byte characters to be rendered
		/// from top to bottom instead of left to right. For single byte characters
		/// AnnoVerticalText appears as rotated text, 90 degrees in the clockwise direction.
		/// </summary>
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets whether the annotation text is displayed vertically.  AnnoVerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters AnnoVerticalText appears as rotated text, 90 degrees in the clockwise direction.")]
		public virtual bool AnnoVerticalText
		{
			get { return app.AnnoVerticalText(); }
			set { app.AnnoVerticalText(value); }
		}

		/// <summary>
		/// Gets or sets whether the label text is displayed vertically.
		/// VerticalText allows some double byte characters to be rendered
		/// from top to bottom instead of left to right. For single byte characters
		/// VerticalText appears as rotated text, 90 degrees in the clockwise direction.
		/// </summary>
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets whether the label text is displayed vertically.  VerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters VerticalText appears as rotated text, 90 degrees in the clockwise direction.")]
		public virtual bool VerticalText
		{
			get { return app.VerticalText(); }
			set { app.VerticalText(value); }
		}

		#endregion Annotation

		#region Axis style

		/// <summary>
        /// Gets or sets the thickness of the axis in pixels
		/// </summary>
		[DefaultValue(2)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Get or sets the thickness of the axis in pixels")]
		public int Thickness
		{
			get { return app.LineWidth(); }
			set { app.LineWidth(value); }
		}

		/// <summary>
		/// Gets or sets whether the axis is normal or reversed (ascending or descending).
		/// </summary>
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Get or sets whether the axis is normal or reversed (ascending or descending)")]
		public bool Reversed
		{
			get { return app.Reversed(); }
			set { app.Reversed(value); }
		}

		/// <summary>
		/// Gets or sets the units between major tick marks. Setting this value
		/// turns off AutoMajor.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Gets or sets the units between major tick marks. Setting this value turns off AutoMajor.")]
		public double UnitMajor
		{
			// The tick spacing is read straight from the model. When AutoMajor is on, the value
			// read back can differ from the value last set.
			get { return app.MajorUnit(); }
			set { app.MajorUnit(value); }
		}

		/// <summary>
		/// Gets or sets the units between minor tick marks. Setting this value
		/// turns off AutoMinor.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Gets or sets the units between minor tick marks. Setting this value turns off AutoMinor.")]
		public double UnitMinor
		{
			get { return app.MinorUnit(); }
			set { app.MinorUnit(value); }
		}

		/// <summary>
		/// Get or sets whether major tick mark values are calculated automatically.
		/// Values are calculated automatically by default.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Get or sets whether major tick mark values are calculated automatically")]
		public bool AutoMajor
		{
			get { return app.AutoMajor(); }
			set { app.AutoMajor(value); }
		}

		/// <summary>
		/// Get or sets whether minor tick mark values are calculated automatically.
		/// Values are calculated automatically by default.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Get or sets whether minor tick mark values are calculated automatically")]
		public bool AutoMinor
		{
			get { return app.AutoMinor(); }
			set { app.AutoMinor(value); }
		}

		/// <summary>
		/// Gets or sets whether the axis maximum value is calculated automatically.
		/// The value is calculated automatically by default.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Gets or sets whether the axis maximum value is calculated automatically")]
		public bool AutoMax
		{
			get { return app.AutoMax(); }
			set { app.AutoMax(value); }
		}

		/// <summary>
		/// Gets or sets whether the axis minimum value is calculated automatically.
		/// The value is calculated automatically by default.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Gets or sets whether the axis minimum value is calculated automatically")]
		public bool AutoMin
		{
			get { return app.AutoMin(); }
			set { app.AutoMin(value); }
		}

		/// <summary>
		/// Gets or sets the type of major tick mark.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Gets or sets the type of major tick mark")]
		public TickMarksEnum TickMajor
		{
			get { return app.MajorTickMarks(); }
			set { app.MajorTickMarks(value); }
		}

		/// <summary>
		/// Outside is the default for major tick marks. It must match ResetTickMajor so that a
		/// reset value is not persisted.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTickMajor()
		{
			return (app.MajorTickMarks() != TickMarksEnum.Outside);
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTickMajor()
		{
			app.MajorTickMarks(TickMarksEnum.Outside);
		}

		/// <summary>
		/// Gets or sets the type of minor tick mark.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Gets or sets the type of minor tick mark")]
		public TickMarksEnum TickMinor
		{
			get { return app.MinorTickMarks(); }
			set { app.MinorTickMarks(value); }
		}

		/// <summary>
		/// Outside is the default for minor tick marks. It must match ResetTickMinor.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTickMinor()
		{
			return (app.MinorTickMarks() != TickMarksEnum.Outside);
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTickMinor()
		{
			app.MinorTickMarks(TickMarksEnum.Outside);
		}


		/// <summary>
		/// Gets or sets an integral factor for major tick mark length.
		/// </summary>
		[DefaultValue(1)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Gets or sets an integral factor for major tick mark length.")]
		public int TickFactorMajor
		{
			get { return app.MajorTickLength(); }
			set { app.MajorTickLength(value); }
		}

		/// <summary>
		/// Gets or sets an integral factor for minor tick mark length.
		/// </summary>
		[DefaultValue(1)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Gets or sets an integral factor for minor tick mark length.")]
		public int TickFactorMinor
		{
			get { return app.MinorTickLength(); }
			set { app.MinorTickLength(value); }
		}

		/// <summary>
		/// Gets or sets the approximate number of intervals delineated by
		/// gauge marks between major tick marks.
		/// </summary>
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Gets or sets the approximate number of intervals delineated by gauge marks between major tick marks.")]
		public int TickGauge
		{
			// TickGauge is stored in the model as the minor tick count.
			get { return app.MinorTickCount(); }
			set { app.MinorTickCount(value); }
		}

		/// <summary>
		/// Gets or sets whether axis annotations are permitted to overlap.
		/// </summary>
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Gets or sets whether axis annotations are permitted to overlap.")]
		public bool NoAnnoOverlap
		{
			get { return app.AvoidOverlap(); }
			set { app.AvoidOverlap(value); }
		}

		/// <summary>
		/// Gets or sets the placement of the annotation labels relative to the axis.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Gets or sets the placement of the annotation labels relative to the axis.")]
		public TickLabelsEnum TickLabels
		{
			get { return app.TickLabels(); }
			set { app.TickLabels(value); }
		}

		/// <summary>
		/// NextToAxis is the default label placement. It must match ResetTickLabels.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTickLabels()
		{
			return (app.TickLabels() != TickLabelsEnum.NextToAxis);
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTickLabels()
		{
			app.TickLabels(TickLabelsEnum.NextToAxis);
		}

		/// <summary>
		/// Gets or sets the major grid lines object.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the major grid lines object")]
		public ChartGridStyle GridMajor
		{
			get { return app.MajorGrid(); }
			set { app.MajorGrid(value); }
		}

		/// <summary>
		/// A grid is persisted only when its model reports a non-default state. No Reset method
		/// exists, so the designer cannot reset this property.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGridMajor()
		{
			return (!app.MajorGrid().IsDefault);
		}

		/// <summary>
		/// Gets or sets the minor grid lines object.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the minor grid lines object")]
		public ChartGridStyle GridMinor
		{
			get { return app.MinorGrid(); }
			set { app.MinorGrid(value); }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGridMinor()
		{
			return (!app.MinorGrid().IsDefault);
		}

		/// <summary>
		/// Gets or sets the method of annotation
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Gets or sets the method of annotation")]
		public AnnotationMethodEnum AnnoMethod
		{
			get { return app.AnnotationMethod(); }
			set { app.AnnotationMethod(value); }
		}

		/// <summary>
		/// Values is the default annotation method. It must match ResetAnnoMethod.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAnnoMethod()
		{
			return (AnnotationMethodEnum.Values != app.AnnotationMethod());
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAnnoMethod()
		{
			app.AnnotationMethod(AnnotationMethodEnum.Values);
		}

		/// <summary>
		/// Gets the ValueLabels collection for this axis.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.DorviRoBase.ItemType(typeof(ValueLabel))]
		[C1Description("Gets the ValueLabels collection for this axis")]
		public ValueLabelsCollection ValueLabels 
		{
			get { return app.ValueLabels(); }
		}
		#endregion // Axis style

		#region DataRows Support

		/// <summary>
		/// Gets the axis scroll bar.
		/// </summary>
		[C1Description("Gets the axis scroll bar.")]
		public AxisScrollBar ScrollBar
		{
			get { return app.ScrollBar(); }
		}

		/// <summary>
		/// ScrollBar is read-only for callers. This internal property gives the serializer a setter
		/// for the same model object.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal AxisScrollBar ScrollBarRef
		{
			get { return app.ScrollBar(); }
			set { app.ScrollBar(value); }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSB()
		{
			// True only when a scroll bar exists and differs from its default state. A null scroll
			// bar is never persisted.
			return ((ScrollBarRef != null) && (!ScrollBarRef.IsDefaultState()));
		}

		#endregion

		#region Axis constructors and internals...

		internal Axis2 app;
		internal bool IsDirectCompass;

		#endregion

		#region Internal code...

		/// <summary>
		/// This constructor creates a standalone model and turns on unchecked compass assignment.
		/// The wrapping constructor below leaves IsDirectCompass false.
		/// </summary>
		internal Axis()
		{
			app = new Axis2();
			IsDirectCompass = true;
		}

		internal Axis(Axis2 axis)
		{
			app = axis;
		}

		/// <summary>
		/// Model and app are the same instance. Changes made through either one are seen by the
		/// other.
		/// </summary>
		internal Axis2 Model
		{
			get { return app; }
		}

		internal static Axis FromModel(Axis2 axis)
		{
			// A null model gives a null wrapper, not an empty Axis.
			return axis == null ? null : new Axis(axis);
		}

		#endregion

		#region Auto Min / Max API

		/// <summary>
		/// The range is passed as objects, so values that are not double can be supplied. Their
		/// conversion is done by the model.
		/// </summary>
		public void SetMinMax(object newMin, object newMax) 
		{
			app.SetRangeFromObjects(newMin, newMax);
		}

		public object GetMin() 
		{
			return app.GetMinValue();
		}

		/// <summary>
		/// Returns the minimum converted by the model to the requested type.
		/// </summary>
		public object GetMin(Type t) 
		{
            return app.GetMinAs(t);
		}

		public object GetMax() 
		{
			return app.GetMaxValue();
		}

		/// <summary>
		/// Returns the maximum converted by the model to the requested type.
		/// </summary>
		public object GetMax(Type t) 
		{
            return app.GetMaxAs(t);
		}

		/// <summary>
		/// This supplies the compass editor with the two facts the Compass setter checks: whether
		/// the chart is Cartesian and whether the axis is vertical.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void getAxisCompassEditorInfo(ref bool isCartesian, ref bool isVertical)
		{
			isCartesian = app.IsCartesian();
			isVertical  = app.IsVerticalAxis();
		}
        #endregion

		#region WM Localization support for HTML designer

		/// <summary>
		/// Gets or sets a tool tip for the Axis.
		/// </summary>
		[DefaultValue("")]
		public string TooltipText
		{
			get {return app.TooltipText; }
			set {app.TooltipText=value; }
		}
	
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetHiddenProperties()
		{
			// With no web chart, no property is reported as hidden. Otherwise TooltipText is
			// listed.
			if (app.GetChart().m_webChart == null) return null;
			return new string[] {
									"TooltipText",
								};
		}

		#endregion
	}
}
