namespace C1.Web.MiviTo
{
	/// <summary>
	/// Determines how the <see cref="C1.Web.MiviTo.MiviTo"/> control renders the chart image.
	/// </summary>
	public enum ImageRenderMethodEnum
	{
		/// <summary>
		/// The control renders the chart on an image file on the server, and serves the file
		/// to the client as response stream.
		/// </summary>
		File,
		/// <summary>
		/// The control renders the chart on temporary memory(session, file, or cache) and fills an URL 
		/// for the ImageUrl property. The client uses this URL to request the Http handler to 
		/// serve the chart image.
		/// </summary>
		HttpHandler,
		/// <summary>
		/// The control renders the chart through the BinaryWrite to write the chart image directly 
		/// to the stream.
		/// </summary>
		BinaryWrite,
		/// <summary>
		/// The control renders the chart on temporary memory(session, file, or cache) in an ASPX page and 
		/// fills an URL for ImageUrl property. The client uses this URL to call the ASPX page to
		/// serve the chart image.
		/// </summary>
		AspPage,
        /// <summary>
        /// Manually provide the ImageUrl.  Use this setting to bind the chart to a data generated URL.
        /// </summary>
        Manual
    }
}
