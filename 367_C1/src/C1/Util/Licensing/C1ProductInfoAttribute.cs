/*
 * Marks an assembly or class, possibly several times, with a product code and identifier pair,
 * which GetProductInfos reads back from an assembly.
 */
namespace C1.Util.Licensing
{
    using System;
    using System.Reflection;

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    class C1ProductInfoAttribute : Attribute
    {
        public C1ProductInfoAttribute(string productCode, string productGUID)
        {
            ProductCode = productCode;
            ProductGUID = productGUID;
        }

        public string ProductCode { get; }
        public string ProductGUID { get; }

        public static C1ProductInfoAttribute[] GetProductInfos(Assembly asm)
        {            
            // Because of the as cast, the result can be null, so callers should check it.
            return asm.GetCustomAttributes(typeof(C1ProductInfoAttribute)) as C1ProductInfoAttribute[];
        }
    }
}
