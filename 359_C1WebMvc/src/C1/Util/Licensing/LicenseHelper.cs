using System;
using System.Collections.Generic;
using System.Dynamic;
using Microsoft.AspNetCore.Http;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Html;
using SmartAssembly.Attributes;

namespace C1.Util.Licensing
{
    internal static class LicenseHelper
    {
        // Solve the risk of concurrency
        private static readonly object _lockObj = new object();
        /// <summary>
        /// Caches one result per detector type, so validation runs at most once per type for the
        /// process.
        /// </summary>
        private static readonly IDictionary<Type, LicenseInfo> LicenseInfos = new Dictionary<Type, LicenseInfo>();

        #region Internal

        [DoNotObfuscate]
        internal static bool NeedRenderEvalInfo(Type type, HttpContext context)
        {
            // LicenseInfo.IsValid throws for expired or invalid licences. Only valid and
            // evaluation licences reach the localhost check.
            return !GetLicenseInfo(type).IsValid && !IsLocalHost(context);
        }

        [DoNotObfuscate]
        internal static bool IsValidLicense<T>() where T : BaseLicenseDetector, new()
        {
            var licenseInfo = GetLicenseInfo(typeof(T));
            // Evaluation licences count as usable here even though IsValid reports false for them.
            return licenseInfo.IsValid || licenseInfo.Status == global::C1Licensing.LicenseHandler.LicenseStatus.EvalValid;
        }

        static LicenseInfo GetLicenseInfo(Type type)
        {
            LicenseInfo licenseInfo;
            // Double-checked lookup: the unlocked read avoids taking the lock on every call. The
            // second read inside the lock stops two threads from both constructing a detector and
            // both adding an entry.
            if (!LicenseInfos.TryGetValue(type, out licenseInfo))
            {
                lock (_lockObj)
                {
                    if (!LicenseInfos.TryGetValue(type, out licenseInfo))
                    {
                        // Constructing the detector runs validation. A LicenseException thrown
                        // here leaves the type uncached, so the next call retries.
                        licenseInfo = (Activator.CreateInstance(type) as BaseLicenseDetector).LicenseInfo;
                        LicenseInfos.Add(type, licenseInfo);
                    }
                }                
            }
            return licenseInfo;
        }

        [DoNotObfuscate]
        internal static bool NeedRenderEvalInfo<T>(HttpContext context) where T : BaseLicenseDetector, new()
        {
            return NeedRenderEvalInfo(typeof(T), context);
        }

        private static bool IsLocalHost(HttpContext httpContext)
        {
            // A null context is treated as not local, so the evaluation notice is still shown.
            return httpContext != null && GetHost(httpContext.Request).StartsWith("localhost", StringComparison.OrdinalIgnoreCase);
        }

        private static string GetHost(this Microsoft.AspNetCore.Http.HttpRequest re)
        {
            // In some situations, we appear cannot get host in non-web environment in ASP.NET Core. We just set it to String.Empty.
            return re.Host.Value ?? string.Empty;
        }

        #endregion

        #region X509Certificate2

        public static string GetExpirationDateString(this X509Certificate2 cert)
        {
            // cert.GetExpirationDateString() still returns local time before .NET Core 3.1 even if ASP.NET Core 3. Workaround: Change to use cert.NotAfter instead. See https://github.com/dotnet/runtime/pull/26437 for details.
            return cert.NotAfter.ToString();
        }

        public static string GetSerialNumberString(this X509Certificate2 cert)
        {
            return cert.SerialNumber;
        }

        public static string GetEffectiveDateString(this X509Certificate2 cert)
        {
            // cert.GetEffectiveDateString() still returns local time before .NET Core 3.1 even if ASP.NET Core 3. Workaround: Change to use cert.NotBefore instead. See https://github.com/dotnet/runtime/pull/26437 for details.
            return cert.NotBefore.ToString();
        }

        public static string GetCertHashString(this X509Certificate2 cert)
        {
            // Uppercase hex with no separators, two characters per byte.
            return string.Join(string.Empty, cert.GetCertHash().Select(b => b.ToString("X2")));
        }

        #endregion
    }
}
