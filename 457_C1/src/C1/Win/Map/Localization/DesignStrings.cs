/*
 * Supplies the map's design-time texts: verb captions, the vector file dialog filter, and labels
 * such as "(Auto)" and "Error". Each property calls StringsManager.GetString with its own getter's
 * MethodInfo and an English default text, and fetches the text again on every access.
 */
using System.Globalization;
using System.Text;
using System.Reflection;
using System.Resources;
using System.ComponentModel;

namespace C1.Win.Map.Localization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        public static ResourceManager ResourceManager { get; set; } = null;
        /// <summary>
        /// Read anew on each access, so it follows changes to the thread's current UI culture.
        /// </summary>
        public static CultureInfo UICulture
        {
            get
            {
                return (CultureInfo.CurrentUICulture);
            }
        }
        public static string AboutMap => Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"About C1Map");
        public static string ResetToDefaultStyle => Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"Reset to Default Style");
        public static string LoadVectorFile => Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"Load Vectors...");
        /// <summary>
        /// The filter is a list of description|pattern pairs; the second entry joins its two
        /// patterns with a semicolon.
        /// </summary>
        public static string VectorFileFilter => Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"Shape files (*.shp)|*.shp|Kml files (*.kml, *.kmz)|*.kml;*.kmz");
        public static string AutoString => Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"(Auto)");
        public static string Error => Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"Error");
    }
}
