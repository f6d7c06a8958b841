// Written from its caller (106's Design/SampleC1PrintDocument.cs, the sample document the designers preview): the
// sample document's texts in the preview's string table (C1.Win.FenleVel.Strings, PreviewStrings.cs), looked up through
// 266's StringsManager under "SampleDocument.<name>"; the English texts are those of 418's design table
// (DesignStrings.SampleDocument), the later design assembly's copy of the group.
using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.FenleVel
{
    public static partial class Strings
    {
        public static class SampleDocument
        {
            public static string Sample { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sample"); } }
            public static string PageHeader { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sample document page header"); } }
            public static string PageFooter { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sample document page footer"); } }
            // [PageNo] and [PageCount] stay untranslated: the engine replaces them with the page numbers
            public static string PageOfPages { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page [PageNo] of [PageCount]"); } }
            public static string TextOnPageFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sample text on page {0}"); } }
            public static string PageOutlineFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page {0}"); } }
            public static string TopNodeFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Node {0}"); } }
            public static string NestedNodeFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Nested node {0}"); } }
        }
    }
}
