// Stand-in for C1.Util.DX.DirectWrite (net48 side, see C1UtilDX.csproj): the factory, text format and text layout,
// measured and drawn with GDI+. A format names a font (family, weight, style, size in device-independent pixels) and
// the layout's text alignment, paragraph alignment, reading direction and wrapping, which become a StringFormat; a
// layout is a text in a box of its maximum width and height, drawn with DrawString and measured with MeasureString.
using System;
using System.Drawing;
using System.Drawing.Text;
using GdiFont = System.Drawing.Font;

namespace C1.Util.DX.DirectWrite
{
    /// <summary>A DirectWrite factory: hands out text formats and layouts.</summary>
    public class Factory : IDisposable
    {
        public Factory() : this(FactoryType.Shared) { }

        public Factory(FactoryType factoryType) { FactoryType = factoryType; }

        public static Factory Create(FactoryType factoryType) => new Factory(factoryType);

        public FactoryType FactoryType { get; }

        /// <summary>The COM object's pointer (none here).</summary>
        public IntPtr NativePointer => IntPtr.Zero;

        public TextFormat CreateTextFormat(string fontFamilyName, object fontCollection, FontWeight fontWeight, FontStyle fontStyle,
            FontStretch fontStretch, float fontSize, string localeName)
            => TextFormat.Create(this, fontFamilyName, fontCollection, fontWeight, fontStyle, fontStretch, fontSize, localeName);

        public TextLayout CreateTextLayout(string text, TextFormat textFormat, float maxWidth, float maxHeight)
            => TextLayout.Create(this, text, textFormat, maxWidth, maxHeight);

        public void RegisterFontFileLoader(FontFileLoader fontFileLoader) { }
        public void UnregisterFontFileLoader(FontFileLoader fontFileLoader) { }
        public void RegisterFontCollectionLoader(FontCollectionLoader fontCollectionLoader) { }
        public void UnregisterFontCollectionLoader(FontCollectionLoader fontCollectionLoader) { }

        public void Dispose() { }
    }

    /// <summary>A text format: font family, weight, style, stretch, size (device-independent pixels) and locale, with the
    /// alignments, reading direction and wrapping of the layouts made from it.</summary>
    public class TextFormat : IDisposable
    {
        private TextFormat() { }

        public static TextFormat Create(Factory factory, string fontFamilyName, object fontCollection, FontWeight fontWeight,
            FontStyle fontStyle, FontStretch fontStretch, float fontSize, string localeName)
        {
            if (fontSize <= 0) throw new ArgumentOutOfRangeException(nameof(fontSize));
            return new TextFormat
            {
                FontFamilyName = string.IsNullOrEmpty(fontFamilyName) ? SystemFonts.DefaultFont.FontFamily.Name : fontFamilyName,
                FontWeight = fontWeight,
                FontStyle = fontStyle,
                FontStretch = fontStretch,
                FontSize = fontSize,
                LocaleName = localeName,
            };
        }

        public string FontFamilyName { get; private set; }
        public FontWeight FontWeight { get; private set; }
        public FontStyle FontStyle { get; private set; }
        public FontStretch FontStretch { get; private set; }
        public float FontSize { get; private set; }
        public string LocaleName { get; private set; }

        public TextAlignment TextAlignment { get; set; }
        public ParagraphAlignment ParagraphAlignment { get; set; }
        public ReadingDirection ReadingDirection { get; set; }
        public FlowDirection FlowDirection { get; set; }
        public WordWrapping WordWrapping { get; set; }

        public void SetTextAlignment(TextAlignment textAlignment) { TextAlignment = textAlignment; }
        public void SetParagraphAlignment(ParagraphAlignment paragraphAlignment) { ParagraphAlignment = paragraphAlignment; }
        public void SetReadingDirection(ReadingDirection readingDirection) { ReadingDirection = readingDirection; }
        public void SetFlowDirection(FlowDirection flowDirection) { FlowDirection = flowDirection; }
        public void SetWordWrapping(WordWrapping wordWrapping) { WordWrapping = wordWrapping; }

        /// <summary>The GDI+ font of the format (size in pixels; semi-bold and heavier are bold).</summary>
        public GdiFont CreateFont()
        {
            var style = System.Drawing.FontStyle.Regular;
            if (FontWeight >= FontWeight.SemiBold) style |= System.Drawing.FontStyle.Bold;
            if (FontStyle != FontStyle.Normal) style |= System.Drawing.FontStyle.Italic;
            return new GdiFont(FontFamilyName, FontSize, style, GraphicsUnit.Pixel);
        }

        public void Dispose() { }
    }

    /// <summary>A text laid out in a box (its maximum width and height) with a format's font and alignments.</summary>
    public class TextLayout : IDisposable
    {
        private static readonly object _measureLock = new object();
        private static System.Drawing.Bitmap _measureBitmap;
        private static Graphics _measureGraphics;

        private GdiFont _font;

        protected TextLayout(string text, TextFormat format, float maxWidth, float maxHeight)
        {
            Text = text ?? string.Empty;
            Format = format ?? throw new ArgumentNullException(nameof(format));
            MaxWidth = maxWidth;
            MaxHeight = maxHeight;
            TextAlignment = format.TextAlignment;
            ParagraphAlignment = format.ParagraphAlignment;
            ReadingDirection = format.ReadingDirection;
            WordWrapping = format.WordWrapping;
        }

        public static TextLayout Create(Factory factory, string text, TextFormat textFormat, float maxWidth, float maxHeight)
            => new TextLayout(text, textFormat, maxWidth, maxHeight);

