/*
 * Describes one product with a fixed id that license data must match, a display name, and the code
 * "AH", which it shares with MvcJpProduct.
 */
using System;

namespace GrapeCity.Common
{
	internal class MvcProduct : ProductBase
	{
		public override Guid ProductId()
		{
			return new Guid("839e1737-f256-46ea-b391-50da451c13a4");
		}

		public override string ProductName()
		{
			return "VelteNor ASP.NET MVC Edition";
		}

		public override string ProductCode()
		{
			return "AH";
		}
	}
}
