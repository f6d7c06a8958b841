using System;
#pragma warning disable 1591

namespace C1.Util.Licensing
{
	/// <summary>
	/// Attribute that can be applied to an assembly or class and includes
	/// Product information.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	internal class C1ProductInfoAttribute : Attribute
	{
		public C1ProductInfoAttribute(string productCode, string productGUID)
		{
			// Values are kept as given, including null, and exposed read-only through the
			// properties below.
			_productCode = productCode;
			_productGUID = productGUID;
		}

		/// <summary>
		/// The primary flag is accepted but not stored; both constructors yield the same code and
		/// GUID.
		/// </summary>
		public C1ProductInfoAttribute(string productCode, string productGUID, bool primary)
			: this(productCode, productGUID)
		{
		}

		public string ProductCode
		{
			get { return _productCode; }
		}

		public string ProductGUID
		{
			get { return _productGUID; }
		}

		private string _productCode;
		private string _productGUID;
	}
}
