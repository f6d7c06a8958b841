namespace C1.Silverlight.Maps
{
	/// <summary>
	/// This property defines the visibility of <see cref="C1MarkersLayer"/>'s label.
	/// </summary>
	/// <seealso cref="C1MarkersLayer.LabelVisibility"/>
	public enum LabelVisibility
	{
		/// <summary>
		/// Specifies the label is displayed with its outline.
		/// </summary>
		AutoHide = 0,
		/// <summary>
		/// Specifies the label is hidden. It dones't show the polygon/marker's Label.
		/// </summary>
		Hidden = 1,
		/// <summary>
		/// Specifies the label is shown. It shows the polygon/marker's Label.
		/// </summary>
		Visible = 2
	}

}
