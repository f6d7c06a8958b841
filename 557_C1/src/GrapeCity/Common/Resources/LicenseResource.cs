/*
 * Turns a product's license state into localized text for license dialogs and messages, reading
 * strings and images by key from the embedded LicenseResource resource set. Public methods choose
 * a resource key from the license state and from design or run mode. They then fill its
 * placeholders with the product's k or l value, a separator, the trial days left or build details.
 * One ResourceManager is created lazily and shared by every lookup. Culture, null unless set, is
 * passed to each lookup so callers can override the UI culture, and the plain Get* methods forward
 * to their *WithSeparator variants with Environment.NewLine.
 */
#pragma warning disable

namespace GrapeCity.Common.Resources
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Security;
    using System.Text;

    internal static class LicenseResource
    {
        /// <summary>
        /// Culture handed to every lookup; while null, the ResourceManager uses the current
        /// thread's UI culture.
        /// </summary>
        private static CultureInfo resourceCulture;
        /// <summary>
        /// Created on the first read of ResourceManager and reused afterwards; the setter can
        /// replace it.
        /// </summary>
        private static ResourceManager resourceManager;
        /// <summary>
        /// The methods below spell these key strings out as literals, so renaming a resource key
        /// means changing both the constant and the literal.
        /// </summary>
        private const string DialogTextKey = "DialogText";
        private const string OkButtonTextKey = "OKButtonText";
        private const string AboutButtonTextKey = "AboutButtonText";
        private const string DesignNotExistHeaderKey = "DesignNotExistHeader";
        private const string DesignNotExistBodyKey = "DesignNotExistBody";
        private const string DesignInvalidHeaderKey = "DesignInvalidHeader";
        private const string DesignInvalidBodyKey = "DesignInvalidBody";
        private const string DesignTrialNotExpiredHeaderKey = "DesignTrialNotExpiredHeader";
        private const string DesignTrialNotExpiredBodyFaqKey = "DesignTrialNotExpiredBodyFAQ";
        private const string DesignTrialNotExpiredBodyActivationKey = "DesignTrialNotExpiredBodyActivation";
        private const string DesignTrialNotExpiredBodyShopKey = "DesignTrialNotExpiredBodyShop";
        private const string DesignTrialExpiredHeaderKey = "DesignTrialExpiredHeader";
        private const string DesignTrialExpiredBodyKey = "DesignTrialExpiredBody";
        private const string DesignProductExpiredHeaderKey = "DesignProductExpiredHeader";
        private const string DesignProductExpiredBodyKey = "DesignProductExpiredBody";
        private const string DesignProductActivatedHeaderKey = "DesignProductActivatedHeader";
        private const string DesignProductActivatedBodyKey = "DesignProductActivatedBody";
        private const string DesignLinkRunActivateToolKey = "DesignLinkRunActivateTool";
        private const string DesignLinkFaqKey = "DesignLinkFAQ";
        private const string DesignLinkActivationKey = "DesignLinkActivation";
        private const string DesignLinkShopKey = "DesignLinkShop";
        private const string DesignLinkHowToActivateKey = "DesignLinkHowToActivate";
        private const string DesignLinkLicenseRenewalKey = "DesignLinkLicenseRenewal";
        private const string RunNotExistHeaderKey = "RunNotExistHeader";
        private const string RunNotExistBodyKey = "RunNotExistBody";
        private const string RunInvalidHeaderKey = "RunInvalidHeader";
        private const string RunInvalidBodyKey = "RunInvalidBody";
        private const string RunTrialNotExpiredHeaderKey = "RunTrialNotExpiredHeader";
        private const string RunTrialNotExpiredBodyKey = "RunTrialNotExpiredBody";
        private const string RunTrialExpiredHeaderKey = "RunTrialExpiredHeader";
        private const string RunTrialExpiredBodyKey = "RunTrialExpiredBody";
        private const string RunProductExpiredHeaderKey = "RunProductExpiredHeader";
        private const string RunProductExpiredBodyKey = "RunProductExpiredBody";
        private const string RunProductActivatedHeaderKey = "RunProductActivatedHeader";
        private const string RunProductActivatedBodyKey = "RunProductActivatedBody";
        private const string RunBodyDetailHeaderKey = "RunBodyDetailHeader";
        private const string RunBodyDetailAssemblyKey = "RunBodyDetailAssembly";
        private const string RunBodyDetailAssemblyVersionKey = "RunBodyDetailAssemblyVersion";
        private const string RunBodyDetailBuildDateKey = "RunBodyDetailBuildDate";
        private const string RunBodyDetailBuildMachineKey = "RunBodyDetailBuildMachine";
        private const string RunBodyDetailProductKeyKey = "RunBodyDetailProductKey";
        private const string ErrorCodeMessageKey = "ErrorCodeMessage";
        private const string ExceptionNoLicenseKey = "Exception_NoLicense";
        private const string ExceptionLicenseNotExistKey = "Exception_LicenseNotExist";
        private const string ExceptionLicenseInvalidKey = "Exception_LicenseInvalid";
        private const string ExceptionLicenseExpiredKey = "Exception_LicenseExpired";

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                // Built once, for the LicenseResource base name in the executing assembly; later
                // reads return the cached instance.
                if (object.ReferenceEquals(resourceManager, null))
                {
                    ResourceManager managers = new ResourceManager("GrapeCity.Common.Resources.LicenseResource", Assembly.GetExecutingAssembly());
                    resourceManager = managers;
                }
                return resourceManager;
            }
            set
            {
                // Replaces the manager only when none exists or the new one has a different base
                // name, compared case-insensitively; a value with the same base name is ignored,
                // and once a manager exists a null value throws because its BaseName is read.
                if (object.ReferenceEquals(resourceManager, null) || string.Compare(resourceManager.BaseName, value.BaseName, true) != 0)
                {
                    resourceManager = value;
                }
                return;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                // Takes effect on the next lookup, since strings are not cached here and each Get*
                // call reads with the culture set at that moment.
                resourceCulture = value;
                return;
            }
        }

        /// <summary>
        /// This and the three stream properties below fetch an embedded object by key with the
        /// override culture and cast it to MemoryStream; a missing entry yields null and an entry
        /// of another type throws InvalidCastException.
        /// </summary>
        internal static MemoryStream ErrorStream
        {
            get
            {
                object @object = ResourceManager.GetObject("error", resourceCulture);
                return (MemoryStream)@object;
            }
        }

        internal static MemoryStream InfoStream
        {
            get
            {
                object @object = ResourceManager.GetObject("info", resourceCulture);
                return (MemoryStream)@object;
            }
        }

        internal static MemoryStream WarningStream
        {
            get
            {
                object @object = ResourceManager.GetObject("warning", resourceCulture);
                return (MemoryStream)@object;
            }
        }

        internal static MemoryStream LogomarkStream
        {
            get
            {
                object @object = ResourceManager.GetObject("C1_Logomark", resourceCulture);
                return (MemoryStream)@object;
            }
        }

        /// <summary>
        /// ResourceManager.GetString returns null when no culture in the fallback chain has the
        /// key, so callers may receive null.
        /// </summary>
        private static string GetString(string name)
        {
            return ResourceManager.GetString(name, Culture);
        }

        /// <summary>
        /// The template comes from Culture's resources but numbers in it are formatted with
        /// CurrentCulture, so the two cultures can differ; a null template makes string.Format
        /// throw ArgumentNullException.
        /// </summary>
        private static string FormatString(string name, params object[] args)
        {
            string text = ResourceManager.GetString(name, Culture);
            return string.Format(CultureInfo.CurrentCulture, text, args);
        }

        /// <summary>
        /// Activated products and running trials give Info, expired products or trials give
        /// Warning, and NotExist, Invalid or any undeclared value give Error.
        /// </summary>
        public static MessageLevel GetMessageLevel(LicenseState state)
        {
            switch (state)
            {
                case LicenseState.ProductActivated:
                case LicenseState.TrialNotExpired:
                    {
                        return MessageLevel.Info;
                    }
                case LicenseState.ProductExpired:
                case LicenseState.TrialExpired:
                    {
                        return MessageLevel.Warning;
                    }
            }
            return MessageLevel.Error;
        }

        public static string GetDialogText()
        {
            return GetString("DialogText");
        }

        public static string GetOkButtonText()
        {
            return GetString("OKButtonText");
        }

        public static string GetAboutButtonText()
        {
            return GetAboutButtonTextWithMnemonic('&');
        }

        /// <summary>
        /// The mnemonic character fills {0} of the AboutButtonText template; GetAboutButtonText
        /// passes '&amp;'.
        /// </summary>
        public static string GetAboutButtonTextWithMnemonic(char mnemonic)
        {
            return FormatString("AboutButtonText", new object[1] { mnemonic });
        }

        public static string GetRunHeader()
        {
            return GetString("RunBodyDetailHeader");
        }

        public static string GetHeader(LicensedComponent product, bool isRunMode, LicenseState state, int trialDaysLeft)
        {
            return GetHeaderWithSeparator(product, isRunMode, state, trialDaysLeft, Environment.NewLine);
        }

        /// <summary>
        /// Design mode uses the Design* keys and run mode the Run* keys; any state not listed,
        /// Invalid included, gets the Invalid header. Argument arrays differ per key, so each
        /// template's indices must match. For example, a design-time TrialNotExpired header fills
        /// {0} with product.k, {1} with the separator and {2} with trialDaysLeft.
        /// </summary>
        public static string GetHeaderWithSeparator(LicensedComponent product, bool isRunMode, LicenseState state, int trialDaysLeft, string separator)
        {
            if (!isRunMode)
            {
                LicenseState num = state;
                switch (num)
                {
                    case LicenseState.NotExist:
                        {
                            // NotExist, TrialExpired and the default case pass product.k and the
                            // separator, while the two Product* headers pass product.k alone.
                            return FormatString("DesignNotExistHeader", new object[2] { product.k, separator });
                        }
                    case LicenseState.ProductActivated:
                        {
                            return FormatString("DesignProductActivatedHeader", new object[1] { product.k });
                        }
                    case LicenseState.ProductExpired:
                        {
                            return FormatString("DesignProductExpiredHeader", new object[1] { product.k });
                        }
                    case LicenseState.TrialNotExpired:
                        {
                            return FormatString("DesignTrialNotExpiredHeader", new object[3] { product.k, separator, trialDaysLeft });
                        }
                    case LicenseState.TrialExpired:
                        {
                            return FormatString("DesignTrialExpiredHeader", new object[2] { product.k, separator });
                        }
                    default:
                        {
                            return FormatString("DesignInvalidHeader", new object[2] { product.k, separator });
                        }
                }
            }

            // Run-mode trial headers omit product.k, so in the unexpired case {0} is the separator
            // and {1} the days left, and the expired case has only the separator.
            switch (state)
            {
                case LicenseState.NotExist:
                    {
                        return FormatString("RunNotExistHeader", new object[2] { product.k, separator });
                    }
                case LicenseState.ProductActivated:
                    {
                        return FormatString("RunProductActivatedHeader", new object[1] { product.k });
                    }
                case LicenseState.ProductExpired:
                    {
                        return FormatString("RunProductExpiredHeader", new object[1] { product.k });
                    }
                case LicenseState.TrialNotExpired:
                    {
                        return FormatString("RunTrialNotExpiredHeader", new object[2] { separator, trialDaysLeft });
                    }
                case LicenseState.TrialExpired:
                    {
                        return FormatString("RunTrialExpiredHeader", new object[1] { separator });
                    }
                default:
                    {
                        return FormatString("RunInvalidHeader", new object[2] { product.k, separator });
                    }
            }
        }

        public static string GetBody(LicensedComponent product, bool isRunMode, LicenseState state, int trialDaysLeft, out HelpLinkKind helpLink)
        {
            return GetBodyWithSeparator(product, isRunMode, state, trialDaysLeft, Environment.NewLine, out helpLink);
        }

        /// <summary>
        /// helpLink starts as None and only design-mode branches change it, so run-mode bodies and
        /// design-time activated bodies come back with None.
        /// </summary>
        public static string GetBodyWithSeparator(LicensedComponent product, bool isRunMode, LicenseState state, int trialDaysLeft, string separator, out HelpLinkKind helpLink)
        {
            helpLink = HelpLinkKind.None;
            if (!isRunMode)
            {
                LicenseState num = state;
                switch (num)
                {
                    case LicenseState.NotExist:
                        {
                            helpLink = HelpLinkKind.HowToActivate;
                            // Most design bodies come straight from GetString, so any braces in
                            // those templates appear as written; only ProductActivated and
                            // TrialExpired are formatted.
                            return GetString("DesignNotExistBody");
                        }
                    case LicenseState.ProductActivated:
                        {
                            return FormatString("DesignProductActivatedBody", new object[1] { product.k });
                        }
                    case LicenseState.ProductExpired:
                        {
                            helpLink = HelpLinkKind.LicenseRenewal;
                            return GetString("DesignProductExpiredBody");
                        }
                    case LicenseState.TrialNotExpired:
                        {
                            // With more than three trial days left the body is FAQ or activation
                            // text; at three or fewer, including zero or negative values, it
                            // points to the shop.
                            if (trialDaysLeft > 3)
                            {
                                DateTime now = DateTime.Now;
                                // Seeding with the current second (0 to 59) makes every call
                                // within the same second pick the same text; Next(0, 2) gives 0,
                                // which chooses FAQ, or 1, which falls through to Activation.
                                Random random = new Random(now.Second);
                                switch (random.Next(0, 2))
                                {
                                    case 0:
                                        {
                                            helpLink = HelpLinkKind.Faq;
                                            return GetString("DesignTrialNotExpiredBodyFAQ");
                                        }
                                }
                                helpLink = HelpLinkKind.Activation;
                                return GetString("DesignTrialNotExpiredBodyActivation");
                            }
                            helpLink = HelpLinkKind.Shop;
                            return GetString("DesignTrialNotExpiredBodyShop");
                        }
                    case LicenseState.TrialExpired:
                        {
                            helpLink = HelpLinkKind.Shop;
                            // The expired-trial template receives the separator three times, as
                            // {0}, {1} and {2}.
                            return FormatString("DesignTrialExpiredBody", new object[3] { separator, separator, separator });
                        }
                    default:
                        {
                            helpLink = HelpLinkKind.HowToActivate;
                            return GetString("DesignInvalidBody");
                        }
                }
            }

            // Run-mode bodies are all formatted, and every one except ProductExpired receives
            // product.k as {0}.
            switch (state)
            {
                case LicenseState.NotExist:
                    {
                        return FormatString("RunNotExistBody", new object[1] { product.k });
                    }
                case LicenseState.ProductActivated:
                    {
                        return FormatString("RunProductActivatedBody", new object[1] { product.k });
                    }
                case LicenseState.ProductExpired:
                    {
                        return GetString("RunProductExpiredBody");
                    }
                case LicenseState.TrialNotExpired:
                    {
                        return FormatString("RunTrialNotExpiredBody", new object[1] { product.k });
                    }
                case LicenseState.TrialExpired:
                    {
                        return FormatString("RunTrialExpiredBody", new object[1] { product.k });
                    }
                default:
                    {
                        return FormatString("RunInvalidBody", new object[1] { product.k });
                    }
            }
        }

        public static string GetRunActivateToolLink()
        {
            return GetString("DesignLinkRunActivateTool");
        }

        /// <summary>
        /// Maps each link kind to its localized link string; None, which GetBodyWithSeparator
        /// leaves for run mode and activated products, throws InvalidOperationException, so callers
        /// must check for None first.
        /// </summary>
        public static string GetHelpLink(HelpLinkKind kind)
        {
            switch (kind)
            {
                case HelpLinkKind.Faq:
                    {
                        return GetString("DesignLinkFAQ");
                    }
                case HelpLinkKind.Activation:
                    {
                        return GetString("DesignLinkActivation");
                    }
                case HelpLinkKind.Shop:
                    {
                        return GetString("DesignLinkShop");
                    }
                case HelpLinkKind.HowToActivate:
                    {
                        return GetString("DesignLinkHowToActivate");
                    }
                case HelpLinkKind.LicenseRenewal:
                    {
                        return GetString("DesignLinkLicenseRenewal");
                    }
                default:
                    {
                        throw new InvalidOperationException();
                    }
            }
        }

        public static string GetDetails(LicensedComponent product, bool isRunMode, LicenseState state, DateTime? buildDate, string buildMachine, string productKey)
        {
            return GetDetailsWithSeparator(product, isRunMode, state, buildDate, buildMachine, productKey, Environment.NewLine);
        }

        /// <summary>
        /// Always starts with the assembly name and product.l, each followed by the separator.
        /// Build machine, build date and product key follow only when the state is neither NotExist
        /// nor Invalid, and the key also needs a trial or activated state, so a ProductExpired
        /// license shows no key.
        /// </summary>
        public static string GetDetailsWithSeparator(LicensedComponent product, bool isRunMode, LicenseState state, DateTime? buildDate, string buildMachine, string productKey, string separator)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Uses the runtime type of product, so a derived product class reports its own
            // assembly.
            Assembly assembly = product.GetType().Assembly;
            stringBuilder.Append(FormatString("RunBodyDetailAssembly", new object[1] { GetAssemblyName(assembly) }));
            stringBuilder.Append(separator);
            stringBuilder.Append(FormatString("RunBodyDetailAssemblyVersion", new object[1] { product.l }));
            stringBuilder.Append(separator);
            if (state != LicenseState.NotExist && state != LicenseState.Invalid)
            {
                if (!string.IsNullOrEmpty(buildMachine))
                {
                    stringBuilder.Append(FormatString("RunBodyDetailBuildMachine", new object[1] { buildMachine }));
                    stringBuilder.Append(separator);
                }
                if (buildDate.HasValue)
                {
                    DateTime? nullable = buildDate;
                    DateTime minValue = DateTime.MinValue;
                    // A date equal to DateTime.MinValue is treated as unset and skipped; other
                    // dates print as yyyy-MM-dd with the invariant culture, so digits and
                    // separators do not follow the user's locale.
                    if (!((nullable.GetValueOrDefault() == minValue) & nullable.HasValue))
                    {
                        StringBuilder stringBuilder2 = stringBuilder;
                        string str = "RunBodyDetailBuildDate";
                        object[] objArray = new object[1];
                        minValue = buildDate.Value;
                        objArray[0] = minValue.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                        stringBuilder2.Append(FormatString(str, objArray));
                        stringBuilder.Append(separator);
                    }
                }
                if (state == LicenseState.TrialNotExpired || state == LicenseState.TrialExpired || state == LicenseState.ProductActivated)
                {
                    if (!string.IsNullOrEmpty(productKey))
                    {
                        // The product key is the last entry and gets no trailing separator, unlike
                        // the lines before it.
                        stringBuilder.Append(FormatString("RunBodyDetailProductKey", new object[1] { FormatProductKey(productKey) }));
                    }
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Prefers the first AssemblyFileVersionAttribute, then falls back to the assembly version;
        /// a null assembly, or a SecurityException while reading the name, gives an empty string.
        /// </summary>
        internal static string GetFileVersion(Assembly assembly)
        {
            if (!ReferenceEquals(assembly, null))
            {
                object[] customAttributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), inherit: true);
                if (customAttributes.Length != 0 && customAttributes[0] is AssemblyFileVersionAttribute assemblyFileVersionAttribute)
                {
                    return assemblyFileVersionAttribute.Version;
                }

                try
                {
                    return assembly.GetName().Version.ToString();
                }
                catch (SecurityException)
                {
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Keeps the text before the first comma of the full name, which is the simple name;
        /// "Foo.Bar, Culture=neutral" gives "Foo.Bar".
        /// </summary>
        internal static string GetAssemblyName(Assembly assembly)
        {
            return assembly.FullName.Split(new char[1] { ',' })[0];
        }

        /// <summary>
        /// Splits the key into groups of four characters joined by hyphens, with the last group
        /// holding the rest: "ABCDEFGHIJ" becomes "ABCD-EFGH-IJ"; null or empty input gives an
        /// empty string.
        /// </summary>
        internal static string FormatProductKey(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }
            List<string> list = new List<string>();
            for (int i = 0; i < key.Length; i += 4)
            {
                list.Add(key.Substring(i, Math.Min(4, key.Length - i)));
            }
            return string.Join("-", list);
        }

        /// <summary>
        /// The code is shown after a fixed two-digit 01 prefix, padded to at least three digits: 7
        /// becomes 01-007 and 1234 becomes 01-1234.
        /// </summary>
        public static string GetErrorMessage(int code)
        {
            return FormatString("ErrorCodeMessage", new object[1] { string.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, code) });
        }
    }
}

#pragma warning restore
