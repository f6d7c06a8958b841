/*
 * Describes how an element is filled and turns that description into a GDI+ brush: solid color,
 * gradient, hatch or texture. Settings live in local fields, are read from and written to XML
 * attributes with defaults left out, and can be copied field by field. When CommonFillingName
 * names a shared filling, CreateBrush and CreateBrushFromArgb look it up first, and for the length
 * of that call every property getter except CommonFillingName reads from the shared filling; their
 * finally blocks clear it again. Gradient shapes come from the owner's gradient object, and an
 * empty color falls back to the host's back color.
 */
using System;
using System.Xml;
using Drawing = System.Drawing;
using Drawing2D = System.Drawing.Drawing2D;
using Text = System.Text;
using System.ComponentModel;
using C1.Win.C1Gauge.Localization;
using System.Windows.Forms;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Declaratively describes a brush.
	/// </summary>
	public class C1GaugeFilling
	{
		/// <summary>
		/// The setter keeps this non-null: null is stored as the empty string, and empty means no
		/// shared filling.
		/// </summary>
		string commonFillingName = String.Empty;
		C1GaugeBrushType brushType = C1GaugeBrushType.SolidColor;
		/// <summary>
		/// Empty means the color is unset; at paint time the host's back color is used instead, see
		/// GetActualColor1WithOpacity.
		/// </summary>
		Drawing.Color color = Drawing.Color.Empty;
		double opacity = 1.0;
		Drawing.Color color2 = Drawing.Color.Empty;
		double opacity2 = 1.0;
		C1GaugeHatchStyle hatchStyle = C1GaugeHatchStyle.BackwardDiagonal;
		Drawing.Drawing2D.WrapMode wrapMode = Drawing2D.WrapMode.Tile;
		Drawing.Image textureImage;
		/// <summary>
		/// Set only while a brush is being created. While it is non-null, each getter other than
		/// CommonFillingName returns the shared filling's value, but setters still write the local
		/// fields.
		/// </summary>
		CommonFilling commonFilling;
		bool swapColors = false;
		/// <summary>
		/// Null when the parameterless constructor is used, in which case Changed does nothing.
		/// </summary>
		IFillProvider owner;

		/// <summary>
		/// Constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1GaugeFilling()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="owner">Owner item.</param>
		internal C1GaugeFilling(IFillProvider owner)
		{
			// Stored so that later changes can notify the owner and brush creation can reach its
			// gradient and host.
			this.owner = owner;
		}

		/// <summary>
		/// Every property is assigned, so an attribute missing from the element resets that
		/// property to its default rather than keeping the current value. Enum.Parse throws on a
		/// name that is not a member of the enum. All values pass through the setters, so an
		/// out-of-range opacity is ignored and the previous value stays, and any value that differs
		/// calls Changed.
		/// </summary>
		internal void LoadFromXml(XmlNode root)
		{
			// See SaveToXml method.
			this.CommonFillingName = GaugeXmlHelper.ReadStringAttribute(root, "commonFillingName", string.Empty);

			string bt = GaugeXmlHelper.ReadStringAttribute(root, "brushType", string.Empty);
			if (bt.Length > 0)
			{
				this.BrushType = (C1GaugeBrushType)Enum.Parse(typeof(C1GaugeBrushType), bt);
			}
			else
			{
				this.BrushType = C1GaugeBrushType.SolidColor;
			}

			string color1 = GaugeXmlHelper.ReadStringAttribute(root, "color", string.Empty);
			if (color1.Length > 0)
			{
				this.Color = GaugeUtils.StringToColor(color1);
			}
			else
			{
				// A missing color is restored as Color.Empty rather than parsed.
				this.ResetColor();
			}

			this.Opacity = GaugeXmlHelper.ReadDoubleAttribute(root, "opacity", 1.0);

			string color2 = GaugeXmlHelper.ReadStringAttribute(root, "color2", string.Empty);
			if (color2.Length > 0)
			{
				this.Color2 = GaugeUtils.StringToColor(color2);
			}
			else
			{
				this.ResetColor2();
			}

			this.Opacity2 = GaugeXmlHelper.ReadDoubleAttribute(root, "opacity2", 1.0);

			this.SwapColors = GaugeXmlHelper.ReadBoolAttribute(root, "swapColors", false);

			string hs = GaugeXmlHelper.ReadStringAttribute(root, "hatchStyle", string.Empty);
			if (hs.Length > 0)
			{
				this.HatchStyle = (C1GaugeHatchStyle)Enum.Parse(typeof(C1GaugeHatchStyle), hs);
			}
			else
			{
				this.HatchStyle = C1GaugeHatchStyle.BackwardDiagonal;
			}

			string wm = GaugeXmlHelper.ReadStringAttribute(root, "wrapMode", string.Empty);
			if (wm.Length > 0)
			{
				this.WrapMode = (Drawing2D.WrapMode)Enum.Parse(typeof(Drawing2D.WrapMode), wm);
			}
			else
			{
				this.WrapMode = Drawing2D.WrapMode.Tile;
			}

			this.TextureImage = GaugeXmlHelper.ReadImageAttribute(root, "textureImage");
		}

		/// <summary>
		/// Writes one element and omits attributes equal to their defaults; LoadFromXml mirrors
		/// this by restoring those defaults when an attribute is absent. Values are read through
		/// the getters, which outside brush creation return the local fields.
		/// </summary>
		internal void SaveToXml(XmlWriter writer, string tagName)
		{
			writer.WriteStartElement(tagName);
			GaugeXmlHelper.WriteStringAttribute(writer, "commonFillingName", this.CommonFillingName, string.Empty);

			if (this.BrushType != C1GaugeBrushType.SolidColor)
			{
				writer.WriteAttributeString("brushType", this.BrushType.ToString());
			}
			// An empty color is not written, so it loads back as empty.
			if (this.ShouldSerializeColor())
			{
				writer.WriteAttributeString("color", GaugeUtils.ColorToString(this.Color));
			}
			GaugeXmlHelper.WriteDoubleAttribute(writer, "opacity", this.Opacity, 1.0);
			if (this.ShouldSerializeColor2())
			{
				writer.WriteAttributeString("color2", GaugeUtils.ColorToString(this.Color2));
			}
			GaugeXmlHelper.WriteDoubleAttribute(writer, "opacity2", this.Opacity2, 1.0);
			GaugeXmlHelper.WriteBoolAttribute(writer, "swapColors", this.SwapColors, false);

			if (this.HatchStyle != C1GaugeHatchStyle.BackwardDiagonal)
			{
				writer.WriteAttributeString("hatchStyle", this.HatchStyle.ToString());
			}
			if (this.WrapMode != System.Drawing.Drawing2D.WrapMode.Tile)
			{
				writer.WriteAttributeString("wrapMode", this.WrapMode.ToString());
			}
			GaugeXmlHelper.WriteImageAttribute(writer, "textureImage", this.TextureImage);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Copies the fields directly, so no Changed notification is raised, and this instance
		/// keeps its own owner and shared-filling cache. The texture image is shared by reference.
		/// </summary>
		internal void CopyFrom(C1GaugeFilling other)
		{
			this.commonFillingName = other.commonFillingName;
			this.brushType = other.brushType;
			this.color = other.color;
			this.opacity = other.opacity;
			this.color2 = other.color2;
			this.opacity2 = other.opacity2;
			this.swapColors = other.swapColors;
			this.hatchStyle = other.hatchStyle;
			this.wrapMode = other.wrapMode;
			this.textureImage = other.textureImage;
		}

		/// <summary>
		/// Indicates the name of a filling from C1GaugeCommonFillingCollection.
		/// </summary>
		[Browsable(false), DefaultValue("")]
		public string CommonFillingName
		{
			get
			{
				return this.commonFillingName;
			}
			set
			{
				// Null and empty are treated alike, so assigning null to an already empty name
				// does not call Changed.
				if (value == null)
				{
					value = string.Empty;
				}
				if (this.commonFillingName != value)
				{
					this.commonFillingName = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Specifies the type of brush that is used to fill the element.
		/// </summary>
		[C1Description("C1GaugeFilling.BrushType", "Specifies the type of brush that is used to fill the element.")]
		[DefaultValue(C1GaugeBrushType.SolidColor)]
		public C1GaugeBrushType BrushType
		{
			get
			{
				// Outside CreateBrush and CreateBrushFromArgb this is always null, so callers see
				// the local value; every following getter follows the same pattern.
				if (this.commonFilling == null)
				{
					return this.brushType;
				}
				return this.commonFilling.BrushType;
			}
			set
			{
				if (this.brushType != value)
				{
					this.brushType = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Specifies the Color used to fill the element.
		/// </summary>
		[C1Description("C1GaugeFilling.Color", "Specifies the Color used to fill the element.")]
		public Drawing.Color Color
		{
			get
			{
				if (this.commonFilling == null)
				{
					return this.color;
				}
				return this.commonFilling.Color;
			}
			set
			{
				if (this.color != value)
				{
					this.color = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Indicates whether the Color property value should be persisted.
		/// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
		/// </summary>
		protected bool ShouldSerializeColor()
		{
			// Reads through the getter, so outside brush creation this tests the local color.
			return this.Color != Drawing.Color.Empty;
		}

		/// <summary>
		/// Resets the Color property value.
		/// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
		/// </summary>
		protected void ResetColor()
		{
			this.Color = Drawing.Color.Empty;
		}

		/// <summary>
		/// Specifies the opacity of the first color between 0.0 (completely transparent) and 1.0 (opaque).
		/// </summary>
		[C1Description("C1GaugeFilling.Opacity", "Specifies the opacity of the first color between 0.0 (completely transparent) and 1.0 (opaque).")]
		[DefaultValue(1.0)]
		[TypeConverter(typeof(OpacityConverter))]
		public double Opacity
		{
			get
			{
				if (this.commonFilling == null)
				{
					return this.opacity;
				}
				return this.commonFilling.Opacity;
			}
			set
			{
				// Values outside 0.0 through 1.0 are dropped silently and the old value stays. NaN
				// fails both range comparisons and is dropped too. For example, setting 1.5 leaves
				// 1.0 in place.
				if (this.opacity != value && value >= 0.0 && value <= 1.0)
				{
					this.opacity = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Specifies the second Color that can be used in a gradient or hatch brush.
		/// </summary>
		[C1Description("C1GaugeFilling.Color2", "Specifies the second Color that can be used in a gradient or hatch brush.")]
		public Drawing.Color Color2
		{
			get
			{
				if (this.commonFilling == null)
				{
					return this.color2;
				}
				return this.commonFilling.Color2;
			}
			set
			{
				if (this.color2 != value)
				{
					this.color2 = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Indicates whether the Color2 property value should be persisted.
		/// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
		/// </summary>
		protected bool ShouldSerializeColor2()
		{
			return this.Color2 != Drawing.Color.Empty;
		}

		/// <summary>
		/// Resets the Color2 property value.
		/// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
		/// </summary>
		protected void ResetColor2()
		{
			this.Color2 = Drawing.Color.Empty;
		}

		/// <summary>
		/// Specifies the opacity of the second color between 0.0 (completely transparent) and 1.0 (opaque).
		/// </summary>
		[C1Description("C1GaugeFilling.Opacity2", "Specifies the opacity of the second color between 0.0 (completely transparent) and 1.0 (opaque).")]
		[DefaultValue(1.0)]
		[TypeConverter(typeof(OpacityConverter))]
		public double Opacity2
		{
			get
			{
				if (this.commonFilling == null)
				{
					return this.opacity2;
				}
				return this.commonFilling.Opacity2;
			}
			set
			{
				// Same range check as Opacity.
				if (this.opacity2 != value && value >= 0.0 && value <= 1.0)
				{
					this.opacity2 = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Indicates if the Color should be used instead of Color2 and vice versa.
		/// </summary>
		[C1Description("C1GaugeFilling.SwapColors", "Indicates if the Color should be used instead of Color2 and vice versa.")]
		[DefaultValue(false)]
		public bool SwapColors
		{
			get
			{
				if (this.commonFilling == null)
				{
					return this.swapColors;
				}
				return this.commonFilling.SwapColors;
			}
			set
			{
				if (this.swapColors != value)
				{
					this.swapColors = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Specifies the style of a hatch brush.
		/// </summary>
		[C1Description("C1GaugeFilling.HatchStyle", "Specifies the style of a hatch brush.")]
		[Editor(typeof(Design.HatchStyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue(C1GaugeHatchStyle.BackwardDiagonal)]
		public C1GaugeHatchStyle HatchStyle
		{
			get
			{
				if (this.commonFilling == null)
				{
					return this.hatchStyle;
				}
				return this.commonFilling.HatchStyle;
			}
			set
			{
				if (this.hatchStyle != value)
				{
					this.hatchStyle = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// The Image in texture brush.
		/// </summary>
		[C1Description("C1GaugeFilling.TextureImage", "The Image in texture brush.")]
		[DefaultValue(null)]
		public Drawing.Image TextureImage
		{
			get
			{
				if (this.commonFilling == null)
				{
					return this.textureImage;
				}
				return this.commonFilling.TextureImage;
			}
			set
			{
				if (this.textureImage != value)
				{
					this.textureImage = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Specifies the wrap mode for the texture brush.
		/// </summary>
		[C1Description("C1GaugeFilling.WrapMode", "Specifies the wrap mode for the texture brush.")]
		[DefaultValue(System.Drawing.Drawing2D.WrapMode.Tile)]
		public System.Drawing.Drawing2D.WrapMode WrapMode
		{
			get
			{
				if (this.commonFilling == null)
				{
					return this.wrapMode;
				}
				return this.commonFilling.WrapMode;
			}
			set
			{
				if (this.wrapMode != value)
				{
					this.wrapMode = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Returns the owner through its IGaugeNode view; null when built with the parameterless
		/// constructor.
		/// </summary>
		internal IGaugeNode OwnerInner
		{
			get
			{
				return this.owner;
			}
		}

		/// <summary>
		/// Called by every setter whose value actually changes; its only effect is to ask the owner
		/// to make itself visible.
		/// </summary>
		void Changed()
		{
			if (this.owner != null)
			{
				this.owner.SetVisible(true);
			}
		}

		/// <summary>
		/// The shared filling is resolved first so that every property read in the switch uses it.
		/// Each call returns a new brush, and this object keeps no reference to it. Null is
		/// returned for Texture when no image is set, and for any brush type the switch does not
		/// handle.
		/// </summary>
		internal Drawing.Brush CreateBrush(GaugeRect coordinates)
		{
			Drawing.Brush brush = null;

			this.commonFilling = this.GetCommonFilling();
			try
			{
				switch (this.BrushType)
				{
					case C1GaugeBrushType.SolidColor:
						brush = new Drawing.SolidBrush(this.GetActualColor1());
						break;

					case C1GaugeBrushType.Gradient:
						// A gradient needs a rectangle wider and taller than 1; for a null or
						// degenerate rectangle this falls back to a solid brush of the first
						// color.
						if (coordinates != null && coordinates.width > 1 && coordinates.height > 1)
						{
							// The owner's gradient decides the shape; this class only supplies the
							// two resolved colors, already swapped and with opacity applied.
							brush = this.owner.GetGradient().CreateBrush(coordinates, this.GetActualColor1(), this.GetActualColor2());
						}
						else
						{
							brush = new Drawing.SolidBrush(this.GetActualColor1());
						}
						break;

					case C1GaugeBrushType.Hatch:
						// The cast converts by numeric value, so each C1GaugeHatchStyle value maps
						// to the HatchStyle with the same number.
						brush = new Drawing2D.HatchBrush((Drawing2D.HatchStyle)this.HatchStyle,
							this.GetActualColor1(), this.GetActualColor2());
						break;

					case C1GaugeBrushType.Texture:
						if (this.TextureImage != null)
						{
							brush = new Drawing.TextureBrush(this.TextureImage, this.WrapMode);
						}
						break;
				}
			} 
			finally
			{
				// Clearing here, even when brush creation throws, returns every getter to the
				// local values.
				this.commonFilling = null;
			}
			return brush;
		}

		/// <summary>
		/// Works like CreateBrush, except that the first color slot takes the packed ARGB value
		/// opacity_color1 in place of Color and Opacity. With SwapColors the packed value goes to
		/// the second slot instead. There is no Texture case, so a Texture filling yields null.
		/// </summary>
		internal Drawing.Brush CreateBrushFromArgb(GaugeRect coordinates, int opacity_color1)
		{
			Drawing.Brush brush = null;

			this.commonFilling = this.GetCommonFilling();
			try
			{
				switch (this.BrushType)
				{
					case C1GaugeBrushType.SolidColor:
						brush = new Drawing.SolidBrush(this.GetActualColor1(opacity_color1));
						break;

					case C1GaugeBrushType.Gradient:
						if (coordinates != null && coordinates.width > 1 && coordinates.height > 1)
						{
							brush = this.owner.GetGradient().CreateBrush(coordinates, this.GetActualColor1(opacity_color1), this.GetActualColor2(opacity_color1));
						}
						else
						{
							brush = new Drawing.SolidBrush(this.GetActualColor1(opacity_color1));
						}
						break;

					case C1GaugeBrushType.Hatch:
						brush = new Drawing2D.HatchBrush((Drawing2D.HatchStyle)this.HatchStyle,
							this.GetActualColor1(opacity_color1), this.GetActualColor2(opacity_color1));
						break;

				}
			} 
			finally
			{
				this.commonFilling = null;
			}
			return brush;
		}

		/// <summary>
		/// With SwapColors the two resolved colors trade places. GetActualColor2 does the reverse,
		/// so gradient and hatch brushes receive them in swapped order.
		/// </summary>
		Drawing.Color GetActualColor1()
		{
			if (!this.SwapColors)
			{
				return GetActualColor1WithOpacity();
			}
			return GetActualColor2WithOpacity();
		}

		/// <summary>
		/// The int is taken as a whole ARGB value through Color.FromArgb, with alpha in the top
		/// byte, so Color and Opacity are not consulted for this slot.
		/// </summary>
		Drawing.Color GetActualColor1(int c)
		{
			if (!this.SwapColors)
			{
				return Drawing.Color.FromArgb(c);
			}
			return GetActualColor2WithOpacity();
		}

		Drawing.Color GetActualColor2()
		{
			if (!this.SwapColors)
			{
				return GetActualColor2WithOpacity();
			}
			return GetActualColor1WithOpacity();
		}

		/// <summary>
		/// Mirror of GetActualColor1(int): when swapped, the packed value lands in this slot and
		/// the first slot gets Color2 with Opacity2.
		/// </summary>
		Drawing.Color GetActualColor2(int c)
		{
			if (!this.SwapColors)
			{
				return GetActualColor2WithOpacity();
			}
			return Drawing.Color.FromArgb(c);
		}

		/// <summary>
		/// An empty Color is replaced by the host's back color. An opacity below 1.0 replaces the
		/// alpha with Opacity scaled to 0–255 and rounded half up: 0.5 gives (int)128.0 = 128, 0.2
		/// gives (int)51.5 = 51, and 0.0 gives 0. At 1.0 the color keeps its own alpha.
		/// </summary>
		Drawing.Color GetActualColor1WithOpacity()
		{
			Drawing.Color color = this.Color;
			if (color.IsEmpty)
			{
				color = this.owner.GetHost().OwnerBackColor();
			}
			if (this.Opacity < 1.0)
			{
				color = Drawing.Color.FromArgb((int)(this.Opacity*255 + 0.5), color);
			}
			return color;
		}

		/// <summary>
		/// Same steps as GetActualColor1WithOpacity, applied to Color2 and Opacity2.
		/// </summary>
		Drawing.Color GetActualColor2WithOpacity()
		{
			Drawing.Color color = this.Color2;
			if (color.IsEmpty)
			{
				color = this.owner.GetHost().OwnerBackColor();
			}
			if (this.Opacity2 < 1.0)
			{
				color = Drawing.Color.FromArgb((int)(this.Opacity2*255 + 0.5), color);
			}
			return color;
		}

		/// <summary>
		/// Returns null when no name is set. The gauge returned by NotifyOwner is searched first
		/// and the host's collection second, so a name defined in both resolves to the gauge's
		/// entry.
		/// </summary>
		private CommonFilling GetCommonFilling()
		{
			CommonFilling cf = null;
			string name = this.CommonFillingName;

			if (name.Length > 0)
			{
				// Try to get filling by name from C1GaugeBase object
				C1GaugeBase gBase = this.owner.NotifyOwner();
				if (gBase != null)
				{
					cf = gBase.CommonFillings[name];
				}

				// Try to get filling by name from the host container
				if (cf == null)
				{
					// Reached when there is no gauge or the gauge lookup yields null.
					cf = this.owner.GetHost().CommonFillings()[name];
				}
			}
			return cf;
		}
	}
}
