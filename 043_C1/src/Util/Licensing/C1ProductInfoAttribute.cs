/*
 * Attaches product code and identifier pairs to assemblies or classes, with several allowed per
 * target; the codes are read back from an assembly when a certificate license is checked.
 */
using System;
using System.Reflection;

namespace C1.Util.Licensing
{
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    internal class C1ProductInfoAttribute : Attribute
    {
        public C1ProductInfoAttribute(string productCode, string productGUID)
        {
            ProductCode = productCode;
            ProductGUID = productGUID;
        }

        public string ProductCode { get;}

        public string ProductGUID { get; }

        /// <summary>
        /// Returns the product attributes declared on the given assembly, for the certificate
        /// branch of validation.
        /// </summary>
        public static C1ProductInfoAttribute[] GetProductInfos(Assembly asm)
        {
            return Attribute.GetCustomAttributes(asm, typeof (C1ProductInfoAttribute)) as C1ProductInfoAttribute[];
        }
    }
}
