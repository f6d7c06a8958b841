// Written from its callers (in no part): the input panel's strongly typed strings, which the pager reads
// (C1DataPager: PagerSuffix, the "of N" after the current page) and the XAML type info names
// (C1.Silverlight.InputPanel.Resources.C1_Silverlight_InputPanel). As the schedule's string classes
// (566_C1/src/Silverlight/Schedule/Resources) do, it reads the string from the package's resources
// (C1.UWP.InputPanel/C1.Silverlight.InputPanel, or the application's) through C1.UWP's ResourcesBase, which
// gives the name back where no resource holds it.
using C1.Util.Localization;

namespace C1.Silverlight.InputPanel.Resources
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings.
    /// </summary>
    public class C1_Silverlight_InputPanel : ResourcesBase<C1_Silverlight_InputPanel>
    {
        /// <summary>
        ///   The text after the pager's current page, formatted with the page count ({0}).
        /// </summary>
        public static string PagerSuffix
        {
            get { return ResourceManager.GetString("PagerSuffix", resourceCulture); }
        }
    }
}
