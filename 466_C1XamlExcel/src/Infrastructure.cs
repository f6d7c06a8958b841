/*
 * Declares two attribute classes whose constructors keep no state, so applying them adds a marker
 * but stores no value.
 */
using System;

namespace C1.Xaml.Excel
{
    class BrowsableAttribute : Attribute
    {
        public BrowsableAttribute()
            : base()
        {
            
        }
        /// <summary>
        /// The flag is not stored, so this builds the same empty attribute as the parameterless
        /// constructor.
        /// </summary>
        public BrowsableAttribute(bool boolean)
            :base()
        {
            
        }
    }

    class DescriptionAttribute : Attribute
    {
        public DescriptionAttribute(string text)
            :base()
        {
            
        }
    }
}
