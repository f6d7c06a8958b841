/*
 * Builds the localized texts of a license dialog from a resource table: icon and logo streams,
 * button labels, a header and a body, link texts, a run-details block and an error code line. The
 * header and body are chosen by license status and by whether a license file exists for the
 * product. Every text goes through one lazily created ResourceManager and the optional Culture.
 * The body lookup also reports, through an out value, which link topic goes with the text, and
 * GetLinkText turns that topic into a string.
 */
namespace GrapeCity.Common.Resources;

using System;



using System.Diagnostics.CodeAnalysis;

using System.Globalization;

using System.IO;

using System.Linq;

using System.Reflection;

using System.Resources;

using System.Security;

using System.Text;

internal static class LicenseResource
{
    #region Public

    /// <summary>
    /// Created on first read from this class's type, so lookups use the resource set whose base
    /// name is this class's full name in its own assembly.
    /// </summary>
    internal static System.Resources.ResourceManager ResourceManager
    {
        get
        {
            if ((object.Equals(LicenseResource.resourceManager, null)))
            {
                LicenseResource.resourceManager = new System.Resources.ResourceManager(typeof(LicenseResource));
            }
            return LicenseResource.resourceManager;
        }

        set
        {
            // The incoming manager replaces the current one only when none exists yet or the base
            // names differ ignoring case; an equal base name in any casing keeps the existing
            // instance.
            if ((LicenseResource.resourceManager is null) || ((string.Compare(LicenseResource.resourceManager.BaseName, value.BaseName, ignoreCase: true) != 0)))
            {
                LicenseResource.resourceManager = value;
            }
        }
    }

    /// <summary>
    /// Null until set, in which case ResourceManager falls back to the current UI culture. It picks
    /// the language of every lookup here but not the number formatting done in GetString.
    /// </summary>
    internal static System.Globalization.CultureInfo Culture
    {
        get
        {
            return LicenseResource.culture;
        }

        set
        {
            LicenseResource.culture = value;
        }
    }

    internal static System.IO.MemoryStream ErrorIcon
    {
        get
        {
            // Yields null when the resource is absent and throws InvalidCastException if it is
            // present but not a MemoryStream; the other image properties behave the same.
            return ((System.IO.MemoryStream)(LicenseResource.ResourceManager.GetObject("error", LicenseResource.culture)));
        }
    }

    internal static System.IO.MemoryStream InfoIcon
    {
        get
        {
            return ((System.IO.MemoryStream)(LicenseResource.ResourceManager.GetObject("info", LicenseResource.culture)));
        }
    }

    internal static System.IO.MemoryStream WarningIcon
    {
        get
        {
            return ((System.IO.MemoryStream)(LicenseResource.ResourceManager.GetObject("warning", LicenseResource.culture)));
        }
    }

    internal static System.IO.MemoryStream LogomarkImage
    {
        get
        {
            return ((System.IO.MemoryStream)(LicenseResource.ResourceManager.GetObject("C1_Logomark", LicenseResource.culture)));
        }
    }

    /// <summary>
    /// mk.c and mk.e become mo.a, and mk.d and mk.f become mo.b. Every other status, mk.a and mk.b
    /// included, becomes mo.c.
    /// </summary>
    public static mo ToLicenseState(mk status)
    {
        switch (status)
        {
            case mk.c:
            case mk.e:
                {
                    return mo.a;
                }

            case mk.d:
            case mk.f:
                {
                    return mo.b;
                }

            default:
                {
                    return mo.c;
                }
        }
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
        // '&' is the only format argument and lands wherever the resource puts {0}; in WinForms
        // text it marks the following character as the access key.
        return LicenseResource.GetAboutButtonTextWithMnemonic('&');
    }

    public static string GetAboutButtonTextWithMnemonic(char mnemonic)
    {
        return GetString("AboutButtonText", mnemonic);
    }

    public static string GetRunBodyDetailHeader()
    {
        return GetString("RunBodyDetailHeader");
    }

    public static string GetLicenseHeader(mf product, bool hasLicenseFileForThisProduct, mk status, int trialDaysLeft)
    {
        // Uses Environment.NewLine as the separator; callers that need another line break call the
        // WithSeparator variant.
        return LicenseResource.GetLicenseHeaderWithSeparator(product, hasLicenseFileForThisProduct, status, trialDaysLeft, Environment.NewLine);
    }

