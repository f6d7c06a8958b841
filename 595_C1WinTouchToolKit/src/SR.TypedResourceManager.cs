/*
 * Loads localized strings and images for type T from T's assembly, with one ResourceManager shared
 * by every call. The static constructor uses a manager keyed on T's full name if any manifest
 * resource name starts with that name. Otherwise it uses one keyed on T's namespace. String
 * lookups default to the current UI culture, and if the lookup throws they return the requested
 * name instead.
 */
using System;
using System.Text;
using System.Resources;
using System.Drawing;
using System.Globalization;
using System.Reflection;

namespace C1.Win.TouchToolKit
{
    class SR<T>
    {
        static readonly ResourceManager _manager;
        static SR()
        {
            string name = typeof(T).FullName;
            foreach (string s in typeof(T).Assembly.GetManifestResourceNames())
            {
                if (s.StartsWith(name))
                {
                    _manager = new ResourceManager(typeof(T));
                    return;
                }
            }

            _manager = new ResourceManager(typeof(T).Namespace, typeof(T).Assembly);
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
                culture = CultureInfo.CurrentUICulture;
            try
            {
                return _manager.GetString(name, culture);
            }
            catch
            {
                // An exception, such as a missing resource file, yields the key itself.
                return name;
            }
        }
        public static string GetString(CultureInfo culture, string name, params object[] args)
        {
            if (culture == null)
                culture = CultureInfo.CurrentUICulture;
            try
            {
                string res = _manager.GetString(name, culture);
                // Without arguments the raw string is returned, so braces in it are not parsed as
                // format items.
                if (args != null && args.Length > 0)
                    return string.Format(res, args);
                return res;
            }
            catch
            {
                return name;
            }
        }
        public static Image GetImage(string name)
        {
            return (Image)_manager.GetObject(name);
        }

    }
}
