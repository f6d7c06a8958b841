/*
 * Ties the localized category attribute to DesignStrings as its resource type, then passes the
 * category name, and the optional resource key, on to the shared base attribute.
 */
using System;
using System.ComponentModel;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix.Localization
{
	[AttributeUsage(AttributeTargets.All)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
		public C1CategoryAttribute(string categoryName)
            : base(typeof(DesignStrings), categoryName)
        {
        }
		public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(DesignStrings), key, categoryName)
        {
        }
    }
}
