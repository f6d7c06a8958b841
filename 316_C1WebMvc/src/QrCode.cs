using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace C1.Web.Mvc
{
    using C1.JsonNet;

    /// <summary>
    /// Configures a QR code barcode. Properties marked Json(true) are written to the client
    /// settings, and each value given in Initialize must equal its DefaultValue attribute.
    /// </summary>
    public class QrCode : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QrCode"/> class.
        /// </summary>
        public QrCode()
        {
            // Runs after the BarcodeBase constructor, so these QR defaults override anything the
            // base set.
            Initialize();
        }

        private void Initialize()
        {
            // CharCode, Version and Mask stay at 0, which their own comments describe as automatic
            // selection. They carry no DefaultValue attribute, so 0 is not treated as a declared
            // default.
            Charset = QrCodeCharset.Utf8;
            Model = QrCodeModel.Model2;
            ErrorCorrectionLevel = QrCodeCorrectionLevel.Low;
            // Connection and ConnectionIndex are set explicitly to false and 0 to mirror their
            // DefaultValue attributes. ConnectionIndex counts from 0, so the first connected
            // symbol is 0.
            Connection = false;
            ConnectionIndex = 0;
        }

        /// <summary>
        /// Gets or sets the schema code of the current encoding, if value is 0, do auto switch, otherwise not auto
        /// set the value valided from 0 to 29, if not the value is invalid.
        /// </summary>
        [Json(true)]
        public virtual int CharCode { get; set; }
        /// <summary>
        /// Gets or sets the charset appointed when translating value to bytes
        /// </summary>
        [Json(true), DefaultValue(QrCodeCharset.Utf8)]
        public virtual QrCodeCharset Charset { get; set; }
        /// <summary>
        /// Gets or sets the barcode model.
        /// </summary>
        [Json(true), DefaultValue(QrCodeModel.Model2)]
        public virtual QrCodeModel Model { get; set; }
        /// <summary>
        /// Gets or sets the encoding version, if 0, use automatic version otherwise use the assigned version.
        /// Model valided from 1 to 40
        /// </summary>
        [Json(true)]
        public virtual int Version { get; set; }
        /// <summary>
        /// Gets or sets the proportion of data blocks that can correct errors(or the loss capability).
        /// Common follow the following ratio. correction level L include 7% of data codewords;
        /// correction level M include 15% of data codewords; correction level Q include 25% of data codewords;
        /// correction level H include 30% of data codewords.
        /// </summary>
        [Json(true), DefaultValue(QrCodeCorrectionLevel.Low)]
        public virtual QrCodeCorrectionLevel ErrorCorrectionLevel { get; set; }
        /// <summary>
        /// Gets or sets the encoding mask, if 0, use automatic calculated mask value, otherwise use the setted value. Valided value from 1 to 8.
        /// </summary>
        [Json(true)]
        public virtual int Mask { get; set; }
        /// <summary>
        /// Gets or sets the value indicates if use connection symbols. True means use, false means not use.
        /// </summary>
        [Json(true), DefaultValue(false)]
        public virtual bool Connection { get; set; }
        /// <summary>
        /// Gets or sets the ordinal number of current Connection symbol caculated from 0.
        /// </summary>
        [Json(true), DefaultValue(0)]
        public virtual int ConnectionIndex { get; set; }
    }
}
