namespace C1.Web.UI.Controls.C1Upload
{
	#region File Upload enums

	/// <summary>
	/// Possible values for the UploadTrigger.
	/// </summary>
	public enum UploadTrigger
	{
		/// <summary>
		/// Default. When user clicks UploadButton, uploading files to server starts.
		/// </summary>
		OnUploadClick,
		/// <summary>
		/// When user selects files from File Manager dialog, uploading files to server starts.
		/// </summary>
		OnFileSelect,
		/// <summary>
		/// No auto upload action.
		/// </summary>
		Never
	}

	#endregion

	#region File Upload delegates

	/// <summary>
	/// Represents the method that handles an uploaded file.
	/// </summary>
	public delegate void UploadedFileEventHandler(object sender, UploadedFileEventArgs e);

	/// <summary>
	/// Represents the method that validates a file.
	/// </summary>
	public delegate void ValidateFileEventHandler(object sender, ValidateFileEventArgs e);

	#endregion

}
