using Android.App;
using Android.Content;
using Android.Content.PM;
using GrapeCity.Common;
using System;

using System.Reflection;
using System.Security.Cryptography.X509Certificates;

namespace C1.Android.Core
{
    /// <summary>
    /// Results are stored in statics, so every instance shares one verification for the life of the
    /// process.
    /// </summary>
    class LicenseChecker: IC1Licensing
    {
        static int daysRemaining = int.MinValue;
        static int licenseStatus  = int.MinValue;
        static bool previousCheck = false;

        /// <summary>
        /// Verifies the License String using LicenseHandler
        /// </summary>
        /// <param name="licenseString">the License String from the use</param>
        /// <returns>Int corresponding yo the status of the License</returns>
        public int VerifyLicense(string licenseString, Context ctx)
        {
            // Verification runs once. Later calls return the cached status and set previousCheck.
            if (licenseStatus == int.MinValue)
            {
                X509Certificate2 cert2 = new X509Certificate2(new X509Certificate());
                var packageManager = ctx.PackageManager;
                ApplicationInfo appInfo = null;
                try
                {
                    appInfo = packageManager?.GetApplicationInfo(ctx.ApplicationInfo.PackageName, 0);
                }
                catch (Exception) { }
                // The application label is the name the license's app name is matched against. If
                // the lookup fails, "Unknown" is used unless AppNameOverrride is set.
                var name = appInfo != null ? packageManager.GetApplicationLabel(appInfo) : "Unknown";

                if (LicenseManager.AppNameOverrride != null)
                    name = LicenseManager.AppNameOverrride;

                var codes = LicenseManager.ValidProductCodes;

                licenseStatus = LicenseHandler.VerifyRuntimeLicense(name, licenseString, codes,  out daysRemaining);
            }
            else
                previousCheck = true;

            return licenseStatus;
        }

        /// <summary>
        /// Makes a case insensitive Manfifest Resource Stream Lookup under the Assembly
        /// </summary>
        static bool CaseInsensitiveManifestResourceStreamLookup(Assembly satellite, string name, out string assemblyName)
        {
            assemblyName = null;

            // Look up the assembly simple name in a case insensitive manner
            string simpleName = satellite.FullName.Split(',')[0];

            foreach (string existingResourceName in satellite.GetManifestResourceNames())
            {
                if (String.Compare(existingResourceName, name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    assemblyName = simpleName;
                    return true;
                }
                else if (String.Compare(existingResourceName, simpleName + ".exe.licenses", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    assemblyName = simpleName;
                    return true;
                }
                else if (String.Compare(existingResourceName, simpleName + ".dll.licenses", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    assemblyName = simpleName;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the Local path of the location of the fileType
        /// </summary>
        /// <param name="fileName">type of file whoose path is required</param>
        static string GetLocalPath(string fileName)
        {
            Uri fileUri = new Uri(fileName);
            return fileUri.LocalPath + fileUri.Fragment;
        }


        /// <summary>
        /// Returns the previouscheck attribute
        /// </summary>
        /// <returns>this.previousCheck</returns>
        public bool PreviousLicenseCheck()
        {
            return previousCheck;
        }

        /// <summary>
        /// Gets the number of days remaining for the license to be no longer applicable
        /// </summary>
        /// <returns>daysRemaining</returns>
        public int GetDaysRemaining()
        {
            return daysRemaining;
        }

        /// <summary>
        /// Returns the message indicating the license status given the msgNumber
        /// </summary>
        /// <returns>var returns</returns>
        public string GetStatusMessage(int msgNumber, int? daysRemainingParam)
        {
            var msgs = LicenseManager.msgs;
            // Any out-of-range number falls back to the invalid-key message at index 0.
            if (msgNumber < 0 || msgNumber >= msgs.Length)
                msgNumber = 0;

            var returns = msgs[msgNumber];
            if (returns.IndexOf("{0}") > -1)
                returns = string.Format(returns, daysRemainingParam ?? daysRemaining);

            return returns;
        }

        /// <summary>
        /// Utility message which calls the GetStatusMessage with parameters like msgNumber and daysRemainingParam
        /// </summary>
        public string GetStatusMessage()
        {
            // Statuses run from 1, while the message indices run from 0. The int.MinValue status
            // before verification also lands on index 0 through the range check.
            return GetStatusMessage(licenseStatus - 1, null);
        }
    }
}
