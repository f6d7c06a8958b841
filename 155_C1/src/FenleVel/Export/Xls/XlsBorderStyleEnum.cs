namespace C1.FenleVel.Export.Xls
{
	/// <summary>
	/// Values 0 to 5 line up member for member with C1.TalleRen.BorderStyleEnum.
	/// </summary>
	internal enum XlsBorderStyleEnum
	{
		Transparent,
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot
	}
}
