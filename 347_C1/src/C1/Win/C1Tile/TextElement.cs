/*
 * Defines a tile element that shows a string taken from its tile or from its own Text, with its
 * own font, colors, direction and trimming settings. Layout runs first for each tile. It resolves
 * the source text, sizes or places the element inside the given rectangle, and stores the string
 * to draw, possibly shortened with an ellipsis, in _displayText. Render then draws that string.
 * Both passes pick the same engine: TextRenderer when the back color is opaque and the text is
 * horizontal, Graphics otherwise, so measured and drawn sizes agree. The font is built lazily and
 * cached, and every font setter and Dispose drops that cache. LoadAttributes and SaveAttributes
 * round-trip the settings as XML attributes, writing only values that differ from their defaults.
 */
using System;
using System.Text;
using System.Xml;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using C1.Win.C1Tile.Localization;

namespace C1.Win.C1Tile
{
    /// <summary>
    /// Provides access to a text element.
    /// </summary>
    [DefaultProperty("TextSelector")]
    public class TextElement : BaseElement
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="TextElement"/> class.
        /// </summary>
        public TextElement()
            : base()
        {
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="BaseElement"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first; releasing the cached font afterwards disposes it
            // only when this element created it (see ReleaseCachedFont).
            base.Dispose(disposing);

            // Only an explicit Dispose releases the cached font; with disposing false, as in the
            // standard dispose pattern, other managed objects such as a Font are not touched.
            if (disposing)
            {
                ReleaseCachedFont();
            }
        }

        #endregion

        #region Xml

        /// <summary>
        /// Returns the XML element name this element type is stored under.
        /// </summary>
        internal override string GetXmlNodeName()
        {
            return "textElement";
        }

