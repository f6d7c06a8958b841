/// <summary>
/// Adds a float ratio, default 2, exposed as a Height that hides HeightSettings.Height.
/// </summary>
internal class RatioSettings : HeightSettings
{
	#region ** implementation
	internal const float DefaultRatio = 2f;

	public new float Height
	{
		get
		{
			return this.ratio;
		}
		set
		{
			this.ratio = value;
		}
	}

	float ratio = DefaultRatio;
	#endregion
}
