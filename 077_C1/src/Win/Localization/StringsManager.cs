/*
 * Looks up localized strings for a library Strings type and applies them to Windows Forms controls
 * through reflection. A lookup goes through up to three sources, each walked from the requested
 * culture up through its parent cultures. The first source is the type's own ResourceManager, the
 * second is resource sets embedded in or satellite to the entry application, and the third is sets
 * shipped with the library assembly itself. SkipUserResources turns off the first two sources.
 * Resource sets are loaded once per strings type and culture name and kept in three lock-guarded
 * caches, which also record misses. The static constructor prepares reflection handles for loading
 * satellite assemblies and finds a fallback Strings class in this assembly. LocalizeControl merges
 * matching keys from all sources and writes each one onto a nested control property named by the
 * key's dotted path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Collections;
using SmartAssembly.Attributes;
using C1.Win.Localization;

namespace C1.Win.Localization
{
    #region StringsManager

    [DoNotObfuscateType]
    static internal class StringsManager
    {
        /// <summary>
        /// These are the names of the public static properties a Strings class must expose to serve
        /// as the fallback, together with the class name that is searched for.
        /// </summary>
        internal const string c_ResourceManagerPropertyName = "ResourceManager";
        internal const string c_UICulturePropertyName = "UICulture";
        public const string c_LocalizeFolderName = "C1LocalizedResources";
        internal const string c_StringsClassName = "Strings";


        #region Satellite assembly search fields

        /// <summary>
        /// This is true when Assembly exposes the three-argument InternalGetSatelliteAssembly. When
        /// it is false, the five-argument RuntimeAssembly overload was looked for instead, whether
        /// or not it was found.
        /// </summary>
        static bool s_UseOldInternalGetSatelliteAssembly;
        static MethodInfo s_InternalGetSatelliteAssemblyMI;
        /// <summary>
        /// StackCrawlMark and its by-ref form describe the last parameter of the five-argument
        /// overload. GetSimpleName supplies the assembly name that overload needs.
        /// </summary>
        static Type s_StackCrawlMarkType;
        static Type s_StackCrawlMarkTypeRef;
        static MethodInfo s_GetSimpleNameMI;

        #endregion

        #region Resource sets

        /// <summary>
        /// Each cache is keyed first by strings type and then by culture name, and a null entry
        /// records that no set exists for that pair. This cache holds sets taken from the entry
        /// application.
        /// </summary>
        static Dictionary<Type, Dictionary<string, ResourceSet>> s_ResourceSets;
        /// <summary>
        /// This cache holds sets found by the strings type's full name in the satellite of the
        /// type's own assembly.
        /// </summary>
        static Dictionary<Type, Dictionary<string, ResourceSet>> s_C1LocalizableResourceSets;
        /// <summary>
        /// This cache holds sets embedded in the type's own assembly under a name prefixed with the
        /// culture.
        /// </summary>
        static Dictionary<Type, Dictionary<string, ResourceSet>> s_C1BuiltinResourceSets;

        #endregion

        #region Properties

        /// <summary>
        /// When this is true, GetCustomString and LocalizeControl skip both the user
        /// ResourceManager and the entry-application sets, so only library resources are used.
        /// </summary>
        static bool s_SkipUserResources;
        #endregion

        #region Static constructor and fields
        /// <summary>
        /// These are fallbacks found by the static constructor. GetCurrentCulture and GetInfo use
        /// them when the type passed in lacks its own UICulture or ResourceManager property.
        /// </summary>
        static Type s_StringsType;
        static PropertyInfo s_CultureInfoPI;
        static PropertyInfo s_ResourceManagerPI;

        /// <summary>
        /// This runs once before first use. Not finding the internal methods is not an error,
        /// because GetSatelliteAssembly then uses the public Assembly.GetSatelliteAssembly.
        /// </summary>
        static StringsManager()
        {
            #region Searching Satellite Assemblies
            // It first tries the (CultureInfo, Version, bool) instance method on Assembly itself,
            // and looks for the RuntimeAssembly variant only if that method is missing.
            s_InternalGetSatelliteAssemblyMI = typeof(Assembly).GetMethod("InternalGetSatelliteAssembly",
                BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(CultureInfo), typeof(Version), typeof(bool) }, null);
            if (s_InternalGetSatelliteAssemblyMI == null)
            {
                BuildInternalSatelliteAssemblyMethodInfoExt();
                s_UseOldInternalGetSatelliteAssembly = false;
            }
            else
            {
                s_UseOldInternalGetSatelliteAssembly = true;
            }
            #endregion

            #region Resource Sets
            s_ResourceSets = new Dictionary<Type, Dictionary<string, ResourceSet>>();
            s_C1LocalizableResourceSets = new Dictionary<Type, Dictionary<string, ResourceSet>>();
            s_C1BuiltinResourceSets = new Dictionary<Type, Dictionary<string, ResourceSet>>();
            #endregion

            #region Strings Type

            // taking our product dll
            Assembly ownAssembly = Assembly.GetExecutingAssembly();
            s_StringsType = null;
            Type[] typesToSearch = null;
            try
            {
                // GetTypes throws ReflectionTypeLoadException when some types cannot load. That
                // exception's Types array still lists the loadable types, with null in place of
                // the others, which is why the loop below tests t != null.
                typesToSearch = ownAssembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                typesToSearch = ex.Types;
            }
            catch (Exception)
            {
                throw;
            }
            // The loop takes the first class named Strings whose public static ResourceManager and
            // UICulture properties are readable and have the types ResourceManager and
            // CultureInfo.
            foreach (Type t in typesToSearch)
            {
                //seach Strings class
                if (t != null && t.IsClass && t.Name == c_StringsClassName)
                {
                    s_ResourceManagerPI = t.GetProperty(c_ResourceManagerPropertyName, BindingFlags.Public | BindingFlags.Static);
                    if (s_ResourceManagerPI != null && s_ResourceManagerPI.PropertyType == typeof(ResourceManager) && s_ResourceManagerPI.CanRead)
                    {
                        s_CultureInfoPI = t.GetProperty(c_UICulturePropertyName, BindingFlags.Public | BindingFlags.Static);
                        if (s_CultureInfoPI != null && s_CultureInfoPI.PropertyType == typeof(CultureInfo) && s_CultureInfoPI.CanRead)
                        {
                            s_StringsType = t;
                            break;
                        }
                    }
                }
            }
            #endregion
        }
        #endregion

        #region Safe Assembly.InternalGetSatelliteAssembly call extension

        /// <summary>
        /// Looks up RuntimeAssembly's InternalGetSatelliteAssembly(string, CultureInfo, Version,
        /// bool, ref StackCrawlMark) and its GetSimpleName method. If RuntimeAssembly or
        /// StackCrawlMark cannot be found, the method info is left null.
        /// </summary>
        static void BuildInternalSatelliteAssemblyMethodInfoExt()
        {
            // The third argument makes the name match ignore case, and the second makes a missing
            // type return null instead of throwing.
            s_StackCrawlMarkType = typeof(Assembly).Assembly.GetType("System.Threading.StackCrawlMark", false, true);
            if (s_StackCrawlMarkType != null)
            {
                s_StackCrawlMarkTypeRef = s_StackCrawlMarkType.MakeByRefType();
            }
            else
            {
                s_StackCrawlMarkTypeRef = null;
            }
            Type runtimeAssemblyType = typeof(Assembly).Assembly.GetType("System.Reflection.RuntimeAssembly", false);
            if (runtimeAssemblyType != null && s_StackCrawlMarkType != null && s_StackCrawlMarkTypeRef != null)
            {
                s_GetSimpleNameMI = runtimeAssemblyType.GetMethod("GetSimpleName", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0], null);
                // This marks the fifth parameter as passed by reference, to match the ref
                // StackCrawlMark in the signature.
                ParameterModifier pars = new System.Reflection.ParameterModifier(5);
                pars[4] = true;
                s_InternalGetSatelliteAssemblyMI = runtimeAssemblyType.GetMethod("InternalGetSatelliteAssembly",
                    BindingFlags.Instance | BindingFlags.NonPublic, null,
                    new Type[] { typeof(String), typeof(CultureInfo), typeof(Version), typeof(bool), s_StackCrawlMarkTypeRef }, new ParameterModifier[] { pars });

            }
            else
            {
                s_InternalGetSatelliteAssemblyMI = null;
            }
        }
        #endregion

        #region Getting resource name/stream

        /// <summary>
        /// Returns null instead of throwing when the name is not an accepted culture, including a
        /// null name. Callers treat null as "no culture".
        /// </summary>
        static CultureInfo GetCulture(string cultureName)
        {
            try
            {
                return new CultureInfo(cultureName);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Prefers the type's own public static UICulture property and otherwise reads the fallback
        /// Strings class found at startup. If neither exists it returns null, which makes
        /// LocalizeControl do nothing and makes GetCustomString skip its culture walks.
        /// </summary>
        static CultureInfo GetCurrentCulture(Type stringsType)
        {
            PropertyInfo uiCulturePI = stringsType.GetProperty(c_UICulturePropertyName, BindingFlags.Public | BindingFlags.Static);
            if (uiCulturePI != null && uiCulturePI.PropertyType == typeof(CultureInfo) && uiCulturePI.CanRead)
            {
                return (CultureInfo)uiCulturePI.GetValue(null, null);
            }
            else if (s_CultureInfoPI != null)
            {
                return (CultureInfo)s_CultureInfoPI.GetValue(null, null);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Appends .resources and returns the first manifest name ending with it, minus that
        /// suffix. For example, asking for .Strings.de matches App.Strings.de.resources and returns
        /// App.Strings.de. It returns null when nothing matches.
        /// </summary>
        static string FindResourceName(Assembly assembly, string resName)
        {
            string[] names = assembly.GetManifestResourceNames();
            resName += ".resources";
            foreach (string n in names)
            {
                if (n.EndsWith(resName))
                {
                    return n.Substring(0, n.Length - ".resources".Length);
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same precedence as GetCurrentCulture, but for the ResourceManager property. The
        /// out value may be null.
        /// </summary>
        static void GetInfo(Type stringsType, out ResourceManager userResourceManager)
        {
            PropertyInfo rmPI = stringsType.GetProperty(c_ResourceManagerPropertyName, BindingFlags.Public | BindingFlags.Static);
            if (rmPI != null && rmPI.PropertyType == typeof(ResourceManager) && rmPI.CanRead)
            {
                userResourceManager = (ResourceManager)rmPI.GetValue(null, null);
            }
            else if (s_ResourceManagerPI != null)
            {
                userResourceManager = (ResourceManager)s_ResourceManagerPI.GetValue(null, null);
            }
            else
            {
                userResourceManager = null;
            }
        }
    

        /// <summary>
        /// There are three paths. If no internal method was found, it calls the public
        /// GetSatelliteAssembly. With the three-argument overload it passes the culture, no version
        /// and false. Otherwise it calls the five-argument overload. An exception from any of these
        /// calls gives null, and so does an unknown culture name.
        /// </summary>
        static Assembly GetSatelliteAssembly(Assembly assembly, String cultureName)
        {
            CultureInfo culture = GetCulture(cultureName);
            if (culture == null)
                return null;
            Assembly assemblyInstance;

            if (s_InternalGetSatelliteAssemblyMI == null)
            {
                try
                {
                    assemblyInstance = assembly.GetSatelliteAssembly(culture);
                }
                catch
                {
                    assemblyInstance = null;
                }
            }
            else
            {
                if (s_UseOldInternalGetSatelliteAssembly)
                {
                    try
                    {
                        assemblyInstance = (Assembly)s_InternalGetSatelliteAssemblyMI.Invoke(assembly, new Object[] { culture, null, false });
                    }
                    catch
                    {
                        assemblyInstance = null;
                    }
                }
                else
                {
                    // The five-argument overload takes the satellite's own name, so it is built
                    // from the main assembly's simple name; for example, Lib becomes
                    // Lib.resources.
                    string asmName = s_GetSimpleNameMI.Invoke(assembly, null) as string;
                    if (string.IsNullOrEmpty(asmName))
                        return null;
                    try
                    {
                        // The StackCrawlMark argument is the first value that Enum.GetValues
                        // returns for that enum.
                        Array enumValues = Enum.GetValues(s_StackCrawlMarkType);
                        System.Object enumValue = enumValues.GetValue(0);
                        object[] parameters = new object[] { asmName + ".resources", culture, null, false, enumValue };
                        assemblyInstance = (Assembly)s_InternalGetSatelliteAssemblyMI.Invoke(assembly, parameters);
                    }
                    catch
                    {
                        assemblyInstance = null;
                    }
                }
            }
            return assemblyInstance;
        }



        /// <summary>
        /// Searches only inside the given assembly and puts the culture before the name. For type
        /// Lib.Strings and culture de, the name becomes de.Lib.Strings and matches a manifest name
        /// ending in de.Lib.Strings.resources. With no culture, the bare type name is used.
        /// </summary>
        static Stream GetC1BuiltinResourceStream(string resourceName, Assembly assembly, string cultureName)
        {
            string res = resourceName;
            if (!string.IsNullOrEmpty(cultureName))
            {
                res = cultureName + "." + res;
            }
            string name = FindResourceName(assembly, res);
            if (name == null)
                return null;
            return assembly.GetManifestResourceStream(name + ".resources");
        }


        /// <summary>
        /// Here the culture goes after the name, with a leading dot, so Lib.Strings and de give
        /// .Lib.Strings.de. Unless searchInSatelliteOnly is set, the assembly's own manifest is
        /// checked first. The satellite for cultureName is tried only when that check produces no
        /// stream.
        /// </summary>
        static Stream GetResourceStream(string resourceName, Assembly assembly, string cultureName, bool searchInSatelliteOnly)
        {
            // searching fun!
            string res = "." + resourceName;
            if (!string.IsNullOrEmpty(cultureName))
            {
                res = res + "." + cultureName;
            }
            #region Not in satellite
            Stream res_stream = null;
            if (!searchInSatelliteOnly)
            {
                string name = FindResourceName(assembly, res);
                if (name != null)
                {
                    // checking we dont get the resource for a region of culture
                    // that uses another language, as neutral lang resource was not found
                    int rel = name.Length - res.Length - 1;
                    // Walks back to the previous dot to isolate the segment just before the
                    // matched part. For name App.zh.Strings.de and res .Strings.de, rel starts at
                    // 5 and stops at the dot at 3, so the segment is zh.
                    while (rel >= 0 && name[rel] != '.')
                    {
                        rel--;
                    }
                    string cultureFullName = name.Substring(rel + 1, name.Length - res.Length - 1 - rel);
                    // If that segment is zh, ko or ja in any letter case, the embedded match is
                    // dropped and res_stream stays null, so the satellite search below runs.
                    if (String.Compare(cultureFullName, "zh", true) != 0 && String.Compare(cultureFullName, "ko", true) != 0 && String.Compare(cultureFullName, "ja", true) != 0)
                        res_stream = assembly.GetManifestResourceStream(name + ".resources");
                }
            }
            #endregion
            if (res_stream == null)
            {
                #region In satellite
            	// The satellite is searched with the same name that has the culture as a suffix.
            	Assembly satellite = GetSatelliteAssembly(assembly, cultureName);
                if (satellite != null)
                {
                    string name = FindResourceName(satellite, res);
                    if (name != null)
                    {
                        res_stream = satellite.GetManifestResourceStream(name + ".resources");
                    }
                }
                #endregion
            }
            return res_stream;
        }

        #endregion

        #region Listing strings
        /// <summary>
        /// The caches are filled under the dictionary's own lock, so two threads cannot add the
        /// same culture twice. A miss is stored as null, so later calls return null without
        /// searching again.
        /// </summary>
        static ResourceSet GetC1BuiltinResourceSet(Type stringsType, string cultureName)
        {
            lock (s_C1BuiltinResourceSets)
            {
                Dictionary<string, ResourceSet> langs;
                ResourceSet set;
                if (s_C1BuiltinResourceSets.TryGetValue(stringsType, out langs))
                {
                    if (langs.TryGetValue(cultureName, out set))
                    {
                        return set;
                    }
                }
                else
                {
                    langs = new Dictionary<string, ResourceSet>();
                    s_C1BuiltinResourceSets.Add(stringsType, langs);
                }

                // Searches the type's own assembly, using the culture-prefixed naming of
                // GetC1BuiltinResourceStream.
                Stream stream = GetC1BuiltinResourceStream(stringsType.FullName, stringsType.Assembly, cultureName);

                if (stream == null)
                {
                    langs.Add(cultureName, null);
                    return null;
                }

                set = new ResourceSet(stream);

                langs.Add(cultureName, set);
                return set;
            }
        }

        /// <summary>
        /// Uses the same caching pattern, but looks only in the satellite of the type's own
        /// assembly, by the type's full name.
        /// </summary>
        static ResourceSet GetC1LocalizableResourceSet(Type stringsType, string cultureName)
        {
            lock (s_C1LocalizableResourceSets)
            {
                Dictionary<string, ResourceSet> langs;
                ResourceSet set;
                if (s_C1LocalizableResourceSets.TryGetValue(stringsType, out langs))
                {
                    if (langs.TryGetValue(cultureName, out set))
                    {
                        return set;
                    }
                }
                else
                {
                    langs = new Dictionary<string, ResourceSet>();
                    s_C1LocalizableResourceSets.Add(stringsType, langs);
                }

                Stream stream = GetResourceStream(stringsType.FullName, stringsType.Assembly, cultureName, true);

                if (stream == null)
                {
                    langs.Add(cultureName, null);
                    return null;
                }

                set = new ResourceSet(stream);

                langs.Add(cultureName, set);
                return set;
            }
        }


        /// <summary>
        /// Searches the entry application rather than the library. It first looks for a resource
        /// named after the library assembly's simple name, then for one named after the strings
        /// type's full name, and checks each embedded first and then in the satellite.
        /// </summary>
        static ResourceSet GetDefaultResourceSet(Type stringsType, string cultureName)
        {
            lock (s_ResourceSets)
            {
                Dictionary<string, ResourceSet> langs;
                ResourceSet set;
                if (s_ResourceSets.TryGetValue(stringsType, out langs))
                {
                    if (langs.TryGetValue(cultureName, out set))
                    {
                        return set;
                    }
                }
                else
                {
                    langs = new Dictionary<string, ResourceSet>();
                    s_ResourceSets.Add(stringsType, langs);
                }

                // When there is no entry assembly, it returns null without recording a miss for
                // this culture.
                Assembly mainAssembly = Assembly.GetEntryAssembly();

                if (mainAssembly == null)
                {
                    // testing sitations where we are not a process, but a library
                    return null;
                }

                // For library assembly Lib and culture de, this looks in the application for a
                // name ending in .Lib.de.resources.
                Stream stream = GetResourceStream(stringsType.Assembly.GetName().Name, mainAssembly, cultureName, false);
                if (stream == null)
                {
                    // Only when the assembly-named lookup finds nothing is the type's full name
                    // tried, and a miss is cached only if both lookups fail.
                    stream = GetResourceStream(stringsType.FullName, mainAssembly, cultureName, false);
                    if (stream == null)
                    {
                        langs.Add(cultureName, null);
                        return null;
                    }
                }
                set = new ResourceSet(stream);
                langs.Add(cultureName, set);
                return set;
            }
        }


        #endregion

        #region Resource Set Helpers


        /// <summary>
        /// Moves one step up the culture tree and returns null at the top. de-AT gives de, de gives
        /// the invariant name (an empty string), and the invariant culture is its own parent, so it
        /// gives null. zh goes straight to invariant, and a zh- culture whose Parent is the
        /// invariant culture is sent to zh first.
        /// </summary>
        static string GetParentCulture(string cultureName)
        {
            if (cultureName == "zh")
                return CultureInfo.InvariantCulture.Name;

            CultureInfo ci = GetCulture(cultureName);
            if (ci == null)
                return null;
            CultureInfo parent = ci.Parent;
            if (ci.Equals(parent))
                return null;
            if ((parent == CultureInfo.InvariantCulture) && ci.Name.StartsWith("zh-"))
                return "zh";
            return parent.Name;
        }


        #endregion


        #region Property value helper

        /// <summary>
        /// Resolves one segment of a control path. It searches public and non-public instance
        /// fields first, then properties, ignoring an m_ prefix on member names, so the segment
        /// okButton matches a field named m_okButton. It returns that member's value, or null when
        /// nothing matches.
        /// </summary>
        static object GetNestedObject(object c, string memberName)
        {
            Type oldType = c.GetType();

            FieldInfo[] fis = oldType.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (FieldInfo fi in fis)
            {
                string memberNameField = fi.Name;
                if (memberNameField.StartsWith("m_"))
                {
                    memberNameField = memberNameField.Substring(2);
                }
                if (memberNameField == memberName)
                {
                    return fi.GetValue(c);
                }
            }

            PropertyInfo[] pis = oldType.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (PropertyInfo pi in pis)
            {
                string memberNameProp = pi.Name;
                if (memberNameProp.StartsWith("m_"))
                {
                    memberNameProp = memberNameProp.Substring(2);
                }
                if (memberNameProp == memberName)
                {
                    return pi.GetValue(c, null);
                }
            }
            return null;
        }


        /// <summary>
        /// Sets only a public, writable instance property with exactly this name, and does nothing
        /// if there is none. Here value is always a string taken from a resource set.
        /// </summary>
        static void SetPropertyValue(object c, string memberName, object value)
        {
            Type oldType = c.GetType();

            //first try do search properties


            PropertyInfo[] pis = oldType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo pi in pis)
            {
                if (!pi.CanWrite)
                    continue;

                if (pi.Name != memberName)
                    continue;
                pi.SetValue(c, value, null);
                break;
            }
        }
        #endregion


        #region Properties

        /// <summary>
        /// Tells us to disable User resource sets.
        /// </summary>
        public static bool SkipUserResources
        {
            get
            {
                return s_SkipUserResources;
            }
            set
            {
                s_SkipUserResources = value;
            }
        }
        #endregion


        /// <summary>
        /// Gets string of resourceName of type T for current culture (considering user strings specified by class property);
        /// </summary>
        public static string GetCustomString(Type stringsType, string resourceName, string defaultValue)
        {
            // The culture comes from GetCurrentCulture, which may return null.
            return GetCustomString(stringsType, resourceName, defaultValue, GetCurrentCulture(stringsType));
        }
        /// <summary>
        /// Gets string of resourceName of type T for specified culture;
        /// </summary>
        public static string GetCustomString(Type stringsType, string resourceName, string defaultValue, CultureInfo culture)
        {
            // The search order is the user ResourceManager, then entry-application sets up the
            // culture chain including invariant, then library sets up the chain stopping before
            // invariant, and finally defaultValue. The first non-null string wins.
            string res = null;
            string cultureName;
            cultureName = culture == null ? null : culture.Name;
            ResourceManager userResourceManager;
            // The user ResourceManager is fetched even when user resources are skipped, but it is
            // used only inside the next block.
            GetInfo(stringsType, out userResourceManager);
            if (!SkipUserResources)
            {
                //user resource manager can return null when <Type>.ResourceManager prop does not exist
                if (userResourceManager != null)
                {
                    try
                    {
                        // ResourceManager does its own parent-culture fallback here, and a null
                        // culture means the current UI culture. Any exception is treated as "not
                        // found".
                        res = userResourceManager.GetString(resourceName, culture);
                    }
                    catch
                    {
                        res = null;
                    }
                    if (res != null)
                        return res;
                }
                // then with resources in library
                cultureName = culture == null ? null : culture.Name;
                // This loop includes the invariant culture's empty name and ends when
                // GetParentCulture returns null. With a null culture it does not run.
                while (cultureName != null)
                {
                    ResourceSet set = StringsManager.GetDefaultResourceSet(stringsType, cultureName);
                    if (set != null)
                    {
                        res = set.GetString(resourceName);
                        if (res != null)
                            return res;
                    }

                    cultureName = GetParentCulture(cultureName);
                }
            }
            #region built-in lib strings
            cultureName = culture == null ? null : culture.Name;
            // This loop stops at the empty invariant name, so library strings for the invariant
            // culture are never read here. For example, de-AT checks de-AT and then de.
            while (res == null && cultureName != null && cultureName != String.Empty)
            {
                // For each culture the satellite set takes precedence. The embedded set is
                // consulted only when no satellite set exists, not when the satellite set merely
                // lacks the key.
                ResourceSet set = GetC1LocalizableResourceSet(stringsType, cultureName);
                if (set == null)
                {
                    set = GetC1BuiltinResourceSet(stringsType, cultureName);
                }
                if (set != null)
                {
                    res = set.GetString(resourceName);
                }
                cultureName = GetParentCulture(cultureName);
            }
            #endregion
            if (res != null)
                return res;
            return defaultValue;
        }
        #region Specific

        /// <summary>
        /// Gets the string given resource type and name.
        /// </summary>
        public static string GetString(Type type, string resourceName, string defaultValue, CultureInfo culture)
        {
            // A null culture means the strings type's own UICulture is used, not that no culture
            // is used.
            if (culture == null)
            {
                return StringsManager.GetCustomString(type, resourceName, defaultValue);
            }
            return StringsManager.GetCustomString(type, resourceName, defaultValue, culture);
        }




        /// <summary>
        /// Gets string for c1 exception.
        /// </summary>
        public static string GetString(MethodBase mi, string defaultValue)
        {
            //get_MethodName
            StringBuilder resName = new StringBuilder(mi.Name.Substring(4));

            // The key is the getter name after its four-character prefix, preceded by the name of
            // each enclosing nested type, and the outermost type becomes the strings type. For
            // example, getter get_Caption in Strings.Errors gives key Errors.Caption, looked up on
            // Strings.
            Type stringsType = mi.DeclaringType;
            while (stringsType.DeclaringType != null)
            {
                resName.Insert(0, ".");
                resName.Insert(0, stringsType.Name);
                stringsType = stringsType.DeclaringType;
            }

            return GetCustomString(stringsType, resName.ToString(), defaultValue);
        }



        /// <summary>
        /// Localizes controls for specified type.
        /// </summary>
        public static void LocalizeControl(Type stringsType, Control control, Type type, CultureInfo culture)
        {
            // Keys for a form have the shape Forms.<type name>.<member path>, so type MyDialog
            // uses the prefix Forms.MyDialog.
            StringsManager.LocalizeControl(stringsType, control, "Forms." + type.Name, culture);
        }

        /// <summary>
        /// Localizes controls for specified type at current culture.
        /// </summary>
        public static void LocalizeControl(Type stringsType, Control control, Type type)
        {
            StringsManager.LocalizeControl(stringsType, control, "Forms." + type.Name);
        }
        /// <summary>
        /// Localizes control using resources set.
        /// </summary>
        public static void LocalizeControl(Type stringsType, Control control, string resourceStringsPrefix, CultureInfo culture)
        {
            // With no culture nothing is localized. The overload without a culture reaches this
            // point with null when no UICulture property is found.
            if (culture == null)
                return;
            ResourceManager userResourceManager;
            GetInfo(stringsType, out userResourceManager);
            // Maps each key to its text across all sources. An existing key is never overwritten,
            // so the first source that supplies a key wins; for example, a user string for the
            // parent culture beats a library string for the exact culture.
            Dictionary<string, string> localizedResources = new Dictionary<string, string>();


            // The trailing dot stops the prefix Forms.Dlg from matching keys that belong to
            // Forms.Dlg2.
            resourceStringsPrefix += ".";
            string cultureName;
            int prefixSize;
            if (!StringsManager.SkipUserResources)
            {
                #region user strings
                ResourceManager rmgr = userResourceManager;
                if (rmgr != null)
                {
                    cultureName = culture.Name;
                    // Walks from the requested culture upward but stops before the invariant
                    // culture. GetResourceSet is told not to try parents, because this loop walks
                    // them itself.
                    do
                    {
                        CultureInfo cultureInfo = StringsManager.GetCulture(cultureName);
                        if (cultureInfo != null)
                        {
                            ResourceSet set = rmgr.GetResourceSet(cultureInfo, true, false);

                            if (set != null)
                            {
                                foreach (DictionaryEntry entry in set)
                                {
                                    string resourceName = entry.Key as string;
                                    if (resourceName == null)
                                        continue;
                                    string content = entry.Value as string;
                                    if (content == null)
                                        continue;
                                    if (resourceName.StartsWith(resourceStringsPrefix))
                                    {
                                        if (!localizedResources.ContainsKey(resourceName))
                                            localizedResources.Add(resourceName, content);
                                    }
                                }
                            }
                        }
                        cultureName = GetParentCulture(cultureName);
                    }
                    while (!string.IsNullOrEmpty(cultureName));
                }
                #endregion


                #region library strings
                cultureName = culture.Name;
                // This loop includes the invariant culture's empty name, unlike the other two
                // loops in this method.
                while (cultureName != null)
                {
                    ResourceSet set = StringsManager.GetDefaultResourceSet(stringsType, cultureName);
                    if (set != null)
                    {
                        foreach (DictionaryEntry entry in set)
                        {
                            string resourceName = entry.Key as string;
                            if (resourceName == null)
                                continue;
                            string content = entry.Value as string;
                            if (content == null)
                                continue;
                            if (resourceName.StartsWith(resourceStringsPrefix))
                            {
                                if (!localizedResources.ContainsKey(resourceName))
                                    localizedResources.Add(resourceName, content);
                            }
                        }
                    }
                    cultureName = GetParentCulture(cultureName);
                }
            }
            #endregion

            #region built-in strings
            cultureName = culture.Name;
            // Makes the same satellite-then-embedded choice per culture as GetCustomString, and
            // stops before the invariant culture.
            while (!string.IsNullOrEmpty(cultureName))
            {
                ResourceSet set = StringsManager.GetC1LocalizableResourceSet(stringsType, cultureName);
                if (set == null)
                {
                    set = StringsManager.GetC1BuiltinResourceSet(stringsType, cultureName);
                }
                if (set != null)
                {
                    foreach (DictionaryEntry entry in set)
                    {
                        string resourceName = entry.Key as string;
                        if (resourceName == null)
                            continue;
                        string content = entry.Value as string;
                        if (content == null)
                            continue;
                        if (resourceName.StartsWith(resourceStringsPrefix))
                        {
                            if (!localizedResources.ContainsKey(resourceName))
                                localizedResources.Add(resourceName, content);
                        }
                    }
                }

                cultureName = GetParentCulture(cultureName);
            }
            #endregion
            prefixSize = resourceStringsPrefix.Length;

            // Applies each key in turn. For example, Forms.MyDialog.okButton.Text with prefix
            // Forms.MyDialog. gives the path okButton.Text, so okButton is found by
            // GetNestedObject and its Text property is set to the content.
            foreach (KeyValuePair<string, string> pair in localizedResources)
            {
                string propSubName = pair.Key.Substring(prefixSize);
                string content = pair.Value;
                string[] props = propSubName.Split('.');
                if (props.Length == 0)
                    continue;
                object currentControl = control;
                // Every segment except the last is resolved as an object. A missing segment ends
                // the walk and that key is ignored.
                for (int i = 0; i < props.Length - 1 && currentControl != null; i++)
                    currentControl = StringsManager.GetNestedObject(currentControl, props[i]);
                
                if (currentControl != null)
                    StringsManager.SetPropertyValue(currentControl, props[props.Length - 1], content);

            }

        }


        /// <summary>
        /// Localizes control using resources set.
        /// </summary>
        public static void LocalizeControl(Type stringsType, Control control, string resourceStringsPrefix)
        {
            // Uses the strings type's UICulture, or else the fallback Strings class's UICulture.
            // If that is null, the call does nothing.
            StringsManager.LocalizeControl(stringsType, control, resourceStringsPrefix, GetCurrentCulture(stringsType));
        }

        #endregion

    }
    #endregion
}
