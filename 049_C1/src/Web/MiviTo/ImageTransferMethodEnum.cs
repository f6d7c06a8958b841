namespace C1.Web.MiviTo
{
	#region ** enum ImageTransferMethodEnum
	/// <summary>
	/// Determine where the <see cref="C1.Web.MiviTo.MiviTo"/> renders the chart image.
	/// </summary>
	public enum ImageTransferMethodEnum
	{
		/// <summary>
		/// Stores the image in a session. The final URL is passively matched a session URL.
		/// This is the most effective mode of the control.
		/// </summary>
		Session,
		/// <summary>
		/// Store the image in a cache. The final URL is passive to the cache URL.
		/// </summary>
		Cache,
		/// <summary>
		/// Store the image in a file. The final URL is passive to a file URL.
		/// </summary>
		File,
		/// <summary>
		/// Do not transfer the image.
		/// </summary>
		None
	};
	#endregion
}
