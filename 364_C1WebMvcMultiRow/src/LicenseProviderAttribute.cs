/*
 * Supplies the runtime license key by returning LicenseManager.Key.
 */
namespace C1.Web.Mvc.MultiRow
{
	internal class LicenseProviderAttribute : C1.Util.Licensing.BaseLicenseProviderAttribute
	{
		public override string RunTimeKey
		{
			get
			{
				return LicenseManager.Key;
			}
		}
	}
}
