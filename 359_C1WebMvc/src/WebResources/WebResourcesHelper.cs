using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace C1.Web.Mvc.WebResources
{
    /// <summary>
    /// Lists, keys and finds the controls' script and style resources; written from its callers (the Scripts and Styles
    /// components, ScriptsBuilder, the resource controller's helper, the extension assemblies' resource helpers).
    /// Each resource is named by the Scripts and Styles attributes of the definition and control types (the name plus
    /// the attribute's extension) or embedded in the assembly; each gets a number, its key, in the order of the sorted
    /// names of its assembly (the resource URL carries the keys). A resource named but not embedded is served empty.
    /// </summary>
    internal static class WebResourcesHelper
    {
        public const string FOLDER_SEPARATOR = ".";
        public const string BASE_ROOT = "C1.AspNetCore.Mvc";
        // the prefix of the embedded client files, as the attributes name them
        public const string ROOT = BASE_ROOT + FOLDER_SEPARATOR + "ClientRelease" + FOLDER_SEPARATOR;
        public const string Shared = ROOT + "Shared" + FOLDER_SEPARATOR;
        public const string Mvc = ROOT + "Mvc" + FOLDER_SEPARATOR;
        public const string Wijmo = ROOT + "Wijmo" + FOLDER_SEPARATOR;
        public const string WijmoJs = Wijmo + "controls" + FOLDER_SEPARATOR;

        private static readonly object _sync = new object();
        private static readonly List<ResLocation> _resources = new List<ResLocation>();
        private static readonly Dictionary<string, int> _keys = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<Assembly> _registered = new HashSet<Assembly>();

        /// <summary>
        /// Gets the assembly that holds the resources by default.
        /// </summary>
        public static Assembly Assembly
        {
            get { return typeof(WebResourcesHelper).Assembly; }
        }

        /// <summary>
        /// The bundles that ScriptsBuilder.Basic() asks for: those that BasicBundlesBuilder offers one by one.
        /// </summary>
        public static IEnumerable<Type> BasicOwnerTypes
        {
            get
            {
                return new[] { typeof(Definitions.CollectionView), typeof(Definitions.Input), typeof(Definitions.Gauge),
                    typeof(Definitions.Grid), typeof(Definitions.Chart) };
            }
        }

        /// <summary>
        /// The types whose scripts this assembly lists.
        /// </summary>
        public static readonly Lazy<IEnumerable<Type>> AllScriptOwnerTypes =
            new Lazy<IEnumerable<Type>>(() => GetAssemblyResTypes<AssemblyScriptsAttribute>(Assembly));

        /// <summary>
        /// Gets the types whose resources an assembly lists (its AssemblyScripts or AssemblyStyles attributes).
        /// </summary>
        public static IEnumerable<Type> GetAssemblyResTypes<TAttribute>(Assembly assembly) where TAttribute : AssemblyResAttribute
        {
            return assembly.GetCustomAttributes<TAttribute>().SelectMany(a => a.Dependencies).ToList();
        }

        /// <summary>
        /// Gets the types whose resources this assembly lists.
        /// </summary>
        public static IEnumerable<Type> GetAssemblyResTypes<TAttribute>() where TAttribute : AssemblyResAttribute
        {
            return GetAssemblyResTypes<TAttribute>(Assembly);
        }

        /// <summary>
        /// Gets the resources of the types, those of their bases and of the types they depend on first, each once.
        /// </summary>
        public static IEnumerable<ResLocation> GetTypeResources<TAttribute>(IEnumerable<Type> types) where TAttribute : ResDependenciesAttribute
        {
            var result = new List<ResLocation>();
            var seen = new HashSet<Type>();
            foreach (var type in types ?? Enumerable.Empty<Type>())
            {
                Collect<TAttribute>(type, result, seen);
            }
            return result;
        }

        private static void Collect<TAttribute>(Type type, List<ResLocation> into, HashSet<Type> seen) where TAttribute : ResDependenciesAttribute
        {
            if (type == null || type == typeof(object) || !seen.Add(type))
            {
                return;
            }
            Collect<TAttribute>(type.BaseType, into, seen);
            foreach (TAttribute attribute in type.GetCustomAttributes(typeof(TAttribute), false))
            {
                foreach (var dependency in attribute.Dependencies ?? Enumerable.Empty<object>())
                {
                    var dependentType = dependency as Type;
                    if (dependentType != null)
                    {
                        Collect<TAttribute>(dependentType, into, seen);
                        continue;
                    }
                    var name = dependency as string;
                    if (name == null)
                    {
                        continue;
                    }
                    var location = new ResLocation(name + attribute.ResExtension, type.Assembly);
                    if (!into.Contains(location, ResLocation.IgnoreResNameCase))
                    {
                        into.Add(location);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the keys of the scripts of the owner types (controls, bundles), in the order they must load.
        /// </summary>
        public static IEnumerable<int> GetOwnerTypeKeys(IEnumerable<Type> ownerTypes, Assembly inAssembly = null)
        {
            // each resource stands in the assembly of the type that names it, so inAssembly is not needed to find it
            return GetTypeResources<ScriptsAttribute>(ownerTypes)
                .Select(r => GetResKey(r.Resource, r.Location)).Where(k => k.HasValue).Select(k => k.Value).ToList();
        }

        /// <summary>
        /// Gets the key of a resource of an assembly (this one by default); null when the assembly has no such resource.
        /// </summary>
        public static int? GetResKey(string res, Assembly location = null)
        {
            if (string.IsNullOrEmpty(res))
            {
                return null;
            }
            location = location ?? Assembly;
            lock (_sync)
            {
                Register(location);
                int key;
                return _keys.TryGetValue(KeyName(res, location), out key) ? key : (int?)null;
            }
        }

        /// <summary>
        /// Gets the resources of an assembly by their keys.
        /// </summary>
        public static IDictionary<int, ResLocation> ResKeyDic(Assembly assembly)
        {
            lock (_sync)
            {
                Register(assembly);
                var result = new Dictionary<int, ResLocation>();
                for (var i = 0; i < _resources.Count; i++)
                {
                    if (_resources[i].Location == assembly)
                    {
                        result.Add(i, _resources[i]);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the resource of a key, with the content type its extension gives; null for a key that names none.
        /// </summary>
        public static WebResourceInfo GetResInfo(int key)
        {
            ResLocation res;
            lock (_sync)
            {
                Register(Assembly);
                if (key < 0 || key >= _resources.Count)
                {
                    return null;
                }
                res = _resources[key];
            }
            var contentType = res.Resource.EndsWith(".css", StringComparison.OrdinalIgnoreCase) ? "text/css" : "text/javascript";
            return new WebResourceInfo(key, res.Resource, contentType, res.Location);
        }

        /// <summary>
        /// Gets the name of the culture script of the client controls for a culture.
        /// </summary>
        public static string GetCultureJs(string culture)
        {
            return string.IsNullOrEmpty(culture) ? null : WijmoJs + "cultures.wijmo.culture." + culture + ".min.js";
        }

        /// <summary>
        /// Gets the name of the culture script of the MVC client for a culture.
        /// </summary>
        public static string GetMvcCultureJs(string culture)
        {
            return string.IsNullOrEmpty(culture) ? null : Mvc + "Cultures.culture." + culture + ".min.js";
        }

        /// <summary>
        /// Gets the name of the style sheet of a theme.
        /// </summary>
        public static string ToThemeResName(string theme)
        {
            return Wijmo + "styles.themes.wijmo.theme." + theme + ".min.css";
        }

        /// <summary>
        /// Gets the name of the style sheet that a theme adds to the MVC controls.
        /// </summary>
        public static string ToThemeFmResName(string theme)
        {
            return Mvc + "themes." + theme + ".min.css";
        }

        /// <summary>
        /// The themes this assembly holds: the names of its embedded style sheets.
        /// </summary>
        public static ICollection<string> SupportedThemeResNames
        {
            get
            {
                return new HashSet<string>(Assembly.GetManifestResourceNames()
                    .Where(n => n.EndsWith(".css", StringComparison.OrdinalIgnoreCase)), StringComparer.OrdinalIgnoreCase);
            }
        }

        private static string KeyName(string res, Assembly location)
        {
            return location.FullName + "|" + res;
        }

        // gives keys to an assembly's resources once: those its types' attributes name and those it embeds, sorted
        private static void Register(Assembly assembly)
        {
            if (!_registered.Add(assembly))
            {
                return;
            }
            var names = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            foreach (var type in types)
            {
                foreach (ResDependenciesAttribute attribute in type.GetCustomAttributes(typeof(ResDependenciesAttribute), false))
                {
                    foreach (var name in (attribute.Dependencies ?? Enumerable.Empty<object>()).OfType<string>())
                    {
                        names.Add(name + attribute.ResExtension);
                    }
                }
            }
            foreach (var name in assembly.GetManifestResourceNames())
            {
                if (name.EndsWith(".js", StringComparison.OrdinalIgnoreCase) || name.EndsWith(".css", StringComparison.OrdinalIgnoreCase))
                {
                    names.Add(name);
                }
            }
            foreach (var name in names)
            {
                _keys[KeyName(name, assembly)] = _resources.Count;
                _resources.Add(new ResLocation(name, assembly));
            }
        }
    }
}
