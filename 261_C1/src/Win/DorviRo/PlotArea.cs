namespace C1.Win.DorviRo
{
	using System.Drawing;
	using System.Drawing.Design;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Xml.Serialization;

	using C1.Win.DorviRo.Util;
	using C1.Win.DorviRoBase;
	using C1.Util.Localization;
	using C1.Util.Styles;
	using C1.Util;
	/// <summary>
	/// PlotArea
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRo.PlotAreaTypeConverter))]
	public class PlotArea
	{
		internal ChartContext Data;

		internal PlotArea()
		{
			// The parameterless constructor builds a detached context with no owners, so a
			// PlotArea made this way never affects a chart.
			Data = new ChartContext(null, null, null);
		}
		internal PlotArea(ChartContext data)
		{
			Data = data;
		}

		/// <summary>
		/// Same object as Data, kept under a second name for callers that use it.
		/// </summary>
		internal ChartContext _plotarea
		{
			get
			{
				return Data;
			}
		}

		/// <summary>
		/// Returns null for a null context instead of a wrapper around null, so callers can test
		/// for absence and never reach a wrapper whose properties would all fail.
		/// </summary>
		static internal PlotArea Wrap(ChartContext data)
		{
			if (data == null)
			{
				return null;
			}
			return new PlotArea(data);
		}

		/// <summary>
		/// Gets the location of the PlotArea in the chart control client coordinate.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets the location of the PlotArea in chart control client coordinates.")]
		public Point Location
		{
			// Read-only: this is the laid-out position; set LocationDefault to change where the
			// area goes.
			get
			{
				return Data.Location;
			}
		}

		/// <summary>
		/// Gets the size of the PlotArea in the chart control client coordinate.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets the size of the PlotArea in chart control client coordinates.")]
		public Size Size
		{
			// Read-only laid-out size; SizeDefault is the settable counterpart.
			get
			{
				return Data.Size;
			}
		}

		/// <summary>
		/// Gets or sets the default location of the PlotArea.  Negative values will allow auto positioning.
		/// </summary>
		[DefaultValue(typeof(Point), "-1,-1"),RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets or sets the default location of the PlotArea.  Negative values will allow autopositioning.")]
		public Point LocationDefault
		{
			get
			{
				return Data.LocationDefault;
			}
			// A negative coordinate, such as the default -1,-1, leaves that dimension to automatic
			// positioning.
			set
			{
				Data.LocationDefault = value;
			}
		}
		/// <summary>
		/// Gets or sets the default size of the PlotArea.  Negative values will allow auto positioning.
		/// </summary>
		[DefaultValue(typeof(Size), "-1,-1")]
		[RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets or sets the default size of the PlotArea.  Negative values will allow autopositioning.")]
		public Size SizeDefault
		{
			get
			{
				return Data.SizeDefault;
			}
			set
			{
				Data.SizeDefault = value;
			}
		}

		/// <summary>
		/// Gets or sets the backcolor of the PlotArea.  Inherits from the ChartArea.
		/// </summary>
		/// <remarks>The <b>PlotArea.BackColor</b> property represents the background color of the plot area.</remarks>
		/// <seealso cref="C1.Win.DorviRo.ChartArea.BackColor"/>
		[RefreshProperties(RefreshProperties.Repaint), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),LocalizedDescription("Gets or sets the backcolor of the PlotArea.  Inherits from the ChartArea.")]
		public Color BackColor
		{
			get
			{
				return Data.Style.BackColor;
			}
			// Setting a value stores a local colour that overrides the one inherited from the
			// ChartArea until ResetBackColor is called.
			set
			{
				Data.Style.BackColor = value;
			}
		}
		/// <summary>
		/// Determines whether to persist the BackColor property to source depending on its 
		/// value (used by the Visual Studio designer).  Setting of this property
		/// is never actually serialized
		/// </summary>
		public bool ShouldSerializeBackColor()
		{
			// Persists only when a local value is stored, so an inherited colour is never written
			// to designer code.
			return Data.Style.HasBackColor();
		}
		/// <summary>
		/// Resets the BackColor property to its inherited state (used by the designer only) 
		/// </summary>
		public void ResetBackColor()
		{
			Data.Style.ResetBackColor();
		}

		/// <summary>
		/// Gets or sets the forecolor of the PlotArea.  Inherits from the ChartArea.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),LocalizedDescription("Gets or sets the forecolor of the PlotArea.  Inherits from the ChartArea.")]
		public Color ForeColor
		{
			get
			{
				return Data.Style.ForeColor;
			}
			// The border colour follows the fore colour, so a box drawn later by Boxed uses the
			// same colour.
			set
			{
				Data.Style.ForeColor = value;
				Data.Style.Border.Color = value;
			}
		}

		/// <summary>
		/// Determines whether to persist the ForeColor property to source depending on its 
		/// value (used by the Visual Studio designer).  Setting of this property
		/// is never actually serialized
		/// </summary>
		public bool ShouldSerializeForeColor()
		{
			return Data.Style.HasForeColor();
		}
		/// <summary>
		/// Resets the ForeColor property to its inherited state (used by the designer only) 
		/// </summary>
		public void ResetForeColor()
		{
			Data.Style.ResetForeColor();
			// After the reset, the border is brought back in step with the now-inherited fore
			// colour; reversing these two steps would leave the old colour on the border.
			Data.Style.Border.Color = Data.Style.ForeColor;
		}

		/// <summary>
		/// Gets or sets the whether the PlotArea background is opaque.  Inherits from the ChartArea.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), LocalizedDescription("Gets or sets the whether the PlotArea background is opaque.  Inherits from the ChartArea.")]
		public bool Opaque
		{
			get
			{
				return Data.Style.Opaque;
			}
			set
			{
				Data.Style.Opaque = value;
			}
		}
		/// <summary>
		/// Determines whether to persist the Opaque property to source depending on its 
		/// value (used by the Visual Studio designer).  Setting of this property
		/// is never actually serialized
		/// </summary>
		public bool ShouldSerializeOpaque()
		{
			return Data.Style.HasOpaque();
		}
		/// <summary>
		/// Resets the Opaque property to its inherited state (used by the designer only) 
		/// </summary>
		public void ResetOpaque()
		{
			Data.Style.ResetOpaque();
		}


		/// <summary>
		/// Gets or sets the whether the PlotArea is enclosed in a box (solid border)
		/// </summary>
		/// <remarks>
		/// <para>When <b>Boxed</b> is TRUE, the plot area will be enclosed in a solid border
		/// using the color specified by the <see cref="C1.Win.DorviRo.PlotArea.ForeColor"/> property</para>
		/// <para>Setting the value of <b>Boxed</b> to false will remove the border.</para>
		/// </remarks>
		[RefreshProperties(RefreshProperties.Repaint), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), LocalizedDescription("Gets or sets the whether the PlotArea is enclosed in a box (solid border)")]
		public bool Boxed
		{
			get
			{
				return Data.Style.Border.BorderStyle != C1.Win.DorviRoBase.BorderStyleEnum.None;
			}
			// Only a change of state does anything: setting true on an area that is already boxed
			// keeps its current thickness, style and colour.
			set
			{
				baseChartBorder border = Data.Style.Border;
				bool old = border.BorderStyle != C1.Win.DorviRoBase.BorderStyleEnum.None;
				if (value != old)
				{
					if (value)
					{
						// Turning the box on always gives a one-pixel solid border in the current
						// fore colour, replacing whatever the border held before.
						border.Thickness = 1;
						border.BorderStyle = C1.Win.DorviRoBase.BorderStyleEnum.Solid;
						border.Color = Data.Style.ForeColor;
					}
					else
					{
						// Only the style is cleared; thickness and colour stay stored but are not
						// used while the style is None.
						Data.Style.Border.BorderStyle = C1.Win.DorviRoBase.BorderStyleEnum.None;
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the PlotArea visibility
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint), XmlAttribute, DefaultValue(true), LocalizedDescription("Gets or sets the PlotArea visibility")]
		public bool Visible
		{
			get
			{
				return Data.Visible;
			}
			set
			{
				Data.Visible = value;
			}
		}

		/// <summary>
		/// Gets the AlarmZonesCollection
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets the AlarmZonesCollection")]
		public AlarmZonesCollection AlarmZones
		{
			get
			{
				return Data.GetAlarmZones();
			}
		}
		/// <summary>
		/// Gets or sets the second backcolor.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets or sets the second backcolor.")]
		public Color BackColor2
		{
			get
			{
				return Data.Style.BackColor2;
			}
			set
			{
				Data.Style.BackColor2 = value;
			}
		}
		/// <summary>
		/// Determines whether to persist the BackColor2 property to source depending on its 
		/// value (used by the Visual Studio designer).
		/// </summary>
		public bool ShouldSerializeBackColor2()
		{
			// An empty colour means there is no second colour; the gradient and hatch previews
			// then fall back to a solid fill.
			return !(this.BackColor2.IsEmpty);
		}

		/// <summary>
		/// Gets or sets the type of gradient background filling.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor(typeof(C1.Win.DorviRo.GradientStyleEditor), typeof (System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("Gets or sets the type of gradient background filling.")]
		public GradientStyleEnum GradientStyle
		{
			get
			{
				// Casts between this namespace's enum and the style library's enum, so the two
				// must keep matching numeric values.
				return (GradientStyleEnum)Data.Style.GradientStyle;
			}
			set
			{
				Data.Style.GradientStyle = (C1.Util.Styles.GradientStyleEnum)value;
			}
		}

		/// <summary>
		/// Determines whether to persist the GradientStyle property to source depending on its 
		/// value (used by the Visual Studio designer).
		/// </summary>
		[ EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), Browsable(false) ]
		public bool ShouldSerializeGradientStyle()
		{
			return Data.Style.GradientStyle != C1.Util.Styles.GradientStyleEnum.None;
		}
		/// <summary>
		/// Resets the GradientStyle property (used by the designer only) 
		/// </summary>
		[ EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), Browsable(false) ]
		public void ResetGradientStyle()
		{
			Data.Style.GradientStyle = C1.Util.Styles.GradientStyleEnum.None;
		}
		/// <summary>
		/// Gets the View3D object.
		/// </summary>
		[LocalizedDescription("Gets the View3D object.")]
		public View3D View3D
		{
			get
			{
				return _plotarea.View3D;
			}
		}

		/// <summary>
		/// Gets or sets the type of hatch background filling.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor(typeof(C1.Win.DorviRo.HatchStyleEditor), typeof (System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("Gets or sets the type of hatch background filling.")]
		public HatchStyleEnum HatchStyle
		{
			get
			{
				// As with GradientStyle, the cast depends on both HatchStyleEnum types having the
				// same numeric values.
				return (HatchStyleEnum)Data.Style.HatchStyle;
			}
			set
			{
				Data.Style.HatchStyle = (C1.Util.Styles.HatchStyleEnum)value;
			}
		}

		/// <summary>
		/// Determines whether to persist the HatchStyle property to source depending on its 
		/// value (used by the Visual Studio designer).
		/// </summary>
		[ EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), Browsable(false) ]
		public bool ShouldSerializeHatchStyle()
		{
			return Data.Style.HatchStyle != C1.Util.Styles.HatchStyleEnum.None;
		}
		/// <summary>
		/// Resets the HatchStyle property (used by the designer only) 
		/// </summary>
		[ EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), Browsable(false) ]
		public void ResetHatchStyle()
		{
			this.Data.Style.HatchStyle = C1.Util.Styles.HatchStyleEnum.None;
		}
		/// <summary>
		/// Gets or sets a value indicating whether to use anti-aliasing while rendering chart data.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint), DefaultValue(false), LocalizedDescription("Gets or sets a value indicating whether to use anti-aliasing while rendering chart data.")]
		public bool UseAntiAlias
		{
			get
			{
				return Data.UseAntiAlias;
			}
			set
			{
				// Notifies only on a real change, so setting the same value again triggers no
				// redraw.
				if (Data.UseAntiAlias != value)
				{
					Data.UseAntiAlias = value;
					Data.NotifyChanges();
				}
			}
		}
	}
}
