using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace C1.Shared.Design.C1Gauge
{
#if MEAS_UI
	#region ** CommonFilling
	/// <summary>
	/// Represents a C1Gauge CommonFilling.
	/// </summary>
	internal class CommonFilling : CommonItem
	{
		#region ** Fields

		private double _opacity = 1;
		private double _opacity2 = 1;
		private Color _color = Color.Empty;
		private Color _color2 = Color.Empty;
		private C1GaugeBrushType _brushType = C1GaugeBrushType.SolidColor;
		private C1GaugeHatchStyle _hatchStyle = C1GaugeHatchStyle.BackwardDiagonal;
		private Image _textureImage;
		private WrapMode _wrapMode = WrapMode.Tile;
		private bool _swapColors;

		#endregion

		#region ** Serialization

		internal override void Load(XmlNode node)
		{
			Name = XmlUtil.Read(node, "name", string.Empty);
			
			string s = XmlUtil.Read(node, "brushType", string.Empty);
			if (s.Length > 0) BrushType = (C1GaugeBrushType)Enum.Parse(typeof(C1GaugeBrushType), s);
			else BrushType = C1GaugeBrushType.SolidColor;
			
			s = XmlUtil.Read(node, "color", string.Empty);
			if (s.Length > 0) Color = GaugeUtil.ParseColor(s);
			else ResetColor();
			Opacity = XmlUtil.Read(node, "opacity", (double)1);

			s = XmlUtil.Read(node, "color2", string.Empty);
			if (s.Length > 0) Color2 = GaugeUtil.ParseColor(s);
			else ResetColor2();
			Opacity2 = XmlUtil.Read(node, "opacity2", (double)1);

			SwapColors = XmlUtil.Read(node, "swapColors", false);

			s = XmlUtil.Read(node, "hatchStyle", string.Empty);
			if (s.Length > 0) HatchStyle = (C1GaugeHatchStyle)Enum.Parse(typeof(C1GaugeHatchStyle), s);
			else HatchStyle = C1GaugeHatchStyle.BackwardDiagonal;
			
			s = XmlUtil.Read(node, "wrapMode", string.Empty);
			if (s.Length > 0) WrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), s);
			else WrapMode = WrapMode.Tile;

			TextureImage = XmlUtil.ReadImage(node, "textureImage");
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("commonFilling");
			XmlUtil.Write(writer, "name", Name, string.Empty);

			if (BrushType != C1GaugeBrushType.SolidColor)
				writer.WriteAttributeString("brushType", BrushType.ToString());

			if (ShouldSerializeColor()) writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
			XmlUtil.Write(writer, "opacity", Opacity, (double)1);

			if (ShouldSerializeColor2()) writer.WriteAttributeString("color2", GaugeUtil.FormatColor(Color2));
			XmlUtil.Write(writer, "opacity2", Opacity2, (double)1);

			XmlUtil.Write(writer, "swapColors", SwapColors, false);

			if (HatchStyle != C1GaugeHatchStyle.BackwardDiagonal)
				writer.WriteAttributeString("hatchStyle", HatchStyle.ToString());
			
			if (WrapMode != WrapMode.Tile)
				writer.WriteAttributeString("wrapMode", WrapMode.ToString());

			XmlUtil.WriteImage(writer, "textureImage", TextureImage);
			writer.WriteEndElement();
		}

		#endregion

		#region ** ICloneable

		internal override CommonItem CreateInstance()
		{
			return new CommonFilling();
		}

		internal override void CopySettingsFrom(CommonItem cbi)
		{
			CommonFilling cf = (CommonFilling)cbi;
			_brushType = cf._brushType;
			_color = cf._color;
			_opacity = cf._opacity;
			_color2 = cf._color2;
			_opacity2 = cf._opacity2;
			_swapColors = cf._swapColors;
			_hatchStyle = cf._hatchStyle;
			_wrapMode = cf._wrapMode;
			_textureImage = cf._textureImage;
		}

		#endregion

		#region ** Properties

		/// <summary>
		/// Gets or sets the type of the brush.
		/// </summary>
		[DefaultValue(C1GaugeBrushType.SolidColor)]
		public C1GaugeBrushType BrushType
		{
			get { return _brushType; }
			set
			{
				if (_brushType != value)
				{
					_brushType = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color.
		/// </summary>
		public Color Color
		{
			get { return _color; }
			set
			{
				if (_color != value)
				{
					_color = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Determines whether the Color value should be serialized.
		/// </summary>
		/// <returns>True if value should be serialized.</returns>
		protected bool ShouldSerializeColor()
		{
			return (Color != Color.Empty);
		}

		/// <summary>
		/// Removes user-assigned value from the Color property.
		/// </summary>
		protected void ResetColor()
		{
			Color = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the brush opacity.
		/// </summary>
		[TypeConverter(typeof (OpacityConverter))]
		[DefaultValue(1d)]
		public double Opacity
		{
			get { return _opacity; }
			set
			{
				if (_opacity != value && value >= 0 && value <= 1)
				{
					_opacity = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color 2.
		/// </summary>
		public Color Color2
		{
			get { return _color2; }
			set
			{
				if (_color2 != value)
				{
					_color2 = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Determines whether the Color2 value should be serialized.
		/// </summary>
		/// <returns>True if value should be serialized.</returns>
		protected bool ShouldSerializeColor2()
		{
			return (Color2 != Color.Empty);
		}

		/// <summary>
		/// Removes user-assigned value from the Color2 property.
		/// </summary>
		protected void ResetColor2()
		{
			Color2 = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the opacity 2.
		/// </summary>
		[TypeConverter(typeof (OpacityConverter))]
		[DefaultValue(1d)]
		public double Opacity2
		{
			get { return _opacity2; }
			set
			{
				if (_opacity2 != value && value >= 0 && value <= 1)
				{
					_opacity2 = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the two edge colors of the hatch style are swapped.
		/// </summary>
		[DefaultValue(false)]
		public bool SwapColors
		{
			get { return _swapColors; }
			set
			{
				if (_swapColors != value)
				{
					_swapColors = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the hatch style.
		/// </summary>
		[DefaultValue(C1GaugeHatchStyle.BackwardDiagonal)]
		public C1GaugeHatchStyle HatchStyle
		{
			get { return _hatchStyle; }
			set
			{
				if (_hatchStyle != value)
				{
					_hatchStyle = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the texture image.
		/// </summary>
		[DefaultValue(null)]
		public Image TextureImage
		{
			get { return _textureImage; }
			set
			{
				if (_textureImage != value)
				{
					_textureImage = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the tiling mode when the texture image is smaller than the area being drawn textured brushes.
		/// </summary>
		[DefaultValue(WrapMode.Tile)]
		public WrapMode WrapMode
		{
			get { return _wrapMode; }
			set
			{
				if (_wrapMode != value)
				{
					_wrapMode = value;
					Redraw();
				}
			}
		}

		#endregion
	}
	#endregion
#endif
}
