/*
 * Supplies localized text and image streams for license messages, all read through one lazily
 * created ResourceManager and an optional culture held in static fields. A caller may install its
 * own resource manager before the first lookup and may change the culture at any time; each getter
 * reads both when it is called. The header and body getters pick a resource key from the verified
 * flag and the LicenseKind, then fill that resource's placeholders with the product name, a line
 * separator and remaining days. The body getter also returns which link should go with the text,
 * and GetLinkText turns that link kind into its caption. The details getters build a multi-line
 * block from assembly facts, build data and a dash-grouped product key.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;
using System.IO;

namespace GrapeCity.Common.Resources
{
    internal static class LicenseText
    {
        #region Class Fields
        /// <summary>
        /// Null until SetCulture is called; ResourceManager lookups given a null culture fall back
        /// to the current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo _culture;
        private static global::System.Resources.ResourceManager _resourceMan;

        /// <summary>
        /// Each constant holds a resource key name, not display text; GetString resolves it against
        /// the resource manager at call time.
        /// </summary>
        private const String DialogText = "DialogText";
        private const String OKButtonText = "OKButtonText";
        private const String AboutButtonText = "AboutButtonText";

        private const String DesignNotExistHeader = "DesignNotExistHeader";
        private const String DesignNotExistBody = "DesignNotExistBody";
        private const String DesignInvalidHeader = "DesignInvalidHeader";
        private const String DesignInvalidBody = "DesignInvalidBody";
        private const String DesignTrialNotExpiredHeader = "DesignTrialNotExpiredHeader";
        private const String DesignTrialNotExpiredBodyFAQ = "DesignTrialNotExpiredBodyFAQ";
        private const String DesignTrialNotExpiredBodyActivation = "DesignTrialNotExpiredBodyActivation";
        private const String DesignTrialNotExpiredBodyShop = "DesignTrialNotExpiredBodyShop";
        private const String DesignTrialExpiredHeader = "DesignTrialExpiredHeader";
        private const String DesignTrialExpiredBody = "DesignTrialExpiredBody";
        private const String DesignProductExpiredHeader = "DesignProductExpiredHeader";
        private const String DesignProductExpiredBody = "DesignProductExpiredBody";

        private const String DesignLinkRunActivateTool = "DesignLinkRunActivateTool";
        private const String DesignLinkFAQ = "DesignLinkFAQ";
        private const String DesignLinkActivation = "DesignLinkActivation";
        private const String DesignLinkShop = "DesignLinkShop";

        private const String RunNotExistHeader = "RunNotExistHeader";
        private const String RunNotExistBody = "RunNotExistBody";
        private const String RunInvalidHeader = "RunInvalidHeader";
        private const String RunInvalidBody = "RunInvalidBody";
        private const String RunTrialNotExpiredHeader = "RunTrialNotExpiredHeader";
        private const String RunTrialNotExpiredBody = "RunTrialNotExpiredBody";
        private const String RunTrialExpiredHeader = "RunTrialExpiredHeader";
        private const String RunTrialExpiredBody = "RunTrialExpiredBody";
        private const String RunProductExpiredHeader = "RunProductExpiredHeader";
        private const String RunProductExpiredBody = "RunProductExpiredBody";

        private const String RunBodyDetailHeader = "RunBodyDetailHeader";
        private const String RunBodyDetailAssembly = "RunBodyDetailAssembly";
        private const String RunBodyDetailAssemblyVersion = "RunBodyDetailAssemblyVersion";
        private const String RunBodyDetailBuildDate = "RunBodyDetailBuildDate";
        private const String RunBodyDetailBuildMachine = "RunBodyDetailBuildMachine";
        private const String RunBodyDetailProductKey = "RunBodyDetailProductKey";

        private const String ErrorCodeMessage = "ErrorCodeMessage";

        private const String Exception_NoLicense = "Exception_NoLicense";
        private const String Exception_LicenseNotExist = "Exception_LicenseNotExist";
        private const String Exception_LicenseInvalid = "Exception_LicenseInvalid";
        private const String Exception_LicenseExpired = "Exception_LicenseExpired";
        #endregion

        #region Resource Accessor
        /// <summary>
        /// Creates the manager on first use from resources named after the LicenseText type and
        /// caches it, so later calls and SetResourceManager see the same instance.
        /// </summary>
        internal static global::System.Resources.ResourceManager GetResourceManager()
        {
            if (object.ReferenceEquals(
                _resourceMan, null))
            {
                var temp = new global::System.Resources.ResourceManager(typeof(LicenseText));
                _resourceMan = temp;
            }
            return _resourceMan;
        }

        /// <summary>
        /// Takes effect only while no manager exists. Once GetResourceManager has run or a value
        /// has been set, later calls are ignored, so a replacement must be installed before the
        /// first text or stream lookup.
        /// </summary>
        internal static void SetResourceManager(global::System.Resources.ResourceManager value)
        {
            if (object.ReferenceEquals(_resourceMan, null))
            {
                _resourceMan = value;
            }
        }

        internal static global::System.Globalization.CultureInfo GetCulture()
        {
            return _culture;
        }

        internal static void SetCulture(global::System.Globalization.CultureInfo value)
        {
            _culture = value;
        }

        /// <summary>
        /// Each stream getter casts the resource object straight to MemoryStream: a missing
        /// resource gives null, and a resource of another type throws InvalidCastException.
        /// </summary>
        internal static System.IO.MemoryStream GetErrorStream()
        {
            object obj = GetResourceManager().GetObject("error", _culture);
            return ((System.IO.MemoryStream)(obj));
        }

        internal static System.IO.MemoryStream GetInfoStream()
        {
            object obj = GetResourceManager().GetObject("info", _culture);
            return ((System.IO.MemoryStream)(obj));
        }

        internal static System.IO.MemoryStream GetWarningStream()
        {
            object obj = GetResourceManager().GetObject("warning", _culture);
            return ((System.IO.MemoryStream)(obj));
        }

        internal static System.IO.MemoryStream GetGrapeCityStream()
        {
            object obj = GetResourceManager().GetObject("GrapeCity", _culture);
            return ((System.IO.MemoryStream)(obj));
        }

        #endregion

        #region Base Method
        private static String GetString(string key)
        {
            return GetResourceManager().GetString(key, GetCulture());
        }

        /// <summary>
        /// The resource text is a composite format string whose placeholders take args in order.
        /// Placeholders are filled with CurrentCulture, even when a different culture was used to
        /// look up the resource.
        /// </summary>
        private static String GetString(String key, params object[] args)
        {
            string format =  GetResourceManager().GetString(key, GetCulture());
            return String.Format(CultureInfo.CurrentCulture, format, args);
        }
        #endregion

        #region Convenient Method
        /// <summary>
        /// Maps a license kind to the icon category whose names match the error, warning and info
        /// stream resources; any unlisted value falls back to error.
        /// </summary>
        public static LicenseStatus GetIcon(LicenseKind licenseStatus)
        {
            switch (licenseStatus)
            {
                case LicenseKind.None:
                case LicenseKind.NotExist:
                    return LicenseStatus.error;
                case LicenseKind.ProductExpired:
                case LicenseKind.TrialExpired:
                    return LicenseStatus.warning;
                case LicenseKind.Subscribed:
                case LicenseKind.TrialNotExpired:
                    return LicenseStatus.info;
                default:
                    return LicenseStatus.error;
            }
        }

        public static String GetDialogText()
        {
            return GetString(DialogText);
        }

        public static String GetOkButtonText()
        {
            return GetString(OKButtonText);
        }

        public static String GetAboutButtonText()
        {
            // Passes '&' as the only format argument, so it fills placeholder {0} of the
            // AboutButtonText resource.
            return FormatAboutButtonText('&');
        }

        public static String FormatAboutButtonText(char accessKey)
        {
            return GetString(AboutButtonText, accessKey);
        }

        public static String GetRunBodyDetailHeader()
        {
            return GetString(RunBodyDetailHeader);
        }

        public static String GetHeader(ProductInfo productAdapter, Boolean verified, LicenseKind licenseStatus, int remainingDays)
        {
            return GetHeaderWithSeparator(productAdapter, verified, licenseStatus, remainingDays, System.Environment.NewLine);
        }

        /// <summary>
        /// Argument positions must match each resource's placeholders. For the design trial header
        /// these are product name, separator and days: an unverified TrialNotExpired call with 12
        /// days formats DesignTrialNotExpiredHeader with (name, separator, 12). The run trial
        /// headers omit the product name, so there the separator is {0}. Both ProductExpired
        /// headers get only the name. None and any unlisted value share the invalid header through
        /// default, and Subscribed gives an empty string.
        /// </summary>
        public static String GetHeaderWithSeparator(ProductInfo productAdapter, Boolean verified, LicenseKind licenseStatus, int remainingDays, String newline)
        {
            if (!verified)
            {
                switch (licenseStatus)
                {
                    case LicenseKind.NotExist:
                        return GetString(DesignNotExistHeader, productAdapter.ProductName(), newline);
                    case LicenseKind.None:
                    default:
                        return GetString(DesignInvalidHeader, productAdapter.ProductName(), newline);
                    case LicenseKind.TrialExpired:
                        return GetString(DesignTrialExpiredHeader, productAdapter.ProductName(), newline);
                    case LicenseKind.TrialNotExpired:
                        return GetString(DesignTrialNotExpiredHeader, productAdapter.ProductName(), newline, remainingDays);
                    case LicenseKind.ProductExpired:
                        return GetString(DesignProductExpiredHeader, productAdapter.ProductName());
                    case LicenseKind.Subscribed:
                        return "";
                }
            }
            else
            {
                switch (licenseStatus)
                {
                    case LicenseKind.NotExist:
                        return GetString(RunNotExistHeader, productAdapter.ProductName(), newline);
                    case LicenseKind.None:
                    default:
                        return GetString(RunInvalidHeader, productAdapter.ProductName(), newline);
                    case LicenseKind.TrialExpired:
                        return GetString(RunTrialExpiredHeader, newline);
                    case LicenseKind.TrialNotExpired:
                        return GetString(RunTrialNotExpiredHeader, newline, remainingDays);
                    case LicenseKind.ProductExpired:
                        return GetString(RunProductExpiredHeader, productAdapter.ProductName());
                    case LicenseKind.Subscribed:
                        return "";
                }
            }
        }

        public static String GetBody(ProductInfo productAdapter, Boolean verified, LicenseKind licenseStatus, int daysRemainng, out LinkKind withLink)
        {
            return GetBodyWithSeparator(productAdapter, verified, licenseStatus, daysRemainng, System.Environment.NewLine, out withLink);
        }

        public static String GetBodyWithSeparator(ProductInfo productAdapter, Boolean verified, LicenseKind licenseStatus, int daysRemainng, String newline, out LinkKind withLink)
        {
            // Set first so the out value is always assigned; only the unverified TrialExpired,
            // TrialNotExpired and ProductExpired branches replace it.
            withLink = LinkKind.withoutLink;
            if (!verified)
            {
                switch (licenseStatus)
                {
                    case LicenseKind.NotExist:
                        return GetString(DesignNotExistBody);
                    case LicenseKind.None:
                    default:
                        return GetString(DesignInvalidBody);
                    case LicenseKind.TrialExpired:
                        withLink = LinkKind.withLink_RunActivateTool;
                        // The same separator fills three placeholders of DesignTrialExpiredBody.
                        return GetString(DesignTrialExpiredBody, newline, newline, newline);
                    case LicenseKind.TrialNotExpired:
                        // With more than 3 days left, one of two texts is picked at random. At 3
                        // days or fewer, including zero or negative counts, the shop text is shown
                        // with the activate-tool link.
                        if (daysRemainng > 3)
                        {
                            DateTime currentTime = DateTime.Now;
                            // Seeded with the current second (0–59), so calls made within the same
                            // second get the same pick. Next(0, 2) returns 0 or 1, and each value
                            // matches a case below.
                            Random random = new Random(currentTime.Second);
                            switch (random.Next(0, 2))
                            {
                                case 0:
                                    withLink = LinkKind.withLink_FAQ;
                                    return GetString(DesignTrialNotExpiredBodyFAQ);
                                case 1:
                                default:
                                    withLink = LinkKind.withLink_Activation;
                                    return GetString(DesignTrialNotExpiredBodyActivation);
                            }
                        }
                        else
                        {
                            withLink = LinkKind.withLink_RunActivateTool;
                            return GetString(DesignTrialNotExpiredBodyShop);
                        }
                    case LicenseKind.ProductExpired:
                        withLink = LinkKind.withLink_Activation;
                        return GetString(DesignProductExpiredBody);
                    case LicenseKind.Subscribed:
                        return "";
                }
            }
            else
            {
                // Run-side bodies never set a link, so withLink stays withoutLink; every case
                // except ProductExpired and Subscribed passes the product name.
                switch (licenseStatus)
                {
                    case LicenseKind.NotExist:
                        return GetString(RunNotExistBody, productAdapter.ProductName());
                    case LicenseKind.None:
                    default:
                        return GetString(RunInvalidBody, productAdapter.ProductName());
                    case LicenseKind.TrialExpired:
                        return GetString(RunTrialExpiredBody, productAdapter.ProductName());
                    case LicenseKind.TrialNotExpired:
                        return GetString(RunTrialNotExpiredBody, productAdapter.ProductName());
                    case LicenseKind.ProductExpired:
                        return GetString(RunProductExpiredBody);
                    case LicenseKind.Subscribed:
                        return "";
                }
            }
        }

        public static String GetRunActivateToolText()
        {
            // Reads the DesignLinkRunActivateTool resource, which GetLinkText never uses.
            return GetString(DesignLinkRunActivateTool);
        }

        /// <summary>
        /// withLink_RunActivateTool maps to the DesignLinkShop caption. withoutLink and any other
        /// value throw InvalidOperationException, so check the out value from GetBody before asking
        /// for a caption.
        /// </summary>
        public static String GetLinkText(LinkKind li)
        {
            switch (li)
            {
                case LinkKind.withLink_FAQ:
                    return GetString(DesignLinkFAQ);
                case LinkKind.withLink_Activation:
                    return GetString(DesignLinkActivation);
                case LinkKind.withLink_RunActivateTool:
                    return GetString(DesignLinkShop);
                default:
                    throw new InvalidOperationException();
            }
        }

        public static string GetDetails(ProductInfo productAdapter, Boolean expired, LicenseKind licenseStatus, DateTime? buildDate, string machine, string productKey)
        {
            return GetDetailsWithSeparator(productAdapter, expired, licenseStatus, buildDate, machine, productKey, System.Environment.NewLine);
        }

        public static string GetDetailsWithSeparator(ProductInfo productAdapter, Boolean verified, LicenseKind licenseStatus, DateTime? buildDate, string machine, string productKey, string newline)
        {
            // The assembly name and version lines are written first in every case, using the
            // assembly that defines productAdapter's runtime type.
            StringBuilder sb = new StringBuilder();
            sb.Append(GetString(RunBodyDetailAssembly, GetAssemblyName(productAdapter.GetType().Assembly)));
            sb.Append(newline);
            sb.Append(GetString(RunBodyDetailAssemblyVersion, GetAssemblyVersion(productAdapter.GetType().Assembly)));
            sb.Append(newline);
            // Machine, build date and key lines are added only when the kind is neither its
            // default value nor None; for other kinds the block stays at two lines.
            if (licenseStatus != default(LicenseKind) && licenseStatus != LicenseKind.None)
            {
                sb.Append(GetString(RunBodyDetailBuildMachine, machine));
                sb.Append(newline);
                if (buildDate.HasValue)
                {
                    // The date is written as yyyy-MM-dd with the invariant culture, so its layout
                    // does not change with the UI culture; a null buildDate skips the line.
                    sb.Append(GetString(RunBodyDetailBuildDate, buildDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                    sb.Append(newline);
                }
                // The product key line appears only for the two trial kinds, grouped by
                // GroupLicenseKey.
                if (licenseStatus == LicenseKind.TrialNotExpired || licenseStatus == LicenseKind.TrialExpired)
                {
                    sb.Append(GetString(RunBodyDetailProductKey, GroupLicenseKey(productKey)));
                    sb.Append(newline);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns empty for a null assembly. Otherwise it prefers the first
        /// AssemblyFileVersionAttribute, found with inherit set to true, then falls back to the
        /// version in the assembly name.
        /// </summary>
        internal static string GetAssemblyVersion(Assembly assembly)
        {
            if (assembly != null)
            {
                var assemblyAttributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
                if (assemblyAttributes.Length > 0)
                {
                    AssemblyFileVersionAttribute assemblyAttribute;
                    if ((assemblyAttribute = assemblyAttributes[0] as AssemblyFileVersionAttribute) != null)
                        return assemblyAttribute.Version;
                }
                try
                {
                    // A SecurityException from reading the name is swallowed, and the method then
                    // returns the empty string below.
                    return assembly.GetName().Version.ToString();
                }
                catch (System.Security.SecurityException)
                {
                }
            }
            return string.Empty;
        }

        internal static String GetAssemblyName(Assembly assembly)
        {
            // Keeps the text before the first comma of the full name: "MyLib, Version=...,
            // Culture=neutral" gives "MyLib".
            return assembly.FullName.Split(',')[0];
        }

        /// <summary>
        /// Splits the key into four-character chunks joined by dashes. "ABCDEFGHIJ" becomes
        /// "ABCD-EFGH-IJ", and Math.Min shortens the last chunk to the two remaining characters.
        /// Null or empty input gives an empty string.
        /// </summary>
        internal static string GroupLicenseKey(string str)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;
            System.Collections.Generic.List<string> sl = new System.Collections.Generic.List<string>();
            for (int i = 0; i < str.Length; i = i + 4)
            {
                sl.Add(str.Substring(i, Math.Min(4, str.Length - i)));
            }
            return string.Join("-", sl);
        }

        public static string GetErrorCode(int errorCode)
        {
            // Builds a code with a fixed prefix of 01 and the error number padded to at least
            // three digits: 7 gives "01-007". 1234 keeps all its digits as "01-1234". The result
            // is inserted into the ErrorCodeMessage resource.
            return GetString(ErrorCodeMessage, string.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, errorCode));
        }
        #endregion
    }
}
