/*
 * Attribute that forwards an extra code and product name to C1ProductInfoAttribute; its
 * error-level Obsolete flag makes any use fail to compile.
 */
namespace C1.Util.Licensing
{
    using System;

    [Obsolete("Replace with a C1ProductInfoAttribute.", true), AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple=true, Inherited=false)]
    internal class C1ProductExtraCodeAttribute : C1ProductInfoAttribute
    {
        public C1ProductExtraCodeAttribute(string extraCode, string productName) : base(extraCode, productName)
        {
        }
    }
}
