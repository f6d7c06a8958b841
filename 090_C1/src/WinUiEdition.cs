/*
 * Returns constant identity values for this edition: a fixed GUID, a display name and one product
 * code.
 */
using System;

internal class WinUiEdition : EditionInfo
{
	public override Guid EditionId
	{
		get { return new Guid("7f8926f2-7304-4284-8fe2-b0c0874bdd6b"); }
	}
    public override string ProductName
	{
		get { return "VelteNor WinUI Edition JP"; }
	}
    public override string ProductCode
    {
		get { return "WU"; }
	}
}
