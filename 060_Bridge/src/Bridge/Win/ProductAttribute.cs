/*
 * Assembly-level attribute, allowed once, carrying a product code, a GUID and an AlwaysDesignTime
 * flag; ProviderInfo.ParseLicenseKey reads it from the executing assembly and passes it to
 * LicenseValidator.IsDesignMode.
 */
namespace Bridge.Win
{
	using System;

	[AttributeUsageAttribute(
		 AttributeTargets.Assembly
		, Inherited=false
		, AllowMultiple=false)]
	internal class ProductAttribute
		: Attribute
	{
		private string _productCode;
		private string _productGUID;
		private bool _alwaysDesignTime = false;

		public ProductAttribute(string productCode, string productGUID)
		{
			_productCode = productCode;
			_productGUID = productGUID;
		}

		/// <summary>
		/// Chains to the two-argument constructor to store code and GUID, then replaces the false
		/// default of the flag.
		/// </summary>
		public ProductAttribute(string productCode, string productGUID
			, bool alwaysDesignTime) : this(productCode, productGUID)
		{
			_alwaysDesignTime = alwaysDesignTime;
		}

		internal string ProductCode
		{
			get { return _productCode; }
		}

		internal string ProductGuid
		{
			get { return _productGUID; }
		}

		internal bool AlwaysDesignTime
		{
			get { return _alwaysDesignTime; }
		}
	}
}
