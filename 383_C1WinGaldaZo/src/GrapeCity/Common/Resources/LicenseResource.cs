/*
 * Builds the localized text, icons and web-link choices for a license dialog from a resource set.
 * The choice depends on whether the caller is at design time or run time and on the activation
 * state. Every string lookup goes through the lazily created ResourceManager and the optional
 * Culture override. Formatted lookups fill placeholders with the product name, a line break, the
 * days left, or detail values. GetDialogBodyText reports a link target through its out parameter,
 * and GetDialogWebLinkText turns that target into a label, but it accepts only the targets that
 * the body method actually sets. GetDialogDetailInfo joins the assembly name and version, build
 * machine, build date and a dash-grouped serial key into a multi-line block.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Resources;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;
using System.Security.Cryptography;
using C1.Win.Licensing;

namespace GrapeCity.Common.Resources
{
    /// <summary>
    /// The class is static, so its only state is the two cached fields below, shared by every
    /// caller.
    /// </summary>
    internal static class LicenseResource
    {
        /// <summary>
        /// Null until Culture is set; a null culture makes ResourceManager lookups fall back to the
        /// current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        /// <summary>
        /// Created on the first read of ResourceManager, or replaced through its setter.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        #region Description resource IDs

        // 공통

        private const string DialogText = "DialogText";
        /// <summary>
        /// Each key constant holds its own identifier as its value; a key missing from the resource
        /// set makes GetString return null.
        /// </summary>
        private const string OKButtonText = "OKButtonText";
        /// <summary>
        /// This key is formatted with one argument, the access-key prefix character that
        /// GetDialogAboutButtonText supplies.
        /// </summary>
        private const string AboutButtonText = "AboutButtonText";

        // 설계모드

        private const string DesignNotExistHeader = "DesignNotExistHeader";
        /// <summary>
        /// Design-time "not exist" and "invalid" bodies take no arguments, but their headers take
        /// the product name and a line break.
        /// </summary>
        private const string DesignNotExistBody = "DesignNotExistBody";

        private const string DesignInvalidHeader = "DesignInvalidHeader";
        private const string DesignInvalidBody = "DesignInvalidBody";

        /// <summary>
        /// This header takes the product name, a line break and the days left. GetDialogBodyText
        /// picks one of the three body keys that follow, by days left and a random draw.
        /// </summary>
        private const string DesignTrialNotExpiredHeader = "DesignTrialNotExpiredHeader";
        private const string DesignTrialNotExpiredBodyFAQ = "DesignTrialNotExpiredBodyFAQ";
        private const string DesignTrialNotExpiredBodyActivation = "DesignTrialNotExpiredBodyActivation";
        private const string DesignTrialNotExpiredBodyShop = "DesignTrialNotExpiredBodyShop";

        private const string DesignTrialExpiredHeader = "DesignTrialExpiredHeader";
        private const string DesignTrialExpiredBody = "DesignTrialExpiredBody";

        /// <summary>
        /// Product-expired and product-activated headers receive only the product name, with no
        /// line break.
        /// </summary>
        private const string DesignProductExpiredHeader = "DesignProductExpiredHeader";
        private const string DesignProductExpiredBody = "DesignProductExpiredBody";

        private const string DesignProductActivatedHeader = "DesignProductActivatedHeader";
        private const string DesignProductActivatedBody = "DesignProductActivatedBody";

        /// <summary>
        /// Link labels. GetDialogActivateLinkText uses the first key, and GetDialogWebLinkText maps
        /// each link target to one of the other five.
        /// </summary>
        private const string DesignLinkRunActivateTool = "DesignLinkRunActivateTool";
        private const string DesignLinkFAQ = "DesignLinkFAQ";
        private const string DesignLinkActivation = "DesignLinkActivation";
        private const string DesignLinkShop = "DesignLinkShop";
        private const string DesignLinkHowToActivate = "DesignLinkHowToActivate";
        private const string DesignLinkLicenseRenewal = "DesignLinkLicenseRenewal";

        // 실행모드

        private const string RunNotExistHeader = "RunNotExistHeader";
        private const string RunNotExistBody = "RunNotExistBody";

        private const string RunInvalidHeader = "RunInvalidHeader";
        private const string RunInvalidBody = "RunInvalidBody";

        /// <summary>
        /// Unlike the design-time trial header, the run-time trial header is formatted with a line
        /// break and the days left, but no product name.
        /// </summary>
        private const string RunTrialNotExpiredHeader = "RunTrialNotExpiredHeader";
        private const string RunTrialNotExpiredBody = "RunTrialNotExpiredBody";

        private const string RunTrialExpiredHeader = "RunTrialExpiredHeader";
        private const string RunTrialExpiredBody = "RunTrialExpiredBody";

        private const string RunProductExpiredHeader = "RunProductExpiredHeader";
        private const string RunProductExpiredBody = "RunProductExpiredBody";

        private const string RunProductActivatedHeader = "RunProductActivatedHeader";
        private const string RunProductActivatedBody = "RunProductActivatedBody";

        /// <summary>
        /// Keys for the detail section. Each detail line except the header takes exactly one
        /// argument.
        /// </summary>
        private const string RunBodyDetailHeader = "RunBodyDetailHeader";
        private const string RunBodyDetailAssembly = "RunBodyDetailAssembly";
        private const string RunBodyDetailAssemblyVersion = "RunBodyDetailAssemblyVersion";
        private const string RunBodyDetailBuildDate = "RunBodyDetailBuildDate";
        private const string RunBodyDetailBuildMachine = "RunBodyDetailBuildMachine";
        private const string RunBodyDetailProductKey = "RunBodyDetailProductKey";

        // 라이선스 에러 코드 메시지
        private const string ErrorCodeMessage = "ErrorCodeMessage";

        // Application Domain exception
        private const string Exception_NoLicense = "Exception_NoLicense";
        private const string Exception_LicenseNotExist = "Exception_LicenseNotExist";
        private const string Exception_LicenseInvalid = "Exception_LicenseInvalid";
        private const string Exception_LicenseExpired = "Exception_LicenseExpired";

        #endregion

        #region Property

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static System.Resources.ResourceManager ResourceManager
        {
            // Builds the manager lazily from this type, so the resources are found under this
            // class's full name in its own assembly.
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(typeof(LicenseResource));
                    resourceMan = temp;
                }
                return resourceMan;
            }
            // Replaces the cached manager only when none is cached or the base names differ,
            // ignoring case; a manager with an equal base name leaves the cached instance in
            // place. Once a manager is cached, the value must be non-null, because its BaseName is
            // read.
            set
            {
                if (resourceMan == null || string.Compare(resourceMan.BaseName, value.BaseName, true) != 0)
                {
                    resourceMan = value;
                }
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            // Setting null sends later lookups back to the thread's current UI culture.
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static global::System.IO.MemoryStream ErrorIcon
        {
            get
            {
                // A missing entry gives null, which the cast passes through. An entry of another
                // type throws InvalidCastException. The three icon properties below follow the
                // same pattern with their own keys.
                object obj = ResourceManager.GetObject("error", resourceCulture);
                return ((global::System.IO.MemoryStream)(obj));
            }
        }

        /// <summary>
        /// Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static global::System.IO.MemoryStream InfoIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("info", resourceCulture);
                return ((global::System.IO.MemoryStream)(obj));
            }
        }

        /// <summary>
        /// Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static global::System.IO.MemoryStream WarningIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("warning", resourceCulture);
                return ((global::System.IO.MemoryStream)(obj));
            }
        }

        /// <summary>
        /// Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static global::System.IO.MemoryStream GrapeCityIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("GrapeCity", resourceCulture);
                return ((global::System.IO.MemoryStream)(obj));
            }
        }

        #endregion

        #region Get resource string

        /// <summary>
        /// Argument-less calls bind to this overload, so the resource text comes back verbatim,
        /// braces included, and null if the key is absent.
        /// </summary>
        private static string GetString(string name)
        {
            return ResourceManager.GetString(name, Culture);
        }

        private static string GetString(string name, params object[] args)
        {
            // A missing key gives a null format, and string.Format then throws
            // ArgumentNullException.
            string resString = ResourceManager.GetString(name, Culture);
            // The text comes from Culture, but the placeholders are formatted with CurrentCulture,
            // so numbers such as leftDays follow the user's regional settings.
            return string.Format(CultureInfo.CurrentCulture, resString, args);
        }

        #endregion

        #region Public methods

        public static LicenseDialogKind GetDialogKind(ActivationState state)
        {
            // Expired trial or product gives Warning, and an active trial or product gives Info.
            // No license, an invalid license and any unlisted value give Error.
            switch (state)
            {
                case ActivationState.TrialExpired:
                case ActivationState.ProductExpired:
                    return LicenseDialogKind.Warning;

                case ActivationState.TrialActivated:
                case ActivationState.ProductActivated:
                    return LicenseDialogKind.Info;

                case ActivationState.NoLicense:
                case ActivationState.InvalidLicense:
                default:
                    return LicenseDialogKind.Error;
            }
        }

        public static string GetDialogTitle()
        {
            return GetString(DialogText);
        }

        public static string GetDialogOKButtonText()
        {
            return GetString(OKButtonText);
        }

        /// <summary>
        /// The default prefix is '&amp;', the Windows Forms mnemonic marker; the overload below
        /// lets callers pass another character.
        /// </summary>
        public static string GetDialogAboutButtonText()
        {
            return GetDialogAboutButtonText('&');
        }

        public static string GetDialogAboutButtonText(char accessKeyPrefix)
        {
            return GetString(AboutButtonText, accessKeyPrefix);
        }

        public static string GetDialogDetailHeaderText()
        {
            return GetString(RunBodyDetailHeader);
        }

        /// <summary>
        /// Convenience overload that uses the platform line break.
        /// </summary>
        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays)
        {
            return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);
        }

        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine)
        {
            // Both switches return on every branch. InvalidLicense shares the default branch, so
            // any unlisted state produces the invalid-license header. Example: design time,
            // TrialActivated, leftDays 12 formats DesignTrialNotExpiredHeader with {product.Name,
            // newLine, 12}.
            if (isRuntime == false)
            {
                // Product version, design mode
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return GetString(DesignNotExistHeader, product.Name, newLine);

                    case ActivationState.InvalidLicense:
                    default:
                        return GetString(DesignInvalidHeader, product.Name, newLine);

                    case ActivationState.TrialExpired:
                        return GetString(DesignTrialExpiredHeader, product.Name, newLine);

                    case ActivationState.TrialActivated:
                        return GetString(DesignTrialNotExpiredHeader, product.Name, newLine, leftDays);

                    case ActivationState.ProductExpired:
                        return GetString(DesignProductExpiredHeader, product.Name);

                    case ActivationState.ProductActivated:
                        return GetString(DesignProductActivatedHeader, product.Name);
                }
            }
            else // runtime mode
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return GetString(RunNotExistHeader, product.Name, newLine);

                    case ActivationState.InvalidLicense:
                    default:
                        return GetString(RunInvalidHeader, product.Name, newLine);

                    case ActivationState.TrialExpired:
                        // Run-time trial headers are formatted without the product name.
                        return GetString(RunTrialExpiredHeader, newLine);

                    case ActivationState.TrialActivated:
                        return GetString(RunTrialNotExpiredHeader, newLine, leftDays);

                    case ActivationState.ProductExpired:
                        return GetString(RunProductExpiredHeader, product.Name);

                    case ActivationState.ProductActivated:
                        return GetString(RunProductActivatedHeader, product.Name);
                }
            }
        }

        /// <summary>
        /// Convenience overload that uses the platform line break.
        /// </summary>
        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays
            , out LicenseDialogWebLinkTarget target)
        {
            return GetDialogBodyText(product, isRuntime, licenseState, leftDays, Environment.NewLine, out target);
        }

        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays
            , string newLine, out LicenseDialogWebLinkTarget target)
        {
            // Starts as None so that target is assigned on every path. It stays None for
            // ProductActivated at design time and for every run-time state.
            target = LicenseDialogWebLinkTarget.None;
            if (isRuntime == false)
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignNotExistBody);

                    case ActivationState.InvalidLicense:
                    default:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignInvalidBody);

                    case ActivationState.TrialExpired:
                        target = LicenseDialogWebLinkTarget.GotoWebShop;
                        // newLine is passed three times, filling format items {0} to {2}.
                        return GetString(DesignTrialExpiredBody, newLine, newLine, newLine);

                    case ActivationState.TrialActivated:
                        // With more than three days left, the FAQ or activation text is chosen at
                        // random. With three or fewer, including zero or negative, the shop text
                        // is used. Example: leftDays 4 draws randomly, while leftDays 3 always
                        // gives the shop body.
                        if (leftDays > 3)
                        {
                            var now = DateTime.Now;
                            // The seed is the current second (0 to 59), so calls within the same
                            // second make the same choice; Next(0, 2) yields only 0 or 1.
                            var rand = new Random((int)now.Second);

                            switch (rand.Next(0, 2))
                            {
                                case 0:
                                    target = LicenseDialogWebLinkTarget.GotoWebFAQ;
                                    return GetString(DesignTrialNotExpiredBodyFAQ);
                                case 1:
                                default:
                                    target = LicenseDialogWebLinkTarget.GotoWebActivation;
                                    return GetString(DesignTrialNotExpiredBodyActivation);
                            }
                        }
                        target = LicenseDialogWebLinkTarget.GotoWebShop;
                        return GetString(DesignTrialNotExpiredBodyShop);

                    case ActivationState.ProductExpired:
                        target = LicenseDialogWebLinkTarget.GotoLicenseRenewal;
                        return GetString(DesignProductExpiredBody);

                    case ActivationState.ProductActivated:
                        // target stays None here, and GetDialogWebLinkText would throw if given
                        // it.
                        return GetString(DesignProductActivatedBody, product.Name);
                }
            }
            else // runtime mode
            {
                // No run-time branch sets target, so the caller always gets None in run-time mode.
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return GetString(RunNotExistBody, product.Name);

                    case ActivationState.InvalidLicense:
                    default:
                        return GetString(RunInvalidBody, product.Name);

                    case ActivationState.TrialExpired:
                        return GetString(RunTrialExpiredBody, product.Name);

                    case ActivationState.TrialActivated:
                        return GetString(RunTrialNotExpiredBody, product.Name);

                    case ActivationState.ProductExpired:
                        // The run-time product-expired body is the only run-time body formatted
                        // without the product name.
                        return GetString(RunProductExpiredBody);

                    case ActivationState.ProductActivated:
                        return GetString(RunProductActivatedBody, product.Name);
                }
            }
        }

        public static string GetDialogActivateLinkText()
        {
            return GetString(DesignLinkRunActivateTool);
        }

        public static string GetDialogWebLinkText(LicenseDialogWebLinkTarget target)
        {
            // Only the five targets that GetDialogBodyText can set are mapped. None or any other
            // value leaves the switch and throws InvalidOperationException.
            switch (target)
            {
                case LicenseDialogWebLinkTarget.GotoWebFAQ:
                    return GetString(DesignLinkFAQ);
                case LicenseDialogWebLinkTarget.GotoWebActivation:
                    return GetString(DesignLinkActivation);
                case LicenseDialogWebLinkTarget.GotoWebShop:
                    return GetString(DesignLinkShop);
                case LicenseDialogWebLinkTarget.GotoHowToActivate:
                    return GetString(DesignLinkHowToActivate);
                case LicenseDialogWebLinkTarget.GotoLicenseRenewal:
                    return GetString(DesignLinkLicenseRenewal);
            }
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Convenience overload that uses the platform line break.
        /// </summary>
        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey)
        {
            return GetDialogDetailInfo(product, isRuntime, licenseState, buildDate, machineName, serialKey, Environment.NewLine);
        }

        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey, string newLine)
        {
            // Lines are appended in a fixed order: assembly name, version, then optional machine,
            // date and serial key. Every line except the serial key ends with newLine.
            var strb = new StringBuilder();
            // Assembly Name: xxxxxx
            // Assembly Version: x.x.x.x
            strb.Append(GetString(RunBodyDetailAssembly, GetAssemblyName(product.GetType().Assembly)));
            strb.Append(newLine);
            strb.Append(GetString(RunBodyDetailAssemblyVersion, product.Version));
            strb.Append(newLine);
            // NoLicense and InvalidLicense get only the assembly name and version. ProductExpired
            // also gets the machine and date, but never the key.
            if (licenseState != ActivationState.NoLicense && licenseState != ActivationState.InvalidLicense)
            {
                if (!string.IsNullOrEmpty(machineName))
                {
                    // Build Machine: xxxxxx
                    strb.Append(GetString(RunBodyDetailBuildMachine, machineName));
                    strb.Append(newLine);
                }
                // A null date and DateTime.MinValue both count as missing. The invariant culture
                // keeps the date digits and separators the same on every locale.
                if (buildDate.HasValue && buildDate.GetValueOrDefault(DateTime.MinValue) != DateTime.MinValue)
                {
                    // Build Date: yyyy-MM-dd
                    strb.Append(GetString(RunBodyDetailBuildDate, buildDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                    strb.Append(newLine);
                }

                // Only trial states and an activated product show the serial key.
                if (licenseState == ActivationState.TrialActivated
                    || licenseState == ActivationState.TrialExpired
                    || licenseState == ActivationState.ProductActivated)
                {
                    // The serial line has no trailing newLine, so the result ends with a line
                    // break only when no key is printed.
                    if (!string.IsNullOrEmpty(serialKey))
                    {
                        // Serial Number: XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX
                        strb.Append(GetString(RunBodyDetailProductKey, FormatSerialKey(serialKey)));
                    }
                }
            }
            return strb.ToString();
        }

        /// <summary>
        /// Prefers the text of the file-version attribute, then the version from the assembly name.
        /// It returns empty for a null assembly or when reading the name throws SecurityException.
        /// </summary>
        internal static string GetAssemblyFileVersion(Assembly assembly)
        {
            if (assembly != null)
            {
                object[] customAttributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
                if (customAttributes.Length > 0)
                {
                    // The as-cast yields null for an attribute of another type, and the code then
                    // falls through to the assembly name's version.
                    AssemblyFileVersionAttribute attribute2 = customAttributes[0] as AssemblyFileVersionAttribute;
                    if (attribute2 != null)
                    {
                        return attribute2.Version;
                    }
                }
                try
                {
                    return assembly.GetName().Version.ToString();
                }
                catch (System.Security.SecurityException) { /* Skip */ }
            }
            return string.Empty;
        }

        /// <summary>
        /// The assembly must be non-null, because FullName is read without a check.
        /// </summary>
        internal static string GetAssemblyName(Assembly assembly)
        {
            // FullName starts with the simple name before the first comma, so "C1.Win.GaldaZo,
            // Version=..., Culture=..." gives "C1.Win.GaldaZo".
            return assembly.FullName.Split(',')[0];
        }

        /// <summary>
        /// Splits the key into four-character groups joined by dashes, and the last group keeps
        /// whatever remains. Example: a 10-character key visits i = 0, 4, 8 and yields
        /// "ABCD-EFGH-IJ".
        /// </summary>
        internal static string FormatSerialKey(string productKey)
        {
            // Null or empty input yields an empty string rather than an exception.
            if (string.IsNullOrEmpty(productKey))
                return string.Empty;

            var serial = new List<string>();
            for (int i = 0; i < productKey.Length; i += 4)
            {
                // Math.Min keeps Substring in range for a short tail; in the 10-character example,
                // i = 8 takes only 2 characters.
                serial.Add(productKey.Substring(i, Math.Min(4, productKey.Length - i)));
            }
            return string.Join("-", serial);
        }

        public static string GetErrorCodeMessage(int errorCode)
        {
            // Builds the code as a fixed 01, a dash, then the error code padded to at least three
            // digits in invariant culture. Example: 7 gives "01-007", 1234 gives "01-1234", and -5
            // gives "01--005".
            return GetString(ErrorCodeMessage, string.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, errorCode));
        }
        #endregion
    }
}
