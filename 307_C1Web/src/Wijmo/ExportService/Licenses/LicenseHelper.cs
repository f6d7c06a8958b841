/*
 * Decides the license level of the export service for the current request and draws an evaluation
 * notice when that level is not Valid. GetLicenseType combines an optional check of the request's
 * Origin host with a license detector cached in the application state. The detector is built under
 * the application lock, inside a temporary design-time license context. DrawTrialVersionInfo uses
 * the resulting level and passes the notice text, font, brush and format to a drawing callback
 * supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Web.Http;

namespace C1.Web.Wijmo.ExportService.Licenses
{
  class LicenseHelper
  {
    /// <summary>
    /// This random key is generated once when the class is loaded and is used to store and find the
    /// cached detector in the application state.
    /// </summary>
    private static readonly string LisenseKey = Guid.NewGuid().ToString();
    public static readonly Color TrialVersionInfoColor = Color.LightGray;
    public static readonly string TrialVersionInfo = Resources.EvaluationMessage;

    public static IList<string> C1DemoValidOrigins { get; set; }

    public static bool C1DemoAnyOriginsAreValid { get; set; }

    static LicenseHelper()
    {
      // Origins are unrestricted by default, and the origin list is only consulted after this flag
      // is set to false.
      C1DemoAnyOriginsAreValid = true;
    }

    public static LicenseType GetLicenseType()
    {
      var originsAreValid = true;
      if (!C1DemoAnyOriginsAreValid)
      {
        originsAreValid = false;
        if (C1DemoValidOrigins != null && C1DemoValidOrigins.Count > 0)
        {
          Uri originUri;
          // A missing or relative Origin header leaves originUri null, so the origin stays
          // invalid.
          Uri.TryCreate(System.Web.HttpContext.Current.Request.Headers["Origin"], UriKind.Absolute, out originUri);
          if (originUri != null)
          {
            // A host matches an entry exactly or as a subdomain, ignoring case; for the entry a.b,
            // the hosts a.b and x.a.b pass, but xa.b does not.
            originsAreValid = C1DemoValidOrigins.Any(s => String.Equals(s, originUri.Host, StringComparison.OrdinalIgnoreCase) || originUri.Host.EndsWith("." + s, StringComparison.OrdinalIgnoreCase));
          }
        }
      }
      
      var licenseDetector = GetLicenseDetector();
      if (IsValidLicense(licenseDetector))
      {
        // A valid license served to a disallowed origin is downgraded to Trial.
        return !originsAreValid ? LicenseType.Trial : LicenseType.Valid;
      }
      if (IsTrialLicense(licenseDetector))
      {
        return LicenseType.Trial;
      }
      // When the license is neither valid nor within evaluation, a present license is reported as
      // Expired and a missing one as Unlicensed.
      return !licenseDetector.HasLicense() ? LicenseType.Unlicensed : LicenseType.Expired;
    }

    private static bool IsValidLicense(LicenseDetector licenseDetector)
    {
      return licenseDetector.HasLicense() && licenseDetector.IsValid() && !licenseDetector.IsExpired();
    }

    private static bool IsTrialLicense(LicenseDetector licenseDetector)
    {
      return !licenseDetector.HasLicense() && licenseDetector.EvaluationDaysLeft() >= 0 &&
             licenseDetector.EvaluationDaysElapsed() >= 0;
    }

    private static LicenseDetector GetLicenseDetector()
    {
      var application = System.Web.HttpContext.Current.Application;
      var licenseDetector = application.Get(LisenseKey) as LicenseDetector;
      // An unlocked read comes first, then a second read under the lock, so concurrent requests do
      // not each build a new detector.
      if (NeedCheckLicense(licenseDetector))
      {
        try
        {
          application.Lock();
          licenseDetector = application.Get(LisenseKey) as LicenseDetector;
          if (NeedCheckLicense(licenseDetector))
          {
            var context = LicenseManager.CurrentContext;
            try
            {
              // The detector validates at design time, so the context is swapped only for its
              // construction and is restored in finally even if construction throws.
              LicenseManager.CurrentContext = new DesigntimeLicenseContext();
              licenseDetector = new LicenseDetector();
            }
            finally
            {
              LicenseManager.CurrentContext = context;
            }

            application.Set(LisenseKey, licenseDetector);
          }
        }
        finally
        {
          application.UnLock();
        }
      }
      return licenseDetector;
    }

    private static bool NeedCheckLicense(LicenseDetector licenseDetector)
    {
      // A cached detector is reused only while it holds a valid, unexpired license; in any other
      // state the license is validated again on every call.
      return licenseDetector == null ||
             !licenseDetector.HasLicense() ||
             !licenseDetector.IsValid() ||
             licenseDetector.IsExpired();
    }

    public static Font CreateTrialVersionInfoFont()
    {
      return new Font("Arial", 20f,
                              FontStyle.Italic | FontStyle.Underline);
    }

    public static StringFormat CreateTrialVersionInfoStringFormat()
    {
      var format = StringFormat.GenericDefault.Clone() as StringFormat;
      format.Alignment = StringAlignment.Center;
      format.LineAlignment = StringAlignment.Center;
      return format;
    }

    public static void DrawTrialVersionInfo(Action<string, Font, Brush, StringFormat> drawString)
    {
      if (GetLicenseType() == LicenseType.Valid)
      {
        return;
      }
      // The font, format and brush are disposed once the callback returns, so the callback must
      // not keep them.
      using (var font = CreateTrialVersionInfoFont())
      {
        using (var format = CreateTrialVersionInfoStringFormat())
        {
          using (var brush = new SolidBrush(TrialVersionInfoColor))
          {
            drawString(TrialVersionInfo, font, brush, format);
          }
        }
      }
    }
  }
}
