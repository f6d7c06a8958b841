using System;
using System.Linq;

using Android.Content;
using GrapeCity.Common;
using System.Resources;
using System.Xml.Serialization;
using Android.Content.PM;
using System.Security.Cryptography.X509Certificates;
using Android.App;

namespace C1.Android.Core
{
    /// <summary>
    /// Specifies the type of the element which will be checked at designtime.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    sealed class C1LicensedControlAttribute : Attribute
    {
    }


    /// <summary>
    /// Hosting class for the licensing
    /// </summary>
    public static class LicenseManager
    {    
        /// <summary>
        /// License handler used to validate licensed features.
        /// </summary>
        static IC1Licensing _licenseHandler;

        /// <summary>
        /// User's key/license text
        /// </summary>
        static string _key;

        /// <summary>
        /// Contains all error messages returned by a license checker.
        /// </summary>
        internal static string[] msgs = new string[] {
                "The VelteNor license key is invalid or missing.",
                "The VelteNor license key has expired. Please rebuild the app with a new key.",
                "Your VelteNor trial license has expired.",
                "Your VelteNor license is valid.",
                "This app was built using an evaluation copy of VelteNor license. You have {0} days remaining."};

        /// <summary>
        /// Gets the license checker and creates a new instance if one doesn't already exist.
        /// </summary>
        internal static IC1Licensing LicenseChecker
        {
            get
            {
                if (_licenseHandler == null)
                    _licenseHandler = new LicenseChecker();
                return _licenseHandler;
            }
        }

        /// <summary>
        /// Holds int.MinValue until the first Validate call. Once it stores 4, later calls reuse it
        /// and skip verification.
        /// </summary>
        static int newLicenseStatus = unchecked((int)0x80000000);

        /// <summary>
        /// Contains product codes of the products available on the current platform.
        /// </summary>
        internal static string _validProductCodes;

        /// <summary>
        /// Valid product codes for the current platform.
        /// Could be changed by control through setter while licensing.
        /// </summary>
        internal static string ValidProductCodes
        {
            get
            {
                if (_validProductCodes == null)
                {
                    // Default codes are built only when nothing has been assigned. Assigning null
                    // rebuilds them on the next read.
                    _validProductCodes = "XU,XE,XA";
                    _validProductCodes += ",SU";
                    _validProductCodes += ",SE";
                }
                return _validProductCodes;
            }

            set
            {
                _validProductCodes = value;
            }
        }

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
            //Reading Keys from Licenses.xml
            try
            {
           
                
                // Takes the first license element of the first BELSANIXLicenses.xml resource found in
                // any loaded assembly. Assemblies whose resources fail to load or parse are
                // skipped.
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    try
                    {
                        foreach (var name in asm.GetManifestResourceNames())
                        {
                            if (name.EndsWith("BELSANIXLicenses.xml",StringComparison.InvariantCultureIgnoreCase))
                            {
                                XmlSerializer serializer = new XmlSerializer(typeof(BELSANIXLicenses));
                                using (var stream = asm.GetManifestResourceStream(name))
                                {
                                    BELSANIXLicenses ob = (BELSANIXLicenses)serializer.Deserialize(stream);
                                    foreach (BELSANIXLicense obj in ob.LicenseList)
                                    {
                                        // The return stops the whole scan, so later licenses and
                                        // assemblies are never read.
                                        Key = obj.Text.Trim();
                                        return;
                                    }
                                }
                            }
                        }
                     }
                     catch (Exception)
                    {
                        continue;

                    }
                }
            }
            catch (Exception)
            {
                return;

            }



        }

        /// <summary>
        /// Gets or sets the license key. Once set, this value overrides the value obtained from Licenses.xml
        /// file.
        /// </summary>
        public static string Key
        {
            set { _key = value; }
            // A null or empty key is replaced by a new random GUID on every read, so verification
            // receives text that cannot unpack as a license.
            internal get 
            {
                string key = String.Empty;

                if (_key != null)
                    key = _key;

                if (String.Empty == key)
                    return Guid.NewGuid().ToString();

                return key; 
            } 
        }


        /// <summary>
        /// Optionally set the name of the app
        /// </summary>
        internal static string AppNameOverrride { get; set; }

        /// <summary>
        /// Validate license and if invalid display UI
        /// </summary>
        /// <param name="ctx"></param>
        internal static void Validate(global::Android.Content.Context ctx)
        {
            var licHandler = LicenseChecker;
            var key = Key;
            int licStatus = 0;
            int? daysRemaining = null;

            // Status 5 is recomputed on each call, so the trial days stay current. Only status 4
            // is cached.
            if (newLicenseStatus != 4)
            {
                C1GCLicenseManager.ValidProductCodes = ValidProductCodes;
                ILicenseData<C1Product> _runtimeLicense = C1GCLicenseManager.GetRuntimeLicense();

                // An activated runtime license skips key verification entirely.
                if (_runtimeLicense != null && _runtimeLicense.LicenseText.StartsWith("Product License, Activated", StringComparison.InvariantCultureIgnoreCase))
                {
                    licStatus = 4;
                }
                else
                {
                    licStatus = licHandler.VerifyLicense(key, ctx);

                    // The trial text is checked only when the key itself did not verify as fully
                    // valid.
                    if ((licStatus < 4) && _runtimeLicense != null && _runtimeLicense.LicenseText.StartsWith("Trial License", StringComparison.InvariantCultureIgnoreCase))
                    {
                        licStatus = 5;

                        // The first run of digits in the trial text is taken as the remaining
                        // days.
                        var match = System.Text.RegularExpressions.Regex.Match(_runtimeLicense.LicenseText, @"\d+");
                        if (match.Success)
                            daysRemaining = int.Parse((match.Groups[0].Value));
                    }
                }

                newLicenseStatus = licStatus;
            }
            else
                licStatus = newLicenseStatus;

            // Any status other than 4 or 5 shows a blocking dialog, and pressing OK throws
            // UnauthorizedAccessException from the click handler.
            if (licStatus < 4 || licStatus > 5)
            {
                DisplayMessage(licHandler.GetStatusMessage(), ctx, () =>
                    {
                        throw new UnauthorizedAccessException(licHandler.GetStatusMessage());
                    });
            }
            else if (licStatus == 5 && !licHandler.PreviousLicenseCheck())
                DisplayMessage(licHandler.GetStatusMessage(licStatus - 1, daysRemaining), ctx);
                            
        }

        static void DisplayMessage(string msg, Context ctx, Action completion = null)
        {
            var bldr = new AlertDialog.Builder(ctx);
            bldr.SetTitle("VelteNor");
            bldr.SetMessage(msg);
            // The dialog cannot be dismissed without pressing OK, so the completion action always
            // runs.
            bldr.SetCancelable(false);
            bldr.SetNeutralButton("OK", (s, e) => { completion?.Invoke(); });

            bldr.Show();
        }
    }
}
