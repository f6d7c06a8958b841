/*
 * Resolves localized strings for the resource class R from the app's WinRT resource maps. The
 * first read of ResourceManager builds two ResourceMap subtrees, one named after R's assembly and
 * type and an optional one under the running application's namespace, and caches them in static
 * fields. Every lookup goes through the returned S value, which queries those cached maps.
 */
using System;
using System.Globalization;
using Windows.ApplicationModel.Resources.Core;
using System.Text.RegularExpressions;
using System.Reflection;

namespace C1.Util.Localization
{
    /// <summary>
    /// R is the concrete resource class itself, so each R gets its own copy of these static fields
    /// and maps.
    /// </summary>
    public class ResourcesBase<R> where R : ResourcesBase<R>, new()
    {
        protected static System.Globalization.CultureInfo resourceCulture;
        static ResourceMap _resMgrC1;
        static ResourceMap _resMgrApp;
        static CultureInfo lastUsedCulture;

        public struct S
        {
            public string GetString(string name) {
                return GetString(name, ResourceContext.GetForCurrentView());
            }

            public string GetString(string name, CultureInfo culture) {
                return GetString(name, ResourceContext.GetForCurrentView());
            }

            public string GetString(string name, ResourceContext context) {
                // The app map is passed first, so an entry the application defines overrides the
                // one in the library's own subtree.
                return GetString(name, context, _resMgrApp, _resMgrC1);
            }

            private string GetString(string name, ResourceContext context, params ResourceMap[] resMaps) {
                if (resMaps != null) {
                    foreach (var resMap in resMaps) {
                        if (resMap != null) {
                            var candidate = resMap.GetValue(name, context);
                            if (candidate != null) {
                                // If reading the value as a string throws, the error is swallowed
                                // and the next map is tried.
                                try {
                                    return candidate.ValueAsString;
                                }
                                catch { }
                            }
                        }
                    }
                }
                // When neither map has the entry, the key itself is returned, so callers never get
                // null here.
                return name;
            }
        }

        public static S ResourceManager {
            get {
                // Create the semi-default resource manager (by type convention.)
                if (_resMgrC1 == null) {
                    System.Type type = typeof(R);

                    // Get the assembly containing the types.
                    TypeInfo t = type.GetTypeInfo();
                    Assembly assembly = t.Assembly;
                    // FullName looks like "Name, Version=..., Culture=..."; only the part before
                    // the first comma is kept.
                    string assemblyName = assembly.FullName.Split(',')[0];
                    // Windows Store dll resources are named without revision numbers
                    assemblyName = Regex.Replace(assemblyName, @"\.\d", "");

                    // For example, MisaVia_ShowReminders becomes MisaVia.ShowReminders,
                    // giving the subtree "assembly/MisaVia.ShowReminders".
                    string resourceName = typeof(R).Name.Replace("_", ".");

                    // Use the short assembly name as the manager name.
                    _resMgrC1 = Windows.ApplicationModel.Resources.Core.ResourceManager.Current.MainResourceMap.GetSubtree(
                        string.Format("{0}/{1}", assemblyName, resourceName));
                    // Init runs only while _resMgrC1 is null, so if no Application exists then,
                    // _resMgrApp stays null and lookups use the library map only.
                    if (Windows.UI.Xaml.Application.Current != null) {
                        string rootNamespace = Windows.UI.Xaml.Application.Current.GetType().Namespace;
                        string appManifestName = string.Format("{0}.Resources.{1}", rootNamespace, assemblyName);
                        _resMgrApp = Windows.ApplicationModel.Resources.Core.ResourceManager.Current.MainResourceMap.GetSubtree(appManifestName);
                    }
                }
                // S holds no state; each instance reads the shared static maps.
                return new S();
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
    }
}
