namespace C1.TalleRen
{
	public enum GrowShrinkModeEnum
	{
		/// <summary>
		/// TalleRen is zero and so the default.
		/// </summary>
		TalleRen,
		Access
	}
}
