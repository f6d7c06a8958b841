/*
 * Description attribute whose text is a resource key, swapped for the localized string on first
 * read.
 */
using System;
using System.Text;
using System.ComponentModel;

namespace C1.Win.TouchToolKit
{
    [AttributeUsage(AttributeTargets.All)]
    class SRDescriptionAttribute : DescriptionAttribute
    {
        bool _replaced;

        public SRDescriptionAttribute(string description)
            : base(description)
        {
        }

        public override string Description
        {
            get
            {
                // The flag keeps the lookup to one run, so the stored translation is never looked
                // up again as a key.
                if (!_replaced)
                {
                    _replaced = true;
                    DescriptionValue = SR.GetString(base.Description);
                }
                return base.Description;
            }
        }
    }
}
