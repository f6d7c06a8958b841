/*
 * Assembly-level attribute, allowed several times on one assembly, that stores a code string and a
 * GUID string exactly as given and exposes them through two read-only properties.
 */
namespace Bridge.Win
{
	using System;

	[AttributeUsage(
		 AttributeTargets.Assembly
		, Inherited=false
		, AllowMultiple=true)]
	internal class AdditionalProductAttribute
		: Attribute
	{
		private string _productCode;
		private string _productGUID;
		public AdditionalProductAttribute(string code, string guid)
		{
			_productCode = code;
			_productGUID = guid;
		}

		internal string AdditionalCode
		{
			get { return _productCode; }
		}

		internal string AdditionalGuid
		{
			get { return _productGUID; }
		}
	}
}
