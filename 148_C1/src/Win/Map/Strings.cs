using System;
using C1.Win.Localization;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Resources;
using System.Globalization;

namespace C1.Win.Map
{
    /// <summary>
    /// Binds localized descriptions to Strings, so the key is resolved there and the given text is
    /// the fallback.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(Strings), key, description)
        {
        }
    }

    /// <summary>
    /// Binds category names to Strings for localization, with the given name as the fallback.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName)
            : base(typeof(Strings), categoryName)
        {
        }

        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(Strings), key, categoryName)
        {
        }
    }

    /// <summary>
    /// Strings
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// Stays null until a caller assigns it.
        /// </summary>
        static ResourceManager s_ResourceManager;

        /// <summary>
        /// Resources used within the class libraries.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get
            {
                return Strings.s_ResourceManager;
            }
            set
            {
                Strings.s_ResourceManager = value;
            }
        }

        /// <summary>
        /// UICulture used in C1 Class Library.
        /// </summary>
        // UI language to use within the class libraries.
        public static CultureInfo UICulture
        {
            get
            {
                // Always reads the current thread's UI culture; it cannot be set through this
                // class.
                return System.Globalization.CultureInfo.CurrentUICulture;
            }
        }

        #region C1Map

        /// <summary>
        /// Each getter looks up a string keyed by its own method through GetCurrentMethod, so
        /// renaming a getter changes its resource key.
        /// </summary>
        public static class C1Map
        {
            /// <summary>
            /// Looks up a localized string similar to This method is valid only after the map is rendered.
            /// </summary>
            public static string ValidAfterRender
            {
                get
                {
                    // The English text is the fallback used when no localized entry is found.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "This method is valid only after the map is rendered.");
                }
            }
        }

        #endregion

        #region CornerRadius

        /// <summary>
        /// Provides strings used by the CornerRadius structure.
        /// </summary>
        // Localizable strings locator methods
        public static class CornerRadius
        {
            /// <summary>
            /// Looks up a localized string similar to The corner radius should not be negative.
            /// </summary>
            public static string ValidCornerRadius
            {
                get
                {
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The corner radius should not be negative.");
                }
            }
        }

        #endregion

        #region MapViewport

        /// <summary>
        /// Provides strings used by the MapViewport structure.
        /// </summary>
        public static class MapViewport
        {
            /// <summary>
            /// Looks up a localized string similar to The maximum zoom cannot be smaller than minimum zoom.
            /// </summary>
            public static string MaxZoomSmallerThanMinZoom
            {
                get
                {
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The maximum zoom cannot be smaller than minimum zoom.");
                }
            }
            /// <summary>
            /// Looks up a localized string similar to The minimum zoom cannot be greater than maximum zoom.
            /// </summary>
            public static string MinZoomGreaterThanMaxZoom
            {
                get
                {
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The minimum zoom cannot be greater than maximum zoom.");
                }
            }

            public static string ValidZoomRange
            {
                get
                {
                    // Format string with two placeholders; callers must pass the minimum and
                    // maximum zoom to string.Format.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The valid zoom range is from {0} to {1}.");
                }
            }

            public static string ValidZoomSize
            {
                get
                {
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "ZoomSize should be positive.");
                }
            }
        }

        #endregion

        #region TileLayer

        /// <summary>
        /// Provides strings used by the TileLayer class.
        /// </summary>
        public static class TileLayer
        {
            public static string TimeoutShouldBePositive
            {
                get
                {
                    // Fallback text used when no localized resource is found.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The timeout value should be positive.");
                }
            }
        }

        #endregion

        #region MarkerImageShape

        /// <summary>
        /// Provides strings used by the MarkerImageShape class.
        /// </summary>
        // Localizable strings locator methods
        public static class MarkerImageShape
        {
            /// <summary>
            /// Looks up a localized string similar to The valid pin point is from (0,0) to (1,1).
            /// </summary>
            public static string ValidPinPointRange
            {
                get
                {
                    // Both coordinates are fractions of the image size, from 0 to 1.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The valid pin point is from (0,0) to (1,1).");
                }
            }
        }
        #endregion
    }
}
