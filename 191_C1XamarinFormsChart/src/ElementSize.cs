using System;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Contains the size setting of DataPoints and annotations.
    /// </summary>
    public class ElementSize
    {
        /// <summary>
        /// The type of size setting.
        /// </summary>
        public ElementSizeType SizeType { get; set; }
        /// <summary>
        /// The value of size.
        /// </summary>
        public Double Value { get; set; }

        /// <summary>
        /// Determine whether two ElementSize is same. 
        /// </summary>
        /// <param name="size1">Element size</param>
        /// <param name="size2">Another element size</param>
        /// <returns>True for same, otherwise false</returns>
        public static bool operator ==(ElementSize size1, ElementSize size2)
        {
            // Two null operands are equal; a null operand never equals a non-null one. Values are compared exactly,
            // so a NaN Value is never equal to anything, not even itself.
            if (ReferenceEquals(size1, null) || ReferenceEquals(size2, null))
            {
                return ReferenceEquals(size1, null) && ReferenceEquals(size2, null);
            }
            return (size1.SizeType == size2.SizeType) && (size1.Value == size2.Value);
        }
        /// <summary>
        /// Determine whether two ElementSize is not same. 
        /// </summary>
        /// <param name="size1">Element size</param>
        /// <param name="size2">Another element size</param>
        /// <returns>True for different, otherwise false</returns>
        public static bool operator !=(ElementSize size1, ElementSize size2)
        {
            return !(size1 == size2);
        }
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object. </param>
        /// <returns>True for equals, otherwise false</returns>
        public override bool Equals(object obj)
        {
            // Returns false for null and for objects of any other type.
            if (obj is ElementSize == false)
            {
                return false;
            }
            ElementSize elementSize = (ElementSize)obj;
            return this == elementSize;
        }
        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current object</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
