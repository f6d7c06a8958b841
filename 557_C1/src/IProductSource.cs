using System;

/// <summary>
/// Exposes a licensed product with its license state, build and key details, design or run mode and
/// trial days left; TProduct is covariant and needs a parameterless constructor.
/// </summary>
internal interface IProductSource<out TProduct> where TProduct : LicensedComponent, new()
{
    TProduct Product { get; }
    LicenseState State { get; }
    string ProductName { get; }
    bool IsValid { get; }
    string AssemblyName { get; }
    string BuildMachine { get; }
    string BuildDate { get; }
    string ProductKey { get; }
    string LicenseKey { get; }
    bool IsDesignMode { get; }
    bool IsLicensed { get; set; }
    bool IsRunMode { get; }
    DateTime BaseDate { get; }
    int GetTrialDaysLeft();
    void GetStatus(out LicenseState state, out string message);
}
