/*
 * Defines the calendar's own description and category attributes. Each constructor forwards its
 * arguments to the shared localization base attribute together with typeof(Strings), so localized
 * text is looked up by key in this assembly's Strings type.
 */
using System;
using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.Calendar.Localization {
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1DescriptionAttribute : global::C1.Win.Localization.C1DescriptionAttribute {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(Strings), key, description) {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1CategoryAttribute : global::C1.Win.Localization.C1CategoryAttribute {
        /// <summary>
        /// Passes only the category name, with no separate key, to the base attribute.
        /// </summary>
        public C1CategoryAttribute(string categoryName)
            : base(typeof(Strings), categoryName) {
        }

        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(Strings), key, categoryName) {
        }
    }
}
