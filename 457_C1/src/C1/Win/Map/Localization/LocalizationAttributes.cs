/*
 * Map-specific versions of the shared description and category attributes. Each constructor passes
 * typeof(DesignStrings) to the base attribute together with the key and the default text, so map
 * properties supply only those two values.
 */
using System;
using System.Linq;
using C1.Win.Localization;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.Win.Map.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description) : 
            base(typeof(DesignStrings), key, description)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        /// <summary>
        /// Without a key, only the category name itself is passed on to the base attribute.
        /// </summary>
        public C1CategoryAttribute(string categoryName) :
            base(typeof(DesignStrings), categoryName)
        {
        }

        public C1CategoryAttribute(string key, string categoryName) :
            base(typeof(DesignStrings), key, categoryName)
        {
        }
    }
}
