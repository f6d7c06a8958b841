using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Annotations
{
    /// <summary>
    /// Specifies how the annotation will be highlighted.
    /// </summary>
    /// <remarks>
    /// <para class="subHeading"><b>Additional information</b></para>
    /// <para>For more details, see Annotations chapter in the PDF Reference.</para>
    /// </remarks>
    internal enum HighlightingMode {
        /// <summary>
        /// No highlighting.
        /// </summary>
        None,
        /// <summary>
        /// Invert the contents of the annotation rectangle.
        /// </summary>
        Invert,
        /// <summary>
        /// Invert the annotation border.
        /// </summary>
        Outline,
        /// <summary>
        /// Push shows the down appearance while the annotation is pressed.
        /// </summary>
        Push
    }

    /// <summary>
    /// Cloudy draws the border as a series of arcs.
    /// </summary>
    internal enum BorderEffectType {
        None,
        Cloudy
    }

    /// <summary>
    /// Sets where the caption sits relative to the icon on a button.
    /// </summary>
    internal enum CaptionImageRelation {
        CaptionOnly,
        ImageOnly,
        CaptionBelowIcon,
        CaptionAboveIcon,
        CaptionAtRight,
        CaptionAtLeft,
        CaptionOverlaid
    }

    internal enum CheckStyle {
        Check,
        Circle,
        Cross,
        Diamond,
        Square,
        Star
    }

    /// <summary>
    /// Bigger scales only when the icon is larger than the box, Smaller only when it is smaller.
    /// </summary>
    internal enum ImageScaleMode {
        Always,
        Bigger,
        Smaller,
        Never
    }

    internal enum LineAnnotationTextPosition {
        None,
        Inline,
        Top
    }

    /// <summary>
    /// Plain strings rather than an enum, because the icon names are written as they stand.
    /// </summary>
    internal static class SoundAnnotationIcon {
        public const string Speaker = "Speaker";
        public const string Mic = "Mic";
        public const string Ear = "Ear";
    }

    /// <summary>
    /// Named icons shown for a text annotation.
    /// </summary>
    internal enum TextAnnotationIcon {
        Note,
        Comment,
        Key,
        Help,
        NewParagraph,
        Paragraph,
        Insert
    }

    /// <summary>
    /// The four markup kinds that text can carry.
    /// </summary>
    internal enum TextMarkupType {
        Highlight,
        Underline,
        Squiggly,
        StrikeOut
    }
}
