/*
 * Category attribute whose name is a resource key, translated through SR.
 */
using System;
using System.Text;
using System.ComponentModel;

namespace C1.Win.TouchToolKit
{
    [AttributeUsage(AttributeTargets.All)]
    class SRCategoryAttribute : CategoryAttribute
    {
        public SRCategoryAttribute(string category)
            : base(category)
        {
        }

        /// <summary>
        /// CategoryAttribute calls this when Category is first read.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            return SR.GetString(value);
        }
    }
}
