/*
 * Exposes a ChartPanel core as the designer-facing PlotArea, forwarding location, size,
 * visibility, fills, alarm zones and the 3D view to that panel. It also defines a type converter
 * that drops any property named Interaction from the list it returns for an Area. Most setters
 * write straight into the panel's Style. ForeColor and Boxed also update the border: the border
 * color follows the fore color, and boxing turns on a solid border of thickness 1. The
 * ShouldSerialize and Reset pairs keep inherited, None or empty values out of the persisted
 * output.
 */
namespace C1.Win.DorviRo
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using System.Reflection;
	using System.Drawing.Text;
	using C1.Win.DorviRoBase;

	/// <summary>
	/// Filters the property list only when the grid context's instance is an Area. With a null
	/// context, or any other instance, it returns the full TypeDescriptor list unchanged.
	/// </summary>
	internal class PlotAreaTypeConverter : dorviRoTypeConverter
	{
		/// <summary>
		/// A null name is allowed; only the exact, case-sensitive name Interaction is rejected.
		/// </summary>
		private bool Ok(string sName)
		{
			if (sName != null)
				if (sName.Equals("Interaction"))
					return false;
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
			object value,
			Attribute[] attributes)
		{
			if (context != null)
			{
				Area area = null;
				if (context.Instance is Area)
				{
					area = (Area)context.Instance;
					if (area != null)
					{
						// Filtering applies when the extender reports IsDorviRo, or when the
						// owner's type is not exactly DorviRo. In every other case, all properties
						// are returned unchanged.
						if (area.NativeArea.GetChart() is DorviRo
							|| !area.NativeArea.GetChart().GetType().Equals(typeof(DorviRo)))
						{
						// A new collection is filled rather than removing entries from props,
						// since the list TypeDescriptor returns may be read-only.
						PropertyDescriptorCollection orig = new PropertyDescriptorCollection(null);
						PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value,attributes);
						foreach(PropertyDescriptor m in props)
						{
							if (Ok(m.Name)) 
								orig.Add(m);
						}
						return orig;
						}
					}
				}
			}
			return TypeDescriptor.GetProperties(value, attributes);
		}
		/// <summary>
		/// Returning true tells the property grid that GetProperties can be called, so the object
		/// is shown as expandable.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}
	[TypeConverter(typeof(PlotAreaTypeConverter))]
	public class PlotArea
	{
		/// <summary>
		/// The panel every member reads and writes. It is held by reference, so wrappers built by
		/// FromPlotCore over the same panel share its state.
		/// </summary>
		internal ChartPanel PlotCore;

		internal PlotArea()
		{
			this.PlotCore = new ChartPanel(null, null, null);
		}
		internal PlotArea(ChartPanel plotarea)
		{
			this.PlotCore = plotarea;
		}
		internal ChartPanel _plotarea
		{
			get
			{
				return this.PlotCore;
			}
		}
		/// <summary>
		/// A null panel gives null. Each call creates a new wrapper, so two results for one panel
		/// are not reference-equal.
		/// </summary>
		internal static PlotArea FromPlotCore(ChartPanel _PlotArea)
		{
			if (_PlotArea == null) return null;
			else return new PlotArea(_PlotArea);
		}
        /// <summary>
        /// Get the location of the plot area in chart control client coordinates.
        /// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets the location of the PlotArea in chart control client coordinates.")]
		public Point Location
		{
			get
			{
				return this.PlotCore.Location;
			}
		}
        /// <summary>
        /// Get the size of the plot area in chart control client coordinates.
        /// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets the size of the PlotArea in chart control client coordinates.")]
		public Size Size
		{
			get
			{
				return this.PlotCore.Size;
			}
		}


		//Style Properties
		[ChartDescription("Gets or sets the backcolor of the PlotArea.  Inherits from the ChartArea.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color BackColor
		{
			get
			{
				return this.PlotCore.Style.BackColor;
			}
			set
			{
				this.PlotCore.Style.BackColor = value;
			}
		}

		/// <summary>
		/// Persisted only when the style holds its own back color rather than one inherited from
		/// the ChartArea.
		/// </summary>
		public bool ShouldSerializeBackColor()
		{
			return this.PlotCore.Style.HasBackColor();
		}

		public void ResetBackColor()
		{
			this.PlotCore.Style.ResetBackColor();
		}

		[ChartDescription("Gets or sets the forecolor of the PlotArea.  Inherits from the ChartArea.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color ForeColor
		{
			get
			{
				return this.PlotCore.Style.ForeColor;
			}
			set
			{
				this.PlotCore.Style.ForeColor = value;
				// The border color is tied to the fore color, so any separate border color set
				// earlier is overwritten here.
				this.PlotCore.Style.Border.Color = value;
			}
		}

		public bool ShouldSerializeForeColor()
		{
			return this.PlotCore.Style.HasForeColor();
		}

		public void ResetForeColor()
		{
			this.PlotCore.Style.ResetForeColor();
			// After the reset, the border takes whatever fore color the style now reports, keeping
			// the two in step just as the setter does.
			this.PlotCore.Style.Border.Color = this.PlotCore.Style.ForeColor;
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ChartDescription("Gets or sets the whether the PlotArea background is opaque.  Inherits from the ChartArea.")]
		public bool Opaque
		{
			get
			{
				return this.PlotCore.Style.Opaque;
			}
			set
			{
				this.PlotCore.Style.Opaque = value;
			}
		}

		public bool ShouldSerializeOpaque()
		{
			return this.PlotCore.Style.HasOpaque();
		}

		public void ResetOpaque()
		{
			this.PlotCore.Style.ResetOpaque();
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ChartDescription("Gets or sets the whether the PlotArea is enclosed in a box (solid border)")]
		public bool Boxed
		{
			get
			{
				return (this.PlotCore.Style.Border.BorderStyle != C1.Win.DorviRoBase.BorderStyleEnum.None);
			}
			set
			{
				// Acts only when the requested state differs from the current one. Turning boxing
				// on sets thickness 1, a solid style and the current fore color. Turning it off
				// sets the style to None and leaves thickness and color as they were. Asking for
				// true when a non-None border already exists leaves that border untouched.
				baseChartBorder border = this.PlotCore.Style.Border;
				
				bool bold = border.BorderStyle != C1.Win.DorviRoBase.BorderStyleEnum.None;
				if (value != bold)
				{
					if (value)
					{
						border.Thickness = 1;
						border.BorderStyle = C1.Win.DorviRoBase.BorderStyleEnum.Solid;
						border.Color = this.PlotCore.Style.ForeColor;
					}
					else
					{
						this.PlotCore.Style.Border.BorderStyle = C1.Win.DorviRoBase.BorderStyleEnum.None;
					}
				}
			}
		}
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[DefaultValue(true)]
		[ChartDescription("Gets or sets the PlotArea visibility")]
		public bool Visible
		{
			get 
			{
				return this.PlotCore.Visible;
			}
			set 
			{
				this.PlotCore.Visible = value;
			}
		}
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets the AlarmZonesCollection")]
		public AlarmZonesCollection AlarmZones
		{
			get
			{
				return this.PlotCore.GetAlarmZones();
			}
		}

		[ChartDescription("Gets or sets the second backcolor.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color BackColor2
		{
			get 
			{
				return this.PlotCore.Style.BackColor2;
			}
			set 
			{
				this.PlotCore.Style.BackColor2 = value;
			}
		}

		public bool ShouldSerializeBackColor2()
		{
			// Any color other than Color.Empty counts as set and is persisted.
			return (this.BackColor2 != System.Drawing.Color.Empty);
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor(typeof(GradientStyleEditor), typeof(UITypeEditor))]
		[ChartDescription("Gets or sets the type of gradient background filling.")]
		public GradientStyleEnum GradientStyle
		{
			get 
			{
				return (GradientStyleEnum)(this.PlotCore.Style.GradientStyle);
			}
			set 
			{
				// Public and style gradient enums are converted by casting, which carries the
				// numeric value across, so their members must keep matching values.
				this.PlotCore.Style.GradientStyle = (C1.Util.Styles.GradientStyleEnum)value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeGradientStyle()
		{
			// None is the gradient style treated as default for persistence and reset.
			return this.PlotCore.Style.GradientStyle != C1.Util.Styles.GradientStyleEnum.None;
		}
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public void ResetGradientStyle()
		{
			this.PlotCore.Style.GradientStyle = C1.Util.Styles.GradientStyleEnum.None;
		}
		[ChartDescription("Gets the View3D object.")]
		public View3D View3D
		{
			get
			{
				return this._plotarea.view3D;
			}
		}
		[ChartDescription("Gets or sets the type of hatch background filling.")]
		[Editor(typeof(HatchStyleEditor), typeof(UITypeEditor))]
		[RefreshProperties(RefreshProperties.Repaint)]
		public HatchStyleEnum HatchStyle
		{
			get
			{
				return (HatchStyleEnum)(this.PlotCore.Style.HatchStyle);
			}
			set
			{
				// As with the gradient style, the cast relies on both HatchStyleEnum types sharing
				// numeric values; None is the default used by the pair below.
				this.PlotCore.Style.HatchStyle = (C1.Util.Styles.HatchStyleEnum)value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeHatchStyle()
		{
			return this.PlotCore.Style.HatchStyle != C1.Util.Styles.HatchStyleEnum.None;
		}
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public void ResetHatchStyle()
		{
			this.PlotCore.Style.HatchStyle = C1.Util.Styles.HatchStyleEnum.None;
		}
	}
}
