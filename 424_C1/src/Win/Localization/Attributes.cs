using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;

namespace C1.Win.Localization
{
#pragma warning disable 1591

	/// <summary>
	/// The description attribute that allows localization.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[AttributeUsage(AttributeTargets.All)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1DescriptionAttribute : DescriptionAttribute
	{
		private Type _stringsType;
		private string _key;
		/// <summary>
		/// Initializes a new instance of the C1DescriptionAttribute class.
		/// </summary>
		/// <param name="stringsType">Type of the class that contains the string definitions.</param>
		/// <param name="key">Key of the member to be localized.</param>
		/// <param name="description">Default description.</param>
		public C1DescriptionAttribute(Type stringsType, string key, string description)
		{
			// Key is required because it forms the lookup name "Attributes.Description.<key>".
			if (string.IsNullOrEmpty(key))
				throw new ArgumentNullException("key");
			if (stringsType == null)
				throw new ArgumentException("stringsType");
			_stringsType = stringsType;
			_key = key;
			DescriptionValue = description;
		}
		/// <summary>
		/// Localized description.
		/// </summary>
		public override string Description
		{
			get
			{
				// The default description is passed as the fallback, and the key is returned only
				// when both the lookup and the default are empty.
				string value = StringsManager.GetCustomString(_stringsType, "Attributes.Description." + _key, DescriptionValue);
				if (!string.IsNullOrEmpty(value))
					return value;
				return _key;
			}
		}
	}
    /// <summary>
    /// The category attribute that allows localization.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : CategoryAttribute
    {
        private Type _stringsType;
        private string _value;
        /// <summary>
        /// Initializes a new instance of the C1CategoryAttribute class.
        /// </summary>
        /// <param name="stringsType">Type of the class that contains the string definitions.</param>
        /// <param name="categoryName">Category name.</param>
        public C1CategoryAttribute(Type stringsType, string categoryName) : base(categoryName)
        {
            if (stringsType == null)
                throw new ArgumentException("stringsType");
            _stringsType = stringsType;
        }
        /// <summary>
        /// Gets the localized category string.
        /// </summary>
        /// <param name="value">Category name.</param>
        protected override string GetLocalizedString(string value)
        {
            if (_value != null)
                return _value;
            // The result is cached on the first call and that cached value is returned afterwards,
            // even when a different value is passed in later.
            _value = StringsManager.GetCustomString(_stringsType, "Attributes.Category." + value, null);
            // When no localized string is found, the plain category name is used.
            if (_value == null)
                _value = value;
            return _value;
        }
    }
}
