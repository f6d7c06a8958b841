/*
 * Looks up localized strings and images from the assembly that defines T, picking the resource
 * source once in the static constructor. The string lookups fall back to the current UI culture
 * when no culture is passed, and return the key itself if the lookup or formatting throws.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Globalization;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    internal class SR<T> // Generic Type T
    {
        static readonly ResourceManager _resources;

        /// <summary>
        /// Uses a type-based manager when any manifest resource name starts with T's full name;
        /// otherwise it builds one from T's namespace and assembly.
        /// </summary>
        static SR()
        {
            // If assembly manifest contains a ResourceManager we are using that
            foreach (string str in typeof(T).Assembly.GetManifestResourceNames())
            {
                if (str.StartsWith(typeof(T).FullName))
                {
                    _resources = new ResourceManager(typeof(T));
                    return;
                }
            }
            // Otherwise we are using the ResX generated one
            _resources = new ResourceManager(typeof(T).Namespace, typeof(T).Assembly);
        }

        public static string GetString(string name)
        {
            return GetString((CultureInfo)null, name);
        }
        public static string GetString(string name, params object[] args)
        {
            return GetString((CultureInfo)null, name, args);
        }
        public static string GetString(CultureInfo culture, string name)
        {
            if (culture == null)
            {
                culture = CultureInfo.CurrentUICulture;
            }
            try
            {
                // A lookup that throws yields the key name instead; a missing key that does not
                // throw yields the manager's result, which can be null.
                return _resources.GetString(name, culture);
            }
            catch
            {
                return name;
            }
        }
        public static string GetString(CultureInfo culture, string name, params object[] args)
        {
            if (culture == null)
            {
                culture = CultureInfo.CurrentUICulture;
            }
            try
            {
                string format = _resources.GetString(name, culture);
                // With null or empty args the raw resource text is returned unformatted, so its
                // braces are left as they are.
                if ((args != null) && (args.Length > 0))
                {
                    return string.Format(format, args);
                }
                return format;
            }
            catch
            {
                // Also reached when string.Format throws on a bad format string or too few args.
                return name;
            }
        }
        public static Image GetImage(string name)
        {
            // Unlike the string lookups, nothing is caught here, so lookup errors reach the
            // caller.
            return (Image)_resources.GetObject(name);
        }
    }
}
