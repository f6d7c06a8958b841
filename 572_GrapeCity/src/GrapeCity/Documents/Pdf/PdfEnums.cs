/*
 * Enumerations and string constants for PDF line drawing, viewer and page display, page numbering,
 * PDF/A conformance, color rendering and page transitions. Enum members have no explicit values,
 * so each number follows declaration order from zero. The first member is therefore the default of
 * its type, and inserting a member shifts the numbers of every member after it.
 */
namespace GrapeCity.Documents.Pdf
{
    internal enum LineCapStyle
    {
        Butt,
        Round,
        ProjectingSquare,
    }

    internal enum LineJoinStyle
    {
        Miter,
        Round,
        Bevel,
    }

    /// <summary>
    /// The four members carry PDF names for the non-full-screen page mode; they mirror four members
    /// of PageMode but have different numbers.
    /// </summary>
    internal enum NonFullScreenPageMode
    {
        UseNone,
        UseOutlines,
        UseThumbs,
        UseOC,
    }

    internal enum NumberingStyle
    {
        DecimalArabic,
        UppercaseRoman,
        LowercaseRoman,
        UppercaseLetters,
        LowercaseLetters,
        /// <summary>
        /// Unset and Unknown come after the five real styles and take the values 5 and 6.
        /// </summary>
        Unset,
        Unknown,
    }

    internal enum PageBoundary
    {
        CropBox,
        MediaBox,
        BleedBox,
        TrimBox,
        ArtBox,
    }

    internal enum PageLayout
    {
        SinglePage,
        OneColumn,
        TwoColumnLeft,
        TwoColumnRight,
        TwoPageLeft,
        TwoPageRight,
    }

    /// <summary>
    /// Automatic is 0 and so the default; the other six members carry PDF PageMode names.
    /// </summary>
    internal enum PageMode
    {
        Automatic,
        UseNone,
        UseOutlines,
        UseThumbs,
        FullScreen,
        UseOC,
        UseAttachments,
    }

    /// <summary>
    /// None (0) means no PDF/A level; each other member pairs a PDF/A part number with a
    /// conformance letter, for example PdfA2u is part 2, level u.
    /// </summary>
    internal enum PdfAConformanceLevel
    {
        None,
        PdfA1a,
        PdfA1b,
        PdfA2a,
        PdfA2b,
        PdfA2u,
        PdfA3a,
        PdfA3b,
        PdfA3u,
    }

    internal enum PrintScaling
    {
        None,
        AppDefault,
    }

    internal enum ReadingDirection
    {
        L2R,
        R2L,
    }

    internal enum RenderingIntent
    {
        AbsoluteColorimetric,
        RelativeColorimetric,
        Saturation,
        Perceptual,
    }

    /// <summary>
    /// Each constant's string equals its member name, case included, as with the lowercase muLaw.
    /// </summary>
    internal static class SoundEncodingFormat
    {
        public const string Raw = "Raw";
        public const string Signed = "Signed";
        public const string muLaw = "muLaw";
        public const string ALaw = "ALaw";
    }

    internal enum TransitionDimension
    {
        Horizontal,
        Vertical,
        Unknown,
    }

    internal enum TransitionDirection
    {
        LeftToRight,
        BottomToTop,
        RightToLeft,
        TopToBottom,
        TopLeftToBottomRight,
        None,
        /// <summary>
        /// None and Unknown come after the five real directions, so they take the values 5 and 6.
        /// </summary>
        Unknown,
    }

    internal enum TransitionMotionDirection
    {
        Inward,
        Outward,
        Unknown,
    }

    internal enum TransitionStyle
    {
        Split,
        Blinds,
        Box,
        Wipe,
        Dissolve,
        Glitter,
        R,
        Fly,
        Push,
        Cover,
        Uncover,
        Fade,
        /// <summary>
        /// Unknown is the last member, value 12, after the eleven named transition styles.
        /// </summary>
        Unknown,
    }

    internal enum VariableTextJustification
    {
        LeftJustified,
        Centered,
        RightJustified,
    }
}
