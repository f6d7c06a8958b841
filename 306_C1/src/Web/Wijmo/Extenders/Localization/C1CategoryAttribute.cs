using System;
using System.Linq;
using System.Text;
using System.ComponentModel;

namespace C1.Web.Wijmo.Extenders.Localization
{
    /// <summary>
    /// Specifies the name of a category in the Properties window.Allows to localize.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class C1CategoryAttribute : CategoryAttribute
    {
        /// <summary>
        /// Initializes a new instance of the C1CategoryAttribute class with the specified name.
        /// </summary>
        /// <param name="name">The name of a category in the Properties window.</param>
        public C1CategoryAttribute(string name) : base(name)
        {
        }

        /// <summary>
        /// Gets the localized string version of the name.
        /// </summary>
        /// <param name="value">A string that represents the name of the category. This parameter is optional and can be a null reference.</param>
        /// <returns>The localized string equivalent of the category name, or the default category name if no localized value is found.</returns>
        protected override string GetLocalizedString(string value)
        {
            // A lookup failure falls back to the raw category key rather than returning null.
            string res = C1Localizer.GetString(value);
            // An empty resource value is treated as missing, so a blank entry cannot hide the
            // category name.
            if (!string.IsNullOrEmpty(res))
            {
                return res;
            }
            return value;
        }
    }
}
