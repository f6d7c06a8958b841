/*
 * Category attribute that asks C1Localizer for a translated category name and falls back to the
 * given name when no translation is found.
 */
using System;
using System.ComponentModel;

namespace C1.Util.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : CategoryAttribute
    {
        public C1CategoryAttribute(string name)
            : base(name)
        {
        }
        protected override string GetLocalizedString(string value)
        {
            string localValue = C1Localizer.GetStringCategory(value);
            if (localValue == null)
            {
                return value;
            }
            return localValue;
        }
    }
}
