using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows;
using System.ComponentModel;

namespace C1.WPF.Localization
{
    /// <summary>
    /// Provides a resource retriever with fallback support that is designed for resources
    /// in the assembly. It also supports dynamic load/unload of satellite assembly, which
    /// is lazily initialized at the first request. These two features are not supported in
    /// the standard .NET runtime.
    /// </summary>
    public static class C1Localizer
    {
        #region Fields

        internal const string ResourcesName = "Resources";

        /// <summary>
        /// The cache is keyed by dictionary name and then culture. The assembly is not part of the
        /// key, so the same dictionary name in two assemblies shares one entry.
        /// </summary>
        private static Dictionary<string, Dictionary<CultureInfo, ResourceSet>> _resourceSets;

        private static string _defaultAssembly;
        #endregion Fields 

        #region Constructors (1) 

        static C1Localizer()
        {
            // A static constructor guarantees the cache exists before any lock on it is taken.
            _resourceSets = new Dictionary<string, Dictionary<CultureInfo, ResourceSet>>();
        }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// Gets the culture with which the resource values are retrieved.
        /// </summary>
        public static CultureInfo DefaultCulture
        {
            get { return CultureInfo.CurrentUICulture; }
        }

        /// <summary>
        /// Gets or sets the name of the assembly in which to localize the resource.
        /// </summary>
        public static string DefaultAssembly
        {
            get
            {
                // Nothing is cached: without an explicit value, the entry assembly name is
                // recomputed on each read. If there is no entry assembly, the executing assembly
                // is used.
                return (_defaultAssembly == null)
                    ? GetAssemblyName(Assembly.GetEntryAssembly() ??
                                        Assembly.GetExecutingAssembly()) : _defaultAssembly;
            }
            set
            {
                _defaultAssembly = value;
            }
        }

        #endregion Properties 

        #region Methods

        // Public Methods

        /// <summary>
        /// Gets a resource value corresponding to a specified key.
        /// </summary>
        /// <param name="resourceAssembly">The name of the assembly.</param>
        /// <param name="resourceDictionary">The name of the dictionary.</param>
        /// <param name="resourceKey">The resource key.</param>
        /// <param name="defaultValue">The default value if <paramref name="resourceKey"/> is not found.</param>
        /// <param name="currentAssembly">Assembly of the resource retrieval request.</param>
        /// <returns>The value associated with the resource key.</returns>
        public static string GetString(string resourceAssembly, string resourceDictionary,
                                       string resourceKey, string defaultValue, Assembly currentAssembly = null)
        {
            return GetString(resourceAssembly, resourceDictionary, resourceKey, defaultValue, null, currentAssembly);
        }

