/*
 * An attribute that records a product code string and a product GUID string, which can be read
 * back through its two properties.
 */
namespace C1.Util.Licensing
{
    using System;

    /// <summary>
    /// It may be applied several times to the same assembly or class, and it is not passed on to
    /// derived classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited=false, AllowMultiple=true)]
    internal class C1ProductInfoAttribute : Attribute
    {
        private string _productCode;
        private string _productGUID;

        public C1ProductInfoAttribute(string productCode, string productGUID)
        {
            this._productCode = productCode;
            this._productGUID = productGUID;
        }

        public string ProductCode
        {
            get
            {
                return this._productCode;
            }
        }

        public string ProductGUID
        {
            get
            {
                return this._productGUID;
            }
        }
    }
}
