/*
 * Builds the localized text of a license dialog from a lazily created resource manager. It
 * supplies the title, button captions, header and body messages chosen by activation state and by
 * runtime versus design time, web-link captions, and a detail block of assembly and build facts.
 * Every lookup goes through the shared ResourceManager and the Culture setting, and formatted
 * templates are filled under CurrentCulture. Icon properties read embedded streams the same way. A
 * link target reported by GetDialogBodyText can go to GetDialogWebLinkText only when it is not
 * None, because that method throws otherwise.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Security;
using System.Text;

namespace GrapeCity.Common.Resources
{
	internal static class LicenseResource
	{
		/// <summary>
		/// Null unless set, in which case lookups fall back to the resource manager's use of the
		/// current UI culture.
		/// </summary>
		private static CultureInfo resourceCulture;
    private static ResourceManager resourceMan;

    /// <summary>
    /// The manager is created from this type's own resources on first read.
    /// </summary>
    internal static ResourceManager ResourceManager
    {
      get
      {
        if (LicenseResource.resourceMan == null)
        {
          LicenseResource.resourceMan = new ResourceManager(typeof (LicenseResource));
        }
        return LicenseResource.resourceMan;
      }
      set
      {
        // The setter only takes effect while no manager exists, so a replacement must be assigned
        // before any string or icon is read.
        if (LicenseResource.resourceMan == null)
        {
          LicenseResource.resourceMan = value;
        }
      }
    }

    internal static CultureInfo Culture
    {
      get
      {
        return LicenseResource.resourceCulture;
      }
      set
      {
        LicenseResource.resourceCulture = value;
      }
    }

    /// <summary>
    /// Each icon getter casts the stored object to MemoryStream, so a name absent from the
    /// resources gives null.
    /// </summary>
    internal static MemoryStream ErrorIcon
    {
      get
      {
        return (MemoryStream) LicenseResource.ResourceManager.GetObject("error", LicenseResource.resourceCulture);
      }
    }

    internal static MemoryStream InfoIcon
    {
      get
      {
        return (MemoryStream) LicenseResource.ResourceManager.GetObject("info", LicenseResource.resourceCulture);
      }
    }

    internal static MemoryStream WarningIcon
    {
      get
      {
        return (MemoryStream) LicenseResource.ResourceManager.GetObject("warning", LicenseResource.resourceCulture);
      }
    }

    internal static MemoryStream GrapeCityIcon
    {
      get
      {
        return (MemoryStream) LicenseResource.ResourceManager.GetObject("GrapeCity", LicenseResource.resourceCulture);
      }
    }

		private static string GetString(string name)
    {
      return LicenseResource.ResourceManager.GetString(name, LicenseResource.Culture);
    }

    /// <summary>
    /// The template is looked up under Culture but filled under CurrentCulture, so a number such as
    /// leftDays follows the thread's culture even when Culture is set. A missing name makes format
    /// null, and string.Format then throws ArgumentNullException.
    /// </summary>
    private static string GetString(string name, params object[] args)
    {
      string format = LicenseResource.ResourceManager.GetString(name, LicenseResource.Culture);
      return string.Format((IFormatProvider) CultureInfo.CurrentCulture, format, args);
    }

    /// <summary>
    /// Both expired states map to Warning and both activated states map to Info. NoLicense,
    /// InvalidLicense and any other value fall through to Error.
    /// </summary>
    public static LicenseDialogKind GetDialogKind(ActivationState state)
    {
      switch (state)
      {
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
      return LicenseResource.GetString("DialogText");
    }

    public static string GetDialogOKButtonText()
    {
      return LicenseResource.GetString("OKButtonText");
    }

    /// <summary>
    /// Passes '&amp;' as the access-key prefix into the AboutButtonText template.
    /// </summary>
    public static string GetDialogAboutButtonText()
    {
      return LicenseResource.GetDialogAboutButtonText('&');
    }

    public static string GetDialogAboutButtonText(char accessKeyPrefix)
    {
      return LicenseResource.GetString("AboutButtonText", (object) accessKeyPrefix);
    }

    public static string GetDialogDetailHeaderText()
    {
      return LicenseResource.GetString("RunBodyDetailHeader");
    }

    public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays)
    {
      return LicenseResource.GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);
    }

    /// <summary>
    /// Picks a Run key when isRuntime is true and a Design key otherwise, then picks by state, with
    /// unlisted states using the Invalid header. Each template gets its own arguments: the runtime
    /// trial header gets newLine then leftDays, while the runtime trial-expired one gets only
    /// newLine. Most branches read product.Name, so a null product throws NullReferenceException
    /// there.
    /// </summary>
    public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine)
    {
      if (isRuntime)
      {
        switch (licenseState)
        {
          case ActivationState.NoLicense:
            return LicenseResource.GetString("RunNotExistHeader", (object) product.Name, (object) newLine);
          case ActivationState.TrialExpired:
            return LicenseResource.GetString("RunTrialExpiredHeader", (object) newLine);
          case ActivationState.TrialActivated:
            return LicenseResource.GetString("RunTrialNotExpiredHeader", (object) newLine, (object) leftDays);
          case ActivationState.ProductExpired:
            return LicenseResource.GetString("RunProductExpiredHeader", (object) product.Name);
          case ActivationState.ProductActivated:
            return LicenseResource.GetString("RunProductActivatedHeader", (object) product.Name);
          default:
            return LicenseResource.GetString("RunInvalidHeader", (object) product.Name, (object) newLine);
        }
      }
      else
      {
        switch (licenseState)
        {
          case ActivationState.NoLicense:
            return LicenseResource.GetString("DesignNotExistHeader", (object) product.Name, (object) newLine);
          case ActivationState.TrialExpired:
            return LicenseResource.GetString("DesignTrialExpiredHeader", (object) product.Name, (object) newLine);
          case ActivationState.TrialActivated:
            return LicenseResource.GetString("DesignTrialNotExpiredHeader", (object) product.Name, (object) newLine, (object) leftDays);
          case ActivationState.ProductExpired:
            return LicenseResource.GetString("DesignProductExpiredHeader", (object) product.Name);
          case ActivationState.ProductActivated:
            return LicenseResource.GetString("DesignProductActivatedHeader", (object) product.Name);
          default:
            return LicenseResource.GetString("DesignInvalidHeader", (object) product.Name, (object) newLine);
        }
      }
    }

    public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, out LicenseDialogWebLinkTarget target)
    {
      return LicenseResource.GetDialogBodyText(product, isRuntime, licenseState, leftDays, Environment.NewLine, out target);
    }

    public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine, out LicenseDialogWebLinkTarget target)
    {
      // The target stays None in every runtime case and changes only for the design-time trial
      // states and ProductExpired.
      target = LicenseDialogWebLinkTarget.None;
      if (isRuntime)
      {
        switch (licenseState)
        {
          case ActivationState.NoLicense:
            return LicenseResource.GetString("RunNotExistBody", (object) product.Name);
          case ActivationState.TrialExpired:
            return LicenseResource.GetString("RunTrialExpiredBody", (object) product.Name);
          case ActivationState.TrialActivated:
            return LicenseResource.GetString("RunTrialNotExpiredBody", (object) product.Name);
          case ActivationState.ProductExpired:
            return LicenseResource.GetString("RunProductExpiredBody");
          case ActivationState.ProductActivated:
            return LicenseResource.GetString("RunProductActivatedBody", (object) product.Name);
          default:
            return LicenseResource.GetString("RunInvalidBody", (object) product.Name);
        }
      }
      else
      {
        switch (licenseState)
        {
          case ActivationState.NoLicense:
            return LicenseResource.GetString("DesignNotExistBody");
          case ActivationState.TrialExpired:
            target = LicenseDialogWebLinkTarget.GotoWebShop;
            // newLine is passed as three separate arguments, filling placeholders 0 to 2.
            return LicenseResource.GetString("DesignTrialExpiredBody", (object) newLine, (object) newLine, (object) newLine);
          case ActivationState.TrialActivated:
            // With more than three days left the message is chosen at random; three or fewer,
            // including zero or negative, always give the shop message. For example, leftDays 4
            // gives FAQ or activation, and leftDays 3 gives shop.
            if (leftDays > 3)
            {
              // The seed is the current second (0 to 59) and Next(2) yields 0 or 1. Instances
              // seeded in the same second give the same result, so repeated calls within one
              // second show the same message.
              switch (new Random(DateTime.Now.Second).Next(2))
              {
                case 0:
                  target = LicenseDialogWebLinkTarget.GotoWebFAQ;
                  return LicenseResource.GetString("DesignTrialNotExpiredBodyFAQ");
                default:
                  target = LicenseDialogWebLinkTarget.GotoWebActivation;
                  return LicenseResource.GetString("DesignTrialNotExpiredBodyActivation");
              }
            }
            else
            {
              target = LicenseDialogWebLinkTarget.GotoWebShop;
              return LicenseResource.GetString("DesignTrialNotExpiredBodyShop");
            }
          case ActivationState.ProductExpired:
            target = LicenseDialogWebLinkTarget.GotoWebActivation;
            return LicenseResource.GetString("DesignProductExpiredBody");
          case ActivationState.ProductActivated:
            return LicenseResource.GetString("DesignProductActivatedBody", (object) product.Name);
          default:
            return LicenseResource.GetString("DesignInvalidBody");
        }
      }
    }

    public static string GetDialogActivateLinkText()
    {
      return LicenseResource.GetString("DesignLinkRunActivateTool");
    }

    /// <summary>
    /// Only the three web targets have captions, and None or any other value throws
    /// InvalidOperationException.
    /// </summary>
    public static string GetDialogWebLinkText(LicenseDialogWebLinkTarget target)
    {
      switch (target)
      {
        case LicenseDialogWebLinkTarget.GotoWebFAQ:
          return LicenseResource.GetString("DesignLinkFAQ");
        case LicenseDialogWebLinkTarget.GotoWebActivation:
          return LicenseResource.GetString("DesignLinkActivation");
        case LicenseDialogWebLinkTarget.GotoWebShop:
          return LicenseResource.GetString("DesignLinkShop");
        default:
          throw new InvalidOperationException();
      }
    }

    public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey)
    {
      return LicenseResource.GetDialogDetailInfo(product, isRuntime, licenseState, buildDate, machineName, serialKey, Environment.NewLine);
    }

    /// <summary>
    /// Every line, the last one included, ends with newLine.
    /// </summary>
    public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey, string newLine)
    {
      StringBuilder stringBuilder = new StringBuilder();
      // The assembly name and file version lines are always written, and they come from the
      // assembly that defines product's runtime type.
      stringBuilder.Append(LicenseResource.GetString("RunBodyDetailAssembly", (object) LicenseResource.GetAssemblyName(product.GetType().Assembly)));
      stringBuilder.Append(newLine);
      stringBuilder.Append(LicenseResource.GetString("RunBodyDetailAssemblyVersion", (object) LicenseResource.GetAssemblyFileVersion(product.GetType().Assembly)));
      stringBuilder.Append(newLine);
      // Machine, date and key details are skipped when there is no license or the license is
      // invalid.
      if (licenseState != ActivationState.NoLicense && licenseState != ActivationState.InvalidLicense)
      {
        stringBuilder.Append(LicenseResource.GetString("RunBodyDetailBuildMachine", (object) machineName));
        stringBuilder.Append(newLine);
        if (buildDate.HasValue)
        {
          // Invariant formatting keeps the date text the same whatever the current culture.
          stringBuilder.Append(LicenseResource.GetString("RunBodyDetailBuildDate", (object) buildDate.Value.ToString("yyyy-MM-dd", (IFormatProvider) CultureInfo.InvariantCulture)));
          stringBuilder.Append(newLine);
        }
        // The key line appears only for the trial states and ProductActivated, so ProductExpired
        // shows the machine and date but no key.
        if (licenseState == ActivationState.TrialActivated || licenseState == ActivationState.TrialExpired || licenseState == ActivationState.ProductActivated)
        {
          stringBuilder.Append(LicenseResource.GetString("RunBodyDetailProductKey", (object) LicenseResource.FormatSerialKey(serialKey)));
          stringBuilder.Append(newLine);
        }
      }
      return stringBuilder.ToString();
    }

    /// <summary>
    /// Prefers the first AssemblyFileVersionAttribute found. Without one it falls back to the
    /// version from GetName. A null assembly, or a SecurityException while reading the name, gives
    /// an empty string.
    /// </summary>
    internal static string GetAssemblyFileVersion(Assembly assembly)
    {
      if (assembly != (Assembly) null)
      {
        object[] customAttributes = assembly.GetCustomAttributes(typeof (AssemblyFileVersionAttribute), true);
        if (customAttributes.Length != 0)
        {
          AssemblyFileVersionAttribute fileVersionAttribute = customAttributes[0] as AssemblyFileVersionAttribute;
          if (fileVersionAttribute != null)
            return fileVersionAttribute.Version;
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

    internal static string GetAssemblyName(Assembly assembly)
    {
      // Keeps the text before the first comma of the full name, which is the simple name without
      // version, culture or public key token.
      return assembly.FullName.Split(',')[0];
    }

    /// <summary>
    /// Splits the key into groups of four characters joined by hyphens, with the last group keeping
    /// the remainder. For example, "ABCDEFGHIJ" gives "ABCD-EFGH-IJ". Null or empty input gives an
    /// empty string.
    /// </summary>
    internal static string FormatSerialKey(string productKey)
    {
      if (string.IsNullOrEmpty(productKey))
        return string.Empty;
      List<string> list = new List<string>();
      // Math.Min stops Substring from running past the end when the length is not a multiple of
      // four.
      for (int startIndex = 0; startIndex < productKey.Length; startIndex = startIndex + 4)
        list.Add(productKey.Substring(startIndex, Math.Min(4, productKey.Length - startIndex)));
      return string.Join("-", (IEnumerable<string>) list);
    }

	  /// <summary>
	  /// Formats the fixed value 1 to two digits and the error code to three, joined by a hyphen,
	  /// then puts the result into the ErrorCodeMessage template. For example, 7 gives "01-007",
	  /// and 1234 prints wider as "01-1234".
	  /// </summary>
	  public static string GetErrorCodeMessage(int errorCode)
    {
      return LicenseResource.GetString("ErrorCodeMessage", (object) string.Format((IFormatProvider) CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", new object[2]
      {
        (object) 1,
        (object) errorCode
      }));
    }
	}
}
