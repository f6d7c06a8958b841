namespace GrapeCity.Common.Resources {
    using System;
    using System.Globalization;
    using System.IO;
    using System.Resources;

    internal static class LicenseMessages {
        private static CultureInfo resourceCulture;

        private static ResourceManager resourceMan;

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

        private const string DesignLinkRunActivateTool = "DesignLinkRunActivateTool";

        private const string DesignLinkFAQ = "DesignLinkFAQ";

        private const string DesignLinkActivation = "DesignLinkActivation";

        private const string DesignLinkShop = "DesignLinkShop";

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

        internal static ResourceManager GetResourceManager() {
            if ((resourceMan == null)) {
                resourceMan = new ResourceManager(typeof(LicenseMessages));
            }
            return resourceMan;
        }

        internal static void SetResourceManager(ResourceManager value) {
            if ((resourceMan == null)) {
                resourceMan = value;
            }
        }

        internal static CultureInfo GetCulture() {
            return resourceCulture;
        }

        internal static void SetCulture(CultureInfo value) {
            resourceCulture = value;
        }

        internal static MemoryStream GetErrorStream() {
            return ((MemoryStream)(GetResourceManager().GetObject("error", resourceCulture)));
        }

        internal static MemoryStream GetInfoStream() {
            return ((MemoryStream)(GetResourceManager().GetObject("info", resourceCulture)));
        }

        internal static MemoryStream GetWarningStream() {
            return ((MemoryStream)(GetResourceManager().GetObject("warning", resourceCulture)));
        }

        internal static MemoryStream GetGrapeCityStream() {
            return ((MemoryStream)(GetResourceManager().GetObject("GrapeCity", resourceCulture)));
        }

        private static string GetString(string name) {
            return GetResourceManager().GetString(name, GetCulture());
        }

        private static string GetString(string name, params object[] args) {
            string resourceFormat = GetResourceManager().GetString(name, GetCulture());
            return string.Format(CultureInfo.CurrentCulture, resourceFormat, args);
        }

        public static ResourceType GetSeverity(SortOrder icbMessageType) {
            switch (icbMessageType) {
                case SortOrder.Descending:
                case SortOrder.ByValue:
                    return ResourceType.Default;
                case SortOrder.ByName:
                case SortOrder.Custom:
                    return ResourceType.Text2;
                default:
                    return ResourceType.Binary;
            }
        }

        public static string GetDialogText() {
            return GetString(DialogText);
        }

        public static string GetOkButtonText() {
            return GetString(OKButtonText);
        }

        public static string GetAboutButtonLabel() {
            return FormatAboutButtonText('&');
        }

        public static string FormatAboutButtonText(char accesskey) {
            return GetString(AboutButtonText, accesskey);
        }

        public static string GetRunBodyDetailHeader() {
            return GetString(RunBodyDetailHeader);
        }

        public static string GetDesignHeader(ProductInfo info, bool isLicensed, SortOrder icbMessageType, int daysRemaining) {
            return GetDesignHeader(info, isLicensed, icbMessageType, daysRemaining, Environment.NewLine);
        }

        public static string GetDesignHeader(ProductInfo info, bool isLicensed, SortOrder icbMessageType, int daysRemaining, string nl) {
            if (!isLicensed) {
                switch (icbMessageType) {
                    case SortOrder.Unspecified:
                        return GetString(DesignNotExistHeader, info.ProductDisplayName(), nl);
                    case SortOrder.ByValue:
                        return GetString(DesignTrialNotExpiredHeader, info.ProductDisplayName(), nl, daysRemaining);
                    case SortOrder.Custom:
                        return GetString(DesignTrialExpiredHeader, info.ProductDisplayName(), nl);
                    case SortOrder.ByName:
                        return GetString(DesignProductExpiredHeader, info.ProductDisplayName());
                    case SortOrder.Descending:
                        return string.Empty;
                    default:
                        return GetString(DesignInvalidHeader, info.ProductDisplayName(), nl);
                }
            } else {
                switch (icbMessageType) {
                    case SortOrder.Unspecified:
                        return GetString(RunNotExistHeader, info.ProductDisplayName(), nl);
                    case SortOrder.ByValue:
                        return GetString(RunTrialNotExpiredHeader, nl, daysRemaining);
                    case SortOrder.Custom:
                        return GetString(RunTrialExpiredHeader, nl);
                    case SortOrder.ByName:
                        return GetString(RunProductExpiredHeader, info.ProductDisplayName());
                    case SortOrder.Descending:
                        return string.Empty;
                    default:
                        return GetString(RunInvalidHeader, info.ProductDisplayName(), nl);
                }
            }
        }

        public static string GetDesignBody(ProductInfo info, bool isLicensed, SortOrder icbMessageType, int daysRemaining, out ResourceFormat linkType) {
            return GetDesignBody(info, isLicensed, icbMessageType, daysRemaining, Environment.NewLine, out linkType);
        }

        public static string GetDesignBody(ProductInfo info, bool isLicensed, SortOrder icbMessageType, int daysRemaining, string nl, out ResourceFormat linkType) {
            linkType = ResourceFormat.Unknown;
            if (!isLicensed) {
                switch (icbMessageType) {
                    case SortOrder.Unspecified:
                        return GetString(DesignNotExistBody);
                    case SortOrder.ByValue:
                        if ((daysRemaining > 3)) {
                            System.DateTime datetime = System.DateTime.Now;
                            var rand = new System.Random(datetime.Second);
                            int ranIcbReason = rand.Next(0, 2);
                            switch (ranIcbReason) {
                                case 0:
                                    linkType = ResourceFormat.Image;
                                    return GetString(DesignTrialNotExpiredBodyFAQ);
                                default:
                                    linkType = ResourceFormat.Icon;
                                    return GetString(DesignTrialNotExpiredBodyActivation);
                            }
                        } else {
                            linkType = ResourceFormat.Localized;
                            return GetString(DesignTrialNotExpiredBodyShop);
                        }
                    case SortOrder.Custom:
                        linkType = ResourceFormat.Localized;
                        return GetString(DesignTrialExpiredBody, nl, nl, nl);
                    case SortOrder.ByName:
                        linkType = ResourceFormat.Icon;
                        return GetString(DesignProductExpiredBody);
                    case SortOrder.Descending:
                        return string.Empty;
                    default:
                        return GetString(DesignInvalidBody);
                }
            } else {
                switch (icbMessageType) {
                    case SortOrder.Unspecified:
                        return GetString(RunNotExistBody, info.ProductDisplayName());
                    case SortOrder.ByValue:
                        return GetString(RunTrialNotExpiredBody, info.ProductDisplayName());
                    case SortOrder.Custom:
                        return GetString(RunTrialExpiredBody, info.ProductDisplayName());
                    case SortOrder.ByName:
                        return GetString(RunProductExpiredBody);
                    case SortOrder.Descending:
                        return string.Empty;
                    default:
                        return GetString(RunInvalidBody, info.ProductDisplayName());
                }
            }
        }

        public static string GetRunActivateToolLink() {
            return GetString(DesignLinkRunActivateTool);
        }

        public static string GetHelpLinkText(ResourceFormat linkType) {
            switch (linkType) {
                case ResourceFormat.Image:
                    return GetString(DesignLinkFAQ);
                case ResourceFormat.Icon:
                    return GetString(DesignLinkActivation);
                case ResourceFormat.Localized:
                    return GetString(DesignLinkShop);
                default:
                    throw new System.InvalidOperationException();
            }
        }

        public static string GetRunBodyDetail(ProductInfo info, bool isLicensed, SortOrder icbMessageType, System.Nullable<System.DateTime> buildDate, string machineName, string productKeys) {
            return GetRunBodyDetail(info, isLicensed, icbMessageType, buildDate, machineName, productKeys, Environment.NewLine);
        }

        public static string GetRunBodyDetail(ProductInfo info, bool isLicensed, SortOrder icbMessageType, System.Nullable<System.DateTime> buildDate, string machineName, string productKeys, string nl) {
            System.Text.StringBuilder detailText = new System.Text.StringBuilder();
            detailText.Append(GetString(RunBodyDetailAssembly, GetAssemblyName(info.GetType().Assembly)));
            detailText.Append(nl);
            detailText.Append(GetString(RunBodyDetailAssemblyVersion, GetAssemblyVersion(info.GetType().Assembly)));
            detailText.Append(nl);
            if (((icbMessageType != SortOrder.Unspecified) && (icbMessageType != SortOrder.Ascending))) {
                detailText.Append(GetString(RunBodyDetailBuildMachine, machineName));
                detailText.Append(nl);
                if ((buildDate != null)) {
                    detailText.Append(GetString(RunBodyDetailBuildDate, buildDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                    detailText.Append(nl);
                }
                if (((icbMessageType == SortOrder.ByValue) || (icbMessageType == SortOrder.Custom))) {
                    detailText.Append(GetString(RunBodyDetailProductKey, FormatProductKey(productKeys)));
                    detailText.Append(nl);
                }
            }
            return detailText.ToString();
        }

        internal static string GetAssemblyName(System.Reflection.Assembly assembly) {
            return assembly.FullName.Split(',')[0];
        }

        internal static string GetAssemblyVersion(System.Reflection.Assembly assembly) {
            if ((assembly != null)) {
                object[] objs = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), true);
                if ((objs.Length > 0)) {
                    var versionAttr = objs[0] as System.Reflection.AssemblyFileVersionAttribute;
                    if ((versionAttr != null)) {
                        return versionAttr.Version;
                    }
                }
                try {
                    return assembly.GetName().Version.ToString();
                } catch (System.Security.SecurityException ) {
                }
            }
            return string.Empty;
        }

        internal static string FormatProductKey(string productKeys) {
            if (string.IsNullOrEmpty(productKeys)) {
                return string.Empty;
            }
            var ret = new System.Collections.Generic.List<string>();
            for (int i = 0; (i < productKeys.Length); i = (i + 4)) {
                ret.Add(productKeys.Substring(i, System.Math.Min(4, (productKeys.Length - i))));
            }
            return string.Join("-", ret);
        }

        public static string GetErrorCodeMessage(int ocm) {
            return GetString(ErrorCodeMessage, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, ocm));
        }
    }
}
