using System;

namespace C1.Win.C1Ribbon.Localization
{
    /// <summary>
    /// Sets the string that is displayed by the PropertyGrid when a control property is selected. 
    /// </summary>
    /// <remarks>
    /// Use this attribute to override the default System.ComponentModel.DescriptionAttribute
    /// during the localization.
    /// </remarks>
	[AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
        /// <summary>
        /// Passes the Strings type to the base so that key can be resolved there into a localized
        /// description; description is given as the fallback text.
        /// </summary>
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(Strings), key, description)
        {
        }
	}
}