        /// <summary>
        /// Gets a resource value corresponding to a specified key and <see cref="CultureInfo"/>.
        /// </summary>
        /// <param name="resourceAssembly">The name of the assembly.</param>
        /// <param name="resourceDictionary">The name of the dictionary.</param>
        /// <param name="resourceKey">The resource key.</param>
        /// <param name="defaultValue">The default value if <paramref name="resourceKey"/> is not found.</param>
        /// <param name="culture">The culture for which the resource is localized. If the resource is
        /// not localized for this culture, the next most suitable culture is looked up. 
        /// If this value is null, <see cref="DefaultCulture"/> is used.</param>
        /// <param name="currentAssembly">Assembly of the resource retrieval request.</param>
        /// <returns>The value associated with the resource key.</returns>
        public static string GetString(string resourceAssembly, string resourceDictionary,
                                       string resourceKey, string defaultValue, CultureInfo culture, Assembly currentAssembly = null)
        {
            if (string.IsNullOrEmpty(resourceAssembly))
                throw new ArgumentNullException("resourceAssembly is null or empty");
            if (string.IsNullOrEmpty(resourceDictionary))
                throw new ArgumentNullException("resourceDictionary is null or empty");
            if (string.IsNullOrEmpty(resourceKey))
            {
                // In the designer, a missing key yields the default text instead of breaking the
                // design surface.
                if (GetIsInDesignMode())
                {
                    return defaultValue;
                }
                else
                {
                    throw new ArgumentNullException("resourceKey is null or empty");
                }
            }
                
            // A null culture is resolved here, at call time, so later changes to CurrentUICulture
            // take effect.
            culture = culture ?? DefaultCulture;
            string result = null;

            // Retrieval of resource from the available main assembly
            CultureInfo resourceCulture = culture;
            // The walk runs from the specific culture to the invariant culture. For example,
            // "de-AT" checks "de-AT", then "de", then invariant.
            while (resourceCulture != null)
            {
                ResourceSet rs = GetDefaultResourceSet(resourceAssembly, resourceDictionary, resourceCulture);

                // A null set, also cached as null, just moves the lookup on to the parent culture.
                if (rs != null)
                {
                    result = rs.GetString(resourceKey);
                    if (result != null)
                    {
                        return result;
                    }
                }

                // No resources are found. Look up the parent culture.
                if (resourceCulture == CultureInfo.InvariantCulture)
                {
                    break;  // we already looked up invariant culture, so it's not found
                }

                // GetParent returns null when a culture is its own parent, which also ends the
                // loop.
                resourceCulture = GetParent(resourceCulture);
            }
            
            // If no resource is found in the main assembly, look into the currently linked assembly.
            resourceCulture = culture;
            ResourceManager rm = null;
            if (currentAssembly != null)
            {
                // The first manifest resource whose name ends with "<dictionary>.resources" is
                // used. Names are matched by suffix, so a longer dictionary name with the same
                // ending can match.
                string[] resources = currentAssembly.GetManifestResourceNames();
                string resourceSearchKey = resourceDictionary + ".resources";
                foreach (string name in resources)
                {
                    if (name.EndsWith(resourceSearchKey))
                    {
                        // Removing 10 characters strips ".resources" to get the base name that
                        // ResourceManager expects.
                        rm = new ResourceManager(name.Substring(0, name.Length - 10), currentAssembly);
                        break;
                    }
                }

                // Unlike the first walk, this loop stops before the invariant culture. Its result
                // can still be null, in which case the default value is returned.
                if (resourceCulture != null && rm != null)
                {
                    do
                    {
                        result = rm.GetString(resourceKey, resourceCulture);
                        resourceCulture = GetParent(resourceCulture);
                    }
                    while (result == null && resourceCulture != null && resourceCulture != CultureInfo.InvariantCulture);
                }
            }

            return result ?? defaultValue;
        }

