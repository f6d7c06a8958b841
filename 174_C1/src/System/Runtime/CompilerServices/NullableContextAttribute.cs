/*
 * Attribute carrying one nullability flag byte for a type, method, interface or delegate scope,
 * recognized by the C# compiler; the constructor stores it in Flag unchanged.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace System.Runtime.CompilerServices
{
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte a)
        {
            this.Flag = a;
        }
    }
}
