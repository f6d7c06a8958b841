/*
 * Replaces the default product's empty id and name, and its null license key, with fixed values.
 */
using System;


class WpfProductInfo : DefaultProductInfo
{
	#region ** Overrides

	public override Guid ProductId
	{
		get { return new Guid("c02c28b7-1c24-4109-8eb3-f99c3905f3f1"); }
	}

	public override string ProductName
	{
        get { return "VelteNor WPF Edition"; }
    }

    /// <summary>
    /// Overrides the virtual LicenseKey, which returns null in DefaultProductInfo.
    /// </summary>
    public override string LicenseKey
    {
        get { return "S6"; }
    }
	#endregion
}
