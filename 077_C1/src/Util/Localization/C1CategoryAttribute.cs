/*
 * Designer category attribute whose name is localized through the CalviNix CommandStrings type.
 */
using System;

namespace C1.Util.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string name)
            : base(typeof(C1.Win.CalviNix.CommandStrings), name)
        {
        }
    }
}
