using System;

namespace C1.Web.UI.Controls.C1Upload
{
	public class UploadedFileEventArgs : EventArgs
	{
		private C1FileInfo _uploadedFile;
		
		internal UploadedFileEventArgs(C1FileInfo uploadedFile)
		{
			_uploadedFile = uploadedFile;
		}

		public C1FileInfo UploadedFile
		{
			get
			{
				return _uploadedFile;
			}
		}
	}

	/// <summary>
	/// Provides data for the ValidatingFile event.
	/// </summary>
	public class ValidateFileEventArgs : UploadedFileEventArgs
	{
		private bool _isValid;

		/// <summary>
		/// Initializes a new instance of the ValidateFileEventArgs class specifying the file and if the file was valid.
		/// </summary>	
		internal ValidateFileEventArgs(C1FileInfo uploadedFile, bool valid)
			: base(uploadedFile)
		{
			_isValid = valid;
		}

		/// <summary>
		/// Gets or sets a value indicating if is valid the file.
		/// </summary>
		public bool IsValid
		{
			get
			{
				return _isValid;
			}
			set
			{
				_isValid = value;
			}
		}
	}
}
