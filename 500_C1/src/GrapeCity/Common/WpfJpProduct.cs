/*
 * Describes one product with a fixed id that license data must match, a display name, and the code
 * "S6", which it shares with WpfProduct.
 */
using System;

namespace GrapeCity.Common
{
	internal class WpfJpProduct : ProductBase
	{
		public override Guid ProductId()
		{
			return new Guid("4327EAF8-AA02-40A6-B9F6-3D007C039055");
		}

		public override string ProductName()
		{
			return "VelteNor WPF Edition JP";
		}

		public override string ProductCode()
		{
			return "S6";
		}
	}
}
