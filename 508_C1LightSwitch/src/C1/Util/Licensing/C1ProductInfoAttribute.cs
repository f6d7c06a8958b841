/*
 * Attaches a product code and a product GUID string to an assembly or class. Both are set by the
 * constructor and exposed read-only. Several can be applied to one target, and derived classes
 * don't inherit them.
 */
using System;

namespace C1.Util.Licensing {
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    class C1ProductInfoAttribute : Attribute {
        private string _productCode;
        private string _productGUID;

        public C1ProductInfoAttribute(string productCode, string productGUID) {
            _productCode = productCode;
            _productGUID = productGUID;
        }

        public string ProductCode {
            get {
                return _productCode;
            }
        }

        public string ProductGUID {
            get {
                return _productGUID;
            }
        }
    }
}
