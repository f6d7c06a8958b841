namespace C1.C1PrintDocument.Export
{
	/// <summary>
	/// Security options (passwords and permissions) for exported PDF documents.
	/// </summary>
	public class PdfSecurity
	{
		/// <summary>
		/// Passwords start as null and every permission starts as allowed, so a new instance sets
		/// no restriction.
		/// </summary>
		private string	m_userPassword = null;
		private string	m_ownerPassword = null;
		private bool	m_allowPrint = true;
		private bool	m_allowCopyContent = true;
		private bool	m_allowEditContent = true;
		private bool	m_allowEditAnnotations = true;

		public	PdfSecurity()
		{}

		/// <summary>
		/// Assigns this to source copying content properties.
		/// </summary>
		/// <param name="source">Source to assign copied properties from.</param>
		public	void Assign(PdfSecurity source) {
			// Copies all six settings. A null source throws NullReferenceException. Password
			// strings are shared references, which is harmless because strings are immutable.
			m_userPassword = source.UserPassword; m_ownerPassword = source.OwnerPassword;
			m_allowCopyContent = source.AllowCopyContent; m_allowEditAnnotations = source.AllowEditAnnotations;
			m_allowEditContent = source.AllowEditContent; m_allowPrint = source.AllowPrint;
		}

		/// <summary>
		/// Gets or sets user protection password for document.
		/// </summary>
		public	string	UserPassword { get { return m_userPassword; } set { m_userPassword = value; } }
		/// <summary>
		/// Gets or sets document owner password.
		/// </summary>
		public	string	OwnerPassword { get { return m_ownerPassword; } set { m_ownerPassword = value; } }
		/// <summary>
		/// Gets or sets permission to print the document.
		/// </summary>
		public	bool	AllowPrint { get { return m_allowPrint; } set { m_allowPrint = value; } }
		/// <summary>
		/// Gets or sets permission to copy document content to clipboard.
		/// </summary>
		public	bool	AllowCopyContent { get { return m_allowCopyContent; } set { m_allowCopyContent = value; } }
		/// <summary>
		/// Gets or sets permission to edit content of the document.
		/// </summary>
		public	bool	AllowEditContent { get { return m_allowEditContent; } set { m_allowEditContent = value; } }
		/// <summary>
		/// Gets or sets permission to edit annotations of the document.
		/// </summary>
		public	bool	AllowEditAnnotations { get { return m_allowEditAnnotations; } set { m_allowEditAnnotations = value; } }

		/// <summary>
		/// Passes the values to the exporter unchanged, including null passwords. AllowPrint maps
		/// to the exporter's AllowPrinting.
		/// </summary>
		internal void CopyTo(C1.TorveRex.PdfExport exporter) {
			exporter.UserPassword = m_userPassword; exporter.OwnerPassword = m_ownerPassword;
			exporter.AllowCopyContent = m_allowCopyContent; exporter.AllowEditAnnotations = m_allowEditAnnotations;
			exporter.AllowEditContent = m_allowEditContent; exporter.AllowPrinting = m_allowPrint;
		}
	}
}
