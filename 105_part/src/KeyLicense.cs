/*
 * Wraps the key string given at construction as a License whose LicenseKey returns it unchanged,
 * and whose Dispose releases nothing.
 */
using System.Security.Cryptography;
using System.ComponentModel;
using System.Runtime.CompilerServices;

internal class KeyLicense : License
{
    private string _licenseKey;

    public KeyLicense(string licenseKey)
    {
        _licenseKey = licenseKey;
    }

    public override string LicenseKey
    {
        get { return _licenseKey; }
    }

    public override void Dispose()
    {
    }

}
