using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Resources;
using GrapeCity.Common;
using System.Security;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;

namespace GrapeCity.Common.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal static class LicenseResource {
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(typeof(LicenseResource));
                    resourceMan = temp;
                }
                return resourceMan;
            }
            set {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = value;
                }
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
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
        internal static System.IO.MemoryStream ErrorIcon {
            get {
                object obj = ResourceManager.GetObject("error", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static System.IO.MemoryStream InfoIcon {
            get {
                object obj = ResourceManager.GetObject("info", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static System.IO.MemoryStream WarningIcon {
            get {
                object obj = ResourceManager.GetObject("warning", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static System.IO.MemoryStream GrapeCityIcon {
            get {
                object obj = ResourceManager.GetObject("GrapeCity", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }
        
        /// <summary>
        ///   切り替える文字列を検索します。
        /// </summary>
        static string GetString(string name) {
            return ResourceManager.GetString(name, Culture);
        }
        
        /// <summary>
        ///   切り替える文字列を検索します。
        /// </summary>
        static string GetString(string name, params object[] args) {
            string r = ResourceManager.GetString(name, Culture);
            return string.Format(CultureInfo.CurrentCulture, r, args);
        }

        public static LicenseDialogKind GetDialogKind(ActivationState state)
        {
            switch (state)
            {
                case ActivationState.NoLicense:
                case ActivationState.InvalidLicense:
                default:
                    return LicenseDialogKind.Error;
                case ActivationState.ProductExpired:
                case ActivationState.TrialExpired:
                    return LicenseDialogKind.Warning;
                case ActivationState.ProductActivated:
                case ActivationState.TrialActivated:
                    return LicenseDialogKind.Info;
            }
        }

        const string DialogText = "DialogText";

        public static string GetDialogTitle()
        {
            return GetString(DialogText);
        }
        
        const string OKButtonText = "OKButtonText";

        public static string GetDialogOKButtonText()
        {
            return GetString(OKButtonText);
        }
        
        const string AboutButtonText = "AboutButtonText";

        public static string GetDialogAboutButtonText()
        {
            return GetDialogAboutButtonText('&');
        }
        
        public static string GetDialogAboutButtonText(char accessKeyPrefix)
        {
            return GetString(AboutButtonText, accessKeyPrefix);
        }

        const string DesignNotExistHeader = "DesignNotExistHeader";
        const string DesignNotExistBody = "DesignNotExistBody";
        const string DesignInvalidHeader = "DesignInvalidHeader";
        const string DesignInvalidBody = "DesignInvalidBody";
        const string DesignTrialNotExpiredHeader = "DesignTrialNotExpiredHeader";
        const string DesignTrialNotExpiredBodyFAQ = "DesignTrialNotExpiredBodyFAQ";
        const string DesignTrialNotExpiredBodyActivation = "DesignTrialNotExpiredBodyActivation";
        const string DesignTrialNotExpiredBodyShop = "DesignTrialNotExpiredBodyShop";
        const string DesignTrialExpiredHeader = "DesignTrialExpiredHeader";
        const string DesignTrialExpiredBody = "DesignTrialExpiredBody";
        const string DesignProductExpiredHeader = "DesignProductExpiredHeader";
        const string DesignProductExpiredBody = "DesignProductExpiredBody";
        const string DesignProductActivatedHeader = "DesignProductActivatedHeader";
        const string DesignProductActivatedBody = "DesignProductActivatedBody";
        const string DesignLinkRunActivateTool = "DesignLinkRunActivateTool";
        const string DesignLinkFAQ = "DesignLinkFAQ";
        const string DesignLinkActivation = "DesignLinkActivation";
        const string DesignLinkShop = "DesignLinkShop";
        const string RunNotExistHeader = "RunNotExistHeader";
        const string RunNotExistBody = "RunNotExistBody";
        const string RunInvalidHeader = "RunInvalidHeader";
        const string RunInvalidBody = "RunInvalidBody";
        const string RunTrialNotExpiredHeader = "RunTrialNotExpiredHeader";
        const string RunTrialNotExpiredBody = "RunTrialNotExpiredBody";
        const string RunTrialExpiredHeader = "RunTrialExpiredHeader";
        const string RunTrialExpiredBody = "RunTrialExpiredBody";
        const string RunProductExpiredHeader = "RunProductExpiredHeader";
        const string RunProductExpiredBody = "RunProductExpiredBody";
        const string RunProductActivatedHeader = "RunProductActivatedHeader";
        const string RunProductActivatedBody = "RunProductActivatedBody";
        const string RunBodyDetailHeader = "RunBodyDetailHeader";
        const string RunBodyDetailAssembly = "RunBodyDetailAssembly";
        const string RunBodyDetailAssemblyVersion = "RunBodyDetailAssemblyVersion";
        const string RunBodyDetailBuildDate = "RunBodyDetailBuildDate";
        const string RunBodyDetailBuildMachine = "RunBodyDetailBuildMachine";
        const string RunBodyDetailProductKey = "RunBodyDetailProductKey";
        const string ErrorCodeMessage = "ErrorCodeMessage";
        const string Exception_NoLicense = "Exception_NoLicense";
        const string Exception_LicenseNotExist = "Exception_LicenseNotExist";
        const string Exception_LicenseInvalid = "Exception_LicenseInvalid";
        const string Exception_LicenseExpired = "Exception_LicenseExpired";

        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays)
        {
            return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);
        }

        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine)
        {
            if (!isRuntime)
            {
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
            else
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return GetString(RunNotExistHeader, product.Name, newLine);
                    case ActivationState.InvalidLicense:
                    default:
                        return GetString(RunInvalidHeader, product.Name, newLine);
                    case ActivationState.TrialExpired:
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

        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, out LicenseDialogWebLinkTarget target)
        {
            return GetDialogBodyText(product, isRuntime, licenseState, leftDays, Environment.NewLine, out target);
        }

        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine, out LicenseDialogWebLinkTarget target)
        {
            target = LicenseDialogWebLinkTarget.None;
            if (!isRuntime)
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return GetString(DesignNotExistBody);
                    case ActivationState.InvalidLicense:
                    default:
                        return GetString(DesignInvalidBody);
                    case ActivationState.TrialExpired:
                        target = LicenseDialogWebLinkTarget.GotoWebShop;
                        return GetString(DesignTrialExpiredBody, newLine, newLine, newLine);
                    case ActivationState.TrialActivated:
                        if(leftDays > 3)
                        {
                            System.Random random = new System.Random(DateTime.Now.Second);
                            int t = random.Next(0, 2);
                            switch (t)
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
                        else
                        {
                            target = LicenseDialogWebLinkTarget.GotoWebShop;
                            return GetString(DesignTrialNotExpiredBodyShop);
                        }
                    case ActivationState.ProductExpired:
                        target = LicenseDialogWebLinkTarget.GotoWebActivation;
                        return GetString(DesignProductExpiredBody);
                    case ActivationState.ProductActivated:
                        return GetString(DesignProductActivatedBody, product.Name);
                }
            }
            else
            {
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
            switch (target)
            {
                case LicenseDialogWebLinkTarget.GotoWebFAQ:
                    return GetString(DesignLinkFAQ);
                case LicenseDialogWebLinkTarget.GotoWebActivation:
                    return GetString(DesignLinkActivation);
                case LicenseDialogWebLinkTarget.GotoWebShop:
                    return GetString(DesignLinkShop);
                default:
                    throw new System.InvalidOperationException();
            }
        }
        
        public static string GetDialogDetailHeaderText()
        {
            return GetString(RunBodyDetailHeader);
        }

        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey)
        {
            return GetDialogDetailInfo(product, isRuntime, licenseState, buildDate, machineName, serialKey, Environment.NewLine);
        }

        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey, string newLine)
        {
            StringBuilder info = new StringBuilder();
            info.Append(GetString(RunBodyDetailAssembly, GetAssemblyName(product.GetType().Assembly)));
            info.Append(newLine);
            info.Append(GetString(RunBodyDetailAssemblyVersion, GetAssemblyFileVersion(product.GetType().Assembly)));
            info.Append(newLine);
            if (licenseState != ActivationState.NoLicense && licenseState != ActivationState.InvalidLicense)
            {
                info.Append(GetString(RunBodyDetailBuildMachine, machineName));
                info.Append(newLine);

                if (buildDate != null && buildDate != DateTime.MinValue)
                {
                    info.Append(GetString(RunBodyDetailBuildDate, buildDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                    info.Append(newLine);
                }
                if (licenseState == ActivationState.TrialActivated || licenseState == ActivationState.TrialExpired || licenseState == ActivationState.ProductActivated)
                {
                    info.Append(GetString(RunBodyDetailProductKey, FormatSerialKey(serialKey)));
                    info.Append(newLine);
                }
            }
            return info.ToString();
        }

        internal static string GetAssemblyFileVersion(Assembly assembly)
        {
            if (assembly == null)
            {
                return string.Empty;
            }
            object[] customAttributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
            if (customAttributes.Length > 0)
            {
                AssemblyFileVersionAttribute fileVersionAttribute = customAttributes[0] as AssemblyFileVersionAttribute;
                if (fileVersionAttribute != null)
                {
                    return fileVersionAttribute.Version;
                }
            }
            try
            {
                return assembly.GetName().Version.ToString();
            }
            catch (SecurityException)
            {
                return string.Empty;
            }
        }

        internal static string GetAssemblyName(Assembly assembly)
        {
            string fullName = assembly.FullName;
            return fullName.Split(',')[0];
        }
        
        internal static string FormatSerialKey(string productKey)
        {
            if (string.IsNullOrEmpty(productKey))
            {
                return string.Empty;
            }

            var elements = new List<string>();
            for (int i = 0; i < productKey.Length; i += 4)
            {
                elements.Add(productKey.Substring(i, Math.Min(4, productKey.Length - i)));
            }

            return string.Join("-", elements);
        }

        public static string GetErrorCodeMessage(int errorCode)
        {
            return GetString(ErrorCodeMessage, string.Format(CultureInfo.InvariantCulture,"{0:D2}-{1:D3}", 1, errorCode));
        }
    }
}
