namespace GrapeCity.Common.Resources {
    using System;
    internal static class LicenseResource {
        private static global::System.Globalization.CultureInfo resourceCulture;
        private static global::System.Resources.ResourceManager resourceMan;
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
        internal static global::System.Resources.ResourceManager Manager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GrapeCity.Common.Resources.LicenseResource", typeof(LicenseResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
            set {
                if (((resourceMan == null) 
                            || (global::System.String.Compare(resourceMan.BaseName, value.BaseName, true) != 0))) {
                    resourceMan = value;
                }
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static global::System.IO.MemoryStream ErrorIcon {
            get {
                object obj = Manager.GetObject("error", resourceCulture);
                return ((global::System.IO.MemoryStream)(obj));
            }
        }

        internal static global::System.IO.MemoryStream InfoIcon {
            get {
                object obj = Manager.GetObject("info", resourceCulture);
                return ((global::System.IO.MemoryStream)(obj));
            }
        }

        internal static global::System.IO.MemoryStream WarningIcon {
            get {
                object obj = Manager.GetObject("warning", resourceCulture);
                return ((global::System.IO.MemoryStream)(obj));
            }
        }

        internal static global::System.IO.MemoryStream Logomark {
            get {
                object obj = Manager.GetObject("C1_Logomark", resourceCulture);
                return ((global::System.IO.MemoryStream)(obj));
            }
        }

        private static string GetString(string name) {
            string value = Manager.GetString(name, Culture);
            return value;
        }

        private static string FormatString(string name, params object[] args) {
            string format = Manager.GetString(name, Culture);
            string result = string.Format(global::System.Globalization.CultureInfo.CurrentCulture, format, args);
            return result;
        }

        public static Mode GetLicenseStatus(Stage stage) {
            switch (stage) {
                case Stage.Third:
                case Stage.Fifth:
                    return Mode.First;
                case Stage.Fourth:
                case Stage.Sixth:
                    return Mode.Second;
                default:
                    return Mode.Third;
            }
        }

        public static string GetDialogText() {
            return GetString("DialogText");
        }

        public static string GetOkButtonText() {
            return GetString("OKButtonText");
        }

        public static string GetAboutButtonText() {
            return GetAboutButtonTextWithMnemonic('&');
        }

        public static string GetAboutButtonTextWithMnemonic(char mnemonic) {
            return FormatString("AboutButtonText", mnemonic);
        }

        public static string GetRunBodyDetailHeader() {
            return GetString("RunBodyDetailHeader");
        }

        public static string GetHeader(LicensedProduct product, bool isRuntime, Stage stage, int days) {
            return GetHeaderText(product, isRuntime, stage, days, global::System.Environment.NewLine);
        }

        public static string GetHeaderText(LicensedProduct product, bool isRuntime, Stage stage, int days, string newLine) {
            if ((isRuntime == false)) {
                switch (stage) {
                    case Stage.First:
                        return LicenseResource.FormatString("DesignNotExistHeader", product.ProductName, newLine);
                    case Stage.Fifth:
                        return LicenseResource.FormatString("DesignTrialNotExpiredHeader", product.ProductName, newLine, days);
                    case Stage.Sixth:
                        return LicenseResource.FormatString("DesignTrialExpiredHeader", product.ProductName, newLine);
                    case Stage.Fourth:
                        return LicenseResource.FormatString("DesignProductExpiredHeader", product.ProductName);
                    case Stage.Third:
                        return LicenseResource.FormatString("DesignProductActivatedHeader", product.ProductName);
                    default:
                        return LicenseResource.FormatString("DesignInvalidHeader", product.ProductName, newLine);
                }
            } else {
                switch (stage) {
                    case Stage.First:
                        return LicenseResource.FormatString("RunNotExistHeader", product.ProductName, newLine);
                    case Stage.Fifth:
                        return LicenseResource.FormatString("RunTrialNotExpiredHeader", newLine, days);
                    case Stage.Sixth:
                        return LicenseResource.FormatString("RunTrialExpiredHeader", newLine);
                    case Stage.Fourth:
                        return LicenseResource.FormatString("RunProductExpiredHeader", product.ProductName);
                    case Stage.Third:
                        return LicenseResource.FormatString("RunProductActivatedHeader", product.ProductName);
                    default:
                        return LicenseResource.FormatString("RunInvalidHeader", product.ProductName, newLine);
                }
            }
        }

        public static string GetBody(LicensedProduct product, bool isRuntime, Stage stage, int days, out Phase link) {
            return GetBodyText(product, isRuntime, stage, days, global::System.Environment.NewLine, out link);
        }

        public static string GetBodyText(LicensedProduct product, bool isRuntime, Stage stage, int days, string newLine, out Phase link) {
            link = Phase.First;
            if ((isRuntime == false)) {
                switch (stage) {
                    case Stage.First:
                        return LicenseResource.GetString("DesignNotExistBody");
                    case Stage.Fifth:
                        if ((days <= 3)) {
                            link = Phase.Fourth;
                            return LicenseResource.GetString("DesignTrialNotExpiredBodyShop");
                        }
                        global::System.DateTime now = global::System.DateTime.Now;
                        int rand = new Random(now.Second).Next(0, 2);
                        switch (rand) {
                            case 0:
                                link = Phase.Second;
                                return LicenseResource.GetString("DesignTrialNotExpiredBodyFAQ");
                            default:
                                link = Phase.Third;
                                return LicenseResource.GetString("DesignTrialNotExpiredBodyActivation");
                        }
                    case Stage.Sixth:
                        link = Phase.Fourth;
                        return LicenseResource.FormatString("DesignTrialExpiredBody", newLine, newLine, newLine);
                    case Stage.Fourth:
                        link = Phase.Third;
                        return LicenseResource.GetString("DesignProductExpiredBody");
                    case Stage.Third:
                        return LicenseResource.FormatString("DesignProductActivatedBody", product.ProductName);
                    default:
                        return LicenseResource.GetString("DesignInvalidBody");
                }
            } else {
                switch (stage) {
                    case Stage.First:
                        return LicenseResource.FormatString("RunNotExistBody", product.ProductName);
                    case Stage.Fifth:
                        return LicenseResource.FormatString("RunTrialNotExpiredBody", product.ProductName);
                    case Stage.Fourth:
                        return LicenseResource.GetString("RunProductExpiredBody");
                    case Stage.Sixth:
                        return LicenseResource.FormatString("RunTrialExpiredBody", product.ProductName);
                    case Stage.Third:
                        return LicenseResource.FormatString("RunProductActivatedBody", product.ProductName);
                    default:
                        return LicenseResource.FormatString("RunInvalidBody", product.ProductName);
                }
            }
        }

        public static string GetRunActivateToolLink() {
            return GetString("DesignLinkRunActivateTool");
        }

        public static string GetLink(Phase link) {
            switch (link) {
                case Phase.Second:
                    return LicenseResource.GetString("DesignLinkFAQ");
                case Phase.Third:
                    return LicenseResource.GetString("DesignLinkActivation");
                case Phase.Fourth:
                    return LicenseResource.GetString("DesignLinkShop");
                default:
                    throw new System.InvalidOperationException();
            }
        }

        public static string GetDetails(LicensedProduct product, bool isRuntime, Stage stage, System.Nullable<System.DateTime> buildDate, string buildMachine, string productKey) {
            return GetDetailsText(product, isRuntime, stage, buildDate, buildMachine, productKey, global::System.Environment.NewLine);
        }

        public static string GetDetailsText(LicensedProduct product, bool isRuntime, Stage stage, System.Nullable<System.DateTime> buildDate, string buildMachine, string productKey, string newLine) {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append(LicenseResource.FormatString("RunBodyDetailAssembly", LicenseResource.GetAssemblySimpleName(product.GetType().Assembly)));
            builder.Append(newLine);
            builder.Append(LicenseResource.FormatString("RunBodyDetailAssemblyVersion", product.ProductVersion));
            builder.Append(newLine);
            if (((stage != Stage.First) 
                        && (stage != Stage.Second))) {
                if ((string.IsNullOrEmpty(buildMachine) == false)) {
                    builder.Append(LicenseResource.FormatString("RunBodyDetailBuildMachine", buildMachine));
                    builder.Append(newLine);
                }
                if ((buildDate.HasValue && (buildDate.Value != System.DateTime.MinValue))) {
                    builder.Append(LicenseResource.FormatString("RunBodyDetailBuildDate", buildDate.Value.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)));
                    builder.Append(newLine);
                }
                if (((stage == Stage.Fifth) 
                            || ((stage == Stage.Sixth) 
                            || (stage == Stage.Third)))) {
                    if ((string.IsNullOrEmpty(productKey) == false)) {
                        builder.Append(LicenseResource.FormatString("RunBodyDetailProductKey", LicenseResource.FormatProductKey(productKey)));
                    }
                }
            }
            return builder.ToString();
        }

