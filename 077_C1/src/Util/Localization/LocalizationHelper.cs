/*
 * Thin wrappers over the legacy localizer and the CommandResources strings manager; the two
 * fallback methods try the manager first and send unchanged defaults on to the legacy localizer.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using C1.Util.Localization.Legacy;
using C1.Win.Localization;

namespace C1.Util.Localization
{
    internal static class LocalizationHelper
    {
        internal static string LocalizeLegacy(string key)
        {
            return LegacyLocalizer.Strings(key);
        }

        /// <summary>
        /// If the lookup returns the default unchanged, the default text itself, not the key, is
        /// what gets passed to the legacy localizer.
        /// </summary>
        internal static string LocalizeWithFallback(string key, string defaultValue)
        {
            string value = StringsManager.GetCustomString(typeof(C1.Win.CalviNix.CommandResources), key, defaultValue);
            if (value == defaultValue)
            {
                value = LegacyLocalizer.Strings(defaultValue);
            }
            return value;
        }

        internal static string LocalizeDesign(string key, string defaultValue)
        {
            // Works like LocalizeWithFallback, but the key is prefixed, so "Caption" is looked up
            // as "Design.Caption".
            string value = StringsManager.GetCustomString(typeof(C1.Win.CalviNix.CommandResources), @"Design." + key, defaultValue);
            if (value == defaultValue)
            {
                value = LegacyLocalizer.Strings(defaultValue);
            }
            return value;
        }

        internal static void LocalizeControl(Control descriptions, IContainer container)
        {
            LegacyLocalizer.LocalizeHeaders(descriptions, container);
        }
    }
}
