/*
 * Supplies a property description looked up through StringsManager under "Attributes.Description."
 * plus a key, with the constructor's description as the default. When the lookup yields null or
 * empty, the key itself is shown.
 */
using System;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.Win.Localization
{
    [DoNotObfuscateType]
    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : DescriptionAttribute
    {
        private Type _stringsType;
        private string _key;

        public C1DescriptionAttribute(Type stringsType, string key, string description)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }
            if (stringsType == null)
            {
                throw new ArgumentException("stringsType");
            }
            _stringsType = stringsType;
            _key = key;
            DescriptionValue = description;
        }

        public override string Description
        {
            get
            {
                // The lookup runs again on every read, since nothing is cached. For example, key
                // "Font" reads "Attributes.Description.Font" and falls back to the key text
                // "Font".
                var localizedString = StringsManager.GetCustomString(_stringsType, "Attributes.Description." + _key, DescriptionValue);
                return string.IsNullOrEmpty(localizedString)
                    ? _key
                    : localizedString;
            }
        }
    }
}
