using System;
using System.Drawing.Design;

#if !C1STANDALONE
using System.Windows.Forms;
#endif

using System.Reflection;

#pragma warning disable 618	//obsolete

namespace C1.Util.Licensing
{
	#region -- internal attributes
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple=true, Inherited=false)]
	internal class C1ProductInfoAttribute : Attribute
	{
		// ** fields
		private string _productCode;		// i.e. "Studio.WinForms"
		private string _productGUID;
		// ** ctor
		public C1ProductInfoAttribute(string productCode, string productGUID)
		{
			_productCode = productCode;
			_productGUID = productGUID;
		}
		public C1ProductInfoAttribute(string productCode, string productGUID, bool primary)
			: this(productCode, productGUID)
		{
		}
		// ** properties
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
}
