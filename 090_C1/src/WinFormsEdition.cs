/*
 * Gives the licensing base this edition's fixed GUID, display name and single product code.
 */
using System;

internal class WinFormsEdition : EditionInfo
{
	public override Guid EditionId
	{
		get { return new Guid("1E2DD705-CD7C-42CE-8098-C4717DF794B1"); }
	}
    public override string ProductName
	{
		get { return "VelteNor WinForms Edition JP"; }
	}
    public override string ProductCode
    {
		get { return "S8"; }
	}
}
