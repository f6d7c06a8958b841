using Microsoft.AspNetCore.Mvc.Rendering;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a barcode generator for the QR Code barcode.
    /// </summary>
    public class QrCode : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the QrCode class.
        /// </summary>
        /// <param name="helper">HtmlHelper instance.</param>
        /// <param name="selector">CSS selector for control placeholder.</param>
        public QrCode(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs after BarcodeBase's Initialize.
            Initialize();
        }

		private void Initialize()
        {
            // CharCode, Version and Mask have no DefaultValue attribute and start at 0.
            Charset = QrCodeCharset.Utf8;
            Model = QrCodeModel.Model2;
            ErrorCorrectionLevel = QrCodeCorrectionLevel.Low;
            Connection = false;
            // These defaults match the DefaultValue attributes, so unchanged values are left out
            // of the JSON.
            ConnectionIndex = 0;
	    }

        /// <summary>
        /// Gets or sets the character code used to represent character data in QR Code.
        /// </summary>
        [Json]
        public virtual int CharCode { get; set; }

        /// <summary>
        /// Gets or sets the character set used to represent text data in QR Code. If the <see cref="CharCode"/> was also set, Charset will be ignored.
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(QrCodeCharset.Utf8)]
        public virtual QrCodeCharset Charset { get; set; }

        /// <summary>
        /// Gets or sets the QR Code model to be used to encode data. Model 2 can represent more general and more flexible data.
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(QrCodeModel.Model2)]
        public virtual QrCodeModel Model { get; set; }

        /// <summary>
        /// Gets or sets the version(type) of QR Code to be used to encode data from 1 to 40.
        /// </summary>
        [Json]
        public virtual int Version { get; set; }

        /// <summary>
        /// Gets or sets the QR Code correct level for encoding characters to symbol character (codeword). 
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(QrCodeCorrectionLevel.Low)]
        public virtual QrCodeCorrectionLevel ErrorCorrectionLevel { get; set; }

        /// <summary>
        /// Gets or sets the QR Code mask pattern for encoding characters to symbol character (codeword).
        /// </summary>
        [Json]
        public virtual int Mask { get; set; }

        /// <summary>
        /// Gets or sets whether to represent character data in Structured Append connection format.
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool Connection { get; set; }

        /// <summary>
        /// Gets or sets the zero-based index (0 to 15) of the symbol character (codeword).
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(0)]
        public virtual int ConnectionIndex { get; set; }
    }
}
