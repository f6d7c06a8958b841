// Written from its callers: the controls' files name C1.Win.Olap.Localization for their description and
// category attributes ([C1Description(key, text)], [C1Category(name)]) and StringsManager (C1Localizer.cs)
// looks for a class named Strings with a static ResourceManager and UICulture to find the localized texts.
using System;
using System.Globalization;
using System.Resources;

namespace C1.Win.Olap.Localization
{
    /// <summary>
    /// The localized strings of C1.Win.Olap (the Properties.Resources table).
    /// </summary>
    public static class Strings
    {
        /// <summary>Gets the resource manager of the strings.</summary>
        public static ResourceManager ResourceManager
        {
            get { return C1.Win.Olap.Properties.Resources.ResourceManager; }
        }

        /// <summary>Gets the culture the strings are looked up in.</summary>
        public static CultureInfo UICulture
        {
            get { return C1.Win.Olap.Properties.Resources.Culture ?? CultureInfo.CurrentUICulture; }
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(Strings), key, description)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName)
            : base(typeof(Strings), categoryName)
        {
        }
    }
}
