// C1DescriptionAttribute: stands in no part under this namespace; written here from its callers, as
// C1CategoryAttribute beside it looks its text up through C1Localizer.
using System.ComponentModel;

namespace C1.Web.UI.Localization
{
	/// <summary>
	/// A description looked up by its key in the localized resources.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.All)]
	public class C1DescriptionAttribute : DescriptionAttribute
	{
		private string _key;
		private bool _localized;

		public C1DescriptionAttribute(string key) : this(key, key) { }

		public C1DescriptionAttribute(string key, string defaultValue) : base(defaultValue) {
			_key = key;
		}

		/// <summary>
		/// The localized text for the key, else the default text.
		/// </summary>
		public override string Description {
			get {
				if (!_localized) {
					_localized = true;
					string s = C1Localizer.GetString(_key);
					if (!string.IsNullOrEmpty(s)) {
						DescriptionValue = s;
					}
				}
				return base.Description;
			}
		}
	}
}
