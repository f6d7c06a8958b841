using System;
using System.Collections;
using System.ComponentModel;

namespace C1.TalleRen.Design
{
    /// <summary>
    /// EnumConverter in which items are sorted in ascending order.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class SortedEnumConverter : EnumConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SortedEnumConverter"/> class.
        /// </summary>
        /// <param name="type">The <see cref="Type"/> type by which <see cref="SortedEnumConverter"/> is attached.</param>
        public SortedEnumConverter(Type type)
            : base(type) { }

        /// <summary>
        /// Gets a special value comparer.
        /// </summary>
        protected override IComparer Comparer
        {
            get
            {
                // A new comparer is built on each get and bound to this converter, so names are
                // resolved against its EnumType.
                return new EnumSortComparer(this);
            }
        }

        /// <summary>
        /// Compares two values.
        /// </summary>
        private class EnumSortComparer : IComparer
        {
            private const string c_None = "None";

            private SortedEnumConverter _converter;

            internal EnumSortComparer(SortedEnumConverter converter)
            {
                _converter = converter;
            }

            public int Compare(object x, object y)
            {
                // Boxed enum values are compared by reference here, so only the very same instance
                // short-circuits.
                if (x == y)
                {
                    return 0;
                }

                string xStr = string.Empty;
                string yStr = string.Empty;

                // A value of any other type keeps an empty name and so sorts ahead of named
                // values.
                if (x.GetType() == _converter.EnumType)
                {
                    xStr = Enum.GetName(_converter.EnumType, x);
                }
                if (y.GetType() == _converter.EnumType)
                {
                    yStr = Enum.GetName(_converter.EnumType, y);
                }

                // Checking x first places "None" ahead of every other item.
                if (xStr == c_None)
                {
                    return -1;
                }
                if (yStr == c_None)
                {
                    return 1;
                }

                // Culture-sensitive string comparison of the names.
                return xStr.CompareTo(yStr);
            }
        }
    }
}
