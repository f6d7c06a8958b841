/*
 * Declares an internal, non-inherited, single-use attribute for classes, structs, methods,
 * interfaces and delegates that stores one byte flag.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        public NullableContextAttribute(byte a)
        {
            Flag = a;
        }

        public readonly byte Flag;
    }
}
