/*
 * Builds the localized text, icons and link choices for a license status dialog from the embedded
 * resources of the LicenseResource class. Each public text method maps a design-time or runtime
 * flag and an ActivationState to a resource key, then fills that resource's format placeholders
 * with the product name, a line break string, the remaining days or assembly details. Every lookup
 * goes through the lazily created ResourceManager and the optional Culture override.
 * GetDialogBodyText also reports, through an out parameter, which web link the dialog should
 * offer, and GetDialogWebLinkText turns that choice into link text.
 */
namespace GrapeCity.Common.Resources
{
    using System;
    using System.Globalization;
    using System.Resources;
    using System.Text;
    using System.IO;
    using System.Reflection;
    using System.ComponentModel;
    using System.Security;

    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal static class LicenseResource {
        
        
        /// <summary>
        /// Backing field for ResourceManager, created on the first read of that property and kept
        /// for the life of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture override passed to every lookup; while it is null, ResourceManager uses the
        /// current thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is built from the LicenseResource type, so it reads the resources
                // named after that type in its own assembly.
                if ((resourceMan == null)) {
                    resourceMan = new ResourceManager(
                        // Base name of this resource
                        typeof(LicenseResource));
                }
                return resourceMan;
            }
            set {
                // The setter only takes effect while no manager exists, so a replacement must be
                // assigned before the first lookup; once any getter has run, later assignments are
                // silently ignored.
                if ((resourceMan == null)) {
                    resourceMan = value;
                }
            }
        }
        
        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static MemoryStream ErrorIcon {
            get {
                // GetObject returns null for a missing key, and the cast keeps that null, so
                // callers must check the stream; a resource of another type makes the cast throw
                // InvalidCastException.
                return ((MemoryStream)(ResourceManager.GetObject("error", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static MemoryStream InfoIcon {
            get {
                return ((MemoryStream)(ResourceManager.GetObject("info", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static MemoryStream WarningIcon {
            get {
                return ((MemoryStream)(ResourceManager.GetObject("warning", resourceCulture)));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static MemoryStream GrapeCityIcon {
            get {
                return ((MemoryStream)(ResourceManager.GetObject("GrapeCity", resourceCulture)));
            }
        }

        /// <summary>
        /// Resource key names. Each constant must match a key in the resource file exactly, since a
        /// wrong key leaves the lookup without a string.
        /// </summary>
        private const string DialogDetailTextName = "DialogText";

        private const string DialogOKButtonTextName = "OKButtonText";

        private const string DialogAboutButtonTextName = "AboutButtonText";

        private const string DesignNotExistHeaderName = "DesignNotExistHeader";

        private const string DesignNotExistBodyName = "DesignNotExistBody";

        private const string DesignInvalidHeaderName = "DesignInvalidHeader";

        private const string DesignInvalidBodyName = "DesignInvalidBody";

        private const string DesignTrialNotExpiredHeaderName = "DesignTrialNotExpiredHeader";

        private const string DesignTrialNotExpiredBodyFAQName = "DesignTrialNotExpiredBodyFAQ";

        private const string DesignTrialNotExpiredBodyActivationName = "DesignTrialNotExpiredBodyActivation";

        private const string DesignTrialNotExpiredBodyShopName = "DesignTrialNotExpiredBodyShop";

        private const string DesignTrialExpiredHeaderName = "DesignTrialExpiredHeader";

        private const string DesignTrialExpiredBodyName = "DesignTrialExpiredBody";

        private const string DesignProductExpiredHeaderName = "DesignProductExpiredHeader";

        private const string DesignProductExpiredBodyName = "DesignProductExpiredBody";

        private const string DesignLinkRunActivateToolName = "DesignLinkRunActivateTool";

        private const string DesignLinkFAQName = "DesignLinkFAQ";

        private const string DesignLinkActivationName = "DesignLinkActivation";

        private const string DesignLinkShopName = "DesignLinkShop";

        private const string RunNotExistHeaderName = "RunNotExistHeader";

        private const string RunNotExistBodyName = "RunNotExistBody";

        private const string RunInvalidHeaderName = "RunInvalidHeader";

        private const string RunInvalidBodyName = "RunInvalidBody";

        private const string RunTrialNotExpiredHeaderName = "RunTrialNotExpiredHeader";

        private const string RunTrialNotExpiredBodyName = "RunTrialNotExpiredBody";

        private const string RunTrialExpiredHeaderName = "RunTrialExpiredHeader";

        private const string RunTrialExpiredBodyName = "RunTrialExpiredBody";

        private const string RunProductExpiredHeaderName = "RunProductExpiredHeader";

        private const string RunProductExpiredBodyName = "RunProductExpiredBody";

        private const string RunBodyDetailHeaderName = "RunBodyDetailHeader";

        private const string RunBodyDetailAssemblyName = "RunBodyDetailAssembly";

        private const string RunBodyDetailAssemblyVersionName = "RunBodyDetailAssemblyVersion";

        private const string RunBodyDetailBuildDateName = "RunBodyDetailBuildDate";

        private const string RunBodyDetailBuildMachineName = "RunBodyDetailBuildMachine";

        private const string RunBodyDetailProductKeyName = "RunBodyDetailProductKey";

        private const string ErrorCodeMessageName = "ErrorCodeMessage";
        //I18N-SKIP-BEGIN
        private const string NoLicenseExceptionName = "Exception_NoLicense";

        private const string LicenseNotExistExceptionName = "Exception_LicenseNotExist";

        private const string LicenseInvalidExceptionName = "Exception_LicenseInvalid";

        private const string LicenseExpiredExceptionName = "Exception_LicenseExpired";
        //I18N-SKIP-END

        private static String Find(String varKey)
        {
            // Returns the raw resource string with no formatting, so any braces in it are kept as
            // written.
            return LicenseResource.ResourceManager.GetString(varKey, LicenseResource.Culture);
        }

        private static String Find(String varKey, params object[] args)
        {
            // The stored string is a composite format whose placeholders are filled from args in
            // order, using the current culture for numbers such as the remaining day count.
            String format = LicenseResource.ResourceManager.GetString(varKey, LicenseResource.Culture);
            // If the key is missing, GetString returns null and String.Format throws
            // ArgumentNullException; a resource with more placeholders than args throws
            // FormatException.
            return String.Format(CultureInfo.CurrentCulture, format, args);
        }

        public static LicenseDialogKind GetDialogKind(ActivationState state)
        {
            // Decides the icon severity: missing or invalid licenses are errors, expired trials or
            // products are warnings, and active trials or products are informational. Any other
            // state falls back to Error.
            switch (state)
            {
                case ActivationState.NoLicense:
                case ActivationState.InvalidLicense:
                    return LicenseDialogKind.Error;
                case ActivationState.TrialExpired:
                case ActivationState.ProductExpired:
                    return LicenseDialogKind.Warning;
                case ActivationState.TrialActivated:
                case ActivationState.ProductActivated:
                    return LicenseDialogKind.Info;
                default:
                    return LicenseDialogKind.Error;
            }
        }

        public static string GetDialogTitle()
        {
            return LicenseResource.Find(DialogDetailTextName);
        }

        public static string GetDialogOKButtonText()
        {
            return LicenseResource.Find(DialogOKButtonTextName);
        }

        public static string GetDialogAboutButtonText()
        {
            // Uses '&' as the access key prefix, the WinForms mnemonic marker, so the resource's
            // {0} placeholder marks the button's shortcut letter.
            return GetDialogAboutButtonText('&');
        }

        public static string GetDialogAboutButtonText(char accessKeyPrefix)
        {
            // The prefix character is passed as format argument {0}, letting callers of other UI
            // stacks supply their own mnemonic marker.
            return Find(DialogAboutButtonTextName, accessKeyPrefix);
        }

        public static string GetDialogDetailHeaderText()
        {
            return LicenseResource.Find(RunBodyDetailHeaderName);
        }

        public static string GetDialogHeaderText(
            Product product, bool isRuntime,
            ActivationState licenseState, int leftDays)
        {
            // Uses the platform line break; the overload below lets a caller pass another
            // separator, such as one for a different text control.
            return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);
        }

        public static string GetDialogHeaderText(
            Product product, bool isRuntime,
            ActivationState licenseState, int leftDays, string newLine)
        {
            // The design-time and runtime branches use different resource keys and pass different
            // arguments, so each resource string's placeholders must match the arguments given in
            // its case.
            if (!isRuntime)
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return LicenseResource.Find(DesignNotExistHeaderName, product.Name, newLine);
                    default:
                        // The default case also covers InvalidLicense and any unlisted state, so
                        // they all share the invalid-license header.
                        return LicenseResource.Find(DesignInvalidHeaderName, product.Name, newLine);
                    case ActivationState.TrialExpired:
                        return LicenseResource.Find(DesignTrialExpiredHeaderName, product.Name, newLine);
                    case ActivationState.TrialActivated:
                        // Here leftDays becomes placeholder {2} after the product name and line
                        // break; in the runtime branch it is {1}, since that header gets no
                        // product name.
                        return LicenseResource.Find(DesignTrialNotExpiredHeaderName, product.Name, newLine, leftDays);
                    case ActivationState.ProductExpired:
                        return LicenseResource.Find(DesignProductExpiredHeaderName, product.Name);
                    case ActivationState.ProductActivated:
                        // A fully activated product has no header, and the empty string tells the
                        // caller there is nothing to show.
                        return "";
                }
            }
            else
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return LicenseResource.Find(RunNotExistHeaderName, product.Name, newLine);
                    default:
                        return LicenseResource.Find(RunInvalidHeaderName, product.Name, newLine);
                    case ActivationState.TrialExpired:
                        // Runtime expired-trial headers take only the line break as {0}, with no
                        // product name.
                        return LicenseResource.Find(RunTrialExpiredHeaderName, newLine);
                    case ActivationState.TrialActivated:
                        return LicenseResource.Find(RunTrialNotExpiredHeaderName, newLine, leftDays);
                    case ActivationState.ProductExpired:
                        return LicenseResource.Find(RunProductExpiredHeaderName, product.Name);
                    case ActivationState.ProductActivated:
                        return "";
                }
            }
        }

        public static string GetDialogBodyText(
            Product product, bool isRuntime, ActivationState licenseState,
            int leftDays, out LicenseDialogWebLinkTarget target)
        {
            return GetDialogBodyText(product, isRuntime, licenseState, leftDays, Environment.NewLine, out target);
        }

        public static string GetDialogBodyText(
            Product product, bool isRuntime, ActivationState licenseState, 
            int leftDays, string newLine, out LicenseDialogWebLinkTarget target)
        {
            // Starts as None so every return path leaves a value in the out parameter; the runtime
            // branch never changes it, so runtime dialogs offer no web link.
            target = LicenseDialogWebLinkTarget.None;
            if(!isRuntime)
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return LicenseResource.Find(DesignNotExistBodyName);
                    default:
                        return LicenseResource.Find(DesignInvalidBodyName);
                    case ActivationState.TrialExpired:
                        target = LicenseDialogWebLinkTarget.GotoWebShop;
                        // The same line break string fills three placeholders, {0} to {2}, of the
                        // expired-trial body.
                        return LicenseResource.Find(DesignTrialExpiredBodyName, newLine, newLine, newLine);
                    case ActivationState.TrialActivated:
                        // With three days or fewer left, the body always points to the shop; for
                        // example, leftDays of 3 gives the shop text, while 10 falls to the random
                        // choice below.
                        if (leftDays <= 3)
                        {
                            target = LicenseDialogWebLinkTarget.GotoWebShop;
                            return LicenseResource.Find(DesignTrialNotExpiredBodyShopName);
                        }
                        else
                        {
                            DateTime time = DateTime.Now;
                            // Next(0, 2) yields 0 or 1, alternating between the FAQ and activation
                            // messages. Because the seed is the current second, calls within the
                            // same second get the same choice.
                            switch (new Random(time.Second).Next(0, 2))
                            {
                                case 0:
                                    target = LicenseDialogWebLinkTarget.GotoWebFAQ;
                                    return LicenseResource.Find(DesignTrialNotExpiredBodyFAQName);
                                case 1:
                                // The default label is unreachable for Next(0, 2) results but lets
                                // the compiler see that this switch always returns.
                                default:
                                    target = LicenseDialogWebLinkTarget.GotoWebActivation;
                                    return LicenseResource.Find(DesignTrialNotExpiredBodyActivationName);
                            }
                        }
                    case ActivationState.ProductExpired:
                        target = LicenseDialogWebLinkTarget.GotoWebActivation;
                        return LicenseResource.Find(DesignProductExpiredBodyName);
                    case ActivationState.ProductActivated:
                        return "";
                }
            }
            else
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return LicenseResource.Find(RunNotExistBodyName, product.Name);
                    default:
                        // As in the header method, InvalidLicense and any unlisted state share the
                        // invalid-license body.
                        return LicenseResource.Find(RunInvalidBodyName, product.Name);
                    case ActivationState.TrialExpired:
                        return LicenseResource.Find(RunTrialExpiredBodyName, product.Name);
                    case ActivationState.TrialActivated:
                        return LicenseResource.Find(RunTrialNotExpiredBodyName, product.Name);
                    case ActivationState.ProductExpired:
                        // The runtime product-expired body takes no arguments, unlike the other
                        // runtime bodies, which take the product name.
                        return LicenseResource.Find(RunProductExpiredBodyName);
                    case ActivationState.ProductActivated:
                        return "";
                }
            }
        }

        public static string GetDialogActivateLinkText()
        {
            return LicenseResource.Find(DesignLinkRunActivateToolName);
        }
        
        public static string GetDialogWebLinkText(LicenseDialogWebLinkTarget target)
        {
            // Callers must only ask for link text when GetDialogBodyText returned a target other
            // than None, because None and any unlisted value throw InvalidOperationException.
            switch (target)
            {
                case LicenseDialogWebLinkTarget.GotoWebFAQ:
                    return LicenseResource.Find(DesignLinkFAQName);
                case LicenseDialogWebLinkTarget.GotoWebActivation:
                    return LicenseResource.Find(DesignLinkActivationName);
                case LicenseDialogWebLinkTarget.GotoWebShop:
                    return LicenseResource.Find(DesignLinkShopName);
                default:
                    throw new InvalidOperationException();
            }
        }

        public static string GetDialogDetailInfo(
            Product product, bool isRuntime,
            ActivationState licenseState, DateTime? buildDate, string machineName,
            string serialKey)
        {
            return GetDialogDetailInfo(product, isRuntime, licenseState, buildDate, machineName, serialKey, Environment.NewLine);
        }

        public static string GetDialogDetailInfo(
            Product product, bool isRuntime, ActivationState licenseState, 
            DateTime? buildDate, string machineName,
            string serialKey, string newLine)
        {
            // Each appended line is followed by newLine, so the result always ends with a line
            // break.
            StringBuilder retVal = new StringBuilder();
            // The assembly that defines the product's runtime type supplies both the name and the
            // version shown, so a subclass from another assembly reports that assembly.
            retVal.Append(LicenseResource.Find(RunBodyDetailAssemblyName, GetAssemblyName(product.GetType().Assembly)));
            retVal.Append(newLine);
            retVal.Append(LicenseResource.Find(RunBodyDetailAssemblyVersionName, GetAssemblyFileVersion(product.GetType().Assembly)));
            retVal.Append(newLine);
            // Machine name and build date are shown only when some license was read; missing or
            // invalid licenses stop after the assembly name and version.
            if (licenseState != ActivationState.NoLicense &&
                licenseState !=ActivationState.InvalidLicense)
            {
                retVal.Append(LicenseResource.Find(RunBodyDetailBuildMachineName, machineName));
                retVal.Append(newLine);
                // The date uses the invariant yyyy-MM-dd form, for example 2020-03-05, so it reads
                // the same under every culture.
                if (buildDate != null && buildDate.HasValue)
                {
                    retVal.Append(LicenseResource.Find(RunBodyDetailBuildDateName, 
                        buildDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                        ));
                    retVal.Append(newLine);
                }
                // The product key line appears only for trial licenses, active or expired, and
                // shows the key in hyphenated groups.
                if (licenseState == ActivationState.TrialActivated ||
                    licenseState == ActivationState.TrialExpired)
                {
                    retVal.Append(LicenseResource.Find(RunBodyDetailProductKeyName, FormatSerialKey(serialKey)));
                    retVal.Append(newLine);
                }
            }
            return retVal.ToString();
        }

        internal static string GetAssemblyFileVersion(Assembly assembly)
        {
            // A null assembly gives an empty string rather than an exception.
            if (assembly != null)
            {
                // Prefers the file version attribute, searching inherited attributes too, and uses
                // only the first match.
                object[] attributes = assembly.GetCustomAttributes(typeof (AssemblyFileVersionAttribute), true);
                if (attributes.Length > 0)
                {
                    var assemblyFileVersionAttribute = attributes[0] as AssemblyFileVersionAttribute;
                    if (assemblyFileVersionAttribute != null)
                        return assemblyFileVersionAttribute.Version;
                }
                // Falls back to the assembly version when no file version attribute is present.
                // Reading the name can raise SecurityException under restricted permissions, and
                // that also yields an empty string.
                try
                {
                    return assembly.GetName().Version.ToString();
                }
                catch (SecurityException)
                {
                    return string.Empty;
                }
            }
            return string.Empty;
        }

        internal static string GetAssemblyName(Assembly assembly)
        {
            return assembly.FullName.Split(',')[0];
        }

        internal static string FormatSerialKey(string productKey)
        {
            // Null or empty keys give an empty string, so the detail line still formats.
            if (String.IsNullOrEmpty(productKey))
                return String.Empty;
            System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>();
            // Cuts the key into chunks of four, with a shorter last chunk. For example,
            // "ABCDEFGHIJ" yields "ABCD", "EFGH" and "IJ", which are joined as "ABCD-EFGH-IJ".
            for (int i = 0; i < productKey.Length; i = i + 4)
            {
                parts.Add(productKey.Substring(i, Math.Min(4, productKey.Length - i)));
            }
            return String.Join("-", parts);
        }

        /// <summary>
        /// Gets the localized message for an error code.
        /// </summary>
        /// <param name="errorCode"></param>
        /// <returns>string</returns>
        public static string GetErrorCodeMessage(int errorCode)
        {
            // Builds the code as a fixed "01", a hyphen and the error code padded to at least
            // three digits, so 7 becomes "01-007" and 1234 becomes "01-1234". That code is then
            // placed into the localized message.
            return LicenseResource.Find(ErrorCodeMessageName, String.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, errorCode));

        }
    }
}
