/*
 * Describes how a gauge element fills an area and turns that description into a GDI+ brush. The
 * settings can be read from and written to XML attributes, copied from another filling, and
 * changed through properties whose setters ask the owner to redraw. When CommonFillingName is set,
 * CreateBrush looks up a shared filling by that name, first in the owner's gauge and then in the
 * gauge container. While the brush is being built, every property getter reads from that shared
 * filling instead of the local fields. Gradient brushes are handed off to the owner's Gradient
 * object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;

namespace C1.Shared.Design.C1Gauge
{
	internal class C1GaugeFilling
	{
		/// <summary>
		/// The owner is null when the object is made by the public parameterless constructor, and
		/// Redraw then does nothing. CreateBrush and the empty-color fallback both read from the
		/// owner, so they need one.
		/// </summary>
		private IGaugeBrushOwner _owner;
		private Image _textureImage = null;
		private WrapMode _wrapMode = WrapMode.Tile;
		private bool _swapColors = false;
		private double _opacity = 1.0;
		private double _opacity2 = 1.0;
		private Color _color = Color.Empty;
		private Color _color2 = Color.Empty;
		private C1GaugeBrushType _brushType = C1GaugeBrushType.SolidColor;
		private C1GaugeHatchStyle _hatchStyle = C1GaugeHatchStyle.BackwardDiagonal;
		private string _commonFillingName = string.Empty;
		/// <summary>
		/// The common filling is in effect only while CreateBrush runs. It is set at the start of
		/// the call and cleared in its finally block, so outside brush creation every getter below
		/// returns its local field.
		/// </summary>
		private CommonFilling _cf = null;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1GaugeFilling()
		{
		}

		internal C1GaugeFilling(IGaugeBrushOwner owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// An attribute that is missing or empty resets its property to the same default that Save
		/// leaves out, so loading a node overwrites every setting. Values go through the setters,
		/// so each change triggers Redraw and out-of-range opacities are ignored, keeping the
		/// previous value. Enum names must match a member name or Enum.Parse throws.
		/// </summary>
		internal void Load(XmlNode node)
		{
			CommonFillingName = XmlUtil.Read(node, "commonFillingName", string.Empty);

			string v = XmlUtil.Read(node, "brushType", string.Empty);
			if (v.Length > 0)
				BrushType = (C1GaugeBrushType)Enum.Parse(typeof(C1GaugeBrushType), v);
			else
				BrushType = C1GaugeBrushType.SolidColor;

			v = XmlUtil.Read(node, "color", string.Empty);
			if (v.Length > 0)
				Color = GaugeUtil.ParseColor(v);
			else
				ResetColor();

			Opacity = XmlUtil.Read(node, "opacity", 1.0);

			v = XmlUtil.Read(node, "color2", string.Empty);
			if (v.Length > 0)
				Color2 = GaugeUtil.ParseColor(v);
			else
				ResetColor2();

			Opacity2 = XmlUtil.Read(node, "opacity2", 1.0);

			SwapColors = XmlUtil.Read(node, "swapColors", false);

			v = XmlUtil.Read(node, "hatchStyle", string.Empty);
			if (v.Length > 0)
				HatchStyle = (C1GaugeHatchStyle)Enum.Parse(typeof(C1GaugeHatchStyle), v);
			else
				HatchStyle = C1GaugeHatchStyle.BackwardDiagonal;

			v = XmlUtil.Read(node, "wrapMode", string.Empty);
			if (v.Length > 0)
				WrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), v);
			else
				WrapMode = WrapMode.Tile;

			TextureImage = XmlUtil.ReadImage(node, "textureImage");
		}

		/// <summary>
		/// Writes one element with an attribute per setting. brushType, color, color2, hatchStyle
		/// and wrapMode are left out when they hold the defaults that Load restores when they are
		/// absent. Colors are checked through the getters, and since _cf is null here those getters
		/// return the local values.
		/// </summary>
		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			XmlUtil.Write(
				writer,
				"commonFillingName",
				CommonFillingName,
				string.Empty);

			if (BrushType != C1GaugeBrushType.SolidColor)
				writer.WriteAttributeString("brushType", BrushType.ToString());
			if (ShouldSerializeColor())
				writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
			XmlUtil.Write(writer, "opacity", Opacity, 1.0);
			if (ShouldSerializeColor2())
				writer.WriteAttributeString("color2", GaugeUtil.FormatColor(Color2));
			XmlUtil.Write(writer, "opacity2", Opacity2, 1.0);
			XmlUtil.Write(writer, "swapColors", SwapColors, false);
			if (HatchStyle != C1GaugeHatchStyle.BackwardDiagonal)
				writer.WriteAttributeString("hatchStyle", HatchStyle.ToString());
			if (WrapMode != WrapMode.Tile)
				writer.WriteAttributeString("wrapMode", WrapMode.ToString());
			XmlUtil.WriteImage(writer, "textureImage", TextureImage);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Copies the raw fields without going through the setters, so no Redraw is requested and
		/// no range checks run. The texture Image is shared by reference.
		/// </summary>
		internal void CopySettingsFrom(C1GaugeFilling filling)
		{
			_commonFillingName = filling._commonFillingName;
			_brushType = filling._brushType;
			_color = filling._color;
			_opacity = filling._opacity;
			_color2 = filling._color2;
			_opacity2 = filling._opacity2;
			_swapColors = filling._swapColors;
			_hatchStyle = filling._hatchStyle;
			_wrapMode = filling._wrapMode;
			_textureImage = filling._textureImage;
		}

		[Browsable(false)]
		[DefaultValue("")]
		public string CommonFillingName
		{
			get
			{
				return _commonFillingName;
			}
			set
			{
				// A null name is stored as empty, so GetCommonFilling can test Length without a
				// null check.
				if (value == null)
				{
					value = string.Empty;
				}
				if (_commonFillingName != value)
				{
					_commonFillingName = value;
					Redraw();
				}
			}
		}

		[DefaultValue(C1GaugeBrushType.SolidColor)]
		public C1GaugeBrushType BrushType
		{
			// During CreateBrush the getter redirects to the common filling. The setter always
			// writes the local field, so setting a property never changes a shared filling.
			get
			{
				if (_cf != null)
					return _cf.BrushType;
				else
					return _brushType;
			}
			set
			{
				if (_brushType != value)
				{
					_brushType = value;
					Redraw();
				}
			}
		}

		public Color Color
		{
			get
			{
				if (_cf != null)
					return _cf.Color;
				else
					return _color;
			}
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
		/// Reads through the Color getter, so an Empty color is not written. Load then maps the
		/// missing attribute back to Empty through ResetColor.
		/// </summary>
		protected bool ShouldSerializeColor()
		{
			return (Color != Color.Empty);
		}

		protected void ResetColor()
		{
			Color = Color.Empty;
		}

		[TypeConverter(typeof(OpacityConverter))]
		[DefaultValue(1.0)]
		public double Opacity
		{
			get
			{
				if (_cf != null)
					return _cf.Opacity;
				else
					return _opacity;
			}
			set
			{
				// Values outside 0..1 are silently ignored, and so is NaN, which fails both
				// comparisons.
				if (_opacity != value && value >= 0.0 && value <= 1.0)
				{
					_opacity = value;
					Redraw();
				}
			}
		}

		public Color Color2
		{
			get
			{
				if (_cf != null)
					return _cf.Color2;
				else
					return _color2;
			}
			set
			{
				if (_color2 != value)
				{
					_color2 = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeColor2()
		{
			return (Color2 != Color.Empty);
		}

		protected void ResetColor2()
		{
			Color2 = Color.Empty;
		}

		[TypeConverter(typeof(OpacityConverter))]
		[DefaultValue(1.0)]
		public double Opacity2
		{
			get
			{
				if (_cf != null)
					return _cf.Opacity2;
				else
					return _opacity2;
			}
			set
			{
				if (_opacity2 != value && value >= 0.0 && value <= 1.0)
				{
					_opacity2 = value;
					Redraw();
				}
			}
		}

		[DefaultValue(false)]
		public bool SwapColors
		{
			get
			{
				if (_cf != null)
					return _cf.SwapColors;
				else
					return _swapColors;
			}
			set
			{
				if (_swapColors != value)
				{
					_swapColors = value;
					Redraw();
				}
			}
		}

		[DefaultValue(C1GaugeHatchStyle.BackwardDiagonal)]
		public C1GaugeHatchStyle HatchStyle
		{
			get
			{
				if (_cf != null)
					return _cf.HatchStyle;
				else
					return _hatchStyle;
			}
			set
			{
				if (_hatchStyle != value)
				{
					_hatchStyle = value;
					Redraw();
				}
			}
		}

		[DefaultValue(null)]
		public Image TextureImage
		{
			get
			{
				if (_cf != null)
					return _cf.TextureImage;
				else
					return _textureImage;
			}
			set
			{
				if (_textureImage != value)
				{
					_textureImage = value;
					Redraw();
				}
			}
		}

		[DefaultValue(WrapMode.Tile)]
		public WrapMode WrapMode
		{
			get
			{
				if (_cf != null)
					return _cf.WrapMode;
				else
					return _wrapMode;
			}
			set
			{
				if (_wrapMode != value)
				{
					_wrapMode = value;
					Redraw();
				}
			}
		}

		internal IGaugeElementOwner OwnerInner
		{
			get
			{
				return _owner;
			}
		}

		private void Redraw()
		{
			if (_owner != null)
				_owner.Redraw(true);
		}

		/// <summary>
		/// Returns a new brush for this filling, which the caller owns. BrushType is read after _cf
		/// is set, so a named common filling decides the brush type and all the colors. A Texture
		/// filling with no image returns null, and so does a brush type the switch doesn't handle.
		/// </summary>
		internal Brush CreateBrush(RectangleD rect)
		{
			Brush result = null;

			// get common filling
			_cf = GetCommonFilling();

			// create brush
			try
			{
				switch (BrushType)
				{
					case C1GaugeBrushType.SolidColor:
						result = new SolidBrush(GetColor());
						break;
					case C1GaugeBrushType.Gradient:
						// A gradient needs a rectangle wider and taller than 1. A null or smaller
						// rectangle falls back to a solid brush of the primary color.
						if (rect != null && rect.Width > 1.0 && rect.Height > 1.0)
						{
							result = _owner.Gradient.CreateBrush(rect, GetColor(), GetColor2());
						}
						else
						{
							result = new SolidBrush(GetColor());
						}
						break;
					case C1GaugeBrushType.Hatch:
						// C1GaugeHatchStyle is cast straight to the GDI+ HatchStyle, so the two
						// enums' numeric values must line up.
						result = new HatchBrush(
							(HatchStyle)HatchStyle,
							GetColor(),
							GetColor2());
						break;
					case C1GaugeBrushType.Texture:
						if (TextureImage != null)
							result = new TextureBrush(TextureImage, WrapMode);
						break;
				}
			}
			finally
			{
				_cf = null;
			}

			return result;
		}

		/// <summary>
		/// Works like the other overload, except that baseColor, an ARGB int with alpha in the high
		/// byte, takes the place of the primary color. baseColor skips the Opacity and empty-color
		/// handling, while Color2 is still resolved as usual. There is no Texture case, so a
		/// texture filling yields null here.
		/// </summary>
		internal Brush CreateBrush(RectangleD rect, int baseColor)
		{
			Brush result = null;

			// get common filling
			_cf = GetCommonFilling();

			// create brush
			try
			{
				switch (BrushType)
				{
					case C1GaugeBrushType.SolidColor:
						result = new SolidBrush(GetColor(baseColor));
						break;
					case C1GaugeBrushType.Gradient:
						if (rect != null && rect.Width > 1.0 && rect.Height > 1.0)
						{
							result = _owner.Gradient.CreateBrush(rect, GetColor(baseColor), GetColor2(baseColor));
						}
						else
						{
							result = new SolidBrush(GetColor(baseColor));
						}
						break;
					case C1GaugeBrushType.Hatch:
						result = new HatchBrush(
							(HatchStyle)HatchStyle,
							GetColor(baseColor),
							GetColor2(baseColor));
						break;
				}
			}
			finally
			{
				_cf = null;
			}

			return result;
		}

		/// <summary>
		/// With SwapColors the two resolved colors trade places. For example, Color Red and Color2
		/// Blue then give a gradient that runs from Blue to Red.
		/// </summary>
		private Color GetColor()
		{
			return (SwapColors)
				? InnerGetColor2()
				: InnerGetColor();
		}

		private Color GetColor(int baseColor)
		{
			return (SwapColors)
				? InnerGetColor2()
				: Color.FromArgb(baseColor);
		}

		private Color GetColor2()
		{
			return (SwapColors)
				? InnerGetColor()
				: InnerGetColor2();
		}

		private Color GetColor2(int baseColor)
		{
			return (SwapColors)
				? Color.FromArgb(baseColor)
				: InnerGetColor2();
		}

		/// <summary>
		/// An empty color falls back to the container's BackColor. An Opacity below 1 replaces the
		/// alpha with Opacity*255 rounded: for example, 0.5 gives (int)(127.5+0.5)=128. At Opacity
		/// 1 the color keeps its own alpha.
		/// </summary>
		private Color InnerGetColor()
		{
			Color c = Color;
			if (c.IsEmpty)
				c = _owner.GaugeContainer.BackColor;
			if (Opacity < 1.0)
				c = Color.FromArgb((int)(Opacity * 255.0 + 0.5), c);
			return c;
		}

		private Color InnerGetColor2()
		{
			Color c = Color2;
			if (c.IsEmpty)
				c = _owner.GaugeContainer.BackColor;
			if (Opacity2 < 1.0)
				c = Color.FromArgb((int)(Opacity2 * 255.0 + 0.5), c);
			return c;
		}

		/// <summary>
		/// Looks up the common filling by name in the owner's gauge first. If there is no gauge, or
		/// that lookup yields null, the container's collection is tried. An empty name skips both
		/// lookups and returns null, so the local fields are used.
		/// </summary>
		private CommonFilling GetCommonFilling()
		{
			CommonFilling cf = null;
			string cfName = CommonFillingName;
			if (cfName.Length > 0)
			{
				C1GaugeBase gauge = _owner.Gauge;
				if (gauge != null)
					cf = gauge.CommonFillings[cfName];
				if (cf == null)
					cf = _owner.GaugeContainer.CommonFillings[cfName];
			}
			return cf;
		}
	}
}
