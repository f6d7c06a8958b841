/*
 * Description attribute that forwards the Strings type, a key and a description text to the base
 * localization attribute.
 */
using System.Reflection;
using SRDescription = C1.Win.FlexViewer.Localization.Strings;


namespace C1.Win.FlexViewer.Localization
{
    /// <summary>
    /// DescriptionAttribute with localized description
    /// </summary>
    [System.AttributeUsage(
        System.AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers =true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        /// <summary>
        /// Keys used in ZoomDialogStrings follow the pattern ClassName.PropertyName, for example
        /// "ZoomDialogStrings.CloseButton".
        /// </summary>
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(SRDescription), key, description)  
        {
        }
    }
}
