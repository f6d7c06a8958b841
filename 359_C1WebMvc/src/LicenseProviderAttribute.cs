using C1.Util.Licensing;

namespace C1.Web.Mvc
{
    internal partial class LicenseProviderAttribute : BaseLicenseProviderAttribute
    {
		/// <summary>
		/// The run time Key parameter.
		/// </summary>
        public override string RunTimeKey
        {
            // Returns the runtime key held by LicenseManager.
            get { return (LicenseManager.Key); }
        }
    }
}
