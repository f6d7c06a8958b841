/*
 * Defines description and category attributes for design-time metadata. Each constructor passes
 * the Strings type, along with its arguments, to a matching base attribute from
 * C1.Win.Localization.
 */
using System;

namespace C1.Win.C1RibbonPreview.Localization
{
    [AttributeUsage(AttributeTargets.All), System.Reflection.Obfuscation(Exclude = true, ApplyToMembers=true), SmartAssembly.Attributes.DoNotObfuscateType]
    class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        /// <summary>
        /// The key and the default description go unchanged to the base, with Strings named as the
        /// source type.
        /// </summary>
        public C1DescriptionAttribute(string key, string description) :
            base(typeof(Strings), key, description) { }
    }

    [AttributeUsage(AttributeTargets.All), System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
    class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        /// <summary>
        /// This form supplies no separate key, only the category name.
        /// </summary>
        public C1CategoryAttribute(string categoryName)
            : base(typeof(Strings), categoryName) { }

        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(Strings), key, categoryName) { }
    }
}
