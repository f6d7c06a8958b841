/*
 * Works out the LicenseInfo for a product type. It first asks C1GCLicenseManager for a runtime
 * license and then falls back to the keys listed by the type's license-provider attribute.
 * Validate publishes the product codes of the type's assembly before querying the manager. When no
 * activated license is found, ValidateKey checks each key and chooses legacy, standard or
 * certificate verification by the key's shape.
 */
using System;
using System.Linq;
using System.Reflection;
using C1.Util.Licensing;
using GrapeCity.Common;
using LicenseHandler = C1Licensing.LicenseHandler;


namespace C1.Util.Licensing
{ 
    internal class ProviderInfo
    {
        internal static LicenseInfo Validate(Type type)
        {
            var productAssembly = type.Assembly;

            var infos = C1ProductInfoAttribute.GetProductInfos(productAssembly);

            string names = "";
            foreach (var info in infos)
            {
                if (names.Length > 0)
                    names = names + ",";
                names = names + info.ProductCode;
            }

            // ValidProductCodes is static state and is set before GetRuntimeLicense is called;
            // codes A and B become A,B.
            C1GCLicenseManager.ValidProductCodes = names;

            var licenseData = C1GCLicenseManager.GetRuntimeLicense();
            if (licenseData != null)
            {
                // Trial activations are reported as FullValid too, so they never cause the
                // evaluation notice.
                if (licenseData.State == ActivationState.ProductActivated ||
                    licenseData.State == ActivationState.TrialActivated)
                {
                    var daysRemaining = licenseData.GetLeftDays();
                    // A day count of int.MaxValue is replaced by 365 before it is formatted into
                    // the message.
                    if(daysRemaining == int.MaxValue)
                    {
                        daysRemaining = 365;
                    }
                    return new LicenseInfo(LicenseHandler.LicenseStatus.FullValid, daysRemaining);
                }
            }

            Console.WriteLine("ERROR: invalid license");
            // The attribute is looked up without inheritance, so the concrete detector type itself
            // must carry it; without it the unknown-license exception is thrown.
            var licenseProviderAttribute = type.GetTypeInfo().GetCustomAttribute(typeof(BaseLicenseProviderAttribute), false) as BaseLicenseProviderAttribute;
            if (licenseProviderAttribute == null)
            {
                throw new LicenseException(LicenseResources.AppLicenseUnknown);
            }

            var runTimeKeys = licenseProviderAttribute.RunTimeKeys.Where(k => !string.IsNullOrEmpty(k));
            if (!runTimeKeys.Any())
            {
                throw new LicenseException(LicenseResources.AppLicenseNotSet);
            }

            Exception firstException = null;
            LicenseInfo fallbackInfo = null;
            // The first FullValid key returns at once; otherwise the first non-full result is
            // kept, but an exception from any key takes precedence and is rethrown after all keys
            // are tried. Example: key K1 throws and key K2 returns EvalValid, so K1's exception is
            // thrown.
            foreach (var runTimeKey in runTimeKeys)
            {
                try
                {
                    var info = ValidateKey(productAssembly, runTimeKey);
                    if (info.Status == LicenseHandler.LicenseStatus.FullValid)
                    {
                        return info;
                    }
                    if (fallbackInfo == null)
                    {
                        fallbackInfo = info;
                    }
                }
                catch (Exception ex)
                {
                    if (firstException == null)
                    {
                        firstException = ex;
                    }
                }
            }
            if (firstException != null)
            {
                throw firstException;
            }
            if (fallbackInfo == null)
            {
                throw new LicenseException(LicenseResources.AppLicenseUnknown);
            }
            return fallbackInfo;
        }

        private static LicenseInfo ValidateKey(Assembly productAssembly, string key)
        {
            // The entry assembly's name goes to every verifier, and anything thrown in this method
            // is caught per key by the loop in Validate.
            var entryAssemblyName = Assembly.GetEntryAssembly().GetName().Name;
            var status = LicenseHandler.LicenseStatus.Unknown;
            int daysRemaining;
            var keyParts = key.Split(',');
            // try old legacy key first
            if (keyParts.Length == 3)
            {
                status = (LicenseHandler.LicenseStatus) LicenseHandler.VerifyLegacyStandardLicense(entryAssemblyName,
                    productAssembly, keyParts, out daysRemaining);
            }
            else if (key.StartsWith("c1v01"))
            {
                status = (LicenseHandler.LicenseStatus)LicenseHandler.VerifyStandardLicense(entryAssemblyName, productAssembly, key, out daysRemaining);
            }
            else
            {
                var productNames = C1ProductInfoAttribute.GetProductInfos(productAssembly).Select(p => p.ProductCode).ToArray();
                status = (LicenseHandler.LicenseStatus)LicenseHandler.VerifyCertLicense(entryAssemblyName, key, string.Join(",", productNames), out daysRemaining);
            }
            return new LicenseInfo(status, daysRemaining);
        }
    }
}
