using System;
using System.Linq;
using System.Diagnostics;

namespace C1.Android.Grid
{
#pragma warning disable 1591

    /// <summary>
    /// Describes the width of a <see cref="FlexGridCell"/>.
    /// </summary>
    [DebuggerDisplay("{Value}.{GridUnitType}")]
    public struct GridLength
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridLength"/> structure
        /// that has the specified <see cref="Value"/> as a pixel value.
        /// </summary>
        /// <param name="value">Represents a pixel value.</param>
        public GridLength(double value)
            : this(value, GridUnitType.Absolute)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridLength"/> structure
        /// that has the specified <see cref="Value"/> and <see cref="GridUnitType"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="type">The unit type.</param>
        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            GridUnitType = type;
        }

        /// <summary>
        /// Implicitly converts a <see cref="System.Double"/> to a <see cref="T:GridLength"/>.
        /// </summary>
        /// <param name="absoluteValue">The absolute value of the grid length.</param>
        /// <returns>A <see cref="T:GridLength"/>.</returns>
        public static implicit operator GridLength(double absoluteValue)
        {
            return new GridLength(absoluteValue);
        }

        /// <summary>
        /// Gets a value that indicates automatic sizing.
        /// </summary>
        public static GridLength Auto
        {
            get { return new GridLength(1.0, GridUnitType.Auto); }
        }

        /// <summary>
        /// Gets a value that specifies total weight.
        /// </summary>
        public static GridLength Star
        {
            get { return new GridLength(1.0, GridUnitType.Star); }
        }

        /// <summary>
        /// Gets the type (pixel, stretch, or auto) of the <see cref="GridLength"/>.
        /// </summary>
        public GridUnitType GridUnitType { get; private set; }

        /// <summary>
        /// Gets a value that indicates whether the <see cref="GridLength"/> is absolute (for example, 500 pixels).
        /// </summary>
        public bool IsAbsolute
        {
            get { return GridUnitType == GridUnitType.Absolute; }
        }

        /// <summary>
        /// Gets a value that indicates whether the <see cref="GridLength"/> is automatic.
        /// </summary>
        public bool IsAuto
        {
            get { return GridUnitType == GridUnitType.Auto; }
        }

        /// <summary>
        /// Gets a value that indicates whether the <see cref="GridLength"/> is star unit type.
        /// </summary>
        public bool IsStar
        {
            get { return GridUnitType == GridUnitType.Star; }
        }

        /// <summary>
        /// Gets the value of the <see cref="GridLength"/>.
        /// </summary>
        public double Value { get; private set; }

        /// <summary>
        /// Provides a unique hash for a <see cref="GridLength"/>, so that <see cref="GridLength"/> can be used in
        /// hashing algorithms and data structures such as a hash table.
        /// </summary>
        /// <returns>The hash code for this instance.</returns>
        public override int GetHashCode()
        {
            return Value.GetHashCode() ^ GridUnitType.GetHashCode();
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this object.
        /// </summary>
        /// <returns>A <see cref="T:System.String"/> that represents this object.</returns>
        public override string ToString()
        {
            return string.Format("{0}.{1}", Value, GridUnitType);
        }

        /// <summary>
        /// Adds two <see cref="GridLength"/> instances.
        /// </summary>
        /// <param name="l1">The first <see cref="GridLength"/> to add.</param>
        /// <param name="l2">The second <see cref="GridLength"/> to add.</param>
        /// <returns>The sum of the instances.</returns>
        public static GridLength operator +(GridLength l1, GridLength l2)
        {
            // Star outranks Auto, which outranks Absolute. Only two absolute lengths add their
            // values, e.g. 40 + 60 = 100.
            return GridLengthEx.Sum(l1, l2);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>`true` if the specified <see cref="object" /> is equal to this instance; otherwise, `false`.</returns>
        public override bool Equals(object obj)
        {
            if (!(obj is GridLength))
                return false;
            GridLength length = (GridLength) obj;
            // Exact double comparison is used, so 0.1+0.2 does not equal 0.3.
            return length.GridUnitType == GridUnitType && length.Value == Value;
        }
    }

    internal static class GridLengthEx
    {
        public static GridLength Sum(GridLength l1, GridLength l2)
        {
            if (l1.IsStar || l2.IsStar)
                return GridLength.Star;
            if (l1.IsAuto || l2.IsAuto)
                return GridLength.Auto;
            return new GridLength(l1.Value + l2.Value);
        }

        /// <summary>
        /// IsSame is the same comparison as Equals without boxing; the nullable overload treats two
        /// nulls as equal.
        /// </summary>
        public static bool IsSame(this GridLength length1, GridLength length2)
        {
            return length1.GridUnitType == length2.GridUnitType && length1.Value == length2.Value;
        }

        public static bool IsSame(this GridLength? length1, GridLength? length2)
        {
            if (!length1.HasValue && !length2.HasValue)
                return true;
            if (!length1.HasValue || !length2.HasValue)
                return false;
            return IsSame(length1.Value, length2.Value);
        }

        public static GridLength Star
        {
            get { return C1.Android.Grid.GridLength.Star; }
        }

        /// <summary>
        /// double.MaxValue as Absolute is the "not set" sentinel, and a real width of
        /// double.MaxValue is indistinguishable from it.
        /// </summary>
        public static bool IsDefault(this GridLength length)
        {
            return length.GridUnitType == GridUnitType.Absolute && length.Value == double.MaxValue;
        }
        public static GridLength Default
        {
            get { return new GridLength(double.MaxValue); }
        }

        /// <summary>
        /// Calls each provider in order and returns the first one that is set, so later providers
        /// are not called once one matches. It returns Default when all are unset or none are
        /// given.
        /// </summary>
        internal static GridLength Cascade(params Func<GridLength>[] lenghts)
        {
            foreach (var lenght in lenghts)
            {
                var result = lenght.Invoke();
                if (!result.IsDefault())
                    return result;
            }
            return GridLengthEx.Default;
        }
    }

#pragma warning restore 1591
}
