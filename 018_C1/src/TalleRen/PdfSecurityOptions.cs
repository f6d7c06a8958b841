namespace C1.TalleRen
{
	/// <summary>
	/// Encapsulates the security settings for a PDF rendition of a report.
	/// </summary>
	public class PdfSecurityOptions
	{
		/// <summary>
		/// All four permissions default to true, so a new instance restricts nothing until a flag
		/// is cleared.
		/// </summary>
		bool _allowCopyContent  = true;
		bool _allowEditAnnotations  = true;
		bool _allowEditContent  = true;
		bool _allowPrint  = true;
		/// <summary>
		/// Both passwords default to empty; any string, including null, is stored as given with no
		/// validation.
		/// </summary>
		string _ownerPassword = string.Empty;
		string _userPassword = string.Empty;

		/// <summary>
		/// Indicates whether content copying for accessibility is allowed.
		/// </summary>
		public bool AllowCopyContent
		{
			get
			{
				// The value is returned as stored, with no link to the passwords or the other
				// permissions.
				return this._allowCopyContent;
			}
			set
			{
				this._allowCopyContent = value;
			}
		}

		/// <summary>
		/// Indicates whether the annotation editing is allowed.
		/// </summary>
		public bool AllowEditAnnotations
		{
			get
			{
				return this._allowEditAnnotations;
			}
			set
			{
				this._allowEditAnnotations = value;
			}
		}

		/// <summary>
		/// Indicates whether content editing is allowed.
		/// </summary>
		public bool AllowEditContent
		{
			get
			{
				return this._allowEditContent;
			}
			set
			{
				this._allowEditContent = value;
			}
		}

		/// <summary>
		/// Indicates whether printing is allowed.
		/// </summary>
		public bool AllowPrint
		{
			get
			{
				return this._allowPrint;
			}
			set
			{
				this._allowPrint = value;
			}
		}

		/// <summary>
		/// Contains the password of the document owner. This password must be provided
		/// in order to change the PDF Security Options or unlock the document. The Owner 
		/// Password also opens the document, but gives no restrictions. If possible the owner password
		/// should be different from the user password.
		/// </summary>
		public string OwnerPassword
		{
			get
			{
				return this._ownerPassword;
			}
			set
			{
				// Nothing here checks that the owner password differs from the user password; that
				// is left to the caller.
				this._ownerPassword = value;
			}
		}

		/// <summary>
		/// Contains the user password of the document. Opens the document, but the application is
		/// restricted according to the assigned permissions.
		/// </summary>
		public string UserPassword
		{
			get
			{
				return this._userPassword;
			}
			set
			{
				// This setter accepts any value and, like the others, has no side effects.
				this._userPassword = value;
			}
		}
	}
}
