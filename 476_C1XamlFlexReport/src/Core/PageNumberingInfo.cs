// Written from its callers (TextField's and ParagraphText's second-pass renderers): the page numbering tags a value
// keeps when its expression reads the page number or count, so that the pass that numbers the pages can format it
// again. It stands in no part; only the member the callers set.
#if WINFORMS
// Windows Forms: the class is the document library's C1.Win.BeldaTor.PageNumberingInfo (443), which its RTF and DOCX
// export reads; the report's files (namespace C1.Win.FlexReport, using C1.Win.BeldaTor) find it there.
#else
using C1.Xaml.Document;

namespace C1.Xaml.FlexReport
{
    /// <summary>The page numbering tags of a rendered value (the tags the first pass found in its expression).</summary>
    internal class PageNumberingInfo : SpecialInfo
    {
        /// <summary>The tags, as the script context's PrepareForSecondPass returned them.</summary>
        public string FormatString;
    }
}
#endif
