/*
 * Keeps one LicenseInfo per detector type, made by instantiating that type, whose constructor runs
 * the validation. It answers whether a license is valid or whether an evaluation banner must be
 * drawn. DrawEvalInfo paints the localized evaluation message, centred, over a whole image.
 */
using System;
using System.Drawing;
using System.Resources;

namespace C1.Util.Licensing
{
  [SmartAssembly.Attributes.DoNotObfuscate]
  static class LicenseHelper
  {
    // ReSharper disable once InconsistentNaming
    static readonly Color EvalInfoColor = Color.LightGray;

    static readonly object _lockObj = new object();
    static readonly System.Collections.Generic.IDictionary<Type, LicenseInfo> LicenseInfos =
      new System.Collections.Generic.Dictionary<Type, LicenseInfo>();

    [SmartAssembly.Attributes.DoNotObfuscate]
    public static void DrawEvalInfo(Image image)
    {
      using (var gp = Graphics.FromImage(image))
      using (var font = CreateEvalInfoFont())
      using (var format = CreateEvalInfoStringFormat())
      using (var br = new SolidBrush(EvalInfoColor))
      {
        // ReSharper disable once ExceptionNotDocumented
        gp.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
        gp.DrawString(C1.Web.Api.Localization.Resources.EvaluationMessage, font, br, new RectangleF(0, 0, image.Width, image.Height), format);
      }
    }

    static Font CreateEvalInfoFont()
    {
      return new Font("Arial", 20f, FontStyle.Italic | FontStyle.Underline);
    }

    static StringFormat CreateEvalInfoStringFormat()
    {
      // Cloning GenericDefault keeps the shared static format unchanged when the alignments are
      // set below.
      var format = (StringFormat.GenericDefault.Clone() as StringFormat);

      format.Alignment = StringAlignment.Center;
      format.LineAlignment = StringAlignment.Center;

      return format;
    }

    internal static bool NeedRenderEvalInfo(Type type)
    {
      // IsValid throws LicenseException for any status without an available license, so this call
      // passes that exception on.
      return !GetLicenseInfo(type).IsValid;
    }

    [SmartAssembly.Attributes.DoNotObfuscate]
    internal static bool IsValidLicense<T>() where T :BaseLicenseDetector, new()
    {
      var licenseInfo = GetLicenseInfo(typeof(T));
      // For EvalValid, IsValid returns false because the banner is needed, so the status test is
      // what lets an evaluation license count as valid here.
      return (licenseInfo.IsValid || licenseInfo.Status == C1Licensing.LicenseHandler.LicenseStatus.EvalValid);
    }

    private static LicenseInfo GetLicenseInfo(Type type)
    {
      LicenseInfo licenseInfo;
      // The first lookup skips the lock for cached types. The second lookup, inside the lock,
      // stops two threads from both constructing a detector, which would make Add throw on the
      // duplicate key.
      if (!LicenseInfos.TryGetValue(type, out licenseInfo))
      {
        lock (_lockObj)
        {
          if (!LicenseInfos.TryGetValue(type, out licenseInfo))
          {
            // Constructing the type runs validation. If its constructor throws, nothing is cached
            // and the next call tries again.
            licenseInfo = (Activator.CreateInstance(type) as BaseLicenseDetector).LicenseInfo;
            LicenseInfos.Add(type, licenseInfo);
          }
        }
      }

      return licenseInfo;
    }

    [SmartAssembly.Attributes.DoNotObfuscate]
    internal static bool NeedRenderEvalInfo<T>() where T : BaseLicenseDetector, new()
    {
      return NeedRenderEvalInfo(typeof (T));
    }
  }
}
