/*
 * Describes one product with a fixed id that license data must match, a display name, and the code
 * "S8", which it shares with WinFormsJpProduct.
 */
using System;

namespace GrapeCity.Common
{
	internal class WinFormsProduct : ProductBase
	{
		public override Guid ProductId()
		{
			return new Guid("da3d5d14-691f-4908-aa3c-fd3239734232");
		}

		public override string ProductName()
		{
			return "VelteNor WinForms Edition";
		}

		public override string ProductCode()
		{
			return "S8";
		}
	}
}