        /// <summary>
        /// Reads each setting from the node's attributes. An absent or empty attribute sets the
        /// property back to its default instead of keeping the current value, so loading into a
        /// used element leaves no stale settings. Enum values are parsed by name with Enum.Parse,
        /// which throws for a name that is not a member of the enum. The defaults here match the
        /// ones SaveAttributes compares against, so a saved and reloaded element keeps its values.
        /// </summary>
        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);

            string s;

            // text
            Text = XmlHelper.GetAttributeString(node, "text", string.Empty);

            // text selector
            s = XmlHelper.GetAttributeString(node, "textSelector", string.Empty);
            // An empty string means the attribute was missing or blank; either way the selector
            // falls back to Default.
            if (s.Length > 0)
            {
                TextSelector = (TextSelector)Enum.Parse(typeof(TextSelector), s);
            }
            else
            {
                TextSelector = TextSelector.Default;
            }

            // fore color
            s = XmlHelper.GetAttributeString(node, "foreColor", string.Empty);
            if (s.Length > 0)
            {
                // TileHelpers.StringToColor reads the text that TileHelpers.ColorToString writes
                // in SaveAttributes.
                ForeColor = TileHelpers.StringToColor(s);
            }
            else
            {
                // ResetForeColor stores Color.Empty. GetForeColor returns that value for the
                // Unbound selector, and Render then skips drawing.
                ResetForeColor();
            }

            // fore color selector
            s = XmlHelper.GetAttributeString(node, "foreColorSelector", string.Empty);
            if (s.Length > 0)
            {
                ForeColorSelector = (ForeColorSelector)Enum.Parse(typeof(ForeColorSelector), s);
            }
            else
            {
                ForeColorSelector = ForeColorSelector.Default;
            }

            // back color
            s = XmlHelper.GetAttributeString(node, "backColor", string.Empty);
            if (s.Length > 0)
            {
                BackColor = TileHelpers.StringToColor(s);
            }
            else
            {
                // Color.Empty has alpha 0, so an unset back color under the Unbound selector sends
                // Render to Graphics.DrawString with antialiasing and sends measuring to
                // Graphics.MeasureString.
                ResetBackColor();
            }

            // back color selector
            s = XmlHelper.GetAttributeString(node, "backColorSelector", string.Empty);
            if (s.Length > 0)
            {
                BackColorSelector = (BackColorSelector)Enum.Parse(typeof(BackColorSelector), s);
            }
            else
            {
                BackColorSelector = BackColorSelector.Default;
            }

            // font
            s = XmlHelper.GetAttributeString(node, "font", string.Empty);
            if (s.Length > 0)
            {
                // The Font type converter with the invariant culture parses the same string form
                // that SaveAttributes writes, so fractional sizes read the same under any current
                // culture.
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(System.Drawing.Font));
                Font = (System.Drawing.Font)converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
            }
            else
            {
                // A null Font makes SetFontCached fall back to the tile control's font.
                Font = null;
            }

            // font size
            FontSize = XmlHelper.GetAttributeFloat(node, "fontSize", 0f);

            // font bold
            s = XmlHelper.GetAttributeString(node, "fontBold", string.Empty);
            if (s.Length > 0)
            {
                FontBold = (ThreeStateBoolean)Enum.Parse(typeof(ThreeStateBoolean), s);
            }
            else
            {
                FontBold = ThreeStateBoolean.Default;
            }

            // font italic
            s = XmlHelper.GetAttributeString(node, "fontItalic", string.Empty);
            if (s.Length > 0)
            {
                FontItalic = (ThreeStateBoolean)Enum.Parse(typeof(ThreeStateBoolean), s);
            }
            else
            {
                FontItalic = ThreeStateBoolean.Default;
            }

            // font underline
            s = XmlHelper.GetAttributeString(node, "fontUnderline", string.Empty);
            if (s.Length > 0)
            {
                FontUnderline = (ThreeStateBoolean)Enum.Parse(typeof(ThreeStateBoolean), s);
            }
            else
            {
                FontUnderline = ThreeStateBoolean.Default;
            }

            // font strikeout
            s = XmlHelper.GetAttributeString(node, "fontStrikeout", string.Empty);
            if (s.Length > 0)
            {
                FontStrikeout = (ThreeStateBoolean)Enum.Parse(typeof(ThreeStateBoolean), s);
            }
            else
            {
                FontStrikeout = ThreeStateBoolean.Default;
            }

            // font padding
            FontPadding = XmlHelper.GetAttributeBool(node, "fontPadding", false);

            // measure trailing spaces
            MeasureTrailingSpaces = XmlHelper.GetAttributeBool(node, "measureTrailingSpaces", true);

            // direction vertical
            DirectionVertical = XmlHelper.GetAttributeBool(node, "directionVertical", false);

            // right to left
            s = XmlHelper.GetAttributeString(node, "rightToLeft", string.Empty);
            if (s.Length > 0)
            {
                RightToLeft = (RightToLeft)Enum.Parse(typeof(RightToLeft), s);
            }
            else
            {
                // Inherit lets the tile's Rtl flag decide the direction in GetTextFormatFlags and
                // GetStringFormat.
                RightToLeft = RightToLeft.Inherit;
            }

            // single line
            SingleLine = XmlHelper.GetAttributeBool(node, "singleLine", false);

            // text trimming
            s = XmlHelper.GetAttributeString(node, "textTrimming", string.Empty);
            if (s.Length > 0)
            {
                TextTrimming = (TextTrimming)Enum.Parse(typeof(TextTrimming), s);
            }
            else
            {
                // EndEllipsis is the default trimming, matching the field initializer and the
                // DefaultValue attribute.
                TextTrimming = TextTrimming.EndEllipsis;
            }
        }

        /// <summary>
        /// Writes only settings that differ from their defaults, using the same attribute names and
        /// default values LoadAttributes reads, so omitted attributes reload as defaults. Colors
        /// are written only when non-empty, and the Font only when one is set.
        /// </summary>
        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);

            // text
            XmlHelper.WriteAttributeString(writer, "text", Text, string.Empty);

            // text selector
            if (TextSelector != TextSelector.Default)
            {
                writer.WriteAttributeString("textSelector", TextSelector.ToString());
            }

            // fore color
            if (ShouldSerializeForeColor())
            {
                writer.WriteAttributeString("foreColor", TileHelpers.ColorToString(ForeColor));
            }

            // fore color selector
            if (ForeColorSelector != ForeColorSelector.Default)
            {
                writer.WriteAttributeString("foreColorSelector", ForeColorSelector.ToString());
            }

            // back color
            if (ShouldSerializeBackColor())
            {
                writer.WriteAttributeString("backColor", TileHelpers.ColorToString(BackColor));
            }

            // back color selector
            if (BackColorSelector != BackColorSelector.Default)
            {
                writer.WriteAttributeString("backColorSelector", BackColorSelector.ToString());
            }

            // font
            if (Font != null)
            {
                // Converted with the invariant culture so that LoadAttributes can parse the string
                // back on a machine with a different culture.
                string s = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, Font);
                writer.WriteAttributeString("font", s);
            }

            // font size
            XmlHelper.WriteAttributeDouble(writer, "fontSize", FontSize, 0f);

            // font bold
            if (FontBold != ThreeStateBoolean.Default)
            {
                writer.WriteAttributeString("fontBold", FontBold.ToString());
            }

            // font italic
            if (FontItalic != ThreeStateBoolean.Default)
            {
                writer.WriteAttributeString("fontItalic", FontItalic.ToString());
            }

            // font underline
            if (FontUnderline != ThreeStateBoolean.Default)
            {
                writer.WriteAttributeString("fontUnderline", FontUnderline.ToString());
            }

            // font strikeout
            if (FontStrikeout != ThreeStateBoolean.Default)
            {
                writer.WriteAttributeString("fontStrikeout", FontStrikeout.ToString());
            }

            // font padding
            XmlHelper.WriteAttributeBool(writer, "fontPadding", FontPadding, false);

            // measure trailing spaces
            XmlHelper.WriteAttributeBool(writer, "measureTrailingSpaces", MeasureTrailingSpaces, true);

            // direction vertical
            XmlHelper.WriteAttributeBool(writer, "directionVertical", DirectionVertical, false);

            // right to left
            if (RightToLeft != RightToLeft.Inherit)
            {
                writer.WriteAttributeString("rightToLeft", RightToLeft.ToString());
            }

            // single line
            XmlHelper.WriteAttributeBool(writer, "singleLine", SingleLine, false);

            // text trimming
            if (TextTrimming != TextTrimming.EndEllipsis)
            {
                writer.WriteAttributeString("textTrimming", TextTrimming.ToString());
            }
        }

        #endregion

        #region Base class support for cloning

        /// <summary>
        /// Creates a new instance of the text object.
        /// </summary>
        /// <returns>A new element object.</returns>
        protected override BaseElement CreateInstance()
        {
            // Returns a fresh TextElement with default settings, so a clone of this element keeps
            // the same runtime type before CopySettingsFrom fills it.
            return new TextElement();
        }

        /// <summary>
        /// Copies Properties from another instance of element object.
        /// </summary>
        /// <param name="element">A element object that provides the Properties to copy.</param>
        protected override void CopySettingsFrom(BaseElement element)
        {
            base.CopySettingsFrom(element);

            // The cast requires element to be a TextElement; any other BaseElement type throws
            // InvalidCastException.
            TextElement t = (TextElement)element;

            // Fields are copied directly, bypassing the setters, so no RequestLayout or cache
            // release runs here. _displayText and _fontCached are not copied. For a fresh instance
            // from CreateInstance they are still null, so the next Layout and GetFont compute them
            // from the copied settings.
            _text = t._text;
            _textSelector = t._textSelector;
            // The Font reference is shared with the source element, not duplicated.
            _font = t._font;
            _fontSize = t._fontSize;
            _fontBold = t._fontBold;
            _fontItalic = t._fontItalic;
            _fontUnderline = t._fontUnderline;
            _fontStrikeout = t._fontStrikeout;
            _rightToLeft = t._rightToLeft;
            _foreColor = t._foreColor;
            _foreColorSelector = t._foreColorSelector;
            _backColor = t._backColor;
            _backColorSelector = t._backColorSelector;
            _textTrimming = t._textTrimming;
            _measureTrailingSpaces = t._measureTrailingSpaces;
            _fontPadding = t._fontPadding;
            _directionVertical = t._directionVertical;
            _singleLine = t._singleLine;
        }  

        #endregion

        #region Object Model

        #region Text

        /// <summary>
        /// Gets or sets the text in unbound mode.
        /// </summary>
        [DefaultValue("")]
        [C1Category("Appearance")]
        [C1Description("TextElement.Text", "Specifies the text displayed in unbound mode.")]
        [Localizable(true)]
        public string Text
        {
            get
            {
                return _text;
            }

            set
            {
                // Null is stored as an empty string, so values set through this setter are never
                // null and GetSourceText returns a non-null string for Unbound.
                if (value == null)
                {
                    value = string.Empty;
                }

                if (_text != value)
                {
                    _text = value;

                    // This text is shown only when the selector is Unbound, so with any other
                    // selector the change needs no new layout.
                    if (_textSelector == TextSelector.Unbound)
                    {
                        RequestLayout();
                    }
                }
            }
        }

        #endregion

        #region TextSelector

        /// <summary>
        /// Gets or sets which property of a <see cref="Tile"/> object behaves as the source of text.
        /// </summary>
        [DefaultValue(TextSelector.Default)]
        [C1Category("Appearance")]
        [C1Description("TextElement.TextSelector", "Specifies which property of a Tile object behaves as the source of text.")]
        public TextSelector TextSelector
        {
			get
			{
				return _textSelector;
			}

			set
			{
				// Changing the source can change the displayed string and its measured size, so a
				// new layout is requested.
				if (_textSelector != value)
				{
					_textSelector = value;
					RequestLayout();
				}
			}
		}

        #endregion

        #region ForeColor, BackColor, etc.

        #region ForeColor

        /// <summary>
        /// Gets or sets the foreground color of the text element.
        /// </summary>
        [Localizable(true)]
        [C1Category("Appearance")]
		[C1Description("TextElement.ForeColor", "Specifies the foreground color of the text element.")]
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

                    // This color is used only when the selector is Unbound; otherwise GetForeColor
                    // ignores it.
                    if (_foreColorSelector == ForeColorSelector.Unbound)
                    {
                        RequestLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="ForeColor"/> should be serialized at design time.
        /// </summary>
        /// <returns><b>true</b> if <see cref="ForeColor"/> is set, <b>false</b> otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeForeColor()
        {
            // Color.Empty is the unset state; any other color, including an explicit
            // Color.Transparent, counts as set.
            return !ForeColor.IsEmpty;
        }

        /// <summary>
        /// Resets the <see cref="ForeColor"/> to its default value.
        /// </summary>
        public void ResetForeColor()
        {
            // Goes through the setter, so a layout is requested when the selector is Unbound and
            // the color was set.
            ForeColor = Color.Empty;
        }

        #endregion ForeColor

        #region BackColor

        /// <summary>
        /// Gets or sets the text background color.
        /// </summary>
        [Localizable(true)]
        [C1Category("Appearance")]
        [C1Description("TextElement.BackColor", "Specifies the text background color.")]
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

                    // Like ForeColor, this value is read only by GetBackColor under the Unbound
                    // selector.
                    if (_backColorSelector == BackColorSelector.Unbound)
                    {
                        RequestLayout();
                    }
                }
			}
		}

        /// <summary>
        /// Determines whether the <see cref="BackColor"/> should be serialized at design time.
        /// </summary>
        /// <returns><b>true</b> if <see cref="BackColor"/> is set, <b>false</b> otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBackColor()
        {
            // An empty back color is omitted from design-time and XML output, and LoadAttributes
            // restores it through ResetBackColor.
            return !BackColor.IsEmpty;
        }

        /// <summary>
        /// Resets the <see cref="BackColor"/> to its default value.
        /// </summary>
        public void ResetBackColor()
        {
            BackColor = Color.Empty;
        }

        #endregion BackColor

        #region ForeColorSelector

        /// <summary>
        /// Gets or sets which property of a <see cref="Tile"/> object behaves as the source of foreground color.
        /// </summary>
        [DefaultValue(ForeColorSelector.Default)]
        [C1Category("Appearance")]
        [C1Description("TextElement.ForeColorSelector", "Specifies which property of a Tile object behaves as the source of foreground color.")]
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
					RequestLayout();
				}
			}
		}

        #endregion ForeColorSelector

        #region BackColorSelector

        /// <summary>
        /// Gets or sets which property of a <see cref="Tile"/> object behaves as the source of background color.
        /// </summary>
        [DefaultValue(BackColorSelector.Default)]
        [C1Category("Appearance")]
        [C1Description("TextElement.BackColorSelector", "Specifies which property of a Tile object behaves as the source of background color.")]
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
					RequestLayout();
				}
			}
		}

        #endregion BackColorSelector

        #region Font

        /// <summary>
		/// Gets or sets the font for the text element.
		/// </summary>
        [DefaultValue((string)null)]
        [Localizable(true)]
        [C1Category("Font")]
        [C1Description("TextElement.Font", "Specifies the font for the text element.")]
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
                    // The cached font is derived from this one, so it is dropped here and rebuilt
                    // by the next GetFont.
                    _font = value;

                    ReleaseCachedFont();
					RequestLayout();
				}
			}
		}
        #endregion Font

        #region FontSize

        /// <summary>
        /// Gets or sets the font size for the text element.
        /// </summary>
        [DefaultValue(0f)]
        [Localizable(true)]
        [C1Category("Font")]
        [C1Description("TextElement.FontSize", "Specifies the font size for the text element.")]
        public float FontSize
        {
			get
			{
				return _fontSize;
			}

			set
			{
                // Negative sizes are clamped to 0. A size of 0 means no override, so SetFontCached
                // keeps the base font's size.
                if (value < 0)
                {
                    value = 0;
                }

                if (_fontSize != value)
				{
					_fontSize = value;

                    ReleaseCachedFont();
					RequestLayout();
				}
			}
		}

        #endregion FontSize

        #region FontBold

        /// <summary>
        /// Gets or sets a value indicating whether the element shows bold text.
        /// </summary>
        [DefaultValue(ThreeStateBoolean.Default)]
        [Localizable(true)]
        [C1Category("Font")]
        [C1Description("TextElement.FontBold", "Indicates whether the element shows bold text.")]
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
					// Default keeps the base font's bold state; True and False force it on or off
					// in SetFontCached, which runs again after the cache is released.
					_fontBold = value;

                    ReleaseCachedFont();
					RequestLayout();
				}
			}
		}

        #endregion FontBold

        #region FontItalic

        /// <summary>
        /// Gets or sets a value indicating whether the element shows italic text.
        /// </summary>
        [DefaultValue(ThreeStateBoolean.Default)]
        [Localizable(true)]
        [C1Category("Font")]
        [C1Description("TextElement.FontItalic", "Indicates whether the element shows italic text.")]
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

                    ReleaseCachedFont();
                    RequestLayout();
                }
            }
        }

        #endregion FontItalic

        #region FontUnderline

        /// <summary>
        /// Gets or sets a value indicating whether the element shows underlined text.
        /// </summary>
        [DefaultValue(ThreeStateBoolean.Default)]
        [Localizable(true)]
        [C1Category("Font")]
        [C1Description("TextElement.FontUnderline", "Indicates whether the element shows underlined text.")]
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

                    ReleaseCachedFont();
					RequestLayout();
				}
			}
		}

        #endregion FontUnderline

        #region FontStrikeout

        /// <summary>
        /// Gets or sets a value indicating whether the element shows text with a line through the middle.
        /// </summary>
        [DefaultValue(ThreeStateBoolean.Default)]
        [Localizable(true)]
        [C1Category("Font")]
        [C1Description("TextElement.FontStrikeout", "Indicates whether the element shows text with a line through the middle.")]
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

                    ReleaseCachedFont();
					RequestLayout();
				}
			}
		}

        #endregion FontStrikeout

        #region FontPadding

        /// <summary>
        /// Gets or sets a value indicating if the text bounding rectangle should include padding (only if the text has background).
        /// </summary>
        [DefaultValue(false)]
        [Localizable(true)]
        [C1Category("Layout")]
        [C1Description("TextElement.FontPadding", "Indicates if the text bounding rectangle should include padding (only if the text has background).")]
        public bool FontPadding
        {
            get
            {
                return _fontPadding;
            }

            set
            {
                // Read in GetTextFormatFlags, where false adds NoPadding. It therefore affects
                // only the TextRenderer path.
                if (_fontPadding != value)
                {
                    _fontPadding = value;
                    RequestLayout();
                }
            }
        }

        #endregion FontPadding



        #region MeasureTrailingSpaces

        /// <summary>
        /// Gets or sets a value indicating if the text bounding rectangle includes the trailing space at the end of each line (only if the text has no background).
        /// </summary>
		[DefaultValue(true)]
		[Localizable(true)]
        [C1Category("Layout")]
        [C1Description("TextElement.MeasureTrailingSpaces", "Indicates if the text bounding rectangle includes the trailing space at the end of each line (only if the text has no background).")]
        public bool MeasureTrailingSpaces
        {
            get
            {
                return _measureTrailingSpaces;
            }

            set
            {
                // Maps to StringFormatFlags.MeasureTrailingSpaces in GetStringFormat, so it
                // affects only the Graphics.MeasureString and DrawString path.
                if (_measureTrailingSpaces != value)
                {
                    _measureTrailingSpaces = value;
                    RequestLayout();
                }
            }
        }

        #endregion MeasureTrailingSpaces

        #region DirectionVertical

        /// <summary>
        /// Gets or sets a value indicating if the text is vertically aligned (if so the background color is not used).
        /// </summary>
		[DefaultValue(false)]
		[Localizable(true)]
        [C1Category("Layout")]
        [C1Description("TextElement.DirectionVertical", "Indicates if the text is vertically aligned (if so the background color is not used).")]
        public bool DirectionVertical
        {
			get
			{
				return _directionVertical;
			}

			set
			{
				// Vertical text is excluded from the TextRenderer path, so it is measured with
				// MeasureString and drawn with Graphics.DrawString, which paints no background.
				if (_directionVertical != value)
				{
					_directionVertical = value;
					RequestLayout();
				}
			}
		}

        #endregion DirectionVertical

        #region RightToLeft

        /// <summary>
        /// Gets or sets a value indicating if the text should be displayed from right to left.
        /// </summary>
        [DefaultValue(RightToLeft.Inherit)]
        [Localizable(true)]
        [C1Category("Layout")]
        [C1Description("TextElement.RightToLeft", "Indicates if the text should be displayed from right to left.")]
        public RightToLeft RightToLeft
        {
			get
			{
				return _rightToLeft;
			}

			set
			{
				// Read by both format builders together with the tile's Rtl flag; see
				// GetTextFormatFlags.
				if (_rightToLeft != value)
				{
					_rightToLeft = value;
					RequestLayout();
				}
			}
		}

        #endregion RightToLeft

        #region SingleLine

        /// <summary>
        /// Gets or sets a value indicating if text should be displayed in a single line.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Appearance")]
        [C1Description("TextElement.SingleLine", "Indicates if text should be displayed in a single line.")]
        public bool SingleLine
        {
			get
			{
				return _singleLine;
			}

			set
			{
				// True adds SingleLine or NoWrap in the format builders. It also changes which
				// dimension AdjustTextToFitWithDynamicSize leaves unbounded and which one it
				// checks for overflow.
				if (_singleLine != value)
				{
					_singleLine = value;
					RequestLayout();
				}
			}
		}

        #endregion SingleLine

        #region TextTrimming

        /// <summary>
        /// Gets or sets how to trim characters that do not fit in the space available.
        /// </summary>
        [DefaultValue(TextTrimming.EndEllipsis)]
        [Localizable(true)]
        [C1Category("Appearance")]
        [C1Description("TextElement.TextTrimming", "Specifies how to trim characters that do not fit in the space available.")]
        public TextTrimming TextTrimming
        {
			get
			{
				return _textTrimming;
			}

			set
			{
				// Only PathEllipsis is passed on to the renderer. EndEllipsis and WordEllipsis are
				// applied by AdjustTextToFitWithDynamicSize, which shortens _displayText itself.
				if (_textTrimming != value)
				{
					_textTrimming = value;
					RequestLayout();
				}
			}
		}

        #endregion TextTrimming

        #endregion

        #endregion

        #region Render/Layout support

        /// <summary>
        /// Draws the string chosen by the last Layout into the X, Y, Width, Height box. Nothing is
        /// drawn when Layout left _displayText null or the resolved fore color is empty. Horizontal
        /// text on an opaque back color goes through TextRenderer.DrawText, which fills the box
        /// with that color. Otherwise Graphics.DrawString draws only the glyphs, so the back color
        /// is not painted.
        /// </summary>
        internal override void Render(Graphics g, Tile tile)
        {
            if (_displayText != null)
            {
                /* get colors */
                Color foreColor = GetForeColor(tile);

                if (foreColor.IsEmpty)
                {
                    // An empty fore color means no text color is available, so the element is not
                    // drawn.
                    return;
                }

                // get text used font
                Font font = GetFont();

                // get background color
                Color backColor = GetBackColor(tile);

                // get alpha
                bool needAlpha = backColor.A < 255;

                // used to track if the operation has been performed
                bool rendered = false;

                /* test if the Text can be rendered by TextRenderer.DrawText */

                // TextRenderer can't draw transparent background
                // DirectionVertical require additional processing
                if (!needAlpha && !DirectionVertical)
                {
                    // get format flags
                    TextFormatFlags flags = GetTextFormatFlags(AlignmentOfContents, tile.Rtl);

                    // TextRenderer fills the box with backColor and draws the text using flags
                    // built from the element's alignment and the tile's direction.
                    TextRenderer.DrawText(g, _displayText, font, new Rectangle(X, Y, Width, Height), foreColor, backColor, flags);

                    rendered = true;
                }

                /* use Graphics.DrawString */
                if (!rendered)
                {
                    // get format flags
                    StringFormat sf = GetStringFormat(AlignmentOfContents, tile.Rtl);

                    // The brush and the StringFormat are created for each call and disposed right
                    // after drawing.
                    Brush textBrush = new SolidBrush(foreColor);

                    // This initial value is read only when needAlpha is true, and in that case it
                    // is first overwritten with the current hint.
                    TextRenderingHint previousTRH = TextRenderingHint.ClearTypeGridFit;

                    if (needAlpha)
                    {
                        previousTRH = g.TextRenderingHint;
                        // With a translucent or empty back color, the text is drawn over what is
                        // already painted using grid-fit antialiasing; the caller's hint is
                        // restored right after DrawString.
                        g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                    }

		            g.DrawString(_displayText, font, textBrush, new RectangleF(X, Y, Width, Height), sf);

                    if (needAlpha)
                    {
                        g.TextRenderingHint = previousTRH;
                    }

                    textBrush.Dispose();
                    sf.Dispose();
                }
            }
        }

        /// <summary>
        /// Sizes and places the element inside rect, minus its margin and the padding pp, and picks
        /// the string Render will draw. With both FixedWidth and FixedHeight set, the box is fixed
        /// and the text is only shortened to fit. Otherwise each dimension without a fixed value
        /// starts at the full available space and shrinks to the measured text. Example: rect width
        /// 200, Margin.Horizontal 10 and pp.Horizontal 20 with no fixed width give Width 170; if
        /// the text measures 120 wide, Width becomes 120.
        /// </summary>
        internal override void Layout(Graphics g, Tile tile, Rectangle rect, Padding pp)
        {
            // Cleared first so that any early return leaves nothing for Render to draw.
            _displayText = null;

            // Only an element bound to the tile's default Text reports cut-off text on the tile.
            // The flag is cleared here and may be set again while trimming.
            if (_textSelector == TextSelector.Default)
            {
                tile.TextCutOff = false;
            }

            // An empty or negative area collapses the element to zero size.
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                Width = 0;
                Height = 0;
                return;
            }

            // Fixed sizes are applied first; a zero in either dimension means that dimension is
            // sized from the text below.
            Width = FixedWidth;
            Height = FixedHeight;

            string text = GetSourceText(tile);

            // is it right to left
            bool rtl = tile.Rtl;

            /* first check size */

            if (FixedWidth > 0 && FixedHeight > 0)
            {
                // Both axes are laid out with the fixed size before any text is measured.
                TileHelpers.LayoutHorizontal(this, rtl, rect, pp);
                TileHelpers.LayoutVertical(this, rect, pp);

                // Empty text leaves _displayText null, so the fixed box is laid out but nothing is
                // drawn.
                if (text.Length > 0)
                {
                    _displayText = text;

                    // Only the two ellipsis modes need the text shortened. The returned size is
                    // ignored because the box is fixed.
                    if (_textTrimming == TextTrimming.EndEllipsis || _textTrimming == TextTrimming.WordEllipsis)
                    {
                        AdjustTextToFitWithDynamicSize(g, tile);
                    }
                }

                return;
            }

            /* there is no text to show, return empty size */

            if (text.Length == 0)
            {
                return;
            }

            // layout
            if (Width > 0)
            {
                // A fixed width is kept as it stands and only laid out.
                TileHelpers.LayoutHorizontal(this, rtl, rect, pp);
            }
            else
            {
                // With no fixed width, the element starts from all the horizontal space left after
                // its margin and pp. A result of zero or less leaves _displayText null, so nothing
                // is drawn.
                Width = rect.Width - Margin.Horizontal - pp.Horizontal;

                if (Width <= 0)
                {
                    return;
                }
            }

            if (Height > 0)
            {
                TileHelpers.LayoutVertical(this, rect, pp);
            }
            else
            {
                // The same as the width case, using the vertical margin and padding.
                Height = rect.Height - Margin.Vertical - pp.Vertical;

                if (Height <= 0)
                {
                    return;
                }
            }

            // Set before measuring because AdjustTextToFitWithDynamicSize reads _displayText and
            // may shorten it.
            _displayText = text;

            // measure string
            Size tsize = AdjustTextToFitWithDynamicSize(g, tile);

            /* auto-size layout */

            if (FixedWidth == 0)
            {
                // The box only shrinks to the text and never grows past the available space.
                if (tsize.Width < Width)
                {
                    Width = tsize.Width;
                }

                // recalculate layout with fixed width
                TileHelpers.LayoutHorizontal(this, rtl, rect, pp);
            }

            // Height follows the same rule as width: it shrinks to the measured height and is then
            // laid out again.
            if (FixedHeight == 0)
            {
                if (tsize.Height < Height)
                {
                    Height = tsize.Height;
                }

                // recalculate layout with fixed height
                TileHelpers.LayoutVertical(this, rect, pp);
            }
        }

        /// <summary>
        /// Measures _displayText within the current Width and Height. For EndEllipsis or
        /// WordEllipsis, it replaces the text with the longest shortened variant that fits. It
        /// returns the size of the final string. It measures with the engine Render will draw with:
        /// TextRenderer for horizontal text on an opaque back color, Graphics.MeasureString
        /// otherwise. The direction the text can grow in gets 10000 extra, so the measurement
        /// reports the text's natural extent there, and overflow is judged on the other axis.
        /// </summary>
        private Size AdjustTextToFitWithDynamicSize(Graphics g, Tile tile)
        {
            Font font = GetFont();

            Size calcSize = new Size(Width, Height);

            bool singleLine = SingleLine;

            bool ellipsis = _textTrimming == TextTrimming.EndEllipsis;
            bool wordEllipsis = _textTrimming == TextTrimming.WordEllipsis;

            bool gdiMeasure = false;

            // This is the same condition as Render's TextRenderer branch, so the text is measured
            // by the engine that will draw it.
            if (!DirectionVertical && GetBackColor(tile).A == 255)
            {
                Size proposedSize = calcSize;

                if (singleLine)
                {
                    // A single line can run past the width, so the width is opened up and the
                    // width is checked below. Wrapped text gets extra height instead, and its
                    // height is checked.
                    proposedSize.Width += 10000;
                }
                else
                {
                    proposedSize.Height += 10000;
                }

                // TopLeft is used because alignment changes only the position of the text, not its
                // measured size.
                TextFormatFlags flags = GetTextFormatFlags(ContentAlignment.TopLeft, tile.Rtl);

                calcSize = TextRenderer.MeasureText(g, _displayText, font, proposedSize, flags);

                if (ellipsis | wordEllipsis)
                {
                    // Overflow is tested only on the constrained axis: width for a single line,
                    // height for wrapped text.
                    if ((singleLine && calcSize.Width > Width) || (!singleLine && calcSize.Height > Height))
                    {
                        // mark cut off
                        if (_textSelector == TextSelector.Default)
                        {
                            tile.TextCutOff = true;
                        }

                        // adjust text with proposed bounding rect

                        StringBuilder sb = new StringBuilder(_displayText);

                        // textLength is only the initial capacity of the candidate list. Word
                        // trimming produces fewer entries, so text longer than 19 characters
                        // reserves a fifth of its length.
                        int textLength = sb.Length;

                        // A one-character string cannot be shortened and is kept as it is, even
                        // though it overflows.
                        if (textLength > 1)                            
                        {
                            if (!ellipsis && textLength > 19)
                            {
                                textLength = textLength / 5;
                            }

                            List<string> cache = new List<string>(textLength);

                            // Builds every candidate from longest to shortest, each ending in '…',
                            // with the lone ellipsis last. Example: "Hello world" with EndEllipsis
                            // gives "Hello worl…", "Hello wor…" and so on down to "…", 11 entries
                            // in all.
                            while (sb.Length > 1)
                            {
                                if (ellipsis)
                                {
                                    RemoveLastCharacter(sb);
                                }
                                else
                                {
                                    RemoveLastWord(sb);
                                }

                                cache.Add(sb.ToString());
                            }

                            // find the target text

                            int indexLow = 0;
                            // Binary search for the first, and so longest, candidate that fits,
                            // assuming a shorter candidate never measures larger. indexHigh starts
                            // past the end, so when nothing fits the search ends with indexLow
                            // equal to cache.Count.
                            int indexHigh = cache.Count;

                            int curIndex = -1;

                            while (indexLow < indexHigh)
                            {
                                curIndex = (indexLow + indexHigh) / 2;
                                calcSize = TextRenderer.MeasureText(g, cache[curIndex], font, proposedSize, flags);

                                // A candidate that fits moves the upper bound down to look for a
                                // longer fit; one that does not fit moves the lower bound past it,
                                // toward shorter candidates.
                                if ((singleLine && calcSize.Width <= Width) || (!singleLine && calcSize.Height <= Height))
                                {
                                    indexHigh = curIndex;
                                }
                                else
                                {
                                    indexLow = curIndex + 1;
                                }
                            }

                            // When even the lone ellipsis does not fit, the shortest candidate is
                            // used anyway.
                            if (indexLow >= cache.Count)
                            {
                                indexLow = cache.Count - 1;
                            }

                            _displayText = cache[indexLow];

                            // calcSize must describe the chosen string. It already does when the
                            // last probe was at that index; otherwise the string is measured
                            // again. Example: the probe at index 4 fails and the search ends at 5,
                            // so index 5 is measured.
                            if (indexLow != curIndex)
                            {
                                calcSize = TextRenderer.MeasureText(g, _displayText, font, proposedSize, flags);
                            }
                        }
                    }
                }

                // Marks the measurement as done so the MeasureString branch below is skipped.
                gdiMeasure = true;
            }

            if (!gdiMeasure)
            {
                // Vertical text flows top to bottom, so the roles of the axes swap. Flipping the
                // local flag swaps which axis is opened up and which one is checked for overflow.
                if (DirectionVertical)
                {
                    // switch off
                    singleLine = !singleLine;
                }

                // get format
                SizeF proposedSize = new SizeF(Width, Height);

                if (singleLine)
                {
                    proposedSize.Width += 10000;
                }
                else
                {
                    proposedSize.Height += 10000;
                }

                StringFormat sf = GetStringFormat(ContentAlignment.TopLeft, tile.Rtl);

                // Size.Ceiling rounds the float size up so it can be compared with the integer
                // Width and Height without dropping a fraction of a pixel.
                calcSize = Size.Ceiling(g.MeasureString(_displayText, font, proposedSize, sf));

                // Uses the same candidate list and binary search as the TextRenderer branch, but
                // measures with MeasureString and the StringFormat.
                if (ellipsis | wordEllipsis)
                {
                    if ((singleLine && calcSize.Width > Width) || (!singleLine && calcSize.Height > Height))
                    {
                        // mark cut off
                        if (_textSelector == TextSelector.Default)
                        {
                            tile.TextCutOff = true;
                        }

                        // adjust text with proposed bounding rect

                        StringBuilder sb = new StringBuilder(_displayText);

                        int textLength = sb.Length;

                        if (textLength > 1)                            
                        {
                            if (!ellipsis && textLength > 19)
                            {
                                textLength = textLength / 5;
                            }

                            List<string> cache = new List<string>(textLength);

                            while (sb.Length > 1)
                            {
                                if (ellipsis)
                                {
                                    RemoveLastCharacter(sb);
                                }
                                else
                                {
                                    RemoveLastWord(sb);
                                }

                                cache.Add(sb.ToString());
                            }

                            // find the target text

                            int indexLow = 0;
                            int indexHigh = cache.Count;

                            int curIndex = -1;

                            while (indexLow < indexHigh)
                            {
                                curIndex = (indexLow + indexHigh) / 2;
                                calcSize = Size.Ceiling(g.MeasureString(cache[curIndex], font, proposedSize, sf));

                                if ((singleLine && calcSize.Width <= Width) || (!singleLine && calcSize.Height <= Height))
                                {
                                    indexHigh = curIndex;
                                }
                                else
                                {
                                    indexLow = curIndex + 1;
                                }
                            }

                            if (indexLow >= cache.Count)
                            {
                                indexLow = cache.Count - 1;
                            }

                            _displayText = cache[indexLow];

                            if (indexLow != curIndex)
                            {
                                calcSize = Size.Ceiling(g.MeasureString(_displayText, font, proposedSize, sf));
                            }
                        }
                    }
                }

                // The StringFormat is disposed here; the TextRenderer branch has nothing to
                // release.
                sf.Dispose();
            }

            return calcSize;
        }

        /// <summary>
        /// Shortens sb by one visible character while keeping a trailing '…'. Without an ellipsis,
        /// the last character is replaced by one and the length stays the same. With one, the
        /// character before it is replaced and the length drops by one. Example: "Hello world"
        /// becomes "Hello worl…", which then becomes "Hello wor…". Callers use it only while
        /// sb.Length is greater than 1.
        /// </summary>
        private void RemoveLastCharacter(StringBuilder sb)
        {
            int endIndex = sb.Length - 1;

            if (sb[endIndex] != '…')
            {
                // the text doesn't include the ellipsis, just remove the last character
                endIndex++;
            }

            // special processing for surrogate pairs
            if (endIndex > 1 && char.IsSurrogatePair(sb[endIndex - 2], sb[endIndex - 1]))
            {
                // A surrogate pair is removed as a whole so the result never ends in half a pair:
                // "ab" followed by one emoji becomes "ab…".
                endIndex--;
            }

            sb.Length = endIndex;
            sb[endIndex - 1] = '…';
        }

        /// <summary>
        /// Shortens sb by its last word, keeping a trailing '…'. It steps back over the trailing
        /// run of letters, digits and surrogates, then over the whitespace and punctuation before
        /// it, and puts '…' in the first separator slot. Example: "Hello world" becomes "Hello…".
        /// When only one word remains there is no separator to stop at, so it falls back to
        /// RemoveLastCharacter, and "Hello…" becomes "Hell…".
        /// </summary>
        private void RemoveLastWord(StringBuilder sb)
        {
            int endIndex = sb.Length - 1;

            if (sb[endIndex] != '…')
            {
                // the text doesn't include the ellipsis, just remove the last character
                endIndex++;
            }

            // If the text ends in a separator rather than a word character, no word is skipped and
            // only trailing separators fold into the ellipsis: "Hi, there!" becomes "Hi, there…".
            if (IsLetterOrNumberOrSurrogate(sb[endIndex - 1]))
            {
                bool lastWordFound = true;

                while (endIndex > 1)
                {
                    // Stops at the first non-word character, leaving endIndex just after that
                    // separator.
                    if (!IsLetterOrNumberOrSurrogate(sb[endIndex - 2]))
                    {
                        lastWordFound = false;
                        break;
                    }

                    endIndex--;
                }

                if (lastWordFound == true)
                {
                    RemoveLastCharacter(sb);
                    return;
                }
            }

            // Also absorbs the separator run before the word, so "Hello, world" becomes "Hello…"
            // rather than "Hello,…".
            while (endIndex > 1 && IsWhiteSpaceOrPunctuation(sb[endIndex - 2]))
            {
                endIndex--;
            }

            sb.Length = endIndex;
            sb[endIndex - 1] = '…';
        }

        private bool IsLetterOrNumberOrSurrogate(char c)
        {
            // Surrogates count as word characters, so characters outside the Basic Multilingual
            // Plane stay with the word around them.
            return char.IsLetter(c) || char.IsNumber(c) || char.IsSurrogate(c);
        }

        private bool IsWhiteSpaceOrPunctuation(char c)
        {
            return char.IsWhiteSpace(c) || char.IsPunctuation(c);
        }

        /// <summary>
        /// Builds TextRenderer flags from the element's settings. Both drawing and measuring use
        /// these flags, so the two agree. NoPrefix shows '&amp;' literally instead of treating it
        /// as a mnemonic marker.
        /// </summary>
        private TextFormatFlags GetTextFormatFlags(ContentAlignment align, bool rtl)
        {
            TextFormatFlags result = TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl;

            if (!_fontPadding)
            {
                result |= TextFormatFlags.NoPadding;
            }

            // RightToLeft.Yes forces right-to-left, Inherit follows the tile, and No keeps
            // left-to-right even on a right-to-left tile.
            if ((rtl && RightToLeft == RightToLeft.Inherit) || RightToLeft == RightToLeft.Yes)
            {
                result |= TextFormatFlags.RightToLeft;
            }

			if (_singleLine)
			{
				result |= TextFormatFlags.SingleLine;
			}
			else
			{
				result |= TextFormatFlags.WordBreak;
			}

            // Only path ellipsis is left to the renderer; end and word ellipsis are applied
            // beforehand by shortening _displayText.
            if (_textTrimming == TextTrimming.PathEllipsis)
            {
                result |= TextFormatFlags.PathEllipsis;
            }

            // Left and Top are the zero values of TextFormatFlags, so TopLeft and any unlisted
            // value add no alignment flag.
            switch (TileHelpers.GetPhysicalAlignment(align, rtl))
            {
			    case ContentAlignment.TopCenter:
                    result |= TextFormatFlags.HorizontalCenter;
				    break;
                case ContentAlignment.TopRight:
                    result |= TextFormatFlags.Right;
                    break;
			    case ContentAlignment.MiddleLeft:
                    result |= TextFormatFlags.VerticalCenter;
				    break;
			    case ContentAlignment.MiddleCenter:
                    result |= TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
				    break;
			    case ContentAlignment.MiddleRight:
                    result |= TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
				    break;
			    case ContentAlignment.BottomLeft:
                    result |= TextFormatFlags.Bottom;
				    break;
			    case ContentAlignment.BottomCenter:
                    result |= TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
				    break;
			    case ContentAlignment.BottomRight:
                    result |= TextFormatFlags.Bottom | TextFormatFlags.Right;
				    break;
            }

            return result;
        }

        /// <summary>
        /// Builds the GDI+ StringFormat counterpart of GetTextFormatFlags; the caller owns the
        /// returned object and must dispose it. It starts from a copy of GenericTypographic. It
        /// clears LineLimit, so a partly visible last line is still laid out, and clears NoClip, so
        /// text is clipped to the layout box.
        /// </summary>
        private StringFormat GetStringFormat(ContentAlignment align, bool rtl)
        {
            StringFormat sf = new StringFormat(StringFormat.GenericTypographic);

            sf.FormatFlags &= ~StringFormatFlags.LineLimit;
            sf.FormatFlags &= ~StringFormatFlags.NoClip;
            sf.HotkeyPrefix = HotkeyPrefix.None;

            // Vertical direction is set only in this GDI+ format; GetTextFormatFlags has no
            // counterpart.
            if (_directionVertical)
            {
                sf.FormatFlags |= StringFormatFlags.DirectionVertical;
            }

            if ((rtl && RightToLeft == RightToLeft.Inherit) || RightToLeft == RightToLeft.Yes)
            {
                sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            }

            if (_measureTrailingSpaces)
            {
                sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            }

			if (_singleLine)
			{
				sf.FormatFlags |= StringFormatFlags.NoWrap;
			}

            // Trimming is off so that MeasureString reports the full text size that the ellipsis
            // logic compares against; only path ellipsis is left to GDI+.
            sf.Trimming = StringTrimming.None;

            if (_textTrimming == TextTrimming.PathEllipsis)
            {
                sf.Trimming = StringTrimming.EllipsisPath;
            }

            // Maps the nine alignments onto the horizontal Alignment and the vertical
            // LineAlignment; any other value keeps GenericTypographic's alignment.
            switch (TileHelpers.GetPhysicalAlignment(align, rtl))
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

        #region Text handling

        /// <summary>
        /// Returns the string picked by TextSelector: the tile's Text, one of its Text1 to Text9
        /// values, or this element's own Text for Unbound.
        /// </summary>
        internal string GetSourceText(Tile tile)
        {
            switch (_textSelector)
            {
				case TextSelector.Default:
                    return tile.Text;
				case TextSelector.Unbound:
					return Text;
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
            }

            // only for debug
            return "#GetText#";
        }

        #endregion Text handling

        #region Color handling

        /// <summary>
        /// Resolves the fore color from ForeColorSelector. Default defers to the tile's
        /// GetForeColor, and Unbound uses this element's ForeColor. An empty result makes Render
        /// skip the element.
        /// </summary>
        private Color GetForeColor(Tile tile)
        {
            switch (_foreColorSelector)
            {
                case ForeColorSelector.Default:
                    return tile.GetForeColor();
                case ForeColorSelector.Unbound:
                    return ForeColor;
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
            }

            // only for debug
            return Color.Magenta;
        }

        /// <summary>
        /// Resolves the back color in the same way. Its alpha picks the engine: 255 selects
        /// TextRenderer, and anything lower selects GDI+, which paints no background.
        /// </summary>
        private Color GetBackColor(Tile tile)
        {
            switch (_backColorSelector)
            {
                case BackColorSelector.Default:
                    return tile.GetBackColor();
                case BackColorSelector.Unbound:
                    return BackColor;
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
            }

            // only for debug
            return Color.Magenta;
        }

        /// <summary>
        /// Builds the font on first use. If SetFontCached finds no font, the cache stays null, null
        /// is returned, and the lookup runs again on the next call.
        /// </summary>
        private Font GetFont()
        {
            if (_fontCached == null)
            {
                SetFontCached();
            }

            return _fontCached;
        }

        /// <summary>
        /// Resolves the font to use and stores it in _fontCached, recording in _cached whether this
        /// element created it and so must dispose it. The base is Font, or else the tile control's
        /// font reached through the owner's template. FontSize and the four style overrides are
        /// then applied. Example: a 9 pt Regular base with FontBold True and FontSize 0 produces a
        /// new 9 pt Bold font in the same family.
        /// </summary>
        private void SetFontCached()
        {
            // get parent Font
            Font f = Font;

            if (f == null)
            {
                Template tp = Owner.GetTemplate();

                if (tp != null)
                {
                    C1TileControl ctrl = tp.TileControl;

                    if (ctrl != null)
                    {
                        // get the font from the control
                        f = ctrl.Font;
                    }
                }

                // no font is available
                if (f == null)
                {
                    // Leaves _fontCached null, so GetFont returns null.
                    return;
                }
            }

            // get size
            float fs = _fontSize;

            if (fs == 0)
            {
                // check if we need to preserve style
                if (_fontBold == ThreeStateBoolean.Default &&
                    _fontItalic == ThreeStateBoolean.Default &&
                    _fontUnderline == ThreeStateBoolean.Default &&
                    _fontStrikeout == ThreeStateBoolean.Default)
                {
                    // With no overrides, the base font object itself is cached; _cached false
                    // keeps ReleaseCachedFont from disposing a font this element does not own.
                    _cached = false;
                    _fontCached = f;
                    return;
                }

                // Size 0 with a style override keeps the base font's size, taken in points to
                // match the Font constructor below, which uses points.
                fs = f.SizeInPoints;
            }

            // get style
            FontStyle fst = f.Style;

            // Default leaves the base style bit as it is, True sets it and False clears it; the
            // same rule holds for the three switches that follow.
            switch (_fontBold)
            {
                case ThreeStateBoolean.True:
                    fst |= FontStyle.Bold;
                    break;

                case ThreeStateBoolean.False:
                    fst &= ~FontStyle.Bold;
                    break;
            }

            switch (_fontItalic)
            {
                case ThreeStateBoolean.True:
                    fst |= FontStyle.Italic;
                    break;

                case ThreeStateBoolean.False:
                    fst &= ~FontStyle.Italic;
                    break;
            }

            switch (_fontUnderline)
            {
                case ThreeStateBoolean.True:
                    fst |= FontStyle.Underline;
                    break;

                case ThreeStateBoolean.False:
                    fst &= ~FontStyle.Underline;
                    break;
            }

            switch (_fontStrikeout)
            {
                case ThreeStateBoolean.True:
                    fst |= FontStyle.Strikeout;
                    break;

                case ThreeStateBoolean.False:
                    fst &= ~FontStyle.Strikeout;
                    break;
            }

            // A new Font is created here, so _cached true makes ReleaseCachedFont dispose it.
            _fontCached = new Font(f.FontFamily, fs, fst);
            _cached = true;
        }

        /// <summary>
        /// Drops the cached font so the next GetFont rebuilds it, disposing it only if this element
        /// created it.
        /// </summary>
        internal void ReleaseCachedFont()
        {
            if (_fontCached != null)
            {
                if (_cached)
                {
                    _fontCached.Dispose();
                }

                _fontCached = null;
            }
        }

        #endregion

        #endregion

        //------------------------------------------------------------
        #region ** fields

        // backing fields
        private string _text = String.Empty;
        /// <summary>
        /// The string chosen and possibly shortened by Layout and drawn by Render; null means there
        /// is nothing to draw.
        /// </summary>
        private string _displayText = null;
        private TextSelector _textSelector = TextSelector.Default;
        private Font _font = null;
        /// <summary>
        /// 0 means the base font's size is kept.
        /// </summary>
        private float _fontSize = 0;
        private ThreeStateBoolean _fontBold = ThreeStateBoolean.Default;
        private ThreeStateBoolean _fontItalic = ThreeStateBoolean.Default;
        private ThreeStateBoolean _fontUnderline = ThreeStateBoolean.Default;
        private ThreeStateBoolean _fontStrikeout = ThreeStateBoolean.Default;
        /// <summary>
        /// Built lazily by SetFontCached; either a font created here or the borrowed base font, as
        /// recorded in _cached.
        /// </summary>
        private Font _fontCached = null;
        private RightToLeft _rightToLeft = RightToLeft.Inherit;
        private Color _foreColor = Color.Empty;
        private ForeColorSelector _foreColorSelector = ForeColorSelector.Default;
        private Color _backColor = Color.Empty;
        private BackColorSelector _backColorSelector = BackColorSelector.Default;
        private TextTrimming _textTrimming = TextTrimming.EndEllipsis;
        /// <summary>
        /// True when _fontCached was created by this element and must be disposed on release.
        /// </summary>
        private bool _cached = false;
        private bool _measureTrailingSpaces = true; // add trailing spaces to measure size
        private bool _fontPadding = false; // show text padding - only when has text background
        private bool _directionVertical = false;
        private bool _singleLine = false;

        #endregion
    }
}
