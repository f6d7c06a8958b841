/*
 * Runtime message texts about map rendering state, corner radius, zoom limits, timeout and pin
 * point range. Each getter passes its own MethodInfo and an English default to
 * StringsManager.GetString, and fetches the text again on every access.
 */
using System.Globalization;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Resources;

namespace C1.Win.Map.Localization
{
    public static class Strings
    {
        public static ResourceManager ResourceManager { get; set; } = null;
        public static CultureInfo UICulture
        {
            get
            {
                return (CultureInfo.CurrentUICulture);
            }
        }
        public static string ValidAfterRender => Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"This method is valid only after the map is rendered.");
        public static string ValidCornerRadius => Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"The corner radius should not be negative.");
        public static string MaxZoomSmallerThanMinZoom => Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"The maximum zoom cannot be smaller than minimum zoom.");
        public static string MinZoomGreaterThanMaxZoom => Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"The minimum zoom cannot be greater than maximum zoom.");
        /// <summary>
        /// Contains {0} and {1} placeholders, so callers must format it with the lower and upper
        /// zoom bounds.
        /// </summary>
        public static string ValidZoomRange => Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"The valid zoom range is from {0} to {1}.");
        public static string ValidZoomSize => Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"ZoomSize should be positive.");
        public static string TimeoutShouldBePositive => Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"The timeout value should be positive.");
        /// <summary>
        /// The texts are literal; pairs such as MaxZoomSmallerThanMinZoom and
        /// MinZoomGreaterThanMaxZoom state the same rule from either side.
        /// </summary>
        public static string ValidPinPointRange => Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"The valid pin point is from (0,0) to (1,1).");
    }
}