        public static TextLayout Create(Factory factory, string text, TextFormat textFormat, float layoutWidth, float layoutHeight,
            float pixelsPerDip, bool useGdiNatural)
            => new TextLayout(text, textFormat, layoutWidth, layoutHeight);

        public string Text { get; }
        public TextFormat Format { get; }
        public float MaxWidth { get; set; }
        public float MaxHeight { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public ParagraphAlignment ParagraphAlignment { get; set; }
        public ReadingDirection ReadingDirection { get; set; }
        public WordWrapping WordWrapping { get; set; }

        public void SetMaxWidth(float maxWidth) { MaxWidth = maxWidth; }
        public void SetMaxHeight(float maxHeight) { MaxHeight = maxHeight; }
        public void SetTextAlignment(TextAlignment alignment) { TextAlignment = alignment; }
        public void SetParagraphAlignment(ParagraphAlignment alignment) { ParagraphAlignment = alignment; }
        public ParagraphAlignment GetParagraphAlignment() => ParagraphAlignment;
        public void SetReadingDirection(ReadingDirection readingDirection) { ReadingDirection = readingDirection; }
        public void SetWordWrapping(WordWrapping wordWrapping) { WordWrapping = wordWrapping; }

        /// <summary>The GDI+ font of the layout's format.</summary>
        public GdiFont Font => _font ?? (_font = Format.CreateFont());

        private bool RightToLeft => ReadingDirection == ReadingDirection.RightToLeft;

        /// <summary>The StringFormat of the layout's alignments, direction and wrapping (the caller disposes it).</summary>
        public StringFormat CreateStringFormat(bool clip = false)
        {
            var sf = (StringFormat)StringFormat.GenericTypographic.Clone();
            var flags = sf.FormatFlags | StringFormatFlags.MeasureTrailingSpaces;
            if (!clip) flags |= StringFormatFlags.NoClip;
            if (WordWrapping == WordWrapping.NoWrap) flags |= StringFormatFlags.NoWrap;
            if (RightToLeft) flags |= StringFormatFlags.DirectionRightToLeft;
            sf.FormatFlags = flags;
            // GDI+ aligns Near to the reading direction's start, as DirectWrite's Leading
            sf.Alignment = TextAlignment == TextAlignment.Trailing ? StringAlignment.Far
                : TextAlignment == TextAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
            sf.LineAlignment = ParagraphAlignment == ParagraphAlignment.Far ? StringAlignment.Far
                : ParagraphAlignment == ParagraphAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
            sf.Trimming = StringTrimming.None;
            return sf;
        }

        private static float Box(float v) => v <= 0 || float.IsInfinity(v) || v > 1e6f ? 1e6f : v;

        /// <summary>The layout box at an origin.</summary>
        public RectangleF GetLayoutBox(float x, float y) => new RectangleF(x, y, Box(MaxWidth), Box(MaxHeight));

        /// <summary>Draws the text with its box's top left corner at (x, y).</summary>
        public void Draw(Graphics graphics, float x, float y, Brush brush, bool clip = false)
        {
            using (var sf = CreateStringFormat(clip))
                graphics.DrawString(Text, Font, brush, GetLayoutBox(x, y), sf);
        }

        /// <summary>The size and place of the laid-out text in its box, and its line count.</summary>
        public TextMetrics Metrics
        {
            get
            {
                GetMetrics(out var m);
                return m;
            }
        }

        public void GetMetrics(out TextMetrics metrics)
        {
            SizeF size;
            int lines;
            lock (_measureLock)
            {
                if (_measureGraphics == null)
                {
                    _measureBitmap = new System.Drawing.Bitmap(1, 1);
                    _measureGraphics = Graphics.FromImage(_measureBitmap);
                    _measureGraphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                }
                using (var sf = CreateStringFormat())
                    size = _measureGraphics.MeasureString(Text.Length == 0 ? " " : Text, Font, new SizeF(Box(MaxWidth), Box(MaxHeight)), sf, out _, out lines);
            }
            if (Text.Length == 0) size.Width = 0;
            float boxW = Box(MaxWidth), boxH = Box(MaxHeight);
            bool far = TextAlignment == TextAlignment.Trailing, center = TextAlignment == TextAlignment.Center;
            if (RightToLeft && !center) far = !far;
            metrics = new TextMetrics
            {
                Width = size.Width,
                WidthIncludingTrailingWhitespace = size.Width,
                Height = size.Height,
                Left = center ? (boxW - size.Width) / 2 : far ? boxW - size.Width : 0,
                Top = ParagraphAlignment == ParagraphAlignment.Center ? (boxH - size.Height) / 2
                    : ParagraphAlignment == ParagraphAlignment.Far ? boxH - size.Height : 0,
                LayoutWidth = MaxWidth,
                LayoutHeight = MaxHeight,
                LineCount = Math.Max(1, lines),
            };
        }

        public virtual void Dispose()
        {
            _font?.Dispose();
            _font = null;
        }
    }

    /// <summary>A text layout of DirectWrite's second version (the same here).</summary>
    public class TextLayout1 : TextLayout
    {
        protected TextLayout1(string text, TextFormat format, float maxWidth, float maxHeight) : base(text, format, maxWidth, maxHeight) { }

        public static new TextLayout1 Create(Factory factory, string text, TextFormat textFormat, float maxWidth, float maxHeight)
            => new TextLayout1(text, textFormat, maxWidth, maxHeight);
    }
}
