/*
 * A License whose key is the string passed at construction; disposing it releases nothing.
 */
using System.ComponentModel;

internal class ProductLicense : License
{
	private string licenseKey;

	public ProductLicense(string licenseKey)
	{
		this.licenseKey = licenseKey;
	}

	public override string LicenseKey => licenseKey;

	public override void Dispose()
	{
	}
}
