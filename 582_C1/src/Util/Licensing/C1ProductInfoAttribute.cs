/*
 * Attribute that pairs a product code with a product GUID string, both fixed at construction, and
 * may be applied several times to an assembly or class. ProviderInfo.IsC1Assembly treats any
 * assembly carrying an attribute of this name as its own.
 */
namespace C1.Util.Licensing
{
	using System;
	using System.Reflection;

	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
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
