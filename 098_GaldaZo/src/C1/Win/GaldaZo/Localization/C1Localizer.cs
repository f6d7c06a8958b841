/*
 * Supplies localized design-time text. Two attribute subclasses tie description and category
 * attributes to DesignStrings, and DesignStrings exposes each message as a static property. Every
 * getter passes its own MethodBase and an English fallback text to StringsManager.GetString, so
 * each new message is a getter of the same shape.
 */
using System;
using C1.Win.Localization;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.ComponentModel;

namespace C1.Win.GaldaZo.Localization
{
    /// <summary>
    /// Fixes the resource source to DesignStrings, so an attribute on a member only has to carry a
    /// key and a default description.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
        {
        }
        /// <summary>
        /// The description is formatted once, when the attribute is built: formatDescription "About
        /// {0}" with arg0 "Grid" passes "About Grid" to the base. A format that uses {1} or higher
        /// throws FormatException.
        /// </summary>
        public C1DescriptionAttribute(string key, string formatDescription, string arg0)
            : base(typeof(DesignStrings), key, String.Format(formatDescription, arg0))
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(String categoryName)
            : base(typeof(DesignStrings), categoryName)
        {
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        /// <summary>
        /// Only the ResourceManager property reads or writes this field in this class.
        /// </summary>
        private static ResourceManager _rm;
        private static CultureInfo _ci;

        public static ResourceManager ResourceManager
        {
            get
            {
                return _rm;
            }
            set
            {
                _rm = value;
            }
        }

        /// <summary>
        /// Resolved on first read and then cached. Because _ci is never reassigned, later changes
        /// to CultureInfo.CurrentUICulture are not picked up.
        /// </summary>
        public static CultureInfo UICulture
        {
            get 
            {
                if (_ci == null)
                    _ci = CultureInfo.CurrentUICulture;
                return _ci;
            }
        }

        public static string StrAboutVerbCaption
        {
            get
            {
                // GetCurrentMethod yields this property's getter, which ties the lookup to this
                // property. The "{0}" placeholder is left for the caller to fill.
                return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}");
            }
        }

        public static string StrThemeableProperty
        {
            get
            {
                return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Property '{0}' cannot be changed when a theme is applied.");
            }
        }

        public static string StrEditItems
        {
            get
            {
                return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Items...");
            }
        }

        public static string StrVisualStyle
        {
            get
            {
                return StringsManager.GetString(MethodBase.GetCurrentMethod(), "VisualStyle");
            }
        }

        /// <summary>
        /// Nested, so the MethodBase of its getter has DesignStrings.FontPicker as its declaring
        /// type rather than DesignStrings.
        /// </summary>
        public static class FontPicker
        {
            public static string InvalidFontFamilyText
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid font");
                }
            }
        }
    }
}
