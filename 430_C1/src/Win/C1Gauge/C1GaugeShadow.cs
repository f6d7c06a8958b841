using System;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;

using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Provides access to the properties of a shadow for a C1GaugeBase object.
	/// </summary>
	public class C1GaugeShadow
	{
		// fields

		private IGaugeNode owner;
		/// <summary>
		/// Without defaults, NaN (and Color.Empty for color) means "not set". ResolveValues then
		/// takes the value from the host's shadow.
		/// </summary>
		private double opacity = double.NaN;
		private double opacityInner;
		private double offsetX = double.NaN;
		private double offsetXInner;
		private double offsetY = double.NaN;
		private double offsetYInner;
		/// <summary>
		/// An empty name means no common shadow. A non-empty name lets a common shadow replace all
		/// local values when ResolveValues runs.
		/// </summary>
		private string commonShadowName = string.Empty;
		private Color color = Color.Empty;
		private Color colorInner;
		/// <summary>
		/// Defaults to false. This matches the "visible" fallback that LoadXml uses when
		/// useDefaults is off.
		/// </summary>
		private bool isVisible;
		/// <summary>
		/// When true, the fixed defaults replace the "unset" markers. The setters then refuse NaN
		/// and Color.Empty, and the ShouldSerialize methods compare against defaultShadow.
		/// </summary>
		private bool useDefaults;

		private static C1GaugeShadow defaultShadow;

		/// <summary>
		/// Built once per type. Every instance made with initDefault copies these values, and every
		/// useDefaults instance compares against them when it serializes or resets.
		/// </summary>
		static C1GaugeShadow()
		{
			// static initializer
			defaultShadow = new C1GaugeShadow(null, false);
			defaultShadow.opacity = 0.2;
			defaultShadow.color = Color.Black;
			defaultShadow.offsetX = 1.0;
			defaultShadow.offsetY = 1.0;
			defaultShadow.isVisible = true;
		}

		/// <summary>
		/// Create a C1GaugeShadow object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1GaugeShadow ()
		{
			// constructor
		}

		internal C1GaugeShadow(IGaugeNode owner, bool initDefault)
		{
			// constructor
			this.owner = owner;
			// Opacity, color and offsets are copied from defaultShadow. The name stays empty, so a
			// fresh shadow is visible, black, 0.2 opaque and offset by 1.0 on each axis.
			if (initDefault)
			{
				this.opacity = defaultShadow.opacity;
				this.color = defaultShadow.color;
				this.offsetX = defaultShadow.offsetX;
				this.offsetY = defaultShadow.offsetY;
				this.isVisible = defaultShadow.isVisible;
                this.useDefaults = true;
			}
		}

        internal void LoadXml(XmlNode node)
		{
			CommonShadowName	= GaugeXmlHelper.ReadStringAttribute(node, "commonShadowName", string.Empty);
			// The fallback must match the mode. With useDefaults on, a NaN fallback would be
			// dropped by the setter and the old value kept. Passing the default value resets the
			// property instead.
			Opacity				= GaugeXmlHelper.ReadDoubleAttribute(node, "opacity", this.useDefaults ? defaultShadow.opacity : double.NaN);
			string color		= GaugeXmlHelper.ReadStringAttribute(node, "color", string.Empty);
			if (color.Length > 0)
			{
				Color			= GaugeUtils.StringToColor(color);
			}
			else
			{
				// A missing color attribute resets the color rather than leaving it alone. Loading
				// then gives the same result whatever the object held before.
				ResetColor();
			}
			OffsetX				= GaugeXmlHelper.ReadDoubleAttribute(node, "offsetX", this.useDefaults ? defaultShadow.offsetX : double.NaN);
			OffsetY				= GaugeXmlHelper.ReadDoubleAttribute(node, "offsetY", this.useDefaults ? defaultShadow.offsetY : double.NaN);
			// Values go through the public setters, so an out-of-range opacity in the XML is
			// ignored and the current value stays.
			Visible				= GaugeXmlHelper.ReadBoolAttribute(node, "visible", this.useDefaults ? defaultShadow.isVisible : false);
		}

        internal void SaveXml(XmlWriter writer, string name)
		{
			writer.WriteStartElement(name);
			
			GaugeXmlHelper.WriteStringAttribute(writer, "commonShadowName", CommonShadowName, string.Empty);

			// Only values that differ from the mode's default are written. LoadXml restores the
			// others from the same defaults, so a save and load round trip keeps them.
			if (ShouldSerializeOpacity())
			{
				// Written with the invariant culture so a decimal separator such as a comma cannot
				// break reading on another machine.
				writer.WriteAttributeString("opacity", Opacity.ToString(CultureInfo.InvariantCulture));
			}

			if (ShouldSerializeColor())
			{
				writer.WriteAttributeString("color", GaugeUtils.ColorToString(Color));
			}

			if (ShouldSerializeOffsetX())
			{
				writer.WriteAttributeString("offsetX", OffsetX.ToString(CultureInfo.InvariantCulture));
			}

			if (ShouldSerializeOffsetY())
			{
				writer.WriteAttributeString("offsetY", OffsetY.ToString(CultureInfo.InvariantCulture));
			}

			if (ShouldSerializeVisible())
			{
				writer.WriteAttributeString("visible", Visible.ToString());
			}

			writer.WriteEndElement();
		}

        /// <summary>
        /// Copies only the user-set fields. The owner, useDefaults and the resolved inner values
        /// stay with this instance.
        /// </summary>
        internal void CopyFrom(C1GaugeShadow value)
		{
			commonShadowName	= value.commonShadowName;
			opacity				= value.opacity;
			this.color			= value.color;
			offsetX				= value.offsetX;
			offsetY				= value.offsetY;
			this.isVisible		= value.isVisible;
		}

		/// <summary>
		/// Gets or sets a common shadow.
		/// </summary>
		[
            Browsable(false),
            DefaultValue(""),
		]

		public string CommonShadowName
		{
			get
			{
				return this.commonShadowName;
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				if (this.commonShadowName != value)
				{
					this.commonShadowName = value;
					// Changing the name can switch the shadow on or off through the common shadow,
					// so the parent is invalidated even while this shadow is hidden.
					InvalidateParent();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value between 0.0 (transparent) and 1.0 (dark) that represents the opacity of the shadow. Not used if common shadow is specified for the gauge object.
		/// </summary>
		// Note: there can be no problem with NaN here - opacity is just a value by default
		[
            C1Description("C1GaugeShadow.Opacity", "Specifies the opacity of the shadow between 0.0 (transparent) and 1.0 (dark)."),
            TypeConverter(typeof(OpacityWithNaNConverter)),
            NotifyParentProperty(true),
		]

		public double Opacity
		{
			get
			{
				return this.opacity;
			}
			set
			{
				if (this.opacity != value)
				{
					// Values outside 0..1 are ignored without an error. NaN is accepted only when
					// "unset" is allowed, so a useDefaults shadow always holds a real opacity.
					if ((value >= 0 && value <= 1) || (!useDefaults && double.IsNaN(value)))
					{
						this.opacity = value;

						// A hidden shadow is not drawn, so changing its look does not trigger a
						// repaint.
						this.InvalidateIfVisible();
					}
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the objects' properties.
		/// </summary>
		/// <remarks>
		/// Do not use this property in your code to check initialized value of any
		/// properties of the object. Use return value of the appropriate properties instead.
		/// </remarks>
		/// <returns>true if the Opacity property should be persisted, otherwise false.</returns>

		protected bool ShouldSerializeOpacity()
		{
			if (!this.useDefaults)
			{
                return !double.IsNaN(this.opacity);
			}
			else
			{
				return (this.opacity != defaultShadow.opacity);
			}
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>

		protected void ResetOpacity()
		{
			if (this.useDefaults)
			{
				Opacity = defaultShadow.opacity;
			}
			else
			{
				Opacity = double.NaN;
			}
		}

		/// <summary>
		/// Gets or sets the shadow color (default is black). Not used if common shadow is specified for the gauge object.
		/// </summary>
		// Note: there can be no problem with Color.Empty - see ResetColor() - only important
		//		 that no ColorConverter annotation would be used, since it throws exceptions
		//		 for values that not in the list of supported colors
		[
            NotifyParentProperty(true),
            C1Description("C1GaugeShadow.Color", "Specifies the Color of the shadow.")
		]

		public Color Color
		{
			get
			{
				return this.color;
			}
			set
			{
				if (this.color != value)
				{
					// With defaults, Color.Empty is refused, because empty would otherwise fall
					// back to the host color instead of the default black.
					if ((this.useDefaults == false) || (!value.IsEmpty))
					{
						this.color = value;

						this.InvalidateIfVisible();
					}
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the objects' properties.
		/// </summary>
		/// <remarks>
		/// Do not use this property in your code to check initialized value of any
		/// properties of the object. Use return value of the appropriate properties instead.
		/// </remarks>
		/// <returns>true if the Color property should be persisted, otherwise false.</returns>

		protected bool ShouldSerializeColor()
		{
			if (!this.useDefaults)
			{
				return this.color != Color.Empty;
			}
			else
			{
				return this.color != defaultShadow.color;
			}
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>

		protected void ResetColor()
		{
			if (this.useDefaults)
			{
				Color = defaultShadow.color;
			}
			else
			{
				Color = Color.Empty;
			}
			
		}

		/// <summary>
		/// Gets or sets the logical X offset of the shadow. Not used if common shadow is specified for the gauge object.
		/// </summary>
		[
			NotifyParentProperty(true),
            C1Description("C1GaugeShadow.OffsetX", "Specifies the logical X offset of the shadow.")
		]

		public double OffsetX
		{
			get
			{
				return this.offsetX;
			}
			set
			{
				if (this.offsetX != value)
				{
					// Only NaN is refused here. Any other value, including negative ones or
					// infinity, is stored.
					if (this.useDefaults == false  || (!double.IsNaN(value) ) )
					{
						this.offsetX = value;

						this.InvalidateIfVisible();
					}
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the objects' properties.
		/// </summary>
		/// <remarks>
		/// Do not use this property in your code to check initialized value of any
		/// properties of the object. Use return value of the appropriate properties instead.
		/// </remarks>
		/// <returns>true if the OffsetX property should be persisted, otherwise false.</returns>

		protected bool ShouldSerializeOffsetX()
		{
			if (!this.useDefaults)
			{
                return !double.IsNaN(this.offsetX);
			}
			else
			{
				return (this.offsetX != defaultShadow.offsetX);
			}
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>

		protected void ResetOffsetX()
		{
			if (this.useDefaults)
			{
				OffsetX = defaultShadow.offsetX;
			}
			else
			{
				OffsetX = double.NaN;
			}
		}

		/// <summary>
		/// Gets or sets the logical Y offset of the shadow. Not used if common shadow is specified for the gauge object.
		/// </summary>
		[
			NotifyParentProperty(true),
            C1Description("C1GaugeShadow.OffsetY", "Specifies the logical Y offset of the shadow.")
		]

		public double OffsetY
		{
			get
			{
				return this.offsetY;
			}
			set
			{
				if (this.offsetY != value)
				{
					if (this.useDefaults == false  || (!double.IsNaN(value) ) )
					{
						this.offsetY = value;

						this.InvalidateIfVisible();
					}
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the objects' properties.
		/// </summary>
		/// <remarks>
		/// Do not use this property in your code to check initialized value of any
		/// properties of the object. Use return value of the appropriate properties instead.
		/// </remarks>
		/// <returns>true if the OffsetY property should be persisted, otherwise false.</returns>

		protected bool ShouldSerializeOffsetY()
		{
			if (!this.useDefaults)
			{
                return !double.IsNaN(this.offsetY);
			}
			else
			{
				return (this.offsetY != defaultShadow.offsetY);
			}
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>

		protected void ResetOffsetY()
		{
			if (this.useDefaults)
			{
				OffsetY = defaultShadow.offsetY;
			}
			else
			{
				OffsetY = double.NaN;
			}
		}

		/// <summary>
		/// Gets or sets whether the shadow is visible (default is false).
		/// </summary>
		[
			NotifyParentProperty(true),
            C1Description("C1GaugeShadow.Visible", "Indicates whether the shadow is visible."),
		]

		public bool Visible
		{
			get
			{
				return this.isVisible;
			}
			set
			{
				if (this.isVisible != value)
				{
					this.isVisible = value;

					// Visibility changes always notify the owner, unlike the look properties,
					// because turning the shadow off must also repaint.
					this.InvalidateParent();
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the objects' properties.
		/// </summary>
		/// <remarks>
		/// Do not use this property in your code to check initialized value of any
		/// properties of the object. Use return value of the appropriate properties instead.
		/// </remarks>
		/// <returns>true if the Visible property should be persisted, otherwise false.</returns>

		protected bool ShouldSerializeVisible()
		{
			if (!this.useDefaults)
			{
				return this.isVisible;
			}
			else
			{
                return (this.isVisible != defaultShadow.isVisible);
			}
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>

		protected void ResetVisible()
		{
			if (this.useDefaults)
			{
				Visible = defaultShadow.isVisible;
			}
			else
			{
				Visible = false;
			}
		}

		// parent access

		internal IGaugeNode OwnerInner
		{
			get
			{
				return owner;
			}
		}

		private void InvalidateParent()
		{
			// should invalidate parent
			if (owner != null)
			{
				owner.SetVisible(true);
			}
		}

		private void InvalidateIfVisible()
		{
			// should invalidate shadow element
			if (owner != null && this.isVisible)
			{
				owner.SetVisible(true);
			}
		}

		// inner values

		internal double OffsetXInt
		{
			get
			{
				return this.offsetXInner;
			}
		}

		internal double OffsetYInt
		{
			get
			{
				return this.offsetYInner;
			}
		}

		internal double OpacityInt
		{
			get
			{
				return this.opacityInner;
			}
		}

		internal Color ColorInt
		{
			get
			{
				return this.colorInner;
			}
		}

		// update inner values, return false if element not visible

		internal bool ResolveValues()
		{
			// get common shadow (if any)

			CommonShadow com = null;

			// ResolveValues needs a non-null owner. It is dereferenced here when a name is set and
			// below in every case.
			string name = CommonShadowName;
			if (name.Length > 0)
			{
				// The lookup order is the gauge's own common shadows first, then the host's list.
				// A name found in the gauge's list hides the same name in the host's list.
				C1GaugeBase gauge = owner.NotifyOwner();
				if (gauge != null)
				{
					com = gauge.CommonShadows[name];
				}

				if (com == null)
				{
					com = owner.GetHost().CommonShadows()[name];
				}
			}

			// fill inner values

			bool visible;

			// A common shadow found by name replaces all four values and the visibility. The local
			// properties are then ignored entirely.
			if (com != null)
			{
				this.offsetXInner = com.OffsetX;
				this.offsetYInner = com.OffsetY;
				this.opacityInner = com.Opacity;
				this.colorInner = com.Color;
				visible = com.Visible;
			}
			else
			{
				this.offsetXInner = OffsetX;
				this.offsetYInner = OffsetY;
				this.opacityInner = Opacity;
				this.colorInner = Color;
				visible = Visible;
			}

			// resolve default values

			GaugeContainer2 render = owner.GetHost();

			// "Unset" values fall back to the host's shadow before scaling, so a fallback offset
			// is scaled as well.
			if (double.IsNaN(this.offsetXInner))
			{
				this.offsetXInner = render.Shadow().OffsetX;
			}
			
            // Offsets are in logical units and are converted by the layout scale. For example,
            // OffsetX 1.0 at a scale of 2.5 gives 2.5.
            this.offsetXInner = this.offsetXInner * ((LayoutBox) render.IsVisible()).scale;
			
			if (double.IsNaN(this.offsetYInner))
			{
				this.offsetYInner = render.Shadow().OffsetY;
			}
			
            this.offsetYInner = this.offsetYInner * ((LayoutBox) render.IsVisible()).scale;
			
			if (this.colorInner.IsEmpty)
			{
				this.colorInner = render.Shadow().Color;
			}
			
			// This fallback runs before the alpha is applied, so the host's opacity is included in
			// the computed alpha.
			if (double.IsNaN(this.opacityInner))
			{
				this.opacityInner = render.Shadow().Opacity;
			}
			
			// apply opacity

			if (this.opacityInner < 1)
			{
                // Opacity becomes the color's alpha, rounded to the nearest integer. For example,
                // 0.2 * 255 + 0.5 = 51.5, which gives 51. At 1 or more, the color's own alpha is
                // kept.
                this.colorInner = Color.FromArgb((int)(this.opacityInner * 255.0 + 0.5), this.colorInner);
			}

			// Reports visibility from whichever source supplied the values, so a common shadow can
			// show or hide this element.
			return visible;
		}
	}

	/// <summary>
	/// Provides access to a value / color pair for a C1GaugeBase object.
	/// </summary>
	[ Serializable(), TypeConverter(typeof(ValueColorConverter)) ]

	public class C1GaugeValueColor : ICloneable
	{
		// fields

		private IGaugeNode owner;
		private long viewTag;
		private double value = double.NaN;
		private double opacity = 1;
		private double innerValue;
		private Color color = Color.Empty;
		/// <summary>
		/// A value of -1 means no pointer is attached, so the fixed Value is used.
		/// </summary>
		private int pointerIndex = -1;
		private int position = 0;		// index in Gauge.ValueColors

		/// <summary>
		/// Creates a C1GaugeValueColor object.
		/// </summary>

        public C1GaugeValueColor() : this(double.NaN, -1, Color.Empty, 1.0)
		{
		}

		/// <summary>
		/// Creates a C1GaugeValueColor object.
		/// </summary>

        public C1GaugeValueColor(double value, Color color, double opacity) : this(value, -1, color, opacity)
		{
		}

		/// <summary>
		/// Create a new C1GaugeValueColor object with the specified value and color.
		/// </summary>
		/// <param name="value">Value to assign to a new object.</param>
		/// <param name="pointerIndex">Index of the pointer attached to this object.</param>
		/// <param name="color">Color to assign to a new object.</param>
		/// <param name="opacity">Opacityto assign to a new object.</param>

		public C1GaugeValueColor(double value, int pointerIndex, Color color, double opacity)
		{
			// Each new instance gets a fresh tag. The tag is what pairs this item with its
			// "valueColorView" element in view XML.
			this.viewTag = GaugeUtils.NextUniqueId();
			this.value = value;
			this.pointerIndex = pointerIndex;
			this.color = color;
			this.opacity = opacity;
		}

		/// <summary>
		/// Create a new C1GaugeValueColor object with the specified value and color.
		/// </summary>
		/// <param name="value">Value to assign to a new object.</param>
		/// <param name="pointerIndex">Index of the pointer attached to this object.</param>
		/// <param name="color">Color to assign to a new object.</param>
		/// <param name="opacity">Opacityto assign to a new object.</param>
		/// <param name="viewTag">Unique value assigend to this object.</param>

		public C1GaugeValueColor(double value, int pointerIndex, Color color, double opacity, long viewTag)
		{
			// Lets a caller keep an existing tag, for example to keep view XML pointing at the
			// same item.
			this.viewTag = viewTag;
			this.value = value;
			this.pointerIndex = pointerIndex;
			this.color = color;
			this.opacity = opacity;
		}

		// internals

        internal void LoadXml(XmlNode node)
		{
			// The tag is read first so that later view data can be matched to this item.
			ViewTag = GaugeXmlHelper.ReadViewTag(node);
			Value = GaugeXmlHelper.ReadDoubleAttribute(node, "value", double.NaN);
			PointerIndex = GaugeXmlHelper.ReadIntAttribute(node, "pointerIndex", -1);
			string color = GaugeXmlHelper.ReadStringAttribute(node, "color", string.Empty);
			if (color.Length > 0)
			{
				Color = GaugeUtils.StringToColor(color);
			}
			else
			{
				ResetColor();
			}
			// The Opacity setter ignores values outside 0..1, so a bad attribute keeps the current
			// opacity.
			Opacity = GaugeXmlHelper.ReadDoubleAttribute(node, "opacity", 1.0);
		}

        internal void SaveXml(XmlWriter writer)
		{
			writer.WriteStartElement("valueColor");

			GaugeXmlHelper.WriteViewTag(writer, ViewTag);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "value", Value, double.NaN);
			GaugeXmlHelper.WriteIntAttribute(writer, "pointerIndex", PointerIndex, -1);
			if (ShouldSerializeColor())
			{
				writer.WriteAttributeString("color", GaugeUtils.ColorToString(Color));
			}
			GaugeXmlHelper.WriteDoubleAttribute(writer, "opacity", Opacity, 1.0);

			writer.WriteEndElement();
		}

        /// <summary>
        /// View XML carries only the look: color and opacity. Value and pointer binding stay in the
        /// main XML.
        /// </summary>
        internal void LoadViewXml(XmlNode node)
		{
			string color = GaugeXmlHelper.ReadStringAttribute(node, "color", string.Empty);
			if (color.Length > 0)
			{
				Color = GaugeUtils.StringToColor(color);
			}
			else
			{
				ResetColor();
			}
			Opacity = GaugeXmlHelper.ReadDoubleAttribute(node, "opacity", 1.0);
		}

		internal void SaveViewXml(XmlWriter writer)
		{
			writer.WriteStartElement("valueColorView");

			GaugeXmlHelper.WriteViewTag(writer, ViewTag);
			if (ShouldSerializeColor())
			{
				writer.WriteAttributeString("color", GaugeUtils.ColorToString(Color));
			}
			GaugeXmlHelper.WriteDoubleAttribute(writer, "opacity", Opacity, 1.0);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Make an copy of a C1GaugeValueColor object.
		/// </summary>
		/// <returns>Returns a copy of the object.</returns>
		
		#region ICloneable Members

		object System.ICloneable.Clone()
		{
			// The copy gets a new ViewTag, no owner and position 0, so it is independent of this
			// gauge's view data.
			return new C1GaugeValueColor(value, pointerIndex, color, opacity);
		}

		#endregion

		// owner

		/// <summary>
		/// Gets the owner object.
		/// </summary>

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]

		public object Owner
		{
			get
			{
				return this.owner;
			}
		}

		/// <summary>
		/// Unique value assigend to this object.
		/// </summary>

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]

		public long ViewTag
		{
			get
			{
				return this.viewTag;
			}
			set
			{
				this.viewTag = value;
			}
		}

        /// <summary>
        /// Gets or sets the value where this object's color could be used.
        /// </summary>

        [
            DefaultValue(double.NaN),
            C1Category("ValueColor"),
            C1Description("C1GaugeValueColor.Value", "Value position where the associated Color appears.")
        ]

        public double Value
        {
            get
            {
                return this.value;
            }
            set
            {
                // Equals is used because NaN equals NaN this way, whereas != would treat resetting
                // NaN as a change and invalidate the owner again.
                if (!this.value.Equals(value))
                {
                    this.value = value;

                    InvalidateOwner();
                }
            }
        }

		/// <summary>
		/// Gets or sets the index of the Pointer attached to this object.
		/// </summary>

		[
		DefaultValue(-1),
		C1Category("ValueColor"),
		C1Description("C1GaugeValueColor.PointerIndex", "Index of a Pointer that gives the value for this item (large index binds to the main Pointer).")
		]

		public int PointerIndex
		{
			get
			{
				return this.pointerIndex;
			}
			set
			{
				if (this.pointerIndex != value)
				{
					this.pointerIndex = value;

					InvalidateOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color value to associate with the the specified value.
		/// </summary>

		[
		C1Category("ValueColor"),
		C1Description("C1GaugeValueColor.Color", "Specifies the Color associated with the value.")
		]

		public Color Color
		{
			get
			{
				return this.color;
			}
			set
			{
				if (this.color != value)
				{
					this.color = value;
					
					InvalidateOwner();
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the objects' properties.
		/// </summary>
		/// <remarks>
		/// Do not use this property in your code to check initialized value of any
		/// properties of the object. Use return value of the appropriate properties instead.
		/// </remarks>
		/// <returns>true if the Color property should be persisted, otherwise false.</returns>

		protected bool ShouldSerializeColor()
		{
			return (Color != Color.Empty);
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>

		protected void ResetColor()
		{
			Color = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the opacity of the Color between 0.0 (transparent) and 1.0 (not transparent, default).
		/// </summary>

		[
		DefaultValue(1.0d),
		C1Category("ValueColor"),
		TypeConverter(typeof(System.Windows.Forms.OpacityConverter)),
		C1Description("C1GaugeValueColor.Opacity", "Specifies the opacity of the color between 0.0 (completely transparent) and 1.0 (opaque).")
		]

		
		public double Opacity
		{
			get
			{
				return this.opacity;
			}
			set
			{
				// Values outside 0..1 are ignored without an error. Every accepted change
				// invalidates the owner.
				if (this.opacity != value && value >= 0.0d && value <= 1.0d)
				{
					this.opacity = value;

					InvalidateOwner();
				}
			}
		}

		/// <summary>
		/// Converts the current value of the C1GaugeValueColor into its equivalient string representation.
		/// </summary>
		/// <returns>A System.String that represents the current value of the C1GaugeValueColor object.</returns>

		public override string ToString()
		{
			string str = GaugeUtils.ColorToString(color);

			// A fixed value takes precedence over a pointer binding in the text. For example,
			// Value 5 with opacity 0.5 gives "[5]: <color> (*0.5)", while pointer 2 gives "<2>:
			// <color>".
			if (!double.IsNaN(value))
			{
				// The value is formatted with the current culture, so this text is for display
				// only.
				str = string.Format("[{0}]: {1}", value, str);
			}
			else if (pointerIndex >= 0)
			{
				str = string.Format("<{0}>: {1}", pointerIndex, str);
			}
			else
			{
				str = string.Format("[NaN]: {0}", str);
			}

			if (opacity != 1.0)
			{
				str = string.Format("{0} (*{1})", str, opacity);
			}

			return str;
		}

		/// <summary>
		/// Returns internally used value of the property.
		/// </summary>

		internal double InnerValue
		{
			get
			{
				return this.innerValue;
			}
			set
			{
				this.innerValue = value;
			}
		}

		/// <summary>
		/// Position in the array (when assigned to the gauge).
		/// </summary>

		internal int Position
		{
			get
			{
				return this.position;
			}
			set
			{
				this.position = value;
			}
		}

		/// <summary>
		/// Returns internally used value of the color.
		/// </summary>

		internal Color ColorIntFore
		{
			get
			{
				Color result = color;
				
				if (result.IsEmpty)
				{
					// An empty color follows the host's foreground color, which needs an owner
					// with a host at this point.
					result = owner.GetHost().OwnerForeColor();
				}
				
				if (opacity < 1.0)
				{
					// The same alpha rule as the shadow: 0.5 gives (int)(127.5 + 0.5) = 128.
					result = Color.FromArgb((int)(opacity * 255.0 + 0.5), result);
				}
				
				return result;
			}
		}

		/// <summary>
		/// Returns internally used value of the color.
		/// </summary>

		internal Color ColorIntBack
		{
			get
			{
				Color result = color;
				
				if (result.IsEmpty)
				{
					// An empty color follows the host's background color here. The same item can
					// therefore draw differently as fore and back.
					result = owner.GetHost().OwnerBackColor();
				}
				
				if (opacity < 1.0)
				{
					result = Color.FromArgb((int)(opacity * 255.0 + 0.5), result);
				}
				
				return result;
			}
		}

        // owner inner (inner)

        internal IGaugeNode OwnerInner
        {
            get
            {
                return this.owner;
            }
            set
            {
                this.owner = value;
            }
        }

        // internal invalidation

        internal void InvalidateOwner()
        {
            // should invalidate parent
            if (owner != null)
            {
                owner.SetVisible(true);
            }
        }
    }

	/// <summary>
	/// Provides access to an image / value pair for a C1GaugeBase object.
	/// </summary>

	[ Serializable(), TypeConverter(typeof(ValueImageConverter)) ]
	
	public class C1GaugeValueImage : ICloneable, IDisposable, IGaugeNode
	{
		// fields

		private IGaugeNode owner;
		private long viewTag;
		private double value = double.NaN;
		private double innerValue;
		private C1GaugeCustomImage customImage;
		private C1GaugeCustomImage innerCustomImage;
		private int pointerIndex = -1;
		private int position = 0;		// index in Gauge.ValueImages

		/// <summary>
		/// Creates a C1GaugeValueImage object.
		/// </summary>
		
		public C1GaugeValueImage()
		{
			this.viewTag = GaugeUtils.NextUniqueId();
			// The image is created with this item as its node. Changes to the image come back
			// through IGaugeNode.SetVisible and reach this item's owner.
			this.customImage = new C1GaugeCustomImage(this);
		}

		internal void DisposeImage()
		{
			this.customImage.ReleaseInnerImage();
		}

		// internals

        internal void LoadXml(XmlNode node)
		{
			ViewTag = GaugeXmlHelper.ReadViewTag(node);
			Value = GaugeXmlHelper.ReadDoubleAttribute(node, "value", double.NaN);
			PointerIndex = GaugeXmlHelper.ReadIntAttribute(node, "pointerIndex", -1);
			// A missing "customImage" element is replaced by a dummy node, so the image is still
			// read and reset to its defaults.
			CustomImage.ReadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "customImage"));
		}

        internal void SaveXml(XmlWriter writer)
		{
			writer.WriteStartElement("valueImage");

			GaugeXmlHelper.WriteViewTag(writer, ViewTag);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "value", Value, double.NaN);
			GaugeXmlHelper.WriteIntAttribute(writer, "pointerIndex", PointerIndex, -1);
			if (ShouldSerializeCustomImage())
			{
				CustomImage.WriteXml(writer, "customImage");
			}

			writer.WriteEndElement();
		}

        internal void LoadViewXml(XmlNode node)
		{
			CustomImage.ReadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "customImage"));
		}

		internal void SaveViewXml(XmlWriter writer)
		{
			writer.WriteStartElement("valueImageView");

			GaugeXmlHelper.WriteViewTag(writer, ViewTag);
			if (ShouldSerializeCustomImage())
			{
				CustomImage.WriteXml(writer, "customImage");
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Make an copy of a C1GaugeValueImage object.
		/// </summary>
		/// <returns>Returns a copy of the object.</returns>
		
		#region ICloneable Members

		object System.ICloneable.Clone()
		{
			// The copy starts with a new ViewTag and its own image instance. Only the image's
			// settings are copied, not the object itself.
			C1GaugeValueImage value = new C1GaugeValueImage();

			value.value						= this.value;
			value.pointerIndex				= this.pointerIndex;
			value.customImage.CopyFrom(this.customImage);

			return value;
		}

		#endregion

		/// <summary>
		/// Releases all resources used by the custom image.
		/// </summary>

		#region IDisposable Members
		
		void System.IDisposable.Dispose()
		{
			this.DisposeImage();
		}

		#endregion

        #region IGaugeNode Members

        /// <summary>
        /// An unowned item returns null for both the gauge and the host. Callers must handle that.
        /// </summary>
        C1GaugeBase IGaugeNode.NotifyOwner()
        {
            if (owner != null)
            {
                return owner.NotifyOwner();
            }
            return null;
        }

        GaugeContainer2 IGaugeNode.GetHost()
        {
            if (owner != null)
            {
                return owner.GetHost();
            }
            return null;
        }

        /// <summary>
        /// The invalidateCache flag is not passed on. Any change reported by the image simply
        /// notifies this item's owner.
        /// </summary>
        void IGaugeNode.SetVisible(bool invalidateCache)
        {
            // should invalidate parent
            NotifyOwner();
        }

        #endregion

		// owner

		/// <summary>
		/// Gets the owner object.
		/// </summary>

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]

		public object Owner
		{
			get
			{
				return this.owner;
			}
		}

		/// <summary>
		/// Unique value assigend to this object.
		/// </summary>

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]

		public long ViewTag
		{
			get
			{
				return this.viewTag;
			}
			set
			{
				this.viewTag = value;
			}
		}

		/// <summary>
		/// Gets or sets the value where this object's image could be used.
		/// </summary>

		[
		DefaultValue(double.NaN),
		C1Category("ValueImage"),
		C1Description("C1GaugeValueImage.Value", "Value position where the associated image appears.")
		]

		public double Value
		{
			get
			{
				return this.value;
			}
			set
			{
				if (!this.value.Equals(value))
				{
					this.value = value;

					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the index of the Pointer attached to this object.
		/// </summary>

		[
		DefaultValue(-1),
		C1Description("C1GaugeValueImage.PointerIndex", "Index of a Pointer that gives the value for this item (large index binds to the main Pointer)."),
		C1Category("ValueImage")
		]

		public int PointerIndex
		{
			get
			{
				return this.pointerIndex;
			}
			set
			{
				if (this.pointerIndex != value)
				{
					this.pointerIndex = value;

					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the custom image associated with this item.
		/// </summary>

		[
		RefreshProperties(RefreshProperties.All),
		C1Category("ValueImage"),
		C1Description("C1GaugeValueImage.CustomImage", "The custom image associated with this item."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(CustomImageExpandableConverter))
		]

		public C1GaugeCustomImage CustomImage
		{
			get
			{
				return this.customImage;
			}
			set
			{
				// A null value is ignored. Other values are copied into the existing image, so it
				// keeps this item as its node and the same instance.
				if (value != null)
				{
					this.customImage.CopyFrom(value);

					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the objects' properties.
		/// </summary>
		/// <remarks>
		/// Do not use this property in your code to check initialized value of any
		/// properties of the object. Use return value of the appropriate properties instead.
		/// </remarks>
		/// <returns>true if the CustomImage property should be persisted, otherwise false.</returns>

		protected bool ShouldSerializeCustomImage()
		{
			return GaugeUtils.HasSerializableProperties(customImage);
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>

		protected void ResetCustomImage()
		{
			// Resetting only clears the common image name. Other image settings stay as they are.
			customImage.CommonImageName = string.Empty;
		}

		/// <summary>
		/// Converts the current value of the C1GaugeValueImage into its equivalient string representation.
		/// </summary>
		/// <returns>A System.String that represents the current value of the C1GaugeValueImage object.</returns>
		
		public override string ToString()
		{
			string str = customImage.CommonImageName;

			// With no common name, the text shows only whether an image is set ("Image") or not
			// ("Empty").
			if (str.Length == 0)
			{
				if (customImage.Image != null)
				{
					str = "Image";
				}
				else
				{
					str = "Empty";
				}
			}

			if (!double.IsNaN(value))
			{
				str = string.Format("[{0}]: {1}", value, str);
			}
			else if (pointerIndex >= 0)
			{
				str = string.Format("<{0}>: {1}", pointerIndex, str);
			}
			else
			{
				str = string.Format("[NaN]: {0}", str);
			}

			return str;
		}

		/// <summary>
		/// Returns internally used value of the property.
		/// </summary>

		internal double InnerValue
		{
			get
			{
				return this.innerValue;
			}
			set
			{
				this.innerValue = value;
			}
		}

		// image (internal set)

		internal C1GaugeCustomImage InnerCustomImage
		{
			get
			{
				return this.innerCustomImage;
			}
			set
			{
				this.innerCustomImage = value;
			}
		}

		/// <summary>
		/// Position in the array (when assigned to the gauge).
		/// </summary>

		internal int Position
		{
			get
			{
				return this.position;
			}
			set
			{
				this.position = value;
			}
		}

		// owner inner (inner)

		internal IGaugeNode OwnerInner
		{
			get
			{
				return this.owner;
			}
			set
			{
				this.owner = value;
			}
		}

		// internal invalidation

		internal void NotifyOwner()
		{
			// should invalidate parent
			if (owner != null)
			{
				owner.SetVisible(true);
			}
		}
	}
}
