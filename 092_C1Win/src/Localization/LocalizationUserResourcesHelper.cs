/*
 * Resolves localized strings for the library's "Strings" classes and applies them to WinForms
 * controls, with attribute types that feed those strings to property grids. For every lookup,
 * StringsManager walks a culture chain from specific to parent and tries sources in a fixed order:
 * the user ResourceManager exposed by the strings type, then .resources embedded in the entry
 * assembly, then satellite resources of the strings type's own assembly, then culture-prefixed
 * resources built into that assembly, and finally the supplied default. Loaded ResourceSets are
 * kept in three static caches, keyed by strings type and culture name. The static constructor must
 * run before any lookup: it resolves the private satellite-loading method by reflection and the
 * fallback Strings class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace C1.Win.Localization
{
	/// <summary>
	/// Specifies options for localizing component/control properties at end user.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class EndUserLocalizeOptionsAttribute : Attribute
	{
		/// <summary>
		/// Plain storage for the attribute's options; this file never reads them.
		/// </summary>
		private string[] _properties;
		private string[] _excludedMembers;
		private bool _exclude;
		private string _description;
		private Type _stringsType;
		private string _key;

		/// <summary>
		/// Initializes a new instance of the <see cref="EndUserLocalizeOptionsAttribute"/> class.
		/// </summary>
		public EndUserLocalizeOptionsAttribute()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EndUserLocalizeOptionsAttribute"/> class.
		/// </summary>
		/// <param name="properties">Property names.</param>
		public EndUserLocalizeOptionsAttribute(params string[] properties)
		{
			_properties = properties;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EndUserLocalizeOptionsAttribute"/> class.
		/// </summary>
		/// <param name="exclude">Whether exclude object from localization.</param>
		public EndUserLocalizeOptionsAttribute(bool exclude)
		{
			_exclude = exclude;
		}

		/// <summary>
		/// Gets property names.
		/// </summary>
		public string[] Properties
		{
			get
			{
				return _properties;
			}
		}

		/// <summary>
		/// Gets or sets string keys representing properties which should not be included in localization.
		/// </summary>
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

		/// <summary>
		/// Gets whether exclude object from localization.
		/// </summary>
		public bool Exclude
		{
			get
			{
				return _exclude;
			}
		}

		/// <summary>
		/// Gets or sets attribute description.
		/// </summary>
		public string Description
		{
			get
			{
				// An unset description is reported as an empty string rather than null.
				if (_description != null)
					return _description;
				return string.Empty;
			}
			set
			{
				_description = value;
			}
		}

		/// <summary>
		/// Gets or sets Strings type where resources can be found for values of this property.
		/// </summary>
		public Type StringsType
		{
			get
			{
				return _stringsType;
			}
			set
			{
				_stringsType = value;
			}
		}

		/// <summary>
		/// Gets or sets string key.
		/// </summary>
		public string Key
		{
			get
			{
				return _key;
			}
			set
			{
				_key = value;
			}
		}
	}

	/// <summary>
	/// Supplies a property-grid description looked up under "Attributes.Description." plus the key.
	/// The literal description passed to the constructor is the fallback.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class C1DescriptionAttribute : System.ComponentModel.DescriptionAttribute
	{
		private System.Type _stringsType;
		private string _key;

		public C1DescriptionAttribute(System.Type stringsType, string key, string description) : base()
		{
			if (string.IsNullOrEmpty(key))
				throw new ArgumentNullException("key");

			if (stringsType == null)
				throw new ArgumentException("stringsType");

			_stringsType = stringsType;
			_key = key;

			// The literal text is kept as the base DescriptionValue so the getter can pass it to
			// the lookup as its default.
			this.DescriptionValue = description;
		}

		public override string Description
		{

			// GetCustomString returns DescriptionValue when no resource matches. So the key itself
			// is shown only when that literal is null or empty.
			get
			{
				string s = Localization.StringsManager.GetCustomString(_stringsType,
					"Attributes.Description." + _key, this.DescriptionValue);
				if (!string.IsNullOrEmpty(s))
					//Display the localizable description
					return s;
				//Display the name of the localized description
				return this._key;
			}
		}
	}

	/// <summary>
	/// Supplies a property-grid category whose display name is looked up under
	/// "Attributes.Category." plus the base category value.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class C1CategoryAttribute : System.ComponentModel.CategoryAttribute
	{

		private System.Type _stringsType;
		private string _value;
		private string _defaultValue;

		/// <summary>
		/// With this constructor there is no literal default, so a failed lookup falls through to
		/// the base class translation.
		/// </summary>
		public C1CategoryAttribute(System.Type stringsType, string categoryName) : base(categoryName)
		{
			if (stringsType == null)
				throw new ArgumentException("stringsType");

			this._stringsType = stringsType;
		}

		/// <summary>
		/// The key becomes the base category value used in the lookup, and categoryName is the text
		/// returned when no resource matches it.
		/// </summary>
		public C1CategoryAttribute(System.Type stringsType, string key, string categoryName) : base(key)
		{
			if (stringsType == null)
				throw new ArgumentException("stringsType");

			this._stringsType = stringsType;
			this._defaultValue = categoryName;
		}

		/// <summary>
		/// The result is cached in _value, so culture changes after the first call are not
		/// reflected.
		/// </summary>
		protected override string GetLocalizedString(string value)
		{
			if (_value != null)
				return _value;

			string categoryName = Localization.StringsManager.GetCustomString(this._stringsType,
				"Attributes.Category." + value, _defaultValue);
			// This happens only when _defaultValue is null, the first constructor's case. The base
			// translation is tried first, and then the raw value.
			if (categoryName == null)
				categoryName = base.GetLocalizedString(value) ?? value;

			_value = categoryName;
			return _value;
		}
	}


	/// <summary>
	/// Central static lookup service; every public entry point ends in GetCustomString or the
	/// four-argument LocalizeControl.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal static class StringsManager
	{
		#region consts
		internal const string c_ResourceManagerPropertyName = "ResourceManager";
		internal const string c_UICulturePropertyName = "UICulture";
		public const string c_LocalizeFolderName = "C1LocalizedResources";
		internal const string c_StringsClassName = "Strings";
		#endregion consts

		#region static fields
		/// <summary>
		/// True when the three-argument Assembly.InternalGetSatelliteAssembly overload exists.
		/// False when the five-argument RuntimeAssembly overload, or nothing, is used instead.
		/// </summary>
		private static bool s_UseOldInternalGetSatelliteAssembly;
		private static MethodInfo s_InternalGetSatelliteAssemblyMI;

		private static Type s_StackCrawlMarkType;
		private static Type s_StackCrawlMarkTypeRef;
		private static MethodInfo s_GetSimpleNameMI;

		/// <summary>
		/// Each cache maps strings type to a map from culture name to ResourceSet. A null value
		/// records a failed load, so that load is not retried.
		/// </summary>
		private static Dictionary<Type, Dictionary<string, System.Resources.ResourceSet>> s_ResourceSets;
		private static Dictionary<Type, Dictionary<string, System.Resources.ResourceSet>> s_C1LocalizableResourceSets;
		private static Dictionary<Type, Dictionary<string, System.Resources.ResourceSet>> s_C1BuiltinResourceSets;

		/// <summary>
		/// When true, lookups skip the user ResourceManager and the entry-assembly resources and
		/// use only the built-in sources.
		/// </summary>
		private static bool s_SkipUserResources;

		/// <summary>
		/// These come from the first class named "Strings" in this assembly that exposes readable
		/// static ResourceManager and UICulture properties. They serve as fallbacks for strings
		/// types lacking them.
		/// </summary>
		private static Type s_StringsType;
		private static PropertyInfo s_CultureInfoPI;
		private static PropertyInfo s_ResourceManagerPI;
		#endregion static fields

		/// <summary>
		/// Runs once per AppDomain, before any member is used, so these reflection results are
		/// fixed for the process lifetime.
		/// </summary>
		static StringsManager()
		{
			s_InternalGetSatelliteAssemblyMI = typeof(Assembly).GetMethod(
				"InternalGetSatelliteAssembly",
				BindingFlags.Instance | BindingFlags.NonPublic,
				null,
				new Type[] { typeof(CultureInfo), typeof(Version), typeof(bool) },
				null);

			// The older signature (CultureInfo, Version, bool) was not found, so the five-argument
			// variant is resolved instead.
			if (s_InternalGetSatelliteAssemblyMI == null)
			{
				BuildInternalSatelliteAssemblyMethodInfoExt();
				s_UseOldInternalGetSatelliteAssembly = false;
			}
			else
				s_UseOldInternalGetSatelliteAssembly = true;

			s_ResourceSets = new Dictionary<Type, Dictionary<string, System.Resources.ResourceSet>>();
			s_C1LocalizableResourceSets = new Dictionary<Type, Dictionary<string, System.Resources.ResourceSet>>();
			s_C1BuiltinResourceSets = new Dictionary<Type, Dictionary<string, System.Resources.ResourceSet>>();

			Assembly assembly = Assembly.GetExecutingAssembly();
			s_StringsType = null;
			Type[] allTypes;
			// ReflectionTypeLoadException still carries the types that did load, with null entries
			// for failures; that is why the loop below checks for null.
			try
			{
				allTypes = assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException ex)
			{
				allTypes = ex.Types;
			}
			catch (Exception)
			{
				throw;
			}

			// The first qualifying "Strings" class ends the scan; later ones are ignored.
			foreach (Type type in allTypes)
			{
				if (type != null && type.IsClass && type.Name == c_StringsClassName)
				{
					s_ResourceManagerPI = type.GetProperty(
						c_ResourceManagerPropertyName, BindingFlags.Public | BindingFlags.Static);
					if (s_ResourceManagerPI != null
						&& s_ResourceManagerPI.PropertyType == typeof(ResourceManager)
						&& s_ResourceManagerPI.CanRead)
					{
						s_CultureInfoPI = type.GetProperty(
							c_UICulturePropertyName, BindingFlags.Public | BindingFlags.Static);
						if (s_CultureInfoPI != null
							&& s_CultureInfoPI.PropertyType == typeof(CultureInfo)
							&& s_CultureInfoPI.CanRead)
						{
							s_StringsType = type;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Resolves RuntimeAssembly.InternalGetSatelliteAssembly(string, CultureInfo, Version,
		/// bool, ref StackCrawlMark) and GetSimpleName. If either type is missing, the method info
		/// stays null and GetSatelliteAssembly uses the public API.
		/// </summary>
		private static void BuildInternalSatelliteAssemblyMethodInfoExt()
		{
			s_StackCrawlMarkType = typeof(Assembly).Assembly.GetType(
				"System.Threading.StackCrawlMark", false, true);
			if (s_StackCrawlMarkType != null)
				s_StackCrawlMarkTypeRef = s_StackCrawlMarkType.MakeByRefType();
			else
				s_StackCrawlMarkTypeRef = null;

			Type t = typeof(Assembly).Assembly.GetType(
				"System.Reflection.RuntimeAssembly", false);
			if (t != null
				&& s_StackCrawlMarkType != null
				&& s_StackCrawlMarkTypeRef != null)
			{
				s_GetSimpleNameMI = t.GetMethod("GetSimpleName", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null);

				// The modifier flags the fifth parameter, the StackCrawlMark, as passed by
				// reference to match the ByRef type in the signature.
				ParameterModifier pm = new ParameterModifier(5);
				pm[4] = true;
				s_InternalGetSatelliteAssemblyMI = t.GetMethod(
					"InternalGetSatelliteAssembly",
					BindingFlags.NonPublic | BindingFlags.Instance,
					null,
					new Type[] { typeof(string), typeof(CultureInfo), typeof(Version), typeof(bool), s_StackCrawlMarkTypeRef },
					new ParameterModifier[] { pm });
			}
			else
				s_InternalGetSatelliteAssemblyMI = null;
		}



		#region Static helper methods

		/// <summary>
		/// Unknown or malformed culture names yield null instead of throwing; callers treat null as
		/// "stop" or "skip".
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
		/// Prefers the strings type's own static UICulture. Otherwise it uses the fallback Strings
		/// class, and it returns null when neither exists.
		/// </summary>
		private static CultureInfo GetCurrentCulture(Type stringsType)
		{
			PropertyInfo UICulturePI = stringsType.GetProperty(
				c_UICulturePropertyName, BindingFlags.Public | BindingFlags.Static);
			if (UICulturePI != null
				&& UICulturePI.PropertyType == typeof(CultureInfo)
				&& UICulturePI.CanRead)
			{
				return (CultureInfo)UICulturePI.GetValue(null, null);
			}
			else if (s_CultureInfoPI != null)
				return (CultureInfo)s_CultureInfoPI.GetValue(null, null);

			return null;
		}

		/// <summary>
		/// Matches by suffix against manifest names, so any namespace prefix is accepted, and the
		/// first match in manifest order wins. For example, "Lib.Strings.de" matches
		/// "App.Lib.Strings.de.resources" and returns "App.Lib.Strings.de".
		/// </summary>
		private static string FindResourceName(Assembly assembly, string resName)
		{
			string[] existingResNames = assembly.GetManifestResourceNames();
			resName += ".resources";
			foreach (string existingResName in existingResNames)
			{
				// The 10 characters removed are the ".resources" suffix appended above; callers
				// add it back before opening the stream.
				if (existingResName.EndsWith(resName))
					return existingResName.Substring(0, existingResName.Length - 10);
			}
			return null;
		}

		/// <summary>
		/// Same preference order as GetCurrentCulture: the type's own ResourceManager first, then
		/// the fallback class's, else null.
		/// </summary>
		private static void GetInfo(Type stringsType, out ResourceManager userResourceManager)
		{
			// Get UserResourceManager
			PropertyInfo RManagerPI = stringsType.GetProperty(
				c_ResourceManagerPropertyName, BindingFlags.Public | BindingFlags.Static);
			if (RManagerPI != null && RManagerPI.PropertyType == typeof(ResourceManager) && RManagerPI.CanRead)
				userResourceManager = (ResourceManager)RManagerPI.GetValue(null, null);
			else if (s_ResourceManagerPI != null)
				userResourceManager = (ResourceManager)s_ResourceManagerPI.GetValue(null, null);
			else
				userResourceManager = null;
		}

		/// <summary>
		/// Any failure returns null, so a missing satellite simply means "no resources at this
		/// culture level".
		/// </summary>
		private static Assembly GetSatelliteAssembly(Assembly assembly, string cultureName)
		{
			CultureInfo culture = GetCulture(cultureName);
			if (culture == null) return null;

			Assembly satelliteAssembly;

			// Neither internal method was resolved, so the public GetSatelliteAssembly is used.
			if (s_InternalGetSatelliteAssemblyMI == null)
			{
				try
				{
					satelliteAssembly = assembly.GetSatelliteAssembly(culture);
				}
				catch
				{
					satelliteAssembly = null;
				}
			}
			else
			{
				// The three-argument form takes (culture, version, throwOnFileNotFound); null
				// version and false are passed.
				if (s_UseOldInternalGetSatelliteAssembly)
				{
					try
					{
						satelliteAssembly = (Assembly)s_InternalGetSatelliteAssemblyMI.Invoke(
							assembly, new object[] { culture, null, false });
					}
					catch
					{
						satelliteAssembly = null;
					}
				}
				else
				{
					// The five-argument form needs the satellite's simple name, built as the main
					// assembly's simple name plus ".resources".
					string sn = s_GetSimpleNameMI.Invoke(assembly, null) as string;

					if (string.IsNullOrEmpty(sn)) return null;
					
					try
					{
						// Uses the first declared member of the StackCrawlMark enum as the boxed
						// crawl mark argument.
						object crawlMark = Enum.GetValues(s_StackCrawlMarkType).GetValue(0);
						object[] args = new object[] { sn + ".resources", culture, null, false, crawlMark };
						satelliteAssembly = (Assembly)s_InternalGetSatelliteAssemblyMI.Invoke(assembly, args);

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
		/// Looks for built-in resources named with the culture as a prefix, e.g. "de.Lib.Strings".
		/// With an empty culture it looks for just the type's full name.
		/// </summary>
		private static Stream GetC1BuiltinResourceStream(string resourceName, Assembly assembly, string cultureName)
		{
			string name = resourceName;
			if (!string.IsNullOrEmpty(cultureName))
				name = cultureName + "." + name;

			string existName = StringsManager.FindResourceName(assembly, name);
			if (existName == null)
				return null;

			return assembly.GetManifestResourceStream(existName + ".resources");
		}

		/// <summary>
		/// Uses the suffix form, e.g. ".Lib.Strings.de". With searchInSatelliteOnly false the given
		/// assembly's own manifest is searched first; the satellite for cultureName is searched
		/// only if that fails.
		/// </summary>
		private static Stream GetResourceStream(string resourceName, Assembly assembly, string cultureName, bool searchInSatelliteOnly)
		{
			string name = "." + resourceName;
			if (!string.IsNullOrEmpty(cultureName))
				name = name + "." + cultureName;

			System.IO.Stream resourceStream = null;

			if (!searchInSatelliteOnly)
			{
				string existName = StringsManager.FindResourceName(assembly, name);
				if (existName != null)
				{
					// Scans back from just before the matched suffix to the previous dot to
					// isolate the preceding name segment. For "App.ja.Lib.de" with name ".Lib.de",
					// i starts at 5 ('a'), stops at 3 ('.'), and the segment is "ja".
					int i = existName.Length - name.Length - 1;
					for (; i >= 0 && existName[i] != '.'; i--) 
					{};
					int i0 = i + 1;
					string cultureNameFromResource = existName.Substring(i0, existName.Length - name.Length - i0);

					// A match whose preceding segment is "zh", "ko" or "ja" (case-insensitive) is
					// not opened from the manifest, and the search falls through to the satellite
					// assembly.
					if ((string.Compare(cultureNameFromResource, "zh", true) != 0)
						&& (string.Compare(cultureNameFromResource, "ko", true) != 0)
						&& (string.Compare(cultureNameFromResource, "ja", true) != 0))
						resourceStream = assembly.GetManifestResourceStream(existName + ".resources");
				}
			}

			// With an empty or invalid culture name GetCulture returns null, so no satellite
			// search happens.
			if (resourceStream == null)
			{
				Assembly satelliteAssembly = GetSatelliteAssembly(assembly, cultureName);
				if (satelliteAssembly != null)
				{
					string existName = StringsManager.FindResourceName(satelliteAssembly, name);
					if (existName != null)
						resourceStream = satelliteAssembly.GetManifestResourceStream(existName + ".resources");
				}
			}

			return resourceStream;
		}

		/// <summary>
		/// Cached lookup of culture-prefixed resources embedded in the strings type's own assembly;
		/// the lock guards both dictionary levels.
		/// </summary>
		private static ResourceSet GetC1BuiltinResourceSet(Type stringsType, string cultureName)
		{
			Dictionary<string, ResourceSet> assemblyResourceSets;
			lock (s_C1BuiltinResourceSets)
			{
				ResourceSet resourceSet;
				if (s_C1BuiltinResourceSets.TryGetValue(stringsType, out assemblyResourceSets))
				{
					if (assemblyResourceSets.TryGetValue(cultureName, out resourceSet))
						return resourceSet;
				}
				else
				{
					assemblyResourceSets = new Dictionary<string, ResourceSet>();
					s_C1BuiltinResourceSets.Add(stringsType, assemblyResourceSets);
				}

				System.IO.Stream resourceStream = 
					GetC1BuiltinResourceStream(stringsType.FullName, stringsType.Assembly, cultureName);
				if (resourceStream == null)
				{
					// A failed load is cached as null, so later calls for this culture return null
					// without touching the manifest again.
					assemblyResourceSets.Add(cultureName, null);
					return null;
				}

				resourceSet = new ResourceSet(resourceStream);
				assemblyResourceSets.Add(cultureName, resourceSet);
				return resourceSet;
			}
		}

		/// <summary>
		/// Cached lookup of the strings type's resources in its assembly's satellite for this
		/// culture only; the main manifest is not searched.
		/// </summary>
		private static ResourceSet GetC1LocalizableResourceSet(Type stringsType, string cultureName)
		{
			Dictionary<string, ResourceSet> assemblyResourceSets;
			lock (s_C1LocalizableResourceSets)
			{
				ResourceSet resourceSet;
				if (s_C1LocalizableResourceSets.TryGetValue(stringsType, out assemblyResourceSets))
				{
					if (assemblyResourceSets.TryGetValue(cultureName, out resourceSet))
						return resourceSet;
				}
				else
				{
					assemblyResourceSets = new Dictionary<string, ResourceSet>();
					s_C1LocalizableResourceSets.Add(stringsType, assemblyResourceSets);
				}

				System.IO.Stream resourceStream =
					GetResourceStream(stringsType.FullName, stringsType.Assembly, cultureName, true);
				if (resourceStream == null)
				{
					assemblyResourceSets.Add(cultureName, null);
					return null;
				}

				resourceSet = new ResourceSet(resourceStream);
				assemblyResourceSets.Add(cultureName, resourceSet);
				return resourceSet;
			}
		}

		/// <summary>
		/// Cached lookup of user-supplied resources embedded in the entry assembly, under the same
		/// lock-and-negative-cache scheme as the other two caches.
		/// </summary>
		private static ResourceSet GetDefaultResourceSet(Type stringsType, string cultureName)
		{
			Dictionary<string, ResourceSet> assemblyResourceSets;
			lock (s_ResourceSets)
			{
				ResourceSet resourceSet;
				if (s_ResourceSets.TryGetValue(stringsType, out assemblyResourceSets))
				{
					if (assemblyResourceSets.TryGetValue(cultureName, out resourceSet))
						return resourceSet;
				}
				else
				{
					assemblyResourceSets = new Dictionary<string, ResourceSet>();
					s_ResourceSets.Add(stringsType, assemblyResourceSets);
				}

				// With no entry assembly nothing is cached here, so the lookup is retried on the
				// next call.
				Assembly assembly = Assembly.GetEntryAssembly();
				if (assembly == null)
					return null;
				// The resource named after the strings type's assembly is tried first; the type's
				// full name is tried only if that fails.
				System.IO.Stream resourceStream = GetResourceStream(stringsType.Assembly.GetName().Name, assembly, cultureName, false);
				if (resourceStream == null)
				{
					resourceStream = GetResourceStream(stringsType.FullName, assembly, cultureName, false);
					if (resourceStream == null)
					{
						assemblyResourceSets.Add(cultureName, null);
						return null;
					}
				}

				resourceSet = new ResourceSet(resourceStream);
				assemblyResourceSets.Add(cultureName, resourceSet);
				return resourceSet;
			}
		}

		/// <summary>
		/// Returns the next name in the fallback chain, or null at the end. For example, "de-AT"
		/// gives "de", then "" (invariant), then null, because the invariant culture is its own
		/// parent.
		/// </summary>
		private static string GetParentCulture(string cultureName)
		{
			// "zh" is special-cased to go straight to the invariant name.
			if (cultureName == "zh")
			{
				return CultureInfo.InvariantCulture.Name;
			}
			CultureInfo currentCulture = GetCulture(cultureName);
			if (currentCulture == null)
				return null;
			CultureInfo parentCulture = currentCulture.Parent;

			// A culture that is its own parent, the invariant culture, ends the chain.
			if (currentCulture.Equals(parentCulture))
				return null;
			else if (parentCulture == CultureInfo.InvariantCulture && currentCulture.Name.StartsWith("zh-"))
				return "zh";
			else
				return parentCulture.Name;
		}

		/// <summary>
		/// Fields are searched before properties, public and non-public alike, and an "m_" prefix
		/// is ignored. For example, "btnOk" matches a field named "m_btnOk". Returns null when no
		/// member matches or its value is null.
		/// </summary>
		private static object GetNestedObject(object target, string memberName)
		{
			Type t = target.GetType();

			foreach (FieldInfo fi in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				string name = fi.Name;
				if (name.StartsWith("m_"))
					name = name.Substring(2);
				if (name == memberName)
				{
					return fi.GetValue(target);
				}
			}

			foreach (PropertyInfo pi in t.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				string name = pi.Name;
				if (name.StartsWith("m_"))
					name = name.Substring(2);
				if (name == memberName)
				{
					return pi.GetValue(target, null);
				}
			}
			return null;
		}

		/// <summary>
		/// Only public writable instance properties are considered. The value is passed as is, so
		/// the target property has to accept a string. An unmatched name does nothing.
		/// </summary>
		private static void SetPropertyValue(object target, string memberName, object value)
		{
			foreach (PropertyInfo pi in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (pi.CanWrite && pi.Name == memberName)
				{
					pi.SetValue(target, value, null);
					return;
				}
			}
		}

		#endregion static helper methods


		#region
		/// <summary>
		/// Process-wide switch shared by every caller and thread; see the field.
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

		/// <summary>
		/// Uses the strings type's current UI culture, which may be null; in that case only the
		/// user ResourceManager can answer.
		/// </summary>
		public static string GetCustomString(Type stringsType, string resourceName, string defaultValue)
		{
			return GetCustomString(stringsType, resourceName, defaultValue, GetCurrentCulture(stringsType));
		}

		/// <summary>
		/// Precedence, highest first: the user ResourceManager, entry-assembly resources, satellite
		/// resources, built-in resources, and then defaultValue. Within each file-based source the
		/// culture chain is walked from specific to parent.
		/// </summary>
		public static string GetCustomString(Type stringsType, string resourceName, string defaultValue, CultureInfo culture)
		{
			string result = null;
			string currCultureName;
			string cultureName = culture == null ? null : culture.Name;

			ResourceManager userResourceManager;
			GetInfo(stringsType, out userResourceManager);

			// Get user string.
			if (!SkipUserResources)
			{
				// Exceptions from the user manager are swallowed, so a broken user resource never
				// blocks the built-in lookup.
				if (userResourceManager != null)
				{
					try
					{
						result = userResourceManager.GetString(resourceName, culture);
					}
					catch
					{ }
					if (result != null)
						return result;
				}
				currCultureName = cultureName;
				if (currCultureName != null)
				{
					// This walk includes the invariant level (""), because it stops only on null.
					do
					{
						ResourceSet defaultResSet = GetDefaultResourceSet(stringsType, currCultureName);
						if (defaultResSet != null)
						{
							result = defaultResSet.GetString(resourceName);
							if (result != null)
								return result;
						}
						currCultureName = GetParentCulture(currCultureName);
					} while (currCultureName != null);
				}
			}

			// Get C1Localizable.*.resources string.
			currCultureName = cultureName;
			// This walk stops before the invariant level. Satellite resources are preferred to
			// built-in ones at each level, and only one of the two is consulted per level.
			while (result == null && currCultureName != null && currCultureName != string.Empty)
			{
				ResourceSet resourceSet = GetC1LocalizableResourceSet(stringsType, currCultureName);
				if (resourceSet == null) resourceSet = GetC1BuiltinResourceSet(stringsType, currCultureName);
				if (resourceSet != null)
				{
					result = resourceSet.GetString(resourceName);
				}
				currCultureName = GetParentCulture(currCultureName);
			}

			if (result != null)
				return result;

			return defaultValue;
		}

		/// <summary>
		/// A null culture defers to the strings type's UICulture rather than passing null through.
		/// </summary>
		public static string GetString(Type type, string resourceName, string defaultValue, CultureInfo culture)
		{
			return culture == null ? GetCustomString(type, resourceName, defaultValue) : GetCustomString(type, resourceName, defaultValue, culture);
		}

		/// <summary>
		/// Derives the resource key from the calling member. The first four characters of its name
		/// are dropped, such as "get_" of a property getter, and enclosing type names are prefixed.
		/// For example, get_Title declared in Strings.Errors looks up "Errors.Title" on Strings.
		/// </summary>
		public static string GetString(System.Reflection.MethodBase mi, string defaultValue)
		{
			System.Text.StringBuilder name = new System.Text.StringBuilder(mi.Name.Substring(4));
			Type type = mi.DeclaringType;
			// The name is prepended with each nested type, innermost first, while the outermost
			// declaring type becomes the strings type passed to the lookup.
			while (type.DeclaringType != null)
			{
				name.Insert(0, "."); name.Insert(0, type.Name);
				type = type.DeclaringType;
			}
			return GetCustomString(type, name.ToString(), defaultValue);
		}

		/// <summary>
		/// Resource keys for a form type start with "Forms." plus its short type name.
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
		/// Collects every string resource whose key starts with the prefix and a dot, then assigns
		/// each one to the member path after the prefix. The first source that supplies a key wins,
		/// in the same order as GetCustomString.
		/// </summary>
		public static void LocalizeControl(Type stringsType, Control control, string resourceStringsPrefix, CultureInfo culture)
		{
			// Without a culture no chain can be walked, so the control is left untouched.
			if (culture == null) return;

			ResourceManager userResourceManager;
			GetInfo(stringsType, out userResourceManager);

			Dictionary<string, string> propDic = new Dictionary<string, string>();

			// The trailing dot keeps "Forms.Dlg" from also matching keys of "Forms.Dlg2".
			resourceStringsPrefix += ".";

			if (!SkipUserResources)
			{
				ResourceManager RManager = userResourceManager;
				if (RManager != null)
				{
					string CName = culture.Name;
					do
					{
						CultureInfo currentCulture = GetCulture(CName);
						if (currentCulture != null)
						{
							// Asks the manager for this level only, creating the set if needed but
							// not trying parents, because the loop walks parents itself.
							ResourceSet defaultResSet = RManager.GetResourceSet(currentCulture, true, false);
							if (defaultResSet != null)
							{
								foreach (DictionaryEntry entry in defaultResSet)
								{
									string key = entry.Key as string;
									if (key == null)
										continue;
									string propValue = entry.Value as string;
									if (propValue == null)
										continue;
									if (key.StartsWith(resourceStringsPrefix) && !propDic.ContainsKey(key))
									{
										propDic.Add(key, propValue);
									}
								}
							}
						}
						CName = GetParentCulture(CName);
					} while (!string.IsNullOrEmpty(CName));
				}

				// Unlike the loop above, this walk includes the invariant level.
				string culturePair = culture.Name;
				while (culturePair != null)
				{
					ResourceSet defaultResSet = GetDefaultResourceSet(stringsType, culturePair);
					if (defaultResSet != null)
					{
						foreach (DictionaryEntry entry in defaultResSet)
						{
							string key = entry.Key as string;
							if (key == null)
								continue;
							string propValue = entry.Value as string;
							if (propValue == null)
								continue;
							if (key.StartsWith(resourceStringsPrefix) && !propDic.ContainsKey(key))
							{
								propDic.Add(key, propValue);
							}
						}
					}

					culturePair = GetParentCulture(culturePair);
				}
			}

			// Built-in and satellite sources are merged last, so they only fill keys not already
			// provided by the user.
			string currCulture = culture.Name;
			while (!string.IsNullOrEmpty(currCulture))
			{
				ResourceSet resourceSet = GetC1LocalizableResourceSet(stringsType, currCulture);
				if (resourceSet == null) resourceSet = GetC1BuiltinResourceSet(stringsType, currCulture);
				if (resourceSet != null)
				{
					foreach (DictionaryEntry entry in resourceSet)
					{
						string key = entry.Key as string;
						if (key == null)
							continue;
						string propValue = entry.Value as string;
						if (propValue == null)
							continue;
						if (key.StartsWith(resourceStringsPrefix) && !propDic.ContainsKey(key))
						{
							propDic.Add(key, propValue);
						}
					}
				}
				currCulture = GetParentCulture(currCulture);
			}

			// For example, with prefix "Forms.MyDialog." the key "Forms.MyDialog.btnOk.Text"
			// leaves "btnOk.Text" and splits into ["btnOk", "Text"].
			int prefixLength = resourceStringsPrefix.Length;
			foreach (var kvp in propDic)
			{
				string s = kvp.Key.Substring(prefixLength);
				string val = kvp.Value;

				string[] path = s.Split('.');
				if (path.Length == 0)
					continue;

				object target = control;
				// Each segment but the last resolves a nested member; a null at any step skips the
				// key.
				for (int i = 0; i < path.Length - 1 && target != null; i++)
				{
					target = StringsManager.GetNestedObject(target, path[i]);
				}
				if (target == null)
					continue;
				// The last segment names the property receiving the string value.
				SetPropertyValue(target, path[path.Length - 1], val);
			}
		}

		/// <summary>
		/// Uses the strings type's current UI culture; when that is null the four-argument overload
		/// returns without localizing.
		/// </summary>
		public static void LocalizeControl(Type stringsType, Control control, string resourceStringsPrefix)
		{
			LocalizeControl(stringsType, control, resourceStringsPrefix, GetCurrentCulture(stringsType));
		}
		#endregion
	}
}
