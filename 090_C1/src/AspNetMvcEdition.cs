/*
 * Gives the licensing base this edition's fixed values: a constant GUID, a display name and a
 * product code.
 */
using System;

internal class AspNetMvcEdition : EditionInfo
{
	public override Guid EditionId
	{
		get { return new Guid("B78FAC6C-CC85-4A78-A08F-FF3556EDFA97"); }
	}
    public override string ProductName
	{
		get { return "VelteNor ASP.NET MVC Edition JP"; }
	}
    public override string ProductCode
    {
		get { return "AH"; }
	}
}
