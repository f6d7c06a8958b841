namespace C1.Xaml
{
	/// <summary>
	/// Specifies a flag that can be set to distinguish between the mask elements that are present in the formatted text and those that are excluded.
	/// </summary>
	public enum MaskFormat
	{
		/// <summary>
		/// Include prompt characters in the resulting string.
		/// </summary>
		IncludePrompt,
		/// <summary>
		/// Include literal characters in the resulting string.
		/// </summary>
		IncludeLiterals,
		/// <summary>
		/// Include prompt and literal characters.
		/// </summary>
		IncludePromptAndLiterals,
		/// <summary>
		/// Exclude prompt and literal characters.
		/// </summary>
		ExcludePromptAndLiterals
	}
}
