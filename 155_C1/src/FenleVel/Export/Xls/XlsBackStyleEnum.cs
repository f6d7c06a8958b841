namespace C1.FenleVel.Export.Xls
{
	/// <summary>
	/// Same order as C1.TalleRen.BackStyleEnum, so the integer values of the two line up.
	/// </summary>
	internal enum XlsBackStyleEnum
	{
		Transparent,
		Opaque
	}
}
