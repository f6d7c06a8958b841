/*
 * Gives core .NET types and UWP XAML types extension methods whose names and signatures match WPF
 * members, each forwarding to the nearest available API. Common<R> resolves localized strings. Its
 * ResourceManager property locates two subtrees of the app's main resource map the first time it
 * is read and stores them in static fields. It then hands out a field-less S, whose GetString
 * searches those subtrees. If no subtree has the key, GetString returns the requested name
 * unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using Windows.Foundation;
using Windows.Globalization;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Interop;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Controls;

// shims to make code port from WPF with minimal changes

namespace System
{
    static class TypeExtensions
    {

        /// <summary>
        /// Returns true only when type appears strictly above t in its base-class chain. Equal
        /// types give false, and interfaces never match because only BaseType is followed. Example:
        /// string's base is object, so IsSubclassOf(typeof(string), typeof(object)) is true.
        /// </summary>
        internal static bool IsSubclassOf(this Type t, Type type)
        {
            if (t != type)
            {
                // The walk stops once BaseType yields null above the root of the chain.
                while (t != null)
                {
                    t = t.GetTypeInfo().BaseType;
                    if (t == type)
                    {
                        return true;
                    }
                }

                return false;
            }
            return false;
        }

        internal static PropertyInfo GetProperty(this Type t, string propName)
        {
            return t.GetRuntimeProperty(propName);
        }

        /// <summary>
        /// Only an exact PropertyType match is accepted, so a property typed as a subclass or
        /// interface of propType yields null.
        /// </summary>
        internal static PropertyInfo GetProperty(this Type t, string propName, Type propType)
        {
            var result = t.GetRuntimeProperty(propName);
            return result != null && result.PropertyType == propType ? result : null;
        }

        /// <summary>
        /// Builds the result recursively: the type's own declared properties first, then those of
        /// each base class in turn, up the chain. The value is returned as an array.
        /// </summary>
        internal static IEnumerable<PropertyInfo> GetAllProperties(this TypeInfo type)
        {
            //http://msdn.microsoft.com/en-us/library/ht7b5f13.aspx
            //For interface types, this method returns only properties declared on the interface type itself, and not properties declared on other interfaces that the interface type inherits from.
            List<PropertyInfo> properties = new List<PropertyInfo>(type.DeclaredProperties);
            var baseT = type.BaseType;

            //baseT is null for TypeInfo representing Object type. Need this check to prevent infinite recursion.
            if (baseT != null)
                properties.AddRange(GetAllProperties(baseT.GetTypeInfo()));

            return properties.ToArray();
        }
    }

    static class DateTimeExtensions
    {
        internal static string ToShortDateString(this DateTime var)
        {
            // "d" is the short date pattern of the current culture.
            return var.ToString("d");
        }

        internal static string ToShortTimeString(this DateTime var)
        {
            return var.ToString("t");
        }
    }

    static class BooleanExtensions
    {
        /// <summary>
        /// The culture argument is ignored, so the result is always the default "True" or "False"
        /// text.
        /// </summary>
        public static string ToString(this Boolean var, System.Globalization.CultureInfo culture)
        {
            return var.ToString();
        }

        /// <summary>
        /// Orders false before true and any value after null. Null gives 1, equal values give 0,
        /// false against true gives -1 and true against false gives 1. A non-Boolean object throws
        /// ArgumentException.
        /// </summary>
        public static int CompareTo(this Boolean var, object obj)
        {
            if (obj != null)
            {
                if (!(obj is Boolean))
                {
                    throw new ArgumentException("Arg_MustBeBoolean");
                }
                if (var == (bool)obj)
                {
                    return 0;
                }
                if (!var)
                {
                    return -1;
                }
            }
            return 1;
        }
    }

    static class StringExtensions
    {
        public static string ToUpper(this string This, System.Globalization.CultureInfo culture)
        {
            // A null culture falls back to invariant casing rather than the current culture.
            var res = (culture == null) ? (This.ToUpperInvariant()) : (culture.TextInfo.ToUpper(This));
            return res;
        }

        public static string ToLower(this string This, System.Globalization.CultureInfo culture)
        {
            var res = (culture == null) ? (This.ToLowerInvariant()) : (culture.TextInfo.ToLower(This));
            return res;
        }

        /// <summary>
        /// The options decide what counts as equal. For example, CompareOptions.IgnoreCase makes
        /// "abc" equal "ABC".
        /// </summary>
        public static bool InvariantEquals(this string This, string to, System.Globalization.CompareOptions options)
        {
            return System.Globalization.CultureInfo.InvariantCulture.CompareInfo.Compare(This, to, options) == 0;
        }

    }
}

namespace Windows.UI.Core
{
    static class DispatcherExtensions
    {
        /// <summary>
        /// HasThreadAccess is true only when the call is made on the dispatcher's own thread.
        /// </summary>
        public static bool CheckAccess(this CoreDispatcher dsp)
        {
            return dsp.HasThreadAccess;
        }
    }
}

namespace Windows.UI.Xaml
{
    static class ResourceDictionaryExtensions
    {
// same as ContainsKey but named like it is in WPF
        public static bool Contains(this ResourceDictionary resourceDictionary, object key)
        {
            return (resourceDictionary as IDictionary<object, object>).ContainsKey(key);
        }
    }
}

namespace Windows.UI.Xaml.Media
{
    static class TransformExtensions
    {
        /// <summary>
        /// Transforms the specified point object by using the matrix that represents this transform.
        /// </summary>
        /// <param name="transform">The transform.</param>
        /// <param name="point">Point to transform.</param>
        /// <returns>A Point object that is the result of applying the transformation to the original point.</returns>
        public static Point Transform(this GeneralTransform transform, Point point)
        {
            return transform.TransformPoint(point);
        }
    }

}

namespace Windows.UI.Xaml.Controls
{
    static class ControlExtensions
    {
        public static bool Focus(this Control This)
        {
            // Focus is requested with FocusState.Programmatic, and the result of that call is
            // returned.
            return This.Focus(FocusState.Programmatic);
        }
    }
}

namespace C1.Silverlight.Resources
{
    using Windows.ApplicationModel.Resources.Core;
    using Windows.UI.Popups;

    /// <summary>
    /// The constraint makes R the deriving class itself. Static fields exist per closed generic
    /// type, so each R caches its own pair of resource maps.
    /// </summary>
    public class Common<R> where R : Common<R>, new()
    {
        /// <summary>
        /// S holds no data; every lookup reads the static maps of the enclosing Common&lt;R&gt;.
        /// </summary>
        public struct S
        {
            public string GetString(string name)
            {
                return GetString(name, ResourceContext.GetForCurrentView());
            }

            /// <summary>
            /// The culture argument is ignored; the lookup always uses the current view's resource
            /// context.
            /// </summary>
            public string GetString(string name, System.Globalization.CultureInfo culture)
            {
                return GetString(name, ResourceContext.GetForCurrentView());
            }

            public string GetString(string name, ResourceContext context)
            {
                // The app-level subtree is searched before the component subtree, so an app
                // resource with the same name takes precedence.
                return GetString(name, context, _resMgrApp, _resMgrC1);
            }

            /// <summary>
            /// Maps are tried in order, and null maps are skipped. The first value whose string can
            /// be read wins. If resMaps is null or nothing matches, the name itself is returned, so
            /// a missing key shows up as its own name.
            /// </summary>
            private string GetString(string name, ResourceContext context, params ResourceMap[] resMaps)
            {
                if (resMaps != null)
                    foreach (var resMap in resMaps)
                    {
                        if (resMap != null)
                        {
                            var res = resMap.GetValue(name, context);
                            if (res != null)
                            {
                                // Any exception while reading the value is swallowed, and the
                                // search moves on to the next map.
                                try
                                {
                                    return res.ValueAsString; // called here because the value may be unobtainable
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                return name;
            }
        }

        static ResourceMap _resMgrC1;
        static ResourceMap _resMgrApp;

        public static S ResourceManager
        {
            get
            {
                // Both maps are assigned together, so testing one field decides whether setup has
                // run.
                if (_resMgrC1 == null)
                {
                    // Example: an assembly named "Lib.Grid.4" keeps the first comma-separated part
                    // of its full name. The regex then removes every dot followed by a digit,
                    // leaving "Lib.Grid".
                    string rootName = typeof(R).GetTypeInfo().Assembly.FullName.Split(',')[0];
                    rootName = System.Text.RegularExpressions.Regex.Replace(rootName, @"\.\d", "");

                    // Example: a type named "Grid_Strings" becomes "Grid.Strings", giving the
                    // subtree path "Lib.Grid/Grid.Strings".
                    string subsectionName = typeof(R).Name.Replace("_", ".");

                    var defaultMap = Windows.ApplicationModel.Resources.Core.ResourceManager.Current.MainResourceMap;
                    _resMgrC1 = defaultMap.GetSubtree(rootName + '/' + subsectionName);
                    _resMgrApp = defaultMap.GetSubtree(rootName);
                }
                // A fresh S on each read costs little, since the struct has no fields.
                return new S();
            }
        }
    }
}
