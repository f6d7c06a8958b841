using System;
using System.ComponentModel;

namespace C1.Win.Localization
{
	/// <summary>
    /// Specifies the name of the category in which
    /// to group the property or event when displayed in a Visual Studio Properties window.
    /// </summary>
	[AttributeUsage(AttributeTargets.All)]
	#region DoNotObfuscateAttribute + ObfuscationAttribute handling
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	#endregion
	internal class C1CategoryAttribute : CategoryAttribute
	{
        private System.Type _stringsType;
        private string _value;
		private string _defaultValue;
		/// <summary>
		/// The key used to build the resource name; it never changes after construction.
		/// </summary>
		private readonly string _key;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CategoryAttribute"/> class
        /// using the specified item category defined as text.
        /// </summary>
        /// <param name="stringsType">Type of the strings resources type to look string value from.</param>
        /// <param name="categoryName">The name of the category to associate with the item.</param>
        public C1CategoryAttribute(Type stringsType, string categoryName) : base(categoryName)
		{
			// With this constructor the category name doubles as the key, and _defaultValue stays
			// null.
			if (stringsType == null)
				throw new ArgumentException("stringsType");
			
            _stringsType = stringsType;
			_key = categoryName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CategoryAttribute"/> class
        /// using the specified item category defined as text.
        /// </summary>
        /// <param name="stringsType">Type of the strings resources type to look string value from.</param>
        /// <param name="key">String resources key.</param>
        /// <param name="categoryName">The name of the category to associate with the item.</param>
        public C1CategoryAttribute(Type stringsType, string key, string categoryName) : base(key)
        {
            // The base receives the key, not the display name; the display name only serves as the
            // default text for the lookup.
            if (stringsType == null)
                throw new ArgumentException("stringsType");
			
            _stringsType = stringsType;
			_defaultValue = categoryName;
			_key = key;
		}

        /// <summary>
        /// Looks up the localized name of
        /// the category.
        /// </summary>
        /// <param name="value">The identifer for the category.</param>
        /// <returns>The localized name of the category, or null if a localized name does not exist.</returns>
        protected override string GetLocalizedString(string value)
        {
			// The first non-null result is cached and returned for every later call, whatever
			// value is passed.
			if (_value != null)
				return _value;

			// A key of "Data" is looked up as "Attributes.Category.Data".
			_value = Localization.StringsManager.GetCustomString(_stringsType, "Attributes.Category." + _key, _defaultValue);
			if (_value == null)
			{
				// If the lookup yields null, the standard CategoryAttribute lookup is tried, then
				// the raw value, so the result is not null unless value is null.
				_value = base.GetLocalizedString(value) ?? value;
			}
            return _value;
        }
    }
}