    public static string GetLicenseHeaderWithSeparator(mf product, bool hasLicenseFileForThisProduct, mk status, int trialDaysLeft, string newLine)
    {
        // Without a license file the Design strings are chosen, and with one the Run strings. In
        // each switch the default arm, though written second, runs only for statuses with no case
        // of their own, such as mk.b.
        if (!hasLicenseFileForThisProduct)
        {
            switch (status)
            {
                case mk.a:
                    {
                        return GetString("DesignNotExistHeader", product.k, newLine);
                    }

                default:
                    {
                        return GetString("DesignInvalidHeader", product.k, newLine);
                    }

                case mk.f:
                    {
                        return GetString("DesignTrialExpiredHeader", product.k, newLine);
                    }

                case mk.e:
                    {
                        // Placeholder positions differ between arms. Here {0} is product.k, {1}
                        // the separator and {2} trialDaysLeft, while RunTrialNotExpiredHeader gets
                        // the separator as {0} and the days as {1}.
                        return GetString("DesignTrialNotExpiredHeader", product.k, newLine, trialDaysLeft);
                    }


                case mk.d:
                    {
                        // No separator is passed, so this resource string can use only {0}; a {1}
                        // in it would make string.Format throw FormatException.
                        return GetString("DesignProductExpiredHeader", product.k);
                    }

                case mk.c:
                    {
                        return GetString("DesignProductActivatedHeader", product.k);
                    }
            }
        }

        switch (status)
        {
            case mk.a:
                {
                    return GetString("RunNotExistHeader", product.k, newLine);
                }

            default:
                {
                    return GetString("RunInvalidHeader", product.k, newLine);
                }

            case mk.f:
                {
                    return GetString("RunTrialExpiredHeader", newLine);
                }

            case mk.e:
                {
                    return GetString("RunTrialNotExpiredHeader", newLine, trialDaysLeft);
                }

            case mk.d:
                {
                    return GetString("RunProductExpiredHeader", product.k);
                }

            case mk.c:
                {
                    return GetString("RunProductActivatedHeader", product.k);
                }
        }
    }

    public static string GetLicenseBody(mf product, bool hasLicenseFileForThisProduct, mk status, int trialDaysLeft, out mp usageTopic)
    {
        return LicenseResource.GetLicenseBodyWithSeparator(product, hasLicenseFileForThisProduct, status, trialDaysLeft, Environment.NewLine, out usageTopic);
    }

    public static string GetLicenseBodyWithSeparator(mf product, bool hasLicenseFileForThisProduct, mk status, int trialDaysLeft, string newLine, out mp usageTopic)
    {
        // mp.a is left for all Run strings and for the design mk.c case; only the other design
        // cases choose a topic.
        usageTopic = mp.a;
        if (!hasLicenseFileForThisProduct)
        {
            switch (status)
            {
                case mk.a:
                    {
                        usageTopic = mp.e;
                        return GetString("DesignNotExistBody");
                    }

                default:
                    {
                        usageTopic = mp.e;
                        return GetString("DesignInvalidBody");
                    }

                case mk.f:
                    {
                        usageTopic = mp.d;
                        // The separator fills three placeholders, {0} to {2}.
                        return GetString("DesignTrialExpiredBody", newLine, newLine, newLine);
                    }

                case mk.e:
                    {
                        // More than 3 days left shows one of two messages at random. With 3 or
                        // fewer days, e.g. 2, the shop message and mp.d are returned.
                        if (trialDaysLeft > 3)
                        {
                            // Next(0, 2) excludes 2, so the pick is 0 or 1. Seeding with the
                            // current second gives the same pick to calls made within one second.
                            var randomNumber = new Random(DateTime.Now.Second).Next(minValue: 0, maxValue: 2);
                            switch (randomNumber)
                            {
                                case 0:
                                    {
                                        usageTopic = mp.b;
                                        return GetString("DesignTrialNotExpiredBodyFAQ");
                                    }

                                default:
                                    {
                                        usageTopic = mp.c;
                                        return GetString("DesignTrialNotExpiredBodyActivation");
                                    }
                            }
                        }
                        else
                        {
                            usageTopic = mp.d;
                            return GetString("DesignTrialNotExpiredBodyShop");
                        }
                    }

                case mk.d:
                    {
                        usageTopic = mp.f;
                        return GetString("DesignProductExpiredBody");
                    }

                case mk.c:
                    {
                        return GetString("DesignProductActivatedBody", product.k);
                    }
            }
        }

        switch (status)
        {
            case mk.a:
                {
                    return GetString("RunNotExistBody", product.k);
                }

            default:
                {
                    return GetString("RunInvalidBody", product.k);
                }

            case mk.f:
                {
                    return GetString("RunTrialExpiredBody", product.k);
                }

            case mk.e:
                {
                    return GetString("RunTrialNotExpiredBody", product.k);
                }

            case mk.d:
                {
                    return GetString("RunProductExpiredBody");
                }

            case mk.c:
                {
                    return GetString("RunProductActivatedBody", product.k);
                }
        }
    }

    public static string GetRunActivateToolLink()
    {
        return GetString("DesignLinkRunActivateTool");
    }

    public static string GetLinkText(mp topic)
    {
        // Only mp.b through mp.f have a link text. mp.a, which the body lookup returns for Run
        // strings and for design mk.c, falls to the default arm and throws
        // InvalidOperationException.
        switch (topic)
        {
            case mp.b:
                {
                    return GetString("DesignLinkFAQ");
                }

            case mp.c:
                {
                    return GetString("DesignLinkActivation");
                }

            case mp.d:
                {
                    return GetString("DesignLinkShop");
                }

            case mp.e:
                {
                    return GetString("DesignLinkHowToActivate");
                }

            case mp.f:
                {
                    return GetString("DesignLinkLicenseRenewal");
                }

            default:
                {
                    throw new System.InvalidOperationException();
                }
        }
    }

