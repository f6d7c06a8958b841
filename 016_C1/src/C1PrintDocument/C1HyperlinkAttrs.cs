namespace C1.C1PrintDocument
{
	/// <summary>
	/// The base class for hyperlink attributes.
	/// </summary>
	public abstract class C1HyperlinkAttrs
	{
		/// <summary>
		/// Initializes a new default instance of the <see cref="C1HyperlinkAttrs"/> class.
		/// </summary>
		public C1HyperlinkAttrs()
		{
		}

		/// <summary>
		/// Determines whether this is empty.
		/// </summary>
		public virtual bool IsDefault()
		{
			// With no attributes defined, the base instance always counts as default.
			return true;
		}

		/// <summary>
		/// Mixes this instance with other.
		/// </summary>
		/// <param name="other">The other <see cref="T:C1.C1PrintDocument.C1HyperlinkAttrs"/> instance.</param>
		/// <returns>The resulting <see cref="T:C1.C1PrintDocument.C1HyperlinkAttrs"/> instance.</returns>
		protected internal virtual C1HyperlinkAttrs MixWith(C1HyperlinkAttrs other)
		{
			// The base has nothing to combine, so it returns itself unchanged and ignores the
			// other instance.
			return this;
		}
	}
}
