/*
 * Carries end-user localization options for a class, property or field: a list of property names,
 * excluded member names, an exclude flag, and an optional description, strings type and key. It
 * only stores values. Each constructor fills at most one of Properties or Exclude, and the rest
 * are set through named properties.
 */
namespace C1.Win.Localization {
    using System;

    [AttributeUsage((AttributeTargets.Class|AttributeTargets.Property|AttributeTargets.Field)), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class EndUserLocalizeOptionsAttribute : Attribute {
        private string[] _properties;
        private string[] _excludedMembers;
        private bool _exclude;
        private string _description;
        private Type _stringsType;
        private string _key;

        public EndUserLocalizeOptionsAttribute() {
        }

        /// <summary>
        /// Properties stays null unless this constructor is the one used.
        /// </summary>
        public EndUserLocalizeOptionsAttribute(params string[] properties) {
            this._properties = properties;
        }

        public EndUserLocalizeOptionsAttribute(bool exclude) {
            this._exclude = exclude;
        }

        public string[] Properties {
            get {
                return this._properties;
            }
        }

        public string[] ExcludedMembers {
            get {
                return this._excludedMembers;
            }
            set {
                this._excludedMembers = value;
            }
        }

        public bool Exclude {
            get {
                return this._exclude;
            }
        }

        /// <summary>
        /// Never returns null: an unset or null description reads as an empty string, while
        /// StringsType and Key may return null.
        /// </summary>
        public string Description {
            get {
                if (this._description != null) {
                    return this._description;
                }
                return string.Empty;
            }
            set {
                this._description = value;
            }
        }

        public Type StringsType {
            get {
                return this._stringsType;
            }
            set {
                this._stringsType = value;
            }
        }

        public string Key {
            get {
                return this._key;
            }
            set {
                this._key = value;
            }
        }
    }
}
