// Written from its caller (479's finance LicenseDetector, linked, is marked [LicenseProvider]): gives the detector
// the finance key, as the MultiRow assembly's attribute gives its own; the key is set in LicenseManager.Key.
namespace C1.Web.Mvc.Finance
{
    internal class LicenseProviderAttribute : C1.Util.Licensing.BaseLicenseProviderAttribute
    {
        public override string RunTimeKey
        {
            get { return LicenseManager.Key; }
        }
    }
}
