using System;
using Drawing = System.Drawing;
using System.ComponentModel;
using System.Xml;
using C1.Win.C1Gauge.Localization;
using System.Windows.Forms;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Declaratively describes a hot brush.
	/// </summary>
	public class C1GaugeHotBrush
	{
		Drawing.Color fColor1 = GaugeConstants.DefaultPointerColor;
		Drawing.Color fColor2 = GaugeConstants.DefaultHighlightColor;
		C1GaugeHatchStyle fHatchStyle = C1GaugeHatchStyle.Percent50;
		double fOpacity = 0.6;
		GaugeContainer2 owner;

		/// <summary>
		/// Changed calls into owner without a null check, so an owner is required.
		/// </summary>
		internal C1GaugeHotBrush(GaugeContainer2 owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// An absent attribute restores the default that SaveToXml leaves out, so loading over a
		/// used instance keeps nothing stale. An out-of-range opacity is ignored by the setter, and
		/// the previous value stays.
		/// </summary>
		internal void LoadFromXml(XmlNode root)
		{
			string color1 = GaugeXmlHelper.ReadStringAttribute(root, "color1", string.Empty);
			if (color1.Length > 0)
			{
				this.Color1 = GaugeUtils.StringToColor(color1);
			}
			else
			{
				this.Color1 = GaugeConstants.DefaultPointerColor;
			}

			string color2 = GaugeXmlHelper.ReadStringAttribute(root, "color2", string.Empty);
			if (color2.Length > 0)
			{
				this.Color2 = GaugeUtils.StringToColor(color2);
			}
			else
			{
				this.Color2 = GaugeConstants.DefaultHighlightColor;
			}

			string hs = GaugeXmlHelper.ReadStringAttribute(root, "hatchStyle", string.Empty);
			if (hs.Length > 0)
			{
				this.HatchStyle = (C1GaugeHatchStyle)Enum.Parse(typeof(C1GaugeHatchStyle), hs);
			}
			else
			{
				this.HatchStyle = C1GaugeHatchStyle.Percent50;
			}

			this.Opacity = GaugeXmlHelper.ReadDoubleAttribute(root, "opacity", 0.6);
		}

		internal void SaveToXml(XmlWriter writer, string tagName)
		{
			writer.WriteStartElement(tagName);
			// Each attribute is written only when it differs from the default that LoadFromXml
			// falls back to.
			if (this.fColor1 != GaugeConstants.DefaultPointerColor)
			{
				writer.WriteAttributeString("color1", GaugeUtils.ColorToString(this.fColor1));
			}
			if (this.fColor2 != GaugeConstants.DefaultHighlightColor)
			{
				writer.WriteAttributeString("color2", GaugeUtils.ColorToString(this.fColor2));
			}
			if (this.fHatchStyle != C1GaugeHatchStyle.Percent50)
			{
				writer.WriteAttributeString("hatchStyle", this.fHatchStyle.ToString());
			}
			GaugeXmlHelper.WriteDoubleAttribute(writer, "opacity", this.fOpacity, 0.6);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Specifies the first Color of a hatch brush to paint selection on the hot item.
		/// </summary>
		[C1Description("C1GaugeHotBrush.Color1", "Specifies the first Color of a hatch brush to paint selection on the hot item.")]
		public Drawing.Color Color1
		{
			get
			{
				return this.fColor1;
			}
			set
			{
				// An empty color is replaced by the default, so Color1 is never empty and
				// assigning Color.Empty works like ResetColor1.
				if (value.IsEmpty)
				{
					value = GaugeConstants.DefaultPointerColor;
				}
				if (this.fColor1 != value)
				{
					this.fColor1 = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
		/// </summary>
		protected bool ShouldSerializeColor1()
		{
			// Color has no DefaultValue attribute, so the designer uses this method and
			// ResetColor1 to decide persistence and reset.
			return this.Color1 != GaugeConstants.DefaultPointerColor;
		}

		/// <summary>
		/// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
		/// </summary>
		protected void ResetColor1()
		{
			this.Color1 = GaugeConstants.DefaultPointerColor;
		}

		/// <summary>
		/// Specifies the second Color of a hatch brush to paint selection on the hot item.
		/// </summary>
		[C1Description("C1GaugeHotBrush.Color2", "Specifies the second Color of a hatch brush to paint selection on the hot item.")]
		public Drawing.Color Color2
		{
			get
			{
				return this.fColor2;
			}
			set
			{
				if (value.IsEmpty)
				{
					value = GaugeConstants.DefaultHighlightColor;
				}
				if (this.fColor2 != value)
				{
					this.fColor2 = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
		/// </summary>
		protected bool ShouldSerializeColor2()
		{
			return this.Color2 != GaugeConstants.DefaultHighlightColor;
		}

		/// <summary>
		/// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
		/// </summary>
		protected void ResetColor2()
		{
			this.Color2 = GaugeConstants.DefaultHighlightColor;
		}

		/// <summary>
		/// Specifies the style of a hatch brush to paint selection on the hot item.
		/// </summary>
		[C1Description("C1GaugeHotBrush.HatchStyle", "Specifies the style of a hatch brush to paint selection on the hot item.")]
		[Editor(typeof(Design.HatchStyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue(C1GaugeHatchStyle.Percent50)]
		public C1GaugeHatchStyle HatchStyle
		{
			get
			{
				return this.fHatchStyle;
			}
			set
			{
				if (this.fHatchStyle != value)
				{
					this.fHatchStyle = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Specifies the opacity of the hot selection between 0.0 (completely transparent) and 1.0 (opaque).
		/// </summary>
		[C1Description("C1GaugeHotBrush.Opacity", "Specifies the opacity of the hot selection between 0.0 (completely transparent) and 1.0 (opaque).")]
		[TypeConverter(typeof(OpacityConverter))]
		[DefaultValue(0.6)]
		public double Opacity
		{
			get
			{
				return this.fOpacity;
			}
			set
			{
				// Values outside 0 through 1, and NaN, are ignored without an exception.
				if (this.fOpacity != value && value >= 0.0 && value <= 1.0)
				{
					this.fOpacity = value;
					this.Changed();
				}
			}
		}

		private void Changed()
		{
			// Repaints only when the owner has an active style, and only if the owner object is a
			// Control. Otherwise the change is only stored.
			if (this.owner.ActiveStyle() != null)
			{
				// Causes invalidate
				Control control = this.owner.OwnerObject() as Control;
				if (control != null)
				{
					control.Invalidate();
				}
			}
		}
	}
}
