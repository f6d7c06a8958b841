namespace C1.WPF.Extended
{
	/// <summary>
	/// Determines whether <see cref="C1.WPF.Extended.PageTemplate"/> should be used to provide output.
	/// </summary>
	public enum ApplyPageTemplate
	{
		/// <summary>
		/// Any output written on the document will be shown based on the current <see cref="C1.WPF.Extended.PageTemplate"/> set on <see cref="C1.WPF.Extended.C1Flyout.PageTemplate"/>.
		/// </summary>
		True,
		/// <summary>
		/// Any output written on the document will be shown directly, regardless of the value of <see cref="C1.WPF.Extended.C1Flyout.PageTemplate"/>.
		/// </summary>
		False
	}
}
