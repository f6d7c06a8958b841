namespace C1.FenleVelClient
{
	/// <summary>
	/// Specifies the jump method.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum PageJumpTypeEnum
	{
		/// <summary>
		/// Seek first slice.
		/// </summary>
		First,
		/// <summary>
		/// Seek previous slice.
		/// </summary>
		Previous,
		/// <summary>
		/// Seek next slice.
		/// </summary>
		Next,
		/// <summary>
		/// Seek last slice.
		/// </summary>
		Last,
		/// <summary>
		/// Seek absolute index of slice.
		/// </summary>
		Absolute,
		/// <summary>
		/// Seek relative index of slice.
		/// </summary>
		Relative
	}

}
