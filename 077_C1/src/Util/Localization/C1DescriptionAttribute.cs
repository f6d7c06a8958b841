/*
 * Designer description attribute that looks up "Attributes.Description." plus the key in
 * CommandStrings, falling back to the given description.
 */
using System;

namespace C1.Util.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(C1.Win.CalviNix.CommandStrings), key, description)
        {
        }
    }
}
