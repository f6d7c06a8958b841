/*
 * Category attribute tied to DesignStrings: both constructors hand typeof(DesignStrings) to the
 * shared base class, and one also takes an explicit key.
 */
using System;
using System.Reflection;

using C1.Win.Localization;

namespace C1.Win.C1Tile.Localization 
{
	[System.AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		public C1CategoryAttribute(string categoryName) : base (typeof(DesignStrings), categoryName) { }
        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(DesignStrings), key, categoryName) { }
	}
}
