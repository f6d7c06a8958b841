/*
 * Defines internal NullableContextAttribute and NullableAttribute types, each storing the
 * nullability flag bytes passed to its constructor.
 */
#pragma warning disable

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Stores a single flag byte for the whole annotated class, struct, method, interface or
        /// delegate.
        /// </summary>
        public readonly byte Flag;

        public NullableContextAttribute(byte a) => Flag = a;
    }
}

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        /// <summary>
        /// The single-byte constructor wraps its value in a one-element array. The array
        /// constructor stores the given array reference itself.
        /// </summary>
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte a) => NullableFlags = new byte[] { a };
        public NullableAttribute(byte[] a) => NullableFlags = a;
    }
}
