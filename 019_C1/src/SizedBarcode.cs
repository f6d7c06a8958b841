/// <summary>
/// Gives every element the same height, the float Height of HeightSettings, and exposes that same
/// value as TopMargin; UsesAlignment is always true.
/// </summary>
internal abstract class SizedBarcode : LinearBarcode
{
	#region ** constructor
	public SizedBarcode(BarcodeRenderer renderer)
		: base(renderer)
	{
	}
	#endregion

	#region ** public methods
	/// <summary>
	/// Barcode descriptor
	/// </summary>
	public new HeightSettings Context
	{
		get
		{
			return (HeightSettings)this.Layout;
		}
	}

	public override bool UsesAlignment
	{
		get
		{
			return true;
		}
	}

	public override float TopMargin
	{
		get
		{
			// Reading or writing TopMargin therefore reads or changes the drawn bar height.
			return Context.Height;
		}
		set
		{
			Context.Height = value;
		}
	}
	#endregion

	#region ** overrides
	protected internal override BarcodeModel CreateLayout()
	{
		return new HeightSettings();
	}

	protected override float GetCharHeight(char symbol)
	{
		return this.Context.Height;
	}
	#endregion
}