        /// <summary>
        /// Gets a resource value corresponding to a specified key.
        /// </summary>
        /// <param name="resourceDictionary">The name of the dictionary.</param>
        /// <param name="resourceKey">The name of the resource key.</param>
        /// <param name="defaultValue">The default value if <paramref name="resourceKey"/> 
        /// is not found.</param>
        /// <param name="currentAssembly">Assembly of the resource retrieval request.</param>
        /// <returns>The value associated with the resource key.</returns>
        public static string GetString(string resourceDictionary, string resourceKey, string defaultValue, Assembly currentAssembly = null)
        {
            try
            {
                // GetCallingAssembly is read here so it names the caller of this public overload.
                currentAssembly = currentAssembly ?? Assembly.GetCallingAssembly();
                // All exceptions, including the argument checks, are turned into the default value
                // by this overload.
                return GetString(DefaultAssembly, resourceDictionary, resourceKey, defaultValue, currentAssembly);
            }
            catch
            {
                // In case of any error, the default value should be returned.
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets a resource value corresponding to a specified key and <see cref="CultureInfo"/>.
        /// </summary>
        /// <param name="resourceDictionary">The name of the dictionary.</param>
        /// <param name="resourceKey">The resource key.</param>
        /// <param name="defaultValue">The default value if <paramref name="resourceKey"/> 
        /// is not found.</param>
        /// <param name="culture">The culture for which the resource is localized. If the resource is
        /// not localized for this culture, the next most suitable culture is looked up. 
        /// If this value is null, <see cref="DefaultCulture"/> is used.</param>
        /// <param name="currentAssembly">Assembly of the resource retrieval request.</param>
        /// <returns>The value associated with the resource key.</returns>
        public static string GetString(string resourceDictionary, string resourceKey, string defaultValue, CultureInfo culture, Assembly currentAssembly = null)
        {
            try
            {
                // Unlike the overload without a culture, this one does not fill in the calling
                // assembly when currentAssembly is null.
                return GetString(DefaultAssembly, resourceDictionary, resourceKey, defaultValue, culture, currentAssembly);
            }
            catch
            {
                // In case of any error, the default value should be returned.
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets the name of an <see cref="Assembly"/>.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <returns>The name of the assembly.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="assembly"/> is null.</exception>
        /// <exception cref="NullReferenceException">The name cannot be determined.</exception>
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
            return assembly.FullName.Split(',')[0];
        }

        /// <summary>
        /// Walks up the element tree until there is no parent and returns the topparent. If targetType is specified
        /// it would return parent up to and including an element of targetType.
        /// </summary>
        internal static DependencyObject GetTopMostParent(DependencyObject dependencyTarget, Type targetType)
        {
            // Start with the boundElement and look until you get a null parent. Several complexities here: 
            // - You can't actually walk parent boundaries because we can hit the case of a DataGridRow that
            //   might be in a different tree
            // - We walk up both the logical and templated tree (but we only care about FEs if walking the 
            //   templated tree), which ensures that we don't fail simply because we use a template that
            //   isn't connected to anything (for example, an editing template). The downside of this is that
            //   we might have to look for the root twice.
            DependencyObject parentObject = dependencyTarget;
            DependencyObject currentParent = null;
            do
            {
                // The logical parent is tried first. The templated parent is used only when there
                // is no logical parent and the object is a FrameworkElement.
                currentParent = LogicalTreeHelper.GetParent(parentObject);
                if (currentParent == null && parentObject is FrameworkElement)
                {
                    currentParent = ((FrameworkElement)parentObject).TemplatedParent;
                }

                if (currentParent == null)
                {
                    break;
                }

                // The check is targetType IsAssignableFrom currentParent's type. A parent whose
                // type derives from targetType therefore also matches.
                if (targetType != null && targetType.IsAssignableFrom(currentParent.GetType()))
                {
                    return currentParent;
                }

                parentObject = currentParent;
                currentParent = null;
            }
            while (true);

            // When no match is found, the topmost ancestor reached is returned, which may be the
            // start object itself.
            return parentObject;
        }

        // Private Methods

        private static bool GetIsInDesignMode()
        {
            // A new, unparented DependencyObject reads the default value of the design-mode
            // property.
            return DesignerProperties.GetIsInDesignMode(new DependencyObject());
        }

        private static CultureInfo GetParent(CultureInfo ci)
        {
            if (ci == null) return null;

            CultureInfo parent = ci.Parent;
            // The invariant culture is its own parent, so null here marks the root.
            if (ci.Equals(parent)) return null;

            return parent;
        }

        private static ResourceSet GetDefaultResourceSet(string resourceAssembly, string resourceDictionary, CultureInfo cultureInfo)
        {
            ResourceSet rs = null;

            //define dictionary type
            Dictionary<CultureInfo, ResourceSet> localDics;
            // The outer lock only guards the lookup and creation of the per-dictionary map. The
            // assembly scan runs without holding it.
            lock (_resourceSets)
            {
                if (_resourceSets.TryGetValue(resourceDictionary, out localDics))
                {
                    lock (localDics)
                    {
                        if (localDics.TryGetValue(cultureInfo, out rs))
                        {
                            return rs;
                        }
                    }
                }
                else
                {
                    localDics = new Dictionary<CultureInfo, ResourceSet>();
                    _resourceSets.Add(resourceDictionary, localDics);
                }
            }

            // Find the resource assembly
            Assembly resourceCallingAssembly = null;
            try
            {
                foreach (Assembly currAssembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    // A substring match on the full name means "Foo" also matches "FooBar". The
                    // first loaded assembly that matches wins.
                    if (currAssembly.FullName.Contains(resourceAssembly))
                    {
                        resourceCallingAssembly = currAssembly;
                        break;
                    }
                }
                // When no matching assembly is loaded, nothing is cached, so the scan repeats on
                // the next call.
                if (resourceCallingAssembly == null) return null;
            }
            catch
            {
                return null;
            }

            lock (localDics)
            {
                // The lock on localDics holds for resource loading, so two threads loading the
                // same dictionary run one after the other.
                rs = GetResourceSet(resourceCallingAssembly, cultureInfo, resourceDictionary);

                if (rs == null)
                {
                    Assembly executingAssembly = Assembly.GetExecutingAssembly();
                    if (executingAssembly != null && !executingAssembly.Equals(resourceCallingAssembly))
                    {
                        rs = GetResourceSet(executingAssembly, cultureInfo, resourceDictionary);
                    }
                }
                // A second thread may have added this culture meanwhile; the first stored entry is
                // kept. Null results are cached too, which avoids repeated misses.
                if (!localDics.ContainsKey(cultureInfo))
                {
                    localDics.Add(cultureInfo, rs);
                }
            }
            return rs;
        }

        private static ResourceSet GetResourceSet(Assembly entryAssembly, CultureInfo cultureInfo, string resourceDictionary)
        {
            try
            {
                StringBuilder resourceNameEnd = new StringBuilder();
                if (resourceDictionary != null)
                {
                    resourceNameEnd.Append(resourceDictionary);
                }
                resourceNameEnd.Append('.');
                // The invariant culture has no culture segment. For example, invariant gives
                // "Strings.resources" and "fr" gives "Strings.fr.resources".
                if (cultureInfo != CultureInfo.InvariantCulture)
                {
                    resourceNameEnd.Append(cultureInfo.Name + '.');
                }
                resourceNameEnd.Append("resources");
                string searchingKey = resourceNameEnd.ToString();

                ResourceSet rs = null;
                foreach (string name in entryAssembly.GetManifestResourceNames())
                {
                    if (name.EndsWith(searchingKey))
                    {
                        rs = ExtractResourceSet(name, entryAssembly, cultureInfo);
                        break;
                    }
                }
                if (rs == null)
                {
                    Assembly satelliteAssemblyInfo = GetSatelliteAssembly(entryAssembly, cultureInfo);
                    if (satelliteAssemblyInfo != null)
                    {
                        foreach (string name in satelliteAssemblyInfo.GetManifestResourceNames())
                        {
                            if (name.EndsWith(searchingKey))
                            {
                                rs = ExtractResourceSet(name, satelliteAssemblyInfo, cultureInfo);
                                break;
                            }
                        }
                    }
                }

                if (rs == null && !string.IsNullOrEmpty(resourceDictionary))
                {
                    // The retry uses a null dictionary, which searches any ".resources" or
                    // ".fr.resources" name regardless of dictionary. The empty check stops it from
                    // recursing again.
                    rs = GetResourceSet(entryAssembly, cultureInfo, null);
                }

                return rs;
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
                // The two true flags create the set if needed and let ResourceManager fall back to
                // parent cultures.
                return new ResourceManager(name, assembly).GetResourceSet(culture, true, true);
            }
            catch
            {
                return null;
            }
        }

        private static Assembly GetSatelliteAssembly(Assembly assembly, CultureInfo culture)
        {
            try
            {
                try
                {
                    string location = assembly.Location;
                    // Only '\\' separators are handled. If there is none, LastIndexOf gives -1 and
                    // Substring throws, which the inner catch then handles.
                    location = location.Substring(0, location.LastIndexOf('\\'));
                    string path = location + @"\" + culture.Name;
                    // Requiring the culture folder avoids a costly failed satellite probe. The
                    // invariant culture, which has an empty name, never gets a satellite.
                    if (!string.IsNullOrEmpty(culture.Name) && Directory.Exists(path))
                    {
                        try
                        {
                            return assembly.GetSatelliteAssembly(culture);
                        }
                        catch // FileNotFoundException
                        {
                            return null;
                        }
                    }
                    return null;
                }
                catch // SecurityException, IO.PathTooLongException, NotSupportedException, ArgumentException 
                {
                    // When the path cannot be inspected, loading is tried directly. A
                    // FileNotFoundException is then caught by the outer handler.
                    return assembly.GetSatelliteAssembly(culture);
                }
            }
            catch (FileNotFoundException)
            {
                return null;
            }
        }
        #endregion Methods 
    }
}