        internal static string GetAssemblyFileVersion(global::System.Reflection.Assembly assembly) {
            if ((assembly != null)) {
                object[] attributes = assembly.GetCustomAttributes(typeof(global::System.Reflection.AssemblyFileVersionAttribute), true);
                if ((attributes.Length > 0)) {
                    global::System.Reflection.AssemblyFileVersionAttribute version = (attributes[0] as global::System.Reflection.AssemblyFileVersionAttribute);
                    if ((version != null)) {
                        return version.Version;
                    }
                }
                try {
                    return assembly.GetName().Version.ToString();
                } catch (System.Security.SecurityException) {
                }
            }
            return string.Empty;
        }

        internal static string GetAssemblySimpleName(global::System.Reflection.Assembly assembly) {
            return assembly.FullName.Split(new char[] {
                        ','})[0];
        }

        internal static string FormatProductKey(string key) {
            if (global::System.String.IsNullOrEmpty(key)) {
                return string.Empty;
            }
            global::System.Collections.Generic.List<string> groups = new global::System.Collections.Generic.List<string>();
            for (int i = 0; (i < key.Length); i = (i + 4)) {
                groups.Add(key.Substring(i, global::System.Math.Min(4, (key.Length - i))));
            }
            return string.Join("-", groups);
        }

        public static string GetErrorCodeMessage(int code) {
            return LicenseResource.FormatString("ErrorCodeMessage", string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, code));
        }
    }
}
