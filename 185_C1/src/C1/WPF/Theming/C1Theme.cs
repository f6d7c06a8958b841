using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Xml.Linq;
using System.Reflection;
using System.Globalization;
using System.Linq;
using C1.WPF.Theming;
using C1.WPF.Theming.Primitives;

namespace C1.WPF.Theming
{
	///<summary>
	/// Initialized in the static ctor.
	/// Includes all the resources from all the C1 assemblies and %fw% themes.
	///</summary>
	public abstract class C1Theme : Theme
	{
		private const string DefaultGenericLocation = ";component/themes/generic.xaml";

		internal const string prefix = "C1.WPF";
		private const string C1_Theming_Namespace = "C1.WPF.Theming";
		private const string MS_Theming_Namespace = "Theme";

		#region generics management
		private static List<string> _assemblyNames;
		private static XDocument _c1GenericsMergedDoc;
		private static List<string> _c1MergeErrors;

		public static event EventHandler<C1ThemeLoadingErrorEventArgs> LoadingError;

		/// <summary>
		/// Initializes all merged resources that are not theme related.
		/// </summary>
		static C1Theme()
		{
			// Merge order of the generic dictionaries follows this list, with the core assembly
			// first.
			_assemblyNames = new List<string>
			                 	{
			                 		prefix,
			                 		"C1.WPF.DataGrid",
			                 		"C1.WPF.DateTimeEditors",
			                 		"C1.WPF.Docking",
			                 		"C1.WPF.Extended",
			                 		"C1.WPF.Gauge",
			                 		"C1.WPF.Maps",
			                 		"C1.WPF.MediaPlayer",
			                 		"C1.WPF.OutlookBar",
			                 		"C1.WPF.PdfViewer",
			                 		"C1.WPF.ReportViewer",
			                 		"C1.WPF.RichTextBox",
			                 		"C1.WPF.RichTextBox.Toolbar",
			                 		"C1.WPF.Schedule",
			                 		"C1.WPF.TileView",
			                 		"C1.WPF.Toolbar",
			                 		"C1.WPF.FlexGrid"
			                 	};

			_inheritedTypes = new Collection<Type>();

			// Add version suffix to resources
			if (Public.RunTimeNameSuffix != string.Empty)
			{
				for (int i = 0; i < _assemblyNames.Count; i++)
				{
					var name = _assemblyNames[i];
					// A name that already ends in the suffix has it stripped first, so it is never
					// doubled; "C1.WPF" becomes "C1.WPF.4".
					if (name.EndsWith(Public.RunTimeNameSuffix))
						name = name.Remove(name.Length - Public.RunTimeNameSuffix.Length);
					_assemblyNames[i] = name + Public.RunTimeNameSuffix;
				}
			}

			var sess = new ThemingSession();

			// Assemblies whose generic.xaml cannot be found are skipped rather than treated as an
			// error.
			foreach (var assemblyName in _assemblyNames)
			{
				var doc = GetDocumentFromApplication(assemblyName, DefaultGenericLocation);
				if (doc != null)
					sess.Add(doc, assemblyName, assemblyName);
			}

			// Computed once per AppDomain and shared by every theme; these errors are reported
			// again with every later merge.
			_c1GenericsMergedDoc = sess.MergedDocument;
			_c1MergeErrors = sess.Errors;
		}
		#endregion

		#region ctors

		///<summary>Creates a new instance of C1Theme.</summary>
		///<param name="resAssembly">The <see cref="Assembly"/> that (hopefully) contains the contains.</param>
		///<param name="themeName">The name of the theme, this will be used along with the root namespace to determine
		/// the resource name. If the theme is C1WhatEver, then the resource name will be C1WhatEver.C1WhatEver.xaml if
		/// the theme resource is in the C1Root namespace.</param>
		public C1Theme(Assembly resAssembly, string themeName)
			: base(Merge(resAssembly, C1ResName(themeName), resAssembly, MSResName(themeName), null, string.Empty))
		{
			Initialize();
		}

		///<summary>Creates a new instance of C1Theme.</summary>
		///<param name="resAssembly">The <see cref="Assembly"/> that (hopefully) contains the contains.</param>
		///<param name="themeName">The name of the theme, this will be used along with the root namespace to determine
		/// the resource name. If the theme is C1WhatEver, then the resource name will be C1WhatEver.C1WhatEver.xaml if
		/// the theme resource is in the C1Root namespace.</param>
		///<param name="assemblyOverrides">The assemble to either complete an incomplete theme, or to override regular styles.</param>
		///<param name="customOverrides">The name of a .xaml resource for complete or override.</param>
		public C1Theme(Assembly resAssembly, string themeName, Assembly assemblyOverrides, string customOverrides)
			: base(Merge(resAssembly, C1ResName(themeName), resAssembly, MSResName(themeName), assemblyOverrides, customOverrides))
		{
			Initialize();
		}

