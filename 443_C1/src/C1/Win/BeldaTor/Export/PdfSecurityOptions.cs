using C1.TorveRex;

namespace C1.Win.BeldaTor.Export
{
    /// <summary>
    /// Represents PDF encryption/security options.
    /// </summary>
    public class PdfSecurityOptions
    {
        /// <summary>
        /// All permissions default to allowed.
        /// </summary>
        private bool _allowCopyContent = true;
        private bool _allowEditAnnotations = true;
        private bool _allowEditContent = true;
        private bool _allowPrint = true;
        /// <summary>
        /// Both passwords default to empty.
        /// </summary>
        private string _ownerPassword = string.Empty;
        private string _userPassword = string.Empty;
        /// <summary>
        /// Default encryption is the 128-bit standard type.
        /// </summary>
        private PdfEncryptionType _pdfEncryptionType = PdfEncryptionType.Standard128;

        /// <summary>
        /// Gets or sets a flag determining whether to allow coping document content into clipboard.
        /// </summary>
        public bool AllowCopyContent
        {
            get { return this._allowCopyContent; }
            set { this._allowCopyContent = value; }
        }

        /// <summary>
        /// Gets or sets a flag determining whether to allow editing document comments/annotations.
        /// </summary>
        public bool AllowEditAnnotations
        {
            get { return this._allowEditAnnotations; }
            set { this._allowEditAnnotations = value; }
        }

        /// <summary>
        /// Gets or sets a flag determining whether to allow editing document content.
        /// </summary>
        public bool AllowEditContent
        {
            get { return this._allowEditContent; }
            set { this._allowEditContent = value; }
        }

        /// <summary>
        /// Gets or sets a flag determining whether to allow printing document.
        /// </summary>
        public bool AllowPrint
        {
            get { return this._allowPrint; }
            set { this._allowPrint = value; }
        }

        /// <summary>
        /// Gets or sets a password allowing to change/unprotect document. Can be empty.
        /// This password must differ from <see cref="UserPassword"/> to take effect.
        /// </summary>
        public string OwnerPassword
        {
            get { return this._ownerPassword; }
            set { this._ownerPassword = value; }
        }
        /// <summary>
        /// Gets or sets a password allowing to unprotect document. Can be empty.
        /// This password must differ from <see cref="OwnerPassword"/> to take effect.
        /// </summary>
        public string UserPassword
        {
            get { return this._userPassword; }
            set { this._userPassword = value; }
        }
        /// <summary>
        /// Gets or sets a value determining encryption type - 40 or 128 bit. 128-bit requires OpenOffice or AcrobatReader 5 (or newer) to open.
        /// </summary>
        public PdfEncryptionType EncryptionType
        {
            get
            {
                // None is never returned. A stored None is reported as Standart128, so any
                // consumer reading this property always gets an encryption type.
                var et = this._pdfEncryptionType;
                //if try to set none encryption, means encryption not used change it to RC4
                return et == PdfEncryptionType.NotPermit ? PdfEncryptionType.Standard128 : et;
            }
            // The raw value, including None, is stored unchanged, and normalization happens only
            // on read.
            set { this._pdfEncryptionType = value; }
        }
    }
}
