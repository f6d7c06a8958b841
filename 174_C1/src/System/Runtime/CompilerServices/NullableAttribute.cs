/*
 * Attribute holding nullability flag bytes, recognized by the C# compiler for nullable reference
 * annotations. The byte constructor wraps its value in a one-element array; the array constructor
 * stores the given array reference unchanged.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Runtime.CompilerServices
{
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte a)
        {
            this.NullableFlags = new[] { a };
        }

        public NullableAttribute(byte[] a)
        {
            this.NullableFlags = a;
        }
    }
}
