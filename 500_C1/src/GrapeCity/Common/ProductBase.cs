/*
 * Default product with an empty id, an empty name and a null code. Its version is the executing
 * assembly's version, which ComponentLicenseProvider compares with the version encoded in a
 * licensee.
 */
using System;
using System.Reflection;

namespace GrapeCity.Common
{
	internal class ProductBase : ProductInfo
	{
		public override Guid ProductId()
		{
			return Guid.Empty;
		}

		public override string ProductName()
		{
			return string.Empty;
		}

		public override Version ProductVersion()
		{
			return Assembly.GetExecutingAssembly().GetName().Version;
		}

		public virtual string ProductCode()
		{
			return null;
		}
	}
}
