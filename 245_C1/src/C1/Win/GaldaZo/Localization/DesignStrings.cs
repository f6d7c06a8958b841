/*
 * Supplies localized design-time text for the GaldaZo controls. The two attribute classes tie
 * description and category lookups to the DesignStrings type. Each DesignStrings property asks
 * StringsManager for a string keyed by its own getter and passes the English text as the fallback.
 * UICulture is captured once, and ResourceManager holds whatever a caller last assigned.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;

using C1.Win.Localization;

namespace C1.Win.GaldaZo.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
        {
        }

        /// <summary>
        /// The description is formatted with its one argument before the base class sees it, so
        /// "Sets {0}." with arg "Color" becomes "Sets Color."; a null format makes string.Format
        /// throw ArgumentNullException.
        /// </summary>
        public C1DescriptionAttribute(string key, string formatDescription, string arg)
            : base(typeof(DesignStrings), key, string.Format(formatDescription, arg))
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName)
            : base(typeof(DesignStrings), categoryName)
        {
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        /// <summary>
        /// Has no default and stays null until the setter is called.
        /// </summary>
        private static ResourceManager _rm;
        private static CultureInfo _ci;

        public static ResourceManager ResourceManager
        {
            get { return _rm; }
            set { _rm = value; }
        }

        public static CultureInfo UICulture
        {
            get
            {
                // The culture is read from the current thread on first access and then cached, so
                // later changes to CurrentUICulture are not picked up.
                if (_ci == null)
                    _ci = CultureInfo.CurrentUICulture;
                return _ci;
            }
        }

        public static string StrAboutVerbCaption
        {
            // MethodBase.GetCurrentMethod returns this getter, get_StrAboutVerbCaption, which is
            // what identifies the string; the result keeps its {0} placeholder for the caller to
            // fill.
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}", null); }
        }

        public static string StrThemeableProperty
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Property '{0}' cannot be changed when a theme is applied.", null); }
        }

        public static string StrEditItems
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Items...", null); }
        }

        public static string StrVisualStyle
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "VisualStyle", null); }
        }

        public static class FontPicker
        {
            public static string InvalidFontFamilyText
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid font", null); }
            }
        }
    }
}
