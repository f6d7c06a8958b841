using System;
using System.ComponentModel;

namespace C1.Util.Localization {
    /// <summary>
    /// Serves as base class for localized description attributes. Implements storage and retrieving of localized description in resx.
    /// </summary>
	[AttributeUsage(System.AttributeTargets.All)]
	internal class LocalizedDescriptionAttribute : DescriptionAttribute {
		private string _key;

		/// <summary>
		/// Description for the form designer.
		/// </summary>
		/// <param name="description">
		/// Default english description. If not localized, descr will be displayed.
		/// </param>
		public LocalizedDescriptionAttribute(string description) {
			// With the single-argument form, the English text itself serves as the resource key.
			this._key = description;
			this.DescriptionValue = description;
		}

		/// <summary>
		/// Description for the form designer.
		/// </summary>
		/// <param name="key">Key of resource to localize into.</param>
		/// <param name="description">Default English description. If not localized, it will be used as description.</param>
		public LocalizedDescriptionAttribute(string key, string description) {
			this._key = key;
			this.DescriptionValue = description;
		}

		/// <summary>
		/// Overrides DescriptionAttribute.Description permitting localization
		/// </summary>
		public override string Description {
			get {
				// The resource lookup happens only once. The key is cleared after the first read
				// even when no localized text is found, so later reads return the cached or
				// default text.
				if (_key != null) {
					string newDescription = ResourceLocalizer.GetMessage(_key);
					if (newDescription != null) {
						this.DescriptionValue = newDescription;
					}
					_key = null;
				}
				return base.Description;
			}
		}
	}

	/// <summary>
	/// Serves as base class for localized category attributes. Implements storage and retrieving of localized category names in resx.
	/// </summary>
	[AttributeUsage(System.AttributeTargets.All)]
	internal class LocalizedCategoryAttribute : CategoryAttribute {
		/// <summary>
		/// Creates new instance of LocalizedCategoryAttribute class.
		/// </summary>
		public LocalizedCategoryAttribute(string category) : base(category) {}

		/// <summary>
		/// Gets localized name of the category.
		/// </summary>
		protected override string GetLocalizedString(string category) {
			// Falls back to the category name that was passed in when the resource has no title,
			// so unlocalized categories still show text.
			string oLocalizedCat = ResourceLocalizer.GetTitle(category);
			if (oLocalizedCat == null)
				return category;
			return oLocalizedCat;
		}
	}
}
