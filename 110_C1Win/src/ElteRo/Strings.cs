/*
 * Provides localized UI strings as static properties. Each property looks up its text through
 * StringsManager, using the property's own getter method as the key and an English text as the
 * default. The resource manager is a settable static slot, and UICulture reports CurrentCulture.
 */
using System.Resources;
using System.Globalization;

using C1.FenleVel.Localization;

namespace C1.Win.ElteRo
{
	public static class Strings
	{
        private static System.Resources.ResourceManager s_ResourceManager;
        public static System.Resources.ResourceManager ResourceManager { get { return s_ResourceManager; } set { s_ResourceManager = value; } }
        public static System.Globalization.CultureInfo UICulture { get { return System.Globalization.CultureInfo.CurrentCulture; } }

        public static class ReportDesignerDesigner
        {
            public static string About
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About ElteRo...");
                }
            }
        }

        public static class Errors
        {
            public static string ZoomIntervalErrorFmt
            {
                get
                {
                    // The text has two placeholders, {0} and {1}, which string.Format fills with
                    // the two ends of the allowed zoom range.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Zoom factor should be between {0} and {1}");
                }
            }
        }
	}
} //namespace C1.Win.ElteRo
