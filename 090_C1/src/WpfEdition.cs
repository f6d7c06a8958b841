/*
 * Gives this edition's fixed GUID, display name and single product code in place of the base
 * class's defaults.
 */
using System;

internal class WpfEdition : EditionInfo
{
	public override Guid EditionId
	{
		get { return new Guid("4327EAF8-AA02-40A6-B9F6-3D007C039055"); }
	}
    public override string ProductName
	{
        get { return "VelteNor WPF Edition JP"; }
	}

    public override string ProductCode
    {
		get { return "S6"; }
	}
}
