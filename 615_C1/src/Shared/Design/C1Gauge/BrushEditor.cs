/*
 * Holds the fill settings for gauge elements: a filling (solid, gradient, hatch or texture), the
 * geometry of a gradient, and the hatch used to highlight a hot item. Each class loads itself from
 * XML attributes and saves itself back, writing only values that differ from the defaults Load
 * falls back to. Property setters ask the owner to redraw, or the host control to repaint, when a
 * value changes. While a brush is being built, a named shared preset is looked up on the gauge and
 * then on the container, and held in _cf or _cg so that every getter returns the preset's value.
 * The field is cleared in a finally block, so outside brush creation the getters return local
 * values. The filling hands gradient brushes to its owner's Gradient object, which reads the wrap
 * mode back from the owner's Filling.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Commands = System.Windows.Forms.Design.MenuCommands;
using Globalization = System.Globalization;

namespace C1.Shared.Design.C1Gauge
{
	#region C1GaugeFilling

	internal class C1GaugeFilling
	{
		#region Fields

		/// <summary>
		/// Receives redraw requests and supplies the Gradient, Gauge and GaugeContainer that brush
		/// building and color resolution read through. It stays null when the parameterless
		/// constructor is used, and then Redraw does nothing.
		/// </summary>
		private IGaugeBrushOwner _owner;

		/// <summary>
		/// Opacities are kept in [0, 1]; at 1 a color's own alpha is used unchanged.
		/// </summary>
		private double _opacity = 1;
		private double _opacity2 = 1;
		/// <summary>
		/// Color.Empty means "use the container's BackColor" when the brush is built, see
		/// InnerGetColor.
		/// </summary>
		private Color _color = Color.Empty;
		private Color _color2 = Color.Empty;
		private C1GaugeBrushType _brushType = C1GaugeBrushType.SolidColor;
		private C1GaugeHatchStyle _hatchStyle = C1GaugeHatchStyle.BackwardDiagonal;
		/// <summary>
		/// Empty means no shared preset. Otherwise it names a CommonFilling looked up by
		/// GetCommonFilling.
		/// </summary>
		private string _commonFillingName = String.Empty;

		private Image _textureImage;
		private System.Drawing.Drawing2D.WrapMode _wrapMode;
		/// <summary>
		/// Non-null only while CreateBrush runs; during that time the getters return the preset's
		/// values, while the setters still write the local fields.
		/// </summary>
		private CommonFilling _cf;
		private bool _swapColors;
		#endregion

		#region Construction

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1GaugeFilling()
		{
		}

		internal C1GaugeFilling(IGaugeBrushOwner owner)
		{
			_owner = owner;
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Every attribute that is absent resets its property to the default, so a node fully
		/// replaces the current settings. Values pass through the setters, so each change triggers
		/// Redraw, and an opacity outside [0, 1] is ignored and leaves the previous value in place.
		/// Enum.Parse throws on a name that is not a member.
		/// </summary>
		internal void Load(System.Xml.XmlNode node)
		{
			this.CommonFillingName = XmlUtil.Read(node, "commonFillingName", String.Empty);
			string s = XmlUtil.Read(node, "brushType", String.Empty);
			if (s.Length > 0)
				this.BrushType = (C1GaugeBrushType)Enum.Parse(typeof(C1GaugeBrushType), s);
			else
				this.BrushType = C1GaugeBrushType.SolidColor;

			s = XmlUtil.Read(node, "color", String.Empty);
			if (s.Length > 0)
				this.Color = GaugeUtil.ParseColor(s);
			else
				this.ResetColor();

			this.Opacity = XmlUtil.Read(node, "opacity", 1.0);
			s = XmlUtil.Read(node, "color2", String.Empty);
			if (s.Length > 0)
				this.Color2 = GaugeUtil.ParseColor(s);
			else
				this.ResetColor2();

			this.Opacity2 = XmlUtil.Read(node, "opacity2", 1.0);
			this.SwapColors = XmlUtil.Read(node, "swapColors", false);

			s = XmlUtil.Read(node, "hatchStyle", String.Empty);
			if (s.Length > 0)
				this.HatchStyle = (C1GaugeHatchStyle)Enum.Parse(typeof(C1GaugeHatchStyle), s);
			else
				this.HatchStyle = C1GaugeHatchStyle.BackwardDiagonal;

			s = XmlUtil.Read(node, "wrapMode", String.Empty);
			if (s.Length > 0)
				this.WrapMode = (System.Drawing.Drawing2D.WrapMode)Enum.Parse(typeof(System.Drawing.Drawing2D.WrapMode), s);
			else
				this.WrapMode = System.Drawing.Drawing2D.WrapMode.Tile;

			this.TextureImage = XmlUtil.ReadImage(node, "textureImage");
		}

		/// <summary>
		/// Writes an attribute only when it differs from the default that Load uses when the
		/// attribute is absent, so a save followed by a load gives back the same settings.
		/// </summary>
		internal void Save(System.Xml.XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			XmlUtil.Write(writer, "commonFillingName", this.CommonFillingName, String.Empty);
			if (this.BrushType != C1GaugeBrushType.SolidColor)
				writer.WriteAttributeString("brushType", this.BrushType.ToString());

			// Color is written only when it is not Empty; on load an absent color resets to Empty,
			// which keeps the back-color fallback.
			if (this.ShouldSerializeColor())
				writer.WriteAttributeString("color", GaugeUtil.FormatColor(this.Color));
			XmlUtil.Write(writer, "opacity", this.Opacity, 1);
			if (this.ShouldSerializeColor2())
				writer.WriteAttributeString("color2", GaugeUtil.FormatColor(this.Color2));
			XmlUtil.Write(writer, "opacity2", this.Opacity2, 1);
			XmlUtil.Write(writer, "swapColors", this.SwapColors, false);
			if (this.HatchStyle != C1GaugeHatchStyle.BackwardDiagonal)
				writer.WriteAttributeString("hatchStyle", this.HatchStyle.ToString());
			if (this.WrapMode != System.Drawing.Drawing2D.WrapMode.Tile)
				writer.WriteAttributeString("wrapMode", this.WrapMode.ToString());

			XmlUtil.WriteImage(writer, "textureImage", this.TextureImage);
			writer.WriteEndElement();
		}

		#endregion

		/// <summary>
		/// Assigns the fields directly, bypassing the setters, so no Redraw is raised and no range
		/// checks run. The owner is not copied, and the texture image reference is shared with the
		/// source.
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

		#region Properties

		[DefaultValue("")]
		[Browsable(false)]
		public string CommonFillingName
		{
			get { return _commonFillingName; }
			set
			{
				// A null name is stored as empty, so GetCommonFilling can test Length without a
				// null check.
				if (value == null)
					value = String.Empty;
				if (_commonFillingName != value)
				{
					_commonFillingName = value;
					this.Redraw();
				}
			}
		}

		[DefaultValue(C1GaugeBrushType.SolidColor)]
		public C1GaugeBrushType BrushType
		{
			// This getter and the similar ones below return the preset's value only during
			// CreateBrush, when _cf is set.
			get { return _cf == null ? _brushType : _cf.BrushType; }
			set
			{
				if (_brushType != value)
				{
					_brushType = value;
					this.Redraw();
				}
			}
		}

		public Color Color
		{
			get { return _cf == null ? _color : _cf.Color; }
			set
			{
				if (_color != value)
				{
					_color = value;
					this.Redraw();
				}
			}
		}
		/// <summary>
		/// Designer ShouldSerialize/Reset pair for Color. Empty counts as the default value.
		/// </summary>
		protected bool ShouldSerializeColor()
		{
			return this.Color != Color.Empty;
		}
		protected void ResetColor()
		{
			this.Color = Color.Empty;
		}
		[DefaultValue(1d)]
		public double Opacity
		{
			get { return _cf == null ? _opacity : _cf.Opacity; }
			set
			{
				// Values outside [0, 1] are ignored without error; NaN fails both comparisons, so
				// it is ignored too.
				if (_opacity != value && value >= 0 && value <= 1)
				{
					_opacity = value;
					this.Redraw();
				}
			}
		}

		public Color Color2
		{
			get { return _cf == null ? _color2 : _cf.Color2; }
			set
			{
				if (_color2 != value)
				{
					_color2 = value;
					this.Redraw();
				}
			}
		}
		protected bool ShouldSerializeColor2()
		{
			return this.Color2 != Color.Empty;
		}
		protected void ResetColor2()
		{
			this.Color2 = Color.Empty;
		}
		[DefaultValue(1d)]
		public double Opacity2
		{
			get { return _cf == null ? _opacity2 : _cf.Opacity2; }
			set
			{
				if (_opacity2 != value && value >= 0 && value <= 1)
				{
					_opacity2 = value;
					this.Redraw();
				}
			}
		}
		[DefaultValue(false)]
		public bool SwapColors
		{
			get { return _cf == null ? _swapColors : _cf.SwapColors; }
			set
			{
				if (_swapColors != value)
				{
					_swapColors = value;
					this.Redraw();
				}
			}
		}

		[DefaultValue(C1GaugeHatchStyle.BackwardDiagonal)]
		public C1GaugeHatchStyle HatchStyle
		{
			get { return _cf == null ? _hatchStyle : _cf.HatchStyle; }
			set
			{
				if (_hatchStyle != value)
				{
					_hatchStyle = value;
					this.Redraw();
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		public Image TextureImage
		{
			get { return _cf == null ? _textureImage : _cf.TextureImage; }
			set
			{
				if (_textureImage != value)
				{
					_textureImage = value;
					this.Redraw();
				}
			}
		}

		/// <summary>
		/// String form of TextureImage for serialization, converted through GaugeUtil. TextureImage
		/// itself is hidden from designer serialization.
		/// </summary>
		[DefaultValue("")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string TextureImageBase64
		{
			get { return GaugeUtil.ImageToString(this.TextureImage); }
			set { this.TextureImage = GaugeUtil.ImageFromString(value); }
		}

		[DefaultValue(System.Drawing.Drawing2D.WrapMode.Tile)]
		public System.Drawing.Drawing2D.WrapMode WrapMode
		{
			get { return _cf == null ? _wrapMode : _cf.WrapMode; }
			set
			{
				if (_wrapMode != value)
				{
					_wrapMode = value;
					this.Redraw();
				}
			}
		}

		/// <summary>
		/// Exposes the brush owner through its IGaugeElementOwner type.
		/// </summary>
		internal IGaugeElementOwner OwnerInner
		{
			get { return _owner; }
		}

		private void Redraw()
		{
			if (_owner != null)
				_owner.Redraw(true);
		}

		#endregion

		#region Operations

		/// <summary>
		/// Builds a new brush from the resolved settings for the given bounds. A gradient falls
		/// back to a solid brush when rect is null or not wider and taller than 1. The Texture type
		/// with no image gives null, as does any brush type with no case here.
		/// </summary>
		internal Brush CreateBrush(RectangleD rect)
		{
			Brush br = null;

			// The preset must be bound before the switch, because BrushType and the color getters
			// read from it. The finally block unbinds it even if a brush constructor throws.
			_cf = this.GetCommonFilling();
			try
			{
				switch (this.BrushType)
				{
					case C1GaugeBrushType.SolidColor:
						br = new SolidBrush(this.GetColor());
						break;
					case C1GaugeBrushType.Gradient:
						if (rect != null && rect.Width > 1 && rect.Height > 1)
							br = _owner.Gradient.CreateBrush(rect, this.GetColor(), this.GetColor2());
						else
							br = new SolidBrush(this.GetColor());
						break;
					case C1GaugeBrushType.Hatch:
						// The gauge hatch style is cast numerically to the GDI+ HatchStyle; Color2
						// becomes the background color.
						br = new System.Drawing.Drawing2D.HatchBrush((System.Drawing.Drawing2D.HatchStyle)this.HatchStyle, this.GetColor(), this.GetColor2());
						break;
					case C1GaugeBrushType.Texture:
						if (this.TextureImage != null)
							br = new TextureBrush(this.TextureImage, this.WrapMode);
						break;
				}
			}
			finally
			{
				_cf = null;
			}

			return br;
		}

		/// <summary>
		/// Same as the other overload, except that the packed ARGB baseColor takes the place of the
		/// primary color. It has no texture case, so the Texture type gives null. baseColor is used
		/// exactly as given, without Opacity.
		/// </summary>
		internal Brush CreateBrush(RectangleD rect, int baseColor)
		{
			Brush br = null;

			_cf = this.GetCommonFilling();
			try
			{
				switch (this.BrushType)
				{
					case C1GaugeBrushType.SolidColor:
						br = new SolidBrush(this.GetColor(baseColor));
						break;
					case C1GaugeBrushType.Gradient:
						if (rect != null && rect.Width > 1 && rect.Height > 1)
							br = _owner.Gradient.CreateBrush(rect, this.GetColor(baseColor), this.GetColor2(baseColor));
						else
							br = new SolidBrush(this.GetColor(baseColor));
						break;
					case C1GaugeBrushType.Hatch:
						br = new System.Drawing.Drawing2D.HatchBrush(
							(System.Drawing.Drawing2D.HatchStyle)this.HatchStyle, this.GetColor(baseColor), this.GetColor2(baseColor));
						break;
				}
			}
			finally
			{
				_cf = null;
			}

			return br;
		}

		/// <summary>
		/// SwapColors exchanges which resolved color comes first and which second, so a gradient or
		/// hatch is drawn reversed without editing either color.
		/// </summary>
		private Color GetColor()
		{
			return this.SwapColors ? this.InnerGetColor2() : this.InnerGetColor();
		}

		/// <summary>
		/// With SwapColors set, the first slot takes Color2 and baseColor moves to the second slot
		/// (see GetColor2(int)), so Color itself is not used.
		/// </summary>
		private Color GetColor(int baseColor)
		{
			return this.SwapColors ? this.InnerGetColor2() : Color.FromArgb(baseColor);
		}

		private Color GetColor2()
		{
			return this.SwapColors ? this.InnerGetColor() : this.InnerGetColor2();
		}

		private Color GetColor2(int baseColor)
		{
			return this.SwapColors ? Color.FromArgb(baseColor) : this.InnerGetColor2();
		}

		/// <summary>
		/// An empty Color resolves to the container's BackColor. Below full opacity, the alpha is
		/// replaced rather than scaled: Opacity 0.5 gives (int)(0.5*255 + 0.5) = 128, and Opacity 0
		/// gives 0.
		/// </summary>
		private Color InnerGetColor()
		{
			Color c = this.Color;
			if (c.IsEmpty)
				c = _owner.GaugeContainer.BackColor;
			if (this.Opacity < 1)
				c = Color.FromArgb((int)(this.Opacity * 255 + 0.5), c);

			return c;
		}

		/// <summary>
		/// Mirrors InnerGetColor for Color2 and Opacity2.
		/// </summary>
		private Color InnerGetColor2()
		{
			Color c = this.Color2;
			if (c.IsEmpty)
				c = _owner.GaugeContainer.BackColor;
			if (this.Opacity2 < 1)
				c = Color.FromArgb((int)(this.Opacity2 * 255 + 0.5), c);

			return c;
		}

		/// <summary>
		/// Looks in the gauge's CommonFillings first, so a preset there overrides one with the same
		/// name on the container. The container's collection is consulted when there is no gauge or
		/// the gauge's lookup gives null.
		/// </summary>
		private CommonFilling GetCommonFilling()
		{
			CommonFilling cf = null;
			string s = this.CommonFillingName;
			if (s.Length > 0)
			{
				C1GaugeBase ow = _owner.Gauge;
				if (ow != null)
					cf = ow.CommonFillings[s];
				if (cf == null)
					cf = _owner.GaugeContainer.CommonFillings[s];
			}

			return cf;
		}

		#endregion
	}

	#endregion

	#region C1GaugeGradient

	/// <summary>
	/// Describes a gradient's direction, falloff and geometry. Center point and translation are
	/// fractions of the target rectangle, and scales multiply its size.
	/// </summary>
	internal class C1GaugeGradient
	{
		#region Fields

		private IGaugeBrushOwner _owner;

		/// <summary>
		/// Fractions of the width and height, measured from the rectangle's top-left corner; 0.5 is
		/// the middle.
		/// </summary>
		private double _centerPointX = 0.5;
		private double _centerPointY = 0.5;
		/// <summary>
		/// Passed as the blend focus for Triangular and SigmaBell falloff; kept in [0, 1].
		/// </summary>
		private double _focus = 0.5;
		/// <summary>
		/// GDI+ focus scales for path gradients, kept in [0, 1]; 0 collapses the center color to a
		/// point.
		/// </summary>
		private double _focusScaleX;
		private double _focusScaleY;
		private double _scaleX = 1;
		private double _scaleY = 1;
		private double _translateX;
		private double _translateY;
		private string _commonGradientName = String.Empty;
		private C1GaugeGradientDirection _direction = C1GaugeGradientDirection.ForwardDiagonal;
		private C1GaugeGradientFalloff _falloff;

		/// <summary>
		/// Bound only during CreateBrush, like the filling's _cf.
		/// </summary>
		private CommonGradient _cg;
		#endregion

		#region Construction

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1GaugeGradient()
		{
		}

		internal C1GaugeGradient(IGaugeBrushOwner owner)
		{
			_owner = owner;
		}

		#endregion

		#region Serialization

		/// <summary>
		/// As in the filling, absent attributes reset to defaults and values pass through the
		/// setters. An out-of-range Focus, FocusScale or negative Scale is ignored, and so is NaN
		/// for center or translate.
		/// </summary>
		internal void Load(System.Xml.XmlNode node)
		{
			this.CommonGradientName = XmlUtil.Read(node, "commonGradientName", String.Empty);
			string s = XmlUtil.Read(node, "direction", String.Empty);
			if (s.Length > 0)
				this.Direction = (C1GaugeGradientDirection)Enum.Parse(typeof(C1GaugeGradientDirection), s);
			else
				this.Direction = C1GaugeGradientDirection.ForwardDiagonal;
			s = XmlUtil.Read(node, "falloff", String.Empty);
			if (s.Length > 0)
				this.Falloff = (C1GaugeGradientFalloff)Enum.Parse(typeof(C1GaugeGradientFalloff), s);
			else
				this.Falloff = C1GaugeGradientFalloff.Plain;
			this.CenterPointX = XmlUtil.Read(node, "centerPointX", 0.5);
			this.CenterPointY = XmlUtil.Read(node, "centerPointY", 0.5);
			this.Focus = XmlUtil.Read(node, "focus", 0.5);
			this.FocusScaleX = XmlUtil.Read(node, "focusScaleX", 0.0);
			this.FocusScaleY = XmlUtil.Read(node, "focusScaleY", 0.0);
			this.TranslateX = XmlUtil.Read(node, "translateX", 0.0);
			this.TranslateY = XmlUtil.Read(node, "translateY", 0.0);
			this.ScaleX = XmlUtil.Read(node, "scaleX", 1.0);
			this.ScaleY = XmlUtil.Read(node, "scaleY", 1.0);
		}

		internal void Save(System.Xml.XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			XmlUtil.Write(writer, "commonGradientName", this.CommonGradientName, String.Empty);
			if (this.Direction != C1GaugeGradientDirection.ForwardDiagonal)
				writer.WriteAttributeString("direction", this.Direction.ToString());
			if (this.Falloff != C1GaugeGradientFalloff.Plain)
				writer.WriteAttributeString("falloff", this.Falloff.ToString());

			XmlUtil.Write(writer, "centerPointX", this.CenterPointX, 0.5);
			XmlUtil.Write(writer, "centerPointY", this.CenterPointY, 0.5);
			XmlUtil.Write(writer, "focus", this.Focus, 0.5);
			XmlUtil.Write(writer, "focusScaleX", this.FocusScaleX, 0);
			XmlUtil.Write(writer, "focusScaleY", this.FocusScaleY, 0);
			XmlUtil.Write(writer, "translateX", this.TranslateX, 0.0);
			XmlUtil.Write(writer, "translateY", this.TranslateY, 0.0);
			XmlUtil.Write(writer, "scaleX", this.ScaleX, 1.0);
			XmlUtil.Write(writer, "scaleY", this.ScaleY, 1.0);
			writer.WriteEndElement();
		}

		#endregion

		/// <summary>
		/// Copies fields directly: no Redraw, no validation, and the owner is kept.
		/// </summary>
		internal void CopySettingsFrom(C1GaugeGradient gradient)
		{
			_commonGradientName = gradient._commonGradientName;
			_direction = gradient._direction;
			_falloff = gradient._falloff;
			_centerPointX = gradient._centerPointX;
			_centerPointY = gradient._centerPointY;
			_focus = gradient._focus;
			_focusScaleX = gradient._focusScaleX;
			_focusScaleY = gradient._focusScaleY;
			_translateX = gradient._translateX;
			_translateY = gradient._translateY;
			_scaleX = gradient._scaleX;
			_scaleY = gradient._scaleY;
		}

		#region Properties

		[Browsable(false)]
		[DefaultValue("")]
		public string CommonGradientName
		{
			get { return _commonGradientName; }
			set
			{
				if (value == null)
					value = String.Empty;
				if (_commonGradientName != value)
				{
					_commonGradientName = value;
					this.Redraw();
				}
			}
		}

		[DefaultValue(C1GaugeGradientDirection.ForwardDiagonal)]
		public C1GaugeGradientDirection Direction
		{
			get { return _cg == null ? _direction : _cg.Direction; }
			set
			{
				if (_direction != value)
				{
					_direction = value;
					this.Redraw();
				}
			}
		}

		[DefaultValue(C1GaugeGradientFalloff.Plain)]
		public C1GaugeGradientFalloff Falloff
		{
			get { return _cg == null ? _falloff : _cg.Falloff; }
			set
			{
				if (_falloff != value)
				{
					_falloff = value;
					this.Redraw();
				}
			}
		}

		[DefaultValue(0.5)]
		public double CenterPointX
		{
			get { return _cg == null ? _centerPointX : _cg.CenterPointX; }
			set
			{
				// Any non-NaN value is accepted, so the center may lie outside the rectangle.
				if (_centerPointX != value && !Double.IsNaN(value))
				{
					_centerPointX = value;
					this.Redraw();
				}
			}
		}

		[DefaultValue(0.5)]
		public double CenterPointY
		{
			get { return _cg == null ? _centerPointY : _cg.CenterPointY; }
			set
			{
				if (_centerPointY != value && !Double.IsNaN(value))
				{
					_centerPointY = value;
					this.Redraw();
				}
			}
		}

		[DefaultValue(0.5)]
		public double Focus
		{
			get { return _cg == null ? _focus : _cg.Focus; }
			set
			{
				if (_focus != value && value >= 0 && value <= 1)
				{
					_focus = value;
					this.Redraw();
				}
			}
		}

		[DefaultValue(0d)]
		public double FocusScaleX
		{
			get { return _cg == null ? _focusScaleX : _cg.FocusScaleX; }
			set
			{
				if (_focusScaleX != value && value >= 0 && value <= 1)
				{
					_focusScaleX = value;
					this.Redraw();
				}
			}
		}

		[DefaultValue(0d)]
		public double FocusScaleY
		{
			get { return _cg == null ? _focusScaleY : _cg.FocusScaleY; }
			set
			{
				if (_focusScaleY != value && value >= 0 && value <= 1)
				{
					_focusScaleY = value;
					this.Redraw();
				}
			}
		}

		[DefaultValue(0d)]
		public double TranslateX
		{
			get { return _cg == null ? _translateX : _cg.TranslateX; }
			set
			{
				if (_translateX != value && !Double.IsNaN(value))
				{
					_translateX = value;
					this.Redraw();
				}
			}
		}

		[DefaultValue(0d)]
		public double TranslateY
		{
			get { return _cg == null ? _translateY : _cg.TranslateY; }
			set
			{
				if (_translateY != value && !Double.IsNaN(value))
				{
					_translateY = value;
					this.Redraw();
				}
			}
		}

		[DefaultValue(1d)]
		public double ScaleX
		{
			get { return _cg == null ? _scaleX : _cg.ScaleX; }
			set
			{
				// Negative values are ignored. Zero is accepted, and then CreateBrush falls back
				// to a solid brush.
				if (_scaleX != value && value >= 0)
				{
					_scaleX = value;
					this.Redraw();
				}
			}
		}

		[DefaultValue(1d)]
		public double ScaleY
		{
			get { return _cg == null ? _scaleY : _cg.ScaleY; }
			set
			{
				if (_scaleY != value && value >= 0)
				{
					_scaleY = value;
					this.Redraw();
				}
			}
		}

		internal IGaugeElementOwner OwnerInner
		{
			get { return _owner; }
		}

		private void Redraw()
		{
			if (_owner != null)
				_owner.Redraw(true);
		}

		#endregion

		#region Operations

		/// <summary>
		/// Called with colors the filling has already resolved. The inflated rectangle is first
		/// shifted by fractions of its own size, then scaled from its top-left corner. Example:
		/// 100x50 at (0,0) with TranslateX 0.1 and ScaleX 2 gives X = 10 and width 200.
		/// </summary>
		internal Brush CreateBrush(RectangleD rect, Color c, Color c2)
		{
			Brush gbr = null;

			_cg = this.GetCommonGradient();
			try
			{
				RectangleF rc = rect.Inflate(1);
				rc.X += (float)this.TranslateX * rc.Width;
				rc.Y += (float)this.TranslateY * rc.Height;
				rc.Width *= (float)this.ScaleX;
				rc.Height *= (float)this.ScaleY;

				C1GaugeGradientDirection direction = this.Direction;
				// A rectangle with no area, for example after ScaleY 0, gets a plain solid brush
				// in c, because the gradient brushes need a positive size.
				if (rc.Width <= 0 || rc.Height <= 0)
					gbr = new SolidBrush(c);
				else if (direction == C1GaugeGradientDirection.RadialInner
					|| direction == C1GaugeGradientDirection.RadialOuter
					|| direction == C1GaugeGradientDirection.CornerRay)
					gbr = CreatePathGradientBrush(rc, c, c2, direction);
				else
					gbr = CreateLinearGradientBrush(rc, c, c2, direction);
			}
			finally
			{
				_cg = null;
			}

			return gbr;
		}

		/// <summary>
		/// The center point is taken from the rectangle before the RadialOuter enlargement, so it
		/// stays where CenterPoint places it. RadialOuter grows the rectangle by sqrt(2) about its
		/// middle, so the ellipse passes through the original corners and covers them. Example:
		/// width 100 becomes 141.42 and X moves by -20.71. CornerRay uses the rectangle itself as
		/// the path, and the other radial direction uses an ellipse.
		/// </summary>
		private Brush CreatePathGradientBrush(RectangleF rc, Color c, Color c2, C1GaugeGradientDirection direction)
		{
			System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
			float cpX = (float)this.CenterPointX * rc.Width + rc.X;
			float cpY = (float)this.CenterPointY * rc.Height + rc.Y;
			if (direction == C1GaugeGradientDirection.RadialOuter)
			{
				float d = (float)Math.Sqrt(2);
				float t = rc.Width * d;
				rc.X += (rc.Width - t) * 0.5f;
				rc.Width = t;
				t = rc.Height * d;
				rc.Y += (rc.Height - t) * 0.5f;
				rc.Height = t;
			}
			if (direction == C1GaugeGradientDirection.CornerRay)
			{
				path.AddRectangle(rc);
			}
			else
			{
				path.AddEllipse(rc);
			}
			System.Drawing.Drawing2D.PathGradientBrush br = new System.Drawing.Drawing2D.PathGradientBrush(path);
			// The path is disposed as soon as the brush has been built from it.
			path.Dispose();
			br.CenterColor = c;
			br.CenterPoint = new PointF(cpX, cpY);
			br.SurroundColors = new Color[] { c2 };
			// Plain falloff leaves the brush's default linear blend.
			switch (this.Falloff)
			{
				case C1GaugeGradientFalloff.Triangular:
					br.SetBlendTriangularShape((float)this.Focus);
					break;
				case C1GaugeGradientFalloff.SigmaBell:
					br.SetSigmaBellShape((float)this.Focus);
					break;
			}
			br.FocusScales = new PointF((float)this.FocusScaleX, (float)this.FocusScaleY);
			br.WrapMode = _owner.Filling.WrapMode;
			return br;
		}

		/// <summary>
		/// Any direction not listed, including BackwardDiagonal, maps to the BackwardDiagonal mode
		/// set as the initial value.
		/// </summary>
		private Brush CreateLinearGradientBrush(RectangleF rc, Color c, Color c2, C1GaugeGradientDirection direction)
		{
			System.Drawing.Drawing2D.LinearGradientMode mode = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
			switch (direction)
			{
				case C1GaugeGradientDirection.ForwardDiagonal:
					mode = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
					break;
				case C1GaugeGradientDirection.Horizontal:
					mode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
					break;
				case C1GaugeGradientDirection.Vertical:
					mode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
					break;
			}
			System.Drawing.Drawing2D.LinearGradientBrush br = new System.Drawing.Drawing2D.LinearGradientBrush(rc, c, c2, mode);
			switch (this.Falloff)
			{
				case C1GaugeGradientFalloff.Triangular:
					br.SetBlendTriangularShape((float)this.Focus);
					break;
				case C1GaugeGradientFalloff.SigmaBell:
					br.SetSigmaBellShape((float)this.Focus);
					break;
			}
			// LinearGradientBrush rejects WrapMode.Clamp, so with Clamp the brush keeps its own
			// default wrap mode.
			if (_owner.Filling.WrapMode != System.Drawing.Drawing2D.WrapMode.Clamp)
				br.WrapMode = _owner.Filling.WrapMode;
			return br;
		}

		/// <summary>
		/// Same lookup order as GetCommonFilling: the gauge first, then the container.
		/// </summary>
		private CommonGradient GetCommonGradient()
		{
			CommonGradient cg = null;
			string s = this.CommonGradientName;
			if (s.Length > 0)
			{
				C1GaugeBase ow = _owner.Gauge;
				if (ow != null)
					cg = ow.CommonGradients[s];
				if (cg == null)
					cg = _owner.GaugeContainer.CommonGradients[s];
			}

			return cg;
		}

		#endregion
	}

	#endregion

	#region C1GaugeHotBrush

	/// <summary>
	/// Hatch settings for highlighting the container's hot item. Changes repaint the host control
	/// rather than asking an element to redraw.
	/// </summary>
	internal class C1GaugeHotBrush
	{
		#region Fields

		private GaugeContainer _owner;

		/// <summary>
		/// Defaults come from GaugeConst; Load, Save and the setters all treat these values as the
		/// default.
		/// </summary>
		private Color _color1 = GaugeConst.DefaultHotColor1;
		private Color _color2 = GaugeConst.DefaultHotColor2;
		private C1GaugeHatchStyle _hatchStyle = C1GaugeHatchStyle.Percent50;
		/// <summary>
		/// Kept in [0, 1], like the filling opacities.
		/// </summary>
		private double _opacity = 0.6;
		#endregion

		#region Construction
		internal C1GaugeHotBrush(GaugeContainer owner)
		{
			_owner = owner;
		}
		#endregion

		#region Serialization

		/// <summary>
		/// Absent attributes reset to the defaults. An out-of-range opacity goes through the setter
		/// and is ignored, keeping the previous value.
		/// </summary>
		internal void Load(System.Xml.XmlNode node)
		{
			string s = XmlUtil.Read(node, "color1", String.Empty);
			if (s.Length > 0)
				this.Color1 = GaugeUtil.ParseColor(s);
			else
				this.Color1 = GaugeConst.DefaultHotColor1;
			s = XmlUtil.Read(node, "color2", String.Empty);
			if (s.Length > 0)
				this.Color2 = GaugeUtil.ParseColor(s);
			else
				this.Color2 = GaugeConst.DefaultHotColor2;

			s = XmlUtil.Read(node, "hatchStyle", String.Empty);
			if (s.Length > 0)
				this.HatchStyle = (C1GaugeHatchStyle)Enum.Parse(typeof(C1GaugeHatchStyle), s);
			else
				this.HatchStyle = C1GaugeHatchStyle.Percent50;

			this.Opacity = XmlUtil.Read(node, "opacity", 0.6);
		}

		/// <summary>
		/// Only values that differ from the defaults are written, matching what Load assumes for
		/// absent attributes.
		/// </summary>
		internal void Save(System.Xml.XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			if (this.Color1 != GaugeConst.DefaultHotColor1)
				writer.WriteAttributeString("color1", GaugeUtil.FormatColor(this.Color1));
			if (this.Color2 != GaugeConst.DefaultHotColor2)
				writer.WriteAttributeString("color2", GaugeUtil.FormatColor(this.Color2));
			if (this.HatchStyle != C1GaugeHatchStyle.Percent50)
				writer.WriteAttributeString("hatchStyle", this.HatchStyle.ToString());
			XmlUtil.Write(writer, "opacity", this.Opacity, 0.6);
			writer.WriteEndElement();
		}

		#endregion

		#region Properties

		/// <summary>
		/// An empty color is replaced by the default, so Color1 is never Empty and the
		/// Reset/ShouldSerialize pair below stays consistent.
		/// </summary>
		public Color Color1
		{
			get { return _color1; }
			set
			{
				if (value.IsEmpty)
					value = GaugeConst.DefaultHotColor1;
				if (_color1 != value)
				{
					_color1 = value;
					this.Invalidate();
				}
			}
		}
		protected bool ShouldSerializeColor1()
		{
			return this.Color1 != GaugeConst.DefaultHotColor1;
		}
		protected void ResetColor1()
		{
			this.Color1 = GaugeConst.DefaultHotColor1;
		}

		/// <summary>
		/// Same Empty-to-default rule as Color1.
		/// </summary>
		public Color Color2
		{
			get { return _color2; }
			set
			{
				if (value.IsEmpty)
					value = GaugeConst.DefaultHotColor2;
				if (_color2 != value)
				{
					_color2 = value;
					this.Invalidate();
				}
			}
		}
		protected bool ShouldSerializeColor2()
		{
			return this.Color2 != GaugeConst.DefaultHotColor2;
		}
		protected void ResetColor2()
		{
			this.Color2 = GaugeConst.DefaultHotColor2;
		}

		[DefaultValue(C1GaugeHatchStyle.Percent50)]
		public C1GaugeHatchStyle HatchStyle
		{
			get { return _hatchStyle; }
			set
			{
				if (_hatchStyle != value)
				{
					_hatchStyle = value;
					this.Invalidate();
				}
			}
		}

		[DefaultValue(0.6d)]
		public double Opacity
		{
			get { return _opacity; }
			set
			{
				// Values outside [0, 1] and NaN are ignored.
				if (_opacity != value && value >= 0 && value <= 1)
				{
					_opacity = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Repaints only while the container has a HotItem. Otherwise the change waits for the next
		/// paint. A host that is not a Control is not invalidated.
		/// </summary>
		private void Invalidate()
		{
			if (_owner.HotItem != null)
			{
				Control c = _owner.Host as Control;
				if (c != null)
					c.Invalidate();
			}
		}

		#endregion
	}

	#endregion
}
