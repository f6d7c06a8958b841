/*
 * Validates the license of a licensed type by checking each key from its provider attribute in
 * turn against the type's assembly. The first fully valid result is returned at once. Otherwise
 * the first exception thrown by any key is rethrown. Failing that, the first non-valid result is
 * returned. The format of each key chooses which verification routine checks it.
 */
using C1Licensing;
using static C1Licensing.LicenseHandler;
using Microsoft.Extensions.PlatformAbstractions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Reflection;

namespace C1.Util.Licensing
{
    /// <summary>
    /// Helper that discover and validate application license.
    /// </summary>
    internal class ProviderInfo
    {
        /// <summary>
        /// Perform license validation for a licensed type.
        /// </summary>
        /// <param name="type">Type that carries the license provider attribute</param>
        /// <returns>A <see cref="LicenseInfo"/> that provide license status and message.</returns>
        internal static LicenseInfo Validate(Type type)
        {
            var assembly = type.Assembly;
            // Because inherit is false, the attribute must be declared directly on the given type,
            // not on a base class.
            var attribute = type.GetTypeInfo().GetCustomAttribute(typeof(BaseLicenseProviderAttribute), false) as BaseLicenseProviderAttribute;
            if (attribute == null)
            {
                throw new LicenseException(LicenseResources.AppLicenseUnknown);
            }
            
            // Empty and null keys are dropped, so a run-time key of "" simply falls through to the
            // embedded keys.
            var keys = attribute.RunTimeKeys.Where(k => !string.IsNullOrEmpty(k));
            if (!keys.Any())
            {
                throw new LicenseException(LicenseResources.AppLicenseNotSet);
            }
            
            Exception encountException = null;
            LicenseInfo unknownLicenseInfo = null;
            foreach (var key in keys)
            {
                try
                {
                    var license = ValidateKey(assembly, key);
                    if (license.Status == LicenseStatus.FullValid)
                    {
                        return license;
                    }

                    // Only the first non-valid result is kept. With two keys that both fail
                    // without throwing, the first key's status is what gets returned.
                    unknownLicenseInfo = unknownLicenseInfo ?? license;
                }
                catch (Exception ex)
                {
                    // An exception outranks non-valid results. If any key throws and none is fully
                    // valid, that first exception is rethrown even when another key produced a
                    // status.
                    encountException = encountException ?? ex;
                }
            }
            
            if (encountException != null)
            {
                throw encountException;
            }
            
            if (unknownLicenseInfo == null)
            {
                throw new LicenseException(LicenseResources.AppLicenseUnknown);
            }

            return unknownLicenseInfo;
        }

        private static LicenseInfo ValidateKey(Assembly productAssembly, string key)
        {
            var appName = PlatformServices.Default.Application.ApplicationName;
            int expDays;
            var status = LicenseStatus.Unknown;
            // A key with exactly two commas, such as "a,b,c", takes the legacy three-part check. A
            // key with the fixed "c1v01" prefix takes the standard check. Anything else is checked
            // as a certificate against the product codes declared on the assembly, joined with
            // commas. expDays is set by whichever branch runs.
            var keyInfo = key.Split(',');
            if (keyInfo.Length == 3)
            {
                status = (LicenseStatus)LicenseHandler.VerifyLegacyStandardLicense(appName, productAssembly, keyInfo, out expDays);
            }
            else if (key.StartsWith("c1v01"))
            {
                status = (LicenseStatus)LicenseHandler.VerifyStandardLicense(appName, productAssembly, key, out expDays);
            }
            else
            {
                var productCodes = C1ProductInfoAttribute.GetProductInfos(productAssembly).Select(p => p.ProductCode).ToArray();
                status = (LicenseStatus)LicenseHandler.VerifyCertLicense(appName, key, string.Join(",", productCodes), out expDays);
            }

            return new LicenseInfo(status, expDays);
        }
    }
}
