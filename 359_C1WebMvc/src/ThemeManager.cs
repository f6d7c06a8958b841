// Written from its callers (Configuration.Theme and Configure set it, the Styles component reads it when a page names
// no theme): the theme of the whole application.
namespace C1.Web.Mvc
{
    internal static class ThemeManager
    {
        /// <summary>
        /// Gets or sets the application's theme; null or "default" uses the default styles.
        /// </summary>
        public static string Global { get; set; }
    }
}
