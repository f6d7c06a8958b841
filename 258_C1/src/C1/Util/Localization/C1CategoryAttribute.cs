/*
 * Supplies a category attribute whose text is looked up through C1Localizer, falling back to the
 * constructor's name when that lookup returns null.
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
        { }

        protected override string GetLocalizedString(string value)
        {
            var res = C1Localizer.GetStringCategory(value);
            if (res == null)
            {
                return value;
            }
            return res;
        }
    }
}
