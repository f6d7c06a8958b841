/*
 * Supplies localized license-dialog text, icons and detail lines from a resource table embedded in
 * the executing assembly. Every lookup goes through one lazily created ResourceManager and the
 * shared Culture. GetString returns the raw text, and GetStringWithFormat fills its placeholders
 * using the current culture. Callers pass a validity flag and an sa code; the header and body
 * methods choose one resource key per code. The body method also reports an sf value that
 * GetLinkText turns into link text, so the body call has to come first. BuildRunDetails builds a
 * multi-line block from the assembly name, attr.cp and optional machine, time and key values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.ComponentModel.Design;
using C1.FendaRio;
using C1.FendaRio.Rdl2008;

namespace GrapeCity.Common.Resources
{
    /// <summary>
    /// Represents the collection of strings that can be localized.
    /// </summary>
    internal static class LicenseResource
    {
        /// <summary>
        /// Shared by every lookup in this class. While it is null, ResourceManager falls back to
        /// the current UI culture.
        /// </summary>
        private static System.Globalization.CultureInfo resourceCulture;
        /// <summary>
        /// Cached manager. It is created on first read of ResourceManager, or supplied through its
        /// setter.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// These constants are the resource keys themselves. Renaming one breaks its lookup unless
        /// the resource table is renamed to match.
        /// </summary>
        private const string DialogText = "DialogText";
        private const string OKButtonText = "OKButtonText";
        private const string AboutButtonText = "AboutButtonText";
        private const string DesignNotExistHeader = "DesignNotExistHeader";
        private const string DesignNotExistBody = "DesignNotExistBody";
        private const string DesignInvalidHeader = "DesignInvalidHeader";
        private const string DesignInvalidBody = "DesignInvalidBody";
        private const string DesignTrialNotExpiredHeader = "DesignTrialNotExpiredHeader";
        private const string DesignTrialNotExpiredBodyFAQ = "DesignTrialNotExpiredBodyFAQ";
        private const string DesignTrialNotExpiredBodyActivation = "DesignTrialNotExpiredBodyActivation";
        private const string DesignTrialNotExpiredBodyShop = "DesignTrialNotExpiredBodyShop";
        private const string DesignTrialExpiredHeader = "DesignTrialExpiredHeader";
        private const string DesignTrialExpiredBody = "DesignTrialExpiredBody";
        private const string DesignProductExpiredHeader = "DesignProductExpiredHeader";
        private const string DesignProductExpiredBody = "DesignProductExpiredBody";
        private const string DesignProductActivatedHeader = "DesignProductActivatedHeader";
        private const string DesignProductActivatedBody = "DesignProductActivatedBody";
        private const string DesignLinkRunActivateTool = "DesignLinkRunActivateTool";
        private const string DesignLinkFAQ = "DesignLinkFAQ";
        private const string DesignLinkActivation = "DesignLinkActivation";
        private const string DesignLinkShop = "DesignLinkShop";
        private const string DesignLinkHowToActivate = "DesignLinkHowToActivate";
        private const string DesignLinkLicenseRenewal = "DesignLinkLicenseRenewal";
        private const string RunNotExistHeader = "RunNotExistHeader";
        private const string RunNotExistBody = "RunNotExistBody";
        private const string RunInvalidHeader = "RunInvalidHeader";
        private const string RunInvalidBody = "RunInvalidBody";
        private const string RunTrialNotExpiredHeader = "RunTrialNotExpiredHeader";
        private const string RunTrialNotExpiredBody = "RunTrialNotExpiredBody";
        private const string RunTrialExpiredHeader = "RunTrialExpiredHeader";
        private const string RunTrialExpiredBody = "RunTrialExpiredBody";
        private const string RunProductExpiredHeader = "RunProductExpiredHeader";
        private const string RunProductExpiredBody = "RunProductExpiredBody";
        private const string RunProductActivatedHeader = "RunProductActivatedHeader";
        private const string RunProductActivatedBody = "RunProductActivatedBody";
        private const string RunBodyDetailHeader = "RunBodyDetailHeader";
        private const string RunBodyDetailAssembly = "RunBodyDetailAssembly";
        private const string RunBodyDetailAssemblyVersion = "RunBodyDetailAssemblyVersion";
        private const string RunBodyDetailBuildDate = "RunBodyDetailBuildDate";
        private const string RunBodyDetailBuildMachine = "RunBodyDetailBuildMachine";
        private const string RunBodyDetailProductKey = "RunBodyDetailProductKey";
        private const string ErrorCodeMessage = "ErrorCodeMessage";
        private const string Exception_NoLicense = "Exception_NoLicense";
        private const string Exception_LicenseNotExist = "Exception_LicenseNotExist";
        private const string Exception_LicenseInvalid = "Exception_LicenseInvalid";
        private const string Exception_LicenseExpired = "Exception_LicenseExpired";

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is created once and reused afterwards. It looks up the base name in
                // the assembly running this code.
                if ((resourceMan == null))
                {
#pragma warning disable 618
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("GrapeCity.Common.Resources.LicenseResource", System.Reflection.Assembly.GetExecutingAssembly());
#pragma warning restore 618
                    resourceMan = temp;
                }
                return resourceMan;
            }
            set
            {
                // Replaces the manager only when none exists yet or the base names differ,
                // ignoring case. Assigning a manager with the same base name keeps the existing
                // instance.
                if (resourceMan == null || string.Compare(resourceMan.BaseName, value.BaseName, true) != 0)
                {
                    resourceMan = value;
                }
            }
        }

        /// <summary>
        /// Changing this affects all later lookups, including the icon properties, because they all
        /// pass resourceCulture.
        /// </summary>
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// GetObject returns null for a missing key, and the cast then yields null. A resource of
        /// another type throws InvalidCastException.
        /// </summary>
        internal static System.IO.MemoryStream ErrorIcon
        {
            get
            {
                return ((System.IO.MemoryStream)(ResourceManager.GetObject("error", resourceCulture)));
            }
        }

        internal static System.IO.MemoryStream InfoIcon
        {
            get
            {
                return ((System.IO.MemoryStream)(ResourceManager.GetObject("info", resourceCulture)));
            }
        }

        internal static System.IO.MemoryStream WarningIcon
        {
            get
            {
                return ((System.IO.MemoryStream)(ResourceManager.GetObject("warning", resourceCulture)));
            }
        }

        internal static System.IO.MemoryStream C1LogomarkImage
        {
            get
            {
                return ((System.IO.MemoryStream)(ResourceManager.GetObject("C1_Logomark", resourceCulture)));
            }
        }

        private static string GetStringWithFormat(string key, params object[] args)
        {
            string format = ResourceManager.GetString(key, resourceCulture);
            // The text is read with resourceCulture but formatted with CurrentCulture. If the key
            // is missing, the format string is null and string.Format throws
            // ArgumentNullException.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Returns null when the key is not found, instead of throwing.
        /// </summary>
        private static string GetString(string key)
        {
            return ResourceManager.GetString(key, resourceCulture);
        }

        /// <summary>
        /// Folds the codes into three groups: sa.c and sa.e give se.a, sa.d and sa.f give se.b, and
        /// every other value gives se.c.
        /// </summary>
        public static se MapLicenseStatus(sa errorCode)
        {
            switch (errorCode)
            {
                case sa.c:
                case sa.e:
                    return se.a;
                case sa.d:
                case sa.f:
                    return se.b;
                default:
                    return se.c;
            }
        }

        #region Dialog Resources

        public static string GetDialogText()
        {
            return GetString("DialogText");
        }

        public static string GetOKButtonText()
        {
            return GetString("OKButtonText");
        }

        /// <summary>
        /// Passes '&amp;' as the {0} argument, so the character after it can act as the button's
        /// access key.
        /// </summary>
        public static string GetAboutButtonText()
        {
            return GetAboutButtonTextWithMnemonic('&');
        }

        /// <summary>
        /// The accel character is the only format argument and replaces {0} in the resource text.
        /// </summary>
        public static string GetAboutButtonTextWithMnemonic(char @accel)
        {
            return GetStringWithFormat("AboutButtonText", accel);
        }

        #endregion

        #region Designtime Online-Help Resources
        public static string GetRunBodyDetailHeader()
        {
            return GetString(RunBodyDetailHeader);
        }

        /// <summary>
        /// Uses Environment.NewLine as the separator and leaves the choice of key to
        /// GetDesignHeaderWithSeparator.
        /// </summary>
        public static string GetDesignHeader(rv attr, bool validLicense,
          sa errorCode, int remainDays)
        {
            return GetDesignHeaderWithSeparator(attr, validLicense, errorCode, remainDays, Environment.NewLine);
        }

        /// <summary>
        /// Every sa value returns a string, because default catches any code not listed. The order
        /// of the case labels does not matter.
        /// </summary>
        public static string GetDesignHeaderWithSeparator(rv attr, bool validLicense,
          sa errorCode, int remainDays, string newLine)
        {
            // An invalid license uses the Design* keys and a valid one uses the Run* keys. The
            // same errorCode can therefore produce two different headers.
            if (!validLicense)
            {
                // Arguments are passed in a fixed order: attr.co is {0}, newLine is {1}, and
                // remainDays is {2} where it is passed. The expired and activated cases pass only
                // attr.co.
                switch (errorCode)
                {
                    case sa.a:
                        return GetStringWithFormat(DesignNotExistHeader, attr.co, newLine);

                    default:
                        return GetStringWithFormat(DesignInvalidHeader, attr.co, newLine);

                    case sa.f:
                        return GetStringWithFormat(DesignTrialExpiredHeader, attr.co, newLine);

                    case sa.e:
                        return GetStringWithFormat(DesignTrialNotExpiredHeader, attr.co, newLine, remainDays);

                    case sa.d:
                        return GetStringWithFormat(DesignProductExpiredHeader, attr.co);

                    case sa.c:
                        return GetStringWithFormat(DesignProductActivatedHeader, attr.co);
                }
            }
            else
            {
                // In these branches the trial cases omit attr.co. That shifts newLine to {0} and
                // remainDays to {1}.
                switch (errorCode)
                {
                    case sa.a:
                        return GetStringWithFormat(RunNotExistHeader, attr.co, newLine);

                    default:
                        return GetStringWithFormat(RunInvalidHeader, attr.co, newLine);

                    case sa.f:
                        return GetStringWithFormat(RunTrialExpiredHeader, newLine);

                    case sa.e:
                        return GetStringWithFormat(RunTrialNotExpiredHeader, newLine, remainDays);

                    case sa.d:
                        return GetStringWithFormat(RunProductExpiredHeader, attr.co);

                    case sa.c:
                        return GetStringWithFormat(RunProductActivatedHeader, attr.co);
                }
            }
        }

        /// <summary>
        /// Uses Environment.NewLine and forwards typeOfBodyBlock unchanged.
        /// </summary>
        public static string GetDesignBody(rv attr, bool validLicense,
          sa errorCode, int remainDays, out sf typeOfBodyBlock)
        {
            return GetDesignBodyWithSeparator(attr, validLicense,
              errorCode, remainDays, Environment.NewLine, out typeOfBodyBlock);
        }

        /// <summary>
        /// The resource key is chosen the same way as in the header methods. The out value records
        /// which link kind goes with the chosen body.
        /// </summary>
        public static string GetDesignBodyWithSeparator(rv attr, bool validLicense,
          sa errorCode, int remainDays, string newLine, out sf typeOfBodyBlock)
        {
            // This value stays sf.a on the whole valid-license branch and for sa.c. GetLinkText
            // throws for sf.a, so callers must not request link text in those cases.
            typeOfBodyBlock = sf.a;
            if (!validLicense)
            {
                switch (errorCode)
                {
                    case sa.a:
                        typeOfBodyBlock = sf.e;
                        return GetString(DesignNotExistBody);

                    default:
                        typeOfBodyBlock = sf.e;
                        return GetString(DesignInvalidBody);

                    case sa.f:
                        typeOfBodyBlock = sf.d;
                        // newLine is passed three times, filling {0}, {1} and {2}.
                        return GetStringWithFormat(DesignTrialExpiredBody, newLine, newLine, newLine);

                    case sa.e:
                        // With remainDays 4 or more, the body is FAQ or Activation text; with 3 or
                        // fewer it is the Shop text. For example, 4 picks at random and 3 gives
                        // Shop.
                        if (remainDays > 3)
                        {
                            DateTime now = DateTime.Now;
                            // The seed is the current second, 0 to 59. Calls made within the same
                            // second therefore pick the same text.
                            Random rnd = new Random(now.Second);

                            // Next(0, 2) returns 0 or 1, giving the FAQ and Activation texts equal
                            // odds across seeds.
                            switch (rnd.Next(0, 2))
                            {
                                case 0:
                                    typeOfBodyBlock = sf.b;
                                    return GetString(DesignTrialNotExpiredBodyFAQ);
                                case 1:
                                default:
                                    typeOfBodyBlock = sf.c;
                                    return GetString(DesignTrialNotExpiredBodyActivation);
                            }
                        }
                        else
                        {
                            typeOfBodyBlock = sf.d;
                            return GetString(DesignTrialNotExpiredBodyShop);
                        }

                    case sa.d:
                        typeOfBodyBlock = sf.f;
                        return GetString(DesignProductExpiredBody);

                    case sa.c:
                        return GetStringWithFormat(DesignProductActivatedBody, attr.co);
                }
            }
            else
            {
                // The valid-license branch formats bodies with attr.co only and never changes
                // typeOfBodyBlock.
                switch (errorCode)
                {
                    case sa.a:
                        return GetStringWithFormat(RunNotExistBody, attr.co);

                    default:
                        return GetStringWithFormat(RunInvalidBody, attr.co);

                    case sa.f:
                        return GetStringWithFormat(RunTrialExpiredBody, attr.co);

                    case sa.e:
                        return GetStringWithFormat(RunTrialNotExpiredBody, attr.co);

                    case sa.d:
                        return GetString(RunProductExpiredBody);

                    case sa.c:
                        return GetStringWithFormat(RunProductActivatedBody, attr.co);
                }
            }
        }

        public static string GetDesignRunToolLink()
        {
            return GetString(DesignLinkRunActivateTool);
        }

        /// <summary>
        /// Maps the sf value set by GetDesignBodyWithSeparator to link text. sf.b to sf.f each have
        /// one key.
        /// </summary>
        public static string GetLinkText(sf typeOfBodyBlock)
        {
            switch (typeOfBodyBlock)
            {
                case sf.b:
                    return GetString(DesignLinkFAQ);
                case sf.c:
                    return GetString(DesignLinkActivation);
                case sf.d:
                    return GetString(DesignLinkShop);
                case sf.e:
                    return GetString(DesignLinkHowToActivate);
                case sf.f:
                    return GetString(DesignLinkLicenseRenewal);
                // Reached for sf.a, which the body method leaves in place when there is no link.
                default:
                    throw new InvalidOperationException();
            }
        }

        public static string GetRunDetails(rv attr, bool validLicense,
          sa errorCode, DateTime? serverTime, string cpuLock, string prdKey)
        {
            return BuildRunDetails(attr, validLicense,
              errorCode, serverTime, cpuLock, prdKey, Environment.NewLine);
        }

        /// <summary>
        /// Without a trailing newLine, the product key line is the last one. Each earlier line is
        /// followed by newLine.
        /// </summary>
        public static string BuildRunDetails(rv attr, bool validLicense,
          sa errorCode, DateTime? serverTime, string cpuLock, string prdKey, string newLine)
        {
            StringBuilder sb = new StringBuilder();
            // The name comes from the assembly that defines attr's runtime type, not from the
            // executing assembly.
            sb.Append(GetStringWithFormat(RunBodyDetailAssembly, GetAssemblyName(attr.GetType().Assembly)));
            sb.Append(newLine);
            sb.Append(GetStringWithFormat(RunBodyDetailAssemblyVersion, attr.cp));
            sb.Append(newLine);
            // The optional lines are added only when errorCode is neither the numeric value zero
            // nor sa.b. For those two codes, only the assembly and version lines appear.
            if (errorCode != 0 && errorCode != sa.b)
            {
                if (!string.IsNullOrEmpty(cpuLock))
                {
                    sb.Append(GetStringWithFormat(RunBodyDetailBuildMachine, cpuLock));
                    sb.Append(newLine);
                }
                // The date is written only if serverTime has a value other than DateTime.MinValue.
                // It uses the invariant yyyy-MM-dd pattern, so the culture does not change the
                // digits.
                if (serverTime.HasValue)
                {
                    DateTime? Server_Time = serverTime;
                    DateTime minValue = DateTime.MinValue;
                    if (Server_Time.HasValue == true
                       ? Server_Time.GetValueOrDefault() != minValue
                       : true)
                    {
                        sb.Append(GetStringWithFormat(RunBodyDetailBuildDate, serverTime.Value.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)));
                        sb.Append(newLine);
                    }
                }
                // The product key is shown only for sa.e, sa.f and sa.c, and only when it is
                // non-empty.
                if (errorCode == sa.e || errorCode == sa.f ||
                        errorCode == sa.c)
                {
                    if (!string.IsNullOrEmpty(prdKey))
                    {
                        sb.Append(GetStringWithFormat(RunBodyDetailProductKey, FormatProductKey(prdKey)));
                    }
                }
            }
            return sb.ToString();
        }

        #region Private Methods

        /// <summary>
        /// Prefers AssemblyFileVersionAttribute and falls back to the assembly name's version. It
        /// returns an empty string for a null assembly or when reading the name throws
        /// SecurityException.
        /// </summary>
        internal static string GetAssemblyFileVersion(System.Reflection.Assembly asm)
        {
            if (asm != null)
            {
                // Inherited attributes are included, and only the first match is used.
                object[] attributes = asm.GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), true);
                if (attributes.Length != 0)
                {
                    System.Reflection.AssemblyFileVersionAttribute fileVersion = attributes[0] as System.Reflection.AssemblyFileVersionAttribute;
                    if (fileVersion != null)
                    {
                        return fileVersion.Version;
                    }
                }
                try
                {
                    return asm.GetName().Version.ToString();
                }
                catch (System.Security.SecurityException)
                {
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Takes the text before the first comma of FullName, which is the simple name without the
        /// version, culture or key parts.
        /// </summary>
        internal static string GetAssemblyName(System.Reflection.Assembly asm)
        {
            string[] args = asm.FullName.Split(',');
            return args[0]; //return the first part of the assembly full name
        }

        /// <summary>
        /// Splits the key into groups of four joined by hyphens. A 10-character key yields parts
        /// starting at 0, 4 and 8, with lengths 4, 4 and 2, for example ABCD-EFGH-IJ.
        /// </summary>
        internal static string FormatProductKey(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }
            else
            {
                int interval = 4; //split the string into parts of 4 characters
                List<string> keyPartList = new List<string>();
                // Math.Min shortens the last part when the length is not a multiple of four, so
                // Substring never runs past the end.
                for (int i = 0; i < key.Length; i += interval)
                {
                    keyPartList.Add(key.Substring(i, Math.Min(interval, key.Length - i)));
                }
                return string.Join("-", keyPartList);
            }
        }

        #endregion

        /// <summary>
        /// Builds the code text with invariant formatting, with 1 padded to two digits and code to
        /// at least three. For example, 5 gives 01-005 and 1234 gives 01-1234, which then fills {0}
        /// of the message.
        /// </summary>
        public static string GetErrorCodeMessage(int code)
        {
            return GetStringWithFormat("ErrorCodeMessage",
              string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1,
              code));
        }
        #endregion
    }
}
