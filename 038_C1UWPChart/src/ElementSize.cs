/*
 * Stores a size as a SizeType and a Value, with value equality: == and Equals hold when both
 * fields match. Two null references compare equal, but a null and a non-null do not.
 */
namespace C1.UWP.Chart
{
    /// <summary>
    /// width, height 정보 저장 객체
    /// </summary>
    public class ElementSize
    {
        /// <summary>
        /// size 속성값을 가져오거나 설정합니다.
        /// </summary>
        public ElementSizeType SizeType { get; set; }

        /// <summary>
        /// value 속성값을 가져오거나 설정합니다.
        /// </summary>
        public double Value { get; set; }

        public static bool operator ==(ElementSize size1, ElementSize size2)
        {
            if (ReferenceEquals(size1, size2)) return true;
            if (ReferenceEquals(size1, null) || ReferenceEquals(size2, null)) return false;
            return (size1.SizeType == size2.SizeType && size1.Value == size2.Value);
        }

        public static bool operator !=(ElementSize size1, ElementSize size2)
        {
            return !(size1 == size2);
        }

        /// <summary>
        /// Anything that is not an ElementSize, including null, is unequal. Otherwise the check
        /// goes through the == operator.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ElementSize)) return false;
            var size = (ElementSize)obj;
            return this == size;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
