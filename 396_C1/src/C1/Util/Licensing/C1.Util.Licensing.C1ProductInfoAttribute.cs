/*
 * Declares two metadata attributes that only store their constructor arguments for read-only
 * access. One is a product code and GUID pair that can be applied many times to an assembly or
 * class; the other is a single display name for any target.
 */
using System;

namespace C1.Util.Licensing
{
    #region Attribute classes

	#region C1ProductInfoAttribute

	/// <summary>
	/// ProviderInfo.IsC1Assembly detects this attribute by its type name alone, so renaming the
	/// class changes which assemblies are treated as product assemblies.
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

    #endregion

    #region C1AboutNameAttribute

	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	internal sealed class C1AboutNameAttribute : Attribute
	{
		private string _aboutName;

		public C1AboutNameAttribute(string aboutName)
		{
			_aboutName = aboutName;
		}

		public string AboutName
		{
			get { return _aboutName; }
		}
	}

    #endregion

    #endregion
}
