// Stand-in for C1.Util.DX.DirectWrite, the suite's interop with Windows' DirectWrite text engine, which no part holds
// and which runs on Windows alone: the members the document's measuring text layout (C1DXMeasurementTextLayout) and
// text interfaces call, and the font loaders' registration (FontLoading.cs). Factory.Create throws
// PlatformNotSupportedException: text is measured only on Windows. On net48 the enumerations and metrics are shared and
// the factory, text format and text layout are Gdi/DirectWrite.cs's, which measure and draw through GDI+.
using System;

namespace C1.Util.DX.DirectWrite
{
    public enum FactoryType { Shared, Isolated }

    public enum FontWeight
    {
        Thin = 100, ExtraLight = 200, Light = 300, SemiLight = 350, Normal = 400, Regular = 400, Medium = 500, SemiBold = 600,
        Bold = 700, ExtraBold = 800, Black = 900, ExtraBlack = 950,
    }

    public enum FontStyle { Normal, Oblique, Italic }

    public enum FontStretch
    {
        Undefined, UltraCondensed, ExtraCondensed, Condensed, SemiCondensed, Normal, SemiExpanded, Expanded,
        ExtraExpanded, UltraExpanded,
    }

    public enum FlowDirection { TopToBottom, BottomToTop, RightToLeft, LeftToRight }

    public enum ReadingDirection { LeftToRight, RightToLeft, TopToBottom, BottomToTop }

    public enum ParagraphAlignment { Near, Far, Center }

    public enum TextAlignment { Leading, Trailing, Center, Justified }

    public enum WordWrapping { Wrap, NoWrap }

#if !NETFRAMEWORK
    /// <summary>A DirectWrite factory; DirectWrite exists only on Windows.</summary>
    public class Factory : IDisposable
    {
        public static Factory Create(FactoryType factoryType)
        {
            throw new PlatformNotSupportedException("DirectWrite is a part of Windows.");
        }

        /// <summary>The COM object's pointer (none here).</summary>
        public IntPtr NativePointer => IntPtr.Zero;

        public void RegisterFontFileLoader(FontFileLoader fontFileLoader) { }
        public void UnregisterFontFileLoader(FontFileLoader fontFileLoader) { }
        public void RegisterFontCollectionLoader(FontCollectionLoader fontCollectionLoader) { }
        public void UnregisterFontCollectionLoader(FontCollectionLoader fontCollectionLoader) { }

        /// <summary>A text format of this factory (the FlexViewer's messages).</summary>
        public TextFormat CreateTextFormat(string fontFamilyName, object fontCollection, FontWeight fontWeight, FontStyle fontStyle,
            FontStretch fontStretch, float fontSize, string localeName)
            => TextFormat.Create(this, fontFamilyName, fontCollection, fontWeight, fontStyle, fontStretch, fontSize, localeName);

        public void Dispose() { }
    }

#endif

    /// <summary>A DirectWrite font face (a COM object on Windows).</summary>
    public class FontFace : IDisposable
    {
        public void Dispose() { }
    }

    /// <summary>A range of text positions.</summary>
    public struct TextRange
    {
        public TextRange(int startPosition, int length)
        {
            StartPosition = startPosition;
            Length = length;
        }

        public int StartPosition;
        public int Length;
    }

    public struct TextMetrics
    {
        public float Left, Top, Width, WidthIncludingTrailingWhitespace, Height, LayoutWidth, LayoutHeight;
        public int MaxBidiReorderingDepth, LineCount;
    }

    public struct LineMetrics
    {
        public int Length, TrailingWhitespaceLength, NewlineLength;
        public float Height, Baseline;
        public bool IsTrimmed;
    }

    public struct ClusterMetrics
    {
        public float Width;
        public short Length;
        public bool CanWrapLineAfter, IsWhitespace, IsNewline, IsSoftHyphen, IsRightToLeft;
    }

