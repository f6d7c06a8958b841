/*
 * Fallback product identity: empty id and name, null license key, and the executing assembly's
 * version.
 */
using System;
using System.Reflection;


class DefaultProductInfo : ProductInfoBase
{
	#region ** Overrides
	public override Guid ProductId
	{
		get
		{
			return Guid.Empty;
		}
	}
	public override string ProductName
	{
		get
		{
			return string.Empty;
		}
	}
	public virtual string LicenseKey
	{
		get
		{
			return null;
		}
	}
	public override System.Version ProductVersion
	{
		get
		{
			// Takes the version from the assembly that holds this code, not from the entry
			// application.
			return Assembly.GetExecutingAssembly().GetName().Version;
		}
    }
	#endregion
}
