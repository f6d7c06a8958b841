/*
 * Reports a fixed not-licensed outcome for a product instance. It stores the product handed in and
 * answers the license queries with constants: a NotLicensed state, no licensee details, zero
 * remaining days and the MinValue base date. Only IsDesignTime reads outside state, from
 * LicenseRuntime.DesignMode. GetStatus hands back the same State and Message the properties give.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography;

/// <summary>
/// License class for a not licensed assembly.
/// </summary>
internal sealed class ProductLicense<T> : ILicenseInfo<T> where T : LicensedProduct, new()
{
    private T _product;

	public ProductLicense(T product)
	{
		_product = product;
    }

	/// <summary>
    /// Gets the validated product.
    /// </summary>
    public T Product { get { return _product; } }

    #region ILicenseInfo members

	public LicenseState State { get { return LicenseState.NotLicensed; } }
    public string Message { get { return "No License"; } }
	public bool IsValid { get { return false; } }
	public string Licensee { get { return null; } }
    public string LicenseeEmail { get { return null; } }
    public string LicenseeCompany { get { return null; } }
    public string ProductVersion { get { return null; } }
    public string Signature { get { return null; } }

    public bool IsDesignTime { get { return LicenseRuntime.DesignMode; } }
    
    /// <summary>
    /// The setter discards assigned values, so IsActive always reads true.
    /// </summary>
    public bool IsActive { get { return true; } set { } }

    public bool IsExpired { get { return false; } }
    
    public DateTime BaseDate { get { return DateTime.MinValue; } }

    public int GetRemainingDays()
    {
        return 0;
    }

    public void GetStatus(out LicenseState type, out string desc)
    {
        type = State;
        desc = Message;
    }
    #endregion ILicenseInfo Members
}
