/*
 * Holds a size as a kind plus a number, with value equality: two instances are equal when both
 * SizeType and Value match.
 */
using System.Linq.Expressions;

namespace C1.Android.Chart
{
    public class ElementSize
    {
        public ElementSizeType SizeType
        {
            get;
            set;
        }

        public double Value
        {
            get;
            set;
        }

        /// <summary>
        /// The same reference, including two nulls, is equal and exactly one null is unequal.
        /// Otherwise both fields must match, so equal Values with different SizeTypes differ.
        /// </summary>
        public static bool operator ==(ElementSize size1, ElementSize size2)
        {
            if (ReferenceEquals(size1, size2))
            {
                return true;
            }
            if (ReferenceEquals(size1, null) || ReferenceEquals(size2, null))
            {
                return false;
            }
            if (size1.SizeType == size2.SizeType && size1.Value == size2.Value)
            {
                return true;
            }
            return false;
        }

        public static bool operator !=(ElementSize size1, ElementSize size2)
        {
            return !(size1 == size2);
        }

        /// <summary>
        /// Anything that is not an ElementSize, null included, is unequal; everything else defers
        /// to the == operator.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ElementSize))
                return false;
            ElementSize other = (ElementSize)obj;
            return this == other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
