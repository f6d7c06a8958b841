/*
 * Gathers a component type's license details into a 12-element object array, or returns null when
 * C1LicenseProvider.m_a finds nothing for the type.
 */
using System;
using System.Reflection;

namespace C1.Util.Licensing
{
    internal static class C1WFAboutBoxInfo
    {
        internal static object[] GetInfo(Type componentType)
        {
            LicenseInfo theInstance = C1LicenseProvider.m_a(componentType);
            if (theInstance == null)
            {
                return null;
            }

            // Taken from the default license kind cast to int, not from the license itself.
            int assemblyID = (int)LicenseDefaults.DefaultMode;
            string componentName = theInstance.p_d;
            bool isTrial = theInstance.p_a;
            string unlockKey = theInstance.p_b;
            int productID = (int)theInstance.p_g;
            bool productFound = theInstance.p_h;

            int productCode = theInstance.p_e?.p_r ?? 0;
            // Both values describe the executing assembly, and missing parts become empty strings.
            string clientAssemblyName = Assembly.GetExecutingAssembly().GetName().Name ?? "";
            string productVersion = Assembly.GetExecutingAssembly().GetName().Version?.ToString() ?? "";
            string expiredPKT = (theInstance.p_e as LicenseDetails)?.p_b ?? "";
            // When p_e is not a LicenseDetails, the date falls back to the current UTC time.
            DateTimeOffset expiredDate = (theInstance.p_e as LicenseDetails)?.p_a ?? DateTimeOffset.UtcNow;
            string licenseKey = theInstance.LicenseKey;

            // Whoever reads this array relies on the element order, so new fields must not shift
            // the existing positions.
            return new object[] {
              assemblyID, componentName, isTrial, unlockKey, productID, productFound,
              productCode, clientAssemblyName, productVersion, expiredPKT, expiredDate, licenseKey
            };
        }
    }
}
