/*
 * Verifies a runtime license once per process and keeps the result in static fields, so every
 * instance shares it. The first VerifyLicense call computes the status from the app name, the key
 * and the valid product codes. Later calls return that cached status and record that a check was
 * already made. The status then picks the message text shown to the user.
 */
using Windows.ApplicationModel;

namespace C1.UWP.Core
{
    class LicenseChecker: IC1Licensing
    { 
        /// <summary>
        /// All three fields are static, so they are shared by every instance; daysRemaining and
        /// licenseStatus hold int.MinValue until the first VerifyLicense call fills them.
        /// </summary>
        static int daysRemaining = int.MinValue;
        static int licenseStatus = int.MinValue;
        static bool previousCheck = false;
        // Verify License
        public int VerifyLicense(string licenseString)
        {
            if (licenseStatus == int.MinValue)
            {
                var appName = Package.Current.DisplayName;
                if (LicenseManager.AppNameOverrride != null)
                {
                    appName = LicenseManager.AppNameOverrride;
                }
                var validCodes = LicenseManager.ValidProductCodes;
                licenseStatus = LicenseHandler.VerifyRuntimeLicense(appName, licenseString, validCodes, out daysRemaining);
            }
            else
            {
                // Only repeat calls reach here, and the key passed to them is ignored because the
                // cached status is returned.
                previousCheck = true;
            }
            return licenseStatus;
        }

        public bool PreviousLicenseCheck()
        {
            return previousCheck;
        }

        public int GetDaysRemaining()
        {
            return daysRemaining;
        }

        public string GetStatusMessage(int msgNumber)
        {
            string[] msgs = LicenseManager.msgs;
            // Any index outside the message table falls back to the first message.
            if (msgNumber < 0 || msgNumber >= msgs.Length) msgNumber = 0;
            var sMsg = msgs[msgNumber];
            var location = sMsg.IndexOf("{0}");
            if (location > -1)
            {
                sMsg = string.Format(sMsg, daysRemaining);
            }
            return sMsg;
        }

        public string GetStatusMessage()
        {
            // Statuses count from 1 against the table: status 4 reads msgs[3], and status 5 reads
            // msgs[4], whose {0} is filled with daysRemaining.
            return GetStatusMessage(licenseStatus - 1);
        }
    }
}
