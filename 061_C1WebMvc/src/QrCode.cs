/*
 * QR code control whose options marked Json(true) are serialized for the client. The constructor
 * sets Charset, Model, ErrorCorrectionLevel, Connection and ConnectionIndex to the values their
 * DefaultValue attributes name.
 */
using System.ComponentModel;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    public class QrCode : BarcodeBase
    {
        #region Ctors
        public QrCode(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }
        private void Initialize()
        {
            // set default value
            Charset = QrCodeCharset.Utf8;
            Model = QrCodeModel.Model2;
            ErrorCorrectionLevel = QrCodeCorrectionLevel.Low;
            Connection = false;
            ConnectionIndex = 0;
        }
        #endregion Ctors

        /// <summary>
        /// CharCode, Version and Mask have no DefaultValue attribute and are not set in Initialize,
        /// so they start at 0.
        /// </summary>
        [Json(true)]
        public virtual int CharCode { get; set; }

        [Json(true)]
        [DefaultValue(QrCodeCharset.Utf8)]
        public virtual QrCodeCharset Charset { get; set; }

        [Json(true)]
        [DefaultValue(QrCodeModel.Model2)]
        public virtual QrCodeModel Model { get; set; }

        [Json(true)]
        public virtual int Version { get; set; }

        [Json(true)]
        [DefaultValue(QrCodeCorrectionLevel.Low)]
        public virtual QrCodeCorrectionLevel ErrorCorrectionLevel { get; set; }

        [Json(true)]
        public virtual int Mask { get; set; }

        [Json(true)]
        [DefaultValue(false)]
        public virtual bool Connection { get; set; }

        [Json(true)]
        [DefaultValue(0)]
        public virtual int ConnectionIndex { get; set; }
    }
}
