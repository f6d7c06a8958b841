// Written from its callers: the texts of the preview's thumbnail view and text search panel, which stand in no
// part. Callers: PaneViewsThumbnail.cs (a thumbnail's page caption), 418's ThumbnailViewAppearanceForm (resets
// PageNoFmt to Strings.Thumbnails.PageFmt), PaneViewsTextSearch.cs (the panel's captions, whose English texts are
// those 112's ribbon preview gives the same panel). Looked up through 266's StringsManager as PreviewStrings.cs does;
// the groups are partial so the designers' Design groups (418/106 src/Design) can join them.
using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.FenleVel
{
    public static partial class Strings
    {
        public static partial class Thumbnails
        {
            /// <summary>The caption of a page's thumbnail; {0} is the page number.</summary>
            public static string PageFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page {0}"); } }
        }

        public static partial class TextSearchPanel
        {
            public static string FindWhat { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Find what:"); } }
            public static string MatchCase { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Match case"); } }
            public static string MatchWord { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Match whole word"); } }
            public static string SearchUp { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Search up"); } }
            public static string SearchButton { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Search"); } }
            public static string HideButton { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hide"); } }
            public static string TextCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text"); } }
            public static string PageCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page"); } }
        }
    }
}
