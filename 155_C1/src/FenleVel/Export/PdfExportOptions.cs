// In no part under C1.FenleVel.Export (016's PdfSecurity is the older C1.C1PrintDocument.Export's, over another PDF
// writer): the PDF exporter's security and viewer preferences, written from their callers (155's PdfExporter: its
// Security and ViewerPreferences, copied to and from its options form; the viewer preferences form). The security
// goes into the PDF document's standard security handler (014's SecurityProfile).
using C1.TorveRex;

namespace C1.FenleVel.Export
{
    /// <summary>The passwords and permissions of an exported PDF file.</summary>
    public class PdfSecurity
    {
        private PdfEncryptionType _encryption = PdfEncryptionType.Standard128;
        private string _ownerPassword = string.Empty;
        private string _userPassword = string.Empty;
        private bool _allowCopyContent = true;
        private bool _allowEditAnnotations = true;
        private bool _allowEditContent = true;
        private bool _allowPrint = true;

        /// <summary>The encryption used once a password is set.</summary>
        public PdfEncryptionType Encryption
        {
            get { return _encryption; }
            set { _encryption = value; }
        }

        /// <summary>The password that gives every right (empty: none).</summary>
        public string OwnerPassword
        {
            get { return _ownerPassword; }
            set { _ownerPassword = value ?? string.Empty; }
        }

        /// <summary>The password that opens the file (empty: none).</summary>
        public string UserPassword
        {
            get { return _userPassword; }
            set { _userPassword = value ?? string.Empty; }
        }

        public bool AllowCopyContent
        {
            get { return _allowCopyContent; }
            set { _allowCopyContent = value; }
        }

        public bool AllowEditAnnotations
        {
            get { return _allowEditAnnotations; }
            set { _allowEditAnnotations = value; }
        }

        public bool AllowEditContent
        {
            get { return _allowEditContent; }
            set { _allowEditContent = value; }
        }

        public bool AllowPrint
        {
            get { return _allowPrint; }
            set { _allowPrint = value; }
        }

        /// <summary>Whether the file is protected: a password is set.</summary>
        internal bool IsProtected
        {
            get { return _ownerPassword.Length > 0 || _userPassword.Length > 0; }
        }

        /// <summary>Sets the document's security handler: the passwords and permissions, and the encryption when
        /// a password protects the file (the handler writes the 128-bit one only).</summary>
        internal void CopyTo(SecurityProfile security)
        {
            security.UserPassword = _userPassword;
            security.OwnerPassword = _ownerPassword;
            security.AllowCopyContent = _allowCopyContent;
            security.AllowEditAnnotations = _allowEditAnnotations;
            security.AllowEdit = _allowEditContent;
            security.AllowPrint = _allowPrint;
            if (IsProtected)
                security.Encryption = _encryption;
        }
    }

    /// <summary>How a PDF reader first shows an exported file: the page layout and mode, the window.</summary>
    public class PdfViewerPreferences
    {
        private PageLayoutEnum _pageLayout = PageLayoutEnum.ViewerDefault;
        private PageModeEnum _pageMode = PageModeEnum.Automatic;
        private bool _centerWindow;
        private bool _fitWindow;
        private bool _hideMenuBar;
        private bool _hideToolBar;

        public PageLayoutEnum PageLayout
        {
            get { return _pageLayout; }
            set { _pageLayout = value; }
        }

        public PageModeEnum PageMode
        {
            get { return _pageMode; }
            set { _pageMode = value; }
        }

        public bool CenterWindow
        {
            get { return _centerWindow; }
            set { _centerWindow = value; }
        }

        public bool FitWindow
        {
            get { return _fitWindow; }
            set { _fitWindow = value; }
        }

        public bool HideMenuBar
        {
            get { return _hideMenuBar; }
            set { _hideMenuBar = value; }
        }

        public bool HideToolBar
        {
            get { return _hideToolBar; }
            set { _hideToolBar = value; }
        }

        /// <summary>Takes every preference of <paramref name="source"/>.</summary>
        public void AssignFrom(PdfViewerPreferences source)
        {
            _pageLayout = source._pageLayout;
            _pageMode = source._pageMode;
            _centerWindow = source._centerWindow;
            _fitWindow = source._fitWindow;
            _hideMenuBar = source._hideMenuBar;
            _hideToolBar = source._hideToolBar;
        }

        public PdfViewerPreferences Clone()
        {
            PdfViewerPreferences result = new PdfViewerPreferences();
            result.AssignFrom(this);
            return result;
        }
    }
}
