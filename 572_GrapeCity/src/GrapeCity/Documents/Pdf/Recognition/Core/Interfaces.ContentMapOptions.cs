/*
 * Options for building a content map: a flag for invisible text, several float coefficients, and
 * switches for images, paths, duplicate token removal and overlay detection.
 */
using GrapeCity.Documents.Pdf.Graphics;

namespace GrapeCity.Documents.Pdf.Recognition.Core
{
    /// <summary>
    /// Every member here is get-only; IAcrobatLikeRecognitionOptions below adds two settable
    /// coefficients.
    /// </summary>
    internal interface IContentMapOptions
    {
        bool IncludeInvisibleText { get; }

        float CoefPrecision { get; }

        float CoefTokenization { get; }

        float CoefDuplicateTokens { get; }

        float CoefHorzOverlay { get; }

        float CoefVertOverlay { get; }

        bool BuildImages { get; }

        bool BuildPaths { get; }

        bool RemoveDuplicateTokens { get; }

        bool DetectOverlays { get; }
    }

    /// <summary>
    /// This enum has no Flags attribute, yet its values are 0 and 1.
    /// </summary>
    internal enum ImageFlags
    {
        None = 0,
        IntersectsWithText = 1,
    }
}

namespace GrapeCity.Documents.Pdf.Recognition
{
    internal interface IAcrobatLikeRecognitionOptions: Core.IContentMapOptions
    {
        float CoefVertLinearization { get; set; }

        float CoefSpacing { get; set; }
    }
}