    public struct HitTestMetrics
    {
        public int TextPosition, Length, BidiLevel;
        public float Left, Top, Width, Height;
        public bool IsText, IsTrimmed;
    }

#if !NETFRAMEWORK
    /// <summary>A text format: font family, weight, style, stretch, size and locale of a layout.</summary>
    public class TextFormat : IDisposable
    {
        private TextFormat() { }

        public static TextFormat Create(Factory factory, string fontFamilyName, object fontCollection, FontWeight fontWeight,
            FontStyle fontStyle, FontStretch fontStretch, float fontSize, string localeName)
        {
            throw new PlatformNotSupportedException("DirectWrite is a part of Windows.");
        }

        public void SetFlowDirection(FlowDirection flowDirection) { }
        public void SetReadingDirection(ReadingDirection readingDirection) { }
        public void Dispose() { }
    }

    /// <summary>A text layout: text formatted and broken into lines in a box.</summary>
    public partial class TextLayout : IDisposable
    {
        protected TextLayout() { }

        public static TextLayout Create(Factory factory, string text, TextFormat textFormat, float maxWidth, float maxHeight)
        {
            throw new PlatformNotSupportedException("DirectWrite is a part of Windows.");
        }

        public static TextLayout Create(Factory factory, string text, TextFormat textFormat, float layoutWidth, float layoutHeight,
            float pixelsPerDip, bool useGdiNatural)
        {
            throw new PlatformNotSupportedException("DirectWrite is a part of Windows.");
        }

        private static Exception NotOnThisPlatform() => new PlatformNotSupportedException("DirectWrite is a part of Windows.");

        public ParagraphAlignment GetParagraphAlignment() => throw NotOnThisPlatform();
        public void GetMetrics(out TextMetrics metrics) => throw NotOnThisPlatform();
        public LineMetrics[] GetLineMetrics() => throw NotOnThisPlatform();
        public ClusterMetrics[] GetClusterMetrics() => throw NotOnThisPlatform();
        public HitTestMetrics HitTestPoint(float pointX, float pointY, out Bool isTrailingHit, out Bool isInside) => throw NotOnThisPlatform();
        public HitTestMetrics HitTestTextPosition(int textPosition, bool isTrailingHit, out float pointX, out float pointY) => throw NotOnThisPlatform();
        public HitTestMetrics[] HitTestTextRange(int textPosition, int textLength, float originX, float originY) => throw NotOnThisPlatform();
        public void SetMaxHeight(float maxHeight) => throw NotOnThisPlatform();
        public void SetParagraphAlignment(ParagraphAlignment alignment) => throw NotOnThisPlatform();
        public void SetTextAlignment(TextAlignment alignment) => throw NotOnThisPlatform();
        public void SetWordWrapping(WordWrapping wordWrapping) => throw NotOnThisPlatform();
        public void SetFontFamilyName(string fontFamilyName, TextRange textRange) => throw NotOnThisPlatform();
        public void SetFontSize(float fontSize, TextRange textRange) => throw NotOnThisPlatform();
        public void SetFontStyle(FontStyle fontStyle, TextRange textRange) => throw NotOnThisPlatform();
        public void SetFontWeight(FontWeight fontWeight, TextRange textRange) => throw NotOnThisPlatform();
        public void SetLocaleName(string localeName, TextRange textRange) => throw NotOnThisPlatform();
        public void SetReadingDirection(ReadingDirection readingDirection) => throw NotOnThisPlatform();
        public void Dispose() { }
    }

    /// <summary>A text layout of version 1 (the FlexViewer's error and loading messages).</summary>
    public class TextLayout1 : TextLayout
    {
        private TextLayout1() { }

        public static new TextLayout1 Create(Factory factory, string text, TextFormat textFormat, float maxWidth, float maxHeight)
        {
            throw new PlatformNotSupportedException("DirectWrite is a part of Windows.");
        }
    }
#endif
}
