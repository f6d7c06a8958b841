/*
 * Derives description and category attributes that pass typeof(DesignStrings) to their
 * C1.Win.Localization base attributes, so call sites give only a key and fallback text.
 */
using System;
using System.Resources;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1Tile.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description) : base(typeof(DesignStrings), key, description)
        {
        }
    }
    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        /// <summary>
        /// With this overload only the category name reaches the base, with no separate key.
        /// </summary>
        public C1CategoryAttribute(string categoryName) : base(typeof(DesignStrings), categoryName)
        {
        }
        public C1CategoryAttribute(string key, string categoryName) : base(typeof(DesignStrings), key, categoryName)
        {
        }
    }
}
