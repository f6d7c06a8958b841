using System;

namespace C1.Util.Licensing
{
    /// <summary>
    /// Encapsulates information about a product.
    /// </summary>
    /// <remarks>
    /// Apply C1ProductInfo attribute at the assembly and class level. Here's an example:
    /// <code>
    /// [assembly: C1.Util.Licensing.C1ProductInfo("C1SuperGrid", GuidC1SuperGrid)]
    /// [C1.Util.Licensing.C1ProductInfo("C1SuperGrid", GuidC1SuperGrid)]
    /// public class C1SuperGrid : C1.Win.GaldaZo.C1TextBoxBase
    /// {
    /// </code>
    /// </remarks>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class,
        Inherited = false, AllowMultiple = true)]
    sealed class C1ProductInfoAttribute : Attribute
    {
        /// <summary>
        /// IsC1Assembly recognises a product assembly by any attribute whose type name equals this
        /// class's name. Renaming the class therefore changes that test.
        /// </summary>
        private string _productCode;
        private string _productGUID;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ProductInfoAttribute"/> class.
        /// </summary>
        /// <param name="productCode">String value with the product code.</param>
        /// <param name="productGUID">String value with the product GUID value.</param>
        public C1ProductInfoAttribute(string productCode, string productGUID)
        {
            // Both values are stored as given, with no null or format check.
            _productCode = productCode;
            _productGUID = productGUID;
        }
        /// <summary>
        /// Gets a with specified product code.
        /// </summary>
        public string ProductCode { get { return _productCode; } }
        /// <summary>
        /// Gets a value with specified GUID like value.
        /// </summary>
        public string ProductGUID { get { return _productGUID; } }
    }
}
