/*
 * Binds category attributes in this assembly to the Strings type: each constructor forwards that
 * type to the base localization attribute, together with its own arguments.
 */
using System.Reflection;
using SRDescription = C1.Win.FlexViewer.Localization.Strings;

namespace C1.Win.FlexViewer.Localization
{
    /// <summary>
    /// CategoryAttribute with localized category names
    /// </summary>
    [System.AttributeUsage(
        System.AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers =true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName)
            : base(typeof(SRDescription), categoryName)
        {
        }
        /// <summary>
        /// The two-argument form passes a separate key along with the category name; the
        /// one-argument form above passes only the name.
        /// </summary>
        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(SRDescription),  key, categoryName)
        {
        }
    }
}
