/*
 * Describes one product with a fixed id that license data must match, a display name, and the code
 * "S6", which WpfJpProduct also uses.
 */
using System;

namespace GrapeCity.Common
{
	internal class WpfProduct : ProductBase
	{
		public override Guid ProductId()
		{
			return new Guid("c02c28b7-1c24-4109-8eb3-f99c3905f3f1");
		}

		public override string ProductName()
		{
			return "VelteNor WPF Edition";
		}

		public override string ProductCode()
		{
			return "S6";
		}
	}
}
