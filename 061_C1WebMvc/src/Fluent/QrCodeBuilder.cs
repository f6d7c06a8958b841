using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Fluent builder for a QR code. Version, Mask, CharCode and ConnectionIndex are plain ints
    /// stored unchanged, and any limits on them are not enforced here.
    /// </summary>
    public class QrCodeBuilder : BarcodeBaseBuilder<QrCode, QrCodeBuilder>
    {
        /// <summary>
        /// Sets the <see cref="QrCode.CharCode" /> property of the <see cref="QrCode" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="QrCode.CharCode"/>.</param>
        public virtual QrCodeBuilder CharCode(int value)
        {
            Object.CharCode = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="QrCode.Charset" /> property of the <see cref="QrCode" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="QrCode.Charset"/>.</param>
        public virtual QrCodeBuilder Charset(QrCodeCharset value)
        {
            Object.Charset = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="QrCode.Model" /> property of the <see cref="QrCode" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="QrCode.Model"/>.</param>
        public virtual QrCodeBuilder Model(QrCodeModel value)
        {
            Object.Model = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="QrCode.Version" /> property of the <see cref="QrCode" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="QrCode.Version"/>.</param>
        public virtual QrCodeBuilder Version(int value)
        {
            Object.Version = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="QrCode.ErrorCorrectionLevel" /> property of the <see cref="QrCode" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="QrCode.ErrorCorrectionLevel"/>.</param>
        public virtual QrCodeBuilder ErrorCorrectionLevel(QrCodeCorrectionLevel value)
        {
            Object.ErrorCorrectionLevel = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="QrCode.Mask" /> property of the <see cref="QrCode" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="QrCode.Mask"/>.</param>
        public virtual QrCodeBuilder Mask(int value)
        {
            Object.Mask = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="QrCode.Connection" /> property of the <see cref="QrCode" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="QrCode.Connection"/>.</param>
        public virtual QrCodeBuilder Connection(bool value)
        {
            // Connection and ConnectionIndex are independent setters. Setting an index does not
            // turn Connection on.
            Object.Connection = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="QrCode.ConnectionIndex" /> property of the <see cref="QrCode" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="QrCode.ConnectionIndex"/>.</param>
        public virtual QrCodeBuilder ConnectionIndex(int value)
        {
            Object.ConnectionIndex = value;
            return this;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="QrCodeBuilder" />.
        /// </summary>
        /// <param name="component">The <see cref="QrCode" /> object you want to build.</param>
        public QrCodeBuilder(QrCode component)
            : base(component)
        {
        }
    }
}
