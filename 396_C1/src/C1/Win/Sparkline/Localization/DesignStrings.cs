using System;

namespace C1.Win.Sparkline.Localization
{
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class C1DescriptionAttribute : Win.Localization.C1DescriptionAttribute
	{
        /// <summary>
        /// Ties the key to the DesignStrings resource type and passes the description through
        /// unchanged.
        /// </summary>
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
		{
		}

        /// <summary>
        /// The description is formatted before the base sees it. Example: "Color of {0}" with
        /// "axis" gives "Color of axis".
        /// </summary>
        public C1DescriptionAttribute(string key, string formatDescription, string ag0)
            : base(typeof(DesignStrings), key, string.Format(formatDescription, ag0))
        {
        }
	}

    [AttributeUsage(AttributeTargets.All)]
	internal sealed class C1CategoryAttribute : Win.Localization.C1CategoryAttribute
	{
        public C1CategoryAttribute(string categoryName)
            : base(typeof(DesignStrings), categoryName)
		{
		}
	}

    /// <summary>
    /// The strings type the attributes above name: StringsManager looks the keys up in its
    /// resources and falls back to the texts given. No part holds the resources.
    /// </summary>
    internal static class DesignStrings
    {
    }
}
