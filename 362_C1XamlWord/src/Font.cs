/*
 * Holds a font name, a point size and style flags for RTF output. A Font is built from explicit
 * values, from a XAML TextBlock and one of its inlines, or from raw font data, which also
 * registers a font subset. The Bold, Italic, Underline and Strikeout properties read back single
 * bits of the style.
 */
using Windows.UI.Xaml.Media;

using XamlControls = Windows.UI.Xaml.Controls;
using XamlDocuments = Windows.UI.Xaml.Documents;
using XamlMedia = Windows.UI.Xaml.Media;
using XamlShapes = Windows.UI.Xaml.Shapes;
using XamlThicknessF = Windows.UI.Xaml.Thickness;
using XamlSizeF = Windows.Foundation.Size;
using XamlPointF = Windows.Foundation.Point;
using XamlGeneral = Windows.UI.Xaml;
using XamlColors = Windows.UI.Colors;
using XamlColor = Windows.UI.Color;
using C1.Util;

namespace C1.Xaml.Word
{
    /// <summary>
    /// Font for conversion from wysiwyg-text to RTF
    /// </summary>
    public class Font
    {
        string _name;
        double _size;
        RtfFontStyle _style;

        public Font(string name, double sizeInPoints, RtfFontStyle style)
        {
            _name = name;
            _size = sizeInPoints;
            _style = style;
        }

        public Font(string name, double sizeInPoints)
            : this(name, sizeInPoints, RtfFontStyle.Regular)
        {
        }

        internal Font(XamlControls::TextBlock tb, XamlDocuments::Inline inline)
        {
            XamlPointF scale = RtfElementRenderer.GetScaleTransform(tb);
            // FontSize is in pixels at 96 per inch, so dividing by 96 and multiplying by 72 gives
            // points before the vertical scale is applied. For example, 16 px at scale 1 gives 12
            // pt, and at scale 2 it gives 24 pt.
            this._size = inline.FontSize / 96.0 * 72.0 * scale.Y;
            // An inline without a font family gets an empty name.
            this._name = inline.FontFamily == null ? string.Empty : inline.FontFamily.Source;

            // A weight of 600 or more counts as bold, so normal text at 400 stays regular.
            if (inline.FontWeight.Weight >= 600)
                this._style |= RtfFontStyle.Bold;
            if (inline.FontStyle == Windows.UI.Text.FontStyle.Italic || inline.FontStyle == Windows.UI.Text.FontStyle.Oblique)
                this._style |= RtfFontStyle.Italic;
            // Decorations come from the TextBlock, not from the inline. Only an exact Underline or
            // Strikethrough value matches, so a value that combines both sets neither flag.
            if (tb.TextDecorations == Windows.UI.Text.TextDecorations.Underline)
                this._style |= RtfFontStyle.Underline;
            else if (tb.TextDecorations == Windows.UI.Text.TextDecorations.Strikethrough)
                this._style |= RtfFontStyle.Strikeout;
        }

        public Font(RtfFontStyle style, double sizeInPoints, byte[] fontData)
            : this(string.Empty, sizeInPoints, style)
        {
            // The name starts empty and Init replaces it with the subset's font name.
            Init(RawFontSubSet.GetFontSubSet(fontData));
        }

        private void Init(FontSubSet fss)
        {
             _name = fss.FontName;
            // The key takes Bold and Italic from _style, which the chained constructor has already
            // set.
            fss._fontKey = new FontKey(_name, this.Bold, this.Italic);
            FontSubSet.SetFontSubSet(fss);
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public double Size
        {
            get
            {
                return _size;
            }
        }

        public FontFamily FontFamily
        {
            get
            {
                // A new FontFamily is created on every read.
                return new FontFamily(this.Name);
            }
        }

        public RtfFontStyle Style
        {
            get
            {
                return _style;
            }
        }

        public bool Bold
        {
            get
            {
                return (_style & RtfFontStyle.Bold) != 0;
            }
        }

        public bool Italic
        {
            get
            {
                return (_style & RtfFontStyle.Italic) != 0;
            }
        }

        public bool Underline
        {
            get
            {
                return (_style & RtfFontStyle.Underline) != 0;
            }
        }

        public bool Strikeout
        {
            get
            {
                return (_style & RtfFontStyle.Strikeout) != 0;
            }
        }

        public bool GdiVerticalFont
        {
            get;
            set;
        }

        public byte GdiCharSet
        {
            get;
            set;
        }
    }
}
