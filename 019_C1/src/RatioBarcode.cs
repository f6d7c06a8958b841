/// <summary>
/// Gives wide elements a scaled width: 'W', 'd' and 'w' measure spacing times RatioSettings.Height,
/// while narrow letters keep the base spacing.
/// </summary>
internal abstract class RatioBarcode : SizedBarcode
{
	#region ** constructor
	public RatioBarcode(BarcodeRenderer renderer)
		: base(renderer)
	{
	}
	#endregion

	#region ** public methods
	/// <summary>
	/// Barcode descriptor
	/// </summary>
	public new RatioSettings Context
	{
		get
		{
			return (RatioSettings)base.Context;
		}
	}
	#endregion

	#region ** overrides
	protected internal override BarcodeModel CreateLayout()
	{
		return new RatioSettings();
	}

	protected override float GetCharWidth(char symbol)
	{
		if (symbol == 'W' || symbol == 'd' || symbol == 'w')
		{
			// With spacing 3 and the default ratio 2, a wide element is 6 units.
			return ((SpacingSettings)this.Context).Spacing * this.Context.Height;
		}
		return base.GetCharWidth(symbol);
	}
	#endregion
}
