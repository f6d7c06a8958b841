using System;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.Win.Localization
{
    /// <summary>
    /// Specifies a category for a given property, event as defined in the Categories enumeration
    /// or a user-defined name.
    /// </summary>
    /// <remarks>
    /// If you declare a property without specifying a System.ComponentModel.CategoryAttribute,
    /// the Miscellaneous category is used.
    /// </remarks>
    [AttributeUsage(AttributeTargets.All)]
    [DoNotObfuscateType]
    internal class C1CategoryAttribute : CategoryAttribute
    {
        private Type _stringsType;
        private string _value;
        private string _defaultValue;

        /// <summary>
        /// Here _defaultValue stays null, so a failed lookup falls through to the base localization
        /// of categoryName.
        /// </summary>
        public C1CategoryAttribute(Type stringsType, string categoryName)
            : base(categoryName)
        {
            if (stringsType == null)
            {
                throw new ArgumentException("stringsType");
            }
            _stringsType = stringsType;
        }

        /// <summary>
        /// The key goes to the base and drives the lookup; categoryName serves only as the fallback
        /// text.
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

        protected override string GetLocalizedString(string value)
		{
            // The first result is cached, so later calls return it whatever value they pass.
            if (_value != null)
            {
                return _value;
            }
            _value = StringsManager.GetCustomString(_stringsType, "Attributes.Category." + value, _defaultValue);
            if (_value == null)
            {
                // A null lookup falls back to the base localization, then to the raw value, so the
                // cached result is never null.
                _value = base.GetLocalizedString(value) ?? value;
            }
			return _value;
		}
    }
}
