/*
 * Looks up localized strings for a given "strings" type and applies localized text to Windows
 * Forms controls and to property-grid descriptions and categories. The static constructor of
 * StringsManager searches the executing assembly for a class named Strings with readable public
 * static ResourceManager and UICulture properties. That class serves as a fallback whenever a
 * passed strings type lacks those properties. GetCustomString and LocalizeControl search the same
 * sources in the same order: the type's ResourceManager, then entry-assembly resources (both
 * skipped when SkipUserResources is set), then the type's own satellite or built-in resources.
 * Resource sets are cached per type and culture in three locked dictionaries, with misses recorded
 * as null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.ComponentModel;
using C1.Win.Localization;
using System.IO;
using System.Windows.Forms;

namespace C1.Win.Localization
{
    /// <summary>
    /// Carries end-user localization options for a class, property or field: property names,
    /// excluded members, an exclude flag, a description, and a strings type with a key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
	class EndUserLocalizeOptionsAttribute : System.Attribute
	{
        string[] _properties;
        string[] _excludedMembers;
        bool _exclude;
		string _description;
        System.Type _stringsType;
        string _key;

		public EndUserLocalizeOptionsAttribute()
		{
		}

		public EndUserLocalizeOptionsAttribute(params string[] properties)
		{
			_properties = properties;
		}

		public EndUserLocalizeOptionsAttribute(bool exclude)
		{
			_exclude = exclude;
		}

		public string[] Properties
		{
			get
			{
				return _properties;
			}
		}

		public string[] ExcludedMembers
		{
			get
			{
				return _excludedMembers;
			}
			set
			{
				_excludedMembers = value;
			}
		}

        public bool Exclude
        {
			get
			{
				return _exclude;
			}
        } 

		/// <summary>
		/// Never returns null; an unset or null description reads as an empty string.
		/// </summary>
		public string Description
		{
			get
			{
				if (_description != null)
				{
					return _description;
				}
				return string.Empty;
			}
			set
			{
				_description = value;
			}
		}

        public System.Type StringsType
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

    [global::SmartAssembly.Attributes.DoNotObfuscateType]
	[System.AttributeUsage(System.AttributeTargets.All)]
	internal class C1DescriptionAttribute :
		DescriptionAttribute
	{
		private Type _stringsType;
		private string _key;

        /// <summary>
        /// The key must be non-empty and the strings type non-null; the description is kept in
        /// DescriptionValue and serves as the fallback text when no resource is found.
        /// </summary>
        public C1DescriptionAttribute(Type stringsType, string key, string description)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new System.ArgumentNullException("key");
            }
            if (stringsType == null)
            {
                throw new System.ArgumentException("stringsType");
            }
            _stringsType = stringsType;
            _key = key;
            DescriptionValue = description;
        }

		/// <summary>
		/// Looks up "Attributes.Description.&lt;key&gt;" on every read, without caching.
		/// GetCustomString returns the description when no resource matches, so the key is returned
		/// only if both are null or empty. For example, key "Size" with a null description and no
		/// resource gives "Size".
		/// </summary>
		public override string Description
		{
			get
			{
				string str = StringsManager.GetCustomString(_stringsType, "Attributes.Description." + _key, DescriptionValue);
				if (!string.IsNullOrEmpty(str))
				{
					return str;
				}
				return _key;
			}
		}

	}

    [global::SmartAssembly.Attributes.DoNotObfuscateType]
	[System.AttributeUsage(System.AttributeTargets.All)]
	internal class C1CategoryAttribute :
		CategoryAttribute
	{
		private Type _stringsType;
		private string _value;
		private string _defaultValue;

		/// <summary>
		/// The category name goes to the base as its value; no default is stored, so a missing
		/// resource falls through to the base lookup.
		/// </summary>
		public C1CategoryAttribute(Type stringsType, string categoryName)
			:
            base(categoryName)
		{
			if (stringsType == null)
			{
				throw new System.ArgumentException("stringsType");
			}
			_stringsType = stringsType;
		}

		/// <summary>
		/// The key becomes the base category value used in the resource name, and categoryName is
		/// the text returned when no resource matches.
		/// </summary>
		public C1CategoryAttribute(Type stringsType, string key, string categoryName)
			:
            base(key)
		{
            if (stringsType == null)
			{
				throw new System.ArgumentException("stringsType");
			}
			_stringsType = stringsType;
			_defaultValue = categoryName;
		}

		/// <summary>
		/// The first result is cached in _value, so later culture changes are not reflected. The
		/// lookup order is "Attributes.Category.&lt;value&gt;" with the stored default, then the
		/// base CategoryAttribute lookup, then the raw value itself.
		/// </summary>
		protected override string GetLocalizedString(string value)
		{
			if (_value != null)
			{
				return _value;
			}
			_value = StringsManager.GetCustomString(_stringsType, "Attributes.Category." + value, _defaultValue);
			if (_value == null)
			{
				_value = base.GetLocalizedString(value);
				if (_value == null)
				{
					_value = value;
				}
			}
			return _value;
		}
	}

    [global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal static class StringsManager
	{

		/// <summary>
		/// Member and class names matched by reflection, both in the static constructor and for
		/// each strings type passed in.
		/// </summary>
		internal const string c_ResourceManagerPropertyName = "ResourceManager";
		internal const string c_UICulturePropertyName = "UICulture";
        public const string c_LocalizeFolderName = "C1LocalizedResources";
        internal const string c_StringsClassName = "Strings";

		/// <summary>
		/// True when Assembly.InternalGetSatelliteAssembly(CultureInfo, Version, bool) was found.
		/// False means the RuntimeAssembly variant, which needs a simple name and a stack-crawl
		/// mark, is used if it was found.
		/// </summary>
		static bool s_UseOldInternalGetSatelliteAssembly;
		static System.Reflection.MethodInfo s_InternalGetSatelliteAssemblyMI;
		static Type s_StackCrawlMarkType;
		static Type s_StackCrawlMarkTypeRef;
		static System.Reflection.MethodInfo s_GetSimpleNameMI;

		/// <summary>
		/// Caches keyed by strings type and then culture name. A null entry records that no stream
		/// was found, so the search is not repeated. The three dictionaries hold entry-assembly,
		/// satellite-only and culture-prefixed built-in resources, in that order.
		/// </summary>
		static Dictionary<Type, Dictionary<string, System.Resources.ResourceSet>> s_ResourceSets;
		static Dictionary<Type, Dictionary<string, System.Resources.ResourceSet>> s_C1LocalizableResourceSets;
		static Dictionary<Type, Dictionary<string, System.Resources.ResourceSet>> s_C1BuiltinResourceSets;
        static bool s_SkipUserResources;

		/// <summary>
		/// Fallback Strings class and its properties, read when a passed strings type has no usable
		/// UICulture or ResourceManager of its own.
		/// </summary>
		static Type s_StringsType;
		static System.Reflection.PropertyInfo s_CultureInfoPI;
		static System.Reflection.PropertyInfo s_ResourceManagerPI;

		static StringsManager()
		{
			s_InternalGetSatelliteAssemblyMI =
				typeof(System.Reflection.Assembly).GetMethod(
					"InternalGetSatelliteAssembly",
					System.Reflection.BindingFlags.Instance |
					System.Reflection.BindingFlags.NonPublic,
					null,
					new Type[] { typeof(System.Globalization.CultureInfo), typeof(System.Version), typeof(bool) },
					null);
			// The older internal method is missing, so the RuntimeAssembly form is looked up
			// instead.
			if (s_InternalGetSatelliteAssemblyMI == null)
			{
				BuildInternalSatelliteAssemblyMethodInfoExt();
				s_UseOldInternalGetSatelliteAssembly = false;
			}
			else
			{
				s_UseOldInternalGetSatelliteAssembly = true;
			}

			s_ResourceSets = new Dictionary<Type, Dictionary<string, System.Resources.ResourceSet>>();
			s_C1LocalizableResourceSets = new Dictionary<Type, Dictionary<string, System.Resources.ResourceSet>>();
			s_C1BuiltinResourceSets = new Dictionary<Type, Dictionary<string, System.Resources.ResourceSet>>();

			System.Reflection.Assembly assembly =
				System.Reflection.Assembly.GetExecutingAssembly();
			s_StringsType = null;
            Type[] types = null;
            // When some types fail to load, ex.Types still lists the loaded ones and holds null
            // for the failures, hence the null check below.
            try
            {
                types = assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException ex)
            {
                types = ex.Types;
            }
            catch(System.Exception)
            {
                throw;
            }
            // The first class named Strings whose ResourceManager and UICulture properties are
            // readable and correctly typed ends the search.
            foreach (Type type in types)
			{
				if (type != null && type.IsClass && (type.Name == c_StringsClassName))
				{
					s_ResourceManagerPI = type.GetProperty(c_ResourceManagerPropertyName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
					if (s_ResourceManagerPI != null)
					{
						if (s_ResourceManagerPI.PropertyType == typeof(System.Resources.ResourceManager))
						{
							if (s_ResourceManagerPI.CanRead)
							{
								s_CultureInfoPI = type.GetProperty(c_UICulturePropertyName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
								if (s_CultureInfoPI != null)
								{
									if (s_CultureInfoPI.PropertyType == typeof(System.Globalization.CultureInfo))
									{
										if (s_CultureInfoPI.CanRead)
										{
											s_StringsType = type;
											break;
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Resolves the non-public StackCrawlMark enum and the RuntimeAssembly methods
		/// GetSimpleName and the five-argument InternalGetSatelliteAssembly. If any piece is
		/// missing, the method info ends up null and GetSatelliteAssembly falls back to the public
		/// API.
		/// </summary>
		private static void BuildInternalSatelliteAssemblyMethodInfoExt()
		{
            s_StackCrawlMarkType = typeof(System.Reflection.Assembly).Assembly.GetType("System.Threading.StackCrawlMark", false, true);
			if (s_StackCrawlMarkType != null)
			{
				s_StackCrawlMarkTypeRef = s_StackCrawlMarkType.MakeByRefType();
			}
			else
			{
				s_StackCrawlMarkTypeRef = null;
			}

			Type t = typeof(System.Reflection.Assembly).Assembly.GetType("System.Reflection.RuntimeAssembly", false);
			if ((t != null) && (s_StackCrawlMarkType != null) && (s_StackCrawlMarkTypeRef != null))
			{
				s_GetSimpleNameMI =
					t.GetMethod(
						"GetSimpleName",
						System.Reflection.BindingFlags.Instance |
						System.Reflection.BindingFlags.NonPublic,
						null,
						new Type[] { },
						null);
				
				// Marks the fifth parameter as by-reference, matching the ref StackCrawlMark in
				// the signature.
				System.Reflection.ParameterModifier pm = new System.Reflection.ParameterModifier(5);
				pm[4] = true;
				s_InternalGetSatelliteAssemblyMI =
					t.GetMethod(
						"InternalGetSatelliteAssembly",
						System.Reflection.BindingFlags.Instance |
						System.Reflection.BindingFlags.NonPublic,
						null,
						new Type[] { typeof(string), typeof(System.Globalization.CultureInfo), typeof(System.Version), typeof(bool), s_StackCrawlMarkTypeRef },
						new System.Reflection.ParameterModifier[] { pm });
			}
			else
			{
				s_InternalGetSatelliteAssemblyMI = null;
			}
		}

		
		/// <summary>
		/// Unknown or malformed names yield null instead of throwing; an empty name gives the
		/// invariant culture.
		/// </summary>
		private static System.Globalization.CultureInfo GetCulture(string cultureName)
		{
			try
			{
				return new System.Globalization.CultureInfo(cultureName);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Prefers the type's own static UICulture, then the fallback Strings class. A null result
		/// leaves GetCustomString with no culture name, which skips both of its culture walks.
		/// </summary>
		private static System.Globalization.CultureInfo GetCurrentCulture(Type stringsType)
		{
			System.Reflection.PropertyInfo pi1 = stringsType.GetProperty(c_UICulturePropertyName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
			if (pi1 != null)
			{
				if (pi1.PropertyType == typeof(System.Globalization.CultureInfo))
				{
					if (pi1.CanRead)
					{
						return (System.Globalization.CultureInfo)pi1.GetValue(null, null);
					}
				}
			}
			if (s_CultureInfoPI != null)
			{
				return (System.Globalization.CultureInfo)s_CultureInfoPI.GetValue(null, null);
			}
			return null;
		}

		/// <summary>
		/// Returns the first manifest name ending in resName + ".resources", with the ten-character
		/// ".resources" suffix removed. For example, "App.A.Strings.resources" searched with
		/// "A.Strings" gives "App.A.Strings". Only the suffix has to match, so any prefix
		/// qualifies.
		/// </summary>
		private static string FindResourceName(System.Reflection.Assembly assembly, string resName)
		{
			string[] names = assembly.GetManifestResourceNames();
			resName += ".resources";
			foreach (string name in names)
			{
				if (name.EndsWith(resName))
				{
					return (name.Substring(0, name.Length - 10));
				}
			}
			return null;
		}

		/// <summary>
		/// Uses the same preference as GetCurrentCulture and yields null when neither property
		/// exists.
		/// </summary>
		private static void GetInfo(Type stringsType, out System.Resources.ResourceManager userResourceManager)
		{
			System.Reflection.PropertyInfo pi3 = stringsType.GetProperty(c_ResourceManagerPropertyName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
			if (pi3 != null)
			{
				if (pi3.PropertyType == typeof(System.Resources.ResourceManager))
				{
					if (pi3.CanRead)
					{
						userResourceManager = (System.Resources.ResourceManager)pi3.GetValue(null, null);
						return;
					}
				}
			}
			if (s_ResourceManagerPI != null)
			{
				userResourceManager = (System.Resources.ResourceManager)s_ResourceManagerPI.GetValue(null, null);
				return;
			}
			userResourceManager = null;
		}

		/// <summary>
		/// Takes one of three paths: the public GetSatelliteAssembly when no internal method was
		/// found, the older three-argument internal method, or the RuntimeAssembly method. Any
		/// exception yields null, so a missing satellite is treated like absent resources.
		/// </summary>
		private static System.Reflection.Assembly GetSatelliteAssembly(System.Reflection.Assembly assembly, string cultureName)
		{
			System.Globalization.CultureInfo ci = GetCulture(cultureName);
			if (ci == null)
			{
				return null;
			}

			System.Reflection.Assembly satelliteAssembly;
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
			else
			{
				if (s_UseOldInternalGetSatelliteAssembly)
				{
					try
					{
                        satelliteAssembly = (System.Reflection.Assembly)s_InternalGetSatelliteAssemblyMI.Invoke(assembly, new object[] { ci, null, false });
					}
					catch
					{
						satelliteAssembly = null;
					}
				}
				else
				{
					string simpleName = s_GetSimpleNameMI.Invoke(assembly, null) as string;
					if (string.IsNullOrEmpty(simpleName))
					{
						return null;
					}
					try
					{
						// Passes the first value returned by Enum.GetValues as the by-ref
						// stack-crawl argument.
						object value = System.Enum.GetValues(s_StackCrawlMarkType).GetValue(0);
						object[] arr = new object[] { simpleName + ".resources", ci, null, false, value };
						satelliteAssembly = (System.Reflection.Assembly)s_InternalGetSatelliteAssemblyMI.Invoke(assembly, arr);
					}
					catch
					{
						satelliteAssembly = null;
					}
				}
			}
			return satelliteAssembly;
		}

		/// <summary>
		/// Built-in names are culture-prefixed. For culture "de" and type "A.Strings", this looks
		/// for a name ending in "de.A.Strings.resources"; with an empty culture it looks for
		/// "A.Strings.resources".
		/// </summary>
		private static System.IO.Stream GetC1BuiltinResourceStream(string resourceName, System.Reflection.Assembly assembly, string cultureName)
		{
			string resName = resourceName;
			if (!string.IsNullOrEmpty(cultureName))
			{
				resName = cultureName + "." + resName;
			}
			string fullResName = FindResourceName(assembly, resName);
			if (fullResName == null)
			{
				return null;
			}
			// Re-appends the suffix that FindResourceName removed.
			System.IO.Stream stream = assembly.GetManifestResourceStream(fullResName + ".resources");
			return stream;
		}

		/// <summary>
		/// Searches for names of the form ".&lt;resourceName&gt;.&lt;culture&gt;", first in the
		/// assembly itself unless searchInSatelliteOnly is set, then in that culture's satellite
		/// assembly.
		/// </summary>
		private static System.IO.Stream GetResourceStream(string resourceName, System.Reflection.Assembly assembly, string cultureName, bool searchInSatelliteOnly)
		{
			string resName = "." + resourceName;
			if (!string.IsNullOrEmpty(cultureName))
			{
				resName = resName + "." + cultureName;
			}

			System.IO.Stream stream = null;
			if (!searchInSatelliteOnly)
			{
				string fullResName = FindResourceName(assembly, resName);
				if (fullResName != null)
				{
					// Walks back from the character just before the matched suffix to the previous
					// dot to isolate the segment in front of it. For example, "App.zh" +
					// ".A.Strings.de" starts at index 5, stops at the dot at index 3, and extracts
					// "zh". Without a dot, n becomes -1 and the whole prefix is taken.
					int n = fullResName.Length - resName.Length - 1;
					while ((n >= 0) && (fullResName[n] != '.'))
					{
						n--;
					}
					string txt = fullResName.Substring(n + 1, fullResName.Length - resName.Length - 1 - n);
                    // A main-assembly match whose preceding segment is zh, ko or ja
                    // (case-insensitive) is ignored, leaving the satellite lookup below.
                    if (string.Compare(txt, "zh", true) != 0
						&& string.Compare(txt, "ko", true) != 0
						&& string.Compare(txt, "ja", true) != 0)
					{
						stream = assembly.GetManifestResourceStream(fullResName + ".resources");
					}
				}
			}
			if (stream == null)
			{
				System.Reflection.Assembly satelliteAssembly = GetSatelliteAssembly(assembly, cultureName);
				if (satelliteAssembly != null)
				{
					string fullResName = FindResourceName(satelliteAssembly, resName);
					if (fullResName != null)
					{
						stream = satelliteAssembly.GetManifestResourceStream(fullResName + ".resources");
					}
				}
			}
			return stream;
		}

		/// <summary>
		/// Holds the lock while the stream is opened, so concurrent callers for any type wait. A
		/// resource set is created once per type and culture and is kept afterwards.
		/// </summary>
		private static System.Resources.ResourceSet GetC1BuiltinResourceSet(Type stringsType, string cultureName)
		{
			System.Resources.ResourceSet rs;
			Dictionary<string, System.Resources.ResourceSet> rss;
			lock (s_C1BuiltinResourceSets)
			{
				if (s_C1BuiltinResourceSets.TryGetValue(stringsType, out rss))
				{
					if (rss.TryGetValue(cultureName, out rs))
					{
						return rs;
					}
				}
				else
				{
					rss = new Dictionary<string, System.Resources.ResourceSet>();
					s_C1BuiltinResourceSets.Add(stringsType, rss);
				}
				System.IO.Stream stream = GetC1BuiltinResourceStream(stringsType.FullName, stringsType.Assembly, cultureName);
				if (stream == null)
				{
					rss.Add(cultureName, null);
					return null;
				}
				rs = new System.Resources.ResourceSet(stream);
				rss.Add(cultureName, rs);
				return rs;
			}
		}

        /// <summary>
        /// Same caching as the built-in variant, but searches satellite assemblies only.
        /// </summary>
        private static System.Resources.ResourceSet GetC1LocalizableResourceSet(Type stringsType, string cultureName)
		{
			System.Resources.ResourceSet rs;
			Dictionary<string, System.Resources.ResourceSet> rss;
			lock (s_C1LocalizableResourceSets)
			{
				if (s_C1LocalizableResourceSets.TryGetValue(stringsType, out rss))
				{
					if (rss.TryGetValue(cultureName, out rs))
					{
						return rs;
					}
				}
				else
				{
					rss = new Dictionary<string, System.Resources.ResourceSet>();
					s_C1LocalizableResourceSets.Add(stringsType, rss);
				}
				
                System.IO.Stream stream = GetResourceStream(stringsType.FullName, stringsType.Assembly, cultureName, true);
				if (stream == null)
				{
					rss.Add(cultureName, null);
					return null;
				}
				rs = new System.Resources.ResourceSet(stream);
				rss.Add(cultureName, rs);
				return rs;
			}
		}

		/// <summary>
		/// Reads resources from the application's entry assembly. It first tries a resource named
		/// after the strings type's assembly simple name, then one named after the type's full
		/// name.
		/// </summary>
		private static System.Resources.ResourceSet GetDefaultResourceSet(Type stringsType, string cultureName)
		{
			System.Resources.ResourceSet rs;
			Dictionary<string, System.Resources.ResourceSet> rss;
			lock (s_ResourceSets)
			{
				if (s_ResourceSets.TryGetValue(stringsType, out rss))
				{
					if (rss.TryGetValue(cultureName, out rs))
					{
						return rs;
					}
				}
				else
				{
					rss = new Dictionary<string, System.Resources.ResourceSet>();
					s_ResourceSets.Add(stringsType, rss);
				}
				System.Reflection.Assembly assembly = System.Reflection.Assembly.GetEntryAssembly();
				// Without an entry assembly it returns null without recording a miss, so every
				// later call repeats this check.
				if (assembly == null)
				{
					return null;
				}
				System.IO.Stream stream = GetResourceStream(stringsType.Assembly.GetName().Name, assembly, cultureName, false);
				if (stream == null)
				{
					stream = GetResourceStream(stringsType.FullName, assembly, cultureName, false);
					if (stream == null)
					{
						rss.Add(cultureName, null);
						return null;
					}
				}
				rs = new System.Resources.ResourceSet(stream);
				rss.Add(cultureName, rs);
				return rs;
			}
		}

		/// <summary>
		/// Yields the next culture in the fallback chain, or null at the top or for an unknown
		/// name. "zh" maps to the invariant name "", whose parent is itself, so it gives null next.
		/// For example, "de-AT" leads to "de", then "", then null.
		/// </summary>
		private static string GetParentCulture(string cultureName)
		{
			if (cultureName == "zh")
			{
                return System.Globalization.CultureInfo.InvariantCulture.Name;
			}
			System.Globalization.CultureInfo ci = GetCulture(cultureName);
			if (ci == null)
			{
				return null;
			}
			System.Globalization.CultureInfo pci = ci.Parent;
			if (ci.Equals(pci))
			{
				return null;
			}
            // A "zh-" culture whose parent is invariant gets "zh" inserted as an intermediate
            // step.
            if (pci == System.Globalization.CultureInfo.InvariantCulture
				&& ci.Name.StartsWith("zh-"))
			{
				return "zh";
			}
			return pci.Name;
		}

		/// <summary>
		/// Matches instance fields first, then properties, of any visibility, comparing names after
		/// dropping a leading "m_". The first match wins, and null means the member is absent.
		/// </summary>
		private static object GetNestedObject(object c, string memberName)
		{
			Type t = c.GetType();
			foreach (System.Reflection.FieldInfo fi in t.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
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
			foreach (System.Reflection.PropertyInfo pi in t.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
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
		/// Sets only a public writable instance property with exactly this name; when none matches,
		/// nothing happens.
		/// </summary>
		private static void SetPropertyValue(object c, string memberName, object value)
		{
			System.Reflection.PropertyInfo[] pis = c.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
			foreach (System.Reflection.PropertyInfo pi in pis)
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
				break;
			}
		}

		/// <summary>
		/// A process-wide switch. When true, both lookups skip the ResourceManager and the
		/// entry-assembly resources.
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

		public static string GetCustomString(System.Type stringsType, string resourceName, string defaultValue)
		{
			return GetCustomString(stringsType, resourceName, defaultValue, GetCurrentCulture(stringsType));
		}
		/// <summary>
		/// Returns the first hit from three sources in order: the user ResourceManager (exceptions
		/// swallowed), entry-assembly resources walked from the culture down to invariant, then the
		/// type's own resources. The default is returned last and may be null.
		/// </summary>
		public static string GetCustomString(System.Type stringsType, string resourceName, string defaultValue, System.Globalization.CultureInfo culture)
		{
			string result = null;
			string cultureName;
			string currentCultureName = (culture == null) ? null : culture.Name;

			System.Resources.ResourceManager userResourceManager;
			GetInfo(stringsType, out userResourceManager);

			if (!SkipUserResources)
			{
				if (userResourceManager != null)
				{
					try
					{
						result = userResourceManager.GetString(resourceName, culture);
					}
					catch
					{
						result = null;
					}
					if (result != null)
					{
						return result;
					}
				}
				// Includes the invariant name "" because the loop stops only on null.
				cultureName = currentCultureName;
				while (cultureName != null)
				{
					System.Resources.ResourceSet rs = GetDefaultResourceSet(stringsType, cultureName);
					if (rs != null)
					{
						result = rs.GetString(resourceName);
						if (result != null)
						{
							return result;
						}
					}
					cultureName = GetParentCulture(cultureName);
				}
			}

			cultureName = currentCultureName;
            // Stops at the empty name, so the type's own invariant resources are never searched.
            // The built-in set is consulted only when no satellite set exists for that culture,
            // not when a key is missing from the satellite set.
            while ((result == null) && (cultureName != null) && (cultureName != string.Empty))
			{
				System.Resources.ResourceSet rs = GetC1LocalizableResourceSet(stringsType, cultureName);
				if (rs == null)
				{
					rs = GetC1BuiltinResourceSet(stringsType, cultureName);
				}
				if (rs != null)
				{
					result = rs.GetString(resourceName);
				}
				cultureName = GetParentCulture(cultureName);
			}
			if (result != null)
			{
				return result;
			}
			return defaultValue;
		}

        /// <summary>
        /// A null culture means the strings type's current UICulture.
        /// </summary>
        public static string GetString(Type type, string resourceName, string defaultValue, System.Globalization.CultureInfo culture)
        {
            if (culture == null)
            {
                return GetCustomString(type, resourceName, defaultValue);
            }
            return GetCustomString(type, resourceName, defaultValue, culture);
        }

		/// <summary>
		/// Builds the key from the method name minus its first four characters, prefixed by the
		/// names of the enclosing nested types, and uses the outermost type as the strings type.
		/// For example, "get_Ok" in Strings.Buttons gives "Buttons.Ok", looked up on Strings.
		/// </summary>
		public static string GetString(System.Reflection.MethodBase mi, string defaultValue)
		{
			StringBuilder sb = new StringBuilder(mi.Name.Substring(4));
			Type t = mi.DeclaringType;
			while (t.DeclaringType != null)
			{
				sb.Insert(0, ".");
				sb.Insert(0, t.Name);
				t = t.DeclaringType;
			}
			return GetCustomString(t, sb.ToString(), defaultValue);
		}

		/// <summary>
		/// The key prefix is "Forms." followed by the type's simple name.
		/// </summary>
		public static void LocalizeControl(Type stringsType, System.Windows.Forms.Control control, Type type, System.Globalization.CultureInfo culture)
		{
			LocalizeControl(stringsType, control, "Forms." + type.Name, culture);
		}

		public static void LocalizeControl(Type stringsType, System.Windows.Forms.Control control, Type type)
		{
			LocalizeControl(stringsType, control, "Forms." + type.Name);
		}

		/// <summary>
		/// Does nothing for a null culture. It collects every key that starts with the prefix plus
		/// ".", and the earlier sources win because later duplicates are not added. It then sets
		/// each value on the member path named by the rest of the key.
		/// </summary>
		public static void LocalizeControl(Type stringsType, System.Windows.Forms.Control control, string resourceStringsPrefix, System.Globalization.CultureInfo culture)
		{
			if (culture == null)
			{
				return;
			}
			System.Resources.ResourceManager userResourceManager;
			GetInfo(stringsType, out userResourceManager);

			Dictionary<string, string> allResources = new Dictionary<string, string>();
			resourceStringsPrefix += ".";

			if (!SkipUserResources)
			{
				// user define localization
				System.Resources.ResourceManager rm = userResourceManager;
				if (rm != null)
				{
					string cultureName = culture.Name;
					do
					{
						System.Globalization.CultureInfo ci = GetCulture(cultureName);
						if (ci != null)
						{
							// Loads each level without automatic parent fallback, because the loop
							// walks the parents itself and stops before the invariant level.
							System.Resources.ResourceSet rs = rm.GetResourceSet(ci, true, false);
							if (rs != null)
							{
								foreach (DictionaryEntry de in rs)
								{
									string key = de.Key as string;
									if (key != null)
									{
										string value = de.Value as string;
										if (value != null)
										{
											if (key.StartsWith(resourceStringsPrefix) && !allResources.ContainsKey(key))
											{
												allResources.Add(key, value);
											}
										}
									}
								}
							}
						}
						cultureName = GetParentCulture(cultureName);
					}
					while (!string.IsNullOrEmpty(cultureName));
				}

				// *CultureInfo.*.resources.dll.
				string fallbackCultureName = culture.Name;
				// Unlike the walk above, this one also visits the invariant name "".
				while (fallbackCultureName != null)
				{
					System.Resources.ResourceSet rs = GetDefaultResourceSet(stringsType, fallbackCultureName);
					if (rs != null)
					{
						foreach (DictionaryEntry de in rs)
						{
							string key = de.Key as string;
							if (key != null)
							{
								string value = de.Value as string;
								if (value != null)
								{
									if (key.StartsWith(resourceStringsPrefix) && !allResources.ContainsKey(key))
									{
										allResources.Add(key, value);
									}
								}
							}
						}
					}
					fallbackCultureName = GetParentCulture(fallbackCultureName);
				}
			}

			// own localization (if not yet localized)
            string ownCultureName = culture.Name;
            // Stops at the empty name, so the invariant level of the type's own resources is
            // skipped.
            while (!string.IsNullOrEmpty(ownCultureName))
			{
				System.Resources.ResourceSet rs = GetC1LocalizableResourceSet(stringsType, ownCultureName);
				if (rs == null)
				{
					rs = GetC1BuiltinResourceSet(stringsType, ownCultureName);
				}
				if (rs != null)
				{
					foreach (DictionaryEntry de in rs)
					{
						string key = de.Key as string;
						if (key != null)
						{
							string value = de.Value as string;
							if (value != null)
							{
								if (key.StartsWith(resourceStringsPrefix) && !allResources.ContainsKey(key))
								{
									allResources.Add(key, value);
								}
							}
						}
					}
				}
				ownCultureName = GetParentCulture(ownCultureName);
			}
			// For example, prefix "Forms.Dlg." and key "Forms.Dlg.btnOk.Text" give the path
			// "btnOk", "Text". The value is resolved from the control through btnOk, and its Text
			// is then set.
			int offset = resourceStringsPrefix.Length;
			foreach (KeyValuePair<string, string> kvp in allResources)
			{
				string keyName = kvp.Key.Substring(offset);
				string value = kvp.Value;
				string[] keyNames = keyName.Split('.');
				if (keyNames.Length == 0)
				{
					continue;
				}
				object c = control;
				// Stops when any intermediate member is missing, and that key is silently skipped.
				for (int i = 0; (c != null) && i < keyNames.Length - 1; i++)
				{
					c = GetNestedObject(c, keyNames[i]);
				}
				if (c != null)
				{
					SetPropertyValue(c, keyNames[keyNames.Length - 1], value);
				}
			}
		}

		/// <summary>
		/// Uses the strings type's current UICulture; if that is null, nothing is localized.
		/// </summary>
		public static void LocalizeControl(Type stringsType, System.Windows.Forms.Control control, string resourceStringsPrefix)
		{
			LocalizeControl(stringsType, control, resourceStringsPrefix, GetCurrentCulture(stringsType));
		}

	}

}
