/*
 * Binds the generic resource lookup to one resource class and uses it in designer attributes. The
 * description and category texts passed in are treated as resource keys and swapped for the
 * localized text when they are read.
 */
using System;
using System.Resources;
using System.Text;
using System.ComponentModel;

namespace C1.Win.TouchToolKit {
	internal class SR : SR<C1.Win.TouchToolKit.Resources.Resource> {}
    [AttributeUsage(AttributeTargets.All)]
    internal class SRDescriptionAttribute : DescriptionAttribute
    {
        public SRDescriptionAttribute(string description)
            : base(description)
        { }
        /// <summary>
        /// Set on first read of Description so the key is looked up only once; after that
        /// DescriptionValue already holds the localized text.
        /// </summary>
        bool _replaced;
        public override string Description
        {
            get
            {
                if (!_replaced)
                {
                    _replaced = true;
                    DescriptionValue = SR.GetString(base.Description);
                }
                return base.Description;
            }
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    internal class SRCategoryAttribute : CategoryAttribute
    {
        public SRCategoryAttribute(string category) : base(category)
        {
        }

        /// <summary>
        /// The framework passes the category key here and uses the returned localized text.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            return SR.GetString(value);
        }
    }
}
