/*
 * Lays out, trims and draws one piece of text inside a tile, and saves and loads its settings as
 * XML attributes. DrawElement picks the text through GetText and sets the element's size either
 * from FixedWidth and FixedHeight or from the measured text. It stores what fits in _resolvedText,
 * and DefaultValues draws only that stored text, so a layout pass must come first. Text that
 * overflows with EndEllipsis or WordEllipsis is shortened by ResolveText, which builds shorter
 * candidates with RemoveChar or RemoveWord and binary-searches for the longest one that fits.
 * Text, colors and font come from the element itself or from the tile, as the selector properties
 * choose. The composed font is cached in _resolvedFont until a font setting changes or ReleaseFont
 * runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Win.C1Tile.Localization;

namespace C1.Win.C1Tile
{
    /// <summary>
    /// Represents a text element within a tile.
    /// </summary>
    [DefaultProperty("TextSelector")]
    public class TextElement : BaseElement
    {
        /// <summary>
        /// Never null: the Text setter turns null into an empty string.
        /// </summary>
        private string _text = string.Empty;
        /// <summary>
        /// Chooses where GetText reads the text; only the Unbound value makes GetText return _text.
        /// </summary>
        private TextSelector _textSelector;
        private Font _font;
        private float _fontSize;
        private ThreeStateBoolean _fontBold;
        private ThreeStateBoolean _fontItalic;
        private ThreeStateBoolean _fontUnderline;
        private ThreeStateBoolean _fontStrikeout;
        /// <summary>
        /// Font cached by GetFont and built by ResolveFont; it is null until first use and again
        /// after ReleaseFont.
        /// </summary>
        private Font _resolvedFont;
        private Color _foreColor = Color.Empty;
        private ForeColorSelector _foreColorSelector;
        private Color _backColor = Color.Empty;
        private BackColorSelector _backColorSelector;
        private RightToLeft _rightToLeft = RightToLeft.Inherit;
        private bool _directionVertical;
        private bool _singleLine;
        private bool _fontPadding;
        /// <summary>
        /// True only when _resolvedFont was created by ResolveFont and so is owned by this element.
        /// When false, the cached font is the Font property or the control's font and must not be
        /// disposed here.
        /// </summary>
        private bool _overriden;
        private bool _measureTrailingSpaces = true;
        /// <summary>
        /// EndEllipsis and WordEllipsis are applied by hand in ResolveText, while PathEllipsis is
        /// passed to the renderer as a flag.
        /// </summary>
        private TextTrimming _textTrimming = TextTrimming.EndEllipsis;
        /// <summary>
        /// Text chosen by the last DrawElement call, possibly shortened with an ellipsis; null
        /// means DefaultValues draws nothing.
        /// </summary>
        private string _resolvedText;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextElement"/> class.
        /// </summary>
        public TextElement()
        {
        }

        /// <summary>
        /// Overriden. Releases the unmanaged resources used by the element and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources;
        /// <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The base cleanup runs first, then the cached font is released; ReleaseFont disposes
            // it only if this element created it.
            base.Dispose(disposing);

            if (disposing)
            {
                this.ReleaseFont();
            }
        }

        //--------------------------------------------------------------------------

        internal override string GetXmlElementName()
        {
            // Name of the XML element under which ReadSettings and WriteSettings store this
            // element's attributes.
            return "textElement";
        }

        /// <summary>
        /// Every attribute that is missing resets its property to the default, so reading into an
        /// existing element leaves no earlier value behind. Values are assigned through the
        /// properties, so each change raises the usual notifications and font changes drop the
        /// cached font. An attribute holding a name the enum doesn't know makes Enum.Parse throw.
        /// </summary>
        internal override void ReadSettings(XmlNode node)
        {
            base.ReadSettings(node);

            // The same empty default is passed to WriteSettings, so text left empty round-trips as
            // an absent attribute.
            this.Text = XmlUtil.Read(node, "text", string.Empty);

            string s = XmlUtil.Read(node, "textSelector", string.Empty);
            if (!string.IsNullOrEmpty(s))
                this.TextSelector = (TextSelector)Enum.Parse(typeof(TextSelector), s);
            else
                this.TextSelector = TextSelector.Default;

            // Colors go through TileHelpers.StringToColor, the counterpart of the ColorToString
            // call used when writing.
            s = XmlUtil.Read(node, "foreColor", string.Empty);
            if (!string.IsNullOrEmpty(s))
                this.ForeColor = TileHelpers.StringToColor(s);
            else
                this.ResetForeColor();

            s = XmlUtil.Read(node, "foreColorSelector", string.Empty);
            if (!string.IsNullOrEmpty(s))
                this.ForeColorSelector = (ForeColorSelector)Enum.Parse(typeof(ForeColorSelector), s);
            else
                this.ForeColorSelector = ForeColorSelector.Default;

            s = XmlUtil.Read(node, "backColor", string.Empty);
            if (!string.IsNullOrEmpty(s))
                this.BackColor = TileHelpers.StringToColor(s);
            else
                this.ResetBackColor();

            s = XmlUtil.Read(node, "backColorSelector", string.Empty);
            if (!string.IsNullOrEmpty(s))
                this.BackColorSelector = (BackColorSelector)Enum.Parse(typeof(BackColorSelector), s);
            else
                this.BackColorSelector = BackColorSelector.Default;

            // The font string is parsed with the Font type converter under the invariant culture,
            // the same converter and culture WriteSettings uses, so the saved string reads back on
            // any machine locale.
            s = XmlUtil.Read(node, "font", string.Empty);
            if (!string.IsNullOrEmpty(s))
            {
                TypeConverter tc = TypeDescriptor.GetConverter(typeof(Font));
                this.Font = (Font)tc.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
            }
            else
                this.Font = null;

            // A FontSize of 0 means the inherited size is kept; any negative value read here is
            // clamped to 0 by the setter.
            this.FontSize = XmlUtil.Read(node, "fontSize", 0F);

            s = XmlUtil.Read(node, "fontBold", string.Empty);
            if (!string.IsNullOrEmpty(s))
                this.FontBold = (ThreeStateBoolean)Enum.Parse(typeof(ThreeStateBoolean), s);
            else
                this.FontBold = ThreeStateBoolean.Default;

            s = XmlUtil.Read(node, "fontItalic", string.Empty);
            if (!string.IsNullOrEmpty(s))
                this.FontItalic = (ThreeStateBoolean)Enum.Parse(typeof(ThreeStateBoolean), s);
            else
                this.FontItalic = ThreeStateBoolean.Default;

            s = XmlUtil.Read(node, "fontUnderline", string.Empty);
            if (!string.IsNullOrEmpty(s))
                this.FontUnderline = (ThreeStateBoolean)Enum.Parse(typeof(ThreeStateBoolean), s);
            else
                this.FontUnderline = ThreeStateBoolean.Default;

            s = XmlUtil.Read(node, "fontStrikeout", string.Empty);
            if (!string.IsNullOrEmpty(s))
                this.FontStrikeout = (ThreeStateBoolean)Enum.Parse(typeof(ThreeStateBoolean), s);
            else
                this.FontStrikeout = ThreeStateBoolean.Default;

            // These defaults (false, true, false) match the defaults passed to XmlUtil.Write in
            // WriteSettings and the field initializers.
            this.FontPadding = XmlUtil.Read(node, "fontPadding", false);
            this.MeasureTrailingSpaces = XmlUtil.Read(node, "measureTrailingSpaces", true);
            this.DirectionVertical = XmlUtil.Read(node, "directionVertical", false);

            s = XmlUtil.Read(node, "rightToLeft", string.Empty);
            if (!string.IsNullOrEmpty(s))
                this.RightToLeft = (RightToLeft)Enum.Parse(typeof(RightToLeft), s);
            else
                this.RightToLeft = RightToLeft.Inherit;

            this.SingleLine = XmlUtil.Read(node, "singleLine", false);

            s = XmlUtil.Read(node, "textTrimming", string.Empty);
            if (!string.IsNullOrEmpty(s))
                this.TextTrimming = (TextTrimming)Enum.Parse(typeof(TextTrimming), s);
            else
                this.TextTrimming = TextTrimming.EndEllipsis;
        }

        /// <summary>
        /// Writes only values that differ from the defaults ReadSettings assumes for missing
        /// attributes, so a round trip gives back the same settings.
        /// </summary>
        internal override void WriteSettings(XmlWriter writer)
        {
            base.WriteSettings(writer);

            XmlUtil.Write(writer, "text", this.Text, string.Empty);

            if (this.TextSelector != TextSelector.Default)
                writer.WriteAttributeString("textSelector", this.TextSelector.ToString());

            // An empty color is left out and comes back through ResetForeColor when read.
            if (
                    this.ShouldSerializeForeColor()
                )
                writer.WriteAttributeString("foreColor", TileHelpers.ColorToString(this.ForeColor));

            if (this.ForeColorSelector != ForeColorSelector.Default)
                writer.WriteAttributeString("foreColorSelector", this.ForeColorSelector.ToString());

            if (
                    this.ShouldSerializeBackColor()
                )
                writer.WriteAttributeString("backColor", TileHelpers.ColorToString(this.BackColor));

            if (this.BackColorSelector != BackColorSelector.Default)
                writer.WriteAttributeString("backColorSelector", this.BackColorSelector.ToString());

            // A null Font writes no attribute, and ReadSettings turns a missing attribute back
            // into null, which means the control's font is inherited.
            if (this.Font != null)
            {
                TypeConverter tc = TypeDescriptor.GetConverter(typeof(Font));
                string s = tc.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.Font);
                writer.WriteAttributeString("font", s);
            }

            // The default argument of XmlUtil.Write is the same value ReadSettings falls back to.
            XmlUtil.Write(writer, "fontSize", this.FontSize, 0F);

            if (this.FontBold != ThreeStateBoolean.Default)
                writer.WriteAttributeString("fontBold", this.FontBold.ToString());

            if (this.FontItalic != ThreeStateBoolean.Default)
                writer.WriteAttributeString("fontItalic", this.FontItalic.ToString());

            if (this.FontUnderline != ThreeStateBoolean.Default)
                writer.WriteAttributeString("fontUnderline", this.FontUnderline.ToString());

            if (this.FontStrikeout != ThreeStateBoolean.Default)
                writer.WriteAttributeString("fontStrikeout", this.FontStrikeout.ToString());

            XmlUtil.Write(writer, "fontPadding", this.FontPadding, false);
            XmlUtil.Write(writer, "measureTrailingSpaces", this.MeasureTrailingSpaces, true);
            XmlUtil.Write(writer, "directionVertical", this.DirectionVertical, false);

            // Inherit is the field's initial value and ReadSettings' fallback, so only an explicit
            // Yes or No is stored.
            if (this.RightToLeft != RightToLeft.Inherit)
                writer.WriteAttributeString("rightToLeft", this.RightToLeft.ToString());

            XmlUtil.Write(writer, "singleLine", this.SingleLine, false);

            if (this.TextTrimming != TextTrimming.EndEllipsis)
                writer.WriteAttributeString("textTrimming", this.TextTrimming.ToString());
        }

        //--------------------------------------------------------------------------

        protected override BaseElement CreateInstance()
        {
            return new TextElement();
        }

        /// <summary>
        /// Assigns fields directly, not properties, so copying raises no change notifications. The
        /// Font object is shared by reference with the source. _resolvedFont and _resolvedText are
        /// not copied; the copy resolves its own font on first use. Passing an element that is not
        /// a TextElement makes the cast throw.
        /// </summary>
        protected override void CopySettingsFrom(BaseElement element)
        {
            base.CopySettingsFrom(element);
            TextElement te = (TextElement)element;
            this._text = te._text;
            this._textSelector = te._textSelector;
            this._font = te._font;
            this._fontSize = te._fontSize;
            this._fontBold = te._fontBold;
            this._fontItalic = te._fontItalic;
            this._fontUnderline = te._fontUnderline;
            this._fontStrikeout = te._fontStrikeout;
            this._rightToLeft = te._rightToLeft;
            this._foreColor = te._foreColor;
            this._foreColorSelector = te._foreColorSelector;
            this._backColor = te._backColor;
            this._backColorSelector = te._backColorSelector;
            this._textTrimming = te._textTrimming;
            this._directionVertical = te._directionVertical;
            this._measureTrailingSpaces = te._measureTrailingSpaces;
            this._singleLine = te._singleLine;
            this._fontPadding = te._fontPadding;
        }

        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        //               Public Properties
        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------

        /// <summary>
        /// Gets or sets the text displayed in unbound mode.
        /// </summary>
        /// <value>
        /// A <see cref="System.String"/> value exposed by the <see cref="TextElement"/> class or its <see cref="TextSelector"/> property.
        /// </value>
        [C1Category("Appearance"), DefaultValue("")]
        [C1Description("TextElement.Text", "Specifies the text displayed in unbound mode."), Localizable(true)]
        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                // Null is stored as an empty string, so GetText in Unbound mode and the Length
                // checks in DrawElement never see null.
                if (value == null)
                    value = string.Empty;
                if (this._text != value)
                {
                    this._text = value;
                    // The stored text is shown only when TextSelector is Unbound, so in any other
                    // mode a change needs no redraw notice.
                    if (this._textSelector == TextSelector.Unbound)
                        this.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets which property of a <see cref="Tile"/> object behaves as the source of text.
        /// </summary>
        [C1Category("Appearance"), DefaultValue(TextSelector.Default)]
        [C1Description("TextElement.TextSelector", "Specifies which property of a Tile object behaves as the source of text.")]
        public TextSelector TextSelector
        {
            get { return this._textSelector; }
            set
            {
                // Changing the source changes what is drawn in every mode, so this setter always
                // notifies.
                if (this._textSelector != value)
                {
                    this._textSelector = value;
                    this.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the foreground color.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("TextElement.ForeColor", "Specifies the foreground color of the text element."), Localizable(true)]
        public Color ForeColor
        {
            get
            {
                return this._foreColor;
            }
            set
            {
                // Like Text, a change is announced only when ForeColorSelector is Unbound, the
                // only case in which GetForeColor returns this value.
                if (this._foreColor != value)
                {
                    this._foreColor = value;
                    if (this._foreColorSelector == ForeColorSelector.Unbound)
                        this.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Designer serialization hook: an empty color is the default and is not persisted.
        /// WriteSettings uses the same test.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeForeColor()
        {
            return !this.ForeColor.IsEmpty;
        }

        /// <summary>
        /// Color.Empty is the unset state; through the Default selector, the tile's color is used
        /// instead.
        /// </summary>
        public void ResetForeColor()
        {
            this.ForeColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets which property of a <see cref="Tile"/> object behaves as the source of foreground color.
        /// </summary>
        [C1Category("Appearance"), DefaultValue(ForeColorSelector.Default)]
        [C1Description("TextElement.ForeColorSelector", "Specifies which property of a Tile object behaves as the source of foreground color.")]
        public ForeColorSelector ForeColorSelector
        {
            get { return this._foreColorSelector; }
            set
            {
                if (this._foreColorSelector != value)
                {
                    this._foreColorSelector = value;
                    this.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text background color.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("TextElement.BackColor", "Specifies the text background color."), Localizable(true)]
        public Color BackColor
        {
            get
            {
                return this._backColor;
            }
            set
            {
                // Announced only in Unbound mode, the only case in which GetBackColor reads this
                // value.
                if (this._backColor != value)
                {
                    this._backColor = value;
                    if (this._backColorSelector == BackColorSelector.Unbound)
                        this.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Same rule as ShouldSerializeForeColor: only a non-empty back color is persisted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBackColor()
        {
            return !this.BackColor.IsEmpty;
        }

        public void ResetBackColor()
        {
            this.BackColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets which property of a <see cref="Tile"/> object behaves as the source of background color.
        /// </summary>
        [C1Category("Appearance"), DefaultValue(BackColorSelector.Default)]
        [C1Description("TextElement.BackColorSelector", "Specifies which property of a Tile object behaves as the source of background color.")]
        public BackColorSelector BackColorSelector
        {
            get { return this._backColorSelector; }
            set
            {
                if (this._backColorSelector != value)
                {
                    this._backColorSelector = value;
                    this.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the font for the text element.
        /// </summary>
        /// <remarks>
        /// When this is <c>null</c> the font is inherited from <see cref="Tile.TileControl"/> object.
        /// </remarks>
        [C1Category("Font")]
        [C1Description("TextElement.Font", "Specifies the font for the text element.")]
        [DefaultValue(null), Localizable(true)]
        public Font Font
        {
            get
            {
                return this._font;
            }
            set
            {
                // A new font invalidates the composed font, so the cache is released before
                // listeners redraw and GetFont builds it again.
                if (this._font != value)
                {
                    this._font = value;
                    this.ReleaseFont();
                    this.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the font size for the text element.
        /// </summary>
        [C1Category("Font")]
        [C1Description("TextElement.FontSize", "Specifies the font size for the text element.")]
        [DefaultValue((float)0), Localizable(true)]
        public float FontSize
        {
            get
            {
                return this._fontSize;
            }
            set
            {
                // Negative sizes are clamped, so -3 becomes 0, which ResolveFont treats as keeping
                // the base font's size.
                if (value < 0F)
                    value = 0F;
                if (this._fontSize != value)
                {
                    this._fontSize = value;
                    // Every font-affecting setter releases the cache so the next GetFont call
                    // composes a font with the new size or style.
                    this.ReleaseFont();
                    this.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or set whether the element shows bold text.
        /// </summary>
        [C1Category("Font")]
        [C1Description("TextElement.FontBold", "Indicates whether the element shows bold text.")]
        [DefaultValue(ThreeStateBoolean.Default), Localizable(true)]
        public ThreeStateBoolean FontBold
        {
            get
            {
                return this._fontBold;
            }
            set
            {
                // Default leaves the base font's bold flag as is, True forces it on and False
                // forces it off (see ResolveFont).
                if (this._fontBold != value)
                {
                    this._fontBold = value;
                    this.ReleaseFont();
                    this.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or set whether the element shows italic text.
        /// </summary>
        [C1Category("Font")]
        [C1Description("TextElement.FontItalic", "Indicates whether the element shows italic text.")]
        [DefaultValue(ThreeStateBoolean.Default), Localizable(true)]
        public ThreeStateBoolean FontItalic
        {
            get
            {
                return this._fontItalic;
            }
            set
            {
                if (this._fontItalic != value)
                {
                    this._fontItalic = value;
                    this.ReleaseFont();
                    this.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or set whether the element shows underlined text.
        /// </summary>
        [C1Category("Font")]
        [C1Description("TextElement.FontUnderline", "Indicates whether the element shows underlined text.")]
        [DefaultValue(ThreeStateBoolean.Default), Localizable(true)]
        public ThreeStateBoolean FontUnderline
        {
            get
            {
                return this._fontUnderline;
            }
            set
            {
                if (this._fontUnderline != value)
                {
                    this._fontUnderline = value;
                    this.ReleaseFont();
                    this.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the element shows text with a line through the middle.
        /// </summary>
        [C1Category("Font")]
        [C1Description("TextElement.FontStrikeout", "Indicates whether the element shows text with a line through the middle.")]
        [DefaultValue(ThreeStateBoolean.Default), Localizable(true)]
        public ThreeStateBoolean FontStrikeout
        {
            get
            {
                return this._fontStrikeout;
            }
            set
            {
                if (this._fontStrikeout != value)
                {
                    this._fontStrikeout = value;
                    this.ReleaseFont();
                    this.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether text bounding rectangle should include padding (only on text with background).
        /// </summary>
        [C1Category("Layout")]
        [C1Description("TextElement.FontPadding", "Indicates if the text bounding rectangle should include padding (only if the text has background).")]
        [DefaultValue(false), Localizable(true)]
        public bool FontPadding
        {
            get
            {
                return this._fontPadding;
            }
            set
            {
                // Decides whether TextFormatFlags.NoPadding is left out in GetTextFormatFlags,
                // which only affects the TextRenderer path used for opaque backgrounds.
                if (this._fontPadding != value)
                {
                    this._fontPadding = value;
                    this.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the text bounding rectangle includes the trailing space at the end of each line (only on text without background).
        /// </summary>
        [C1Category("Layout")]
        [C1Description("TextElement.MeasureTrailingSpaces", "Indicates if the text bounding rectangle includes the trailing space at the end of each line (only if the text has no background).")]
        [DefaultValue(true), Localizable(true)]
        public bool MeasureTrailingSpaces
        {
            get
            {
                return this._measureTrailingSpaces;
            }
            set
            {
                // Adds StringFormatFlags.MeasureTrailingSpaces in GetStringFormat, which only
                // affects the GDI+ path taken for translucent backgrounds or vertical text.
                if (this._measureTrailingSpaces != value)
                {
                    this._measureTrailingSpaces = value;
                    this.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the text is vertically aligned(if true, background color is not used).
        /// </summary>
        [C1Category("Layout")]
        [C1Description("TextElement.DirectionVertical", "Indicates if the text is vertically aligned (if so the background color is not used).")]
        [DefaultValue(false), Localizable(true)]
        public bool DirectionVertical
        {
            get
            {
                return this._directionVertical;
            }
            set
            {
                // Vertical text always goes through GDI+ with StringFormatFlags.DirectionVertical,
                // and ResolveText then swaps the axis it checks for overflow.
                if (this._directionVertical != value)
                {
                    this._directionVertical = value;
                    this.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the text should be displayed from right to left.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("TextElement.RightToLeft", "Indicates if the text should be displayed from right to left.")]
        [DefaultValue(RightToLeft.Inherit), Localizable(true)]
        public RightToLeft RightToLeft
        {
            get
            {
                return this._rightToLeft;
            }
            set
            {
                // Inherit follows the tile: when the tile is in a group layout, the text is drawn
                // right to left.
                if (this._rightToLeft != value)
                {
                    this._rightToLeft = value;
                    this.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether text shoud be displayed in a single line.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("TextElement.SingleLine", "Indicates if text should be displayed in a single line.")]
        [DefaultValue(false)]
        public bool SingleLine
        {
            get
            {
                return this._singleLine;
            }
            set
            {
                // Single line sets SingleLine or NoWrap in the format flags. In ResolveText, it
                // also makes width, rather than height, the axis tested for overflow.
                if (this._singleLine != value)
                {
                    this._singleLine = value;
                    this.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value that specifies how to trim characters that don't fit in space available.
        /// </summary>
        [C1Category("Appearance"), DefaultValue(TextTrimming.EndEllipsis)]
        [C1Description("TextElement.TextTrimming", "Specifies how to trim characters that do not fit in the space available."), Localizable(true)]
        public TextTrimming TextTrimming
        {
            get { return this._textTrimming; }
            set
            {
                if (this._textTrimming != value)
                {
                    this._textTrimming = value;
                    this.NotifyChanged();
                }
            }
        }

        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        //               Internal Members
        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------

        internal override void DefaultValues(Graphics g, Tile tile)
        {
            // Draws only text that the last DrawElement stored. A zero-size element, empty
            // auto-size text or no room left it null.
            if (this._resolvedText != null)
            {
                Color foreColor = this.GetForeColor(tile);
                // An empty foreground color means nothing is drawn.
                if (!foreColor.IsEmpty)
                {
                    Font font = this.GetFont();
                    Color backColor = this.GetBackColor(tile);
                    // Any background that is not fully opaque counts as translucent. Color.Empty
                    // has alpha 0, so an unset background also takes the GDI+ path.
                    bool hasAlpha = backColor.A < 255;
                    bool highQuality = false;

                    // Conditions must match ResolveText's TextRenderer branch, so that the text is
                    // drawn by the same engine that measured and trimmed it.
                    if (!hasAlpha && !this._directionVertical)
                    {
                        TextFormatFlags flags = this.GetTextFormatFlags(this.AlignmentOfContents, tile.IsInGroupLayout);
                        // The target rectangle uses ColumnSpan and RowSpan as x and y and Column
                        // and Row as width and height, the values DrawElement and the layout
                        // helpers left behind.
                        TextRenderer.DrawText(g, this._resolvedText, font, new Rectangle(this.ColumnSpan, this.RowSpan, this.Column, this.Row), foreColor, backColor, flags);
                        highQuality = true;
                    }

                    if (!highQuality)
                    {
                        // GDI+ fallback for translucent backgrounds and vertical text. The
                        // StringFormat and brush created here are disposed at the end of the
                        // block.
                        StringFormat sf = this.GetStringFormat(this.AlignmentOfContents, tile.IsInGroupLayout);
                        Brush foreBrush = new SolidBrush(foreColor);
                        // The initial value is only a placeholder; the real previous hint is read,
                        // and later restored, only when the background is translucent.
                        TextRenderingHint oldHint = TextRenderingHint.ClearTypeGridFit;
                        if (hasAlpha)
                        {
                            oldHint = g.TextRenderingHint;
                            // Antialiased rendering is forced for translucent backgrounds. The old
                            // hint is restored after drawing so later users of the same Graphics
                            // are unaffected.
                            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                        }

                        g.DrawString(this._resolvedText, font, foreBrush, new RectangleF(this.ColumnSpan, this.RowSpan, this.Column, this.Row), sf);

                        if (hasAlpha)
                            g.TextRenderingHint = oldHint;
                        foreBrush.Dispose();
                        sf.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Works out the element's size and position for this tile and the text that fits. It
        /// leaves width and height in Column and Row, and the text in _resolvedText for
        /// DefaultValues. Example in auto size: a rectangle 200 wide, margin 10 and tile padding 20
        /// give Column 170. If the text measures 120 wide, Column shrinks to 120 and
        /// LayoutHorizontally places it.
        /// </summary>
        internal override void DrawElement(Graphics g, Tile tile, Rectangle rectangle, Padding tilePadding)
        {
            // Cleared first, so an early return leaves nothing for DefaultValues to draw.
            this._resolvedText = null;
            // IsLocked is cleared here for the tile's own text and set again by ResolveText only
            // if that text had to be trimmed.
            if (this._textSelector == TextSelector.Default)
                tile.IsLocked = false;
            // With no space, the element gets zero width and height and is skipped.
            if (rectangle.Width <= 0 || rectangle.Height <= 0)
            {
                this.Column = 0;
                this.Row = 0;
                return;
            }

            // Start from the fixed sizes; a value of 0 marks that dimension as sized from the text
            // below.
            this.Column = this.FixedWidth;
            this.Row = this.FixedHeight;

            string text = this.GetText(tile);
            // In group layout the horizontal position is handled differently by
            // LayoutHorizontally, and the same flag mirrors alignment and reading direction in the
            // format helpers.
            bool noX = tile.IsInGroupLayout;

            // Both sizes are fixed, so the element is placed at once and the text is only trimmed
            // to fit. The size returned by ResolveText is not needed here.
            if (this.FixedWidth > 0 && this.FixedHeight > 0)
            {
                // The fixed frame
                TileHelpers.LayoutHorizontally(this, noX, rectangle, tilePadding);
                TileHelpers.LayoutVertically(this, rectangle, tilePadding);
                if (text.Length > 0)
                {
                    this._resolvedText = text;
                    // PathEllipsis and None need no pass here; the renderer handles the former,
                    // and the latter shows the text as is.
                    if (this._textTrimming == TextTrimming.EndEllipsis ||
                        this._textTrimming == TextTrimming.WordEllipsis)
                        this.ResolveText(g, tile);
                }
            }
            else
            {
                // Auto size
                if (text.Length == 0)
                    return;
                // A fixed width is placed now. Otherwise the whole free width (rectangle minus
                // margin and tile padding) is used as the limit for measuring.
                if (this.Column > 0)
                    TileHelpers.LayoutHorizontally(this, noX, rectangle, tilePadding);
                else
                {
                    // If margins and padding eat the whole width, nothing is drawn, because
                    // _resolvedText is still null.
                    this.Column = rectangle.Width - this.Margin.Horizontal - tilePadding.Horizontal;
                    if (this.Column <= 0)
                        return;
                }
                if (this.Row > 0)
                    TileHelpers.LayoutVertically(this, rectangle, tilePadding);
                else
                {
                    this.Row = rectangle.Height - this.Margin.Vertical - tilePadding.Vertical;
                    if (this.Row <= 0)
                        return;
                }

                // _resolvedText must be set before ResolveText, which measures and may shorten it
                // in place.
                this._resolvedText = text;
                Size contentSize = this.ResolveText(g, tile);
                // Only auto-sized dimensions shrink to the measured content, and they are
                // positioned only after that, so alignment uses the final size.
                if (this.FixedWidth == 0 && contentSize.Width < this.Column)
                    this.Column = contentSize.Width;
                if (this.FixedWidth == 0)
                    TileHelpers.LayoutHorizontally(this, noX, rectangle, tilePadding);
                if (this.FixedHeight == 0 && contentSize.Height < this.Row)
                    this.Row = contentSize.Height;
                if (this.FixedHeight == 0)
                    TileHelpers.LayoutVertically(this, rectangle, tilePadding);
            }
        }

        /// <summary>
        /// Measures _resolvedText within Column by Row and, for EndEllipsis or WordEllipsis,
        /// replaces it with the longest shortened candidate that fits. It returns the measured size
        /// of the final text. The TextRenderer branch is used exactly when DefaultValues will draw
        /// with TextRenderer, and the GDI+ branch otherwise, so measurement and drawing agree.
        /// </summary>
        private Size ResolveText(Graphics g, Tile tile)
        {
            Font font = this.GetFont();
            Size size = new Size(this.Column, this.Row);
            bool singleL = this.SingleLine;
            bool isTrimmingEnd = (this._textTrimming == TextTrimming.EndEllipsis);
            bool isTrimmingWord = (this._textTrimming == TextTrimming.WordEllipsis);
            bool highQuality = false;

            if (!this._directionVertical)
            {
                Color backColor = this.GetBackColor(tile);
                if (backColor.A == 255)
                {
                    // One axis is widened by 10000 so the text is not bounded along it. Overflow
                    // then shows as extra width (single line) or extra height (wrapped) and can be
                    // compared with Column or Row.
                    Size extSize = size;
                    if (singleL)
                        extSize.Width += 10000;
                    else
                        extSize.Height += 10000;

                    // Measured with TopLeft alignment, since alignment does not change the size
                    // needed.
                    TextFormatFlags flags = this.GetTextFormatFlags(ContentAlignment.TopLeft, tile.IsInGroupLayout);
                    size = TextRenderer.MeasureText(g, this._resolvedText, font, extSize, flags);

                    // Trimming starts only when the text overflows along the relevant axis: width
                    // for single line, height for wrapped text.
                    if ((isTrimmingEnd || isTrimmingWord) &&
                        ((singleL && size.Width > this.Column) || (!singleL && size.Height > this.Row)))
                    {
                        if (this._textSelector == TextSelector.Default)
                            tile.IsLocked = true;

                        StringBuilder sb = new StringBuilder(this._resolvedText);
                        // Only a capacity hint for the list. Word removal makes fewer steps, so a
                        // 100-character string reserves 20 slots.
                        int maxSteps = sb.Length;
                        if (maxSteps > 1)
                        {
                            if (!isTrimmingEnd)
                                if (maxSteps > 19)
                                    maxSteps /= 5;

                            List<string> steps = new List<string>(maxSteps);
                            // Each step is shorter than the one before, ending with a lone
                            // ellipsis. For "Hello world" with EndEllipsis, the steps run "Hello
                            // worl…", "Hello wor…" and so on down to "…", 11 candidates in all.
                            while (sb.Length > 1)
                            {
                                if (isTrimmingEnd)
                                    RemoveChar(sb);
                                else
                                    RemoveWord(sb);
                                steps.Add(sb.ToString());
                            }

                            // Binary search for the smallest index whose measurement fits, which
                            // is the longest fitting candidate, since later steps are never
                            // longer. With 11 steps it probes index 5, then moves to 2 or 8, and
                            // so on.
                            int min = 0;
                            int max = steps.Count;
                            int me = -1;
                            while (min < max)
                            {
                                me = ((min + max) >> 1);
                                size = TextRenderer.MeasureText(g, steps[me], font, extSize, flags);

                                if ((singleL && size.Width <= this.Column) || (!singleL && size.Height <= this.Row))
                                {
                                    max = me;
                                    continue;
                                }

                                min = me + 1;
                            }

                            // If no candidate fits, min ends at steps.Count and is clamped to the
                            // last step, the lone ellipsis.
                            if (min >= steps.Count)
                                min = steps.Count - 1;

                            this._resolvedText = steps[min];
                            // The last probe left size holding the measurement of steps[me]. It is
                            // measured again only when the chosen index differs, so the returned
                            // size always belongs to the final text.
                            if (min != me)
                                size = TextRenderer.MeasureText(g, this._resolvedText, font, extSize, flags);
                        }
                    }
                    // Marks the TextRenderer branch as done so the GDI+ measurement below is
                    // skipped.
                    highQuality = true;
                }
            }

            if (!highQuality)
            {
                // Vertical text runs along the height, so the single-line and wrapped cases swap
                // the axis that is widened and tested.
                if (this._directionVertical)
                    singleL = !singleL;
                SizeF extSize = new SizeF(this.Column, this.Row);
                if (singleL)
                    extSize.Width += 10000;
                else
                    extSize.Height += 10000;

                StringFormat sf = this.GetStringFormat(ContentAlignment.TopLeft, tile.IsInGroupLayout);
                // MeasureString returns fractional sizes; Size.Ceiling rounds up so a partly
                // covered pixel counts as needed space.
                size = Size.Ceiling(g.MeasureString(this._resolvedText, font, extSize, sf));

                // Same candidate search as the TextRenderer branch, measured with the GDI+
                // StringFormat that DefaultValues uses for drawing.
                if ((isTrimmingEnd || isTrimmingWord) &&
                    ((singleL && size.Width > this.Column) || (!singleL && size.Height > this.Row)))
                {
                    if (this._textSelector == TextSelector.Default)
                        tile.IsLocked = true;

                    StringBuilder sb = new StringBuilder(this._resolvedText);
                    int maxSteps = sb.Length;
                    if (maxSteps > 1)
                    {
                        if (!isTrimmingEnd)
                            if (maxSteps > 19)
                                maxSteps /= 5;

                        List<string> steps = new List<string>(maxSteps);
                        while (sb.Length > 1)
                        {
                            if (isTrimmingEnd)
                                RemoveChar(sb);
                            else
                                RemoveWord(sb);
                            steps.Add(sb.ToString());
                        }

                        int min = 0;
                        int max = steps.Count;
                        int me = -1;
                        while (min < max)
                        {
                            me = ((min + max) >> 1);
                            size = Size.Ceiling(g.MeasureString(steps[me], font, extSize, sf));

                            if ((singleL && size.Width <= this.Column) || (!singleL && size.Height <= this.Row))
                            {
                                max = me;
                                continue;
                            }

                            min = me + 1;
                        }

                        if (min >= steps.Count)
                            min = steps.Count - 1;

                        this._resolvedText = steps[min];
                        if (min != me)
                            size = Size.Ceiling(g.MeasureString(this._resolvedText, font, extSize, sf));
                    }
                }

                // The StringFormat is owned here and disposed after the last measurement.
                sf.Dispose();
            }
            return size;
        }

        /// <summary>
        /// Drops one character before the trailing ellipsis, or on the first call replaces the last
        /// character with one. For "ab" it gives "a…", then "…". If the character removed is the
        /// low half of a surrogate pair, both halves go: "ab" plus an emoji plus "…" becomes "ab…".
        /// It must be called only with a length of at least 2, as the loops in ResolveText ensure.
        /// </summary>
        private void RemoveChar(StringBuilder sb)
        {
            // i ends as the new length, and sb[i - 1] is the character overwritten with the
            // ellipsis.
            int i = sb.Length - 1;
            if (sb[i] != '…')
                i += 1;
            if (i > 1 && char.IsSurrogatePair(sb[i - 2], sb[i - 1])) // surrogate pair
                i -= 1; // one more
            sb.Length = i;
            sb[i - 1] = '…';
        }

        /// <summary>
        /// Drops the last word before the ellipsis, together with the spaces and punctuation in
        /// front of it. "Hello big world" gives "Hello big…", then "Hello…". When the remaining
        /// text is a single word, it falls back to RemoveChar: "Hello…" becomes "Hell…".
        /// </summary>
        private void RemoveWord(StringBuilder sb)
        {
            int i = sb.Length - 1;
            if (sb[i] != '…')
                i += 1;
            // The loop moves i back to the first character of the last word. Reaching index 1
            // without a separator means the text holds only one word.
            bool wordIsOK = IsWordChar(sb[i - 1]);
            if (wordIsOK)
            {
                for (; i > 1; i--)
                    if (!IsWordChar(sb[i - 2]))
                    {
                        wordIsOK = false;
                        break;
                    }
            }
            if (wordIsOK)
            {
                RemoveChar(sb);
                return;
            }
            // Removes separators between the previous word and the removed one, so the ellipsis
            // follows the last kept word directly.
            while (i > 1 && IsSpaceOrPunctuation(sb[i - 2]))
                i--;
            sb.Length = i;
            sb[i - 1] = '…';
        }

        private bool IsWordChar(char ch)
        {
            // Surrogate halves count as word characters, so a pair is never split while scanning
            // for a word start.
            return char.IsLetter(ch) || char.IsNumber(ch) || char.IsSurrogate(ch);
        }

        private bool IsSpaceOrPunctuation(char ch)
        {
            return char.IsWhiteSpace(ch) || char.IsPunctuation(ch);
        }

        /// <summary>
        /// Builds TextRenderer flags that match the GDI+ settings of GetStringFormat. NoPrefix
        /// keeps "&amp;" literal, and wrapping is on unless SingleLine is set. xAxisMirrored,
        /// passed as tile.IsInGroupLayout, both mirrors the alignment and turns on right-to-left
        /// text when RightToLeft is Inherit.
        /// </summary>
        private TextFormatFlags GetTextFormatFlags(ContentAlignment textAlignment, bool xAxisMirrored)
        {
            TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl;

            if (!this.FontPadding)
                flags |= TextFormatFlags.NoPadding;

            if ((xAxisMirrored && this._rightToLeft == RightToLeft.Inherit) ||
                this._rightToLeft == RightToLeft.Yes)
                flags |= TextFormatFlags.RightToLeft;

            if (this._singleLine)
                flags |= TextFormatFlags.SingleLine;
            else
                flags |= TextFormatFlags.WordBreak;

            if (this._textTrimming == TextTrimming.PathEllipsis)
                flags |= TextFormatFlags.PathEllipsis;

            // TopLeft needs no flag because Left and Top are the zero values of TextFormatFlags.
            // Any alignment not listed also falls back to top-left.
            switch (TileHelpers.MirrorAlignment(textAlignment, xAxisMirrored))
            {
                case ContentAlignment.TopCenter:
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.TopRight:
                    flags |= TextFormatFlags.Right;
                    break;
                case ContentAlignment.MiddleLeft:
                    flags |= TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.MiddleCenter:
                    flags |= TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.MiddleRight:
                    flags |= TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.BottomLeft:
                    flags |= TextFormatFlags.Bottom;
                    break;
                case ContentAlignment.BottomCenter:
                    flags |= TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Bottom | TextFormatFlags.Right;
                    break;
            }
            return flags;
        }

        /// <summary>
        /// Returns a new StringFormat that the caller must dispose, as DefaultValues and
        /// ResolveText do.
        /// </summary>
        private StringFormat GetStringFormat(ContentAlignment textAlignment, bool xAxisMirrored)
        {
            StringFormat sf = new StringFormat(StringFormat.GenericTypographic);
            // Clearing LineLimit lets a partly visible last line be drawn. Clearing NoClip clips
            // output to the layout rectangle.
            sf.FormatFlags &= ~StringFormatFlags.LineLimit;
            sf.FormatFlags &= ~StringFormatFlags.NoClip;
            // Ampersands are drawn as text, matching NoPrefix in GetTextFormatFlags.
            sf.HotkeyPrefix = HotkeyPrefix.None;
            if (this._directionVertical)
                sf.FormatFlags |= StringFormatFlags.DirectionVertical;

            if ((xAxisMirrored && this._rightToLeft == RightToLeft.Inherit) ||
                this._rightToLeft == RightToLeft.Yes)
                sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;

            if (this._measureTrailingSpaces)
                sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;

            if (this._singleLine)
                sf.FormatFlags |= StringFormatFlags.NoWrap;

            // End and word ellipses are produced by ResolveText, so GDI+ trimming is off except
            // for path ellipsis.
            sf.Trimming = StringTrimming.None;
            if (this._textTrimming == TextTrimming.PathEllipsis)
                sf.Trimming = StringTrimming.EllipsisPath;

            switch (TileHelpers.MirrorAlignment(textAlignment, xAxisMirrored))
            {
                case ContentAlignment.TopLeft:
                    sf.Alignment = StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopCenter:
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopRight:
                    sf.Alignment = StringAlignment.Far;
                    sf.LineAlignment = StringAlignment.Near;
                    break;
                case ContentAlignment.MiddleLeft:
                    sf.Alignment = StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleCenter:
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleRight:
                    sf.Alignment = StringAlignment.Far;
                    sf.LineAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.BottomLeft:
                    sf.Alignment = StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Far;
                    break;
                case ContentAlignment.BottomCenter:
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Far;
                    break;
                case ContentAlignment.BottomRight:
                    sf.Alignment = StringAlignment.Far;
                    sf.LineAlignment = StringAlignment.Far;
                    break;
            }
            return sf;
        }

        /// <summary>
        /// Maps TextSelector to a text source. Default reads tile.Text, Unbound reads the element's
        /// own Text, and Text1 to Text9 read the matching tile property. Any other value returns a
        /// visible marker string instead of throwing.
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
        /// Default asks the tile for its current fore color; an unlisted selector value yields
        /// magenta.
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
        /// Its result also decides the rendering path, because DefaultValues and ResolveText check
        /// the alpha channel of this color.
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
        /// Composes the font lazily and caches it. It can return null when neither the element nor
        /// the control supplies a font, and it tries again on the next call.
        /// </summary>
        private Font GetFont()
        {
            if (this._resolvedFont == null)
                this.ResolveFont();
            return this._resolvedFont;
        }

        /// <summary>
        /// Starts from Font or, when that is null, from the font of the TileControl found through
        /// the host's template. If no font is found, nothing is cached. With no size and no style
        /// override, the base font object is reused without copying. Otherwise a new font is made.
        /// Example: base 9pt Regular with FontBold True and FontSize 0 gives a new 9pt Bold font.
        /// </summary>
        private void ResolveFont()
        {
            Font font = this.Font;
            if (font == null)
            {
                Template t = this.Host.ResolveTemplate();
                if (t != null)
                {
                    C1TileControl tileControl = t.TileControl;
                    if (tileControl != null)
                        font = tileControl.Font;
                }
                if (font == null)
                    return;
            }

            float sizeAdj = this._fontSize;
            // A size of 0 means keep the base size, but a style override still needs a new font,
            // so the base size in points is used. The Font constructor used below takes points by
            // default.
            if (sizeAdj == 0F)
            {
                if (this._fontBold == ThreeStateBoolean.Default
                    && this._fontItalic == ThreeStateBoolean.Default
                    && this._fontUnderline == ThreeStateBoolean.Default
                    && this._fontStrikeout == ThreeStateBoolean.Default)
                {
                    // No resizing or custom style requirements
                    this._overriden = false;
                    this._resolvedFont = font;
                    return;
                }
                else
                    sizeAdj = font.SizeInPoints;
            }

            // Each ThreeStateBoolean adjusts a single style bit: True sets it, False clears it,
            // Default keeps the base font's bit.
            FontStyle newStyle = font.Style;
            if (this._fontBold == ThreeStateBoolean.True)
                newStyle |= FontStyle.Bold;
            else if (this._fontBold == ThreeStateBoolean.False)
                newStyle &= ~FontStyle.Bold;

            if (this._fontItalic == ThreeStateBoolean.True)
                newStyle |= FontStyle.Italic;
            else if (this._fontItalic == ThreeStateBoolean.False)
                newStyle &= ~FontStyle.Italic;

            if (this._fontUnderline == ThreeStateBoolean.True)
                newStyle |= FontStyle.Underline;
            else if (this._fontUnderline == ThreeStateBoolean.False)
                newStyle &= ~FontStyle.Underline;

            if (this._fontStrikeout == ThreeStateBoolean.True)
                newStyle |= FontStyle.Strikeout;
            else if (this._fontStrikeout == ThreeStateBoolean.False)
                newStyle &= ~FontStyle.Strikeout;

            this._resolvedFont = new Font(font.FontFamily, sizeAdj, newStyle);
            // The new font belongs to this element, so ReleaseFont may dispose it.
            this._overriden = true;
        }

        /// <summary>
        /// Drops the cache so the next GetFont builds a fresh font. It disposes only fonts this
        /// element created, never the user's Font or the control's font.
        /// </summary>
        internal void ReleaseFont()
        {
            if (this._resolvedFont != null)
            {
                if (this._overriden)
                    this._resolvedFont.Dispose();
                this._resolvedFont = null;
            }
        }
    }
}
