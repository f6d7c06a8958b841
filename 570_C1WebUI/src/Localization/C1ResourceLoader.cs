using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Web;

namespace C1.Web.UI.Localization
{
	/// <summary>
	/// Support resource loading from embed and global resource
	/// </summary>
	public class C1ResourceLoader
	{
		private IResourceProvider _globalProvider;
		private IResourceProvider _embededProvider;

		private readonly string _baseName;
		private readonly Assembly _assembly;

		/// <summary>
		/// Construct a C1 resource loader with resource file
		/// </summary>
		public C1ResourceLoader() {
			_baseName = ResourceBaseName;
			_assembly = Assembly.GetExecutingAssembly();
			Init();
		}

		/// <summary>
		/// Construct a custom resource loader
		/// </summary>
		/// <param name="baseName"></param>
		/// <param name="assembly"></param>
		public C1ResourceLoader(string baseName, Assembly assembly) {
			_baseName = baseName;
			_assembly = assembly;
			Init();
		}

		/// <summary>
		/// Embedded resource name; the global resource class key is its last segment, "C1Resource".
		/// </summary>
		private const string ResourceBaseName = "C1.Web.UI.Localization.Resources.C1Resource";

		private void Init() {
			// Keeps only the part after the last dot, for example "A.B.C1Resource" becomes
			// "C1Resource"; a name without a dot is used whole.
			_globalProvider = new GlobalResourceProvider(_baseName.Substring(_baseName.LastIndexOf('.') + 1));
			_embededProvider = new EmbeddedResourceProvider(_baseName, _assembly);
		}

		/// <summary>
		/// Gets localized resource value by resource key 
		/// </summary>
		/// <param name="resourceKey"></param>
		/// <returns></returns>
		public string GetString(string resourceKey) {
			return GetString(resourceKey, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Gets localized resource value by resource key and respective CultureInfo
		/// </summary>
		/// <param name="resourceKey"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public string GetString(string resourceKey, CultureInfo culture) {
			// Application global resources override the embedded ones; only a null result moves on
			// to the embedded lookup.
			string key = _globalProvider.GetString(resourceKey, culture);
			if (key == null)
				key = _embededProvider.GetString(resourceKey, culture);
			return key;
		}

		/// <summary>
		/// Returns new C1 resoucr loader with based name and assembly
		/// </summary>
		/// <param name="baseName"></param>
		/// <param name="assembly"></param>
		/// <returns></returns>
		public static C1ResourceLoader GetResourceLoader(string baseName, Assembly assembly)
		{
			return new C1ResourceLoader(baseName, assembly);
		}

		#region Resource Providers
		#region IResourceProvider
		private interface IResourceProvider
		{
			string GetString(string resourceKey, CultureInfo culture);
		}
		#endregion
		private class EmbeddedResourceProvider : IResourceProvider
		{
			private readonly ResourceManager _rm;

			public EmbeddedResourceProvider(string baseName, Assembly assembly)
			{
				_rm = new ResourceManager(baseName, assembly);
				// Embedded keys match without regard to case; global resource lookups do not get
				// this setting.
				_rm.IgnoreCase = true;
			}

			public string GetString(string resourceKey, CultureInfo culture)
			{
				return _rm.GetString(resourceKey, culture);
			}
		}

		private class GlobalResourceProvider : IResourceProvider
		{
			private readonly string _classKey;

			public GlobalResourceProvider(string classKey)
			{
				_classKey = classKey;
			}

			public string GetString(string resourceKey, CultureInfo culture)
			{
				// Needs an HttpContext-backed web application for global resources.
				return (string)HttpContext.GetGlobalResourceObject(_classKey, resourceKey, culture);
			}
		}
		#endregion

	}
}
