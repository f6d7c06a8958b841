/*
 * Validates the license for a detector type by reading the key from its license attribute, getting
 * the application name from the environment service, and choosing a check by the key's shape. A
 * missing attribute, an empty key or a missing environment each throw a LicenseException before
 * any check runs.
 */
using System;
using System.Linq;
using C1Licensing;
using static C1Licensing.LicenseHandler;
using Microsoft.Extensions.PlatformAbstractions;

namespace C1.Util.Licensing
{
    internal class ProviderInfo
    {
        internal static LicenseInfo Validate(Type type)
        {
            System.Reflection.Assembly asm = type.Assembly;

            // Only an attribute declared directly on the type counts, since inheritance is turned
            // off in this lookup.
            BaseLicenseProviderAttribute attr = Attribute.GetCustomAttribute(type, typeof(BaseLicenseProviderAttribute), false) as BaseLicenseProviderAttribute;
            if (null == attr)
            {
                throw new LicenseException(LicenseResources.AppLicenseUnknown);
            }

            string licenseKey = attr.RunTimeKey;
            if (string.IsNullOrEmpty(licenseKey))
            {
                throw new LicenseException(LicenseResources.AppLicenseNotSet);
            }

            IApplicationEnvironment env = LicenseHelper.GetService<IApplicationEnvironment>();
            if (env == null)
            {
                throw new LicenseException(LicenseResources.AppLicenseNoAppName);
            }
            string appName = env.ApplicationName;

            int daysRemaining;
            LicenseStatus status = LicenseStatus.Unknown;
            string[] parts = licenseKey.Split(new[] {','});
            // A key with exactly two commas goes to the legacy check even if it also starts with
            // the standard prefix; for example "x,y,z" splits into three parts.
            if (parts.Length == 3)
            {
                // Legacy
                status = (LicenseStatus) LicenseHandler.VerifyLegacyStandardLicense(appName, asm, parts, out daysRemaining);
            }
            else if (licenseKey.StartsWith("c1v01"))
            {
                // Standard Lic
                status = (LicenseStatus) LicenseHandler.VerifyStandardLicense(appName, asm, licenseKey, out daysRemaining);
            }
            else
            {
                // Certificate
                string[] productInfo = C1ProductInfoAttribute.GetProductInfos(asm).Select(p => p.ProductCode).ToArray();
                // The assembly's product codes are joined with commas, so codes A and B give
                // "A,B".
                status = (LicenseStatus) LicenseHandler.VerifyCertLicense(appName, licenseKey, string.Join(",", productInfo), out daysRemaining);
            }
            return new LicenseInfo(status, daysRemaining);
        }
    }
}
