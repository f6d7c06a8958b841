using System;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Util.Licensing
{
    /// <summary>
    /// Marks product assemblies or classes. IsC1Assembly looks for it by type name, on assemblies
    /// only, and ignores its values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    internal sealed class C1ProductInfoAttribute : Attribute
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
            get { return _productCode; }
        }

        public string ProductGUID
        {
            get { return _productGUID; }
        }
    }
}
