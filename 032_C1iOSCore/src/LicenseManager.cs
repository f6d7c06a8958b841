// Written from its callers: no iOS part declares it. The controls call Validate when they draw, and the
// Xamarin.Forms iOS renderer (197) hands on Key, ValidProductCodes and AppNameOverrride. It follows the Android
// core's LicenseManager (003_C1AndroidCore): the key from a BELSANIXLicenses.xml resource, a checker behind
// IC1Licensing, a blocking message when the status is not valid. The runtime licence verifier is no part of the
// iOS files, so the checker here refuses every key.
using System;
using System.Xml.Serialization;
using UIKit;

namespace C1.iOS.Core
{
    public static class LicenseManager
    {
        static IC1Licensing _licenseHandler;
        static string _key;

        internal static string[] msgs = new string[] {
                "The VelteNor license key is invalid or missing.",
                "The VelteNor license key has expired. Please rebuild the app with a new key.",
                "Your VelteNor trial license has expired.",
                "Your VelteNor license is valid.",
                "This app was built using an evaluation copy of VelteNor license. You have {0} days remaining."};

        internal static IC1Licensing LicenseChecker
        {
            get { return _licenseHandler ?? (_licenseHandler = new LicenseChecker()); }
        }

        internal static string _validProductCodes;

        internal static string ValidProductCodes
        {
            get { return _validProductCodes ?? (_validProductCodes = "XU,XI,SU,SE"); }
            set { _validProductCodes = value; }
        }

        internal static string AppNameOverrride { get; set; }

        [XmlRoot("BELSANIXLicenses")]
        public class BELSANIXLicenses
        {
            [XmlElement("BELSANIXLicense")]
            public BELSANIXLicense[] LicenseList;
        }

        [XmlRoot(ElementName = "BELSANIXLicense")]
        public class BELSANIXLicense
        {
            [XmlAttribute(AttributeName = "Id")]
            public string Id { get; set; }

            [XmlText]
            public string Text { get; set; }
        }

        static LicenseManager()
        {
            // Takes the first license element of the first BELSANIXLicenses.xml resource found in any loaded assembly.
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                try
                {
                    foreach (var name in asm.GetManifestResourceNames())
                    {
                        if (name.EndsWith("BELSANIXLicenses.xml", StringComparison.InvariantCultureIgnoreCase))
                        {
                            using (var stream = asm.GetManifestResourceStream(name))
                            {
                                var ob = (BELSANIXLicenses)new XmlSerializer(typeof(BELSANIXLicenses)).Deserialize(stream);
                                foreach (var obj in ob.LicenseList)
                                {
                                    Key = obj.Text.Trim();
                                    return;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// An unset or empty key reads as a new random GUID, which no verification accepts.
        /// </summary>
        public static string Key
        {
            set { _key = value; }
            internal get { return string.IsNullOrEmpty(_key) ? Guid.NewGuid().ToString() : _key; }
        }

        /// <summary>
        /// Verifies the key; any status but valid (4) or trial (5) shows a blocking alert whose OK throws
        /// UnauthorizedAccessException, and a trial shows its days once.
        /// </summary>
        internal static void Validate()
        {
            var licHandler = LicenseChecker;
            var licStatus = licHandler.VerifyLicense(Key);
            if (licStatus < 4 || licStatus > 5)
            {
                var message = licHandler.GetStatusMessage();
                DisplayMessage(message, () => { throw new UnauthorizedAccessException(message); });
            }
            else if (licStatus == 5 && !licHandler.PreviousLicenseCheck())
            {
                DisplayMessage(string.Format(msgs[4], licHandler.GetDaysRemaining()));
            }
        }

        static void DisplayMessage(string msg, Action completion = null)
        {
            var alert = UIAlertController.Create("VelteNor", msg, UIAlertControllerStyle.Alert);
            alert.AddAction(UIAlertAction.Create("OK", UIAlertActionStyle.Default, a => completion?.Invoke()));
            UIApplication.SharedApplication.KeyWindow?.RootViewController?.PresentViewController(alert, true, null);
        }
    }

    /// <summary>
    /// The iOS licence checker. The verifier of licence texts is no part of the iOS files: every key is refused
    /// as invalid (status 1), and the status is cached after the first check as the Android checker does.
    /// </summary>
    class LicenseChecker : IC1Licensing
    {
        static int licenseStatus = int.MinValue;
        static bool previousCheck;

        public int VerifyLicense(string LicenseString)
        {
            if (licenseStatus == int.MinValue)
                licenseStatus = 1;
            else
                previousCheck = true;
            return licenseStatus;
        }

        public bool PreviousLicenseCheck()
        {
            return previousCheck;
        }

        public int GetDaysRemaining()
        {
            return 0;
        }

        public string GetStatusMessage()
        {
            return LicenseManager.msgs[Math.Max(0, Math.Min(licenseStatus - 1, LicenseManager.msgs.Length - 1))];
        }
    }
}
