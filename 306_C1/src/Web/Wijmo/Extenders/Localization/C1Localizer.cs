using System.Text;
using System.Resources;
using System.Globalization;


namespace C1.Web.Wijmo.Extenders.Localization
{
    /// <summary>
    /// Localization tool.
    /// </summary>
    internal class C1Localizer
    {
        #region ** fields
        /// <summary>
        /// Shared by every caller in the process. It is created on first use by the Loader
        /// property.
        /// </summary>
        private static C1ResourceLoader _loader;
        #endregion

        #region ** methods
        #region ** static methods
        /// <summary>
        /// Get string by key.
        /// </summary>
        /// <param name="key">ID of string in resource.</param>
        /// <returns></returns>
        internal static string GetString(string key)
        {
            // No default and no culture are given, so a missing key returns the key itself.
            return GetString(key, null, null);
            
        }

        /// <summary>
        /// Get string by key.
        /// </summary>
        /// <param name="key">ID of string in resource.</param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        internal static string GetString(string key, string defaultValue)
        {
            return GetString(key, defaultValue, null);
        }

        /// <summary>
        /// Get string by key.
        /// </summary>
        /// <param name="key">ID of string in resource.</param>
        /// <param name="c">CultureInfo</param>
        /// <returns></returns>
        internal static string GetString(string key, CultureInfo c)
        {
            return GetString(key, null, c);
        }

        /// <summary>
        /// Get string by key.
        /// </summary>
        /// <param name="key">ID of string in resource.</param>
        /// <param name="defaultValue"></param>
        /// <param name="c">CultureInfo</param>
        /// <returns></returns>
        internal static string GetString(string key, string defaultValue, CultureInfo c)
        {
            // With a null culture the loader's own culture choice is used. Otherwise the lookup
            // uses the given culture.
            string s = c == null ? Loader.GetString(key) : Loader.GetString(key, c);
            if (s != null)
                return s;
            // The order is resource, then the caller's default, then the key. The result is never
            // null unless the key is null.
            if (defaultValue != null)
                return defaultValue;
            return key;
        }
        #endregion

        #region ** properties
        private static C1ResourceLoader Loader
        {
            get
            {
                // Lazy creation is not locked. Concurrent first calls may each build a loader, and
                // the last assignment wins.
                if (_loader == null)
                    _loader = new C1ResourceLoader();

                return _loader;
            }

        }
        #endregion

        #endregion
    }

}
