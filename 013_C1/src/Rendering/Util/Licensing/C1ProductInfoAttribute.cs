using System;

namespace Rendering.Util.Licensing
{
    /// <summary>
    /// AllowMultiple lets one target carry several pairs, and Inherited = false keeps the attribute
    /// from applying to derived classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    internal class C1ProductInfoAttribute : Attribute
    {
        private string _productCode;
        private string _productGUID;

        public C1ProductInfoAttribute(string productCode, string productGUID)
        {
            _productCode = productCode;
            _productGUID = productGUID;
        }

        public string ProductCode
        {
            get
            {
                return _productCode;
            }
        }

        public string ProductGUID
        {
            get
            {
                return _productGUID;
            }
        }

    }
}
