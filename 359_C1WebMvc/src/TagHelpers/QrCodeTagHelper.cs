using Microsoft.AspNetCore.Razor.TagHelpers;
using System;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Represents <c>c1-qr-code</c> custom tag helper.
    /// </summary>
    [HtmlTargetElement("c1-qr-code")]
    public class QrCodeTagHelper : BarcodeBaseTagHelper<QrCode>
    {
        /// <summary>
        /// Gets or sets a custom number that represents the character to encode.
        /// </summary>
        /// <remarks>
        /// This value can be used to represent a custom character beyond the <see cref="QrCodeCharset.Kanji"/> character set.
        /// The value cannot be less than 0. Set it to -1 to use the standard algorithm to encode the characters.
        /// </remarks>
        public virtual int CharCode
        {
            get
            {
                // Per the remarks, -1 selects the standard encoding, and other negative values are
                // not allowed; this setter does not check that.
                return TObject.CharCode;
            }
            set
            {
                TObject.CharCode = value;
            }
        }

        /// <summary>
        /// Gets or sets the character set of the code.
        /// </summary>
        public virtual QrCodeCharset Charset
        {
            get
            {
                return TObject.Charset;
            }
            set
            {
                TObject.Charset = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates the encoding method of the characters.
        /// </summary>
        public virtual QrCodeModel Model
        {
            get
            {
                return TObject.Model;
            }
            set
            {
                TObject.Model = value;
            }
        }

        /// <summary>
        /// Gets or sets the version of the code. Higher versions can represent more characters.
        /// </summary>
        public virtual int Version
        {
            get
            {
                // The version is passed through unchanged; higher versions hold more characters.
                return TObject.Version;
            }
            set
            {
                TObject.Version = value;
            }
        }

        /// <summary>
        /// Gets or sets the error correction level that indicates how many character can be recover if the symbol is damaged.
        /// </summary>
        public virtual QrCodeCorrectionLevel ErrorCorrectionLevel
        {
            get
            {
                return TObject.ErrorCorrectionLevel;
            }
            set
            {
                TObject.ErrorCorrectionLevel = value;
            }
        }

        /// <summary>
        /// Gets or sets the mask pattern of the code.
        /// </summary>
        public virtual int Mask
        {
            get
            {
                // The mask pattern number is forwarded as given without checking.
                return TObject.Mask;
            }
            set
            {
                TObject.Mask = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to use the structured append function to sequence multiple code symbols.
        /// </summary>
        public virtual bool Connection
        {
            get
            {
                return TObject.Connection;
            }
            set
            {
                TObject.Connection = value;
            }
        }

        /// <summary>
        /// Gets or sets the place of the symbol in the structured append sequence when <see cref="Connection"/> is set to true.
        /// </summary>
        public virtual int ConnectionIndex
        {
            get
            {
                // The index only matters when Connection is true.
                return TObject.ConnectionIndex;
            }
            set
            {
                TObject.ConnectionIndex = value;
            }
        }
    }
}
