/*
 * Declares internal BrowsableAttribute and DescriptionAttribute attributes whose constructors
 * accept arguments but keep no state.
 */
using System;

namespace C1.Xaml.Excel
{
    internal class BrowsableAttribute : Attribute
    {
        public BrowsableAttribute()
        {
        }

        /// <summary>
        /// The flag is not stored, so true and false give identical instances.
        /// </summary>
        public BrowsableAttribute(bool boolean)
        {
        }
    }

    internal class DescriptionAttribute : Attribute
    {
        public DescriptionAttribute(string text)
        {
        }
    }
}
