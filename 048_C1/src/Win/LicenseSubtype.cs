/*
 * Eight license subtypes numbered 0 to 7, from Beta through GCLicense; Beta is the default value.
 */
namespace C1.Win
{
    internal enum LicenseSubtype
    {
        Beta = 0,
        Evaluation = 1,
        Product = 2,
        Studio = 3,
        StudioEnterprise = 4,
        HostProduct = 5,
        Internal = 6,
        GCLicense = 7
    }
}
