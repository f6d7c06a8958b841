using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for QR codes with charset, model, version, mask and connection settings.
    /// </summary>
    public class QrCodeBuilder : BarcodeBaseBuilder<QrCode, QrCodeBuilder>
    {
        /// <summary>
        /// Creates one <see cref="QrCodeBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public QrCodeBuilder(QrCode component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="QrCode.CharCode"/> property value.
        /// </summary>
        public virtual QrCodeBuilder CharCode(int value)
        {
            Object.CharCode = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="QrCode.Charset"/> property value.
        /// </summary>
        public virtual QrCodeBuilder Charset(QrCodeCharset value)
        {
            Object.Charset = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="QrCode.Model"/> property value.
        /// </summary>
        public virtual QrCodeBuilder Model(QrCodeModel value)
        {
            Object.Model = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="QrCode.Version"/> property value.
        /// </summary>
        public virtual QrCodeBuilder Version(int value)
        {
            // Version and Mask are plain ints stored without range checks.
            Object.Version = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="QrCode.ErrorCorrectionLevel"/> property value.
        /// </summary>
        public virtual QrCodeBuilder ErrorCorrectionLevel(QrCodeCorrectionLevel value)
        {
            Object.ErrorCorrectionLevel = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="QrCode.Mask"/> property value.
        /// </summary>
        public virtual QrCodeBuilder Mask(int value)
        {
            Object.Mask = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="QrCode.Connection"/> property value.
        /// </summary>
        public virtual QrCodeBuilder Connection(bool value)
        {
            Object.Connection = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="QrCode.ConnectionIndex"/> property value.
        /// </summary>
        public virtual QrCodeBuilder ConnectionIndex(int value)
        {
            // Stored independently of Connection.
            Object.ConnectionIndex = value;
            return this;
        }
    }
}
