/*
 * A framework License that only carries a string; LicenseProviderBase passes the status message as
 * its key, and Dispose does nothing.
 */
using System.ComponentModel;

namespace GrapeCity.Common
{
	internal class ProductLicense : License
	{
		private string licenseKey;

		public ProductLicense(string key)
		{
			this.licenseKey = key;
		}

		public override string LicenseKey
		{
			get
			{
				return this.licenseKey;
			}
		}

		public override void Dispose()
		{
		}
	}
}
