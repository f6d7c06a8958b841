// Written from its callers (TextField's and ParagraphText's second-pass renderers): the page numbering tags a value
// keeps when its expression reads the page number or count, so that the pass that numbers the pages can format it
// again. It stands in no part; only the member the callers set.
#if WINFORMS
using C1.Win.BeldaTor;
#else
using C1.Xaml.Document;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>The page numbering tags of a rendered value (the tags the first pass found in its expression).</summary>
    internal class PageNumberingInfo : SpecialInfo
    {
        /// <summary>The tags, as the script context's PrepareForSecondPass returned them.</summary>
        public string FormatString;
    }
}
