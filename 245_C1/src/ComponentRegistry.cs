/// <summary>
/// Caches a passed license check in a static flag so later runtime checks return early; license
/// exceptions propagate, while other provider failures leave the flag unchanged.
/// </summary>
internal static class ComponentRegistry
{
	private static bool isLicensed;

	internal static void ValidateLicense(System.Type type)
	{
		if (ComponentRegistry.isLicensed && System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime)
		{
			return;
		}
		LicenseInfo licenseInfo = null;
		bool result = false;
		try
		{
			result = C1LicenseProvider.TryGetLicense(type, out licenseInfo);
		}
		catch (System.ComponentModel.LicenseException)
		{
			throw;
		}
		catch
		{
		}
		// The |= means the flag is never cleared once set.
		ComponentRegistry.isLicensed |= result || (licenseInfo != null && licenseInfo.Status == MessageSeverity.Information);
	}
}
