/*
 * Ties the localized description attribute to DesignStrings as its resource type and passes the
 * key and description text on to the shared base attribute.
 */
using System;

namespace C1.Win.CalviNix.Localization
{
    [AttributeUsage(AttributeTargets.All)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
        {
        }
    }
}
