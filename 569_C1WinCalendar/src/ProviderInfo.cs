using C1.Util.Licensing;
using System;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.Calendar
{
    /// <summary>
    /// Utility class provides support for license validation.
    /// </summary>
    internal static class ProviderInfo
    {
        /// <summary>
        /// Shared by both overloads and all types; once true it is never reset for the life of the
        /// process.
        /// </summary>
        private static bool _isLicensed = false;

        /// <summary>
        /// Validates license.
        /// </summary>
        /// <param name="type">The type of instance which contains validated license.</param>
        /// <param name="instance">The instance of validated license.</param>
        internal static void Validate(Type type, object instance)
        {
            // At runtime one successful check is enough and later calls return at once; at design
            // time every call validates again.
            if (_isLicensed && LicenseManager.UsageMode == LicenseUsageMode.Runtime)
            {
                return;
            }

            LicenseInfo license = null;
            try
            {
                license = C1.Util.Licensing.ProviderInfo.Validate(type, instance);
            }
            catch (LicenseException ex)
            {
                // Licensing exceptions reach the caller; any other failure counts as unlicensed
                // instead of being thrown.
                throw ex;
            }
            catch
            {
                license = new LicenseInfo(type, LicenseStatus.Unlicensed);
            }

            // OR-assignment, so a failed check never clears an earlier success.
            _isLicensed |= license.IsValid;
        }

        /// <summary>
        /// Validates license
        /// </summary>
        /// <param name="type">The type of instance which contains validated license.</param>
        /// <param name="instance">The instance of validated license.</param>
        /// <param name="callingAsm">The assembly in which type is declared.</param>
        /// <param name="runtimeKey">The runtime key on which validated license is based.</param>
        internal static void Validate(Type type, object instance, Assembly callingAsm, string runtimeKey)
        {
            // Same caching rule as the two-argument overload.
            if (_isLicensed && LicenseManager.UsageMode == LicenseUsageMode.Runtime)
            {
                return;
            }

            LicenseInfo license = null;
            try
            {
                license = C1.Util.Licensing.ProviderInfo.Validate(type, instance, callingAsm, runtimeKey);
            }
            catch (LicenseException ex)
            {
                throw ex;
            }
            catch
            {
                license = new LicenseInfo(type, LicenseStatus.Unlicensed);
            }

            _isLicensed |= license.IsValid;
        }
    }
}
