/*
 * Supplies a description that is looked up again on every read of Description, under an
 * "Attributes.Description." key, with the constructor's text kept in DescriptionValue as the
 * default passed to the lookup.
 */
namespace C1.Win.Localization {
    using System;

    [AttributeUsage(AttributeTargets.All), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1DescriptionAttribute : System.ComponentModel.DescriptionAttribute {
        private Type _stringsType;
        private string _key;

        public C1DescriptionAttribute(Type stringsType, string key, string description) {
            // An empty key is rejected because it forms the lookup name and is also the
            // last-resort result.
            if (string.IsNullOrEmpty(key)) {
                throw new ArgumentNullException("key");
            }
            if (stringsType == null) {
                throw new ArgumentException("stringsType");
            }
            this._stringsType = stringsType;
            this._key = key;
            this.DescriptionValue = description;
        }

        public override string Description {
            get {
                string customString = StringsManager.GetCustomString(this._stringsType, "Attributes.Description." + this._key, this.DescriptionValue);
                // A null or empty lookup result yields the key itself, not the stored description
                // text.
                if (!string.IsNullOrEmpty(customString)) {
                    return customString;
                }
                return this._key;
            }
        }
    }
}
