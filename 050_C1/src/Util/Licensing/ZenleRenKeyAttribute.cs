/*
 * Attribute that passes only a product name to C1ProductInfoAttribute, with null as the first
 * argument; error-level Obsolete blocks any use.
 */
namespace C1.Util.Licensing
{
    using System;

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple=true, Inherited=false), Obsolete("Replace with a C1ProductInfoAttribute.", true)]
    internal class ZenleRenKeyAttribute : C1ProductInfoAttribute
    {
        public ZenleRenKeyAttribute(string productName) : base(null, productName)
        {
        }
    }
}
