using System;
using System.Resources;
namespace C1.Util.Licensing
{
    /// <summary>
    /// Attribute used to mark assemblies with metadata about their product, e.g. the product code and GUID.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, 
        Inherited = false, 
        AllowMultiple = true)]
    internal class C1ProductInfoAttribute : Attribute
    {
        /// <summary>
        /// The three fields are set once from a constructor and exposed only through read-only
        /// properties.
        /// </summary>
        private string _productCode;
        private string _productGUID;
        private bool _primary;

        /// <summary>
        /// Shared by both constructors, so the two-argument form ends up the same as passing
        /// primary as false.
        /// </summary>
        private void init(string productCode, string productGUID, bool primary)
        {
            _productCode = productCode;
            _productGUID = productGUID;
            _primary = primary;
        }
        /// <summary>
        /// Initializes an instance of C1ProductInfoAttribute.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <param name="productGUID">The product GUID.</param>
        /// <param name="primary">When set to <c>true</c> indicates the attribute contains information about 
        /// the product that directly maps to the containing assembly (otherwise, information about 
        /// the parent/container product is returned).</param>
        public C1ProductInfoAttribute(string productCode, string productGUID, bool primary)
        {
            init(productCode, productGUID, primary);
        }

        /// <summary>
        /// Initializes an instance of C1ProductInfoAttribute.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <param name="productGUID">The product GUID.</param>
        public C1ProductInfoAttribute(string productCode, string productGUID)
        {
            // Without the flag the attribute describes the parent or container product, not this
            // assembly.
            init(productCode, productGUID, false);
        }

        /// <summary>
        /// Gets the product code.
        /// </summary>
        public string ProductCode { get { return _productCode; } }
        /// <summary>
        /// Gets the product GUID.
        /// </summary>
        public string ProductGUID { get { return _productGUID; } }
        /// <summary>
        /// Gets a value indicating whether information contained in this attribute maps to 
        /// the product the containing assembly belongs to.
        /// </summary>
        public bool Primary { get { return _primary; } }
    }
}
