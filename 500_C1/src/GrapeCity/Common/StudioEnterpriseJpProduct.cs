/*
 * Describes one product with a fixed id, a display name, and the code list "SE,SU". IsAcceptable
 * splits that list on commas, so either code matches.
 */
using System;

namespace GrapeCity.Common
{
	internal class StudioEnterpriseJpProduct : ProductBase
	{
		public override Guid ProductId()
		{
			return new Guid("154B86E3-6B5B-4B2E-ACDC-91D24D249879");
		}

		public override string ProductName()
		{
			return "VelteNor Studio Enterprise JP";
		}

		public override string ProductCode()
		{
			return "SE,SU";
		}
	}
}
