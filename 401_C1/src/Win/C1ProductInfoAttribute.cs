/*
 * Assembly-level attribute that holds a product code, a product GUID and a design-time flag, all
 * set by its constructors and read through internal getters.
 */
using System;

namespace C1.Win
{
	[AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)]
	internal class C1ProductInfoAttribute : Attribute
	{
		// ** constructors
		public C1ProductInfoAttribute(string productCode, string productGUID)
		{
			mProductCode = productCode;
			mProductGUID = productGUID;
		}
		public C1ProductInfoAttribute(string productCode, string productGUID, bool alwaysDesignTime) : this(productCode, productGUID)
		{
			// The chained constructor has already stored the code and GUID, so only the flag is
			// set here; with the two-argument constructor it stays false.
			mAlwaysDesignTime = alwaysDesignTime;
		}

		// ** properties
		internal string ProductCode
		{
			get { return mProductCode; }
		}
		internal string ProductGUID
		{
			get { return mProductGUID; }
		}
		internal bool AlwaysDesignTime
		{
			get { return mAlwaysDesignTime; }
		}

		// ** fields
		private string mProductCode;
		private string mProductGUID;
		private bool mAlwaysDesignTime;
	}
}
