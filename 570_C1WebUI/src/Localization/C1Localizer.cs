using System.Globalization;

namespace C1.Web.UI.Localization {
	/// <summary>
	/// Wrapper for resource loader. End users need change resources,  
	/// just change code here
	/// </summary>
	internal class C1Localizer {

		#region Fields

		/// <summary>
		/// One loader is created lazily and shared by every caller in the process.
		/// </summary>
		private static C1ResourceLoader _loader;

		#endregion

		#region Public methods

		/// <summary>
		/// Gets localized resource value by resource key
		/// </summary>
		/// <param name="key">Resource key</param>
		/// <returns>Localized resource value</returns>
		internal static string GetString(string key) {
			string result = Loader.GetString(key);
			return result;
		}

		/// <summary>
		/// Gets localized resource value by resource key and culture info
		/// </summary>
		/// <param name="key">Resource key</param>
		/// <param name="c">Culture information</param>
		/// <returns>Localized resource value</returns>
		internal static string GetString(string key, CultureInfo c) {
			string result = Loader.GetString(key, c);
			return result;
		}

		#endregion

		#region Private methods

		private static C1ResourceLoader Loader {
			get {
				// Without a lock two threads may each build a loader; one replaces the other, and
				// both still work.
				if (_loader == null) {
					_loader = new C1ResourceLoader();
				}
				return _loader;
			}
		}

		#endregion
	}
}
