namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Specifies the gradient to be used for the background.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum BackgroundGradient
	{
		/// <summary>
		/// No gradient will be used when rendering the background.
		/// </summary>
		None,
		/// <summary>
		/// Determines the base color of the background.
		/// </summary>
		Automatic,
		/// <summary>
		/// Silver is to be used when rendering the background.
		/// </summary>
		Silver,
		/// <summary>
		/// Blue is to be used when rendering the background.
		/// </summary>
		Blue,
		/// <summary>
		/// Gold is to be used when rendering the background.
		/// </summary>
		Gold,
		/// <summary>
		/// Olive is to be used when rendering the background.
		/// </summary>
		Olive,
		/// <summary>
		/// Vista is to be used when rendering the background.
		/// </summary>
		Vista
	}
}
