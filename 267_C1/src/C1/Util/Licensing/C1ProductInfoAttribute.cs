/*
 * Marks an assembly or class with a product code and identifier, stored as given and read back
 * unchanged; ProviderInfo recognizes component assemblies by an attribute with this class name.
 */
using System;

namespace C1.Util.Licensing
{
	/// <summary>
	/// Identifies the product an assembly or class belongs to.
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
