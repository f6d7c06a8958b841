/*
 * Describes one product: a fixed product id that LicenseState compares with the license data, a
 * display name, and the product code "AH", which MvcProduct also uses.
 */
using System;

namespace GrapeCity.Common
{
	internal class MvcJpProduct : ProductBase
	{
		public override Guid ProductId()
		{
			return new Guid("B78FAC6C-CC85-4A78-A08F-FF3556EDFA97");
		}

		public override string ProductName()
		{
			return "VelteNor ASP.NET MVC Edition JP";
		}

		public override string ProductCode()
		{
			return "AH";
		}
	}
}
