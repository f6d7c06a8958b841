/// <summary>
/// Holds the float Height, default 125, that SizedBarcode uses for every bar and space.
/// </summary>
internal class HeightSettings : SpacingSettings
{
	#region ** implementation
	internal const float DefaultHeight = 125f;

	public float Height
	{
		get
		{
			return this.height;
		}
		set
		{
			this.height = value;
		}
	}

	float height = DefaultHeight;
	#endregion
}
