namespace C1.FenleVelClient
{
	/// <summary>
	/// Specifies how printable is to split. 
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum PageDirectionEnum
	{
		/// <summary>
		/// The value is inherited.
		/// </summary>
		Default = 0,
		/// <summary>
		/// Split into vertical slices.
		/// </summary>
		Vertical = 1,
		/// <summary>
		/// Split into horizontal slices.
		/// </summary>
		Horizontal = 2,
	}
}
