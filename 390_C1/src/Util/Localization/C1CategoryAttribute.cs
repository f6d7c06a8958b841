using System;
using System.ComponentModel;
using System.Windows;

namespace C1.Util.Localization
{
    /// <summary>
    /// Used to set localized strings to the <see cref="CategoryAttribute"/> attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : CategoryAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1CategoryAttribute"/> class with the specified category name.
        /// </summary>
        /// <param name="name"></param>
        public C1CategoryAttribute(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Overriden. Returns the localized name of the category, or the name itself if no localization exists.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            // localize category
            string localized = C1Localizer.GetStringCategory(value);
            // Category names with no localization are shown as written.
            if(localized == null)
                return value;

            return localized;
        }
    }
}
