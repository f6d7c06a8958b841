/*
 * Renders a text-based icon by drawing its string with a font into a cached bitmap. The icon's own
 * font takes precedence, with a font set on the renderer as a fallback. The natural size is
 * measured with the same font and TextFormatFlags that drawing uses. Changing the fallback font or
 * the flags clears the cached image.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    public class FontIconRenderer : IconRenderer
    {
        private Font _font;
        private TextFormatFlags _textFormatFlags;

        public FontIconRenderer(C1FontIcon icon, int deviceDpi = 96)
            : base(icon, deviceDpi)
        {
        }

        private C1FontIcon FontIcon
        {
            get { return Icon as C1FontIcon; }
        }

        public override Size Size
        {
            get
            {
                Size size = base.Size;
                if (!size.IsEmpty)
                {
                    return size;
                }
                // Without an explicit size, the text is measured with the font and flags used for
                // drawing; missing text or font gives Size.Empty.
                if (!string.IsNullOrEmpty(Text) && Font != null)
                {
                    return TextRenderer.MeasureText(Text, Font, Size.Empty, TextFormatFlags);
                }
                return Size.Empty;
            }
            set
            {
                base.Size = value;
            }
        }

        public string Text
        {
            get
            {
                var imageIcon = FontIcon;
                if (imageIcon == null)
                {
                    return null;
                }
                return imageIcon.Text;
            }
        }

        public Font Font
        {
            get
            {
                // Returns null when the icon is not a C1FontIcon; otherwise the icon's font wins
                // and _font is used only when it has none.
                var imageIcon = FontIcon;
                if (imageIcon == null)
                {
                    return null;
                }
                var font = imageIcon.Font;
                if (font != null)
                {
                    return font;
                }
                if (_font != null)
                {
                    return _font;
                }
                return null;
            }
            set
            {
                // Compared against the effective font, so assigning the font the icon already
                // supplies does nothing. Any other value is stored as the fallback and drops the
                // cache, even while the icon's own font still takes precedence.
                if (Font != value)
                {
                    _font = value;
                    ResetCache();
                }
            }
        }

        public TextFormatFlags TextFormatFlags
        {
            get { return _textFormatFlags; }
            set
            {
                // The flags affect both measurement and drawing, so a change invalidates the
                // cached bitmap.
                if (TextFormatFlags != value)
                {
                    _textFormatFlags = value;
                    ResetCache();
                }
            }
        }

        public override Image GetImage()
        {
            var size = ScaledSize;
            var img = CachedImage;
            if (img != null)
            {
                return img;
            }

            var width = size.Width;
            var height = size.Height;
            if (width <= 0 || height <= 0)
            {
                return null;
            }

            // Checked after the cache and size, so an icon without text or font yields null rather
            // than an empty bitmap.
            var text = Text;
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            Font font = Font;
            if (font == null)
            {
                return null;
            }

            img = new Bitmap(width, height);
            using (var g = Graphics.FromImage(img))
            {
                // The text is laid out within the whole bitmap according to TextFormatFlags, in
                // Color over BackColor.
                TextRenderer.DrawText(g, text, font, new Rectangle(new Point(0, 0), img.Size), Color, BackColor, TextFormatFlags);
            }

            // The mirror is applied after drawing, so the text glyphs themselves appear flipped.
            if (RightToLeft)
            {
                img.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }
            CachedImage = img;
            return img;
        }
    }
}
