// The licence helper of the MVC 5 controls, written from its callers (Component.NeedRenderEvalInfo, the
// detectors): as 359_C1WebMvc's, on System.Web's request. The detector's licence decides; nothing here grants one.
using System;
using System.Collections.Generic;
using System.Web;

namespace C1.Util.Licensing
{
    internal static class LicenseHelper
    {
        private static readonly object _lockObj = new object();
        private static readonly IDictionary<Type, LicenseInfo> LicenseInfos = new Dictionary<Type, LicenseInfo>();

        internal static bool NeedRenderEvalInfo(Type type, HttpContextBase context)
        {
            return !GetLicenseInfo(type).IsValid && !IsLocalHost(context);
        }

        internal static bool NeedRenderEvalInfo<T>(HttpContextBase context) where T : BaseLicenseDetector, new()
        {
            return NeedRenderEvalInfo(typeof(T), context);
        }

        // the Web API 2 services (045's data engine controller) ask on the request being served
        internal static bool NeedRenderEvalInfo<T>() where T : BaseLicenseDetector, new()
        {
            var current = HttpContext.Current;
            return NeedRenderEvalInfo(typeof(T), current == null ? null : new HttpContextWrapper(current));
        }

        internal static bool IsValidLicense<T>() where T : BaseLicenseDetector, new()
        {
            var licenseInfo = GetLicenseInfo(typeof(T));
            return licenseInfo.IsValid || licenseInfo.Status == global::C1Licensing.LicenseHandler.LicenseStatus.EvalValid;
        }

        static LicenseInfo GetLicenseInfo(Type type)
        {
            LicenseInfo licenseInfo;
            if (!LicenseInfos.TryGetValue(type, out licenseInfo))
            {
                lock (_lockObj)
                {
                    if (!LicenseInfos.TryGetValue(type, out licenseInfo))
                    {
                        licenseInfo = (Activator.CreateInstance(type) as BaseLicenseDetector).LicenseInfo;
                        LicenseInfos.Add(type, licenseInfo);
                    }
                }
            }
            return licenseInfo;
        }

        private static bool IsLocalHost(HttpContextBase context)
        {
            return context != null && context.Request != null && context.Request.Url != null
                && context.Request.Url.Host.StartsWith("localhost", StringComparison.OrdinalIgnoreCase);
        }
    }
}
