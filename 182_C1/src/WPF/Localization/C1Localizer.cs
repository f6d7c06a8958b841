using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace C1.WPF.Localization
{
	/// <summary>
	/// Provides methods to get localized values of control resources.
	/// </summary>
	public static class C1Localizer
	{
		internal const string ResourcesName = "Resources";

        /// <summary>
        /// The reason for that is we need to have an access to resources for the control, NOT for the localization assembly 
        /// (or the control's tests assembly). 
        /// </summary>
        private static string _defaultAssembly = null;
        /// <summary>
        /// Gets or sets default assembly name, which should match to the name of the assembly which uses the localizer.
        /// </summary>
        public static string DefaultAssembly
        {
            get
            {
                // The entry assembly is resolved again on every get and not stored, so the default
                // follows whichever process hosts the control until a value is set.
                if (_defaultAssembly == null)
                {
                    //find the main assembly
                    Assembly assembly = Assembly.GetEntryAssembly();
                    if (assembly == null)
                    {
                        // Entry assembly is null when hosted from unmanaged code or a designer;
                        // the executing assembly is used instead.
                        assembly = Assembly.GetExecutingAssembly();
                    }

                    //extracts name of the main assembly
                    return GetAssemblyName(assembly);
                }
                return _defaultAssembly;
            }
            set
            {
                _defaultAssembly = value;
            }
        }

        /// <summary>
        /// Gets the default culture info, which is used if no localization resource for specific culture found.
        /// </summary>
        public static CultureInfo DefaultCulture
        {
            get
            {
                return System.Globalization.CultureInfo.CurrentUICulture;
            }
        }

        /// <summary>
        /// Gets localized string, culture is determined by thread culture.
        /// </summary>
        /// <param name="resourceAssembly">Assembly name from which localization resources are fetched, cannot be null.</param>
        /// <param name="resourceDictionary">ResourceDictionary to fetch localized string, cannot be null.</param>
        /// <param name="resourceKey">BindingTo key name for the localized string. If null, then assume the control is in Designer and return default value.</param>
        /// <param name="defaultValue">Value to return if no key found.</param>
        /// <returns>Localized string if exists, otherwise default value.</returns>
        public static string GetString(string resourceAssembly, string resourceDictionary, string resourceKey, string defaultValue)
        {
            if (string.IsNullOrEmpty(resourceAssembly))
                throw new ArgumentNullException("resourceAssembly is null or empty");

            if (string.IsNullOrEmpty(resourceDictionary))
                throw new ArgumentNullException("resourceDictionary is null or empty");

            if (string.IsNullOrEmpty(resourceKey))
            {
                if (GetIsInDesignMode())
                    return defaultValue;
                else
                    throw new ArgumentNullException("resourceKey is null or empty");
            }

            CultureInfo threadCulture = DefaultCulture;
            string ret = null;
            CultureInfo currentCulture = threadCulture;

            for (; currentCulture != null; currentCulture = GetParent(currentCulture))
            {
                // At the invariant culture, a non-Japanese thread culture stops here with the
                // default value, so neutral resources are searched only when the thread language
                // is Japanese.
                if (currentCulture == CultureInfo.InvariantCulture && threadCulture.TwoLetterISOLanguageName != "ja")
                    return defaultValue;
                else
                {
                    var rs = GetDefaultResourceSet(resourceAssembly, resourceDictionary, currentCulture);

                    if (rs != null)
                    {
                        ret = rs.GetString(resourceKey);

                        if (ret != null)
                            return ret;
                    }
                }

                // GetParent of the invariant culture returns it unchanged, so without this break
                // the loop would never end.
                if (currentCulture == CultureInfo.InvariantCulture)
                    break;
            }

            // Second pass, reached only for a Japanese thread culture: reads the executing
            // assembly's own embedded dictionary through a ResourceManager, which applies its own
            // culture fallback.
            currentCulture = threadCulture;

            ResourceManager resMgr = null;
            var execAssembly = Assembly.GetExecutingAssembly();
            string[] resNames = execAssembly.GetManifestResourceNames();
            string toFind = resourceDictionary + ".resources";
            foreach (string s in resNames)
            {
                if (s.EndsWith(toFind))
                {
                    // Subtracting 10 drops the ".resources" suffix (10 characters), since
                    // ResourceManager takes the base name without it; for example
                    // "X.Resources.Categories.resources" becomes "X.Resources.Categories".
                    resMgr = new ResourceManager(s.Substring(0, s.Length - 10), execAssembly);
                    break;
                }
            }
            if (currentCulture != null)
            {
                // This is a substring test on the culture name, so any name containing "ja" takes
                // this path, not only names whose language is Japanese.
                if (currentCulture.Name.Contains("ja") && resMgr != null)
                {
                    do
                    {
                        ret = resMgr.GetString(resourceKey, currentCulture);
                        currentCulture = GetParent(currentCulture);
                    }
                    while (ret == null && currentCulture != null && currentCulture != CultureInfo.InvariantCulture);
                }
            }

            if (ret == null)
                return defaultValue;
            else
                return ret;
        }

        /// <summary>
        /// Gets localized string, culture is determined by thread culture.
        /// </summary>
        /// <param name="resourceAssembly">Assembly name from which localization resources are fetched, cannot be null.</param>
        /// <param name="resourceDictionary">ResourceDictionary to fetch localized string, cannot be null.</param>
        /// <param name="resourceKey">BindingTo key name for the localized string. If null, then assume the control is in Designer and return default value.</param>
        /// <param name="defaultValue">Value to return if no key found.</param>
        /// <param name="culture">If null, use the default culture instead.</param>
        /// <returns>Localized string if exists, otherwise default value.</returns>
        [Obsolete("This method is obsolete. Use overload without culture parameter instead.")]
        public static string GetString(string resourceAssembly, string resourceDictionary, string resourceKey, string defaultValue, CultureInfo culture)
        {
            if (String.IsNullOrEmpty(resourceAssembly))
                throw new ArgumentNullException("resourceAssembly is null or empty");

            if (String.IsNullOrEmpty(resourceDictionary))
                throw new ArgumentNullException("resourceDictionary is null or empty");

            if (String.IsNullOrEmpty(resourceKey))
            {
                if (GetIsInDesignMode())
                    return defaultValue;
                else
                    throw new ArgumentNullException("resourceKey is null or empty");
            }

            // A null culture falls back to the current UI culture, so the checks below never see
            // null.
            culture = culture ?? DefaultCulture;
            string ret = null;
            CultureInfo currentCulture = culture;

            for (; currentCulture != null; currentCulture = GetParent(currentCulture))
            {
                // Same rule as the overload without culture: the invariant level is searched only
                // when the requested culture's language is Japanese.
                if (currentCulture == CultureInfo.InvariantCulture && culture.TwoLetterISOLanguageName != "ja")
                    return defaultValue;
                else
                {
                    var rs = GetDefaultResourceSet(resourceAssembly, resourceDictionary, currentCulture);

                    if (rs != null)
                    {
                        ret = rs.GetString(resourceKey);

                        if (ret != null)
                            return ret;
                    }
                }

                if (currentCulture == CultureInfo.InvariantCulture)
                    break;
            }

            currentCulture = culture;

            ResourceManager resMgr = null;
            var execAssembly = Assembly.GetExecutingAssembly();
            string[] resNames = execAssembly.GetManifestResourceNames();
            string toFind = resourceDictionary + ".resources";
            foreach (string s in resNames)
            {
                if (s.EndsWith(toFind))
                {
                    resMgr = new ResourceManager(s.Substring(0, s.Length - 10), execAssembly);
                    break;
                }
            }
            if (currentCulture != null )
            {
                if (currentCulture.Name.Contains("ja") && resMgr != null)
                {
                    do
                    {
                        ret = resMgr.GetString(resourceKey, currentCulture);
                        currentCulture = GetParent(currentCulture);
                    }
                    while (ret == null && currentCulture != null && currentCulture != CultureInfo.InvariantCulture);
                }
            }

            if (ret == null)
                return defaultValue;
            else
                return ret;
        }		

        /// <summary>
        /// Gets localized string for default assembly, which can be set explicitly through the DefaultAssembly property, default culture is taken from the current thread.
        /// </summary>
        /// <param name="resourceDictionary">ResourceDictionary name to fetch localized string from, cannot be null.</param>
        /// <param name="resourceKey">BindingTo key name for the localized string. If null, then assume the control is in Designer and return default value.</param>
        /// <param name="defaultValue">Value to return if no key found.</param>
        /// <returns>Localized string if exists, otherwise default value.</returns>
        public static string GetString(string resourceDictionary, string resourceKey, string defaultValue)
        {
            try
            {
                // Any exception, including one for a null or empty argument, is swallowed here, so
                // this overload always returns either a localized string or the default value.
                return GetString(DefaultAssembly, resourceDictionary, resourceKey, defaultValue);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets localized string for default assembly, which can be set explicitly through the DefaultAssembly property, default culture is taken from the current thread.
        /// </summary>
        /// <param name="resourceDictionary">ResourceDictionary name to fetch localized string from, cannot be null.</param>
        /// <param name="resourceKey">BindingTo key name for the localized string. If null, then assume the control is in Designer and return default value.</param>
        /// <param name="defaultValue">Value to return if no key found.</param>
        /// <param name="culture">If null, use default culture instead.</param>
        /// <returns>Localized string if exists, otherwise default value.</returns>
        [Obsolete("This method is obsolete. Use overload without culture parameter instead.")]
        public static string GetString(string resourceDictionary, string resourceKey, string defaultValue, CultureInfo culture)
        {
            try
            {
                return GetString(DefaultAssembly, resourceDictionary, resourceKey, defaultValue, culture);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Extracts an assembly's name.
        /// </summary>
        /// <param name="assembly">The assembly which name to extract.</param>
        /// <returns>Assembly's name.</returns>
        public static string GetAssemblyName(Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException("assembly");
            }

            if (assembly.FullName == null)
            {
                throw new NullReferenceException("assembly.FullName is null");
            }

            // FullName has the form "Name, Version=..., Culture=..., PublicKeyToken=..."; the part
            // before the first comma is the simple name.
            return assembly.FullName.Split(',')[0];
        }

        internal static DependencyObject GetTopMostParent(DependencyObject dependencyTarget, Type targetType)
        {
            DependencyObject p = dependencyTarget;
            DependencyObject parent = null;
            // Climbs the logical tree first and uses TemplatedParent only when there is no logical
            // parent, so elements inside a control template still reach their host.
            while ((parent = LogicalTreeHelper.GetParent(p)) != null || (p is FrameworkElement && (parent = ((FrameworkElement)p).TemplatedParent) != null))
            {
                // The test is targetType assignable from the parent's type, so it stops at an
                // ancestor whose type is targetType or derives from it. With a null targetType the
                // walk runs to the root.
                if (targetType != null && targetType.IsAssignableFrom(parent.GetType()))
                {
                    return parent;
                }

                p = parent;
                parent = null;
            }

            // When no match is found, the topmost element reached is returned, not null.
            return p;
        }

        /// <summary>
        /// Results are cached per dictionary name and culture, including null results, so a failed
        /// lookup is not repeated.
        /// </summary>
        private static ResourceSet GetDefaultResourceSet(string resourceAssembly, string resourceDictionary, CultureInfo cultureInfo)
        {
            ResourceSet ret = null;

            // Get the cache for the resourceDictionary
            Dictionary<CultureInfo, ResourceSet> cache;
            // The outer lock covers only the dictionary of caches. Each per-dictionary cache has
            // its own lock, so lookups for different dictionaries do not block each other while
            // resources load.
            lock (_resourceSets)
            {
                if (!_resourceSets.TryGetValue(resourceDictionary, out cache))
                {
                    cache = new Dictionary<CultureInfo, ResourceSet>();
                    _resourceSets.Add(resourceDictionary, cache);
                }
            }
            lock (cache)
            {
                if (cache.TryGetValue(cultureInfo, out ret))
                {
                    return ret;
                }
            }

            // get the exact name of the assembly containing the resources
            Assembly assembly = null;
            try
            {
                Assembly[] appAss = AppDomain.CurrentDomain.GetAssemblies();
                foreach (Assembly ass in appAss)
                {
                    // Contains is a substring match on the full name, so the first loaded assembly
                    // whose display name includes resourceAssembly is taken, and the order depends
                    // on load order.
                    if (ass.FullName.Contains(resourceAssembly))
                    {
                        assembly = ass;
                        break;
                    }
                }

                if (assembly == null)
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }

            // build the ResourceSet for the assembly containing resources
            lock (cache)
            {
                ret = GetResourceSet(assembly, cultureInfo, resourceDictionary);

                // When the named assembly has nothing for this culture, the executing assembly is
                // tried as a fallback. The equality check stops the recursion after one level.
                if (ret == null)
                {
                    // look for defaults into the executing assembly
                    var currentAssembly = Assembly.GetExecutingAssembly();
                    if (currentAssembly != null)
                    {
                        string currentAssemblyName = GetAssemblyName(currentAssembly);
                        if (!resourceAssembly.Equals(currentAssemblyName))
                        {
                            // check again with the executing assembly
                            ret = GetDefaultResourceSet(currentAssemblyName, resourceDictionary, cultureInfo);
                       }
                    }
                }

                // A recursive call for the same dictionary and culture may already have added an
                // entry, so Add is guarded against a duplicate key.
                if (!cache.ContainsKey(cultureInfo))
                {
                    cache.Add(cultureInfo, ret);
                }
            }

            return ret;
        }

        private static ResourceSet GetResourceSet(Assembly entryAssembly, CultureInfo cultureInfo, string resourceDictionary)
        {
            try
            {
                StringBuilder resName = new StringBuilder();
                if (resourceDictionary != null)
                {
                    resName.Append(resourceDictionary);
                }
                // Builds a suffix such as "EditAppointment.de-DE.resources", or
                // "EditAppointment.resources" for the invariant culture; with a null dictionary
                // the suffix is ".de-DE.resources".
                resName.Append(".");
                if (cultureInfo != CultureInfo.InvariantCulture)
                {
                    resName.Append(cultureInfo.Name + ".");
                }
                resName.Append("resources");

                string seekValue = resName.ToString();

                ResourceSet resSet = null;
                string[] resNames = entryAssembly.GetManifestResourceNames();
                foreach (string s in resNames)
                {
                    if (s.EndsWith(seekValue))
                    {
                        resSet = ExtractResourceSet(s, entryAssembly, cultureInfo);
                        break;
                    }
                }
                // Manifest resources in the main assembly are tried first, then the culture's
                // satellite assembly.
                if (resSet == null)
                {
                    Assembly satelliteAssembly = GetSatelliteAssembly(entryAssembly, cultureInfo);
                    if (satelliteAssembly != null)
                    {
                        resNames = satelliteAssembly.GetManifestResourceNames();
                        foreach (string s in resNames)
                        {
                            if (s.EndsWith(seekValue))
                            {
                                resSet = ExtractResourceSet(s, satelliteAssembly, cultureInfo);
                                break;
                            }
                        }
                    }
                }

                // fall back to resources not bound to a dictionary name
                if (resSet == null && !string.IsNullOrEmpty(resourceDictionary))
                {
                    resSet = GetResourceSet(entryAssembly, cultureInfo, null);
                }

                return resSet;
            }
            catch
            {
                return null;
            }
        }

        private static ResourceSet ExtractResourceSet(string name, Assembly assembly, CultureInfo culture)
        {
            try
            {
                if (name.EndsWith(".resources"))
                {
                    name = name.Substring(0, name.Length - 10);
                }

                ResourceManager rsMgr = new ResourceManager(name, assembly);
                // createIfNotExists is true and tryParents is true, so a culture without its own
                // set may return a parent's set.
                return rsMgr.GetResourceSet(culture, true, true);
            }
            catch
            {
                return null;
            }
        }

        private static bool IsFileReadPermissionGranted(string path)
        {
            try
            {
                // Demand throws when the read permission is not granted. Any failure is reported
                // as false.
                new System.Security.Permissions.FileIOPermission(System.Security.Permissions.FileIOPermissionAccess.Read, path).Demand();

                return true;
            }
            catch
            {
                return false;
            }
        }

        private static Assembly GetSatelliteAssembly(Assembly assembly, CultureInfo culture)
        {
            try
            {
                /////////////////// WORKAROUND FOR BUG IN ASSEMBLY.LoadFile /////////////////////////
                // decrease number of errors by checking the safety code file existance
                try
                {
                    string path = assembly.CodeBase;
                    // When "///" is absent, IndexOf returns -1 and n becomes 2, so the n > -1 test
                    // always passes and two characters are dropped from the path.
                    int n = path.IndexOf("///") + 3;
                    string str2 = path;
                    if (n > -1)
                    {
                        str2 = str2.Substring(n);
                    }
                    // Keeps only the directory of the code base, so path2 points to a culture
                    // subfolder such as ".../de-DE" next to the assembly.
                    str2 = str2.Substring(0, str2.LastIndexOf('/'));
                    if (IsFileReadPermissionGranted(str2))
                    {
                        String path2 = str2 + @"/" + culture.Name;
                        // The invariant culture has an empty name and would point at the assembly
                        // folder itself, so it is excluded.
                        bool pathExists = (!string.IsNullOrEmpty(culture.Name) && Directory.Exists(path2));
                        if (pathExists)
                        {
                            // let's try to detect the culture folder. This is faster than letting the runtime throw
                            // possibly dozens of exceptions at cold start
                            try
                            {
                                return assembly.GetSatelliteAssembly(culture);
                            }
                            catch // catch 'anything wrong'
                            {
                                return null;
                            }
                        }
                        // When the folder is readable but has no culture subfolder, null is
                        // returned without calling GetSatelliteAssembly.
                        return null;
                    }
                }
                catch
                {
                }
                ////////////////////// END OF THE WORKAROUND FOR BUG IN ASSEMBLY.LoadFile /////////////////////////

                // the resource assembly of the current language
                return assembly.GetSatelliteAssembly(culture);

            }
            catch (FileNotFoundException)
            {
                return null;
            }
        }


        private static bool GetIsInDesignMode()
        {
            // A fresh DependencyObject carries the default value of the design-mode property,
            // which reflects the designer host rather than any particular element.
            bool ret = DesignerProperties.GetIsInDesignMode(new DependencyObject());
            return ret;
        }

        private static CultureInfo GetParent(CultureInfo ci)
        {
            if (ci == null)
            {
                return null;
            }
            var parent = ci.Parent;
            // The invariant culture is its own parent, so this null return marks the end of the
            // parent chain.
            if (ci.Equals(parent))
            {
                return null;
            }
            return parent;
        }

        private static Dictionary<string, Dictionary<CultureInfo, ResourceSet>> _resourceSets = new Dictionary<string, Dictionary<CultureInfo, ResourceSet>>();
    }
}
