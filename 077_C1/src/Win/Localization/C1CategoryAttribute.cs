using System;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.Win.Localization
{
	/// <summary>
    /// Specifies the appearance and behavior a member has when displayed using a reflection-based visual designer.
	/// </summary>
	[DoNotObfuscateType]
    [AttributeUsage(AttributeTargets.All)]
	internal class C1CategoryAttribute : CategoryAttribute
	{
        private Type _stringsType;
        private string _value;
        private string _defaultValue;

        public C1CategoryAttribute(Type stringsType, string categoryName) : base(categoryName)
        {
            if (stringsType == null)
            {
                throw new ArgumentException("stringsType");
            }
            _stringsType = stringsType;
        }

        /// <summary>
        /// In this overload the key goes to the base class and the readable name is kept as the
        /// fallback for the resource lookup.
        /// </summary>
        public C1CategoryAttribute(Type stringsType, string key, string categoryName)
            : base(key)
		{
            if (stringsType == null)
            {
                throw new ArgumentException("stringsType");
            }
            _stringsType = stringsType;
			_defaultValue = categoryName;
		}


		/// <summary>
        /// Overridden to find localized categories.
		/// </summary>
		/// <param name="value">Initial value of the category.</param>
		/// <returns>New value of the category.</returns>
		protected override string GetLocalizedString(string value)
		{
            // The first result is cached, so later changes to the resources are not picked up by
            // this attribute.
            if (_value != null)
            {
                return _value;
            }
            // The lookup key is "Attributes.Category." plus the value the base class passes in.
            _value = StringsManager.GetCustomString(_stringsType, "Attributes.Category." + value, _defaultValue);
            if (_value == null)
            {
                // When no custom string exists, the standard category lookup runs, and the raw
                // value is used if that also gives null.
                _value = base.GetLocalizedString(value) ?? value;
            }
            return _value;
        }
	}
}
