/*
 * Gives this edition's fixed GUID, name and code; the code string holds two comma-separated
 * values, unlike the single codes elsewhere.
 */
using System;

internal class AspNetWebFormsEdition : EditionInfo
{
	public override Guid EditionId
	{
		get { return new Guid("b874b8f2-1dae-4095-9c10-a4494c370216"); }
	}
    public override string ProductName
	{
		get { return "VelteNor ASP.NET Web Forms Edition JP"; }
	}
    public override string ProductCode
    {
		get { return "S9,AW"; }
	}
}
