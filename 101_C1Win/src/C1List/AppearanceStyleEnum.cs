namespace C1.Win.C1List
{
	/// <summary>
	/// Appearance style used to render control.
	/// </summary>
	internal enum AppearanceStyleEnum
	{
		/// <summary>
		/// Flat is the default value, and reordering the members changes stored values.
		/// </summary>
		Flat,
		Standart3D,
		MixedFlat
	}
}
