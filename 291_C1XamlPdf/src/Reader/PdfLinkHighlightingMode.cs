// Written from its caller, PdfLink (a link annotation's /H entry, PDF 1.7 table 173): how a viewer shows a link while
// it is pressed. No part holds it.
namespace C1.Xaml.Pdf.Reader
{
    internal enum PdfLinkHighlightingMode
    {
        /// <summary>/N: no highlighting (also for a missing or unknown /H).</summary>
        None,
        /// <summary>/I: the annotation's rectangle inverted (PDF's default).</summary>
        Invert,
        /// <summary>/O: the annotation's border inverted.</summary>
        Outline,
        /// <summary>/P: the annotation shown as if pushed below the page.</summary>
        Push,
    }
}
