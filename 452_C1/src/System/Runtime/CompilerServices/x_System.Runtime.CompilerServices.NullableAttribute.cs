/*
 * Declares an internal attribute that holds nullable flags as a byte array, filled from one byte
 * or from a whole array.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public NullableAttribute(byte a)
        {
            // One byte is wrapped into a one-element array, so both constructors give the field
            // the same shape.
            NullableFlags = new byte[] { a };
        }

        public NullableAttribute(byte[] a)
        {
            NullableFlags = a;
        }

        public readonly byte[] NullableFlags;
    }
}
