/*
 * Assembly- or class-level attribute carrying a product code and product GUID;
 * ProviderInfo.IsC1Assembly treats any assembly carrying an attribute of this name as a product
 * assembly.
 */
using System;

namespace C1.Util.Licensing
{
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    internal sealed class C1ProductInfoAttribute : Attribute
    {
        private string _productCode;
        private string _productGUID;

        public C1ProductInfoAttribute(string productCode, string productGUID)
        {
            this._productCode = productCode;
            this._productGUID = productGUID;
        }

        public string ProductCode { get { return _productCode; } }
        public string ProductGUID { get { return _productGUID; } }
    }
}
