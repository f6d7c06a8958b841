/*
 * Resolves a property-grid category name through StringsManager under an "Attributes.Category."
 * key, caches the first answer, and falls back to the framework's own category lookup and then to
 * the raw name.
 */
namespace C1.Win.Localization {
    using System;

    [SmartAssembly.Attributes.DoNotObfuscateType, AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : System.ComponentModel.CategoryAttribute {
        private Type _stringsType;
        private string _value;
        private string _defaultValue;

        public C1CategoryAttribute(Type stringsType, string categoryName) : base(categoryName) {
            if (stringsType == null) {
                throw new ArgumentException("stringsType");
            }
            this._stringsType = stringsType;
        }

        public C1CategoryAttribute(Type stringsType, string key, string categoryName) : base(key) {
            if (stringsType == null) {
                throw new ArgumentException("stringsType");
            }
            this._stringsType = stringsType;
            this._defaultValue = categoryName;
        }

        /// <summary>
        /// Once _value is set it is returned unchanged. With the name "Layout" it asks
        /// StringsManager for "Attributes.Category.Layout", passing _defaultValue, which only the
        /// three-argument constructor sets. Only a null lookup result falls through to
        /// base.GetLocalizedString and then to the name itself.
        /// </summary>
        protected override string GetLocalizedString(string value) {
            if (this._value != null) {
                return this._value;
            }
            this._value = StringsManager.GetCustomString(this._stringsType, "Attributes.Category." + value, this._defaultValue);
            if (this._value == null) {
                this._value = base.GetLocalizedString(value) ?? value;
            }
            return this._value;
        }
    }
}
