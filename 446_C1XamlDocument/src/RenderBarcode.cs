using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using C1.Util;

namespace C1.Xaml.Document
{
	// Barcode class
	/// <summary>
	/// Represents a bar code in a document.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[SuppressMessage("Microsoft.Design", "CA1062")]
    public class RenderBarCode : RenderObject, IDictionaryItemLinkOwner
	{
        const BarCodeEnum c_DefBarCodeType = BarCodeEnum.Code39;
		#region References
        /// <summary>
        /// The field initializer runs before the base constructor calls Init, so the type is Code39
        /// from the start.
        /// </summary>
        BarCodeEnum _barCodeType = c_DefBarCodeType;
		string _text;
		BarcodeOptions _options;
		#endregion

        #region Source methods

        #region override ReportObject, RenderObject

        /// <summary>
        /// Initializes the RenderBarCode.
        /// </summary>
        protected override void Init()
		{
			// Base Init first so the style exists. Options is created here, reached from the base
			// constructor, so it is never null, and it has no setter.
			base.Init();
			_options = new BarcodeOptions();
		}
		#endregion

        #region Public Methods

        /// <summary>
        /// Copies the property value from an object to another for the specified BarCode.
        /// </summary>
        /// <param name="source">The source of the object.</param>
        public override void AssignFrom(object source)
		{
			base.AssignFrom(source);
			RenderBarCode bc = source as RenderBarCode;
			if (bc != null)
			{
				// The source options are copied into this object's own instance, which is kept
				// rather than replaced.
				_options.AssignFrom(bc._options);
				_text = bc._text;
				_barCodeType = bc._barCodeType;
			}
		}

        /// <summary>
        /// Creates a barcode.
        /// </summary>
        /// <returns>The barcode created.</returns>
		public override object CreateSame()
		{
			// Used by Clone: a bare barcode is made, and its values come from AssignFrom.
			return new RenderBarCode();
		}
        #endregion

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the text to be associated with the barcode.
        /// </summary>
        /// <value>Text</value>
        public string Text
		{
			get
			{
                // A null text reads as an empty string, so callers never receive null.
                return _text != null ? _text : string.Empty;
			}
			set
			{
                _text = value;
			}
		}

        /// <summary>
        /// Gets or sets the type of BarCode.
        /// </summary>
        /// <value>BarCodeType</value>
        public BarCodeEnum BarCodeType
        {
            get
            {
                return _barCodeType;
            }
            set
            {
                // None is rejected with an exception and the previous type is kept; every other
                // value is accepted.
                if (value == BarCodeEnum.None)
                {
                    throw new Exception(Strings.BarCode.InvalidBarCodeNone);
                }
                _barCodeType = value;
            }
        }

        /// <summary>
        /// Specifies properties that defines the behaviour and the appearance of the barcode.
        /// </summary>
        public BarcodeOptions Options
        {
            get
            {
                return _options;
            }
        }

        #endregion

        Dictionary IDictionaryItemLinkOwner.Dictionary
        {
            get 
            {
                if (Document != null)
                {
                    return Document.Dictionary;
                }
                return null;
            }
        }
    }
}
