/*
 * Carries a product code and GUID on an assembly or class; GetProductInfos reads the
 * assembly-level ones, which ProviderInfo joins into comma-separated code lists.
 */
using System;

namespace C1.Util.Licensing
{
    [AttributeUsageAttribute(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    internal class C1ProductInfoAttribute : System.Attribute
    {
        public C1ProductInfoAttribute(string productCode, string productGUID)
        {
            this.ProductCode = productCode;
            this.ProductGUID = productGUID;
        }

        public string ProductCode { get; }
        public string ProductGUID { get; }

        /// <summary>
        /// Class-level attributes are not returned here, and several assembly attributes give
        /// several entries.
        /// </summary>
        public static C1ProductInfoAttribute[] GetProductInfos(System.Reflection.Assembly asm)
        {
            return System.Attribute.GetCustomAttributes(asm, typeof(C1ProductInfoAttribute)) as C1ProductInfoAttribute[];
        }
    }
}
