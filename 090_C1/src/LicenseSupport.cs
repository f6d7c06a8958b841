/*
 * Holds constant product display strings and declares a covariant license contract over a
 * LicensedProduct type that has a parameterless constructor.
 */
using System;

internal static class ProductInfo
{
    public const string CompanyName = "Example Corp.";
    public const string ProductName = "Sample Components for WinForms";
    public const string Copyright = "©️ Example Corp. All rights reserved.";
} 

internal interface IProductLicense<out T> where T : LicensedProduct, new()
{
    T Product { get; }
    string LicenseKey { get; }
    bool IsLicensed { get; }
    /// <summary>
    /// The only writable member; all others are read-only.
    /// </summary>
    bool IsActivated { get; set; }
    bool IsExpired { get; }
    DateTime BaseDate { get; }
}
