/*
 * Resolves localized strings and applies them to Windows Forms controls. The two attribute classes
 * look up their text through StringsManager.GetCustomString under keys that begin with
 * "Attributes.Description." or "Attributes.Category.", and fall back to the text given in code.
 * StringsManager searches several sources in a fixed order: the strings type's ResourceManager,
 * resource files embedded in the entry assembly, C1 satellite assemblies, and finally resources
 * built into the strings type's own assembly. Each source walks the culture chain from specific to
 * parent. Loaded ResourceSets, including misses stored as null, are cached per type and culture in
 * three dictionaries that are locked on every access. LocalizeControl gathers every key under a
 * prefix and writes each value to a property reached by reflection along a dotted path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Globalization;
using SmartAssembly.Attributes;

namespace C1.Win.Localization
{
    /// <summary>
    /// Carries localization options for classes, properties and fields. The constructor used
    /// decides whether it holds a list of property names or an exclude flag, and ExcludedMembers,
    /// Description, StringsType and Key can be set as named arguments.
    /// </summary>
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [AttributeUsageAttribute(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
    internal class EndUserLocalizeOptionsAttribute : Attribute
    {
        private string[] _properties;
        private string[] _excludedMembers;
        private bool _exclude;
        private string _description;
        private Type _stringsType;
        private string _key;

        public EndUserLocalizeOptionsAttribute()
        {
        }

        /// <summary>
        /// Called with no arguments, params yields an empty array, not null.
        /// </summary>
        public EndUserLocalizeOptionsAttribute(params string[] properties)
        {
            _properties = properties;
        }

        public EndUserLocalizeOptionsAttribute(bool exclude)
        {
            _exclude = exclude;
        }

        /// <summary>
        /// Stays null unless the params constructor was used.
        /// </summary>
        public string[] Properties
        {
            get { return _properties; }
        }

        public string[] ExcludedMembers
        {
            get { return _excludedMembers; }
            set { _excludedMembers = value; }
        }

        /// <summary>
        /// Stays false unless the bool constructor was used with true.
        /// </summary>
        public bool Exclude
        {
            get { return _exclude; }
        }

        public string Description
        {
            get
            {
                // Never returns null, so callers can use the value without checking.
                if (_description != null)
                    return _description;

                return string.Empty;
            }

            set
            {
                _description = value;
            }
        }

        public Type StringsType
        {
            get { return _stringsType; }
            set { _stringsType = value; }
        }

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
    }

    /// <summary>
    /// A DescriptionAttribute whose text is looked up again on every read of Description, so a
    /// change of culture or of SkipUserResources takes effect at once.
    /// </summary>
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [AttributeUsageAttribute(AttributeTargets.All)]
    internal class C1DescriptionAttribute : DescriptionAttribute
    {
        private Type _stringsType;
        private string _key;

        public C1DescriptionAttribute(Type stringsType, string key, string description)
        {
            // An empty key is rejected as well, because the key is both the resource suffix and
            // the last fallback text.
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException("key");
            if (stringsType == null)
                throw new ArgumentException("stringsType");

            _stringsType = stringsType;
            _key = key;
            // The text given in code is stored as the default that GetCustomString returns when no
            // resource matches.
            DescriptionValue = description;
        }

        /// <summary>
        /// Formats the description with one argument before storing it, for example "Gets {0}" with
        /// "the size" gives "Gets the size".
        /// </summary>
        public C1DescriptionAttribute(Type stringsType, string key, string formatDescription, string ag0)
            : this(stringsType, key, string.Format(formatDescription, ag0))
        {
        }

        public override string Description
        {
            get
            {
                // For key "Font" the resource name is "Attributes.Description.Font"; the stored
                // description is the fallback, and it may be null.
                string desc = StringsManager.GetCustomString(_stringsType, "Attributes.Description." + _key, DescriptionValue);
                if (!string.IsNullOrEmpty(desc))
                    return desc;

                // Reached when both the resources and the default are null or empty, so the key
                // itself is shown rather than nothing.
                return _key;
            }
        }
    }

    /// <summary>
    /// A CategoryAttribute whose name comes from the strings type's resources. The first resolved
    /// value is kept in _value and returned from then on.
    /// </summary>
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [AttributeUsageAttribute(AttributeTargets.All)]
    internal class C1CategoryAttribute : CategoryAttribute
    {
        private Type _stringsType;
        private string _value;
        /// <summary>
        /// Null with the two-argument constructor, which makes the resource lookup return null when
        /// no resource is found, so the base class resolves the name.
        /// </summary>
        private string _defaultValue;
        private readonly string _key;

        /// <summary>
        /// The category name serves both as the resource key and as the value handed to the base
        /// class, and no default text is kept.
        /// </summary>
        public C1CategoryAttribute(Type stringsType, string categoryName)
            : base(categoryName)
        {
            if (stringsType == null)
                throw new ArgumentException("stringsType");

            _stringsType = stringsType;
            _key = categoryName;
        }

        /// <summary>
        /// The base class receives the key, and categoryName becomes the default that the resource
        /// lookup returns.
        /// </summary>
        public C1CategoryAttribute(Type stringsType, string key, string categoryName)
            : base(key)
        {
            if (stringsType == null)
                throw new ArgumentException("stringsType");

            _stringsType = stringsType;
            _defaultValue = categoryName;
            _key = key;
        }

        /// <summary>
        /// The value parameter is the string given to the base constructor. A cached non-null
        /// _value is returned at once.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            if (_value != null)
                return _value;

            _value = StringsManager.GetCustomString(_stringsType, "Attributes.Category." + _key, _defaultValue);
            // Only the two-argument form reaches this, because a non-null default always comes
            // back from GetCustomString. CategoryAttribute's own lookup handles standard names,
            // and the raw value is used if even that gives null.
            if (_value == null)
                _value = base.GetLocalizedString(value) ?? value;

            return _value;
        }
    }

    // Custom resource management.
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal static class StringsManager
    {
        /// <summary>
        /// Names of the public static properties a strings type must expose, and the class name
        /// searched for at startup.
        /// </summary>
        internal const string c_ResourceManagerPropertyName = "ResourceManager";
        internal const string c_UICulturePropertyName = "UICulture";
        public const string c_LocalizeFolderName = "C1LocalizedResources";
        internal const string c_StringsClassName = "Strings";

        /// <summary>
        /// When true and the reflected runtime method exists, GetSatelliteAssembly uses the
        /// three-argument call form. The static constructor sets it to false.
        /// </summary>
        private static bool s_UseOldInternalGetSatelliteAssembly;
        /// <summary>
        /// Handles to non-public runtime members, filled by
        /// BuildInternalSatelliteAssemblyMethodInfoExt. They are null when the runtime lacks the
        /// types or methods.
        /// </summary>
        private static MethodInfo s_InternalGetSatelliteAssemblyMI;
        private static Type s_StackCrawlMarkType;
        private static Type s_StackCrawlMarkTypeRef;
        private static MethodInfo s_GetSimpleNameMI;
        /// <summary>
        /// User-file cache for GetDefaultResourceSet. The outer key is the strings type, the inner
        /// key is the culture name, and a null value records a culture already found to have no
        /// resources, so the search is not repeated.
        /// </summary>
        private static Dictionary<Type, Dictionary<string, ResourceSet>> s_ResourceSets;
        /// <summary>
        /// Satellite-assembly cache for GetC1LocalizableResourceSet, keyed the same way, including
        /// null misses.
        /// </summary>
        private static Dictionary<Type, Dictionary<string, ResourceSet>> s_C1LocalizableResourceSets;
        /// <summary>
        /// Built-in manifest resource cache for GetC1BuiltinResourceSet, keyed the same way,
        /// including null misses.
        /// </summary>
        private static Dictionary<Type, Dictionary<string, ResourceSet>> s_C1BuiltinResourceSets;
        private static bool s_SkipUserResources;

        // Description resource manager object reference.
        private static Type s_StringsType;
        /// <summary>
        /// Properties of the Strings class found at startup. GetInfo and GetCurrentCulture use them
        /// when a given strings type lacks its own.
        /// </summary>
        private static PropertyInfo s_CultureInfoPI;
        private static PropertyInfo s_ResourceManagerPI;

        // Static constructor.
        static StringsManager()
        {
            // Build information needed to find satellite assemblies for .NET 2.0.
            BuildInternalSatelliteAssemblyMethodInfoExt();

            // The caches must exist before any lookup, because each getter locks on its
            // dictionary.
            s_UseOldInternalGetSatelliteAssembly = false;
            s_ResourceSets = new Dictionary<Type, Dictionary<string, ResourceSet>>();
            s_C1LocalizableResourceSets = new Dictionary<Type, Dictionary<string, ResourceSet>>();
            s_C1BuiltinResourceSets = new Dictionary<Type, Dictionary<string, ResourceSet>>();

            // Get executing assembly.
            Assembly currentAssembly = Assembly.GetExecutingAssembly();

            s_StringsType = null;

            // Get all the types contained in this assembly.
            Type[] rmTypes = null;
            try
            {
                // GetTypes throws ReflectionTypeLoadException if any type fails to load. Its Types
                // array keeps the loaded ones, with nulls in place of the failures.
                rmTypes = currentAssembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                rmTypes = e.Types;
            }
            catch (Exception)
            {
                // Any other failure aborts the static constructor, and the class is then unusable
                // for the rest of the process.
                throw;
            }

            // Suppose the only class defined in the resource manager assembly is Strings.
            foreach (Type type in rmTypes)
            {
                // A partial load leaves null entries, which are skipped.
                if (type != null && type.IsClass && type.Name == c_StringsClassName)
                {
                    // Make sure there's an appropriate ResourceManager, static read-only property.
                    s_ResourceManagerPI = type.GetProperty(c_ResourceManagerPropertyName, BindingFlags.Static | BindingFlags.Public);
                    // Only a public static readable ResourceManager qualifies. A Strings class
                    // without one is skipped and the search goes on.
                    if (s_ResourceManagerPI == null || s_ResourceManagerPI.PropertyType != typeof(ResourceManager) || !s_ResourceManagerPI.CanRead)
                        continue;

                    // s_ResourceManagerPI may already be set from a rejected candidate when this
                    // test fails, while s_StringsType stays unset.
                    s_CultureInfoPI = type.GetProperty(c_UICulturePropertyName, BindingFlags.Static | BindingFlags.Public);
                    if (s_CultureInfoPI == null || s_CultureInfoPI.PropertyType != typeof(CultureInfo) || !s_CultureInfoPI.CanRead)
                        continue;

                    // Save the type.
                    s_StringsType = type;

                    // The first class that passes both checks wins.
                    break;
                }
            }
        }

        /// <summary>
        /// Looks up non-public runtime types by name in the assembly that defines Assembly. When
        /// they are missing, s_InternalGetSatelliteAssemblyMI ends up null and GetSatelliteAssembly
        /// falls back to the public API.
        /// </summary>
        private static void BuildInternalSatelliteAssemblyMethodInfoExt()
        {
            // The third argument makes the name match case-insensitive.
            s_StackCrawlMarkType = typeof(Assembly).Assembly.GetType("System.Threading.StackCrawlMark", false, true);
            if (s_StackCrawlMarkType != null)
                s_StackCrawlMarkTypeRef = s_StackCrawlMarkType.MakeByRefType();
            else
                s_StackCrawlMarkTypeRef = null;

            Type runtimeAssemblyType = typeof(Assembly).Assembly.GetType("System.Reflection.RuntimeAssembly", false);
            if (runtimeAssemblyType != null && s_StackCrawlMarkType != null && s_StackCrawlMarkTypeRef != null)
            {
                s_GetSimpleNameMI = runtimeAssemblyType.GetMethod("GetSimpleName", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[0], null);
                // Marks the fifth parameter as by-ref, so the lookup matches a signature whose
                // last argument is a ref StackCrawlMark.
                ParameterModifier pm = new ParameterModifier(5);
                pm[4] = true;
                // GetMethod returns null if no method has exactly this parameter list, with the
                // same effect as the types being absent.
                s_InternalGetSatelliteAssemblyMI = runtimeAssemblyType.GetMethod("InternalGetSatelliteAssembly",
                    BindingFlags.NonPublic | BindingFlags.Instance, null,
                    new Type[] {typeof(string), typeof(CultureInfo), typeof(Version), typeof(bool), s_StackCrawlMarkTypeRef},
                    new ParameterModifier[] {pm});
            }
            else
                s_InternalGetSatelliteAssemblyMI = null;
        }

        /// <summary>
        /// Any name the CultureInfo constructor rejects, null included, yields null instead of an
        /// exception.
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
        /// The culture comes from the strings type's own UICulture property, else from the Strings
        /// class found at startup, else null. A null culture makes LocalizeControl do nothing, and
        /// GetCustomString then only consults the ResourceManager and the default.
        /// </summary>
        private static CultureInfo GetCurrentCulture(Type stringsType)
        {
            PropertyInfo cultureInfoPI = stringsType.GetProperty(c_UICulturePropertyName, BindingFlags.Static | BindingFlags.Public);
            if (cultureInfoPI != null && cultureInfoPI.PropertyType == typeof(CultureInfo) && cultureInfoPI.CanRead)
                return (CultureInfo)cultureInfoPI.GetValue(null, null);
            else if (s_CultureInfoPI != null)
                return (CultureInfo)s_CultureInfoPI.GetValue(null, null);
            else
                return null;
        }

        /// <summary>
        /// Returns the first manifest name ending in resName plus ".resources", with that
        /// 10-character suffix removed. For example, ".MyLib.de" matches "App.MyLib.de.resources"
        /// and gives "App.MyLib.de". Callers append ".resources" again to open the stream.
        /// </summary>
        private static string FindResourceName(Assembly assembly, string resName)
        {
            string[] res = assembly.GetManifestResourceNames();
            resName += ".resources";
            for (int i = 0; i < res.Length; i++)
                if (res[i].EndsWith(resName))
                    return res[i].Substring(0, res[i].Length - 10);
            return null;
        }

        /// <summary>
        /// Follows the same fallback as GetCurrentCulture: the type's own ResourceManager first,
        /// then the one from the startup Strings class, else null.
        /// </summary>
        private static void GetInfo(Type stringsType, out ResourceManager userResourceManager)
        {
            PropertyInfo resourceManagerPI = stringsType.GetProperty(c_ResourceManagerPropertyName, BindingFlags.Static | BindingFlags.Public);
            if (resourceManagerPI != null && resourceManagerPI.PropertyType == typeof(ResourceManager) && resourceManagerPI.CanRead)
                userResourceManager = (ResourceManager)resourceManagerPI.GetValue(null, null);
            else if (s_ResourceManagerPI != null)
                userResourceManager = (ResourceManager)s_ResourceManagerPI.GetValue(null, null);
            else
                userResourceManager = null;
        }

        /// <summary>
        /// Returns null for an invalid culture name, and swallows every loading failure as null, so
        /// callers only test for null.
        /// </summary>
        private static Assembly GetSatelliteAssembly(Assembly assembly, string cultureName)
        {
            CultureInfo ci = GetCulture(cultureName);
            if (ci == null)
                return null;

            Assembly satelliteAssembly;
            if (s_InternalGetSatelliteAssemblyMI == null)
            {
                try
                {
                    satelliteAssembly = assembly.GetSatelliteAssembly(ci);
                }
                catch // Can throw FileNotFoundException.
                {
                    satelliteAssembly = null;
                }
            }
            else if (s_UseOldInternalGetSatelliteAssembly)
            {
                try
                {
                    // Passes three arguments, which differs from the five-parameter signature
                    // looked up in BuildInternalSatelliteAssemblyMethodInfoExt.
                    satelliteAssembly = (Assembly)s_InternalGetSatelliteAssemblyMI.Invoke(assembly, new object[] {ci, null, false});
                }
                catch
                {
                    satelliteAssembly = null;
                }
            }
            else
            {
                // The satellite is requested under the assembly's simple name plus ".resources",
                // for example "MyLib.resources".
                string simpleName = s_GetSimpleNameMI.Invoke(assembly, null) as string;
                if (string.IsNullOrEmpty(simpleName))
                    return null;

                try
                {
                    // Uses the first value Enum.GetValues returns, which sorts values by their
                    // underlying number.
                    object nullCrawlMark = Enum.GetValues(s_StackCrawlMarkType).GetValue(0);
                    object[] parameters = new object[] {simpleName + ".resources", ci, null, false, nullCrawlMark};
                    satelliteAssembly = (Assembly)s_InternalGetSatelliteAssemblyMI.Invoke(assembly, parameters);
                }
                catch
                {
                    satelliteAssembly = null;
                }
            }

            return satelliteAssembly;
        }

        /// <summary>
        /// Searches only the given assembly, with the culture as a prefix. Culture "de" and name
        /// "A.Strings" look for a manifest name ending "de.A.Strings.resources"; an empty culture
        /// searches for the bare name.
        /// </summary>
        private static Stream GetC1BuiltinResourceStream(string resourceName, Assembly assembly, string cultureName)
        {
            string stringToSearch = resourceName;
            if (!string.IsNullOrEmpty(cultureName))
                stringToSearch = cultureName + "." + stringToSearch;
            string fullResourceName = FindResourceName(assembly, stringToSearch);
            if (fullResourceName == null)
                return null;
            else
                return assembly.GetManifestResourceStream(fullResourceName + ".resources");
        }

        /// <summary>
        /// Looks for a name ending in "." + resourceName + "." + culture, in the given assembly
        /// unless searchInSatelliteOnly is set, and then in that culture's satellite assembly.
        /// </summary>
        private static Stream GetResourceStream(string resourceName, Assembly assembly, string cultureName, bool searchInSatelliteOnly)
        {
            string stringToSearch = "." + resourceName;
            if (!string.IsNullOrEmpty(cultureName))
                stringToSearch = stringToSearch + "." + cultureName;

            Stream resStream = null;
            if (!searchInSatelliteOnly)
            {
                string fullResourceName = FindResourceName(assembly, stringToSearch);
                if (fullResourceName != null)
                {
                    // Walks back from just before the matched suffix to the previous dot, to
                    // isolate the segment that precedes it. For "App.zh.MyLib.de" with suffix
                    // ".MyLib.de", start goes from 5 down to 3 and partial is "zh". With no
                    // earlier dot, start reaches -1 and partial is the whole prefix.
                    int start = fullResourceName.Length - stringToSearch.Length - 1;
                    while (start >= 0 && fullResourceName[start] != '.')
                        start--;

                    string partial = fullResourceName.Substring(start + 1, fullResourceName.Length - stringToSearch.Length - 1 - start);

                    // A main-assembly match is ignored when that preceding segment is zh, ko or ja
                    // in any case, and the satellite search below runs instead.
                    if (string.Compare(partial, "zh", true) == 0 || string.Compare(partial, "ko", true) == 0 || string.Compare(partial, "ja", true) == 0)
                        resStream = null;
                    else
                        resStream = assembly.GetManifestResourceStream(fullResourceName + ".resources");
                }
            }

            // Runs when the main assembly had no match, when its match was rejected, or when only
            // satellites are searched.
            if (resStream == null)
            {
                Assembly satelliteAssembly = GetSatelliteAssembly(assembly, cultureName);
                if (satelliteAssembly != null)
                {
                    string fullResourceName = FindResourceName(satelliteAssembly, stringToSearch);
                    if (fullResourceName != null)
                        resStream = satelliteAssembly.GetManifestResourceStream(fullResourceName + ".resources");
                }
            }

            return resStream;
        }

        /// <summary>
        /// Caches per strings type and culture. A cached null returns at once because TryGetValue
        /// still succeeds. cultureName must not be null, since it is used as a dictionary key.
        /// </summary>
        private static ResourceSet GetC1BuiltinResourceSet(Type stringsType, string cultureName)
        {
            lock (s_C1BuiltinResourceSets)
            {
                ResourceSet res;
                Dictionary<string, ResourceSet> cultures;
                if (s_C1BuiltinResourceSets.TryGetValue(stringsType, out cultures))
                {
                    if (cultures.TryGetValue(cultureName, out res))
                        return res;
                }
                else
                {
                    cultures = new Dictionary<string, ResourceSet>();
                    s_C1BuiltinResourceSets.Add(stringsType, cultures);
                }

                // The resource is named after the strings type's full name and read from that
                // type's own assembly.
                Stream resStream = GetC1BuiltinResourceStream(stringsType.FullName, stringsType.Assembly, cultureName);
                if (resStream == null)
                {
                    cultures.Add(cultureName, null);
                    return null;
                }

                res = new ResourceSet(resStream);
                cultures.Add(cultureName, res);
                return res;
            }
        }

        /// <summary>
        /// Works like GetC1BuiltinResourceSet but reads only satellite assemblies of the strings
        /// type's assembly.
        /// </summary>
        private static ResourceSet GetC1LocalizableResourceSet(Type stringsType, string cultureName)
        {
            lock (s_C1LocalizableResourceSets)
            {
                ResourceSet res;
                Dictionary<string, ResourceSet> cultures;
                if (s_C1LocalizableResourceSets.TryGetValue(stringsType, out cultures))
                {
                    if (cultures.TryGetValue(cultureName, out res))
                        return res;
                }
                else
                {
                    cultures = new Dictionary<string, ResourceSet>();
                    s_C1LocalizableResourceSets.Add(stringsType, cultures);
                }

                Stream resStream = GetResourceStream(stringsType.FullName, stringsType.Assembly, cultureName, true);
                if (resStream == null)
                {
                    cultures.Add(cultureName, null);
                    return null;
                }

                res = new ResourceSet(resStream);
                cultures.Add(cultureName, res);
                return res;
            }
        }

        /// <summary>
        /// Reads resources embedded in the entry assembly. The culture chain passes an empty name
        /// here for the invariant culture, which matches resources without a culture suffix.
        /// </summary>
        private static ResourceSet GetDefaultResourceSet(Type stringsType, string cultureName)
        {
            lock (s_ResourceSets) // Dictionary is not thread-safe.
            {
                ResourceSet res;
                Dictionary<string, ResourceSet> cultures;
                if (s_ResourceSets.TryGetValue(stringsType, out cultures))
                {
                    if (cultures.TryGetValue(cultureName, out res))
                        return res;
                }
                else
                {
                    cultures = new Dictionary<string, ResourceSet>();
                    s_ResourceSets.Add(stringsType, cultures);
                }

                Assembly callingAssembly = Assembly.GetEntryAssembly();
                // Without an entry assembly nothing is cached, so the lookup is tried again on the
                // next call.
                if (callingAssembly == null)
                    return null;

                // Resources named after the simple name of the strings type's assembly are tried
                // first, then ones named after the type's full name.
                Stream resStream = GetResourceStream(stringsType.Assembly.GetName().Name, callingAssembly, cultureName, false);
                if (resStream == null)
                {
                    resStream = GetResourceStream(stringsType.FullName, callingAssembly, cultureName, false);
                    if (resStream == null)
                    {
                        cultures.Add(cultureName, null);
                        return null;
                    }
                }

                res = new ResourceSet(resStream);
                cultures.Add(cultureName, res);
                return res;
            }
        }

        /// <summary>
        /// Gives the next culture to try, or null at the end of the chain. For example, "de-DE"
        /// gives "de", "de" gives "" (invariant), and "" gives null because the invariant culture
        /// is its own parent. An unknown name also gives null.
        /// </summary>
        private static string GetParentCulture(string cultureName)
        {
            if (cultureName == "zh")
                return CultureInfo.InvariantCulture.Name; // this is a special case because zh's parent is actually zh-Hans; we cannot let the user manage resources in zh-Hans because there's no shortname for it in .NET 3.x
            CultureInfo ci = GetCulture(cultureName);
            if (ci == null)
                return null;

            CultureInfo parent = ci.Parent;
            if (ci.Equals(parent))
                return null;

            // This allows GetDefaultResourceSet to be called to run the ResourceManager.GetString for the original shortname if the name of the current culture is long.
            if (parent == CultureInfo.InvariantCulture && ci.Name.StartsWith("zh-"))
                return "zh";

            return parent.Name;
        }

        /// <summary>
        /// Returns the value of the first instance field, then property, public or not, whose name
        /// matches memberName. A leading "m_" is ignored, so field "m_Items" matches "Items". The
        /// result is null if nothing matches.
        /// </summary>
        private static object GetNestedObject(object c, string memberName)
        {
            Type type = c.GetType();

            // fields
            FieldInfo[] fis = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (FieldInfo fi in fis)
            {
                string name = fi.Name;
                if (name.StartsWith("m_"))
                    name = name.Substring(2);
                if (name == memberName)
                    return fi.GetValue(c);
            }

            // properties
            PropertyInfo[] pis = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (PropertyInfo pi in pis)
            {
                string name = pi.Name;
                if (name.StartsWith("m_"))
                    name = name.Substring(2);
                if (name == memberName)
                    return pi.GetValue(c, null);
            }

            return null;
        }

        /// <summary>
        /// Sets only a public writable instance property with exactly this name, and does nothing
        /// if there is none. The value is passed without conversion, so the property must accept it
        /// as given.
        /// </summary>
        private static void SetPropertyValue(object c, string memberName, object value)
        {
            Type type = c.GetType();

            // we work only with properties that can be set
            PropertyInfo[] pis = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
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

        /// <summary>
        /// When set to true, only the 'orginal' language is used and no resources specified by the user at run time as files inside the
        /// "C1LocalizedResources" folder are used. This is useful, for example, when showing the demos in the installer.
        /// WARNING: Don't forget to reset to false or you this may keep the rest of the application to behave as expected.
        /// </summary>
        public static bool SkipUserResources
        {
            // The flag is a single static shared by all callers. It skips the ResourceManager and
            // entry-assembly files in both GetCustomString and LocalizeControl, while C1 resources
            // are still searched.
            get { return s_SkipUserResources; }
            set { s_SkipUserResources = value; }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Resource names are URIs and shouldn't be localized.")]
        public static string GetCustomString(Type stringsType, string resourceName, string defaultValue)
        {
            // The culture may be null here; see GetCurrentCulture.
            return GetCustomString(stringsType, resourceName, defaultValue, GetCurrentCulture(stringsType));
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Resource names are URIs and shouldn't be localized.")]
        public static string GetCustomString(Type stringsType, string resourceName, string defaultValue, CultureInfo culture)
        {
            string str = null;
            string cn;
            string cultureName = culture == null ? null : culture.Name;

            ResourceManager rm;
            GetInfo(stringsType, out rm);

            // Try resources defined by user at run-time.
            if (!SkipUserResources)
            {
                // Try to get it using ResourceManager.GetString(), that can work with satellite assemblies and a lot of other stuff .
                if (rm != null)
                {
                    try
                    {
                        // With a null culture, ResourceManager uses the current UI culture. Any
                        // exception, such as missing resources, is treated as no match.
                        str = rm.GetString(resourceName, culture);
                    }
                    catch
                    {
                        str = null;
                    }

                    if (str != null)
                        return str;
                }

                // Look for user supplied resources files.
                cn = cultureName;
                if (cn != null)
                {
                    // This loop includes the invariant culture, because it runs until
                    // GetParentCulture returns null.
                    for (; cn != null; cn = GetParentCulture(cn))
                    {
                        ResourceSet rs = GetDefaultResourceSet(stringsType, cn);
                        if (rs != null)
                        {
                            str = rs.GetString(resourceName);
                            if (str != null)
                                return str;
                        }
                    }
                }
            }

            // Look for C1 localized resources.
            cn = cultureName;
            // This loop stops before the invariant culture because empty names end it. For each
            // culture the satellite resources are tried before the built-in ones.
            for (; str == null && !string.IsNullOrEmpty(cn); cn = GetParentCulture(cn))
            {
                ResourceSet rs = GetC1LocalizableResourceSet(stringsType, cn);
                if (rs == null) // Look for C1 builtin resources.
                    rs = GetC1BuiltinResourceSet(stringsType, cn);
                if (rs != null)
                    str = rs.GetString(resourceName);
            }

            // defaultValue may be null, and C1CategoryAttribute depends on getting that null back.
            if (str != null)
                return str;
            else
                return defaultValue;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Resource names are URIs and shouldn't be localized.")]
        public static string GetString(Type type, string resourceName, string defaultValue, CultureInfo culture)
        {
            // A null culture is replaced by the strings type's current culture rather than passed
            // on as null.
            if (culture == null)
                return GetCustomString(type, resourceName, defaultValue);
            else
                return GetCustomString(type, resourceName, defaultValue, culture);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Resource names are URIs and shouldn't be localized.")]
        public static string GetString(MethodBase mi, string defaultValue)
        {
            // Drops the first four characters of the method name, so the name must be at least
            // four long. A getter "get_NotFound" on nested class Strings.Errors gives key
            // "Errors.NotFound": each nested type's name is prefixed, and the outermost type
            // becomes the strings type.
            StringBuilder sb = new StringBuilder(mi.Name.Substring(4));
            Type declaringType = mi.DeclaringType;
            while (declaringType.DeclaringType != null)
            {
                sb.Insert(0, ".");
                sb.Insert(0, declaringType.Name);
                declaringType = declaringType.DeclaringType;
            }

            return GetCustomString(declaringType, sb.ToString(), defaultValue);
        }

        public static void LocalizeControl(Type stringsType, Control control, Type type, CultureInfo culture)
        {
            // The key prefix is "Forms." plus the type's simple name, for example
            // "Forms.FindDialog".
            LocalizeControl(stringsType, control, "Forms." + type.Name, culture);
        }

        public static void LocalizeControl(Type stringsType, Control control, Type type)
        {
            LocalizeControl(stringsType, control, "Forms." + type.Name);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Implementation uses literals to be fast.")]
        public static void LocalizeControl(Type stringsType, Control control, string resourceStringsPrefix, CultureInfo culture)
        {
            // Without a culture there is no chain to walk, so the control is left unchanged.
            if (culture == null)
                return;

            ResourceManager rm;
            GetInfo(stringsType, out rm);

            // Store all found resources to avoid to override them when culture's parent change.
            Dictionary<string, string> found = new Dictionary<string, string>();
            // The trailing dot keeps prefix "Forms.Find" from matching keys of "Forms.FindDialog".
            resourceStringsPrefix += ".";

            // Try enumerating ResourceSets with full culture name, then with the parent culture name and so forth.
            string cultureName;
            if (!SkipUserResources)
            {
                // Look for user resources dynamically added to ResourceManager.
                ResourceManager runtimeResourceManager = rm;
                if (runtimeResourceManager != null)
                {
                    cultureName = culture.Name;
                    do
                    {
                        CultureInfo c = GetCulture(cultureName);
                        if (c != null)
                        {
                            // Parents are walked here by hand, so the ResourceManager is asked for
                            // this culture only (tryParents false). The set may be created on
                            // demand.
                            ResourceSet resourceSet = runtimeResourceManager.GetResourceSet(c, true, false);
                            if (resourceSet != null)
                                foreach (DictionaryEntry entry in resourceSet)
                                {
                                    string key = entry.Key as string;
                                    if (key != null)
                                    {
                                        string value = entry.Value as string;
                                        if (value != null)
                                        {
                                            if (key.StartsWith(resourceStringsPrefix) && !found.ContainsKey(key))
                                                found.Add(key, value);
                                        }
                                    }
                                }
                        }

                        cultureName = GetParentCulture(cultureName);
                    } while (!string.IsNullOrEmpty(cultureName));
                }

                // Look for user resources defined as files.
                cultureName = culture.Name;
                // Like GetCustomString, the file loop includes the invariant culture and the C1
                // loop below does not.
                for (; cultureName != null; cultureName = GetParentCulture(cultureName))
                {
                    ResourceSet resourceSet = GetDefaultResourceSet(stringsType, cultureName);
                    if (resourceSet != null)
                    {
                        foreach (DictionaryEntry entry in resourceSet)
                        {
                            string key = entry.Key as string;
                            if (key == null)
                                continue;
                            string value = entry.Value as string;
                            if (value == null)
                                continue;
                            if (key.StartsWith(resourceStringsPrefix) && !found.ContainsKey(key))
                                found.Add(key, value);
                        }
                    }
                }
            }

            // Look for C1 localized resources.
            cultureName = culture.Name;
            for (; !string.IsNullOrEmpty(cultureName); cultureName = GetParentCulture(cultureName))
            {
                ResourceSet resourceSet = GetC1LocalizableResourceSet(stringsType, cultureName);
                if (resourceSet == null)
                    resourceSet = GetC1BuiltinResourceSet(stringsType, cultureName); // Look for C1 builtin resources. 
                if (resourceSet != null)
                {
                    foreach (DictionaryEntry entry in resourceSet)
                    {
                        string key = entry.Key as string;
                        if (key == null)
                            continue;
                        string value = entry.Value as string;
                        if (value == null)
                            continue;
                        if (key.StartsWith(resourceStringsPrefix) && !found.ContainsKey(key))
                            found.Add(key, value);
                    }
                }
            }

            // Now localize the controls.
            int start = resourceStringsPrefix.Length;
            foreach (KeyValuePair<string, string> pair in found)
            {
                // For key "Forms.FindDialog.btnOk.Text", stripping the prefix leaves "btnOk.Text".
                // GetNestedObject then finds btnOk on the control, and SetPropertyValue sets its
                // Text.
                string resName = pair.Key.Substring(start);
                string resValue = pair.Value;

                string[] res = resName.Split('.');
                if (res.Length == 0)
                    continue;

                // Find nested object.
                Object c = control;
                // Every segment except the last is resolved, and the walk stops at the first
                // segment that resolves to null.
                for (int i = 0; i < res.Length - 1 && c != null; c = GetNestedObject(c, res[i]), i++) ;

                // Set property value, only if the property has been found (i.e. the user may have specified a non-existing property in the resource manager).
                if (c != null)
                    SetPropertyValue(c, res[res.Length - 1], resValue);
            }
        }

        public static void LocalizeControl(Type stringsType, Control control, string resourceStringsPrefix)
        {
            // A null current culture makes this a no-op.
            LocalizeControl(stringsType, control, resourceStringsPrefix, GetCurrentCulture(stringsType));
        }
    }
}
