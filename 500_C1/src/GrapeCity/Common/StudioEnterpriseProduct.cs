/*
 * Describes one product with a fixed id, a display name, and the comma-separated codes "SE,SU",
 * which it shares with StudioEnterpriseJpProduct.
 */
using System;

namespace GrapeCity.Common
{
	internal class StudioEnterpriseProduct : ProductBase
	{
		public override Guid ProductId()
		{
			return new Guid("331cf6cd-b73c-429f-ba79-fa2f85eebd68");
		}

		public override string ProductName()
		{
			return "VelteNor Studio Enterprise";
		}

		public override string ProductCode()
		{
			return "SE,SU";
		}
	}
}