		///<summary>Creates a new instance of C1Theme.</summary>
		///<param name="assemblyName">Preferably fully specified, but does not have to be. It is used as the source name
		/// of the merged resource.</param>
		///<param name="themeUri">The URI of the theme resource.</param>
		///<param name="assemblyOverrides">Not used.</param>
		///<param name="customOverrides">Not used.</param>
		public C1Theme(string assemblyName, Uri themeUri, Assembly assemblyOverrides, string customOverrides)
			: base(Merge(assemblyName, themeUri, assemblyOverrides, customOverrides))
		{
			Initialize();
		}

		public C1Theme(Assembly assembly, string overridesUri, string baseUri)
			: base(Merge(assembly, overridesUri, assembly, baseUri, null, string.Empty))
		{
			Initialize();
		}

		///<summary>Ctor that is intended for Theme Designer, when we are going to override Theme.resourceUri, so that we can do
		/// this properly.</summary>
		protected C1Theme(Assembly resAssembly, string themeName, string nsLastName, Assembly assemblyOverrides, string customOverrides)
			: base(Merge(resAssembly, C1ResName(themeName, nsLastName), resAssembly, MSResName(nsLastName), assemblyOverrides, customOverrides))
		{
			Initialize();
		}
		#endregion

		private void Initialize()
		{
			// Stretch on all four alignments so the theme element fills whatever hosts it.
			HorizontalAlignment = HorizontalAlignment.Stretch;
			VerticalAlignment = VerticalAlignment.Stretch;

			HorizontalContentAlignment = HorizontalAlignment.Stretch;
			VerticalContentAlignment = VerticalAlignment.Stretch;
		}

		private static string C1ResName(string themeName)
		{
			// Theme "Foo" gives "C1.WPF.Theming.Foo.Foo.xaml".
			return string.Format("{1}.{0}.{0}.xaml", themeName, C1_Theming_Namespace);
		}

		private static string C1ResName(string themeName, string nsLastName)
		{
			// Theme "Foo" with nsLastName "Bar" gives "C1.WPF.Theming.Bar.Foo.xaml".
			return string.Format("{0}.{1}.{2}.xaml", C1_Theming_Namespace, nsLastName, themeName);
		}

		private static string MSResName(string themeName)
		{
			// Theme "Foo" gives "C1.WPF.Theming.Foo.Theme.xaml".
			return string.Format("{1}.{0}.{2}.xaml", themeName, C1_Theming_Namespace, MS_Theming_Namespace);
		}

		private static Stream Merge(string assemblyName, Uri themeUri, Assembly resAssembly3, string name3)
		{
			// Ignoring assemblies for now. The unused parameters are a good reminder of this.

			// Bypass usual merge functionality by loading our theme dictionary merged into the generics, as is.
			var stream = MiscUtils.GetApplicationResourceStream(themeUri);
			var strReader = new StreamReader(stream);
			var doc = XDocument.Load(strReader);
			var sess = new ThemingSession();
			// Only the theme document is added here; the shared generics are not merged in by this
			// path.
			sess.Add(doc, "MergedDictionary", assemblyName);
			var retStream = Merge(sess);
			return retStream;
		}

		private static Stream Merge(Assembly resAssembly1, string name1, Assembly resAssembly2, string name2,
		                            Assembly resAssembly3, string name3)
		{
			// in this implementation, 2 was considered the original
			// 1 was considered the more specific resource (theme)
			// and 3 was considered a secondary specific resource (for overrides)

			C1ThemeParts parts = new C1ThemeParts();
			// Before stays empty on this path, so the generics come first and then the base and
			// the theme, followed by the overrides. The base is taken only where its assembly holds
			// it: the themes' family dictionary ("<Family>.Theme.xaml") is in none of their assemblies.
			parts.After = new List<C1ThemePart>();
			parts.Before = new List<C1ThemePart>();

			if (resAssembly2 != null && !string.IsNullOrEmpty(name2) && resAssembly2.GetManifestResourceInfo(name2) != null)
				parts.After.Add(new C1ThemePart { Assembly = resAssembly2, UriSource = name2 });

			if (resAssembly1 != null)
				parts.After.Add(new C1ThemePart { Assembly = resAssembly1, UriSource = name1 });

			// The overrides part is added only when an override assembly is given; otherwise name3
			// is ignored.
			if (resAssembly3 != null)
				parts.After.Add(new C1ThemePart { Assembly = resAssembly3, UriSource = name3 });

			return Merge(parts);
		}