    public static string GetRunDetails(mf product, bool hasLicenseFileForThisProduct, mk status, System.Nullable<System.DateTime> buildDate, string buildMachine, string productKeys)
    {
        return LicenseResource.BuildRunDetails(product, hasLicenseFileForThisProduct, status, buildDate, buildMachine, productKeys, Environment.NewLine);
    }

    public static string BuildRunDetails(mf product, bool hasLicenseFileForThisProduct, mk status, System.Nullable<System.DateTime> buildDate, string buildMachine, string productKeys, string newLine)
    {
        // Lines are appended as assembly name and assembly version, then build machine, build date
        // and product key where they apply; every line but the product key ends with the
        // separator.
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        // The assembly named is the one that defines the runtime type of product.
        stringBuilder.Append(GetString("RunBodyDetailAssembly", GetAssemblySimpleName(product.GetType().Assembly)));
        stringBuilder.Append(newLine);
        stringBuilder.Append(GetString("RunBodyDetailAssemblyVersion", product.l));
        stringBuilder.Append(newLine);
        // For mk.a and mk.b only the two assembly lines are written.
        if (((status != mk.a) && (status != mk.b)))
        {
            if ((!string.IsNullOrEmpty(buildMachine)))
            {
                stringBuilder.Append(GetString("RunBodyDetailBuildMachine", buildMachine));
                stringBuilder.Append(newLine);
            }

            if ((buildDate != null))
            {
                // DateTime.MinValue counts as no date and is skipped. Other dates print as
                // four-digit year, month and day joined by hyphens, whatever the current culture.
                if ((buildDate.Value != System.DateTime.MinValue))
                {
                    stringBuilder.Append(GetString("RunBodyDetailBuildDate", buildDate.Value.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)));
                    stringBuilder.Append(newLine);
                }
            }

            // The key line is added only for mk.e, mk.f and mk.c, and only for a non-empty key.
            if (((status == mk.e) || (status == mk.f) || (status == mk.c)))
            {
                if ((!string.IsNullOrEmpty(productKeys)))
                {
                    stringBuilder.Append(GetString("RunBodyDetailProductKey", FormatProductKey(productKeys)));
                }
            }
        }

        return stringBuilder.ToString();
    }

    internal static string GetAssemblyFileVersion(System.Reflection.Assembly assembly)
    {
        // A null assembly yields an empty string, as does a SecurityException while reading its
        // name.
        if (!object.Equals(assembly, null))
        {
            var assemblyFileVersionAttributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), inherit: true);
            // A file-version attribute wins over the assembly version; only the first one found is
            // read.
            if ((assemblyFileVersionAttributes.Length != 0))
            {
                if (assemblyFileVersionAttributes[0] is AssemblyFileVersionAttribute fileVersionAttribute)
                {
                    return fileVersionAttribute.Version;
                }
            }
            try
            {
                return assembly.GetName().Version.ToString();
            }
            catch (System.Security.SecurityException)
            {
            }
        }

        return string.Empty;
    }

    internal static string GetAssemblySimpleName(System.Reflection.Assembly assembly)
    {
        return assembly.FullName!.Split(',')[0];
    }

    internal static string FormatProductKey(string originalProductKey)
    {
        if ((string.IsNullOrEmpty(originalProductKey)))
        {
            return string.Empty;
        }

        var productKeys = new System.Collections.Generic.List<string>();
        // Cuts the key into groups of four, the last possibly shorter, and joins them with
        // hyphens, so the 10-character "ABCDEFGHIJ" becomes "ABCD-EFGH-IJ". Math.Min keeps
        // Substring inside the string.
        for (int position = 0; position < originalProductKey.Length; position += 4)
        {
            productKeys.Add(originalProductKey.Substring(position, Math.Min(4, originalProductKey.Length - position)));
        }

        return string.Join("-", productKeys);
    }

    #endregion

    #region Utilities

    private static System.Globalization.CultureInfo culture;

    private static System.Resources.ResourceManager resourceManager;

    public static string GetErrorCodeMessage(int subjectNumber)
    {
        // Builds a code from a fixed 1 padded to two digits and subjectNumber padded to at least
        // three: 7 gives "01-007" and 1234 gives "01-1234". The code is passed as {0} of
        // ErrorCodeMessage.
        return GetString("ErrorCodeMessage", string.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, subjectNumber));
    }

    private static string GetString(string name)
    {
        // A missing key makes ResourceManager.GetString return null, which is returned as is.
        return ResourceManager.GetString(name, culture);
    }

    private static string GetString(string name, params object[] args)
    {
        var resourceFormat = ResourceManager.GetString(name, culture);
        // Text comes from the Culture field, but numbers such as trialDaysLeft are formatted with
        // the thread's current culture. A missing key gives a null format, and string.Format then
        // throws ArgumentNullException.
        return string.Format(System.Globalization.CultureInfo.CurrentCulture, resourceFormat, args);
    }

    #endregion
}
