using C1.Win.C1Themes.Shared;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.Localization;
using C1.Util.Localization;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Caption area drawn along the side of a bar.
	/// </summary>
    [TypeConverter(typeof(C1SideCaption.SideCaptionTypeConverter))]
	public class C1SideCaption
	{
		static C1SideCaption()
		{
            // The two formats are shared by every instance, and Draw sets their Alignment before
            // each use.
            s_sideCaptionFormatHorz = StringFormat.GenericDefault.Clone() as StringFormat;
            s_sideCaptionFormatHorz.Trimming = StringTrimming.EllipsisCharacter;
            s_sideCaptionFormatHorz.FormatFlags = StringFormatFlags.NoClip;
            s_sideCaptionFormatHorz.Alignment = StringAlignment.Center;
            s_sideCaptionFormatHorz.LineAlignment = StringAlignment.Center;

            s_sideCaptionFormatVert = s_sideCaptionFormatHorz.Clone() as StringFormat;
            // The vertical format copies the horizontal flags, then adds vertical direction and no
            // wrapping.
            s_sideCaptionFormatVert.FormatFlags |= StringFormatFlags.DirectionVertical;
            s_sideCaptionFormatVert.FormatFlags |= StringFormatFlags.NoWrap;
            s_sideCaptionFormatVert.Alignment = StringAlignment.Near;
		}

		/// <summary>
		/// Usual public constructor.
		/// </summary>
		public C1SideCaption()
		{
			_owner = null;
		}
		/// <summary>
		/// Internal constructor, usually used to create the SideCaption.
		/// </summary>
		/// <param name="bar"></param>
		internal C1SideCaption(IBarInternal bar)
		{
			_owner = bar;
		}

		/// <summary>
		/// String text shown in the sidecaption.
		/// </summary>
		[C1Description( typeof(CommandStrings), "C1SideCaption.Text", "Gets or sets the text shown in the SideCaption." )]
        [Localizable(true)]
        [DefaultValue("")]
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				if (_text != value)
				{
					// Null is stored as the empty string, so Layout and Draw can read _text.Length
					// without a null check.
					_text = (value == null) ? string.Empty : value;
					OnSideCaptionChanged();
				}
			}
		}

		/// <summary>
		/// Image of the side caption -- this is scaled to fit in the sidecaption.
		/// </summary>
		[C1Description( typeof(CommandStrings), "C1SideCaption.Image", "Gets or sets the SideCaption image." )]
		public Image Image
		{
			get
			{
				if (_image != null) return _image;
				// When no explicit image is set, the image is looked up by index in the owner's
				// ImageList; an index out of range gives null.
				if ((_owner != null) && (_owner.CommandHolder != null) && (_owner.CommandHolder.ImageList != null) &&
					(_imageIndex >= 0) && (_imageIndex < _owner.CommandHolder.ImageList.Images.Count))
					return _owner.CommandHolder.ImageList.Images[_imageIndex];
				return null;
			}
			set
			{
				if ( _image != value )
				{
					_image = value;
					// Image, ImageIndex and Icon exclude each other: setting one clears the
					// others, but clearing one leaves the others alone.
					if (_image != null)
					{
						_icon = null;
						_imageIndex = -1;
					}
					OnSideCaptionChanged();
				}
			}
		}
		/// <summary>
		/// Check to see if the Image property should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeImage()
		{
			return _image != null;
		}
		/// <summary>
		/// Usual reset.
		/// </summary>
		protected void ResetImage()
		{
			Image = null;
		}

		/// <summary>
		/// Gets or sets the index of the image for the SideCaption in CalviNixHolder.ImageList
		/// </summary>
		[C1Description( typeof(CommandStrings), "C1SideCaption.ImageIndex", "Gets or sets the index of the image for the SideCaption in CalviNixHolder.ImageList." )]
		[DefaultValue(-1)]
		[Editor("C1.Win.CalviNix.Design.SideImageIndexEditor, C1.Win.CalviNix.4.Design", typeof(UITypeEditor))]
		public int ImageIndex
		{
			get { return _imageIndex; }
			set
			{
				if (_imageIndex != value)
				{
					_imageIndex = value;
					if (_imageIndex != -1)
					{
						_icon = null;
						_image = null;
					}
					OnSideCaptionChanged();
				}
			}
		}

		/// <summary>
		/// Alternative for setting an image for the SideCaption.
		/// </summary>
		[C1Description( typeof(CommandStrings), "C1SideCaption.Icon", "Gets or sets the SideCaption icon." )]
		public Icon Icon
		{
			get
			{
				return _icon;
			}
			set
			{
				if (_icon != value)
				{
					_icon = value;
					if (_icon != null)
					{
						_image = null;
						_imageIndex = -1;
					}
					OnSideCaptionChanged();
				}
			}
		}
		/// <summary>
		/// Check to see if the Icon property should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeIcon()
		{
			return _icon != null;
		}
		/// <summary>
		/// Usual reset.
		/// </summary>
		protected void ResetIcon()
		{
			Icon = null;
		}

		/// <summary>
		/// Reference to the owning C1Bar.
		/// </summary>
		internal IBarInternal Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = value;
			}
		}

		/// <summary>
		/// Call when sidecaption settings change.
		/// </summary>
		private void OnSideCaptionChanged()
		{
			if (_owner != null)
			{
                _owner.Refresh();

                // Menus get an extra notice beyond Refresh, so they can react to side caption
                // changes.
                if (_owner is CalviNixMenu)
                    ((CalviNixMenu)_owner).CallSideCaptionChanged();
			}
		}

		/// <summary>
		/// Width of the area the sidecaption draws in.
		/// </summary>
		[DefaultValue(0)]
		[C1Description( typeof(CommandStrings), "C1SideCaption.Width", "Gets or sets the width of the SideCaption." )]
		public int Width
		{
			get
			{
				return _width;
			}
			set
			{
				if (_width != value)
				{
					_width = value;
					OnSideCaptionChanged();
				}
			}
		}
		/// <summary>
		/// The Font the sidecaption text draws with.
		/// </summary>
		[C1Description( typeof(CommandStrings), "C1SideCaption.Font", "Gets or sets the font of the SideCaption." )]
		public Font Font
		{
			get
			{
				if (_font != null) return _font;
				return DefaultFont;
			}
			set
			{
				// The comparison uses the effective font, so setting the font already in use does
				// nothing; null or the default font clears the override.
				if (! Font.Equals(value))
				{
					if ((value == null) || (value.Equals(DefaultFont)))
					{
						_font = null;
					}
					else
					{
						_font = value;
					}
					OnSideCaptionChanged();
				}
			}
		}
		/// <summary>
		/// Usual reset.
		/// </summary>
		protected void ResetFont()
		{
			_font = null;
			OnSideCaptionChanged();
		}
		/// <summary>
		/// Check to see if the font property should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeFont()
		{
			return ((_font != null) && (! _font.Equals(DefaultFont)));
		}

		/// <summary>
		/// Color for the sidecaption text.
		/// </summary>
		[C1Description( typeof(CommandStrings), "C1SideCaption.ForeColor", "Gets or sets the text color of the SideCaption." )]
		public Color ForeColor
		{
			get
			{
				if (_foreColor != Color.Empty) return _foreColor;
				return DefaultForeColor;
			}
			set
			{
				if (! ForeColor.Equals(value))
				{
					// Color.Empty means "use the default", so the default or an empty colour is
					// stored as Empty and is not serialized.
					if (value.IsEmpty || value.Equals(DefaultForeColor))
					{
						_foreColor = Color.Empty;
					}
					else
					{
						_foreColor = value;
					}
					OnSideCaptionChanged();
				}
			}
		}
		/// <summary>
		/// Usual reset.
		/// </summary>
		protected void ResetForeColor()
		{
			_foreColor = Color.Empty;
			OnSideCaptionChanged();
		}
		/// <summary>
		/// Check to see if the ForeColor property should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeForeColor()
		{
			return !_foreColor.IsEmpty;
		}

		/// <summary>
		/// Determines the direction of the gradient used to fill the sidecaption background.
		/// </summary>
		[DefaultValue(LinearGradientMode.Horizontal)]
		[C1Description( typeof(CommandStrings), "C1SideCaption.GradientDirection", "Gets or sets the gradient direction (horizontal, vertical, forward diagonal, or backward diagonal) in the SideCaption." )]
		public LinearGradientMode GradientDirection
		{
			get
			{
				return _gradDirection;
			}
			set
			{
				if (_gradDirection != value)
				{
					_gradDirection = value;
					OnSideCaptionChanged();
				}
			}
		}
		/// <summary>
		/// Starting gradient color for the sidecaption
		/// </summary>
		[C1Description( typeof(CommandStrings), "C1SideCaption.BarGradientBegin", "Gets or sets the beginning color of the gradient for the SideCaption." )]
		public Color BarGradientBegin
		{
			get
			{
				if (_barGradientBegin != Color.Empty) return _barGradientBegin;
				return DefaultBarGradientBegin;
			}
			set
			{
				if (! BarGradientBegin.Equals(value))
				{
					if (value.IsEmpty || value.Equals(DefaultBarGradientBegin))
					{
						_barGradientBegin = Color.Empty;
					}
					else
					{
						_barGradientBegin = value;
					}
					OnSideCaptionChanged();
				}
			}
		}
		/// <summary>
		/// Usual reset.
		/// </summary>
		protected void ResetBarGradientBegin()
		{
			_barGradientBegin = Color.Empty;
			OnSideCaptionChanged();
		}
		/// <summary>
		/// Check to see if the BarGradientBegin property should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeBarGradientBegin()
		{
			return !_barGradientBegin.IsEmpty;
		}

		/// <summary>
		/// Ending gradient color for the sidecaption.
		/// </summary>
		[C1Description( typeof(CommandStrings), "C1SideCaption.BarGradientEnd", "Gets or sets the ending color of the gradient for the SideCaption." )]
		public Color BarGradientEnd
		{
			get
			{
				if (_barGradientEnd != Color.Empty) return _barGradientEnd;
				return DefaultBarGradientEnd;
			}
			set
			{
				if (! BarGradientEnd.Equals(value))
				{
					if (value.IsEmpty || value.Equals(DefaultBarGradientEnd))
					{
						_barGradientEnd = Color.Empty;
					}
					else
					{
						_barGradientEnd = value;
					}
					OnSideCaptionChanged();
				}
			}
		}
		/// <summary>
		/// Usual reset.
		/// </summary>
		protected void ResetBarGradientEnd()
		{
			_barGradientEnd = Color.Empty;
			OnSideCaptionChanged();
		}
		/// <summary>
		/// Check to see if the BarGradientEnd property should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeBarGradientEnd()
		{
			return !_barGradientEnd.IsEmpty;
		}

		/// <summary>
		/// Direction the text in the sidecaption is drawn.
		/// </summary>
		[DefaultValue(TabTextDirectionEnum.Default)]
		[C1Description( typeof(CommandStrings), "C1SideCaption.TextDirection", "Gets or sets the direction of the text in the SideCaption." )]
		public TabTextDirectionEnum TextDirection
		{
			get
			{
				return _textDirection;
			}
			set
			{
				if (_textDirection != value)
				{
					_textDirection = value;
					OnSideCaptionChanged();
				}
			}
		}
		/// <summary>
		/// Alignment the text in the sidecaption is drawn in relation to the sidecaption rectangle.
		/// </summary>
		[DefaultValue(StringAlignment.Near)]
		[C1Description( typeof(CommandStrings), "C1SideCaption.TextAlignment", "Gets or sets the text alignment (near, far, or center) in the SideCaption." )]
		public StringAlignment TextAlignment
		{
			get
			{
				return _textAlignment;
			}
			set
			{
				if (_textAlignment != value)
				{
					_textAlignment = value;
					OnSideCaptionChanged();
				}
			}
		}
		/// <summary>
		/// Determines how the text in the sidecaption is laid out when there is a sidecaption image.
		/// </summary>
		[DefaultValue(ButtonLayoutEnum.TextAbove)]
		[C1Description( typeof(CommandStrings), "C1SideCaption.CaptionLayout", "Gets or sets the text layout for the SideCaption." )]
		public ButtonLayoutEnum CaptionLayout
		{
			get
			{
				return _captionLayout;
			}
			set
			{
				if (_captionLayout != value)
				{
					_captionLayout = value;
					OnSideCaptionChanged();
				}
			}
		}

		/// <summary>
		/// Calculates positions and sizes of elements used to render the sidecaption
		/// </summary>
		/// <param name="avail">available area</param>
		internal void Layout(Rectangle avail)
		{
			_drawRect = Rectangle.Empty;
			_imgRect = Rectangle.Empty;
			_textRect = Rectangle.Empty;

			// With no owner or an empty area, all three rects stay empty and Draw does nothing.
			if ((_owner == null) || (avail.IsEmpty)) return;

			_drawRect = avail;

			if ((Image != null) || (_icon != null))
			{
				Rectangle imgBounds;
				// determine the image bounds
				if (Image != null)
					imgBounds = new Rectangle(0, 0, Image.Width, Image.Height);
				else
					imgBounds = new Rectangle(0, 0, _icon.Width, _icon.Height);

				// determine scale to fit the image rect
				double scale = 1.0;
				// The image is shrunk to keep a 1-pixel margin each side. For example, a 48x32
				// image in a 26-pixel-wide area gets scale 24/48, giving 24x16.
				if (imgBounds.Width > avail.Width - 2)
				{
					scale = (avail.Width - 2.0) / imgBounds.Width;
					imgBounds.Width = (int)(imgBounds.Width * scale);
					imgBounds.Height = (int)(imgBounds.Height * scale);
				}
				// The height check runs on the already reduced size, so both limits apply and the
				// aspect ratio is roughly kept.
				if (imgBounds.Height > avail.Height - 2)
				{
					scale = (avail.Height - 2.0) / imgBounds.Height;
					imgBounds.Width = (int)(imgBounds.Width * scale);
					imgBounds.Height = (int)(imgBounds.Height * scale);
				}

				switch (_captionLayout)
				{
					case ButtonLayoutEnum.TextAbove :
						// With text above, the image sits centred at the bottom, 1 pixel from the
						// edge.
						_imgRect = new Rectangle(avail.X + ((avail.Width - imgBounds.Width)/2), avail.Y + (avail.Height - imgBounds.Height - 1), imgBounds.Width, imgBounds.Height);
						break;
					case ButtonLayoutEnum.TextBelow:
						_imgRect = new Rectangle(avail.X + ((avail.Width - imgBounds.Width)/2), avail.Y + 1, imgBounds.Width, imgBounds.Height);
						break;
					case ButtonLayoutEnum.TextOnLeft:
						// With text beside the image, the image may use at most half the width,
						// leaving room for the text.
						if ((_text.Length > 0) && ((imgBounds.Width) > (avail.Width / 2)))
						{
							scale = (avail.Width / 2.0) / imgBounds.Width;
							imgBounds.Width = (int) (imgBounds.Width * scale);
							imgBounds.Height = (int) (imgBounds.Height * scale);
						}
						_imgRect = new Rectangle(avail.X + (avail.Width - imgBounds.Width - 1), avail.Y + (avail.Height - imgBounds.Height)/2, imgBounds.Width, imgBounds.Height);
						break;
					case ButtonLayoutEnum.TextOnRight:
						if ((_text.Length > 0) && ((imgBounds.Width) > (avail.Width / 2)))
						{
							scale = (avail.Width / 2.0) / imgBounds.Width;
							imgBounds.Width = (int) (imgBounds.Width * scale);
							imgBounds.Height = (int) (imgBounds.Height * scale);
						}
						_imgRect = new Rectangle(avail.X + 1, avail.Y + (avail.Height - imgBounds.Height)/2, imgBounds.Width, imgBounds.Height);
						break;
				}

			}
			// _imgRect is empty when there is no image, so the text then loses only the fixed 1-2
			// pixel gap.
			if (_text.Length > 0)
			{
				_textRect = avail;
				switch (_captionLayout)
				{
					case ButtonLayoutEnum.TextAbove :
						// Text gets the space left over, with a 2-pixel gap before the image.
						_textRect.Height -= _imgRect.Height + 2;
						break;
					case ButtonLayoutEnum.TextBelow:
						_textRect.Height -= _imgRect.Height + 2;
						_textRect.Y += _imgRect.Height + 1;
						break;
					case ButtonLayoutEnum.TextOnLeft:
						_textRect.Width -= _imgRect.Width + 1;
						break;
					case ButtonLayoutEnum.TextOnRight:
						_textRect.Width -= _imgRect.Width + 1;
						_textRect.X += _imgRect.Width + 1;
						break;
				}
			}
		}

		/// <summary>
		/// Manages display of the sidecaption
		/// </summary>
		/// <param name="g">Graphics</param>
		internal void Draw(Graphics g)
		{
			// The area is only non-empty after Layout has run with an owner and a non-empty area.
			if ((_drawRect.Width == 0) || (_drawRect.Height == 0)) return;

			Brush bg = null;
			// A theme brush takes precedence; the gradient colours are used only when the theme
			// gives no brush.
			if (ThemeBackground != null)
				bg = ThemeBackground.GetBrush(_drawRect);

			bool ownBrush = (bg == null);
			if (ownBrush)
				bg = new LinearGradientBrush(_drawRect, BarGradientBegin, BarGradientEnd, GradientDirection);

			g.FillRectangle(bg, _drawRect);
			if (ownBrush)
				bg.Dispose();

			if ((Image != null) || (_icon != null))
			{
				if (! _imgRect.IsEmpty)
				{
					Image image;
					if (_icon != null)
						image = _icon.ToBitmap();
					else 
						image = Image;
					// convert pixel values from lower-left corned into transparent
					if (image is Bitmap)
					{
						// The bottom-left pixel becomes the transparent key for non-icon bitmaps.
						// The change is made on the Bitmap itself, which for Image can be the
						// stored or ImageList image.
						if (!image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Icon))
						{
							Color mk = ((Bitmap) image).GetPixel(0, image.Height - 1);
							if ((mk != Color.Empty) && (mk != Color.FromArgb(0)))
								((Bitmap) image).MakeTransparent(mk);
						}
					}
					g.DrawImage(image, _imgRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, null);
					if (_icon != null)
						image.Dispose();
				}
			}
			// Text is skipped when its area is 6 pixels tall or less.
			if ((_text.Length > 0) && (! _textRect.IsEmpty) && (_textRect.Height > 6))
			{
				using (Brush textBrush = new SolidBrush(ForeColor))
				{
					// Every non-horizontal direction uses the vertical format.
					StringFormat sf = (_textDirection == TabTextDirectionEnum.Horizontal) ? s_sideCaptionFormatHorz : s_sideCaptionFormatVert;
					sf.Alignment = _textAlignment;
					if ((_textDirection == TabTextDirectionEnum.VerticalLeft) || (_textDirection == TabTextDirectionEnum.Default))
					{
						// rotate if vertical left or default
						int centerX = _textRect.X + (_textRect.Width / 2);
						int centerY = _textRect.Y + (_textRect.Height / 2);

						GraphicsContainer container = g.BeginContainer();
						// Turning 180 degrees about the text centre flips the vertical text so it
						// reads from bottom to top. The container undoes the transform afterwards.
						g.TranslateTransform(centerX, centerY);
						g.RotateTransform(180);
						// The rect is centred on the origin, so after the move it covers _textRect
						// exactly.
						Rectangle rect = new Rectangle(-_textRect.Width / 2, -_textRect.Height / 2, _textRect.Width, _textRect.Height);
						g.DrawString(_text, this.Font, textBrush, rect, sf);
						g.EndContainer(container);
					}
					else
						// just draw it...
						g.DrawString(_text, this.Font, textBrush, _textRect, sf);
				}
			}
		}

		/// <summary>
		/// Reset the side caption to default values, except for text.
		/// </summary>
		internal void Reset()
		{
			// Text, icon, image index, text direction, alignment and layout are kept.
			_foreColor = Color.Empty;
			_barGradientBegin = Color.Empty;
			_barGradientEnd = Color.Empty;
			_image = null;
			_font = null;
			_width = 0;
			_gradDirection = LinearGradientMode.Horizontal;
		}

		/// <summary>
		/// Check if the side caption is empty to know if it should serialize
		/// </summary>
		/// <returns></returns>
		internal bool IsEmpty()
		{
			// Font, colours and icon are not checked, so a caption with only those set still
			// counts as empty.
			return ((_text != null) && (_text.Length == 0) && (_image == null) && (_width == 0));
		}

		/// <summary>
		/// Returns the appropriate font.
		/// </summary>
		private Font DefaultFont
		{
			get
			{
				if (_owner != null) return _owner.Font;
				else return SystemInformation.MenuFont;
			}
		}
		/// <summary>
		/// Returns the appropriate fore-color.
		/// </summary>
		private Color DefaultForeColor
		{
			get
			{
				if (_owner != null) return _owner.ForeColor;
				else return SystemColors.ControlText;
			}
		}
		/// <summary>
		/// Returns the appropriate gradient beginning color.
		/// </summary>
		private Color DefaultBarGradientBegin
		{
			get
			{
				if (_owner != null)
				{
					// Under the Office 2003 style the gradient matches that style's image margin;
					// otherwise it is a lightened copy of the owner's back colour.
					if (_owner.StyleDescriptor is VsdOffice2003)
					{
						return ((VsdOffice2003)_owner.StyleDescriptor).ImageMarginGradientBegin;
					}
					else
					{
						return ControlPaint.LightLight(_owner.BackColor);
					}
				}
				else return SystemColors.ControlLightLight;
			}
		}
		/// <summary>
		/// Returns the appropriate gradient ending color.
		/// </summary>
		private Color DefaultBarGradientEnd
		{
			get
			{
				if (_owner != null)
				{
					if (_owner.StyleDescriptor is VsdOffice2003)
					{
						return ((VsdOffice2003)_owner.StyleDescriptor).ImageMarginGradientEnd;
					}
					else
					{
						return _owner.BackColor;
					}
				}
				else return SystemColors.Control;
			}
		}

		/// <summary>
		/// TypeConverter used for the sidecaption
		/// </summary>
		public class SideCaptionTypeConverter : ExpandableObjectConverter
		{
            protected string Text
            {
                get
                {
                    return CommandStrings.Strings.C1SideCaptionDisplayName;
                }
            }        

			/// <summary>
			/// Getter which returns true for GetProperties calls.
			/// </summary>
			/// <param name="context"></param>
			/// <returns></returns>
			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			/// <summary>
			/// Converts C1SideCaption values to their display name when a string is requested.
			/// </summary>
			/// <param name="context"></param>
			/// <param name="culture"></param>
			/// <param name="value"></param>
			/// <param name="type"></param>
			/// <returns></returns>
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type type)
			{
				// Only string conversion is changed; the property grid shows one fixed display
				// name whatever the caption holds.
				if (type == typeof(string)) return Text;
				return base.ConvertTo (context, culture, value, type);
			}
		}

		
		/// <summary>
		/// Internal buffer for the Text property
		/// </summary>
		private string _text = string.Empty;
		/// <summary>
		/// Internal buffer for the ForeColor property
		/// </summary>
		private Color _foreColor = Color.Empty;
		/// <summary>
		/// Internal buffer for the GradientBegin property
		/// </summary>
		private Color _barGradientBegin = Color.Empty;
		/// <summary>
		/// Internal buffer for the GradientEnd property
		/// </summary>
		private Color _barGradientEnd = Color.Empty;
		/// <summary>
		/// Internal buffer for the ImageIndex property.
		/// </summary>
		private Int32 _imageIndex = -1;
		/// <summary>
		/// Area in which side caption is drawn.
		/// </summary>
		private Rectangle _drawRect = Rectangle.Empty;
		/// <summary>
		/// Area in which image is drawn.
		/// </summary>
		private Rectangle _imgRect = Rectangle.Empty;
		/// <summary>
		/// Image displayed as a part of side caption.
		/// </summary>
		private Image _image;
		/// <summary>
		/// Icon displayed as a part of side caption.
		/// </summary>
		private Icon _icon;
		/// <summary>
		/// Area of text within side caption.
		/// </summary>
		private Rectangle _textRect = Rectangle.Empty;

		/// <summary>
		/// Associated C1Bar.
		/// </summary>
		private IBarInternal _owner;

        /// <summary>
        /// Default horizontal sidecaption format.
        /// </summary>
        private static StringFormat s_sideCaptionFormatHorz;

        /// <summary>
        /// Default vertical sidecaption format.
        /// </summary>
        private static StringFormat s_sideCaptionFormatVert;

		/// <summary>
		/// Internal buffer for the Font property.
		/// </summary>
		private Font _font;
		/// <summary>
		/// Internal buffer for the Width property.
		/// </summary>
		private Int32 _width;
		/// <summary>
		/// Internal buffer for the GradientDirection property.
		/// </summary>
		private LinearGradientMode _gradDirection = LinearGradientMode.Horizontal;
		/// <summary>
		/// Internal buffer for the TextDirection property.
		/// </summary>
		private TabTextDirectionEnum _textDirection = TabTextDirectionEnum.Default;
		/// <summary>
		/// Internal buffer for the TextAlignment property.
		/// </summary>
		private StringAlignment _textAlignment = StringAlignment.Near;

		private ButtonLayoutEnum _captionLayout = ButtonLayoutEnum.TextAbove;

        internal ThemeBrushBase ThemeBackground { get; set; }
	}
}
