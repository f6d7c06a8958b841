// Written from its callers (BrateTraGroupPanel's localized attributes, GroupPanelContextMenuStrip): the group panel's
// runtime strings, looked up like the grid's RuntimeStrings and the panel's GroupPanelDesignStrings.
namespace C1.Win.BrateTra
{
    using System.Reflection;
    using C1.Win.Localization;

    /// <summary>The group panel's runtime strings.</summary>
    public static class GroupPanelRuntimeStrings
    {
        static System.Resources.ResourceManager s_ResourceManager;

        /// <summary>A ResourceManager that supplies translated strings.</summary>
        public static System.Resources.ResourceManager ResourceManager
        {
            get { return s_ResourceManager; }
            set { s_ResourceManager = value; }
        }

        public static System.Globalization.CultureInfo UICulture
        {
            get { return System.Globalization.CultureInfo.CurrentUICulture; }
        }

        /// <summary>The context menu's texts.</summary>
        public static class ContextMenu
        {
            public static string RemoveGroup
            {
                get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Remove Group"); }
            }

            public static string ExpandLevel
            {
                get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Expand Level"); }
            }

            public static string CollapseLevel
            {
                get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Collapse Level"); }
            }

            public static string FullExpand
            {
                get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Full Expand"); }
            }

            public static string FullCollapse
            {
                get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Full Collapse"); }
            }

            public static string ClearGrouping
            {
                get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Clear Grouping"); }
            }
        }
    }
}
