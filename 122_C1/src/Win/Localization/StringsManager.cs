/*
 * Resolves localized strings for a Strings type by trying sources in a fixed order and walking
 * each culture's parent chain. First it tries the Strings type's own ResourceManager, then
 * resources embedded in the entry assembly. After those come resources in satellite assemblies of
 * the Strings type's assembly, and last, resources embedded in that assembly itself. The caller's
 * default is returned when every source misses. Loaded ResourceSets are cached per type and
 * culture in three dictionaries, each under its own lock, and misses are cached as null too.
 * LocalizeControl collects every string under a key prefix in the same priority order and writes
 * each one by reflection into a property reached through the control's fields and properties.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.IO;
using System.Collections;

using SmartAssembly.Attributes;

namespace C1.Win.Localization
{
    [DoNotObfuscateType]
    internal static class StringsManager
    {
        /// <summary>
        /// Reflection names that a Strings class must expose as public static properties, matched
        /// by the constructor, GetInfo and GetCurrentCulture.
        /// </summary>
        internal const string c_ResourceManagerPropertyName = "ResourceManager";
        internal const string c_UICulturePropertyName = "UICulture";
        /// <summary>
        /// Public constant; no member here reads it.
        /// </summary>
        public const string c_LocalizeFolderName = "C1LocalizedResources";
        internal const string c_StringsClassName = "Strings";

        private static bool s_UseOldInternalGetSatelliteAssembly;
        private static MethodInfo s_InternalGetSatelliteAssemblyMI;
        private static Type s_StackCrawlMarkType;
        private static Type s_StackCrawlMarkTypeRef;
        private static MethodInfo s_GetSimpleNameMI;
        /// <summary>
        /// Cache for resources found in the entry assembly, keyed by Strings type and then by
        /// culture name; a null value records a miss so the search is not repeated.
        /// </summary>
        private static Dictionary<Type, Dictionary<string, ResourceSet>> s_ResourceSets;
        /// <summary>
        /// Cache for resources from satellite assemblies of the Strings type's own assembly.
        /// </summary>
        private static Dictionary<Type, Dictionary<string, ResourceSet>> s_C1LocalizableResourceSets;
        /// <summary>
        /// Cache for resources embedded in the Strings type's own assembly, looked up with a
        /// culture-first name.
        /// </summary>
        private static Dictionary<Type, Dictionary<string, ResourceSet>> s_C1BuiltinResourceSets;
        private static bool s_SkipUserResources;

        
        /// <summary>
        /// The first class named Strings found in this assembly that has both required properties;
        /// its properties are the fallbacks when a passed type lacks them.
        /// </summary>
        private static Type s_StringsType;
        
        private static PropertyInfo s_CultureInfoPI;
        private static PropertyInfo s_ResourceManagerPI;
        

        
        /// <summary>
        /// Runs once before first use: it prepares the reflection handles for loading satellites,
        /// creates the caches and then looks for a suitable Strings class.
        /// </summary>
        static StringsManager() 
        {
            BuildInternalSatelliteAssemblyMethodInfoExt();
            s_UseOldInternalGetSatelliteAssembly = false;


            s_ResourceSets = new Dictionary<Type, Dictionary<string, ResourceSet>>();
            s_C1LocalizableResourceSets = new Dictionary<Type, Dictionary<string, ResourceSet>>();
            s_C1BuiltinResourceSets = new Dictionary<Type, Dictionary<string, ResourceSet>>();
            
            Assembly executingAssembly = Assembly.GetExecutingAssembly();

            s_StringsType = null;
            Type[] types = null;
            try
            {
                types = executingAssembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // When some types fail to load, the exception still carries the types that did
                // load, and the search uses those.
                types = ex.Types;
            }
            catch (Exception)
            {
                throw;
            }
            foreach (Type t in types)
            {
                // A partial type load leaves null entries, which are skipped.
                if (t != null && t.IsClass && t.Name == c_StringsClassName)
                {

                    s_ResourceManagerPI = t.GetProperty(c_ResourceManagerPropertyName, BindingFlags.Static | BindingFlags.Public);
                    if (s_ResourceManagerPI != null && s_ResourceManagerPI.PropertyType == typeof(ResourceManager) && s_ResourceManagerPI.CanRead)
                    {
                        s_CultureInfoPI = t.GetProperty(c_UICulturePropertyName, BindingFlags.Static | BindingFlags.Public);
                        if (s_CultureInfoPI != null && s_CultureInfoPI.PropertyType == typeof(CultureInfo) && s_CultureInfoPI.CanRead)
                        {
                            s_StringsType = t;
                            // Stops at the first class that has both properties, so any later
                            // class with the same name is ignored.
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up non-public runtime members by reflection; if the StackCrawlMark type or
        /// RuntimeAssembly cannot be found, s_InternalGetSatelliteAssemblyMI stays null and
        /// GetSatelliteAssembly uses the public Assembly.GetSatelliteAssembly instead.
        /// </summary>
        private static void BuildInternalSatelliteAssemblyMethodInfoExt()
        {
            s_StackCrawlMarkType = typeof(Assembly).Assembly.GetType("System.Threading.StackCrawlMark", false, true);
            if (s_StackCrawlMarkType != null)
            {
                s_StackCrawlMarkTypeRef = s_StackCrawlMarkType.MakeByRefType();
            }
            else
            {
                s_StackCrawlMarkTypeRef = null;
            }
            Type runtimeAssembly = typeof(Assembly).Assembly.GetType("System.Reflection.RuntimeAssembly", false);
            if ((runtimeAssembly != null) && (s_StackCrawlMarkType != null) && (s_StackCrawlMarkTypeRef != null))
            {
                s_GetSimpleNameMI = runtimeAssembly.GetMethod("GetSimpleName", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { }, null);

                // Marks the fifth parameter, the StackCrawlMark, as passed by reference so that
                // the signature match finds the five-argument overload.
                ParameterModifier paramModifiers = new ParameterModifier(5);
                paramModifiers[4] = true;
                s_InternalGetSatelliteAssemblyMI = runtimeAssembly.GetMethod("InternalGetSatelliteAssembly", BindingFlags.Instance | BindingFlags.NonPublic,
                    null, new Type[] { typeof(String), typeof(CultureInfo), typeof(Version), typeof(bool), s_StackCrawlMarkTypeRef }, new ParameterModifier[] { paramModifiers });
            }
            else
            {
                s_InternalGetSatelliteAssemblyMI = null;
            }
        }
        
        /// <summary>
        /// Turns an invalid or null name into null instead of an exception, so callers can simply
        /// test for null.
        /// </summary>
        private static CultureInfo GetCulture(string cultureName)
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
        /// Prefers the UICulture property of the type passed in and falls back to the one found at
        /// startup; null means neither exists.
        /// </summary>
        private static CultureInfo GetCurrentCulture(Type stringsType)
        {
            
            PropertyInfo cio = stringsType.GetProperty(c_UICulturePropertyName, BindingFlags.Static | BindingFlags.Public);
            if (cio != null && cio.PropertyType == typeof(CultureInfo) && cio.CanRead)
            {
                return (CultureInfo)cio.GetValue(null, null);
            }
            if (s_CultureInfoPI != null)
            {
                return (CultureInfo)s_CultureInfoPI.GetValue(null, null);
            }
            return null;
        }

        /// <summary>
        /// Matches the end of each manifest name, so "Strings" finds "My.App.Strings.resources" and
        /// returns "My.App.Strings"; the first match in the assembly's order wins, and the result
        /// has ".resources" removed so callers can add it back.
        /// </summary>
        private static string FindResourceName(Assembly assembly, string resName)
        {
            string[] resourceNames = assembly.GetManifestResourceNames();
            resName = resName + ".resources";
            foreach (string i in resourceNames)
            {
                if (i.EndsWith(resName))
                {
                    return i.Substring(0, i.Length - 10); //".resources".Length
                }
            }
            return null;
        }
        
        /// <summary>
        /// Same fallback as GetCurrentCulture, but for the ResourceManager property; a null result
        /// means no user ResourceManager is available.
        /// </summary>
        private static void GetInfo(Type stringsType, out ResourceManager userResourceManager)
        {

            PropertyInfo rm = stringsType.GetProperty(c_ResourceManagerPropertyName, BindingFlags.Static | BindingFlags.Public);
            if (rm != null && rm.PropertyType == typeof(ResourceManager) && rm.CanRead)
            {
                userResourceManager = (ResourceManager)rm.GetValue(null, null);
                return;
            }
            if (s_ResourceManagerPI != null)
            {
                userResourceManager = (ResourceManager)s_ResourceManagerPI.GetValue(null, null);
                return;
            }
            userResourceManager = null;
        }

        /// <summary>
        /// An unparsable culture name returns null before any load is tried, and any exception from
        /// loading becomes null, so a missing satellite simply means no stream.
        /// </summary>
        private static Assembly GetSatelliteAssembly(Assembly assembly, string cultureName)
        {
            CultureInfo ci = GetCulture(cultureName);
            if (ci == null)
            {
                return null;
            }

            Assembly ret;
            if (s_InternalGetSatelliteAssemblyMI == null)
            {
                // this is the main way of getting the satellite assembly its just slower.
                try
                {
                    ret = assembly.GetSatelliteAssembly(ci);
                }
                catch
                {
                    ret = null;
                }
            }
            else if (s_UseOldInternalGetSatelliteAssembly)
            {
                try
                {
                    ret = (Assembly)s_InternalGetSatelliteAssemblyMI.Invoke(assembly, new Object[] { ci, null, false });
                }
                catch
                {
                    ret = null;
                }
            }
            else
            {
                // This path asks for the satellite by the assembly's simple name plus ".resources"
                // and passes the first StackCrawlMark enum value as the stack mark.
                string assemblySimpleName = s_GetSimpleNameMI.Invoke(assembly, null) as string;
                if (string.IsNullOrEmpty(assemblySimpleName))
                {
                    return null;
                }
                try
                {
                    object stackMark = Enum.GetValues(s_StackCrawlMarkType).GetValue(0);
                    object[] parameters = new Object[] { assemblySimpleName + ".resources", ci, null, false, stackMark };
                    ret = (Assembly)s_InternalGetSatelliteAssemblyMI.Invoke(assembly, parameters);
                }
                catch
                {
                    ret = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Puts the culture first, so type "A.B.Strings" and culture "de" look for a manifest name
        /// ending in "de.A.B.Strings.resources"; an empty culture looks for
        /// "A.B.Strings.resources".
        /// </summary>
        private static Stream GetC1BuiltinResourceStream(string resourceName, Assembly assembly, string cultureName)
        {
            string name = resourceName;
            if (!string.IsNullOrEmpty(cultureName))
            {
                name = cultureName + "." + name;
            }
            string resName = FindResourceName(assembly, name);
            if (resName == null)
            {
                return null;
            }
            return assembly.GetManifestResourceStream(resName + ".resources");
        }

        /// <summary>
        /// Puts the culture last, for example ".A.B.Strings.de"; unless searchInSatelliteOnly is
        /// set, the given assembly is searched first, and the satellite assembly for the culture is
        /// used only when that finds nothing.
        /// </summary>
        private static Stream GetResourceStream(string resourceName, Assembly assembly, string cultureName, bool searchInSatelliteOnly)
        {
            string name = "." + resourceName;
            if (!string.IsNullOrEmpty(cultureName))
            {
                name = name + "." + cultureName;
            }
            Stream s = null;
            if (!searchInSatelliteOnly)
            {
                string resName = FindResourceName(assembly, name);
                if (resName != null)
                {
                    // Walks back from the character before the match to the previous dot, so
                    // "MyApp.ja.A.B.Strings.de" yields "ja" as the segment in front of the name.
                    int i = resName.Length - name.Length - 1;
                    for (; i >= 0 && resName[i] != '.'; i--)
                    {
                    }
                    string foundLangName = resName.Substring(i + 1, resName.Length - name.Length - 1 - i);
                    // If that segment is zh, ko or ja, the resource in the main assembly is passed
                    // over and the satellite search below is used.
                    if ((string.Compare(foundLangName, "zh", true) != 0) && //avoid chinese locale
                    (string.Compare(foundLangName, "ko", true) != 0) && //avoid korean locale
                    (string.Compare(foundLangName, "ja", true) != 0))  //avoid japanese locale
                    {
                        s = assembly.GetManifestResourceStream(resName + ".resources");
                    }
                }
            }
            if (s == null)
            {
                // A null or invalid culture name yields no satellite, so the stream stays null.
                Assembly satelliteAssembly = GetSatelliteAssembly(assembly, cultureName);
                if (satelliteAssembly != null)
                {
                    string satelliteResName = FindResourceName(satelliteAssembly, name);
                    if (satelliteResName != null)
                    {
                        s = satelliteAssembly.GetManifestResourceStream(satelliteResName + ".resources");
                    }
                }
            }
            return s;
        }

        /// <summary>
        /// The lock covers both the lookup and the load, so two threads cannot both load a set and
        /// then both Add the same key, which would throw.
        /// </summary>
        private static ResourceSet GetC1BuiltinResourceSet(Type stringsType, string cultureName)
        {
            lock (s_C1BuiltinResourceSets)
            {
                ResourceSet rs;
                Dictionary<string, ResourceSet> dict;
                if (s_C1BuiltinResourceSets.TryGetValue(stringsType, out dict))
                {
                    if (dict.TryGetValue(cultureName, out rs))
                    {
                        return rs; // (we may get a null if the value is not present or if the set is null)
                    }
                }
                else
                {
                    dict = new Dictionary<string, ResourceSet>();
                    s_C1BuiltinResourceSets.Add(stringsType, dict);
                }
                Stream s = GetC1BuiltinResourceStream(stringsType.FullName, stringsType.Assembly, cultureName);
                if (s == null)
                {
                    // Records the miss as null, so later calls for this type and culture return at
                    // once without searching the manifest again.
                    dict.Add(cultureName, null);
                    return null;
                }
                rs = new ResourceSet(s);
                dict.Add(cultureName, rs);
                return rs;
            }
        }

        /// <summary>
        /// Same caching pattern as the builtin sets, but it searches only satellite assemblies of
        /// the Strings type's assembly, by the type's full name.
        /// </summary>
        private static ResourceSet GetC1LocalizableResourceSet(Type stringsType, string cultureName)
        {
            lock (s_C1LocalizableResourceSets)
            {
                ResourceSet rs;
                Dictionary<string, ResourceSet> dict;
                if (s_C1LocalizableResourceSets.TryGetValue(stringsType, out dict))
                {
                    if (dict.TryGetValue(cultureName, out rs))
                    {
                        return rs; // (we may get a null if the value is not present or if the set is null)
                    }
                }
                else
                {
                    dict = new Dictionary<string, ResourceSet>();
                    s_C1LocalizableResourceSets.Add(stringsType, dict);
                }
                Stream s = GetResourceStream(stringsType.FullName, stringsType.Assembly, cultureName, true);
                if (s == null)
                {
                    dict.Add(cultureName, null);
                    return null;
                }
                rs = new ResourceSet(s);
                dict.Add(cultureName, rs);
                return rs;
            }
        }

        /// <summary>
        /// Searches the entry assembly, first by the simple name of the Strings type's assembly and
        /// then by the type's full name.
        /// </summary>
        private static ResourceSet GetDefaultResourceSet(Type stringsType, string cultureName)
        {
            lock (s_ResourceSets)
            {
                ResourceSet rs;
                Dictionary<string, ResourceSet> dict;
                if (s_ResourceSets.TryGetValue(stringsType, out dict))
                {
                    if (dict.TryGetValue(cultureName, out rs))
                    {
                        return rs; // (we may get a null if the value is not present or if the set is null)
                    }
                }
                else
                {
                    dict = new Dictionary<string, ResourceSet>();
                    s_ResourceSets.Add(stringsType, dict);
                }
                Assembly baseAssembly = Assembly.GetEntryAssembly();
                if (baseAssembly == null)
                {
                    // When there is no entry assembly, the method returns without caching, so the
                    // next call searches again.
                    return null;
                }
                Stream s = GetResourceStream(stringsType.Assembly.GetName().Name, baseAssembly, cultureName, false);
                if (s == null)
                {
                    s = GetResourceStream(stringsType.FullName, baseAssembly, cultureName, false);
                    if (s == null)
                    {
                        dict.Add(cultureName, null);
                        return null;
                    }
                }
                rs = new ResourceSet(s);
                dict.Add(cultureName, rs);
                return rs;
            }
        }

        /// <summary>
        /// Yields the next culture to try, for example "de-AT" gives "de", then "" for the
        /// invariant culture, then null because the invariant culture is its own parent; the chain
        /// ends at null.
        /// </summary>
        private static string GetParentCulture(string cultureName)
        {
            // "zh" is sent straight to the invariant culture, and the case below sends zh-
            // cultures whose parent is invariant back to "zh", so that branch is not skipped.
            if (cultureName == "zh")
            {
                return CultureInfo.InvariantCulture.Name;
            }
            CultureInfo ci = GetCulture(cultureName);
            if (ci == null)
            {
                return null;
            }
            CultureInfo parent = ci.Parent;
            if (ci.Equals(parent))
            {
                return null;
            }
            if (parent == CultureInfo.InvariantCulture && ci.Name.StartsWith("zh-"))
            {
                return "zh"; //zh-TW/zh-CN should have parent culture as zh
            }
            return parent.Name;
        }

        /// <summary>
        /// Checks instance fields before properties, public or not, and removes a leading "m_"
        /// before comparing, so a field m_Foo matches "Foo"; null means no member matched.
        /// </summary>
        private static object GetNestedObject(object c, string memberName)
        {
            Type type = c.GetType();
            FieldInfo[] fis = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (FieldInfo fi in fis)
            {
                string name = fi.Name;
                if (name.StartsWith("m_"))
                {
                    name = name.Substring(2);
                }
                if (name == memberName)
                {
                    return fi.GetValue(c);
                }
            }
            PropertyInfo[] pis = type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (PropertyInfo pi in pis)
            {
                string name = pi.Name;
                if (name.StartsWith("m_"))
                {
                    name = name.Substring(2);
                }
                if (name == memberName)
                {
                    return pi.GetValue(c, null);
                }
            }
            return null;
        }

        /// <summary>
        /// Sets only a public, writable instance property with exactly this name and does nothing
        /// when there is none; the value passed in is always a string, so the property must accept
        /// one.
        /// </summary>
        private static void SetPropertyValue(object c, string memberName, object value)
        {
            Type type = c.GetType();
            PropertyInfo[] pis = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo pi in pis)
            {
                if (pi.CanWrite && pi.Name == memberName)
                {
                    pi.SetValue(c, value, null);
                    return;
                }
            }
        }

        /// <summary>
        /// When true, the user ResourceManager and the entry-assembly resources are both skipped,
        /// and only the satellite and builtin sets are searched.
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

        public static string GetCustomString(Type stringsType, string resourceName, string defaultValue)
        {
            // The culture comes from the Strings type, so a null result here leaves only the user
            // ResourceManager lookup in the overload below.
            return GetCustomString(stringsType, resourceName, defaultValue, GetCurrentCulture(stringsType));
        }

        public static string GetCustomString(Type stringsType, string resourceName, string defaultValue, CultureInfo culture)
        {
            string res = null;
            string cultureName = null;
            if (culture != null)
            {
                cultureName = culture.Name;
            }
            // get resources from user custom resource strings file - StringsManager.SkipUserResources == false
            // update resources still works if no custom resources files are compiled in
            ResourceManager rm;
            GetInfo(stringsType, out rm);
            // User sources come first: the ResourceManager, then the entry-assembly sets for the
            // culture and each of its parents, down to the invariant "".
            if (!SkipUserResources)
            {
                if (rm != null)
                {
                    try
                    {
                        res = rm.GetString(resourceName, culture);
                    }
                    catch
                    {
                        // this seems to fix a crash when the string was not found in the supplied culture
                        res = null;
                    }
                    if (res != null)
                    {
                        return res;
                    }
                }
                string parentCultureUser = cultureName;
                if (parentCultureUser != null)
                {
                    do
                    {
                        ResourceSet defaultRs = GetDefaultResourceSet(stringsType, parentCultureUser);
                        if (defaultRs != null)
                        {
                            res = defaultRs.GetString(resourceName);
                            if (res != null)
                            {
                                return res;
                            }
                        }

                        // This loop also visits the invariant name "", because it runs until
                        // GetParentCulture returns null.
                        parentCultureUser = GetParentCulture(parentCultureUser);
                    }
                    while (parentCultureUser != null);
                }
            }
            string parentCulture = cultureName;
            // Each culture tries its satellite set before its builtin set, and the walk stops at
            // "", so invariant resources are never read on this path.
            while ((res == null) && !string.IsNullOrEmpty(parentCulture))
            {
                ResourceSet rs = GetC1LocalizableResourceSet(stringsType, parentCulture);
                if (rs == null)
                {
                    rs = GetC1BuiltinResourceSet(stringsType, parentCulture);
                }
                if (rs != null)
                {
                    res = rs.GetString(resourceName);
                }
                parentCulture = GetParentCulture(parentCulture);
            }

            if (res != null)
            {
                return res;
            }
            return defaultValue;
        }

        /// <summary>
        /// A null culture defers to the Strings type's UICulture; otherwise the given culture is
        /// used as is.
        /// </summary>
        public static string GetString(Type type, string resourceName, string defaultValue, CultureInfo culture)
        {
            if (culture == null)
            {
                return GetCustomString(type, resourceName, defaultValue);
            }
            return GetCustomString(type, resourceName, defaultValue, culture);
        }

        /// <summary>
        /// Drops the first four characters of the method name, so a getter get_Title gives "Title".
        /// It then prefixes the names of the enclosing types up to the outermost one, so
        /// Strings.Forms.Dialog.get_Title looks up "Forms.Dialog.Title" in type Strings.
        /// </summary>
        public static string GetString(MethodBase mi, string defaultValue)
        {
            StringBuilder sb = new StringBuilder(mi.Name.Substring(4));
            Type nestedType = mi.DeclaringType; //This should be Type Strings
            while (nestedType.DeclaringType != null)
            {
                sb.Insert(0, ".");
                sb.Insert(0, nestedType.Name);
                nestedType = nestedType.DeclaringType;
            }
            return GetCustomString(nestedType, sb.ToString(), defaultValue);
        }

        /// <summary>
        /// The resource prefix is "Forms." plus the type's short name, for example
        /// "Forms.MyDialog".
        /// </summary>
        public static void LocalizeControl(Type stringsType, Control control, Type type, CultureInfo culture)
        {
            LocalizeControl(stringsType, control, "Forms." + type.Name, culture);
        }

        public static void LocalizeControl(Type stringsType, Control control, Type type)
        {
            LocalizeControl(stringsType, control, "Forms." + type.Name);
        }

        /// <summary>
        /// Gathers every string whose key starts with the prefix, taking the first value found for
        /// each key. Because of that rule, user sources override the entry assembly, which
        /// overrides the C1 sets, and a specific culture overrides its parents. Each value is then
        /// applied to the control.
        /// </summary>
        public static void LocalizeControl(Type stringsType, Control control, string resourceStringsPrefix, CultureInfo culture)
        {
            if (culture == null)
            {
                // Unlike GetCustomString, a null culture does nothing here, so the control keeps
                // its current values.
                return;
            }
            ResourceManager rm;
            GetInfo(stringsType, out rm);
            Dictionary<string, string> propValues = new Dictionary<string, string>();

            resourceStringsPrefix += ".";
            // get resources from user custom resource strings file - StringsManager.SkipUserResources == false
            // update resources still works if no custom resources files are compiled in
            if (!SkipUserResources)
            {
                if (rm != null)
                {
                    string parentCultureUser = culture.Name;
                    do
                    {
                        CultureInfo c = GetCulture(parentCultureUser);
                        if (c != null)
                        {
                            // Asks for the set of this exact culture without trying parents,
                            // because the loop walks the parent chain itself and stops before the
                            // invariant "".
                            ResourceSet rs = rm.GetResourceSet(c, true, false);
                            if (rs != null)
                            {
                                foreach (DictionaryEntry i in rs)
                                {
                                    string key = i.Key as string;
                                    if (key != null)
                                    {
                                        string value = i.Value as string;
                                        if (value != null)
                                        {
                                            if (key.StartsWith(resourceStringsPrefix))
                                            {
                                                if (!propValues.ContainsKey(key))
                                                {
                                                    propValues.Add(key, value);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        parentCultureUser = GetParentCulture(parentCultureUser);
                    }
                    while (!string.IsNullOrEmpty(parentCultureUser));
                }
                string cultureName = culture.Name;
                while (cultureName != null)
                {
                    ResourceSet defaultRs = GetDefaultResourceSet(stringsType, cultureName);
                    if (defaultRs != null)
                    {
                        foreach (DictionaryEntry i in defaultRs)
                        {
                            string key = i.Key as string;
                            if (key != null)
                            {
                                string value = i.Value as string;
                                if (value != null)
                                {
                                    if (key.StartsWith(resourceStringsPrefix))
                                    {
                                        if (!propValues.ContainsKey(key))
                                        {
                                            propValues.Add(key, value);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    cultureName = GetParentCulture(cultureName);
                }
            }
            string parentCulture = culture.Name;
            while (!string.IsNullOrEmpty(parentCulture))
            {
                ResourceSet rs = GetC1LocalizableResourceSet(stringsType, parentCulture);
                if (rs == null)
                {
                    rs = GetC1BuiltinResourceSet(stringsType, parentCulture);
                }
                if (rs != null)
                {
                    foreach (DictionaryEntry i in rs)
                    {
                        string key = i.Key as string;
                        if (key != null)
                        {
                            string value = i.Value as string;
                            if (value != null)
                            {
                                if (key.StartsWith(resourceStringsPrefix))
                                {
                                    if (!propValues.ContainsKey(key))
                                    {
                                        propValues.Add(key, value);
                                    }
                                }
                            }
                        }
                    }
                }
                parentCulture = GetParentCulture(parentCulture);
            }

            // For the key "Forms.MyDialog.okButton.Text" and prefix "Forms.MyDialog.", the member
            // path is "okButton.Text": okButton is found on the control, and its Text property is
            // set.
            int skipCount = resourceStringsPrefix.Length;
            foreach (KeyValuePair<string, string> pv in propValues)
            {
                string memberId = pv.Key.Substring(skipCount);
                string memberValue = pv.Value;
                string[] splitinfo = memberId.Split('.');
                if (splitinfo.Length >= 1)
                {
                    object c = control;
                    for (int j = 0; j < splitinfo.Length - 1; j++)
                    {
                        c = GetNestedObject(c, splitinfo[j]);
                        // A missing member anywhere on the path skips only this key; the other
                        // keys are still applied.
                        if (c == null)
                        {
                            break;
                        }
                    }
                    if (c != null)
                    {
                        SetPropertyValue(c, splitinfo[splitinfo.Length - 1], memberValue);
                    }
                }
            }
        }

        public static void LocalizeControl(Type stringsType, Control control, string resourceStringsPrefix)
        {
            // Uses the Strings type's UICulture; when none can be found, the overload above
            // returns without changing the control.
            LocalizeControl(stringsType, control, resourceStringsPrefix, GetCurrentCulture(stringsType));
        }
    }
}
