/*
 * Holds the shared barcode settings (checksum, caption grouping, text alignment, caption position,
 * supplement text and bar direction) and eight nested option objects: size options plus seven
 * symbology-specific sets. Changes propagate upward. The constructor links each nested object to
 * this instance through SetNotify, so an edit inside it arrives at INotify.ChangeValue, and
 * StartUpdate passes it on to whatever listener was assigned through Notify. Designer persistence
 * uses the private ShouldSerialize/Reset pairs. The native binary format uses WriteNative and
 * ReadNative, with one nested serializer class per sub-object that maps its members to numbered
 * fields. AssignFrom and Clone copy values into existing sub-objects, so the notification links
 * stay in place.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Resources;
using C1.FenleVel.Localization;
using C1.FenleVel.Serialization;
using C1.FenleVel.NativeSerialization;
using C1.BarCode;

namespace C1.FenleVel
{
	/// <summary>
	/// Represents common barcode options.
	/// </summary>
	[C1ClassSerialization(true)]
	public class BarcodeOptions: IC1NativeSerializable, ICloneable, C1.BarCode.INotify
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int TextAlignTagLegacy = 1;

		/// <summary>
		/// Field ids of the native format, one per member. ReadNative dispatches on these values,
		/// so changing one stops streams written with the old value from reaching the right member.
		/// </summary>
		private const int id_TextAlign = 1;
		private const int id_CaptionGrouping = 2;
		private const int id_CaptionPosition = 3;
		private const int id_CheckSumEnabled = 4;
		private const int id_BarDirection = 5;
		private const int id_SupplementNumber = 6;
		private const int id_SizeOptions = 7;
		private const int id_Code49 = 8;
		private const int id_DataMatrix = 9;
		private const int id_GS1Composite = 10;
		private const int id_MicroPDF417 = 11;
		private const int id_PDF417 = 12;
		private const int id_QRCode = 13;
		private const int id_RssExpandedStacked = 14;

		/// <summary>
		/// These defaults are shared by the field initialisers, the DefaultValue attributes,
		/// ShouldSerialize, ResetToDefaults and WriteNative. A value equal to its default is left
		/// out of native output, so on read the member simply keeps its initialised value.
		/// </summary>
		private const bool def_CheckSumEnabled = true;
		private const bool def_CaptionGrouping = true;
		private const TextAlignment def_TextAlign = TextAlignment.Center;
		private const BarCodeDirection def_BarDirection = BarCodeDirection.LeftToRight;
		private const BarCodeCaptionPosition def_CaptionPosition = BarCodeCaptionPosition.None;

		/// <summary>
		/// The attributes name the persisted XML attribute and the value regarded as the default.
		/// </summary>
		[XmlAttribute("CheckSumEnabled")]
		[DefaultValue(def_CheckSumEnabled)]
		private bool _checkSumEnabled = def_CheckSumEnabled;
		[XmlAttribute("CaptionGrouping")]
		[DefaultValue(def_CaptionGrouping)]
		private bool _captionGrouping = def_CaptionGrouping;
		[XmlAttribute("TextAlign")]
		[DefaultValue(def_TextAlign)]
		private TextAlignment _textAlign = def_TextAlign;
		/// <summary>
		/// Starts empty. The setter also accepts null, and ShouldSerializeSupplementNumber treats
		/// null and empty alike as unset.
		/// </summary>
		[XmlAttribute("SupplementNumber")]
		private string _supplementNumber = string.Empty;
		[XmlAttribute("BarDirection")]
		[DefaultValue(def_BarDirection)]
		private BarCodeDirection _barDirection;
		[XmlAttribute("CaptionPosition")]
		[DefaultValue(def_CaptionPosition)]
		private BarCodeCaptionPosition _captionPosition;

		/// <summary>
		/// The constructor creates every one of these and every setter rejects null, so the methods
		/// below dereference them without checks.
		/// </summary>
		private BarcodeSizeOptions _sizeOptions;
		private QRCodeOptions _qrCode;
		private Code49Options _code49;
		private PDF417Options _pdf417;
		private MicroPDF417Options _microPdf417;
		private GS1CompositeOptions _gs1Composite;
		private RssExpandedStackedOptions _rssExpandedStacked;
		private DataMatrixOptions _dataMatrix;

		/// <summary>
		/// Listener for changes of this object. It stays null until Notify is set, and while it is
		/// null StartUpdate does nothing.
		/// </summary>
		private C1.BarCode.INotify _notify;

		#region Ctor.

		/// <summary>
		/// Initializes a new instance of the <see cref="BarcodeOptions"/> class.
		/// </summary>
		public BarcodeOptions()
		{
			// Each sub-object is created and then pointed at this instance, so its changes reach
			// ChangeValue below. A sub-object left without SetNotify would change without anyone
			// being told.
			_sizeOptions = new BarcodeSizeOptions();
			_sizeOptions.SetNotify(this);
			_qrCode = new QRCodeOptions();
			_qrCode.SetNotify(this);
			_code49 = new Code49Options();
			_code49.SetNotify(this);
			_pdf417 = new PDF417Options();
			_pdf417.SetNotify(this);
			_microPdf417 = new MicroPDF417Options();
			_microPdf417.SetNotify(this);
			_gs1Composite = new GS1CompositeOptions();
			_gs1Composite.SetNotify(this);
			_rssExpandedStacked = new RssExpandedStackedOptions();
			_rssExpandedStacked.SetNotify(this);
			_dataMatrix = new DataMatrixOptions();
			_dataMatrix.SetNotify(this);
		}

		#endregion Ctor.

		#region Non-public methods.

		/// <summary>
		/// Designer-style ShouldSerialize/Reset pair for SupplementNumber. System.ComponentModel
		/// property descriptors find these methods by name through reflection, which is why they
		/// can be private.
		/// </summary>
		private bool ShouldSerializeSupplementNumber()
		{
			return !string.IsNullOrEmpty(_supplementNumber);
		}

		private void ResetSupplementNumber()
		{
			_supplementNumber = string.Empty;
		}
		
		/// <summary>
		/// The remaining pairs delegate to the sub-object's own ShouldSerialize and Reset, so
		/// whether a nested object is persisted or reset is decided by that object.
		/// </summary>
		private bool ShouldSerializeSizeOptions()
		{
			return _sizeOptions.ShouldSerialize();
		}

		private void ResetSizeOptions()
		{
			_sizeOptions.Reset();
		}

		private bool ShouldSerializeCode49()
		{
			return _code49.ShouldSerialize();
		}

		private void ResetCode49()
		{
			_code49.Reset();
		}

		private bool ShouldSerializeQRCode()
		{
			return _qrCode.ShouldSerialize();
		}

		private void ResetQRCode()
		{
			_qrCode.Reset();
		}

		private bool ShouldSerializePDF417()
		{
			return _pdf417.ShouldSerialize();
		}

		private void ResetPDF417()
		{
			_pdf417.Reset();
		}

		private bool ShouldSerializeMicroPDF417()
		{
			return _microPdf417.ShouldSerialize();
		}

		private void ResetMicroPDF417()
		{
			_microPdf417.Reset();
		}

		private bool ShouldSerializeGS1Composite()
		{
			return _gs1Composite.ShouldSerialize();
		}

		private void ResetGS1Composite()
		{
			_gs1Composite.Reset();
		}

		private bool ShouldSerializeRssExpandedStacked()
		{
			return _rssExpandedStacked.ShouldSerialize();
		}

		private void ResetRssExpandedStacked()
		{
			_rssExpandedStacked.Reset();
		}

		private bool ShouldSerializeDataMatrix()
		{
			return _dataMatrix.ShouldSerialize();
		}

		private void ResetDataMatrix()
		{
			_dataMatrix.Reset();
		}

		/// <summary>
		/// Raises the change for this object. The sender passed on is this instance even when the
		/// change began inside a sub-object, so listeners always see BarcodeOptions as the source.
		/// </summary>
		private void StartUpdate()
		{
			if(_notify != null)
			{
				_notify.ChangeValue(this);
			}
		}

		#endregion Non-public methods.

		#region Object model.

		/// <summary>
		/// True when anything differs from its default. Scalars are compared directly, then each
		/// sub-object is asked in turn, and the || chain stops at the first true. Example: with
		/// everything at its defaults except TextAlign set to something other than Center, the
		/// third term is true and no sub-object is queried.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return
				!_checkSumEnabled 
				|| !_captionGrouping
				|| _textAlign != def_TextAlign 
				|| ShouldSerializeSupplementNumber()
				|| _barDirection != def_BarDirection
				|| _captionPosition != def_CaptionPosition
				|| _sizeOptions.ShouldSerialize()
				|| _qrCode.ShouldSerialize()
				|| _code49.ShouldSerialize()
				|| _pdf417.ShouldSerialize()
				|| _microPdf417.ShouldSerialize()
				|| _gs1Composite.ShouldSerialize()
				|| _rssExpandedStacked.ShouldSerialize()
				|| _dataMatrix.ShouldSerialize()
				;
		}

		/// <summary>
		/// Restores every scalar to its default and resets each sub-object in place. It assigns the
		/// fields directly rather than through the setters, so this method itself raises no change
		/// notification.
		/// </summary>
		internal void ResetToDefaults()
		{
			_checkSumEnabled = def_CheckSumEnabled;
			_captionGrouping = def_CaptionGrouping;
			_textAlign = def_TextAlign;
			ResetSupplementNumber();
			_barDirection = def_BarDirection;
			_captionPosition = def_CaptionPosition;
			_sizeOptions.Reset();
			_qrCode.Reset();
			_code49.Reset();
			_pdf417.Reset();
			_microPdf417.Reset();
			_gs1Composite.Reset();
			_rssExpandedStacked.Reset();
			_dataMatrix.Reset();
		}

		/// <summary>
		/// Writes the scalar fields first, each only when it differs from its default, then each
		/// sub-object through its serializer wrapper. The order here need not match ReadNative,
		/// because reading dispatches by id.
		/// </summary>
		internal void WriteNative(NativeWriter writer)
		{
			writer.WriteBooleanIfChanged(id_CheckSumEnabled, _checkSumEnabled, def_CheckSumEnabled);
			writer.WriteBooleanIfChanged(id_CaptionGrouping, _captionGrouping, def_CaptionGrouping);
			writer.WriteLongIfChanged(id_TextAlign, (int)_textAlign, (int)def_TextAlign);
			// An empty supplement is skipped; on read the target then keeps its current value,
			// which is empty for a fresh instance.
			writer.WriteStringIfNotEmpty(id_SupplementNumber, _supplementNumber);
			writer.WriteLongIfChanged(id_BarDirection, (int)_barDirection, (int)def_BarDirection);
			writer.WriteLongIfChanged(id_CaptionPosition, (int)_captionPosition, (int)def_CaptionPosition);

			// Each wrapper is built around the current sub-object instance that the public
			// property returns and reads that object's members when it is written.
			writer.WriteObjectValueField(id_SizeOptions, new SizeOptionsSerializer(SizeOptions), false, false);
			writer.WriteObjectValueField(id_QRCode, new QRCodeSerializer(QRCode), false, false);
			writer.WriteObjectValueField(id_Code49, new Code49Serializer(Code49), false, false);
			writer.WriteObjectValueField(id_PDF417, new PDF417Serializer(PDF417), false, false);
			writer.WriteObjectValueField(id_MicroPDF417, new MicroPdf417Serializer(MicroPDF417), false, false);
			writer.WriteObjectValueField(id_GS1Composite, new Gs1CompositeSerializer(GS1Composite), false, false);
			writer.WriteObjectValueField(id_RssExpandedStacked, new RssExpandedStackedSerializer(RssExpandedStacked), false, false);
			writer.WriteObjectValueField(id_DataMatrix, new DataMatrixSerializer(DataMatrix), false, false);
		}

		/// <summary>
		/// Handles one field per call. The switch treats reader.FormatVersion as the id of the
		/// announced field and stores its value in the matching member. An id with no case leaves
		/// every member unchanged.
		/// </summary>
		internal void ReadNative(NativeReader reader)
		{
			switch (reader.FormatVersion)
			{
			case id_CheckSumEnabled:
				// Scalar values go straight into the backing fields, bypassing the setters, so
				// reading them raises no change notification.
				_checkSumEnabled = reader.ReadFlag();
				break;

			case id_CaptionGrouping:
				_captionGrouping = reader.ReadFlag();
				break;

			case id_TextAlign:
				// The integer read is cast to the enum type, and the cast accepts any integer,
				// named or not.
				_textAlign = (TextAlignment)reader.ReadLongValue();
				break;

			case id_SupplementNumber:
				_supplementNumber = reader.ReadString();
				break;

			case id_BarDirection:
				_barDirection = (BarCodeDirection)reader.ReadLongValue();
				break;

			case id_CaptionPosition:
				_captionPosition = (BarCodeCaptionPosition)reader.ReadLongValue();
				break;

			case id_Code49:
				{
					// Wrapping the existing sub-object fills it in place, so the link made in the
					// constructor survives. Its setters run during reading, and any notification
					// they raise travels through that link to StartUpdate.
					var code49 = new Code49Serializer(Code49);
					reader.ReadObjectWithContext(code49, null, null);
				}
				break;

			case id_DataMatrix:
				{
					var dataMatrix = new DataMatrixSerializer(DataMatrix);
					reader.ReadObjectWithContext(dataMatrix, null, null);
				}
				break;

			case id_GS1Composite:
				{
					var gs1Composite = new Gs1CompositeSerializer(GS1Composite);
					reader.ReadObjectWithContext(gs1Composite, null, null);
				}
				break;

			case id_MicroPDF417:
				{
					var microPdf417 = new MicroPdf417Serializer(MicroPDF417);
					reader.ReadObjectWithContext(microPdf417, null, null);
				}
				break;

			case id_PDF417:
				{
					var pdf417 = new PDF417Serializer(PDF417);
					reader.ReadObjectWithContext(pdf417, null, null);
				}
				break;

			case id_QRCode:
				{
					var qrCode = new QRCodeSerializer(QRCode);
					reader.ReadObjectWithContext(qrCode, null, null);
				}
				break;

			case id_RssExpandedStacked:
				{
					var rssExpandedStacked = new RssExpandedStackedSerializer(RssExpandedStacked);
					reader.ReadObjectWithContext(rssExpandedStacked, null, null);
				}
				break;

			case id_SizeOptions:
				{
					var sizeOptions = new SizeOptionsSerializer(SizeOptions);
					reader.ReadObjectWithContext(sizeOptions, null, null);
				}
				break;
			}
		}

		/// <summary>
		/// Listener assigned by the owner. AssignFrom and Clone do not copy it, so a clone reports
		/// to nobody until its Notify is set.
		/// </summary>
		internal C1.BarCode.INotify Notify
		{
			get
			{
				return _notify;
			}
			set
			{
				_notify = value;
			}
		}

		/// <summary>
		/// True only for BottomToTop and TopToBottom; LeftToRight or any other value gives false.
		/// </summary>
		internal bool IsStackedDirection
		{
			get
			{
				return BarDirection == BarCodeDirection.BottomToTop || BarDirection == BarCodeDirection.TopToBottom;
			}
		}

		/// <summary>
		/// Copies every value from source into this instance. Scalars are assigned to fields, and
		/// sub-objects go through their own AssignFrom, so this object keeps its own sub-object
		/// instances and their links instead of sharing those of source. A null source throws
		/// NullReferenceException at the first field access. This method itself does not call
		/// StartUpdate.
		/// </summary>
		public void AssignFrom(BarcodeOptions source)
		{
			_checkSumEnabled = source._checkSumEnabled;
			_captionGrouping = source._captionGrouping;
			_textAlign = source._textAlign;
			_supplementNumber = source._supplementNumber;
			_barDirection = source._barDirection;
			_captionPosition = source._captionPosition;
			_sizeOptions.AssignFrom(source._sizeOptions);
			_qrCode.AssignFrom(source._qrCode);
			_code49.AssignFrom(source._code49);
			_pdf417.AssignFrom(source._pdf417);
			_microPdf417.AssignFrom(source._microPdf417);
			_gs1Composite.AssignFrom(source._gs1Composite);
			_rssExpandedStacked.AssignFrom(source._rssExpandedStacked);
			_dataMatrix.AssignFrom(source._dataMatrix);
		}

		#endregion Object model.

		#region Public properties.

		/// <summary>
		/// Gets or sets barcode size options.
		/// </summary>
		[Category("Appearance")]
		[C1Description("BarcodeOptions.SizeOptions", "Specifies options affecting the size of the barcode.")]
		[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
		[XmlElement("SizeOptions")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		public BarcodeSizeOptions SizeOptions
		{
			get
			{
				return _sizeOptions;
			}
			set
			{
				// Replacing a sub-object: null throws, and assigning the current instance returns
				// early. Otherwise the old object is detached first so it no longer forwards
				// changes here, the new one is attached, and one change is raised. Every
				// sub-object property below repeats these steps in the same order.
				if (value == null)
					throw new ArgumentNullException();
				if (_sizeOptions == value)
					return;
				
				_sizeOptions.SetNotify(null);
				_sizeOptions = value;
				_sizeOptions.SetNotify(this);

				StartUpdate();
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="Boolean"/> value indicating whether to split the caption text in groups.
		/// </summary>
		[Category("Appearance")]
		[C1Description("BarcodeOptions.CaptionGrouping", "Indicates whether to split the caption text into groups for barcode types that support it.")]
		[DefaultValue(def_CaptionGrouping)]
		public bool CaptionGrouping
		{
			get { return _captionGrouping; }
			set
			{
				// Setting the current value returns early, so only a real change calls
				// StartUpdate. The other scalar setters follow the same rule.
				if (value == _captionGrouping)
					return;

				_captionGrouping = value;

				StartUpdate();
			}
		}

		/// <summary>
		/// Gets or sets the vertical position of caption relative to barcode.
		/// </summary>
		[Category("Appearance")]
		[C1Description("BarcodeOptions.CaptionPosition", "Specifies the vertical position of caption relative to barcode.")]
		[DefaultValue(def_CaptionPosition)]
		public BarCodeCaptionPosition CaptionPosition
		{
			get
			{
				return _captionPosition;
			}

			set
			{
				if (_captionPosition == value)
					return;

				_captionPosition = value;
				StartUpdate();
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="Boolean"/> value indicating whether CheckSum is calculated when generating the barcode.
		/// </summary>
		[DefaultValue(def_CheckSumEnabled)]
		[C1Description("BarcodeOptions.CheckSumEnabled", "Specifies whether a checksum of the barcode will be computed and included in the barcode when applicable.")]
		[Category("Behavior")]
		public bool CheckSumEnabled
		{
			get { return _checkSumEnabled; }
			set
			{
				if (_checkSumEnabled == value)
					return;

				_checkSumEnabled = value;

				StartUpdate();
			}
		}

		/// <summary>
		/// Gets or sets the supplementary number for barcode data.
		/// </summary>
		/// <remarks>
		/// The Supplement is a 2/5 digit for EAN/UPC symbologies.
		/// </remarks>
		[C1Description("BarcodeOptions.SupplementNumber", "Specifies the supplement for the barcode data, supplement is 2/5 digit for EAN/UPC symbologies.")]
		public string SupplementNumber
		{
			get { return _supplementNumber; }
			set
			{
				// String equality compares contents, so an equal string raises nothing. Null and
				// empty are different values here, so switching between them does raise a change.
				if (_supplementNumber == value)
					return;

				_supplementNumber = value;

				StartUpdate();
			}
		}

		[Category("Appearance")]
		[C1Description("BarcodeOptions.TextAlign", "Specifies the caption text alignment.")]
		[DefaultValue(def_TextAlign)]
		public TextAlignment TextAlign
		{
			get { return _textAlign; }
			set
			{
				if (_textAlign == value)
					return;

				_textAlign = value;
				StartUpdate();
			}
		}

		/// <summary>
		/// Gets or sets the bar's direction.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("BarcodeOptions.BarDirection", "Gets or sets the barcode's direction.")]
		[DefaultValue(def_BarDirection)]
		public BarCodeDirection BarDirection
		{
			get { return _barDirection; }
			set
			{
				if (_barDirection == value)
					return;

				_barDirection = value;
				StartUpdate();
			}
		}

		/// <summary>
		/// Gets or sets options for Code49 barcode type.
		/// </summary>
		/// <value>A <see cref="Code49Options"/> object representing options for Code49 barcode type.</value>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
		[C1Description("BarcodeOptions.Code49", "Additional options for Code49 barcodes.")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[C1IgnoreTypeConverter]
		public Code49Options Code49
		{
			get
			{
				return _code49;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (_code49 == value)
					return;

				_code49.SetNotify(null);
				_code49 = value;
				_code49.SetNotify(this);

				StartUpdate();
			}
		}

		/// <summary>
		/// Gets or sets options for QR barcode type.
		/// </summary>
		/// <value>A <see cref="QRCodeOptions"/> object representing options for QR barcode type.</value>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
		[C1Description("BarcodeOptions.QRCode", "Additional options for QR barcodes.")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[C1IgnoreTypeConverter]
		public QRCodeOptions QRCode
		{
			get
			{
				return _qrCode;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (_qrCode == value)
					return;

				_qrCode.SetNotify(null);
				_qrCode = value;
				_qrCode.SetNotify(this);

				StartUpdate();
			}
		}

		/// <summary>
		/// Gets or sets options for PDF417 barcode type.
		/// </summary>
		/// <value>A <see cref="PDF417Options"/> object representing options for PDF417 barcode type.</value>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
		[C1Description("BarcodeOptions.PDF417", "Additional options for PDF417 barcodes.")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[C1IgnoreTypeConverter]
		public PDF417Options PDF417
		{
			get
			{
				return _pdf417;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (_pdf417 == value)
					return;

				_pdf417.SetNotify(null);
				_pdf417 = value;
				_pdf417.SetNotify(this);

				StartUpdate();
			}
		}

		/// <summary>
		/// Gets or sets options for MicroPDF417 barcode type.
		/// </summary>
		/// <value>A <see cref="MicroPDF417Options"/> object representing options for MicroPDF417 barcode type.</value>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
		[C1Description("BarcodeOptions.MicroPDF417", "Additional options for MicroPDF417 barcodes.")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[C1IgnoreTypeConverter]
		public MicroPDF417Options MicroPDF417
		{
			get
			{
				return _microPdf417;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (_microPdf417 == value)
					return;

				_microPdf417.SetNotify(null);
				_microPdf417 = value;
				_microPdf417.SetNotify(this);

				StartUpdate();
			}
		}

		/// <summary>
		/// Gets or sets options for composite barcode types.
		/// </summary>
		/// <value>A <see cref="GS1CompositeOptions"/> object representing options for composite barcode types.</value>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
		[C1Description("BarcodeOptions.GS1Composite", "Additional options for composite barcodes.")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[C1IgnoreTypeConverter]
		public GS1CompositeOptions GS1Composite
		{
			get
			{
				return _gs1Composite;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (_gs1Composite == value)
					return;

				_gs1Composite.SetNotify(null);
				_gs1Composite = value;
				_gs1Composite.SetNotify(this);

				StartUpdate();
			}
		}

		/// <summary>
		/// Gets or sets options for RSS Expanded Stacked barcode type.
		/// </summary>
		/// <value>A <see cref="RssExpandedStackedOptions"/> object representing options for RSS expanded stacked barcode type.</value>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
		[C1Description("BarcodeOptions.RssExpandedStacked", "Additional options for RSS expanded stacked barcodes.")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[C1IgnoreTypeConverter]
		public RssExpandedStackedOptions RssExpandedStacked
		{
			get
			{
				return _rssExpandedStacked;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (_rssExpandedStacked == value)
					return;

				_rssExpandedStacked.SetNotify(null);
				_rssExpandedStacked = value;
				_rssExpandedStacked.SetNotify(this);

				StartUpdate();
			}
		}

		/// <summary>
		/// Gets or sets options for DataMatrix barcode type.
		/// </summary>
		/// <value>A <see cref="DataMatrixOptions"/> object representing options for DataMatrix barcode type.</value>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
		[C1Description("BarcodeOptions.DataMatrix", "Additional options for DataMatrix barcodes.")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[C1IgnoreTypeConverter]
		public DataMatrixOptions DataMatrix
		{
			get
			{
				return _dataMatrix;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (_dataMatrix == value)
					return;

				_dataMatrix.SetNotify(null);
				_dataMatrix = value;
				_dataMatrix.SetNotify(this);

				StartUpdate();
			}
		}

		#endregion Public properties.

		#region IC1NativeSerializable implementation.

		/// <summary>
		/// Both interface methods only route to WriteNative and ReadNative.
		/// </summary>
		void IC1NativeSerializable.Serialize(NativeWriter writer)
		{
			WriteNative(writer);
		}

		void IC1NativeSerializable.Deserialize(NativeReader reader)
		{
			// The loop reads a boolean before each field. True means a field follows and
			// ReadNative consumes it; false ends this object's fields.
			while (reader.ReadBoolean())
			{
				ReadNative(reader);
			}
		}

		#endregion IC1NativeSerializable implementation.

		#region ICloneable implementation.

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public object Clone()
		{
			// The fresh instance already owns its own sub-objects linked to itself, so AssignFrom
			// only copies values into them. The copy therefore shares no option objects with this
			// one, and its Notify is null.
			var copy = new BarcodeOptions();
			copy.AssignFrom(this);
			return copy;
		}
		#endregion ICloneable implementation.

		#region INotify Members

		/// <summary>
		/// Entry point for changes from any sub-object. The sender is dropped and the change is
		/// raised again with this instance as the sender.
		/// </summary>
		void C1.BarCode.INotify.ChangeValue(object sender)
		{
			StartUpdate();
		}

		#endregion

		#region ** serialization base class.

		/// <summary>
		/// Adapter that lets a sub-object take part in the native format. Deserialize reads the
		/// same flag-then-field sequence as BarcodeOptions and passes each field to ReadField,
		/// while subclasses override Serialize and ReadField for their own ids.
		/// </summary>
		private class OptionsSerializerBase : IC1NativeSerializable
		{
			internal const int SerializerTag = 1;

			/// <summary>
			/// The wrapped sub-object. Each subclass's typed property casts it back, and the cast
			/// matches because each subclass constructor accepts only its specific type.
			/// </summary>
			public BarCodeOptionsBase Target;

			public OptionsSerializerBase(BarCodeOptionsBase bob)
			{
				Target = bob;
			}

			/// <summary>
			/// Empty hook reached from the default branch of every subclass, so an id unknown to
			/// the subclass is handled by nothing.
			/// </summary>
			public virtual void ReadField(NativeReader reader)
			{
			}

			public virtual void Serialize(NativeWriter writer)
			{
			}

			public void Deserialize(NativeReader reader)
			{
				while (reader.ReadBoolean())
				{
					ReadField(reader);
				}
			}
		}

		#endregion ** serialization base class.

		#region ** serialization classes.

		/// <summary>
		/// Maps BarcodeSizeOptions to ids 1001 to 1005. Every serializer starts its ids at 1001,
		/// which is allowed because each nested object is read through its own wrapper, so ids only
		/// need to be unique within one class.
		/// </summary>
		private class SizeOptionsSerializer : OptionsSerializerBase
		{
			internal const int SizeTag = 1001;

			private const int id_ModuleSize = SizeTag + 0;
			private const int id_NarrowWideRatio = SizeTag + 1;
			private const int id_SizeMode = SizeTag + 2;
			private const int id_BarHeight = SizeTag + 3;
			private const int id_SupplementSpacing = SizeTag + 4;

			public SizeOptionsSerializer(BarcodeSizeOptions bso)
				: base(bso)
			{
			}

            public BarcodeSizeOptions SizeTarget
			{
				get
				{
					return (BarcodeSizeOptions)Target;
				}
			}

			public override void Serialize(NativeWriter writer)
			{
				base.Serialize(writer);

				// Unlike the other serializers, size fields are written only when they differ from
				// the literals given here; for example, BarHeight is left out when it is 720 and
				// NarrowWideRatio when it is 2. On read, a missing field keeps the target's
				// current value, so these literals must equal the defaults of BarcodeSizeOptions
				// for a round trip to restore every value.
				writer.WriteDoubleIfChanged(id_ModuleSize, SizeTarget.ModuleSize, 0d);
				writer.WriteDoubleIfChanged(id_NarrowWideRatio, SizeTarget.NarrowWideRatio, 2d);
				// SizeMode is stored as its integer value and compared with 0.
				writer.WriteLongIfChanged(id_SizeMode, (int)SizeTarget.SizeMode, 0L);
				writer.WriteDoubleIfChanged(id_BarHeight, SizeTarget.BarHeight, 720d);
				writer.WriteDoubleIfChanged(id_SupplementSpacing, SizeTarget.SupplementSpacing, 150d);
			}
			public override void ReadField(NativeReader reader)
			{
				switch (reader.FormatVersion)
				{
				case id_ModuleSize:
					SizeTarget.ModuleSize = reader.ReadDouble();
					break;
				case id_NarrowWideRatio:
					SizeTarget.NarrowWideRatio = reader.ReadDouble();
					break;
				case id_SizeMode:
					// The cast back to BarcodeSizeMode accepts any integer.
					SizeTarget.SizeMode = (BarcodeSizeMode)reader.ReadLongValue();
					break;
				case id_BarHeight:
					SizeTarget.BarHeight = reader.ReadDouble();
					break;
				case id_SupplementSpacing:
					SizeTarget.SupplementSpacing = reader.ReadDouble();
					break;
				default:
					base.ReadField(reader);
					break;
				}
			}
		}

        /// <summary>
        /// Code49 options: the grouping flag at 1001 and the group number at 1002.
        /// </summary>
        private class Code49Serializer : OptionsSerializerBase
		{
			internal const int Code49SerializerTag = 1001;

			private const int id_Grouping = Code49SerializerTag + 0;
			private const int id_Group = Code49SerializerTag + 1;

			public Code49Serializer(Code49Options c49o)
				: base(c49o)
			{
			}

			public Code49Options Code49Target
			{
				get
				{
					return (Code49Options)Target;
				}
			}

			public override void Serialize(NativeWriter writer)
			{
				base.Serialize(writer);

				// These Field calls take no default to compare with, unlike the IfChanged calls
				// used for the size options.
				writer.WriteBooleanField(id_Grouping, Code49Target.Grouping);
				writer.WriteInt32Field(id_Group, Code49Target.Group);
			}
			public override void ReadField(NativeReader reader)
			{
				switch (reader.FormatVersion)
				{
				case id_Grouping:
					Code49Target.Grouping = reader.ReadFlag();
					break;
				case id_Group:
					Code49Target.Group = reader.ReadInt32();
					break;
				default:
					base.ReadField(reader);
					break;
				}
			}
		}

        /// <summary>
        /// PDF417 options: column, row, error level and type at ids 1001 to 1004. Type is stored as
        /// its integer value.
        /// </summary>
        private class PDF417Serializer : OptionsSerializerBase
		{
			internal const int PDF417SerializerTag = 1001;

			private const int id_Column = PDF417SerializerTag + 0;
			private const int id_Row = PDF417SerializerTag + 1;
			private const int id_ErrorLevel = PDF417SerializerTag + 2;
			private const int id_Type = PDF417SerializerTag + 3;

			public PDF417Serializer(PDF417Options pdf417o)
				: base(pdf417o)
			{
			}

			public PDF417Options PDF417Target
			{
				get
				{
					return (PDF417Options)Target;
				}
			}

			public override void Serialize(NativeWriter writer)
			{
				base.Serialize(writer);

				writer.WriteInt32Field(id_Column, PDF417Target.Column);
				writer.WriteInt32Field(id_Row, PDF417Target.Row);
				writer.WriteInt32Field(id_ErrorLevel, PDF417Target.ErrorLevel);
				writer.WriteLongField(id_Type, (int)PDF417Target.Type);
			}
			public override void ReadField(NativeReader reader)
			{
				switch (reader.FormatVersion)
				{
				case id_Column:
					PDF417Target.Column = reader.ReadInt32();
					break;
				case id_Row:
					PDF417Target.Row = reader.ReadInt32();
					break;
				case id_ErrorLevel:
					PDF417Target.ErrorLevel = reader.ReadInt32();
					break;
				case id_Type:
					PDF417Target.Type = (PDF417Type)reader.ReadLongValue();
					break;
				default:
					base.ReadField(reader);
					break;
				}
			}
		}

		/// <summary>
		/// QR code options: seven fields at ids 1001 to 1007. Model, ErrorLevel and Mask are stored
		/// as integers, and Encoding goes through the writer's dedicated encoding field and
		/// ReadEncoding.
		/// </summary>
		private class QRCodeSerializer : OptionsSerializerBase
		{
			internal const int QRCodeSerializerTag = 1001;

			private const int id_Model = QRCodeSerializerTag + 0;
			private const int id_ErrorLevel = QRCodeSerializerTag + 1;
			private const int id_Version = QRCodeSerializerTag + 2;
			private const int id_Mask = QRCodeSerializerTag + 3;
			private const int id_Connection = QRCodeSerializerTag + 4;
			private const int id_ConnectionNumber = QRCodeSerializerTag + 5;
			private const int id_Encoding = QRCodeSerializerTag + 6;

			public QRCodeSerializer(QRCodeOptions qrco)
				: base(qrco)
			{
			}

			public QRCodeOptions QRCodeTarget
			{
				get
				{
					return (QRCodeOptions)Target;
				}
			}

			public override void Serialize(NativeWriter writer)
			{
				base.Serialize(writer);

				writer.WriteLongField(id_Model, (int)QRCodeTarget.Model);
				writer.WriteLongField(id_ErrorLevel, (int)QRCodeTarget.ErrorLevel);
				writer.WriteInt32Field(id_Version, QRCodeTarget.Version);
				writer.WriteLongField(id_Mask, (int)QRCodeTarget.Mask);
				writer.WriteBooleanField(id_Connection, QRCodeTarget.Connection);
				writer.WriteInt32Field(id_ConnectionNumber, QRCodeTarget.ConnectionNumber);
				writer.WriteEncodingField(id_Encoding, QRCodeTarget.Encoding);
			}
			public override void ReadField(NativeReader reader)
			{
				switch (reader.FormatVersion)
				{
				case id_Model:
					QRCodeTarget.Model = (QRCodeModel)reader.ReadLongValue();
					break;
				case id_ErrorLevel:
					QRCodeTarget.ErrorLevel = (QRCodeErrorLevel)reader.ReadLongValue();
					break;
				case id_Version:
					// Version is a plain Int32, not an enum, so it is read without a cast.
					QRCodeTarget.Version = reader.ReadInt32();
					break;
				case id_Mask:
					QRCodeTarget.Mask = (QRCodeMask)reader.ReadLongValue();
					break;
				case id_Connection:
					QRCodeTarget.Connection = reader.ReadFlag();
					break;
				case id_ConnectionNumber:
					QRCodeTarget.ConnectionNumber = reader.ReadInt32();
					break;
				case id_Encoding:
					QRCodeTarget.Encoding = reader.ReadEncoding();
					break;
				default:
					base.ReadField(reader);
					break;
				}
			}
		}

		/// <summary>
		/// RSS expanded stacked options: only RowCount, at id 1001.
		/// </summary>
		private class RssExpandedStackedSerializer : OptionsSerializerBase
		{
			internal const int RssSerializerTag = 1001;

			private const int id_RowCount = RssSerializerTag + 0;

			public RssExpandedStackedSerializer(RssExpandedStackedOptions rsoso)
				: base(rsoso)
			{
			}

			public RssExpandedStackedOptions RssTarget
			{
				get
				{
					return (RssExpandedStackedOptions)Target;
				}
			}

			public override void Serialize(NativeWriter writer)
			{
				base.Serialize(writer);

				writer.WriteInt32Field(id_RowCount, RssTarget.RowCount);
			}
			public override void ReadField(NativeReader reader)
			{
				switch (reader.FormatVersion)
				{
				case id_RowCount:
					RssTarget.RowCount = reader.ReadInt32();
					break;
				default:
					base.ReadField(reader);
					break;
				}
			}
		}

		/// <summary>
		/// DataMatrix options: seven fields at ids 1001 to 1007. The four enum members are stored
		/// as integers, followed by the structured-append flag, the structure number and
		/// FileIdentifier.
		/// </summary>
		private class DataMatrixSerializer : OptionsSerializerBase
		{
			internal const int DataMatrixSerializerTag = 1001;

			private const int id_EccMode = DataMatrixSerializerTag + 0;
			private const int id_Ecc200SymbolSize = DataMatrixSerializerTag + 1;
			private const int id_Ecc200EncodingMode = DataMatrixSerializerTag + 2;
			private const int id_Ecc000_140SymbolSize = DataMatrixSerializerTag + 3;
			private const int id_StructuredAppend = DataMatrixSerializerTag + 4;
			private const int id_StructureNumber = DataMatrixSerializerTag + 5;
			private const int id_FileIdentifier = DataMatrixSerializerTag + 6;

			public DataMatrixSerializer(DataMatrixOptions dmo)
				: base(dmo)
			{
			}

			public DataMatrixOptions DataMatrixTarget
			{
				get
				{
					return (DataMatrixOptions)Target;
				}
			}

			public override void Serialize(NativeWriter writer)
			{
				base.Serialize(writer);

				writer.WriteLongField(id_EccMode, (int)DataMatrixTarget.EccMode);
				writer.WriteLongField(id_Ecc200SymbolSize, (int)DataMatrixTarget.Ecc200SymbolSize);
				writer.WriteLongField(id_Ecc200EncodingMode, (int)DataMatrixTarget.Ecc200EncodingMode);
				writer.WriteLongField(id_Ecc000_140SymbolSize, (int)DataMatrixTarget.Ecc000_140SymbolSize);
				writer.WriteBooleanField(id_StructuredAppend, DataMatrixTarget.StructuredAppend);
				writer.WriteInt32Field(id_StructureNumber, DataMatrixTarget.StructureNumber);
				// FileIdentifier is written and read as a single byte, unlike the Int32 members.
				writer.WriteByteField(id_FileIdentifier, DataMatrixTarget.FileIdentifier);
			}
			public override void ReadField(NativeReader reader)
			{
				switch (reader.FormatVersion)
				{
				case id_EccMode:
					DataMatrixTarget.EccMode = (DataMatrixEccMode)reader.ReadLongValue();
					break;
				case id_Ecc200SymbolSize:
					DataMatrixTarget.Ecc200SymbolSize = (DataMatrixEcc200SymbolSize)reader.ReadLongValue();
					break;
				case id_Ecc200EncodingMode:
					DataMatrixTarget.Ecc200EncodingMode = (DataMatrixEcc200EncodingMode)reader.ReadLongValue();
					break;
				case id_Ecc000_140SymbolSize:
					DataMatrixTarget.Ecc000_140SymbolSize = (DataMatrixEcc000_140SymbolSize)reader.ReadLongValue();
					break;
				case id_StructuredAppend:
					DataMatrixTarget.StructuredAppend = reader.ReadFlag();
					break;
				case id_StructureNumber:
					DataMatrixTarget.StructureNumber = reader.ReadInt32();
					break;
				case id_FileIdentifier:
					DataMatrixTarget.FileIdentifier = reader.ReadByte();
					break;
				default:
					base.ReadField(reader);
					break;
				}
			}
		}

		/// <summary>
		/// MicroPDF417 options: compaction mode and version as integers, and file id, segment count
		/// and segment index as Int32, at ids 1001 to 1005. Its id_Version is 1005 while QR's is
		/// 1003; each constant is private to its own class, so they do not clash.
		/// </summary>
		private class MicroPdf417Serializer : OptionsSerializerBase
		{
			internal const int MicroPdf417SerializerTag = 1001;

			private const int id_CompactionMode = MicroPdf417SerializerTag + 0;
			private const int id_FileID = MicroPdf417SerializerTag + 1;
			private const int id_SegmentCount = MicroPdf417SerializerTag + 2;
			private const int id_SegmentIndex = MicroPdf417SerializerTag + 3;
			private const int id_Version = MicroPdf417SerializerTag + 4;

			public MicroPdf417Serializer(MicroPDF417Options m417o)
				: base(m417o)
			{
			}

			public MicroPDF417Options MicroPdf417Target
			{
				get
				{
					return (MicroPDF417Options)Target;
				}
			}

			public override void Serialize(NativeWriter writer)
			{
				base.Serialize(writer);

				writer.WriteLongField(id_CompactionMode, (int)MicroPdf417Target.CompactionMode);
				writer.WriteInt32Field(id_FileID, MicroPdf417Target.FileID);
				writer.WriteInt32Field(id_SegmentCount, MicroPdf417Target.SegmentCount);
				writer.WriteInt32Field(id_SegmentIndex, MicroPdf417Target.SegmentIndex);
				writer.WriteLongField(id_Version, (int)MicroPdf417Target.Version);
			}
			public override void ReadField(NativeReader reader)
			{
				switch (reader.FormatVersion)
				{
				case id_CompactionMode:
					MicroPdf417Target.CompactionMode = (MicroPDF417SymbolCompactionMode)reader.ReadLongValue();
					break;
				case id_FileID:
					MicroPdf417Target.FileID = reader.ReadInt32();
					break;
				case id_SegmentCount:
					MicroPdf417Target.SegmentCount = reader.ReadInt32();
					break;
				case id_SegmentIndex:
					MicroPdf417Target.SegmentIndex = reader.ReadInt32();
					break;
				case id_Version:
					MicroPdf417Target.Version = (MicroPDF417SymbolVersion)reader.ReadLongValue();
					break;
				default:
					base.ReadField(reader);
					break;
				}
			}
		}

        /// <summary>
        /// GS1 composite options: the composite type as an integer at 1001 and the Value string at
        /// 1002.
        /// </summary>
        private class Gs1CompositeSerializer : OptionsSerializerBase
		{
			internal const int Gs1CompositeSerializerTag = 1001;

			private const int id_Type = Gs1CompositeSerializerTag + 0;
			private const int id_Value = Gs1CompositeSerializerTag + 1;

			public Gs1CompositeSerializer(GS1CompositeOptions gs1co)
				: base(gs1co)
			{
			}

			public GS1CompositeOptions Gs1CompositeTarget
			{
				get
				{
					return (GS1CompositeOptions)Target;
				}
			}

			public override void Serialize(NativeWriter writer)
			{
				base.Serialize(writer);

				writer.WriteLongField(id_Type, (int)Gs1CompositeTarget.Type);
				// Value uses WriteStringField, with no empty check, unlike the
				// WriteStringIfNotEmpty call used for SupplementNumber.
				writer.WriteStringField(id_Value, Gs1CompositeTarget.Value);
			}
			public override void ReadField(NativeReader reader)
			{
				switch (reader.FormatVersion)
				{
				case id_Type:
					Gs1CompositeTarget.Type = (GS1CompositeType)reader.ReadLongValue();
					break;
				case id_Value:
					Gs1CompositeTarget.Value = reader.ReadString();
					break;
				default:
					base.ReadField(reader);
					break;
				}
			}
		}

		#endregion ** serialization classes.
	}
}
