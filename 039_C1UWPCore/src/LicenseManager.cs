/*
 * Finds a license key stored as an XML resource in the app's own assemblies and checks it whenever
 * licensed controls are built. The static constructor scans the installed package, deserializes
 * the first matching resource and stores its first entry in Key. Validate passes Key to the shared
 * checker and shows a dialog for unlicensed or evaluation statuses. When the status is unlicensed,
 * it throws once that dialog is dismissed. The nested classes define the XML shape the scan reads.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Threading.Tasks;
using System.Reflection;
using System.Xml.Serialization;
using System.IO;

using Windows.ApplicationModel;
using Windows.Storage;
using Windows.UI.Popups;
using Windows.Foundation;

namespace C1.UWP.Core
{
    /// <summary>
    /// MDC (most derived control) Attribute to identify controls that are actually licensed.
    /// 
    /// This was previously necessary. Now it provides a further helps in identifying all
    /// controls that have to be licensed properly. 
    /// Note that this support internaly uses reflection.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    sealed class C1LicensedControlAttribute : Attribute
    {
        public C1LicensedControlAttribute() { }
    }

    public static class LicenseManager
    {
        /// <summary>
        /// GetStatusMessage indexes this table by status minus one, so the order must match the
        /// verifier's statuses; only the last entry has a {0} placeholder.
        /// </summary>
        internal static string[] msgs = new string[5] {
            "The C1 Xamarin Edition license key is invalid or missing. See https://licensing.example/generate-app-key#xamarin for more information.", // invalid or missing
            "The C1 Xamarin Edition license key has expired. Please rebuild the app with a new key.", // licensed, but expired
            "Your C1 Xamarin Edition trial has expired.", // trial expired
            "Your C1 Xamarin Editioni license is valid.", // valid
            "This app was built using an evaluation copy of C1 Xamarin Edition. You have {0} days remaining." // days Remaining
        };
        static IC1Licensing _licenseHandler = null;
        internal static string _validProductCodes;

        static LicenseManager()    // static constructor
        {
            //must use asynchronous method to get package.
            //UWP doesn't allow to get key from main thread.
            try
            {
                // Listing the files is asynchronous: the Completed handler does the scan, and the
                // loop below blocks the constructor until the listing reports Completed.
                var getFile = Package.Current.InstalledLocation.GetFilesAsync();
                getFile.Completed = (op, status) =>
                {  
                    // Only .dll and .exe files whose names do not start with System., Windows.,
                    // Microsoft. or Xamarin. are searched.
                    foreach (var file in op.GetResults().Where(file => {
                        if (file.FileType == ".dll" || file.FileType == ".exe")
                        {
                            if (!file.Name.StartsWith("System.") && !file.Name.StartsWith("Windows.") && !file.Name.StartsWith("Microsoft.") && !file.Name.StartsWith("Xamarin."))
                            {
                                return true;
                            }
                        }
                        return false;
                    }))
                    {
                        Assembly asm = null;
                        try
                        {
                            // Load failures are swallowed, so a file that cannot be loaded leaves
                            // asm null and is skipped.
                            asm = Assembly.Load(new AssemblyName(file.DisplayName));
                        }
                        catch (Exception)
                        {
                        }
                        if (asm != null)
                        {
                            try
                            {
                                foreach (string sResource in asm.GetManifestResourceNames())
                                {
                                    // Matches any resource name ending with this file name,
                                    // ignoring case, so whatever namespace prefix the resource has
                                    // does not matter.
                                    if (sResource.EndsWith("BELSANIXLicenses.xml", StringComparison.OrdinalIgnoreCase))
                                    {
                                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(BELSANIXLicenses));
                                        using (Stream stream = asm.GetManifestResourceStream(sResource))
                                        {
                                            BELSANIXLicense[] gcList = ((BELSANIXLicenses)xmlSerializer.Deserialize(stream)).LicenseList;
                                            foreach (var l in gcList)
                                            {
                                                // Only the first license entry of the first matching
                                                // resource is used; the return ends the whole
                                                // handler, so no later file is searched.
                                                Key = l.Text.Trim();
                                                return;
                                            }
                                        }
                                    }
                                }

                            }
                            catch (Exception)
                            {
                                // A resource that cannot be read or deserialized moves the scan on
                                // to the next file.
                                continue;
                            }
                        }
                        
                    }
                };
                // Polls every 100 ms until the listing reports Completed, blocking the thread that
                // first touches LicenseManager.
                while(getFile.Status != AsyncStatus.Completed)
                {
                    Task.Delay(100).Wait();
                }
                
            }
            catch (Exception ex)
            {
                // A failure while starting the scan is only logged, and Key then stays unset.
                Debug.WriteLine(ex.Message);
            }

        }

        internal static IC1Licensing LicenseChecker
        {
            get
            {
                // Created lazily on first use and then shared, so the checker's cached status
                // applies to every control.
                if (_licenseHandler == null)
                {
                    _licenseHandler = new LicenseChecker();
                }
                return _licenseHandler;
            }
        }

        internal static string ValidProductCodes
        {
            get
            {
                // Defaults to the XU, XE and SU codes unless a value was assigned before the first
                // read.
                if (_validProductCodes == null)
                {
                    _validProductCodes = "XU,XE";

                    // for C1Zip 
                    _validProductCodes += ",SU";
                }
                return _validProductCodes;
            }
            set
            {
                _validProductCodes = value;
            }
        }
        // will be overridden for UT cases 
        internal static string AppNameOverrride
        {
            // When non-null, this replaces the package display name passed to the verifier.
            get;
            set;
        }

        /// <summary>
        /// Filled by the resource scan or directly through the public Key setter.
        /// </summary>
        static string _key;

        public static string Key
        {
            internal get
            {
                string key = string.Empty;
                if(_key != null)
                {
                    key = _key;
                }
                // A null or empty stored key is handled alike: each read then returns a newly
                // generated GUID string instead.
                if (string.Empty != key)
                {
                    return key;
                }
                return Guid.NewGuid().ToString();
            }
            set
            {
                _key = value;
            }
        }
      
        // this is only called by control constructors.
        internal static void Validate()
        {
            IC1Licensing licHandler = LicenseChecker;
            // Key is read on each call, but the checker caches its first result, so only the key
            // read by the first Validate call is verified.
            string key = Key;

            int licensed = licHandler.VerifyLicense(key);
            // Statuses 4 (valid) and 5 (evaluation with days remaining) pass; any other status
            // shows its message, and the completion throws UnauthorizedAccessException after the
            // dialog closes.
            if (licensed < 4 || licensed > 5)
            {
                DisplayMessage(licHandler.GetStatusMessage(), () => { throw new UnauthorizedAccessException(licHandler.GetStatusMessage()); });
            }
            if (licensed == 5)
            {
                // The evaluation notice appears only for the first verification in the process,
                // because later VerifyLicense calls set the previous-check flag.
                if (!licHandler.PreviousLicenseCheck() )
                {
                    DisplayMessage(licHandler.GetStatusMessage());
                }
            }

        }   

        /// <summary>
        /// Because this is async void, Validate returns before the dialog closes; completion runs
        /// only after the user dismisses the dialog with its single OK command.
        /// </summary>
        static async void DisplayMessage(string msg, Action completion = null)
        {
            var md = new MessageDialog(msg, "C1 Xamarin Edition");
                // Add commands and set their command handlers
            md.Commands.Add(new UICommand("OK", null) { Id = 0 });
            await md.ShowAsync();
            completion?.Invoke();
        }

        /// <summary>
        /// The expected shape is &lt;BELSANIXLicenses&gt;&lt;BELSANIXLicense
        /// Id="..."&gt;key&lt;/BELSANIXLicense&gt;&lt;/BELSANIXLicenses&gt;, where the text is the key.
        /// </summary>
        [XmlRootAttribute("BELSANIXLicenses")]
        public class BELSANIXLicenses
        {
            /// <summary>
            /// Each BELSANIXLicense child element becomes one array entry, and the scan reads only
            /// the first.
            /// </summary>
            [XmlElementAttribute("BELSANIXLicense")]
            public BELSANIXLicense[] LicenseList;

        }

        [XmlRootAttribute(ElementName = "BELSANIXLicense")]
        public class BELSANIXLicense
        {
            /// <summary>
            /// Id is deserialized but never read by the scan; Text carries the key, which is
            /// trimmed when used.
            /// </summary>
            [XmlAttributeAttribute(AttributeName ="Id")]
            public string Id { get; set; }
            [XmlTextAttribute]
            public string Text { get; set; }
        }
    }
}
