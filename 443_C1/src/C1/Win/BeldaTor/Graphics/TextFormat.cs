// Written from the callers (476's report Font converts to and from the document's font; 371's FieldBase and 476's
// text fields fill a C1TextFormat to measure text; the report's text style keys compare fonts): the document's font
// (name, size, style, character set; equal by value) and a text format, each convertible to the GDI+ font the
// library measures and draws with. The XAML library's Util.Font and C1TextFormat (572) are the same shapes over
// Windows types.
using System;
using System.Globalization;

namespace C1.Win.BeldaTor
{
    public enum C1FontWeight { Normal = 400, Bold = 700 }

    public enum C1FontStyle { Normal = 0, Italic = 1 }

    public enum C1FontStretch { Undefined = 0, Normal = 5 }

    /// <summary>The lines drawn with a text.</summary>
    [Flags]
    public enum C1TextDecoration { None = 0, Underline = 1, Strikeout = 2 }
}

namespace C1.Win.BeldaTor.Util
{
    /// <summary>The style bits of a document font.</summary>
    [Flags]
    public enum FontStyle { Regular = 0, Bold = 1, Italic = 2, Underline = 4, Strikeout = 8 }

    /// <summary>A document font; fonts are equal when their four values are.</summary>
    public class Font : IEquatable<Font>
    {
        public Font(string name, float size, FontStyle style, byte gdiCharSet)
        {
            Name = name;
            Size = size;
            Style = style;
            GdiCharSet = gdiCharSet;
        }

        public Font(string name, float size) : this(name, size, FontStyle.Regular, 1) { }

        /// <summary>The document font of a GDI+ font (its name, size in points, style and character set).</summary>
        public static implicit operator Font(System.Drawing.Font f)
        {
            return f == null ? null : new Font(f.Name, f.SizeInPoints, (FontStyle)(int)f.Style, f.GdiCharSet);
        }

        public string Name { get; private set; }
        public float Size { get; private set; }
        public FontStyle Style { get; private set; }
        public byte GdiCharSet { get; private set; }

        public bool Bold { get { return (Style & FontStyle.Bold) != 0; } }
        public bool Italic { get { return (Style & FontStyle.Italic) != 0; } }
        public bool Underline { get { return (Style & FontStyle.Underline) != 0; } }
        public bool Strikeout { get { return (Style & FontStyle.Strikeout) != 0; } }

        /// <summary>The GDI+ font of the same name, size (points) and style.</summary>
        public System.Drawing.Font ToGdiFont()
        {
            return new System.Drawing.Font(Name, Size, (System.Drawing.FontStyle)(int)Style, System.Drawing.GraphicsUnit.Point, GdiCharSet);
        }

        public bool Equals(Font other)
        {
            return other != null && other.Name == Name && other.Size == Size && other.Style == Style && other.GdiCharSet == GdiCharSet;
        }

        public override bool Equals(object obj) { return Equals(obj as Font); }

        public override int GetHashCode()
        {
            return (Name ?? string.Empty).GetHashCode() ^ Size.GetHashCode() ^ ((int)Style << 8) ^ GdiCharSet;
        }

        public override string ToString() { return Name + ", " + Size + "pt, " + Style; }
    }

    /// <summary>A text's format as the text layout reads it: its font and colour (BarcodeExRenderer's caption format).</summary>
    public interface IC1TextFormat
    {
        string FontName { get; }
        float FontSize { get; }
        C1FontWeight FontWeight { get; }
        C1FontStyle FontStyle { get; }
        CultureInfo Culture { get; }
        System.Drawing.Color ForeColor { get; }
    }

    /// <summary>How a text is measured: its font, culture and direction.</summary>
    public struct C1TextFormat : IC1TextFormat
    {
        /// <summary>The colour behind the text (transparent: none), its brush and its lines (the bar code's error message sets them).</summary>
        public System.Drawing.Color BackColor { get; set; }
        public C1Brush Brush { get; set; }
        public C1TextDecoration TextDecoration { get; set; }

        /// <summary>A format with the font and colour of another.</summary>
        public static C1TextFormat From(IC1TextFormat format)
        {
            if (format is C1TextFormat)
                return (C1TextFormat)format;
            return new C1TextFormat { FontName = format.FontName, FontSize = format.FontSize, FontWeight = format.FontWeight, FontStyle = format.FontStyle, Culture = format.Culture, ForeColor = format.ForeColor };
        }

        public string FontName { get; set; }
        public float FontSize { get; set; }
        public C1FontWeight FontWeight { get; set; }
        public C1FontStyle FontStyle { get; set; }
        public C1FontStretch FontStretch { get; set; }
        public CultureInfo Culture { get; set; }
        public bool? RightToLeft { get; set; }
        public System.Drawing.Color ForeColor { get; set; }

        /// <summary>The GDI+ font the text is measured with (Arial and 10pt when unset).</summary>
        public System.Drawing.Font ToGdiFont()
        {
            var style = System.Drawing.FontStyle.Regular;
            if (FontWeight >= C1FontWeight.Bold) style |= System.Drawing.FontStyle.Bold;
            if (FontStyle == C1FontStyle.Italic) style |= System.Drawing.FontStyle.Italic;
            return new System.Drawing.Font(string.IsNullOrEmpty(FontName) ? "Arial" : FontName, FontSize > 0 ? FontSize : 10f, style, System.Drawing.GraphicsUnit.Point);
        }
    }
}

namespace C1.Win.BeldaTor.Util
{
    /// <summary>
    /// The context a report measures its text through when no surface is at hand: a GDI+ graphics of a 1x1 bitmap at
    /// 96 dpi (the screen's logical resolution), disposed with the context.
    /// </summary>
    public sealed class C1GdiTextMeasurementContext : IC1TextMeasurementContext, IDisposable
    {
        System.Drawing.Bitmap _bitmap = new System.Drawing.Bitmap(1, 1);
        System.Drawing.Graphics _g;

        public C1GdiTextMeasurementContext()
        {
            _bitmap.SetResolution(96, 96);
            _g = System.Drawing.Graphics.FromImage(_bitmap);
            _g.PageUnit = System.Drawing.GraphicsUnit.Pixel;
        }

        public object Handle { get { return _g; } }
        public double ToPixels(double value) { return value * 96 / 1440; }
        public double FromPixels(double value) { return value * 1440 / 96; }

        public void Dispose()
        {
            if (_g != null) { _g.Dispose(); _g = null; }
            if (_bitmap != null) { _bitmap.Dispose(); _bitmap = null; }
        }
    }
}
