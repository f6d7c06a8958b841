namespace C1.Web.MiviTo
{
	#region ** enum ImageIdGenerationEnum
	/// <summary>
	/// Specifies how the <see cref="C1.Web.MiviTo.MiviTo.ImageUrl"/> property 
	/// is filled in an URL that is rendered on the client by the MiviTo control if the
	/// <b>ImageRenderMethodType</b> is <b>HttpHandler</b>.
	/// </summary>
	public enum ImageIdGenerationEnum
	{
		/// <summary>
		/// Generates a unique URL for the ImageUrl property.  The control uses this mode by default.
		/// </summary>
		Unique,
		/// <summary>
		/// Generates a URL for the ImageUrl property in Application scope.  This mode reuses an
		/// older image URL and is faster than the Unique value.  We recommend using this value with
		/// Cache or File setting of the <see cref="C1.Web.MiviTo.MiviTo.ImageTransferMethod"/>.
		/// </summary>
		Application
	};
	#endregion
}
