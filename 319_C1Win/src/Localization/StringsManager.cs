/*
 * Resolves localized strings and applies localized property values to Windows Forms controls by
 * searching several resource sources in a fixed priority order. A lookup first tries a
 * ResourceManager exposed by a Strings class, then resources embedded in the entry assembly or its
 * satellites. It then tries satellite assemblies of the Strings type's own assembly, and finally
 * resources built into that assembly, walking each culture up its parent chain. Resource sets
 * loaded from streams are cached per Strings type and culture name in three lock-guarded
 * dictionaries, and a miss is cached as null. The static constructor prepares reflection handles
 * for satellite loading and picks a fallback Strings class before any lookup runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.IO;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Globalization;
using System.Text;
using SmartAssembly.Attributes;

#pragma warning disable 1591

namespace C1.Win.Localization
{
    [DoNotObfuscateType]
    internal static class StringsManager
    {
        #region fields
        /// <summary>
        /// Names of the public static properties read by reflection from a Strings class; the
        /// static constructor, GetInfo and GetCurrentCulture all look them up by these names.
        /// </summary>
        internal const String c_ResourceManagerPropertyName = @"ResourceManager";
        internal const String c_UICulturePropertyName = @"UICulture";
        /// <summary>
        /// Name of directory while custom (for customization) satellite assemblies must be placed.
        /// </summary>
        public const String c_LocalizeFolderName = @"C1LocalizedResources";
        /// <summary>
        /// Simple type name that the static constructor matches exactly, case included, when it
        /// chooses the fallback Strings class in the executing assembly.
        /// </summary>
        internal const String c_StringsClassName = @"Strings";
        private static Boolean s_UseOldInternalGetSatelliteAssembly;
        /// <summary>
        /// Handle to the runtime's non-public five-parameter
        /// RuntimeAssembly.InternalGetSatelliteAssembly. It is null when any part of the lookup
        /// fails, and GetSatelliteAssembly then uses the public Assembly.GetSatelliteAssembly
        /// instead.
        /// </summary>
        private static MethodInfo s_InternalGetSatelliteAssemblyMI;
        /// <summary>
        /// The StackCrawlMark enum type and its by-ref form are needed both to find the
        /// five-parameter overload by signature and to build its last argument.
        /// </summary>
        private static Type s_StackCrawlMarkType;
        private static Type s_StackCrawlMarkTypeRef;
        /// <summary>
        /// Non-public RuntimeAssembly.GetSimpleName, used to build the satellite assembly name from
        /// the main assembly's simple name.
        /// </summary>
        private static MethodInfo s_GetSimpleNameMI;
        /// <summary>
        /// Caches keyed by Strings type and then by culture name: entry-assembly resources,
        /// satellite resources of the Strings type's assembly, and resources built into that
        /// assembly. A null value marks a culture already searched without a result, so the
        /// manifest scan is not repeated. Each dictionary is locked on itself while it is read or
        /// filled.
        /// </summary>
        private static Dictionary<Type, Dictionary<String, ResourceSet>> s_ResourceSets;
        private static Dictionary<Type, Dictionary<String, ResourceSet>> s_C1LocalizableResourceSets;
        private static Dictionary<Type, Dictionary<String, ResourceSet>> s_C1BuiltinResourceSets;
        private static Boolean s_SkipUserResources;
        /// <summary>
        /// Fallback Strings class chosen by the static constructor. The two property handles below
        /// are used whenever a passed Strings type lacks its own ResourceManager or UICulture
        /// property.
        /// </summary>
        private static Type s_StringsType;
        private static PropertyInfo s_CultureInfoPI;
        private static PropertyInfo s_ResourceManagerPI;
        #endregion fields

        #region static ctor
        /// <summary>
        /// Prepares the reflection handles and empty caches, then scans the executing assembly for
        /// a class named Strings with readable public static ResourceManager and UICulture
        /// properties of the right types.
        /// </summary>
        static StringsManager()
        {
            // Runs first so that the satellite-assembly method handles are ready before any lookup
            // can happen.
            StringsManager.BuildInternalSatelliteAssemblyMethodInfoExt();
            StringsManager.s_UseOldInternalGetSatelliteAssembly = false;
            StringsManager.s_ResourceSets = new Dictionary<Type, Dictionary<String, ResourceSet>>();
            StringsManager.s_C1LocalizableResourceSets = new Dictionary<Type, Dictionary<String, ResourceSet>>();
            StringsManager.s_C1BuiltinResourceSets = new Dictionary<Type, Dictionary<String, ResourceSet>>();
            Assembly assembly = Assembly.GetExecutingAssembly();
            s_StringsType = null;
            Type[] assemblyTypes = null;
            try
            {
                // If some types fail to load, ReflectionTypeLoadException still carries the
                // loadable ones, so the search goes on with those instead of failing the type
                // initializer.
                assemblyTypes = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                assemblyTypes = ex.Types;
            }
            catch (Exception)
            {
                // Any other failure propagates out of the static constructor, which makes every
                // later use of StringsManager throw TypeInitializationException.
                throw;
            }
            // The entries in ex.Types for types that failed to load are null, so this loop skips
            // null entries.
            foreach (var type in assemblyTypes)
            {
                if (type != null && type.IsClass && type.Name == c_StringsClassName)
                {
                    // This assignment stays in the field even if the class fails the later checks
                    // and the loop moves on. After the loop, both property handles therefore
                    // reflect the last class named Strings that was examined, whether or not
                    // s_StringsType was set.
                    s_ResourceManagerPI = type.GetProperty(c_ResourceManagerPropertyName, BindingFlags.Static | BindingFlags.Public);
                    if (s_ResourceManagerPI != null && s_ResourceManagerPI.PropertyType == typeof(ResourceManager) && s_ResourceManagerPI.CanRead)
                    {
                        s_CultureInfoPI = type.GetProperty(c_UICulturePropertyName, BindingFlags.Static | BindingFlags.Public);
                        if (s_CultureInfoPI != null && s_CultureInfoPI.PropertyType == typeof(CultureInfo) && s_CultureInfoPI.CanRead)
                        {
                            s_StringsType = type;
                            // The first class that passes all checks wins; the order is whatever
                            // GetTypes returns.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the internal satellite-loading method and its helpers by name and signature. If
        /// any piece is missing, it leaves s_InternalGetSatelliteAssemblyMI null so that callers
        /// fall back to the public API.
        /// </summary>
        private static void BuildInternalSatelliteAssemblyMethodInfoExt()
        {
            // Looked up in the assembly that defines Assembly, ignoring case; GetType with
            // throwOnError false yields null when the runtime has no such type.
            s_StackCrawlMarkType = typeof(Assembly).Assembly.GetType(@"System.Threading.StackCrawlMark", false, true);
            if (StringsManager.s_StackCrawlMarkType != null)
            {
                s_StackCrawlMarkTypeRef = StringsManager.s_StackCrawlMarkType.MakeByRefType();
            }
            else
            {
                s_StackCrawlMarkTypeRef = null;
            }
            Type typeFromHandle = typeof(Assembly).Assembly.GetType(@"System.Reflection.RuntimeAssembly", false);
            if (typeFromHandle != null && s_StackCrawlMarkType != null && s_StackCrawlMarkTypeRef != null)
            {
                // Parameterless non-public instance method; it is invoked only on the branch of
                // GetSatelliteAssembly that uses the internal overload.
                StringsManager.s_GetSimpleNameMI = typeFromHandle.GetMethod(@"GetSimpleName", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[0], null);
                // Marks the fifth parameter as by-ref so that it matches the by-ref StackCrawlMark
                // in the signature below.
                ParameterModifier parameterModifier = new ParameterModifier(5);
                parameterModifier[4] = true;
                // Matches exact parameter types in order: string, CultureInfo, Version, bool and a
                // by-ref StackCrawlMark.
                StringsManager.s_InternalGetSatelliteAssemblyMI = typeFromHandle.GetMethod(@"InternalGetSatelliteAssembly", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[]
                    {
                        typeof(String), typeof(CultureInfo), typeof(Version), typeof(Boolean), StringsManager.s_StackCrawlMarkTypeRef
                    }, new ParameterModifier[]
                    {
                        parameterModifier
                    });
            }
            else
            {
                StringsManager.s_InternalGetSatelliteAssemblyMI = null;
            }
        }

        /// <summary>
        /// Returns null instead of throwing for names that CultureInfo rejects, so callers can
        /// treat an unknown culture name as "not found".
        /// </summary>
        private static CultureInfo GetCulture(String cultureName)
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
        /// Prefers the passed Strings type's own public static UICulture, then the fallback handle;
        /// null when neither exists. A null result makes GetCustomString skip both culture walks
        /// and makes LocalizeControl do nothing.
        /// </summary>
        private static CultureInfo GetCurrentCulture(Type stringsType)
        {
            PropertyInfo pi = stringsType.GetProperty(c_UICulturePropertyName, BindingFlags.Static | BindingFlags.Public);
            if (pi != null && pi.PropertyType == typeof(CultureInfo) && pi.CanRead)
            {
                return (CultureInfo)pi.GetValue(null, null);
            }
            // If not defined, use default.
            if (s_CultureInfoPI != null)
            {
                return (CultureInfo)s_CultureInfoPI.GetValue(null, null);
            }
            return null;
        }

        /// <summary>
        /// Returns the first manifest resource name ending with resName plus ".resources", with
        /// that 10-character suffix removed. Example: ".C1.Win.Strings.de" matches
        /// "App.Res.C1.Win.Strings.de.resources" and yields "App.Res.C1.Win.Strings.de". Matching
        /// is by suffix only, so among several candidates the first in manifest order wins.
        /// </summary>
        private static String FindResourceName(Assembly assembly, String resName)
        {
            String[] sn = assembly.GetManifestResourceNames();
            resName += ".resources";
            foreach (String r in sn)
            {
                if (r.EndsWith(resName))
                {
                    return r.Substring(0, r.Length - 10);
                }
            }
            return null;
        }

        /// <summary>
        /// Prefers the passed Strings type's own public static ResourceManager and falls back to
        /// the handle found by the static constructor; the result is null when neither exists.
        /// </summary>
        private static void GetInfo(Type stringsType, out ResourceManager userResourceManager)
        {
            // Try to use custom resources.
            PropertyInfo pi = stringsType.GetProperty(c_ResourceManagerPropertyName, BindingFlags.Static | BindingFlags.Public);
            if (pi != null && pi.PropertyType == typeof(ResourceManager) && pi.CanRead)
            {
                userResourceManager = (ResourceManager)pi.GetValue(null, null);
            }
            else
            {
                // If there's no custom resources&culture, use default ResourceManager.
                if (s_ResourceManagerPI != null)
                {
                    userResourceManager = (ResourceManager)s_ResourceManagerPI.GetValue(null, null);
                }
                else
                {
                    userResourceManager = null;
                }
            }
        }

        /// <summary>
        /// Returns null for an unparseable culture name or when loading fails, because every
        /// exception from the load attempt is swallowed.
        /// </summary>
        private static Assembly GetSatelliteAssembly(Assembly assembly, String cultureName)
        {
            CultureInfo ci = GetCulture(cultureName);
            if (ci == null)
            {
                return null;
            }
            Assembly satelliteAssembly;
            if (s_InternalGetSatelliteAssemblyMI == null)
            {
                try
                {
                    satelliteAssembly = assembly.GetSatelliteAssembly(ci);
                }
                catch
                {
                    satelliteAssembly = null;
                }
            }
            else if (s_UseOldInternalGetSatelliteAssembly)
            {
                try
                {
                    satelliteAssembly = (Assembly)s_InternalGetSatelliteAssemblyMI.Invoke(assembly, new Object[] { ci, null, false });
                }
                catch
                {
                    satelliteAssembly = null;
                }
            }
            else
            {
                String simpleAssemblyName = s_GetSimpleNameMI.Invoke(assembly, null) as string;
                // Without a simple name no satellite name can be formed, so the lookup stops here.
                if (String.IsNullOrEmpty(simpleAssemblyName))
                {
                    return null;
                }
                try
                {
                    // Uses whichever StackCrawlMark value Enum.GetValues lists first as the by-ref
                    // crawl-mark argument.
                    Object incrementalCrawlMark = Enum.GetValues(s_StackCrawlMarkType).GetValue(0);
                    // Satellite assemblies are named after the main assembly's simple name plus
                    // ".resources". The null Version and false flag follow the parameter order
                    // matched in BuildInternalSatelliteAssemblyMethodInfoExt.
                    Object[] args = new Object[] { simpleAssemblyName + @".resources", ci, null, false, incrementalCrawlMark };
                    satelliteAssembly = (Assembly)s_InternalGetSatelliteAssemblyMI.Invoke(assembly, args);
                }
                catch
                {
                    satelliteAssembly = null;
                }
            }
            return satelliteAssembly;
        }

        /// <summary>
        /// Looks inside the given assembly for a resource ending in
        /// "&lt;culture&gt;.&lt;resourceName&gt;.resources", or just
        /// "&lt;resourceName&gt;.resources" when the culture is empty. Example: culture "de" and
        /// resource "C1.Win.NormeRel.Strings" look for a name ending in
        /// "de.C1.Win.NormeRel.Strings.resources".
        /// </summary>
        private static Stream GetC1BuiltinResourceStream(String resourceName, Assembly assembly, string cultureName)
        {
            var rn = resourceName;
            if (!string.IsNullOrEmpty(cultureName))
                rn = cultureName + "." + rn;
            var foundRn = FindResourceName(assembly, rn);
            if (foundRn == null)
                return null;
            return assembly.GetManifestResourceStream(foundRn + ".resources");
        }
        /// <summary>
        /// Searches for a resource ending in ".&lt;resourceName&gt;.&lt;culture&gt;.resources",
        /// omitting the culture part when it is empty. It looks first in the assembly's own
        /// manifest, unless searchInSatelliteOnly is set, and then in that assembly's satellite for
        /// the culture.
        /// </summary>
        private static Stream GetResourceStream(String resourceName, Assembly assembly, String cultureName, Boolean searchInSatelliteOnly)
        {
            String rn = '.' + resourceName;
            if (!String.IsNullOrEmpty(cultureName))
            {
                rn = rn + '.' + cultureName;
            }
            Stream stream = null;
            if (!searchInSatelliteOnly)
            {
                String foundRn = FindResourceName(assembly, rn);
                if (foundRn != null)
                {
                    // Extracts the dot-separated segment just before the matched suffix. Example:
                    // rn ".C1Win.de" and foundRn "App.ja.C1Win.de" give i = 15 - 9 - 1 = 5, the
                    // walk stops on the dot at 3, and Substring(4, 2) is "ja". If nothing precedes
                    // the suffix, the segment is "".
                    Int32 i = foundRn.Length - rn.Length - 1;
                    while (i >= 0 && foundRn[i] != '.')
                        --i;
                    String currentCultureName = foundRn.Substring(i + 1, foundRn.Length - rn.Length - 1 - i);
                    // When that segment is zh, ko or ja in any case, the match is skipped and
                    // stream stays null, so the satellite assembly is searched instead.
                    if (String.Compare(currentCultureName, @"zh", true) != 0 && String.Compare(currentCultureName, @"ko", true) != 0 && String.Compare(currentCultureName, @"ja", true) != 0)
                    {
                        // Chinese, Japanese, Korean languages are not set in standard font to enough.
                        stream = assembly.GetManifestResourceStream(foundRn + @".resources");
                    }
                }
            }
            if (stream == null)
            {
                // Reached when the main assembly was skipped, had no match, or had a match that
                // was rejected above.
                Assembly satelliteAssembly = GetSatelliteAssembly(assembly, cultureName);
                if (satelliteAssembly != null)
                {
                    String foundRn = FindResourceName(satelliteAssembly, rn);
                    if (foundRn != null)
                    {
                        stream = satelliteAssembly.GetManifestResourceStream(foundRn + @".resources");
                    }
                }
            }
            return stream;
        }

        /// <summary>
        /// Resources built into the Strings type's assembly, cached per culture name. The key must
        /// not be null because Dictionary rejects null keys, and the callers' loop conditions
        /// ensure this.
        /// </summary>
        private static ResourceSet GetC1BuiltinResourceSet(Type stringsType, String cultureName)
        {
            lock (s_C1BuiltinResourceSets)
            {
                ResourceSet rs;
                Dictionary<String, ResourceSet> dic;
                if (s_C1BuiltinResourceSets.TryGetValue(stringsType, out dic))
                {
                    if (dic.TryGetValue(cultureName, out rs))
                    {
                        return rs;
                    }
                }
                else
                {
                    dic = new Dictionary<String, ResourceSet>();
                    s_C1BuiltinResourceSets.Add(stringsType, dic);
                }
                Stream stream = GetC1BuiltinResourceStream(stringsType.FullName, stringsType.Assembly, cultureName);
                if (stream == null)
                {
                    // Caching null records the miss, so later calls for this culture return at the
                    // TryGetValue above.
                    dic.Add(cultureName, null);
                    return null;
                }
                rs = new ResourceSet(stream);
                dic.Add(cultureName, rs);
                return rs;
            }
        }

        /// <summary>
        /// Looks only in the satellite assembly of the Strings type's own assembly, because
        /// searchInSatelliteOnly is true, and uses the type's full name as the resource base name.
        /// </summary>
        private static ResourceSet GetC1LocalizableResourceSet(Type stringsType, String cultureName)
        {
            lock (s_C1LocalizableResourceSets)
            {
                ResourceSet rs;
                Dictionary<String, ResourceSet> dic;
                if (s_C1LocalizableResourceSets.TryGetValue(stringsType, out dic))
                {
                    if (dic.TryGetValue(cultureName, out rs))
                    {
                        return rs;
                    }
                }
                else
                {
                    dic = new Dictionary<String, ResourceSet>();
                    s_C1LocalizableResourceSets.Add(stringsType, dic);
                }
                Stream stream = GetResourceStream(stringsType.FullName, stringsType.Assembly, cultureName, true);
                if (stream == null)
                {
                    dic.Add(cultureName, null);
                    return null;
                }
                rs = new ResourceSet(stream);
                dic.Add(cultureName, rs);
                return rs;
            }
        }

        /// <summary>
        /// Searches the entry assembly and its satellites, first for resources named after the
        /// Strings type's assembly simple name, then for resources named after the type's full
        /// name. Example: assembly "C1.Win.NormeRel" with culture "de" first tries a name ending in
        /// ".C1.Win.NormeRel.de.resources".
        /// </summary>
        private static ResourceSet GetDefaultResourceSet(Type stringsType, String cultureName)
        {
            lock (s_ResourceSets)
            {
                ResourceSet rs;
                Dictionary<String, ResourceSet> dic;
                if (s_ResourceSets.TryGetValue(stringsType, out dic))
                {
                    if (dic.TryGetValue(cultureName, out rs))
                    {
                        return rs;
                    }
                }
                else
                {
                    dic = new Dictionary<String, ResourceSet>();
                    s_ResourceSets.Add(stringsType, dic);
                }
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                // No miss is cached on this path, so each later call checks the entry assembly
                // again.
                if (entryAssembly == null)
                    return null;
                Stream stream = GetResourceStream(stringsType.Assembly.GetName().Name, entryAssembly, cultureName, false);
                if (stream == null)
                {
                    stream = GetResourceStream(stringsType.FullName, entryAssembly, cultureName, false);
                    if (stream == null)
                    {
                        dic.Add(cultureName, null);
                        return null;
                    }
                }
                rs = new ResourceSet(stream);
                dic.Add(cultureName, rs);
                return rs;
            }
        }

        /// <summary>
        /// Steps one level up the culture chain and returns null at the end. Example: "de-AT" goes
        /// to "de", then to "" (invariant), then to null. Unknown names also return null, which
        /// ends the callers' loops.
        /// </summary>
        private static String GetParentCulture(String cultureName)
        {
            // "zh" maps straight to the invariant name "" without consulting CultureInfo.
            if (cultureName == @"zh")
            {
                return CultureInfo.InvariantCulture.Name;
            }
            CultureInfo ci = GetCulture(cultureName);
            if (ci == null)
            {
                return null;
            }
            CultureInfo parciA = ci.Parent;
            // The invariant culture is its own parent, so this check ends every chain that reaches
            // "".
            if (ci.Equals(parciA))
            {
                return null;
            }
            // A "zh-" culture whose parent is the invariant culture gets "zh" inserted, so neutral
            // Chinese resources are tried before the invariant ones.
            if (parciA == CultureInfo.InvariantCulture && ci.Name.StartsWith(@"zh-"))
            {
                return @"zh";
            }
            return parciA.Name;
        }

        /// <summary>
        /// Returns the value of the first instance field, public or not, whose name minus a leading
        /// "m_" equals memberName. Failing that, it tries properties by the same rule and returns
        /// null when nothing matches. Example: "btnOk" finds a field named m_btnOk or btnOk.
        /// </summary>
        private static Object GetNestedObject(Object c, String memberName)
        {
            Type t = c.GetType();
            FieldInfo[] fia = t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (FieldInfo fi in fia)
            {
                String fName = fi.Name;
                if (fName.StartsWith(@"m_"))
                {
                    fName = fName.Substring(2);
                }
                if (fName == memberName)
                {
                    return fi.GetValue(c);
                }
            }
            PropertyInfo[] pia = t.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (PropertyInfo pi in pia)
            {
                String fName = pi.Name;
                if (fName.StartsWith(@"m_"))
                {
                    fName = fName.Substring(2);
                }
                if (fName == memberName)
                {
                    return pi.GetValue(c, null);
                }
            }
            return null;
        }
        /// <summary>
        /// Sets the first public writable instance property with exactly this name and silently
        /// does nothing when none exists. The value passed in is a string, so the property's type
        /// must accept one for SetValue to succeed.
        /// </summary>
        private static void SetPropertyValue(Object c, String memberName, Object value)
        {
            Type t = c.GetType();
            PropertyInfo[] pia = t.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo pi in pia)
            {
                if (!pi.CanWrite)
                {
                    continue;
                }
                if (pi.Name != memberName)
                {
                    continue;
                }
                pi.SetValue(c, value, null);
                return;
            }
        }
        #endregion static ctor

        #region public
        /// <summary>
        /// If true, string resource of entry assembly will be not searched for.
        /// </summary>
        public static Boolean SkipUserResources
        {
            get
            {
                return StringsManager.s_SkipUserResources;
            }
            set
            {
                StringsManager.s_SkipUserResources = value;
            }
        }

        /// <summary>
        /// Returns string according to current UI culture.
        /// </summary>
        /// <param name="stringsType">Type of Strings class.</param>
        /// <param name="resourceName">Resource name to find.</param>
        /// <param name="defaultValue">Default value if resource was not found.</param>
        /// <returns>String resource value.</returns>
        public static String GetCustomString(Type stringsType, String resourceName, String defaultValue)
        {
            // Resolves the culture on every call, so a change to the Strings class's UICulture
            // takes effect on the next lookup.
            return GetCustomString(stringsType, resourceName, defaultValue, GetCurrentCulture(stringsType));
        }

        /// <summary>
        /// Returns string according to specified culture.
        /// </summary>
        /// <param name="stringsType">Type of Strings class.</param>
        /// <param name="resourceName">Resource name to find.</param>
        /// <param name="defaultValue">Default value if resource was not found.</param>
        /// <param name="culture">CultureInfo instance.</param>
        /// <returns>String resource value.</returns>
        public static String GetCustomString(Type stringsType, String resourceName, String defaultValue, CultureInfo culture)
        {
            String s = null;
            String cultureName;
            // A null culture leaves cultureName null and skips both culture walks below; only the
            // ResourceManager search then runs, and ResourceManager treats a null culture as the
            // current UI culture.
            cultureName = culture == null ? null : culture.Name;
            ResourceManager userResourceManager;
            GetInfo(stringsType, out userResourceManager);
            // When SkipUserResources is set, only the satellite and built-in resources of the
            // Strings type's own assembly are searched.
            if (!SkipUserResources)
            {
                // 1. Search in the ResourceManager of entry assembly:
                if (userResourceManager != null)
                {
                    try
                    {
                        // Exceptions from the manager, such as a missing manifest resource, are
                        // swallowed so that the search continues with the next source.
                        s = userResourceManager.GetString(resourceName, culture);
                    }
                    catch
                    {
                        s = null;
                    }
                    if (s != null)
                    {
                        return s;
                    }
                }
                // 2. Search in the default resource set of entry assembly:
                cultureName = culture == null ? null : culture.Name;
                // Walks the culture chain including the invariant name "" and returns at the first
                // hit.
                while (cultureName != null)
                {
                    ResourceSet rs = StringsManager.GetDefaultResourceSet(stringsType, cultureName);
                    if (rs != null)
                    {
                        s = rs.GetString(resourceName);
                        if (s != null)
                        {
                            return s;
                        }
                    }
                    cultureName = StringsManager.GetParentCulture(cultureName);
                }
            }
            // 3. Search in ResourceManager/ResourceSet of C1Localizer from entry assembly directory:
            cultureName = culture == null ? null : culture.Name;
            // This walk stops before the invariant name "", so step 3 never reads invariant
            // resources. For each culture, a satellite resource set takes priority over a built-in
            // one.
            while (s == null && !String.IsNullOrEmpty(cultureName))
            {
                ResourceSet rs = StringsManager.GetC1LocalizableResourceSet(stringsType, cultureName);
                if (rs == null)
                {
                    rs = GetC1BuiltinResourceSet(stringsType, cultureName);
                }
                if (rs != null)
                {
                    s = rs.GetString(resourceName);
                }
                // Next loop only if s is still null.
                cultureName = StringsManager.GetParentCulture(cultureName);
            }
            if (s != null)
            {
                return s;
            }
            // Reached when every source missed; defaultValue may itself be null.
            return defaultValue;
        }

        /// <summary>
        /// Returns string according to current UI culture.
        /// </summary>
        /// <param name="type">Type of Strings class.</param>
        /// <param name="resourceName">Resource name to find.</param>
        /// <param name="defaultValue">Default value if resource was not found.</param>
        /// <param name="culture">CultureInfo instance.</param>
        /// <returns>String resource value.</returns>
        public static String GetString(Type type, String resourceName, String defaultValue, CultureInfo culture)
        {
            // A null culture is resolved through GetCurrentCulture instead of being passed
            // through, so a culture-based search still runs when the Strings class defines one.
            if (culture == null)
            {
                return GetCustomString(type, resourceName, defaultValue);
            }
            return GetCustomString(type, resourceName, defaultValue, culture);
        }

        /// <summary>
        /// Returns string according to current UI culture.
        /// </summary>
        /// <param name="mi">MethodInfo from ResRefTypeBuilder class to getstring value from.</param>
        /// <param name="defaultValue">Default value if resource was not found.</param>
        /// <returns>String resource value.</returns>
        public static String GetString(MethodBase mi, String defaultValue)
        {
            // Removes the first four characters of the method name, such as the "get_" of a
            // property getter. Enclosing type names are then prepended. Example: get_Title on
            // Strings+Errors gives key "Errors.Title", looked up with Strings as the Strings type.
            StringBuilder sb = new StringBuilder(mi.Name.Substring(4));
            Type type = mi.DeclaringType;
            // Every enclosing type except the outermost contributes a name segment, and the
            // outermost becomes the Strings type.
            while (type.DeclaringType != null)
            {
                sb.Insert(0, @".");
                sb.Insert(0, type.Name);
                type = type.DeclaringType;
            }
            return GetCustomString(type, sb.ToString(), defaultValue);
        }

        /// <summary>
        /// Localize specified control according to passed culture.
        /// </summary>
        /// <param name="stringsType">Type of Strings class.</param>
        /// <param name="control">Control instance to localize.</param>
        /// <param name="type">Form type from ResRefTypeBuilder.</param>
        /// <param name="culture">CultureInfo instance.</param>
        /// <remarks>Resource set suffix is defined as 'Forms.' + local string + type can be EntryAssembly type, satellite assembly type or c1localizer assembly type</remarks>
        public static void LocalizeControl(Type stringsType, Control control, Type type, CultureInfo culture)
        {
            // Resource keys for a form take the shape "Forms.<type name>.<member path>".
            LocalizeControl(stringsType, control, @"Forms." + type.Name, culture);
        }

        /// <summary>
        /// Localize specified control according to thread culture.
        /// </summary>
        /// <param name="stringsType">Type of Strings class.</param>
        /// <param name="control">Control instance to localize.</param>
        /// <param name="type">Form type from ResRefTypeBuilder.</param>
        /// <remarks>Resource set suffix is defined as 'Forms.' + local string + type can be EntryAssembly type, satellite assembly type or c1localizer assembly type.</remarks>
        public static void LocalizeControl(Type stringsType, Control control, Type type)
        {
            LocalizeControl(stringsType, control, @"Forms." + type.Name);
        }

        /// <summary>
        /// Localize specified control's dependent objects.
        /// </summary>
        /// <param name="stringsType">Type of Strings class.</param>
        /// <param name="control">Control instance to localize.</param>
        /// <param name="resourceStringsPrefix">Resource string prefix.</param>
        /// <param name="culture">CultureInfo instance.</param>
        public static void LocalizeControl(
            Type stringsType,
            Control control,
            String resourceStringsPrefix,
            CultureInfo culture)
        {
            // Unlike GetCustomString, a null culture means nothing is applied, and this includes a
            // null result from GetCurrentCulture.
            if (culture == null)
            {
                return;
            }
            ResourceManager um;
            GetInfo(stringsType, out um);
            // Keys are collected in priority order, and the first source to supply a key keeps it.
            // Later, lower-priority or less specific sources cannot override a value already
            // collected.
            Dictionary<String, String> values = new Dictionary<String, String>();
            resourceStringsPrefix += @".";
            String cn;
            if (!SkipUserResources)
            {
                // 1. Collect from ResourceManager/ResourceSet of entry assembly:
                if (um != null)
                {
                    cn = culture.Name;
                    // The do-while handles the starting culture even when it is the invariant "".
                    // For other cultures the walk stops on reaching "", so the manager's invariant
                    // set is read only when it is requested directly.
                    do
                    {
                        CultureInfo ci = GetCulture(cn);
                        if (ci != null)
                        {
                            // createIfNotExists true loads the set when needed, while tryParents
                            // false leaves parent fallback to this loop, which keeps the priority
                            // order under its control.
                            ResourceSet rs = um.GetResourceSet(ci, true, false);
                            if (rs != null)
                            {
                                foreach (DictionaryEntry de in rs)
                                {
                                    String key = de.Key as string;
                                    if (key != null)
                                    {
                                        String value = de.Value as string;
                                        // Only string values under the prefix are kept, so
                                        // non-string resources such as images are ignored.
                                        if (value != null && key.StartsWith(resourceStringsPrefix) && !values.ContainsKey(key))
                                        {
                                            values.Add(key, value);
                                        }
                                    }
                                }
                            }
                        }
                        cn = StringsManager.GetParentCulture(cn);
                    }
                    while (!String.IsNullOrEmpty(cn));
                }
                // 2. Collect from default resource set of entry assembly:
                cn = culture.Name;
                // Unlike step 1, this walk includes the invariant name "", matching step 2 of
                // GetCustomString.
                while (cn != null)
                {
                    ResourceSet rs = GetDefaultResourceSet(stringsType, cn);
                    if (rs != null)
                    {
                        foreach (DictionaryEntry de in rs)
                        {
                            String key = de.Key as string;
                            if (key != null)
                            {
                                String value = de.Value as string;
                                if (value != null && key.StartsWith(resourceStringsPrefix) && !values.ContainsKey(key))
                                {
                                    values.Add(key, value);
                                }
                            }
                        }
                    }
                    cn = StringsManager.GetParentCulture(cn);
                }
            }
            // 3. Collect from ResourceManager/ResourceSet of C1Localizer in entry assembly directory:
            {
                cn = culture.Name;
                // As in GetCustomString, the invariant culture is not searched in this step.
                while (!String.IsNullOrEmpty(cn))
                {
                    ResourceSet rs = GetC1LocalizableResourceSet(stringsType, cn);
                    if (rs == null)
                    {
                        rs = GetC1BuiltinResourceSet(stringsType, cn);
                    }
                    if (rs != null)
                    {
                        foreach (DictionaryEntry de in rs)
                        {
                            String key = de.Key as string;
                            if (key != null)
                            {
                                String value = de.Value as string;
                                if (value != null && key.StartsWith(resourceStringsPrefix) && !values.ContainsKey(key))
                                {
                                    values.Add(key, value);
                                }
                            }
                        }
                    }
                    cn = StringsManager.GetParentCulture(cn);
                }
            }
            // 4. Use collected resources and apply them to control:
            int keyStartIndex = resourceStringsPrefix.Length;
            foreach (KeyValuePair<String, String> kvp in values)
            {
                String key = kvp.Key.Substring(keyStartIndex);
                String value = kvp.Value;
                String[] memberSequence = key.Split(new char[] { '.' });
                if (0 == memberSequence.Length)
                {
                    continue;
                }
                Object localizationRoot = control;
                // accessing nested objects.
                for (int i = 0; i < memberSequence.Length - 1 && localizationRoot != null; localizationRoot = GetNestedObject(localizationRoot, memberSequence[i]), ++i) ;
                if (localizationRoot != null)
                {
                    // The last segment names the property set on the object reached by the walk.
                    // Example: "btnOk.Text" sets Text on the object held in btnOk.
                    SetPropertyValue(localizationRoot, memberSequence[memberSequence.Length - 1], value);
                }
            }
        }

        /// <summary>
        /// Localize specified control's dependent objects.
        /// </summary>
        /// <param name="stringsType">Type of Strings class.</param>
        /// <param name="control">Control instance to localize.</param>
        /// <param name="resourceStringsPrefix">Resource string prefix.</param>
        public static void LocalizeControl(Type stringsType, Control control, String resourceStringsPrefix)
        {
            // Takes the culture from GetCurrentCulture; a null result makes the call do nothing.
            LocalizeControl(stringsType, control, resourceStringsPrefix, GetCurrentCulture(stringsType));
        }
        #endregion public
    }
}