		private static Stream Merge(C1ThemeParts parts)
		{
			MergeSession sess = new ThemingSession();

			// Order matters: the Before parts, then the shared generics, then the After parts.
			AddParts(sess, parts.Before);

			// ensure the c1 generics are included
			sess.Add(_c1GenericsMergedDoc, string.Format("{0}.{1}", typeof(C1Theme).Name, "MergedC1Assemblies"), "");

			AddParts(sess, parts.After);

			Stream returnValue = Merge(sess);
			return returnValue;
		}

		private static Stream Merge(MergeSession session)
		{
			XDocument mergedDoc = session.MergedDocument;
			MemoryStream returnValue = mergedDoc.ToMemoryStream();

			// Starts from a copy of the static errors so this session's errors never leak into
			// them.
			List<string> allErrors = new List<string>(_c1MergeErrors);
			allErrors.AddRange(session.Errors);

			// Raised on every merge when a handler exists, even when the error list is empty.
			OnLoadingError(allErrors);

			return returnValue;
		}

		private static void AddParts(MergeSession session, List<C1ThemePart> list)
		{
			foreach (var part in list)
			{
				// A missing resource throws here, so a missing theme part aborts construction,
				// unlike the generics, which are skipped.
				XDocument doc = GetDocument(part.Assembly, part.UriSource);
				if (doc != null)
					session.Add(doc, part.Assembly.FullName, part.Assembly.FullName.Split(',')[0]);
			}
		}

		private static XDocument GetDocumentFromApplication(string assemblyName, string resource)
		{
			// With the default location this gives, for example,
			// "C1.WPF.4;component/themes/generic.xaml".
			var s = MiscUtils.GetApplicationResourceStream(new Uri(assemblyName + resource, UriKind.Relative));

			if (s == null)
				return null;

			return s.Load();
		}

		private static ResourceDictionary GetResDictFromApplication(string assemblyName, string resource)
		{
			var assembly = MiscUtils.FindLoadedAssembly(assemblyName);
			// Returns null when the assembly is not loaded, so LoadComponent is never called for
			// it.
			if (assembly == null)
				return null;

			try
			{
				// this method appears to be able to accurately load resources from radditionally referenced assemblies,
				// without the complexity of prefixing the resource name.
				// Additionally, using this method, we are able to reference bamls.

				// The only down side with this is that the resource must have a build action of Resource or Page.

				return Application.LoadComponent(new Uri(assemblyName + resource, UriKind.Relative)) as ResourceDictionary;
			}
			catch
			{
				return null;
			}
		}

		private static XDocument GetDocument(Assembly assembly, string resourceName)
		{
			using (var s = assembly.GetManifestResourceStream(resourceName))
			{
				if (s == null)
					throw new C1ResourceNotFoundException(
						string.Format(CultureInfo.CurrentCulture, "Resource not found at {0}", resourceName),
						new Uri(resourceName, UriKind.Relative));

				return s.Load();
			}
		}

		public static ResourceDictionary GetCurrentThemeResources(FrameworkElement element)
		{
			// Only the first merged dictionary is read, which is the only one that ApplyTheme
			// leaves in place.
			var ret = element.Resources.MergedDictionaries.FirstOrDefault();
			return ret;
		}

		public static void ApplyTheme(FrameworkElement element, ResourceDictionary value)
		{
			// Clear removes every merged dictionary on the element, not just a previous theme.
			element.Resources.MergedDictionaries.Clear();
			element.Resources.MergedDictionaries.Add(value);
		}

		public static void ApplyTheme(FrameworkElement element, Theme theme)
		{
			// Copies the theme element's first merged dictionary onto the target element.
			ApplyTheme(element, C1Theme.GetCurrentThemeResources(theme));
		}

		public void Apply(FrameworkElement element)
		{
			C1Theme.ApplyTheme(element, this);
		}

		internal static void OnLoadingError(IList<string> errors, C1Theme source = null)
		{
			if (LoadingError != null)
				LoadingError(source, new C1ThemeLoadingErrorEventArgs { Errors = errors });
		}

		public static Collection<Type> InheritedTypes
		{
			get { return _inheritedTypes; }
		}

		/// <summary>
		/// Created in the static constructor, so it is never null.
		/// </summary>
		static Collection<Type> _inheritedTypes;
	}

	public class C1ThemeLoadingErrorEventArgs : EventArgs
	{
		public IList<string> Errors
		{
			get;
			internal set;
		}

		public C1Theme Theme
		{
			get;
			internal set;
		}
	}

	public struct C1ThemePart
	{
		public Assembly Assembly
		{
			get;
			set;
		}

		public string UriSource
		{
			get;
			set;
		}
	}

	struct C1ThemeParts
	{
		public List<C1ThemePart> After
		{
			get;
			set;
		}

		public List<C1ThemePart> Before
		{
			get;
			set;
		}
	}
}
