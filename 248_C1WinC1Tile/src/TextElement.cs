/*
 * Lays out and draws one string inside a tile, picking its text, foreground and background from
 * either the tile's numbered properties or the element's own unbound values, as the selectors say.
 * Layout must run before Render: Layout sizes and aligns the element and stores the final string
 * in _textToRender, which Render only draws. Measuring and ellipsis trimming happen in
 * UpdateTextToRender, which uses TextRenderer when the text is horizontal with a fully opaque
 * background and GDI+ otherwise. A derived font is built lazily and cached, and every font setter
 * drops it. Load and save use XML attributes and skip default values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using C1.Framework;
using C1.Win.C1Tile.Localization;

namespace C1.Win.C1Tile
{
	[DefaultProperty(nameof(TextSelector))]
	public class TextElement : BaseElement
	{
		private string _text = string.Empty;
		/// <summary>
		/// String chosen by the last Layout pass, possibly shortened and ending in an ellipsis;
		/// null means Render draws nothing.
		/// </summary>
		private string _textToRender = null;

		private TextSelector _textSelector;
		private Font _font;
		private float _fontSize;
		private ThreeStateBoolean _fontBold;
		private ThreeStateBoolean _fontItalic;
		private ThreeStateBoolean _fontUnderline;
		private ThreeStateBoolean _fontStrikeout;
		private RightToLeft _rightToLeft = RightToLeft.Inherit;

		/// <summary>
		/// Cached font built by CreateInnerFont from Font or the tile control font plus the size
		/// and style overrides; null until first needed.
		/// </summary>
		private Font _innerFont;
		private ForeColorSelector _foreColorSelector;
		private BackColorSelector _backColorSelector;
		/// <summary>
		/// True only when _innerFont was created here, so ClearInnerFont disposes it; false when
		/// _innerFont is a reference to Font or the control font, which must not be disposed here.
		/// </summary>
		private bool _ownInnerFont = false;

		/// <summary>
		/// Color.Empty means unset; ShouldSerializeForeColor and ShouldSerializeBackColor test
		/// IsEmpty, so empty colors are never written to XML.
		/// </summary>
		private Color _foreColor = Color.Empty;
		private Color _backColor = Color.Empty;

		private TextTrimming _textTrimming = TextTrimming.EndEllipsis;
		private bool _directionVertical = false;
		private bool _measureTrailingSpaces = true;
		private bool _singleLine = false;
		private bool _fontPadding = false;

		public TextElement()
		{ }

		protected override void Dispose(bool disposing)
		{
			// The cached font is released after the base disposal so an owned font does not
			// outlive the element.
			base.Dispose(disposing);
			if (disposing)
			{
				this.ClearInnerFont();
			}
		}

		internal override string GetXmlNodeName()
		{
			return "textElement";
		}

		internal override void LoadAttributes(XmlNode node)
		{
			// Each attribute that is missing is set back to its default instead of being skipped,
			// so loading into an element that already has settings leaves no stale values.
			// Enum.Parse throws on a name that is not a member of the enum.
			base.LoadAttributes(node);

			// Goes through the property setters, so values are normalized (null text becomes
			// empty) and the font cache is cleared when needed.
			this.Text = XmlUtil.Read(node, "text", string.Empty);

			string s = XmlUtil.Read(node, "textSelector", string.Empty);
			if (s.Length > 0)
			{
				this.TextSelector = (TextSelector)Enum.Parse(typeof(TextSelector), s);
			}
			else
			{
				this.TextSelector = TextSelector.Default;
			}

			s = XmlUtil.Read(node, "foreColor", string.Empty);
			if (s.Length > 0)
			{
				this.ForeColor = Util.ParseColor(s);
			}
			else
			{
				this.ResetForeColor();
			}

			s = XmlUtil.Read(node, "foreColorSelector", string.Empty);
			if (s.Length > 0)
			{
				this.ForeColorSelector = (ForeColorSelector)Enum.Parse(typeof(ForeColorSelector), s);
			}
			else
			{
				this.ForeColorSelector = ForeColorSelector.Default;
			}

			s = XmlUtil.Read(node, "backColor", string.Empty);
			if (s.Length > 0)
			{
				this.BackColor = Util.ParseColor(s);
			}
			else
			{
				this.ResetBackColor();
			}

			s = XmlUtil.Read(node, "backColorSelector", string.Empty);
			if (s.Length > 0)
			{
				this.BackColorSelector = (BackColorSelector)Enum.Parse(typeof(BackColorSelector), s);
			}
			else
			{
				this.BackColorSelector = BackColorSelector.Default;
			}

			s = XmlUtil.Read(node, "font", string.Empty);
			if (s.Length > 0)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
				// Parsed with the invariant culture, the same culture SaveAttributes uses to write
				// it, so a saved font string reads back the same on any machine.
				this.Font = (Font)converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
			}
			else
			{
				this.Font = null;
			}

			// A missing value reads as 0, which the FontSize setter keeps as "no size override"; a
			// negative value is clamped to 0 by the setter.
			this.FontSize = (float)XmlUtil.Read(node, "fontSize", 0.0f);

			s = XmlUtil.Read(node, "fontBold", string.Empty);
			if (s.Length > 0)
			{
				this.FontBold = (ThreeStateBoolean)Enum.Parse(typeof(ThreeStateBoolean), s);
			}
			else
			{
				this.FontBold = ThreeStateBoolean.Default;
			}

			s = XmlUtil.Read(node, "fontItalic", string.Empty);
			if (s.Length > 0)
			{
				this.FontItalic = (ThreeStateBoolean)Enum.Parse(typeof(ThreeStateBoolean), s);
			}
			else
			{
				this.FontItalic = ThreeStateBoolean.Default;
			}

			s = XmlUtil.Read(node, "fontUnderline", string.Empty);
			if (s.Length > 0)
			{
				this.FontUnderline = (ThreeStateBoolean)Enum.Parse(typeof(ThreeStateBoolean), s);
			}
			else
			{
				this.FontUnderline = ThreeStateBoolean.Default;
			}

			s = XmlUtil.Read(node, "fontStrikeout", string.Empty);
			if (s.Length > 0)
			{
				this.FontStrikeout = (ThreeStateBoolean)Enum.Parse(typeof(ThreeStateBoolean), s);
			}
			else
			{
				this.FontStrikeout = ThreeStateBoolean.Default;
			}

			this.FontPadding = XmlUtil.Read(node, "fontPadding", false);
			this.MeasureTrailingSpaces = XmlUtil.Read(node, "measureTrailingSpaces", true);
			this.DirectionVertical = XmlUtil.Read(node, "directionVertical", false);

			s = XmlUtil.Read(node, "rightToLeft", string.Empty);
			if (s.Length > 0)
			{
				this.RightToLeft = (RightToLeft)Enum.Parse(typeof(RightToLeft), s);
			}
			else
			{
				this.RightToLeft = RightToLeft.Inherit;
			}

			this.SingleLine = XmlUtil.Read(node, "singleLine", false);

			s = XmlUtil.Read(node, "textTrimming", string.Empty);
			if (s.Length > 0)
			{
				this.TextTrimming = (TextTrimming)Enum.Parse(typeof(TextTrimming), s);
			}
			else
			{
				this.TextTrimming = TextTrimming.EndEllipsis;
			}
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			// Writes only values that differ from the defaults LoadAttributes falls back to, so a
			// save followed by a load restores the same state.
			base.SaveAttributes(writer);

			XmlUtil.Write(writer, "text", this.Text, string.Empty);
			if (this.TextSelector != C1.Win.C1Tile.TextSelector.Default)
			{
				writer.WriteAttributeString("textSelector", this.TextSelector.ToString());
			}
			if (this.ShouldSerializeForeColor())
			{
				writer.WriteAttributeString("foreColor", Util.FormatColor(this.ForeColor));
			}
			if (this.ForeColorSelector != C1.Win.C1Tile.ForeColorSelector.Default)
			{
				writer.WriteAttributeString("foreColorSelector", this.ForeColorSelector.ToString());
			}
			if (this.ShouldSerializeBackColor())
			{
				writer.WriteAttributeString("backColor", Util.FormatColor(this.BackColor));
			}
			if (this.BackColorSelector != C1.Win.C1Tile.BackColorSelector.Default)
			{
				writer.WriteAttributeString("backColorSelector", this.BackColorSelector.ToString());
			}
			if (this.Font != null)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
				string s = converter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.Font);
				writer.WriteAttributeString("font", s);
			}
			XmlUtil.Write(writer, "fontSize", this.FontSize, 0.0f);
			if (this.FontBold != C1.Win.C1Tile.ThreeStateBoolean.Default)
			{
				writer.WriteAttributeString("fontBold", this.FontBold.ToString());
			}
			if (this.FontItalic != C1.Win.C1Tile.ThreeStateBoolean.Default)
			{
				writer.WriteAttributeString("fontItalic", this.FontItalic.ToString());
			}
			if (this.FontUnderline != C1.Win.C1Tile.ThreeStateBoolean.Default)
			{
				writer.WriteAttributeString("fontUnderline", this.FontUnderline.ToString());
			}
			if (this.FontStrikeout != C1.Win.C1Tile.ThreeStateBoolean.Default)
			{
				writer.WriteAttributeString("fontStrikeout", this.FontStrikeout.ToString());
			}
			XmlUtil.Write(writer, "fontPadding", this.FontPadding, false);
			XmlUtil.Write(writer, "measureTrailingSpaces", this.MeasureTrailingSpaces, true);
			XmlUtil.Write(writer, "directionVertical", this.DirectionVertical, false);
			if (this.RightToLeft != RightToLeft.Inherit)
			{
				writer.WriteAttributeString("rightToLeft", this.RightToLeft.ToString());
			}
			XmlUtil.Write(writer, "singleLine", this.SingleLine, false);
			if (this.TextTrimming != C1.Win.C1Tile.TextTrimming.EndEllipsis)
			{
				writer.WriteAttributeString("textTrimming", this.TextTrimming.ToString());
			}
		}

		protected override BaseElement CreateInstance()
		{
			return new TextElement();
		}

		/// <summary>
		/// Assigns fields directly, bypassing the setters, so no Invalidate or cache clearing runs.
		/// The Font reference is shared with the source, while _innerFont and _textToRender are not
		/// copied, so the copy builds its own cached font and needs its own Layout pass.
		/// </summary>
		protected override void CopySettingsFrom(BaseElement element)
		{
			base.CopySettingsFrom(element);
			TextElement s = (TextElement)element;
			_text = s._text;
			_textSelector = s._textSelector;
			_font = s._font;
			_fontSize = s._fontSize;
			_fontBold = s._fontBold;
			_fontItalic = s._fontItalic;
			_fontUnderline = s._fontUnderline;
			_fontStrikeout = s._fontStrikeout;
			_rightToLeft = s._rightToLeft;
			_foreColor = s._foreColor;
			_foreColorSelector = s._foreColorSelector;
			_backColor = s._backColor;
			_backColorSelector = s._backColorSelector;
			_textTrimming = s._textTrimming;
			_directionVertical = s._directionVertical;
			_measureTrailingSpaces = s._measureTrailingSpaces;
			_singleLine = s._singleLine;
			_fontPadding = s._fontPadding;
		}

		[C1Category("Appearance")]
		[C1Description("TextElement.Text", "Specifies the text displayed in unbound mode.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				// Null is stored as empty so later Length checks in Layout never see a null
				// unbound text.
				if (value == null)
				{
					value = string.Empty;
				}
				if (_text != value)
				{
					_text = value;
					// The stored text only appears on screen when the selector is Unbound, so
					// repainting is skipped otherwise.
					if (_textSelector == TextSelector.Unbound)
					{
						this.Invalidate();
					}
				}
			}
		}

		[C1Category("Appearance")]
		[C1Description("TextElement.TextSelector", "Specifies which property of a Tile object behaves as the source of text.")]
		[DefaultValue(TextSelector.Default)]
		public TextSelector TextSelector
		{
			get
			{
				return _textSelector;
			}
			set
			{
				if (_textSelector != value)
				{
					_textSelector = value;
					this.Invalidate();
				}
			}
		}

		[C1Category("Appearance")]
		[C1Description("TextElement.ForeColor", "Specifies the foreground color of the text element.")]
		[Localizable(true)]
		public Color ForeColor
		{
			get
			{
				return _foreColor;
			}
			set
			{
				if (_foreColor != value)
				{
					_foreColor = value;
					// Like Text, a change only repaints when this color is the one actually in
					// use.
					if (_foreColorSelector == ForeColorSelector.Unbound)
					{
						this.Invalidate();
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor()
		{
			return !this.ForeColor.IsEmpty;
		}

		public void ResetForeColor()
		{
			this.ForeColor = Color.Empty;
		}

		[C1Category("Appearance")]
		[C1Description("TextElement.ForeColorSelector", "Specifies which property of a Tile object behaves as the source of foreground color.")]
		[DefaultValue(ForeColorSelector.Default)]
		public ForeColorSelector ForeColorSelector
		{
			get
			{
				return _foreColorSelector;
			}
			set
			{
				if (_foreColorSelector != value)
				{
					_foreColorSelector = value;
					this.Invalidate();
				}
			}
		}

		[C1Category("Appearance")]
		[C1Description("TextElement.BackColor", "Specifies the text background color.")]
		[Localizable(true)]
		public Color BackColor
		{
			get
			{
				return _backColor;
			}
			set
			{
				if (_backColor != value)
				{
					_backColor = value;
					if (_backColorSelector == BackColorSelector.Unbound)
					{
						this.Invalidate();
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor()
		{
			return !this.BackColor.IsEmpty;
		}

		public void ResetBackColor()
		{
			this.BackColor = Color.Empty;
		}

		[C1Category("Appearance")]
		[C1Description("TextElement.BackColorSelector", "Specifies which property of a Tile object behaves as the source of background color.")]
		[DefaultValue(BackColorSelector.Default)]
		public BackColorSelector BackColorSelector
		{
			get
			{
				return _backColorSelector;
			}
			set
			{
				if (_backColorSelector != value)
				{
					_backColorSelector = value;
					this.Invalidate();
				}
			}
		}

		[C1Category("Font")]
		[C1Description("TextElement.Font", "Specifies the font for the text element.")]
		[DefaultValue(null)]
		[Localizable(true)]
		public Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				if (_font != value)
				{
					_font = value;
					// Any change to a font setting drops the cached derived font; GetInnerFont
					// rebuilds it on the next measure or draw.
					this.ClearInnerFont();
					this.Invalidate();
				}
			}
		}

		[C1Category("Font")]
		[C1Description("TextElement.FontSize", "Specifies the font size for the text element.")]
		[DefaultValue(0.0f)]
		[Localizable(true)]
		public float FontSize
		{
			get
			{
				return _fontSize;
			}
			set
			{
				// Negative sizes are clamped to 0, and 0 means keep the base font's size. Example:
				// setting -3 stores 0.
				if (value < 0.0f)
				{
					value = 0;
				}
				if (_fontSize != value)
				{
					_fontSize = value;
					this.ClearInnerFont();
					this.Invalidate();
				}
			}
		}

		[C1Category("Font")]
		[C1Description("TextElement.FontBold", "Indicates whether the element shows bold text.")]
		[DefaultValue(ThreeStateBoolean.Default)]
		[Localizable(true)]
		public ThreeStateBoolean FontBold
		{
			get
			{
				return _fontBold;
			}
			set
			{
				if (_fontBold != value)
				{
					_fontBold = value;
					this.ClearInnerFont();
					this.Invalidate();
				}
			}
		}

		[C1Category("Font")]
		[C1Description("TextElement.FontItalic", "Indicates whether the element shows italic text.")]
		[DefaultValue(ThreeStateBoolean.Default)]
		[Localizable(true)]
		public ThreeStateBoolean FontItalic
		{
			get
			{
				return _fontItalic;
			}
			set
			{
				if (_fontItalic != value)
				{
					_fontItalic = value;
					this.ClearInnerFont();
					this.Invalidate();
				}
			}
		}

		[C1Category("Font")]
		[C1Description("TextElement.FontUnderline", "Indicates whether the element shows underlined text.")]
		[DefaultValue(ThreeStateBoolean.Default)]
		[Localizable(true)]
		public ThreeStateBoolean FontUnderline
		{
			get
			{
				return _fontUnderline;
			}
			set
			{
				if (_fontUnderline != value)
				{
					_fontUnderline = value;
					this.ClearInnerFont();
					this.Invalidate();
				}
			}
		}

		[C1Category("Font")]
		[C1Description("TextElement.FontStrikeout", "Indicates whether the element shows text with a line through the middle.")]
		[DefaultValue(ThreeStateBoolean.Default)]
		[Localizable(true)]
		public ThreeStateBoolean FontStrikeout
		{
			get
			{
				return _fontStrikeout;
			}
			set
			{
				if (_fontStrikeout != value)
				{
					_fontStrikeout = value;
					this.ClearInnerFont();
					this.Invalidate();
				}
			}
		}

		[C1Category("Layout")]
		[C1Description("TextElement.FontPadding", "Indicates if the text bounding rectangle should include padding (only if the text has background).")]
		[DefaultValue(false)]
		[Localizable(true)]
		public bool FontPadding
		{
			get
			{
				return _fontPadding;
			}
			set
			{
				if (_fontPadding != value)
				{
					_fontPadding = value;
					this.Invalidate();
				}
			}
		}

		[C1Category("Layout")]
		[C1Description("TextElement.MeasureTrailingSpaces", "Indicates if the text bounding rectangle includes the trailing space at the end of each line (only if the text has no background).")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool MeasureTrailingSpaces
		{
			get
			{
				return _measureTrailingSpaces;
			}
			set
			{
				if (_measureTrailingSpaces != value)
				{
					_measureTrailingSpaces = value;
					this.Invalidate();
				}
			}
		}

		[C1Category("Layout")]
		[C1Description("TextElement.DirectionVertical", "Indicates if the text is vertically aligned (if so the background color is not used).")]
		[DefaultValue(false)]
		[Localizable(true)]
		public bool DirectionVertical
		{
			get
			{
				return _directionVertical;
			}
			set
			{
				if (_directionVertical != value)
				{
					_directionVertical = value;
					this.Invalidate();
				}
			}
		}

		[C1Category("Layout")]
		[C1Description("TextElement.RightToLeft", "Indicates if the text should be displayed from right to left.")]
		[DefaultValue(RightToLeft.Inherit)]
		[Localizable(true)]
		public RightToLeft RightToLeft
		{
			get
			{
				return _rightToLeft;
			}
			set
			{
				if (_rightToLeft != value)
				{
					_rightToLeft = value;
					this.Invalidate();
				}
			}
		}

		[C1Category("Appearance")]
		[C1Description("TextElement.SingleLine", "Indicates if text should be displayed in a single line.")]
		[DefaultValue(false)]
		public bool SingleLine
		{
			get
			{
				return _singleLine;
			}
			set
			{
				if (_singleLine != value)
				{
					_singleLine = value;
					this.Invalidate();
				}
			}
		}

		[C1Category("Appearance")]
		[C1Description("TextElement.TextTrimming", "Specifies how to trim characters that do not fit in the space available.")]
		[DefaultValue(TextTrimming.EndEllipsis)]
		[Localizable(true)]
		public TextTrimming TextTrimming
		{
			get
			{
				return _textTrimming;
			}
			set
			{
				if (_textTrimming != value)
				{
					_textTrimming = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Draws the string left by Layout into the element's rectangle. An empty foreground color
		/// draws nothing.
		/// </summary>
		internal override void Render(Graphics g, Tile tile)
		{
			if (_textToRender != null)
			{
				Color foreColor = this.GetForeColor(tile);
				if (!foreColor.IsEmpty)
				{
					Font font = this.GetInnerFont();
					Color backColor = this.GetBackColor(tile);
					// The flag is true when the background alpha is below 255; then, or when the
					// text is vertical, drawing goes through GDI+ with antialiasing, since
					// TextRenderer is only used for horizontal text on a fully opaque background.
					// The same test chooses the measuring method in UpdateTextToRender, so drawing
					// matches measurement.
					bool opaque = backColor.A < 255;
					bool rendered = false;
					if (!opaque && !this.DirectionVertical)
					{
						TextFormatFlags flags = this.GetFormatFlags(this.AlignmentOfContents, tile.Rtl);
						TextRenderer.DrawText(g, _textToRender, font, new Rectangle(this.X, this.Y, this.Width, this.Height), foreColor, backColor, flags);
						rendered = true;
					}
					if (!rendered)
					{
						StringFormat sf = this.GetStringFormat(this.AlignmentOfContents, tile.Rtl);
						Brush brush = new SolidBrush(foreColor);
						// The initial value is only a placeholder; when the hint is changed, the
						// graphics object's own hint is saved here and restored after drawing so
						// later painting is not affected.
						TextRenderingHint hint = TextRenderingHint.ClearTypeGridFit;
						if (opaque)
						{
							hint = g.TextRenderingHint;
							g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
						}
						g.DrawString(_textToRender, font, brush, new RectangleF(this.X, this.Y, this.Width, this.Height), sf);
						if (opaque)
						{
							g.TextRenderingHint = hint;
						}
						brush.Dispose();
						sf.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Resets _textToRender and, for the default selector, the tile's cut-off flag on every
		/// pass, so a previous truncation never carries over. An empty or negative area collapses
		/// the element to zero size.
		/// </summary>
		internal override void Layout(Graphics g, Tile tile, Rectangle rect, Padding pp)
		{
			_textToRender = null;
			if (this.TextSelector == TextSelector.Default)
			{
				tile.TextCutOff = false;
			}
			if (rect.Width <= 0 || rect.Height <= 0)
			{
				this.Width = 0;
				this.Height = 0;
				return;
			}
			// START SIZE
			// default
			this.Width = this.FixedWidth;
			this.Height = this.FixedHeight;
			// get text
			string text = this.GetText(tile);
			// get Rtl
			bool rtl = tile.Rtl;
			// Both dimensions fixed: the box is aligned as is, and the text is measured only when
			// end or word ellipsis may need to shorten it; other trimming modes draw the full text
			// clipped to the box.
			if (this.FixedWidth > 0 && this.FixedHeight > 0)
			{
				Util.AlignFixedHorizontal(this, rtl, rect, pp);
				Util.AlignFixedVertical(this, rect, pp);
				if (text.Length > 0)
				{
					_textToRender = text;
					if (this._textTrimming == TextTrimming.EndEllipsis || this._textTrimming == TextTrimming.WordEllipsis)
					{
						this.UpdateTextToRender(g, tile);
						return;
					}
				}
			}
			else
			{
				// With no text and at least one automatic dimension, the element is left
				// unrendered at its fixed or zero size.
				if (text.Length == 0)
				{
					return;
				}
				if (this.Width > 0)
				{
					Util.AlignFixedHorizontal(this, rtl, rect, pp);
				}
				else
				{
					// An automatic width takes all space left after margin and padding. Example:
					// rect width 200, margin horizontal 10, padding horizontal 20 gives Width 170;
					// zero or less stops layout with nothing to draw.
					this.Width = rect.Width - this.Margin.Horizontal - pp.Horizontal;
					if (this.Width <= 0)
					{
						return;
					}
				}
				if (this.Height > 0)
				{
					Util.AlignFixedVertical(this, rect, pp);
				}
				else
				{
					this.Height = rect.Height - this.Margin.Vertical - pp.Vertical;
					if (this.Height <= 0)
					{
						return;
					}
				}
				_textToRender = text;
				// Measured within the available box; the returned size is that of the possibly
				// shortened string.
				Size textSize = this.UpdateTextToRender(g, tile);
				// Only automatic dimensions shrink to the measured text, and never grow. Example:
				// Width 170 with measured width 120 becomes 120 and is then aligned within rect; a
				// fixed width stays as set.
				if (this.FixedWidth == 0)
				{
					if (textSize.Width < this.Width)
					{
						this.Width = textSize.Width;
					}
					Util.AlignFixedHorizontal(this, rtl, rect, pp);
				}
				if (this.FixedHeight == 0)
				{
					if (textSize.Height < this.Height)
					{
						this.Height = textSize.Height;
					}
					Util.AlignFixedVertical(this, rect, pp);
				}
			}
			// END SIZE
		}

		/// <summary>
		/// Returns the measured size of _textToRender within Width by Height and, for end or word
		/// ellipsis, replaces _textToRender with the longest shortened version that fits. Reads
		/// Width, Height, colors and font, so Layout must set the size first.
		/// </summary>
		private Size UpdateTextToRender(Graphics g, Tile tile)
		{
			Font font = this.GetInnerFont();
			Size size = new Size(this.Width, this.Height);
			bool singleLine = this.SingleLine;
			bool ellipsisChar = _textTrimming == TextTrimming.EndEllipsis;
			bool ellipsisWord = _textTrimming == TextTrimming.WordEllipsis;
			bool measured = false;
			if (!this.DirectionVertical)
			{
				// check if GDI version can be used to measure the text
				if (this.GetBackColor(tile).A == 255)
				{
					// The bound is enlarged by 10000 along the direction the text can overflow
					// (width for one line, height for wrapped text), so the measurement reports
					// the real extent instead of a clipped one and the overflow test below can
					// detect it.
					Size sizeMax = size;
					if (singleLine)
					{
						sizeMax.Width += 10000;
					}
					else
					{
						sizeMax.Height += 10000;
					}
					// Top-left alignment is used because alignment does not change the measured
					// size.
					TextFormatFlags flags = this.GetFormatFlags(System.Drawing.ContentAlignment.TopLeft, tile.Rtl);
					size = TextRenderer.MeasureText(g, _textToRender, font, sizeMax, flags);
					if (ellipsisChar || ellipsisWord)
					{
						// Text that already fits is kept unchanged, and the returned size is its
						// measured size.
						if (singleLine && size.Width > this.Width || !singleLine && size.Height > this.Height)
						{
							// this can be time consuming, so we will try to be smart and minimize it as much as we can
							if (this._textSelector == TextSelector.Default)
							{
								tile.TextCutOff = true;
							}
							StringBuilder sb = new StringBuilder(_textToRender);
							int length = sb.Length;
							if (length > 1)
							{
								// Only an initial capacity for the list; word shrinking makes
								// fewer entries, so the list starts at a fifth of the length, e.g.
								// 100 characters give 20. The list still grows if needed.
								if (!ellipsisChar && length > 19)
								{
									length /= 5;
								}
								List<string> shrink = new List<string>(length);
								// Builds candidates from longest to shortest. Example with
								// "abcde": "abcd…", "abc…", "ab…", "a…", "…". The first entry
								// replaces the last character, so even it is never the full
								// original.
								while (sb.Length > 1)
								{
									if (ellipsisChar)
									{
										this.ShrinkChar(sb);
									}
									else
									{
										this.ShrinkWord(sb);
									}
									shrink.Add(sb.ToString());
								}
								// binary search
								int iNiz = 0;
								int iKon = shrink.Count;
								int iMid = -1;
								while (iNiz < iKon)
								{
									iMid = (iNiz + iKon) >> 1;
									size = TextRenderer.MeasureText(g, shrink[iMid], font, sizeMax, flags);
									if (singleLine && size.Width <= this.Width || !singleLine && size.Height <= this.Height)
									{
										iKon = iMid;
									}
									else
									{
										iNiz = iMid + 1;
									}
								}
								// When nothing fits, the search ends at Count and falls back to
								// the shortest candidate, a lone ellipsis.
								if (iNiz >= shrink.Count)
								{
									iNiz = shrink.Count - 1;
								}

								_textToRender = shrink[iNiz];
								// If the chosen index was not the last one measured, the size is
								// measured again so the returned size matches the chosen string;
								// in the 8-entry example the result equals the last mid and no
								// extra measure is done.
								if (iNiz != iMid)
								{
									size = TextRenderer.MeasureText(g, _textToRender, font, sizeMax, flags);
								}
							}
						}
					}
					measured = true;
				}
			}
			// GDI+ path, used for vertical text or a background alpha below 255, the same cases
			// Render draws with DrawString.
			if (!measured)
			{
				// GDI+ version
				if (this.DirectionVertical)
				{
					// In vertical mode lines run top to bottom, so the test is swapped: a single
					// vertical line overflows in height and wrapped vertical text overflows in
					// width.
					singleLine = !singleLine;
				}
				SizeF sizeMaxf = new SizeF(this.Width, this.Height);
				if (singleLine)
				{
					sizeMaxf.Width += 10000;
				}
				else
				{
					sizeMaxf.Height += 10000;
				}
				StringFormat sf = this.GetStringFormat(System.Drawing.ContentAlignment.TopLeft, tile.Rtl);
				// MeasureString returns fractional sizes; Size.Ceiling rounds them up so a fitting
				// test never accepts text that is a fraction of a pixel too large.
				size = Size.Ceiling(g.MeasureString(_textToRender, font, sizeMaxf, sf));
				if (ellipsisChar || ellipsisWord)
				{
					if (singleLine && size.Width > this.Width || !singleLine && size.Height > this.Height)
					{
						// this can be time consuming, so we will try to be smart and minimize it as much as we can
						if (this._textSelector == TextSelector.Default)
						{
							tile.TextCutOff = true;
						}
						StringBuilder sb = new StringBuilder(_textToRender);
						int length = sb.Length;
						if (length > 1)
						{
							// since ShrinkWord performs a lot better, 
							// we can reduce the collection for fewer iterations
							if (!ellipsisChar && length > 19)
							{
								length /= 5;
							}
							List<string> shrink = new List<string>(length);
							while (sb.Length > 1)
							{
								if (ellipsisChar)
								{
									// Same candidate list and binary search as the TextRenderer
									// branch, but measured with MeasureString and the
									// StringFormat.
									this.ShrinkChar(sb);
								}
								else
								{
									this.ShrinkWord(sb);
								}
								shrink.Add(sb.ToString());
							}
							// binary search
							int iNiz = 0;
							int iKon = shrink.Count;
							int iMid = -1;
							while (iNiz < iKon)
							{
								iMid = (iNiz + iKon) >> 1;
								size = Size.Ceiling(g.MeasureString(shrink[iMid], font, sizeMaxf, sf));
								if (singleLine && size.Width <= this.Width || !singleLine && size.Height <= this.Height)
								{
									iKon = iMid;
								}
								else
								{
									iNiz = iMid + 1;
								}
							}
							if (iNiz >= shrink.Count)
							{
								iNiz = shrink.Count - 1;
							}

							_textToRender = shrink[iNiz];
							if (iNiz != iMid)
							{
								size = Size.Ceiling(g.MeasureString(_textToRender, font, sizeMaxf, sf));
							}
						}
					}
				}
				sf.Dispose();
			}
			return size;
		}

		/// <summary>
		/// Shortens by one character and keeps the string ending in an ellipsis. A trailing
		/// ellipsis already present counts as the slot to reuse, so each call removes exactly one
		/// visible character, or two code units for a surrogate pair.
		/// </summary>
		private void ShrinkChar(StringBuilder sb)
		{
			// remove one char and add ellipsis
			int l = sb.Length - 1;
			if (sb[l] != '…')
			{
				l++;
			}
			// Keeps surrogate pairs whole. Example: "ab" plus an emoji (4 code units) becomes
			// "ab…" in one call, without leaving half a pair behind.
			if (l > 1 && Char.IsSurrogatePair(sb[l - 2], sb[l - 1]))
			{
				l--;
			}
			sb.Length = l;
			// Requires at least two characters: a single character yields l of 0 and an invalid
			// index. Callers only shrink while the length is above 1.
			sb[l - 1] = '…';
		}

		/// <summary>
		/// Removes the last word, plus any whitespace or punctuation before it, and appends an
		/// ellipsis. Example: "hello world" becomes "hello…". When the remaining text is a single
		/// word, it falls back to ShrinkChar, so "hello…" next becomes "hell…".
		/// </summary>
		private void ShrinkWord(StringBuilder sb)
		{
			// remove one word and add ellipsis
			int l = sb.Length - 1;
			if (sb[l] != '…')
			{
				l++;
			}
			// If the character before the cut is not part of a word, the word scan is skipped and
			// only trailing whitespace and punctuation are removed before the ellipsis replaces
			// the last kept character.
			bool ellipsis = IsWordChar(sb[l - 1]);
			if (ellipsis)
			{
				// Walks back to the start of the trailing word; reaching the start of the string
				// without a break means the whole text is one word.
				for (; l > 1; l--)
				{
					if (!IsWordChar(sb[l - 2]))
					{
						ellipsis = false;
						break;
					}
				}
				if (ellipsis)
				{
					ShrinkChar(sb);
					return;
				}
			}
			// Strips separators before the removed word. Example: "hello, world" first ends at
			// "hello, " and then loses ", " to give "hello…".
			while (l > 1 && CanRemoveChar(sb[l - 2]))
			{
				l--;
			}
			sb.Length = l;
			sb[l - 1] = '…';
		}

		private bool IsWordChar(char c)
		{
			// Surrogate halves count as word characters so word scanning never splits a pair.
			return Char.IsLetter(c) || Char.IsNumber(c) || Char.IsSurrogate(c);
		}

		private bool CanRemoveChar(char c)
		{
			return Char.IsWhiteSpace(c) || Char.IsPunctuation(c);
		}

		/// <summary>
		/// Builds TextRenderer flags for measuring and drawing. NoPrefix shows '&amp;' literally,
		/// NoPadding is used unless FontPadding is on, and SingleLine or WordBreak follow
		/// SingleLine. End and word ellipsis are not passed, because UpdateTextToRender applies
		/// them by shortening the string; only path ellipsis is left to the renderer.
		/// </summary>
		private TextFormatFlags GetFormatFlags(ContentAlignment align, bool rtl)
		{
			TextFormatFlags tff = TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl;
			if (!this.FontPadding)
			{
				tff |= TextFormatFlags.NoPadding;
			}
			// Right-to-left applies when the element says Yes, or says Inherit and the tile is
			// right-to-left; a No setting overrides a right-to-left tile.
			if ((rtl && this.RightToLeft == RightToLeft.Inherit) || this.RightToLeft == RightToLeft.Yes)
			{
				tff |= TextFormatFlags.RightToLeft;
			}
			if (this.SingleLine)
			{
				tff |= TextFormatFlags.SingleLine;
			}
			else
			{
				tff |= TextFormatFlags.WordBreak;
			}
			if (this.TextTrimming == TextTrimming.PathEllipsis)
			{
				tff |= TextFormatFlags.PathEllipsis;
			}
			// Top-left has no case because TextFormatFlags.Left and Top are both zero, so the
			// flags already mean top-left.
			switch (Util.AdjustRtl(align, rtl))
			{
				case ContentAlignment.TopCenter:
					{
						tff |= TextFormatFlags.HorizontalCenter;
						break;
					}
				case ContentAlignment.TopRight:
					{
						tff |= TextFormatFlags.Right;
						break;
					}
				case ContentAlignment.MiddleLeft:
					{
						tff |= TextFormatFlags.VerticalCenter;
						break;
					}
				case ContentAlignment.MiddleCenter:
					{
						tff |= TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
						break;
					}
				case ContentAlignment.MiddleRight:
					{
						tff |= TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
						break;
					}
				case ContentAlignment.BottomLeft:
					{
						tff |= TextFormatFlags.Bottom;
						break;
					}
				case ContentAlignment.BottomCenter:
					{
						tff |= TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
						break;
					}
				case ContentAlignment.BottomRight:
					{
						tff |= TextFormatFlags.Bottom | TextFormatFlags.Right;
						break;
					}
			}
			return tff;
		}

		/// <summary>
		/// Returns a new StringFormat that the caller must dispose. It starts from
		/// GenericTypographic, and clearing LineLimit and NoClip lets a partly fitting last line
		/// show while output is clipped to the layout rectangle.
		/// </summary>
		private StringFormat GetStringFormat(ContentAlignment align, bool rtl)
		{
			StringFormat sf = new StringFormat(StringFormat.GenericTypographic);
			sf.FormatFlags &= ~StringFormatFlags.LineLimit;
			sf.FormatFlags &= ~StringFormatFlags.NoClip;
			sf.HotkeyPrefix = HotkeyPrefix.None;
			if (this.DirectionVertical)
			{
				sf.FormatFlags |= StringFormatFlags.DirectionVertical;
			}
			if ((rtl && this.RightToLeft == RightToLeft.Inherit) || this.RightToLeft == RightToLeft.Yes)
			{
				sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			}
			if (this.MeasureTrailingSpaces)
			{
				sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			}
			if (this.SingleLine)
			{
				sf.FormatFlags |= StringFormatFlags.NoWrap;
			}
			// No trimming by default, since character and word ellipsis are already baked into the
			// string; only path ellipsis is delegated to GDI+.
			sf.Trimming = StringTrimming.None;
			if (this.TextTrimming == TextTrimming.PathEllipsis)
			{
				sf.Trimming = StringTrimming.EllipsisPath;
			}
			switch (Util.AdjustRtl(align, rtl))
			{
				case ContentAlignment.TopLeft:
					{
						sf.Alignment = StringAlignment.Near;
						sf.LineAlignment = StringAlignment.Near;
						break;
					}
				case ContentAlignment.TopCenter:
					{
						sf.Alignment = StringAlignment.Center;
						sf.LineAlignment = StringAlignment.Near;
						break;
					}
				case ContentAlignment.TopRight:
					{
						sf.Alignment = StringAlignment.Far;
						sf.LineAlignment = StringAlignment.Near;
						break;
					}
				case ContentAlignment.MiddleLeft:
					{
						sf.Alignment = StringAlignment.Near;
						sf.LineAlignment = StringAlignment.Center;
						break;
					}
				case ContentAlignment.MiddleCenter:
					{
						sf.Alignment = StringAlignment.Center;
						sf.LineAlignment = StringAlignment.Center;
						break;
					}
				case ContentAlignment.MiddleRight:
					{
						sf.Alignment = StringAlignment.Far;
						sf.LineAlignment = StringAlignment.Center;
						break;
					}
				case ContentAlignment.BottomLeft:
					{
						sf.Alignment = StringAlignment.Near;
						sf.LineAlignment = StringAlignment.Far;
						break;
					}
				case ContentAlignment.BottomCenter:
					{
						sf.Alignment = StringAlignment.Center;
						sf.LineAlignment = StringAlignment.Far;
						break;
					}
				case ContentAlignment.BottomRight:
					{
						sf.Alignment = StringAlignment.Far;
						sf.LineAlignment = StringAlignment.Far;
						break;
					}
			}
			return sf;
		}

		/// <summary>
		/// Returns the string picked by TextSelector; Default reads the tile's Text and Unbound
		/// reads this element's Text. A selector value outside the known cases returns a fixed
		/// marker string.
		/// </summary>
		internal string GetText(Tile tile)
		{
			switch (this.TextSelector)
			{
				case TextSelector.Default:
					return tile.Text;
				case TextSelector.Unbound:
					return this.Text;
				case TextSelector.Text1:
					return tile.Text1;
				case TextSelector.Text2:
					return tile.Text2;
				case TextSelector.Text3:
					return tile.Text3;
				case TextSelector.Text4:
					return tile.Text4;
				case TextSelector.Text5:
					return tile.Text5;
				case TextSelector.Text6:
					return tile.Text6;
				case TextSelector.Text7:
					return tile.Text7;
				case TextSelector.Text8:
					return tile.Text8;
				case TextSelector.Text9:
					return tile.Text9;
				default:
					return "#GetText#";
			}
		}

		/// <summary>
		/// An unrecognized selector returns Magenta. An empty result makes Render skip drawing.
		/// </summary>
		private Color GetForeColor(Tile tile)
		{
			switch (this.ForeColorSelector)
			{
				case ForeColorSelector.Default:
					return tile.GetForeColor();
				case ForeColorSelector.Unbound:
					return this.ForeColor;
				case ForeColorSelector.ForeColor1:
					return tile.ForeColor1;
				case ForeColorSelector.ForeColor2:
					return tile.ForeColor2;
				case ForeColorSelector.ForeColor3:
					return tile.ForeColor3;
				case ForeColorSelector.ForeColor4:
					return tile.ForeColor4;
				case ForeColorSelector.ForeColor5:
					return tile.ForeColor5;
				default:
					return Color.Magenta;
			}
		}

		/// <summary>
		/// The alpha of the returned color decides between the TextRenderer and GDI+ paths in both
		/// measuring and drawing.
		/// </summary>
		private Color GetBackColor(Tile tile)
		{
			switch (this.BackColorSelector)
			{
				case BackColorSelector.Default:
					return tile.GetBackColor();
				case BackColorSelector.Unbound:
					return this.BackColor;
				case BackColorSelector.BackColor1:
					return tile.BackColor1;
				case BackColorSelector.BackColor2:
					return tile.BackColor2;
				case BackColorSelector.BackColor3:
					return tile.BackColor3;
				case BackColorSelector.BackColor4:
					return tile.BackColor4;
				case BackColorSelector.BackColor5:
					return tile.BackColor5;
				default:
					return Color.Magenta;
			}
		}

		/// <summary>
		/// Builds the font lazily. If no font can be found, it stays null and the next call tries
		/// again.
		/// </summary>
		private Font GetInnerFont()
		{
			if (_innerFont == null)
			{
				this.CreateInnerFont();
			}
			return _innerFont;
		}

		private void CreateInnerFont()
		{
			// An element without its own Font falls back to the tile control font reached through
			// the owner's template; with neither, nothing is cached.
			Font f = this.Font;
			if (f == null)
			{
				Template template = this.Owner.GetTemplate();
				if (template != null)
				{
					C1TileControl tc = template.TileControl;
					if (tc != null)
					{
						f = tc.Font;
					}
				}
				if (f == null)
				{
					return;
				}
			}
			float fontSize = _fontSize;
			// With no size and no style override, the base font is reused as is and not owned, so
			// ClearInnerFont will not dispose it.
			if (fontSize == 0)
			{
				if (_fontBold == ThreeStateBoolean.Default && _fontItalic == ThreeStateBoolean.Default &&
					_fontUnderline == ThreeStateBoolean.Default && _fontStrikeout == ThreeStateBoolean.Default)
				{
					_ownInnerFont = false;
					_innerFont = f;
					return;
				}
				else
				{
					// A style override alone keeps the base size. Example: a 9-point regular base
					// with FontBold True gives a new 9-point bold font.
					fontSize = f.SizeInPoints;
				}
			}
			// Each tri-state setting either forces its style bit on, forces it off, or leaves the
			// base font's bit untouched when Default.
			FontStyle style = f.Style;
			if (_fontBold == ThreeStateBoolean.True)
			{
				style |= FontStyle.Bold;
			}
			else if (_fontBold == ThreeStateBoolean.False)
			{
				style &= ~FontStyle.Bold;
			}
			if (_fontItalic == ThreeStateBoolean.True)
			{
				style |= FontStyle.Italic;
			}
			else if (_fontItalic == ThreeStateBoolean.False)
			{
				style &= ~FontStyle.Italic;
			}
			if (_fontUnderline == ThreeStateBoolean.True)
			{
				style |= FontStyle.Underline;
			}
			else if (_fontUnderline == ThreeStateBoolean.False)
			{
				style &= ~FontStyle.Underline;
			}
			if (_fontStrikeout == ThreeStateBoolean.True)
			{
				style |= FontStyle.Strikeout;
			}
			else if (_fontStrikeout == ThreeStateBoolean.False)
			{
				style &= ~FontStyle.Strikeout;
			}
			// This Font constructor measures size in points, matching SizeInPoints above and
			// FontSize. The new font is owned and disposed by ClearInnerFont.
			_innerFont = new Font(f.FontFamily, fontSize, style);
			_ownInnerFont = true;
		}

		/// <summary>
		/// Called by every font setter and Dispose; it disposes only fonts this element created and
		/// always forgets the cached reference so the next GetInnerFont rebuilds it.
		/// </summary>
		internal void ClearInnerFont()
		{
			if (_innerFont != null)
			{
				if (_ownInnerFont)
				{
					_innerFont.Dispose();
				}
				_innerFont = null;
			}
		}
	} // class
} // namespace
