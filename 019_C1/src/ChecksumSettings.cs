/// <summary>
/// Stores the checksum flag, default false, as a boolean Height that hides the inherited ratio.
/// </summary>
internal class ChecksumSettings : RatioSettings
{
	#region ** implementation
	internal const bool DefaultChecksum = false;

	public new bool Height
	{
		get
		{
			return this.checksum;
		}
		set
		{
			this.checksum = value;
		}
	}

	bool checksum;
	#endregion
}
