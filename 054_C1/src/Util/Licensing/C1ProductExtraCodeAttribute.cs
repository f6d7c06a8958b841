/*
 * Tags a class or assembly with an extra code and key; marking it obsolete as an error makes any
 * use fail compilation.
 */
namespace C1.Util.Licensing
{
    using System;

    [Obsolete("Replace with a C1ProductInfoAttribute.", true), AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
    internal class C1ProductExtraCodeAttribute : C1ProductInfoAttribute
    {
        public C1ProductExtraCodeAttribute(string extraCode, string key) : base(extraCode, key)
        {
        }
    }
}
