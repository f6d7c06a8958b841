// The licence messages (LicenseResources.resx beside this file), written from their callers.
namespace C1.Util.Licensing
{
    using System.Globalization;
    using System.Resources;

    internal class LicenseResources
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("C1.Util.Licensing.LicenseResources", typeof(LicenseResources).Assembly)); }
        }

        public static CultureInfo Culture { get; set; }

        public static string AppLicenseEvalValid
        {
            get { return ResourceManager.GetString("AppLicenseEvalValid", Culture); }
        }

        public static string AppLicenseExpiredEval
        {
            get { return ResourceManager.GetString("AppLicenseExpiredEval", Culture); }
        }

        public static string AppLicenseExpiredFull
        {
            get { return ResourceManager.GetString("AppLicenseExpiredFull", Culture); }
        }

        public static string AppLicenseFullValid
        {
            get { return ResourceManager.GetString("AppLicenseFullValid", Culture); }
        }

        public static string AppLicenseInvalidCert
        {
            get { return ResourceManager.GetString("AppLicenseInvalidCert", Culture); }
        }

        public static string AppLicenseNotSet
        {
            get { return ResourceManager.GetString("AppLicenseNotSet", Culture); }
        }

        public static string AppLicenseUnknown
        {
            get { return ResourceManager.GetString("AppLicenseUnknown", Culture); }
        }
    }
}
