/*
 * Supplies a property-grid category name looked up through StringsManager under an
 * "Attributes.Category." key. If that yields null, it falls back to the base class's localization
 * and then to the raw name. The result is computed on the first request and kept for later calls.
 */
using System;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.Win.Localization
{
    [DoNotObfuscateType]
    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : CategoryAttribute
    {
        private Type _stringsType;
        private string _value;
        private string _defaultValue;

        public C1CategoryAttribute(Type stringsType, string categoryName)
            : base(categoryName)
        {
            if (stringsType == null)
            {
                throw new ArgumentException("stringsType");
            }
            _stringsType = stringsType;
        }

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
            if (_value != null)
            {
                return _value;
            }

            // With the three-argument constructor, value is the key and the category name is the
            // default. For example, key "Layout" is looked up as "Attributes.Category.Layout".
            _value = StringsManager.GetCustomString(_stringsType, "Attributes.Category." + value, _defaultValue);
            if (_value == null)
            {
                _value = base.GetLocalizedString(value) ?? value;
            }

            return _value;
        }
    }
}
