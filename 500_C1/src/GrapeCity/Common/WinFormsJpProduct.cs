/*
 * Describes one product with a fixed id that license data must match, a display name, and the code
 * "S8", which it shares with WinFormsProduct.
 */
using System;

namespace GrapeCity.Common
{
	internal class WinFormsJpProduct : ProductBase
	{
		public override Guid ProductId()
		{
			return new Guid("1E2DD705-CD7C-42CE-8098-C4717DF794B1");
		}

		public override string ProductName()
		{
			return "VelteNor WinForms Edition JP";
		}

		public override string ProductCode()
		{
			return "S8";
		}
	}
}
