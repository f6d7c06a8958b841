/*
 * Resolves localized strings and applies localized property values to controls and elements by
 * searching several resource sources in a fixed order. A lookup tries a user ResourceManager
 * exposed by a strings type, then resources in the entry executable, then satellite and built-in
 * resources of the strings type's own assembly, walking from the requested culture through its
 * parents before falling back to a default. Loaded ResourceSets are cached per strings type and
 * culture name in three locked dictionaries. The static constructor finds a fallback "Strings"
 * class in the executing assembly and binds by reflection to internal runtime methods for loading
 * satellite assemblies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using C1.Framework;

namespace C1.Win.Localization
{
	public static class StringsManager
	{
		internal const string c_ResourceManagerPropertyName = "ResourceManager";
		internal const string c_UICulturePropertyName = "UICulture";

		public const string c_LocalizeFolderName = "C1LocalizedResources";
		
		internal const string c_StringsClassName = "Strings";

		/// <summary>
		/// Chooses between two invoke shapes in GetSatelliteAssembly; the static constructor sets
		/// it to false, so the five-argument shape is the one taken.
		/// </summary>
		static bool s_UseOldInternalGetSatelliteAssembly;
		static MethodInfo s_InternalGetSatelliteAssemblyMI;

		static Type s_StackCrawlMarkType;
		static Type s_StackCrawlMarkTypeRef;

		static MethodInfo s_GetSimpleNameMI;

		/// <summary>
		/// Resources found in the entry executable, keyed by strings type and then culture name; a
		/// stored null records a miss so the search is not repeated.
		/// </summary>
		static Dictionary<Type, Dictionary<string, ResourceSet>> s_ResourceSets;
		/// <summary>
		/// Resources from the satellite assembly of the strings type's own assembly, cached the
		/// same way including nulls.
		/// </summary>
		static Dictionary<Type, Dictionary<string, ResourceSet>> s_C1LocalizableResourceSets;
		/// <summary>
		/// Resources embedded in the strings type's own assembly under culture-prefixed names,
		/// cached the same way including nulls.
		/// </summary>
		static Dictionary<Type, Dictionary<string, ResourceSet>> s_C1BuiltinResourceSets;

		/// <summary>
		/// When true, both GetCustomString and GetLocalizationStrings skip the user ResourceManager
		/// and the entry-executable resources and go straight to the satellite and built-in sets.
		/// </summary>
		static bool s_SkipUserResources;

		/// <summary>
		/// These three come from the static constructor; GetInfo and GetCurrentCulture fall back to
		/// the two properties when a passed strings type lacks its own.
		/// </summary>
		static Type s_StringsType;
		static PropertyInfo s_CultureInfoPI;
		static PropertyInfo s_ResourceManagerPI;

		static StringsManager()
		{
			// Fills only reflection fields, so it does not depend on the caches created below.
			BuildInternalSatelliteAssemblyMethodInfoExt();

			s_UseOldInternalGetSatelliteAssembly = false;
			s_ResourceSets = new Dictionary<Type, Dictionary<string, ResourceSet>>();
			s_C1LocalizableResourceSets = new Dictionary<Type, Dictionary<string, ResourceSet>>();
			s_C1BuiltinResourceSets = new Dictionary<Type, Dictionary<string, ResourceSet>>();

			// Find localized resource accessor in the executing assembly
			var execAssembly = Assembly.GetExecutingAssembly();
			s_StringsType = null;
			Type[] types = null;
			// GetTypes throws ReflectionTypeLoadException when some types fail to load; ex.Types
			// then holds the loaded ones with nulls in place of failures, hence the null check in
			// the loop.
			try
			{
				types = execAssembly.GetTypes();
			}
			catch (ReflectionTypeLoadException ex)
			{
				types = ex.Types;
			}
			catch (Exception)
			{
				throw;
			}
			foreach (Type type in types)
			{
				// The first class named exactly "Strings" that has readable public static
				// ResourceManager and UICulture properties of the right types is accepted and the
				// search stops.
				if (type != null && type.IsClass && type.Name == c_StringsClassName)
				{
					s_ResourceManagerPI = type.GetProperty(c_ResourceManagerPropertyName, BindingFlags.Public | BindingFlags.Static);
					if (s_ResourceManagerPI != null && s_ResourceManagerPI.PropertyType == typeof(ResourceManager) && s_ResourceManagerPI.CanRead)
					{
						s_CultureInfoPI = type.GetProperty(c_UICulturePropertyName, BindingFlags.Public | BindingFlags.Static);
						if (s_CultureInfoPI != null && s_CultureInfoPI.PropertyType == typeof(CultureInfo) && s_CultureInfoPI.CanRead)
						{
							s_StringsType = type;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Looks up runtime-internal types and methods by name; when any lookup fails,
		/// s_InternalGetSatelliteAssemblyMI stays null and GetSatelliteAssembly uses the public
		/// Assembly.GetSatelliteAssembly instead.
		/// </summary>
		static private void BuildInternalSatelliteAssemblyMethodInfoExt()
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

			Type runtimeAssemblyType = typeof(Assembly).Assembly.GetType("System.Reflection.RuntimeAssembly", false);
			if (runtimeAssemblyType != null && s_StackCrawlMarkType != null && s_StackCrawlMarkTypeRef != null)
			{
				s_GetSimpleNameMI = runtimeAssemblyType.GetMethod("GetSimpleName",
					BindingFlags.Instance | BindingFlags.NonPublic,
					null,
					new Type[] { },
					null);
				// Marks the fifth parameter as by-reference so the lookup matches a signature
				// whose last parameter is a ref StackCrawlMark.
				ParameterModifier paramModifier = new ParameterModifier(5 /* size of parameters */);
				paramModifier[4] = true;
				s_InternalGetSatelliteAssemblyMI = runtimeAssemblyType.GetMethod("InternalGetSatelliteAssembly",
					BindingFlags.Instance | BindingFlags.NonPublic,
					null,
					new Type[]
					{
						typeof(string),
						typeof(CultureInfo),
						typeof(Version),
						typeof(bool),
						s_StackCrawlMarkTypeRef
					},
					new ParameterModifier[] { paramModifier });  
			}
			else
			{
				s_InternalGetSatelliteAssemblyMI = null;
			}
		}

		/// <summary>
		/// Returns null instead of throwing for a name CultureInfo rejects, including null; callers
		/// read null as the end of a culture walk or as a skipped culture.
		/// </summary>
		static private CultureInfo GetCulture(string cultureName)
		{
			try
			{
				return new CultureInfo(cultureName);
			}
			catch
			{
				//ignore the invalid culture name
				return null;
			}
		}

		/// <summary>
		/// Prefers the given type's own readable static UICulture property, then the one found at
		/// startup, else null; a null culture makes LocalizeControl and LocalizeElement apply
		/// nothing and leaves GetCustomString with only the user ResourceManager before its
		/// default.
		/// </summary>
		static private CultureInfo GetCurrentCulture(Type stringsType)
		{
			PropertyInfo pi = stringsType.GetProperty(c_UICulturePropertyName, BindingFlags.Public | BindingFlags.Static);
			if (pi != null && pi.PropertyType == typeof(CultureInfo) && pi.CanRead)
			{
				return (CultureInfo)pi.GetValue(null, null);
			}
			else if (s_CultureInfoPI != null)
			{
				return (CultureInfo)s_CultureInfoPI.GetValue(null, null);
			}
			return null;
		}

		/// <summary>
		/// Matches by suffix and returns the first manifest name that fits, minus its ".resources"
		/// ending; for example ".Foo.Strings.de" matches "App.Res.Foo.Strings.de.resources" and
		/// yields "App.Res.Foo.Strings.de".
		/// </summary>
		static private string FindResourceName(Assembly assembly, string resName)
		{
			string[] names = assembly.GetManifestResourceNames();
			resName += ".resources";
			foreach (string name in names)
			{
				if (name.EndsWith(resName))
				{
					// Ten is the length of ".resources", which was appended to resName above.
					return name.Substring(0, name.Length - 10);
				}
			}
			return null;
		}

		/// <summary>
		/// Same preference order as GetCurrentCulture: the type's own ResourceManager property,
		/// then the startup one, else null.
		/// </summary>
		static private void GetInfo(Type stringsType, out ResourceManager userResourceManager)
		{
			PropertyInfo pi = stringsType.GetProperty(c_ResourceManagerPropertyName, BindingFlags.Public | BindingFlags.Static);
			if (pi != null && pi.PropertyType == typeof(ResourceManager) && pi.CanRead)
			{
				userResourceManager = (ResourceManager)pi.GetValue(null, null);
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
		/// A culture name CultureInfo rejects gives null at once. Any exception from either loader
		/// is caught and turned into null, so a missing satellite is an ordinary miss for
		/// GetResourceStream.
		/// </summary>
		static private Assembly GetSatelliteAssembly(Assembly assembly, string cultureName)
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
			else
			{
				 if( s_UseOldInternalGetSatelliteAssembly )
				 {
					 try
					 {
						 satelliteAssembly = (Assembly)s_InternalGetSatelliteAssemblyMI.Invoke(
						                 assembly,
						                new object[] { ci, null, false });
					 }
					 catch
					 {
						 satelliteAssembly = null;
					 }
				 }
				else
				{
					// The internal loader is given the assembly's simple name plus ".resources";
					// an empty name means no satellite is searched.
					string name = s_GetSimpleNameMI.Invoke(assembly, null) as string;
					if (string.IsNullOrEmpty(name))
					{
						return null;
					}
					
					try
					{
						// The by-ref slot needs a boxed value of the StackCrawlMark enum type,
						// taken as the first value Enum.GetValues returns.
						Object markCrawlObj = Enum.GetValues(s_StackCrawlMarkType).GetValue(0);

						object[] parameters = { name + ".resources", ci, null, false, markCrawlObj };
						satelliteAssembly = (Assembly)s_InternalGetSatelliteAssemblyMI.Invoke(
						                 assembly,
						                parameters);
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
		/// Built-in names put the culture first: for "C1.Win.X.Strings" and "de" it looks for a
		/// name ending "de.C1.Win.X.Strings.resources", and a null or empty culture uses "en.".
		/// </summary>
		static private Stream GetC1BuiltinResourceStream(string resourceName, Assembly assembly, string cultureName)
		{
			string wholeName = resourceName;
			if (!string.IsNullOrEmpty(cultureName))
			{
				wholeName = cultureName + "." + wholeName;
			}
			else
			{
				wholeName = "en." + wholeName;
			}
			string fullResName = FindResourceName(assembly, wholeName);
			if (fullResName == null)
			{
				return null;
			}

			return assembly.GetManifestResourceStream(fullResName + ".resources");
		}

		/// <summary>
		/// User and satellite names put the culture last: "C1.Win.X.Strings" with "fr-FR" looks for
		/// a name ending ".C1.Win.X.Strings.fr-FR.resources". The main assembly is searched first
		/// unless searchInSatelliteOnly, and the satellite for that culture is tried only when no
		/// stream was found.
		/// </summary>
		static private Stream GetResourceStream(string resourceName, Assembly assembly, string cultureName, bool searchInSatelliteOnly)
		{
			string wholeName = "." + resourceName;
			if (!string.IsNullOrEmpty(cultureName))
			{
				wholeName = wholeName + "." + cultureName;
			}
			else
			{
				//we use 'en' to replace the 'neutral' culture name.
				wholeName += ".en";
			}

			Stream stream = null;

			if (!searchInSatelliteOnly)
			{
				string fullResName = FindResourceName(assembly, wholeName);
				if (fullResName != null)
				{
					stream = assembly.GetManifestResourceStream(fullResName + ".resources");
				}
			}

			if (stream == null)
			{
				Assembly satelliteAssembly = GetSatelliteAssembly(assembly, cultureName);
				if (satelliteAssembly != null)
				{
					string fullResName = FindResourceName(satelliteAssembly, wholeName);

					if (fullResName != null)
					{
						stream = satelliteAssembly.GetManifestResourceStream(fullResName + ".resources");
					}
				}
			}

			return stream;
		}

		static private ResourceSet GetC1BuiltinResourceSet(Type stringsType, string cultureName)
		{
			// The whole lookup runs under the lock, so two threads cannot both load and Add the
			// same culture key, which Dictionary.Add would reject as a duplicate.
			lock (s_C1BuiltinResourceSets)
			{
				ResourceSet resourceSet;
				Dictionary<string, ResourceSet> dic;
				if (s_C1BuiltinResourceSets.TryGetValue(stringsType, out dic))
				{
					if (dic.TryGetValue(cultureName, out resourceSet))
					{
						return resourceSet;
					}
				}
				else
				{
					dic = new Dictionary<string, ResourceSet>();
					s_C1BuiltinResourceSets.Add(stringsType, dic);
				}

				string resourceName = stringsType.FullName;

				Stream stream = GetC1BuiltinResourceStream(resourceName, stringsType.Assembly, cultureName);
				if (stream == null)
				{
					// Retries under a name with the "C1" prefix of the third namespace part
					// toggled, as AlterNamespace describes.
					string newResourceName = AlterNamespace(resourceName);
					if (newResourceName != resourceName)
					{
						stream = GetC1BuiltinResourceStream(newResourceName, stringsType.Assembly, cultureName);
					}
				}

				if (stream == null)
				{
					dic.Add(cultureName, null);
					return null;
				}

				resourceSet = new ResourceSet(stream);
				dic.Add(cultureName, resourceSet);
				return resourceSet;
			}
		}

		#region Hack
		/// <summary>
		/// With at least four dot-separated parts and a first part starting with "C1", toggles a
		/// "C1" prefix on the third part: "C1.Win.C1Grid.Strings" becomes "C1.Win.Grid.Strings" and
		/// the reverse. Split with count 4 keeps any further dots in the fourth part; shorter names
		/// come back unchanged.
		/// </summary>
		internal static string AlterNamespace(string fullName)
		{
			string newFullName = fullName;
			string[] splittedName = fullName.Split(new char[] { '.' }, 4);
			if (splittedName.Length == 4 && splittedName[0].StartsWith("C1"))
			{
				if (splittedName[2].StartsWith("C1"))
				{
					splittedName[2] = splittedName[2].Substring(2);
				}
				else
				{
					splittedName[2] = "C1" + splittedName[2];
				}
				newFullName = string.Join(".", splittedName);
			}
			return newFullName;
		}
		#endregion

		static private ResourceSet GetC1LocalizableResourceSet(Type stringsType, string cultureName)
		{
			lock (s_C1LocalizableResourceSets)
			{
				ResourceSet resourceSet;
				Dictionary<string, ResourceSet> dic;
				if (s_C1LocalizableResourceSets.TryGetValue(stringsType, out dic))
				{
					if (dic.TryGetValue(cultureName, out resourceSet))
					{
						return resourceSet;
					}
				}
				else
				{
					dic = new Dictionary<string, ResourceSet>();
					s_C1LocalizableResourceSets.Add(stringsType, dic);
				}

				// Only the satellite assembly is searched here; the main assembly's embedded
				// resources are read by GetC1BuiltinResourceSet under culture-prefixed names.
				bool searchInSatelliteOnly = true;
				string resName = stringsType.FullName;

				Stream stream = GetResourceStream(resName, stringsType.Assembly, cultureName, searchInSatelliteOnly);

				if (stream == null)
				{
					dic.Add(cultureName, null);
					return null;
				}

				resourceSet = new ResourceSet(stream);
				dic.Add(cultureName, resourceSet);
				return resourceSet;
			}
		}

		static private ResourceSet GetDefaultResourceSet(Type stringsType, string cultureName)
		{
			lock (s_ResourceSets)
			{
				ResourceSet resourceSet;
				Dictionary<string, ResourceSet> dic;
				if (s_ResourceSets.TryGetValue(stringsType, out dic))
				{
					if (dic.TryGetValue(cultureName, out resourceSet))
					{
						return resourceSet;
					}
				}
				else
				{
					dic = new Dictionary<string, ResourceSet>();
					s_ResourceSets.Add(stringsType, dic);
				}

				// Without an entry executable the method returns null without caching a miss, so
				// this check repeats on every call for that culture.
				Assembly application = Assembly.GetEntryAssembly();
				if (application == null)
				{
					//We are not running in a exe, for example, we are in an ASP.net application.
					//so here we won't read user resources.
					return null;
				}

				// First tries resources named after the strings type's assembly simple name, then
				// after the type's full name, each in the executable and then its satellite.
				Stream stream = GetResourceStream(stringsType.Assembly.GetName().Name, application, cultureName, false);

				if (stream == null)
				{
					stream = GetResourceStream(stringsType.FullName, application, cultureName, false);
					if (stream == null)
					{
						dic.Add(cultureName, null);
						return null;
					}
				}

				resourceSet = new ResourceSet(stream);
				dic.Add(cultureName, resourceSet);
				return resourceSet;
			}
		}

		/// <summary>
		/// Gives the next culture to search: "de-DE" goes to "de", then to "" (the invariant name),
		/// then null because the invariant culture is its own parent. "zh" goes straight to "", and
		/// a "zh-" culture whose parent is the invariant culture gets "zh" in between. An invalid
		/// name returns null, ending the walk.
		/// </summary>
		private static string GetParentCulture(string cultureName)
		{
			if (cultureName == "zh")//hanlde Chinese specially
			{
				return CultureInfo.InvariantCulture.Name;
			}
			CultureInfo ci = GetCulture(cultureName);
			if (ci == null)
			{
				return null;
			}
			CultureInfo parent;
			parent = ci.Parent;
			if (ci.Equals(parent))
			{
				// The invariant culture has no parent
				return null;
			}
			else if (Object.ReferenceEquals(parent,CultureInfo.InvariantCulture ) && ci.Name.StartsWith("zh-"))//hanlde Chinese specially
			{
				//Chinese does not have InvariantCulture like English, so -we need assign it
				return "zh";
			}
			else
			{
				return parent.Name;
			}
		}

		#region Reflect related methods
		/// <summary>
		/// Walks the object's runtime type and its bases, stopping before object and the listed
		/// framework base classes, checking instance fields and then properties at each level; a
		/// leading "m_" is ignored, so "OkButton" matches field "m_OkButton". The first match wins,
		/// and null ends the walk in the callers.
		/// </summary>
		static private object GetNestedObject(object c, string memberName)
		{
			Type type = c.GetType();

			while (type != null &&
				type != typeof(object) && type != typeof(Control) &&
				type != typeof(UserControl) && type != typeof(Form) &&
				type != typeof(Component) && type != typeof(Framework.Element))
			{
				MemberInfo[] mis = type.GetFields(
					BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				foreach (MemberInfo mi in mis)
				{
					string m = mi.Name;
					if (m.StartsWith("m_"))
					{
						m = m.Substring(2);
					}

					if (m == memberName)
					{
						return ((FieldInfo)mi).GetValue(c);
					}
				}

				PropertyInfo[] pis = type.GetProperties(
					BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				foreach (PropertyInfo pi in pis)
				{
					string p = pi.Name;
					if (p.StartsWith("m_"))
					{
						p = p.Substring(2);
					}

					if (p == memberName)
					{
						return ((PropertyInfo)pi).GetValue(c, null);
					}
				}

				type = type.BaseType;
			}

			return null;
		}

		/// <summary>
		/// Only a public writable instance property with exactly this name is set; no match does
		/// nothing. The value passed by the callers is a string, so a property of another type
		/// makes SetValue throw.
		/// </summary>
		static private void SetPropertyValue(object c, string memberName, object value)
		{
			PropertyInfo[] pis = c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
			foreach (PropertyInfo pi in pis)
			{
				//skip read-only properties
				if (!pi.CanWrite)
				{
					continue;
				}

				if (pi.Name == memberName)
				{
					pi.SetValue(c, value, null);
					return;
				}
			}
		}
		#endregion

		static public bool SkipUserResources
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

		static public string GetCustomString(Type stringsType, string resourceName, string defaultValue)
		{
			return GetCustomString(stringsType, resourceName, defaultValue, GetCurrentCulture(stringsType));
		}

		/// <summary>
		/// Search order is the user ResourceManager, then entry-executable resources for the
		/// culture and each parent, then for each culture in the chain a satellite set or else a
		/// built-in set, and finally defaultValue. An exception from the user ResourceManager
		/// counts as a miss.
		/// </summary>
		static public string GetCustomString(Type stringsType, string resourceName, string defaultValue, CultureInfo culture)
		{
			string value = null;
			string cultureName;

			cultureName = culture == null ? null : culture.Name;

			ResourceManager userResourceManager;
			GetInfo(stringsType, out userResourceManager);

			if (!SkipUserResources)
			{
				if (userResourceManager != null)
				{
					try
					{
						value = userResourceManager.GetString(resourceName, culture);
					}
					catch
					{
						value = null;
					}
					if (value != null)
					{
						return value;
					}
				}
				if (cultureName != null)
				{
					while (cultureName != null)
					{
						ResourceSet set = GetDefaultResourceSet(stringsType, cultureName);
						if (set != null)
						{
							value = set.GetString(resourceName);
							if (value != null)
							{
								return value;
							}
						}

						cultureName = GetParentCulture(cultureName);
					}
				}
			}

			// Reset because the walk above leaves cultureName null.
			cultureName = culture == null ? null : culture.Name;

			while (value == null && cultureName != null)
			{
				ResourceSet set = GetC1LocalizableResourceSet(stringsType, cultureName);
				// The built-in set is consulted only when no satellite set exists for this
				// culture, not when the satellite set lacks the key.
				if (set == null)
				{
					set = GetC1BuiltinResourceSet(stringsType, cultureName);
				}

				if (set != null)
				{
					value = set.GetString(resourceName);
				}
				cultureName = GetParentCulture(cultureName);
			}

			if (value != null)
			{
				return value;
			}

			return defaultValue;
		}

		static public string GetString(Type type, string resourceName, string defaultValue, CultureInfo culture)
		{
			if (culture == null)
			{
				return StringsManager.GetCustomString(type, resourceName, defaultValue);
			}
			return StringsManager.GetCustomString(type, resourceName, defaultValue, culture);
		}


		/// <summary>
		/// Builds the key from the calling getter: the first four characters ("get_") of its name
		/// are removed and enclosing nested types are prefixed. The getter of
		/// DesignStrings.Floaties.LinkResetToDefaultText gives key
		/// "Floaties.LinkResetToDefaultText", looked up against the outermost type DesignStrings.
		/// </summary>
		static public string GetString(MethodBase mi, string defaultValue, CultureInfo culture = null)
		{
			StringBuilder sb = new StringBuilder(mi.Name.Substring(4));
			Type type = mi.DeclaringType;
			while (type.DeclaringType != null)
			{
				sb.Insert(0, ".");
				sb.Insert(0, type.Name);
				type = type.DeclaringType;
			}

			if (culture == null)
			{
				return StringsManager.GetCustomString(type, sb.ToString(), defaultValue);
			}
			return StringsManager.GetCustomString(type, sb.ToString(), defaultValue, culture);
		}

		/// <summary>
		/// Keys for a form type named MyDialog start with "Forms.MyDialog.".
		/// </summary>
		static public void LocalizeControl(Type stringsType, Control control, Type type, CultureInfo culture)
		{
			LocalizeControl(stringsType, control, "Forms." + type.Name, culture);
		}

		static public void LocalizeElement(Type stringsType, Framework.Element element, Type type, CultureInfo culture)
		{
			LocalizeElement(stringsType, element, "Forms." + type.Name, culture);
		}

		static public void LocalizeControl(Type stringsType, Control control, Type type)
		{
			LocalizeControl(stringsType, control, "Forms." + type.Name);
		}

		static public void LocalizeElement(Type stringsType, Framework.Element element, Type type)
		{
			LocalizeElement(stringsType, element, "Forms." + type.Name);
		}

		/// <summary>
		/// Each key left after the prefix is split on dots; "Forms.MyDialog.btnOk.Text" gives
		/// "btnOk" and "Text", so btnOk is found through GetNestedObject and its Text property
		/// receives the string. A member missing at any step skips that key.
		/// </summary>
		static public void LocalizeControl(Type stringsType, Control control, string resourceStringsPrefix, CultureInfo culture)
		{
			if (culture == null)
			{
				return;
			}
			resourceStringsPrefix += ".";

			Dictionary<string, string> resourceStrings = GetLocalizationStrings(stringsType, resourceStringsPrefix, culture);

			int removeCount = resourceStringsPrefix.Length;
			foreach (KeyValuePair<string, string> pair in resourceStrings)
			{
				string name = pair.Key.Substring(removeCount);

				string value = pair.Value;

				string[] names = name.Split('.');
				if (names.Length > 0)
				{
					object o = control;
					for (int i = 0; i < names.Length - 1 && o != null; ++i)
					{
						o = GetNestedObject(o, names[i]);
					}

					if (o != null)
					{
						SetPropertyValue(o, names[names.Length - 1], value);
					}
				}
			}
		}

		static public void LocalizeControl(Type stringsType, Control control, string resourceStringsPrefix)
		{
			LocalizeControl(stringsType, control, resourceStringsPrefix, GetCurrentCulture(stringsType));
		}

		static public void LocalizeElement(Type stringsType, Framework.Element element, string resourceStringsPrefix)
		{
			LocalizeElement(stringsType, element, resourceStringsPrefix, GetCurrentCulture(stringsType));
		}

		/// <summary>
		/// Same steps as LocalizeControl, starting from an Element instead of a Control.
		/// </summary>
		static public void LocalizeElement(Type stringsType, Framework.Element element, string resourceStringsPrefix, CultureInfo culture)
		{
			if (culture == null)
			{
				return;
			}
			resourceStringsPrefix += ".";

			Dictionary<string, string> resourceStrings = GetLocalizationStrings(stringsType, resourceStringsPrefix, culture);

			int removeCount = resourceStringsPrefix.Length;
			foreach (KeyValuePair<string, string> pair in resourceStrings)
			{
				string name = pair.Key.Substring(removeCount);

				string value = pair.Value;

				string[] names = name.Split('.');
				if (names.Length > 0)
				{
					object o = element;
					for (int i = 0; i < names.Length - 1 && o != null; ++i)
					{
						o = GetNestedObject(o, names[i]);
					}

					if (o != null)
					{
						SetPropertyValue(o, names[names.Length - 1], value);
					}
				}
			}
		}
		/// <summary>
		/// Collects every string entry whose key starts with the prefix, from the same sources and
		/// in the same order as GetCustomString; a key is added only if absent, so the earliest
		/// source and most specific culture win. culture must not be null.
		/// </summary>
		private static Dictionary<string, string> GetLocalizationStrings(Type stringsType, string resourceStringsPrefix, CultureInfo culture)
		{
			Dictionary<string, string> resourceStrings = new Dictionary<string, string>();

			ResourceManager userResourceManager;
			GetInfo(stringsType, out userResourceManager);

			string cultureName;

			if (!SkipUserResources)
			{
				if (userResourceManager != null)
				{
					cultureName = culture.Name;
					do
					{
						CultureInfo ci = GetCulture(cultureName);
						if (ci != null)
						{
							// tryParents is false because this loop walks the parent cultures
							// itself through GetParentCulture.
							ResourceSet rs = userResourceManager.GetResourceSet(ci, true, false);

							if (rs != null)
							{
								foreach (System.Collections.DictionaryEntry de in rs)
								{
									string key = de.Key as string;
									if (key != null)
									{
										string value = de.Value as string;
										if (value != null && key.StartsWith(resourceStringsPrefix) &&
											!resourceStrings.ContainsKey(key))
										{
											resourceStrings.Add(key, value);
										}
									}
								}
							}
						}
						cultureName = GetParentCulture(cultureName);
					}
					while (cultureName != null);
				}

				cultureName = culture.Name;
				while (cultureName != null)
				{
					ResourceSet rs = GetDefaultResourceSet(stringsType, cultureName);
					if (rs != null)
					{
						foreach (System.Collections.DictionaryEntry de in rs)
						{
							string key = de.Key as string;
							if (key != null)
							{
								string value = de.Value as string;
								if (value != null && key.StartsWith(resourceStringsPrefix) &&
									!resourceStrings.ContainsKey(key))
								{
									resourceStrings.Add(key, value);
								}
							}
						}
					}

					cultureName = GetParentCulture(cultureName);
				}
			}

			cultureName = culture.Name;
			while (cultureName != null)
			{
				ResourceSet rs = GetC1LocalizableResourceSet(stringsType, cultureName);
				if (rs == null)
				{
					rs = GetC1BuiltinResourceSet(stringsType, cultureName);
				}

				if (rs != null)
				{
					foreach (System.Collections.DictionaryEntry de in rs)
					{
						string key = de.Key as string;
						if (key != null)
						{
							string value = de.Value as string;
							if (value != null && key.StartsWith(resourceStringsPrefix) &&
								!resourceStrings.ContainsKey(key))
							{
								resourceStrings.Add(key, value);
							}
						}
					}
				}

				cultureName = GetParentCulture(cultureName);
			}
			return resourceStrings;
		}
	}




}
