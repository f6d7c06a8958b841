/*
 * Description attribute that passes typeof(DesignStrings), a key and the description text to its
 * shared base class.
 */
using System;
using System.Reflection;

using C1.Win.Localization;

namespace C1.Win.C1Tile.Localization 
{
	[System.AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description) { }
	}
}
