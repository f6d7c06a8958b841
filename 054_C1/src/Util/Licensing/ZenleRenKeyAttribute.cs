/*
 * Tags a class or assembly with only a key, passing null as the base's other argument; any use
 * fails compilation.
 */
namespace C1.Util.Licensing
{
    using System;

    [Obsolete("Replace with a C1ProductInfoAttribute.", true), AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
    internal class ZenleRenKeyAttribute : C1ProductInfoAttribute
    {
        public ZenleRenKeyAttribute(string key) : base(null, key)
        {
        }
    }
}
