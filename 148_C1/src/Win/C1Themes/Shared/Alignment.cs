namespace C1.Win.C1Themes.Shared
{
	#region Align
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum Alignment : byte
	{
		/// <summary>
		/// The enum is backed by a byte. NotSet is 0, so a default or zero-filled value reads as
		/// NotSet rather than Near.
		/// </summary>
		NotSet,
		/// <summary>
		/// Near. Image aligns near.
		/// </summary>
		Near,
		/// <summary>
		/// Far. Image aligns far.
		/// </summary>
		Far,
		/// <summary>
		/// Center. Image aligns in the center.
		/// </summary>
		Center,
		/// <summary>
		/// Spread. Image spread from top/left to bottom/right.
		/// </summary>
		Spread
	}
	#endregion
}
