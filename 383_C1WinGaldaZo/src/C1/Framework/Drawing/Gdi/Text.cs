using System;
using System.Runtime.InteropServices;

namespace C1.Framework.Drawing.Gdi
{
    /// <summary>
    /// Specifies the output quality of a font.
    /// </summary>
    public enum FontQuality : byte
    {
        /// <summary>
        /// Values are the LOGFONT quality byte codes 0–6 in declaration order. Inserting a member
        /// shifts every later value.
        /// </summary>
        Default = 0,
        Draft,
        Proof,
        Nonantialiased,
        Antialiased,
        ClearType,
        ClearTypeNatural,
    }

    /// <summary>
    /// Pitch codes 0–2 that fill the low bits of the pitch-and-family byte. Combine them with
    /// FontFamily using OR.
    /// </summary>
    public enum FontPitch : byte
    {
        Default,
        Fixed,
        Variable,
    }

    /// <summary>
    /// Implicit values 0–10 follow declaration order and match the LOGFONT output-precision codes,
    /// so reordering changes what is sent.
    /// </summary>
    public enum FontOutPrecision : byte
    {
        Default,
        String,
        Character,
        Stroke,
        TrueType,
        Device,
        Raster,
        TrueTypeOnly,
        OutLine,
        ScreenOutLine,
        PostScriptOnly,
    }

    /// <summary>
    /// Mask 0x0f covers the precision values 0–2. The bits above it are independent flags.
    /// </summary>
    [Flags]
    public enum FontClipPrecision : byte
    {
        Default = 0,
        Character = 1,
        Stroke = 2,
        Mask = 0x0f,
        LeftHandAngles = 0x10,
        TrueTypeAlways = 0x20,
        /// <summary>
        /// DefaultDisable and DefaultOverride share 0x40, so either name gives the same value.
        /// </summary>
        DefaultDisable = 0x40,
        DefaultOverride = 0x40,
        Embedded = 0x80,
    }

    /// <summary>
    /// Family codes occupy the high nibble of the pitch-and-family byte. The characters give 0x10,
    /// 0x20, 0x30, 0x40 and 0x50, which leaves the low bits for FontPitch; for example, Swiss |
    /// Variable = 0x22.
    /// </summary>
    public enum FontFamily : byte
    {
        Default = 0,
        Roman = (int)'\x10',
        Swiss = (int)' ',
        Modern = (int)'0',
        Script = (int)'@',
        Decorative = (int)'P',
    }

    /// <summary>
    /// Weights on the 0–900 scale, where 0 lets the font mapper choose. Synonyms share a value, for
    /// example Normal and Regular are both 400.
    /// </summary>
    public static class FontWeight
    {
        public const int Default = 0;
        public const int Thin = 100;
        public const int ExtraLight = 200;
        public const int UltraLight = 200;
        public const int Light = 300;
        public const int Normal = 400;
        public const int Regular = 400;
        public const int Medium = 500;
        public const int SemiBold = 600;
        public const int DemiBold = 600;
        public const int Bold = 700;
        public const int ExtraBold = 800;
        public const int UltraBold = 800;
        public const int Heavy = 900;
        public const int Black = 900;
    }

    /// <summary>
    /// Fields follow the order and widths of the ANSI TEXTMETRIC structure, with one byte per
    /// character field. Reordering or resizing a field changes that layout.
    /// </summary>
    public struct FontMetric
    {
        public int Height;
        public int Ascent;
        public int Descent;
        public int InternalLeading;
        public int ExternalLeading;
        public int AveCharWidth;
        public int MaxCharWidth;
        public int Weight;
        public int Overhang;
        public int DigitizedAspectX;
        public int DigitizedAspectY;
        public byte FirstChar;
        public byte LastChar;
        public byte DefaultChar;
        public byte BreakChar;
        public byte Italic;
        public byte Underlined;
        public byte StruckOut;
        /// <summary>
        /// Holds the pitch in the low bits and the family in the high nibble, as FontPitch and
        /// FontFamily define.
        /// </summary>
        public byte PitchAndFamily;
        public byte CharSet;
    }

    /// <summary>
    /// Specifies how text is aligned in the drawing area.
    /// </summary>
    public enum StringAlignment
    {
        /// <summary>
        /// Specifies the text be aligned in the center of the layout rectangle.
        /// </summary>
        Center = 0,

        /// <summary>
        /// Specifies the text be aligned far from the origin position of the layout rectangle.
        /// In a left-to-right layout, the far position is right. In a right-to-left layout, the 
        /// far position is left.
        /// </summary>
        Far = 1,

        /// <summary>
        /// Specifies the text be aligned near from the origin position of the layout rectangle.
        /// In a left-to-right layout, the near position is left. In a right-to-left layout, the 
        /// near position is right.
        /// </summary>
        Near = 2,
    }

    /// <summary>
    /// Specifies attributes of a string.
    /// </summary>
    [Flags]
    public enum StringFormatFlags
    {
        /// <summary>
        /// Specifies no flags set.
        /// </summary>
        Nothing = 0x0000,

        /// <summary>
        /// Specifies that the string has to fit into the layout rectangle of the given height.
        /// </summary>
        LineLimit = 0x0100,

        /// <summary>
        /// Specifies the string must be drawn as multiple lines.
        /// </summary>
        MultiLine = 0x0200,

        /// <summary>
        /// Specifies the drawing operation does not wrap text.
        /// </summary>
        NoWrap = 0x0400,

        /// <summary>
        /// Specifies the drawing operation wraps text at words when it is necessary.
        /// </summary>
        WordWrap = 0x0800,

        /// <summary>
        /// Specifies the drawing operation display text from right to left.
        /// </summary>
        RightToLeft = 0x1000,

        /// <summary>
        /// Specifies the drawing operation draws the text vertically.
        /// </summary>
        Vertical = 0x2000,

        /// <summary>
        /// Specifies that the this operation does not clip text to the layout rectangle.
        /// </summary>
        NoClip = 0x4000,

        /// <summary>
        /// Specifies that tab characters are expanded.
        /// </summary>
        ExpandTabs = 0x8000,
    }

    /// <summary>
    /// Specifies how to trim characters from a string that does not completely fit into a 
    /// layout shape.
    /// </summary>
    public enum StringTrimming
    {
        /// <summary>
        /// Include as much of the last word as will fit with an ellipsis.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If a word is the only text on the line and cannot fit within the
        /// trimming rectangle, an ellipsis is drawn in its place.
        /// </para>
        /// <para>
        /// This causes the ellipsis to be placed after the final word that fits inside the layout 
        /// rectangle, rather than directly at the edge of the rectangle.
        /// </para>
        /// </remarks>
        EllipsisWord = 0x0004,           // If a word is too long to fit on a line, include as much of the line as possible and add an ellipsis.

        /// <summary>
        /// Include as many characters as will fit with an ellipsis.
        /// </summary>
        EllipsisCharacter = 0x0003,      // Display as much as possible with an ellipsis(...

        /// <summary>
        /// Include as many characters as possible from both the beginning and the end of the
        /// text with an ellipsis inserted in the middle.
        /// </summary>
        EllipsisPath = 0x0005,

        /// <summary>
        /// No trimming.
        /// </summary>
        None = 0x0000,

        /// <summary>
        /// Trim the text to the last character that fits.
        /// </summary>
        Character = 0x0001,              // Display as many characters as will fit
        /// <summary>
        /// Trim the text to the last word that fits.
        /// </summary>
        Word = 0x0002,                   // Display as many words as will fit
    }
}
