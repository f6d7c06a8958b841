/*
 * Exposes a product license: its status, keys, serial number, build machine, message, trial,
 * validity and expiry flags, base date and remaining days. TProduct must derive from mf and have a
 * parameterless constructor.
 */
using System;

internal interface IProductLicense<out TProduct> where TProduct : mf, new()
{
    TProduct Product { get; }

    mk Status { get; }

    string ProductKey { get; }

    bool IsTrial { get; }

    string LicenseKey { get; }

    string SerialNumber { get; }

    string BuildMachine { get; }

    string Message { get; }

    string AssemblyName { get; }

    bool IsValid { get; }

    bool IsDialogShown { get; set; }

    bool IsExpired { get; }

    DateTime BaseDate { get; }

    int GetRemainingDays();

    void GetStatus(out mk status, out string message);
}
