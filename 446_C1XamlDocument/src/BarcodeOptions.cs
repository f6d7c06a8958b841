/*
 * Holds the barcode settings of a document element: six scalar settings, one size-options object
 * and seven per-symbology option objects. The constructor creates every nested object and hands
 * each one this instance through SetNotify. INotify.ChangeValue is therefore the entry point for
 * their reports, and it passes them, like changes to the scalar properties, to the one outer
 * receiver in _notify. Saving goes through a static property table that writes each scalar
 * together with its default constant. A nested object is written only when its ShouldSerialize
 * reports a non-default state. Loading wraps the existing nested instances in small private
 * serializers, so values land in place and the notify links survive. AssignFrom and Clone copy
 * values into nested objects the target already owns instead of sharing references.
 */
using System;
using Windows.UI.Xaml;
using System.ComponentModel;
using C1.BarCode;
using C1.Xaml.Document.Serialization;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Implements the ICloneable and INotify interfaces from C1.BarCode, named with their full
    /// namespace, together with the document serialization interface. Clone and ChangeValue below
    /// answer those contracts.
    /// </summary>
    public class BarcodeOptions : C1.BarCode.ICloneable, C1.BarCode.INotify, IC1Serializable
    {
        #region constant

        private const double c_DefNarrowBarWidth = 15.0;
        /// <summary>
        /// These defaults are used together by the field initialisers, Reset, ShouldSerialize, the
        /// DefaultValue attributes and the outer serializer table. Changing one constant therefore
        /// moves all of them at once.
        /// </summary>
        private const TextAlignment c_DefTextAlign = TextAlignment.Center;
        private const BarCodeDirection c_DefBarcodeDirection = BarCodeDirection.LeftToRight;
        private const BarCodeCaptionPosition c_DefCaptionPosition = BarCodeCaptionPosition.None;
        private const bool c_DefCaptionGrouping = true;
        private const bool c_DefCheckSumEnabled = true;

        #endregion

        #region fileds

        // basic setting
        private bool _checkSumEnabled = c_DefCheckSumEnabled;
        private bool _captionGrouping = c_DefCaptionGrouping;
        /// <summary>
        /// Unlike the two booleans above, these three fields have no initialiser and start at their
        /// enum's zero value. Reset and the property setters are what put them on the declared
        /// constants.
        /// </summary>
        private TextAlignment _textAlign;
        /// <summary>
        /// Starts as empty. ShouldSerializeSupplementNumber treats both null and empty as "not
        /// set".
        /// </summary>
        private string _supplementNumber = string.Empty;
        private BarCodeDirection _barcodeDirection;
        private BarCodeCaptionPosition _captionPosition;
        /// <summary>
        /// Each nested options field is assigned in the constructor and is never set to null
        /// afterwards. Every setter rejects null, and AssignFrom and deserialization modify the
        /// existing instances rather than replacing them.
        /// </summary>
        private BarcodeSizeOptions _sizeOptions;

        // type setting
        private QRCodeOptions _qrCodeOptions;
        private Code49Options _code49Options;
        private PDF417Options _pdf417Options;
        private MicroPDF417Options _microPDF417Options;
        private GS1CompositeOptions _gs1CompositeOptions;
        private RssExpandedStackedOptions _rssExpandedStackedOptions;
        private DataMatrixOptions _dataMatrixOptions;

        // notify for outside
        private INotify _notify;

        #endregion

        #region ctor

        /// <summary>
        /// Creates every nested options object and links it to this instance, so no nested field is
        /// ever null. The links are independent of each other, so their order does not matter.
        /// </summary>
        public BarcodeOptions()
        {
            _sizeOptions = new BarcodeSizeOptions();
            _sizeOptions.SetNotify(this as INotify);

            _qrCodeOptions = new QRCodeOptions();
            _qrCodeOptions.SetNotify(this as INotify);

            _code49Options = new Code49Options();
            _code49Options.SetNotify(this as INotify);

            _pdf417Options = new PDF417Options();
            _pdf417Options.SetNotify(this as INotify);

            _microPDF417Options = new MicroPDF417Options();
            _microPDF417Options.SetNotify(this as INotify);

            _gs1CompositeOptions = new GS1CompositeOptions();
            _gs1CompositeOptions.SetNotify(this as INotify);

            _rssExpandedStackedOptions = new RssExpandedStackedOptions();
            _rssExpandedStackedOptions.SetNotify(this as INotify);

            _dataMatrixOptions = new DataMatrixOptions();
            _dataMatrixOptions.SetNotify(this as INotify);
        }

        #endregion

        #region serialization

        /// <summary>
        /// Virtual so a derived type can supply its own table. The default is the one static table
        /// shared by all instances.
        /// </summary>
        internal virtual IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Both directions delegate to the table. Because they are explicit interface members, they
        /// are reachable only through an IC1Serializable reference.
        /// </summary>
        void IC1Serializable.Serialize(C1WriterBase writer) { GetPropsTable().Serialize<BarcodeOptions>(writer, this); }
        void IC1Serializable.Deserialize(C1ReaderBase reader) { GetPropsTable().Deserialize<BarcodeOptions>(reader, this); }
        /// <summary>
        /// Intentionally empty: every property is read through the lambdas registered in the table,
        /// not through this callback.
        /// </summary>
        void IC1Serializable.ReadProp(C1ReaderBase reader) { }

        /// <summary>
        /// Built once when the type is initialised and shared by every BarcodeOptions. It holds
        /// only delegates, so it carries no per-instance state.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        /// <summary>
        /// Each RegisterProp pairs a key with a write lambda (w, o) and a read lambda (r, o). Here
        /// o is the BarcodeOptions being saved or loaded.
        /// </summary>
        internal class PropsTable : C1PropsTable<BarcodeOptions>
        {
            /// <summary>
            /// These strings are the keys in the serialized output and the keys the readers are
            /// registered under. Renaming one changes what is written, and data saved under the old
            /// key would no longer match a registered reader.
            /// </summary>
            private const string c_CheckSumEnabled = "CheckSumEnabled";
            private const string c_CaptionGrouping = "CaptionGrouping";
            private const string c_TextAlign = "TextAlign";
            private const string c_SupplementNumber = "SupplementNumber";
            private const string c_BarCodeDirection = "BarCodeDirection";
            private const string c_CaptionPosition = "CaptionPosition";
            private const string c_SizeOptions = "SizeOptions";
            private const string c_Code49 = "Code49";
            private const string c_PDF417 = "PDF417";
            private const string c_QRCode = "QRCode";
            private const string c_RssExpandedStacked = "RssExpandedStacked";
            private const string c_DataMatrix = "DataMatrix";
            private const string c_MicroPDF417 = "MicroPDF417";
            private const string c_GS1Composite = "GS1Composite";

            public PropsTable()
            {
                // Scalar writers pass the default constant, the same value ShouldSerialize
                // compares against. Readers assign through the public setters, so loading a value
                // that differs from the current one raises OnPropertyChanged.
                RegisterProp(c_CheckSumEnabled,
                    (w, o) => w.WriteBool(c_CheckSumEnabled, o.CheckSumEnabled, c_DefCheckSumEnabled),
                    (r, o) => o.CheckSumEnabled = r.ReadBool());

                RegisterProp(c_CaptionGrouping,
                    (w, o) => w.WriteBool(c_CaptionGrouping, o.CaptionGrouping, c_DefCaptionGrouping),
                    (r, o) => o.CaptionGrouping = r.ReadBool());

                RegisterProp(c_TextAlign,
                    (w, o) => w.WriteEnum(c_TextAlign, o.TextAlign, c_DefTextAlign),
                    (r, o) => o.TextAlign = r.ReadEnum<TextAlignment>());

                // Writes the supplement number only when it is neither null nor empty, which
                // matches ShouldSerializeSupplementNumber.
                RegisterProp(c_SupplementNumber,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_SupplementNumber, o.SupplementNumber),
                    (r, o) => o.SupplementNumber = r.ReadString());

                RegisterProp(c_BarCodeDirection,
                    (w, o) => w.WriteEnum(c_BarCodeDirection, o.BarCodeDirection, c_DefBarcodeDirection),
                    (r, o) => o.BarCodeDirection = r.ReadEnum<BarCodeDirection>());

                RegisterProp(c_CaptionPosition,
                    (w, o) => w.WriteEnum(c_CaptionPosition, o.CaptionPosition, c_DefCaptionPosition),
                    (r, o) => o.CaptionPosition = r.ReadEnum<BarCodeCaptionPosition>());

                // The writer asks the nested object whether it differs from its defaults, so an
                // untouched size object produces no entry at all. The reader wraps the existing
                // o.SizeOptions instead of creating a new object. That way the loaded values fill
                // the instance already linked to this BarcodeOptions through SetNotify.
                RegisterProp(c_SizeOptions,
                         (w, o) =>
                         {
                             if (o.SizeOptions.ShouldSerialize())
                                 w.WriteObject(c_SizeOptions, new BarcodeSizeOptionsSerializer(o.SizeOptions));
                         },
                         (r, o) =>
                         {
                             r.ReadObject(new BarcodeSizeOptionsSerializer(o.SizeOptions));
                         });

                // Same write-if-changed and read-in-place pattern as SizeOptions. Each symbology
                // object gets a serializer of its own type whose table knows its properties.
                RegisterProp(c_Code49,
                    (w, o) =>
                    {
                        if (o.Code49.ShouldSerialize())
                            w.WriteObject(c_Code49, new Code49OptionsSerializer(o.Code49));
                    },
                    (r, o) => { r.ReadObject(new Code49OptionsSerializer(o.Code49)); });
                // The PDF417 options follow the same pattern. Its serializer's Options getter
                // casts the wrapped object to PDF417Options.
                RegisterProp(c_PDF417,
                    (w, o) =>
                    {
                        if (o.PDF417.ShouldSerialize())
                            w.WriteObject(c_PDF417, new PDF417OptionsSerializer(o.PDF417));
                    },
                    (r, o) => { r.ReadObject(new PDF417OptionsSerializer(o.PDF417)); });
                // The QR code options are loaded in place, so the QRCode property keeps returning
                // the same instance after a load.
                RegisterProp(c_QRCode,
                    (w, o) =>
                    {
                        if (o.QRCode.ShouldSerialize())
                            w.WriteObject(c_QRCode, new QRCodeOptionsSerializer(o.QRCode));
                    },
                    (r, o) => { r.ReadObject(new QRCodeOptionsSerializer(o.QRCode)); });
                RegisterProp(c_RssExpandedStacked,
                    (w, o) =>
                    {
                        if (o.RssExpandedStacked.ShouldSerialize())
                            w.WriteObject(c_RssExpandedStacked, new RssExpandedStackedOptionsSerializer(o.RssExpandedStacked));
                    },
                    (r, o) => { r.ReadObject(new RssExpandedStackedOptionsSerializer(o.RssExpandedStacked)); });
                // DataMatrix entries appear in the output only when the DataMatrix options report
                // a non-default state.
                RegisterProp(c_DataMatrix,
                    (w, o) =>
                    {
                        if (o.DataMatrix.ShouldSerialize())
                            w.WriteObject(c_DataMatrix, new DataMatrixOptionsSerializer(o.DataMatrix));
                    },
                    (r, o) => { r.ReadObject(new DataMatrixOptionsSerializer(o.DataMatrix)); });
                RegisterProp(c_MicroPDF417,
                    (w, o) =>
                    {
                        if (o.MicroPDF417.ShouldSerialize())
                            w.WriteObject(c_MicroPDF417, new MicroPDF417OptionsSerializer(o.MicroPDF417));
                    },
                    (r, o) => { r.ReadObject(new MicroPDF417OptionsSerializer(o.MicroPDF417)); });
                // GS1Composite is the last registration. It follows the same conditional write and
                // in-place read as the other nested objects.
                RegisterProp(c_GS1Composite,
                    (w, o) =>
                    {
                        if (o.GS1Composite.ShouldSerialize())
                            w.WriteObject(c_GS1Composite, new GS1CompositeOptionsSerializer(o.GS1Composite));
                    },
                    (r, o) => { r.ReadObject(new GS1CompositeOptionsSerializer(o.GS1Composite)); });
            }
        }

        /// <summary>
        /// Null and empty both count as unset. For example, "" or null gives false, while "12"
        /// gives true and makes the outer ShouldSerialize return true.
        /// </summary>
        private bool ShouldSerializeSupplementNumber()
        {
            return !string.IsNullOrEmpty(_supplementNumber);
        }
        /// <summary>
        /// Resets to the empty string, not null, so the getter returns "" afterwards. This goes
        /// straight to the field, so no change is reported.
        /// </summary>
        private void ResetSupplementNumber()
        {
            _supplementNumber = string.Empty;
        }

        /// <summary>
        /// Like the pairs below, these follow the ShouldSerializeX/ResetX naming pattern and only
        /// delegate to the nested object's own ShouldSerialize and Reset. Inside this class, only
        /// the SupplementNumber pair is called, from ShouldSerialize and Reset.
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
            return _code49Options.ShouldSerialize();
        }
        private void ResetCode49()
        {
            _code49Options.Reset();
        }

        private bool ShouldSerializeQRCode()
        {
            return _qrCodeOptions.ShouldSerialize();
        }
        private void ResetQRCode()
        {
            _qrCodeOptions.Reset();
        }

        private bool ShouldSerializePDF417()
        {
            return _pdf417Options.ShouldSerialize();
        }
        private void ResetPDF417()
        {
            _pdf417Options.Reset();
        }

        private bool ShouldSerializeMicroPDF417()
        {
            return _microPDF417Options.ShouldSerialize();
        }
        private void ResetMicroPDF417()
        {
            _microPDF417Options.Reset();
        }

        private bool ShouldSerializeGS1Composite()
        {
            return _gs1CompositeOptions.ShouldSerialize();
        }
        private void ResetGS1Composite()
        {
            _gs1CompositeOptions.Reset();
        }

        private bool ShouldSerializeRssExpandedStacked()
        {
            return _rssExpandedStackedOptions.ShouldSerialize();
        }
        private void ResetRssExpandedStacked()
        {
            _rssExpandedStackedOptions.Reset();
        }

        private bool ShouldSerializeDataMatrix()
        {
            return _dataMatrixOptions.ShouldSerialize();
        }
        private void ResetDataMatrix()
        {
            _dataMatrixOptions.Reset();
        }

        /// <summary>
        /// Always passes this as the sender, even when the change started inside a nested options
        /// object, so the outer receiver sees BarcodeOptions as the source. Nothing happens when no
        /// receiver is set.
        /// </summary>
        private void OnPropertyChanged()
        {
            if (_notify != null)
                _notify.ChangeValue(this);
        }

        /// <summary>
        /// True as soon as any scalar differs from its constant or any nested object reports a
        /// non-default state. The || chain stops at the first hit. For example, with only
        /// CaptionGrouping set to false, the second test returns true and no nested object is
        /// queried.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return _checkSumEnabled != c_DefCheckSumEnabled
                || _captionGrouping != c_DefCaptionGrouping
                || _textAlign != c_DefTextAlign
                || ShouldSerializeSupplementNumber()
                || _barcodeDirection != c_DefBarcodeDirection
                || _captionPosition != c_DefCaptionPosition
                || _sizeOptions.ShouldSerialize()
                || _qrCodeOptions.ShouldSerialize()
                || _code49Options.ShouldSerialize()
                || _pdf417Options.ShouldSerialize()
                || _microPDF417Options.ShouldSerialize()
                || _gs1CompositeOptions.ShouldSerialize()
                || _rssExpandedStackedOptions.ShouldSerialize()
                || _dataMatrixOptions.ShouldSerialize();
        }

        /// <summary>
        /// Writes the scalar fields directly instead of through the setters, so no change check
        /// runs and OnPropertyChanged is not raised for them. The nested objects are reset through
        /// their own Reset and keep their identity and notify links.
        /// </summary>
        internal void Reset()
        {
            _checkSumEnabled = c_DefCheckSumEnabled;
            _captionGrouping = c_DefCaptionGrouping;
            _textAlign = c_DefTextAlign;
            ResetSupplementNumber();
            _barcodeDirection = c_DefBarcodeDirection;
            _captionPosition = c_DefCaptionPosition;

            _sizeOptions.Reset();
            _qrCodeOptions.Reset();
            _code49Options.Reset();
            _pdf417Options.Reset();
            _microPDF417Options.Reset();
            _gs1CompositeOptions.Reset();
            _rssExpandedStackedOptions.Reset();
            _dataMatrixOptions.Reset();
        }

        
        /// <summary>
        /// get/set notify
        /// </summary>
        internal INotify Notify
        {
            get
            {
                return _notify;
            }
            // One receiver only: assigning replaces the previous one, and assigning null stops
            // outward reports.
            set
            {
                _notify = value;
            }
        }

        /// <summary>
        /// True only for BottomToTop and TopToBottom. LeftToRight, or any other direction, gives
        /// false.
        /// </summary>
        internal bool IsVertical
        {
            get { return BarCodeDirection == BarCodeDirection.BottomToTop || BarCodeDirection == BarCodeDirection.TopToBottom; }
        }

        /// <summary>
        /// Uses the runtime type, so a plain instance shows "(BarcodeOptions)" and a derived type
        /// shows its own name in the parentheses.
        /// </summary>
        public override string ToString()
        {
            return "(" + GetType().Name + ")";
        }

        /// <summary>
        /// Scalars are copied by direct field assignment, with no equality check and no
        /// OnPropertyChanged. Nested objects are copied through their own AssignFrom, so this
        /// instance keeps its own nested objects and their SetNotify links. _notify is not copied,
        /// and a null source throws NullReferenceException at the first field access.
        /// </summary>
        public void AssignFrom(BarcodeOptions source)
        {
            _checkSumEnabled = source._checkSumEnabled;
            _captionGrouping = source._captionGrouping;
            _textAlign = source._textAlign;
            _supplementNumber = source._supplementNumber;
            _barcodeDirection = source._barcodeDirection;
            _captionPosition = source._captionPosition;

            // Values are copied into the existing nested instances rather than adopting the
            // source's objects. This keeps the two BarcodeOptions from sharing mutable nested
            // state.
            _sizeOptions.AssignFrom(source._sizeOptions);
            _qrCodeOptions.AssignFrom(source._qrCodeOptions);
            _code49Options.AssignFrom(source._code49Options);
            _pdf417Options.AssignFrom(source._pdf417Options);
            _microPDF417Options.AssignFrom(source._microPDF417Options);
            _gs1CompositeOptions.AssignFrom(source._gs1CompositeOptions);
            _rssExpandedStackedOptions.AssignFrom(source._rssExpandedStackedOptions);
            _dataMatrixOptions.AssignFrom(source._dataMatrixOptions);
        }

        #endregion

        #region properties

        #region basic Object

        /// <summary>
        /// The nested-object setters below all run in the same order: reject null, ignore the same
        /// reference, detach the old object, attach the new one, then report the change.
        /// </summary>
        public BarcodeSizeOptions SizeOptions
        {
            get { return _sizeOptions; }
            set
            {
                // This is the only nested setter that throws without naming the parameter. The
                // others pass "value".
                if (value == null)
                    throw new ArgumentNullException();

                if (_sizeOptions == value)
                    return;

                // The old object is detached before the field is replaced. Doing it afterwards
                // would detach the new object, and the old one would keep reporting to this
                // instance.
                _sizeOptions.SetNotify(null);
                _sizeOptions = value;
                _sizeOptions.SetNotify(this as INotify);

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Every scalar setter returns early when the value is unchanged, so assigning the current
        /// value, as a load of a default might, raises no notification.
        /// </summary>
        [DefaultValue(c_DefCaptionGrouping)]
        public bool CaptionGrouping
        {
            get { return _captionGrouping; }
            set
            {
                if (value == _captionGrouping)
                    return;

                _captionGrouping = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefCaptionPosition)]
        public BarCodeCaptionPosition CaptionPosition
        {
            get { return _captionPosition; }
            set
            {
                if (_captionPosition == value)
                    return;

                _captionPosition = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefCheckSumEnabled)]
        public bool CheckSumEnabled
        {
            get { return _checkSumEnabled; }
            set
            {
                if (_checkSumEnabled == value)
                    return;

                _checkSumEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Has no DefaultValue attribute, because ShouldSerializeSupplementNumber decides
        /// serialization for it. The setter accepts null, and == treats null and "" as different.
        /// So switching between them raises a change even though both count as unset.
        /// </summary>
        public string SupplementNumber
        {
            get { return _supplementNumber; }
            set
            {
                if (_supplementNumber == value)
                    return;

                _supplementNumber = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The attribute and Reset use Center, the same constant the serializer compares against.
        /// </summary>
        [DefaultValue(c_DefTextAlign)]
        public TextAlignment TextAlign
        {
            get { return _textAlign; }
            set
            {
                if (_textAlign == value)
                    return;

                _textAlign = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This value alone decides IsVertical. Setting TopToBottom or BottomToTop makes IsVertical
        /// true.
        /// </summary>
        [DefaultValue(c_DefBarcodeDirection)]
        public BarCodeDirection BarCodeDirection
        {
            get { return _barcodeDirection; }
            set
            {
                if (_barcodeDirection == value)
                    return;

                _barcodeDirection = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region properties for all type

        /// <summary>
        /// Same detach, attach and notify sequence as SizeOptions, applied to the Code49 options.
        /// </summary>
        public Code49Options Code49
        {
            get { return _code49Options; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (_code49Options == value)
                    return;

                _code49Options.SetNotify(null);
                _code49Options = value;
                _code49Options.SetNotify(this as INotify);

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Replacing the QR code object moves the SetNotify link from the old instance to the new
        /// one before the change is reported.
        /// </summary>
        public QRCodeOptions QRCode
        {
            get { return _qrCodeOptions; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (_qrCodeOptions == value)
                    return;

                _qrCodeOptions.SetNotify(null);
                _qrCodeOptions = value;
                _qrCodeOptions.SetNotify(this as INotify);

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The PDF417 setter follows the same contract: null throws, the same instance is a no-op,
        /// and any other instance is rewired and reported.
        /// </summary>
        public PDF417Options PDF417
        {
            get { return _pdf417Options; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (_pdf417Options == value)
                    return;

                _pdf417Options.SetNotify(null);
                _pdf417Options = value;
                _pdf417Options.SetNotify(this as INotify);

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The MicroPDF417 setter detaches the outgoing object, so later edits to it no longer
        /// reach this instance.
        /// </summary>
        public MicroPDF417Options MicroPDF417
        {
            get { return _microPDF417Options; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (_microPDF417Options == value)
                    return;

                _microPDF417Options.SetNotify(null);
                _microPDF417Options = value;
                _microPDF417Options.SetNotify(this as INotify);

                OnPropertyChanged();
            }

        }

        /// <summary>
        /// The GS1 composite setter uses the same sequence as the other nested objects.
        /// </summary>
        public GS1CompositeOptions GS1Composite
        {
            get { return _gs1CompositeOptions; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (_gs1CompositeOptions == value)
                    return;

                _gs1CompositeOptions.SetNotify(null);
                _gs1CompositeOptions = value;
                _gs1CompositeOptions.SetNotify(this as INotify);

                OnPropertyChanged();
            }

        }

        /// <summary>
        /// The RSS expanded stacked setter rewires notification to the new object and then raises
        /// one change for this instance.
        /// </summary>
        public RssExpandedStackedOptions RssExpandedStacked
        {
            get { return _rssExpandedStackedOptions; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (_rssExpandedStackedOptions == value)
                    return;

                _rssExpandedStackedOptions.SetNotify(null);
                _rssExpandedStackedOptions = value;
                _rssExpandedStackedOptions.SetNotify(this as INotify);

                OnPropertyChanged();
            }

        }

        /// <summary>
        /// The DataMatrix setter is the last nested setter, with the same null check, identity
        /// check and rewiring.
        /// </summary>
        public DataMatrixOptions DataMatrix
        {
            get { return _dataMatrixOptions; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (_dataMatrixOptions == value)
                    return;

                _dataMatrixOptions.SetNotify(null);
                _dataMatrixOptions = value;
                _dataMatrixOptions.SetNotify(this as INotify);

                OnPropertyChanged();
            }
        }
        #endregion

        #endregion

        #region ICloneable

        /// <summary>
        /// The constructor gives the copy fresh nested objects already linked to the copy, and
        /// AssignFrom then copies values into them. The result therefore shares no nested object
        /// with the original and has no outer receiver until Notify is set.
        /// </summary>
        public object Clone()
        {
            BarcodeOptions options = new BarcodeOptions();
            options.AssignFrom(this);

            return options;
        }

        #endregion

        #region INotify

        /// <summary>
        /// The receiver handed to nested objects via SetNotify. The sender is ignored, and any
        /// report is turned into a change of this whole object.
        /// </summary>
        void INotify.ChangeValue(object sender)
        {
            OnPropertyChanged();
        }

        #endregion INotify

        /// <summary>
        /// Adapter that lets a nested options object be passed to WriteObject and ReadObject. The
        /// base table registers nothing. Each derived serializer overrides GetPropsTable, so the
        /// virtual call inside Serialize and Deserialize picks the derived table.
        /// </summary>
        private class BarCodeOptionsBaseSerializer : IC1Serializable
        {
            /// <summary>
            /// Set by the one-argument constructor and left null by the parameterless one. Derived
            /// classes read it through their typed Options getters.
            /// </summary>
            public BarCodeOptionsBase Options;
            public BarCodeOptionsBaseSerializer(BarCodeOptionsBase options)
            {
                Options = options;
            }

            /// <summary>
            /// Leaves Options null. A derived getter then falls back to a freshly created options
            /// object of its own type.
            /// </summary>
            public BarCodeOptionsBaseSerializer() { }

            internal virtual IC1PropsTable GetPropsTable() { return s_PropsTable; }

            #region IC1Serializable

            void IC1Serializable.Serialize(C1WriterBase writer) { GetPropsTable().Serialize<BarCodeOptionsBaseSerializer>(writer, this); }
            void IC1Serializable.Deserialize(C1ReaderBase reader) { GetPropsTable().Deserialize<BarCodeOptionsBaseSerializer>(reader, this); }
            void IC1Serializable.ReadProp(C1ReaderBase reader) { }

            #endregion

            private static readonly PropsTable<BarCodeOptionsBaseSerializer> s_PropsTable = new PropsTable<BarCodeOptionsBaseSerializer>();
            /// <summary>
            /// Registers no properties. The generic constraint lets it be typed for any serializer
            /// derived from this base.
            /// </summary>
            internal class PropsTable<T> : C1PropsTable<T> where T : BarCodeOptionsBaseSerializer { }

        }

        /// <summary>
        /// Maps the five size properties to and from the writer and reader, working on the wrapped
        /// BarcodeSizeOptions.
        /// </summary>
        private class BarcodeSizeOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            private BarcodeSizeOptions _options;
            public BarcodeSizeOptionsSerializer(BarcodeSizeOptions options)
                : base(options)
            {
            }

            public BarcodeSizeOptionsSerializer()
            {
            }

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            /// <summary>
            /// Hides the base field with a typed view. The first access casts base.Options and
            /// caches the result. If that field is null or of another type, a new
            /// BarcodeSizeOptions is created instead. That object is linked to no BarcodeOptions,
            /// so values read into it stay inside this serializer.
            /// </summary>
            public new BarcodeSizeOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;

                    _options = base.Options as BarcodeSizeOptions;
                    if (_options == null)
                        _options = new BarcodeSizeOptions();

                    return _options;
                }
            }

            private static readonly PropsTable s_PropsTable = new PropsTable();
            private class PropsTable : C1PropsTable<BarcodeSizeOptionsSerializer>
            {
                private const string c_ModuleSize = "ModuleSize";
                private const string c_NarrowWideRatio = "NarrowWideRatio";
                private const string c_SizeMode = "SizeMode";
                private const string c_BarHeight = "BarHeight";
                private const string c_SupplementSpacing = "SupplementSpacing";

                public PropsTable()
                {
                    // The defaults here are inline literals rather than named constants: 0 for
                    // ModuleSize, 2 for NarrowWideRatio, Normal for SizeMode, 720 for BarHeight
                    // and 150 for SupplementSpacing. Each reader assigns straight to the options
                    // property.
                    RegisterProp(c_ModuleSize,
                               (w, o) => w.WriteDouble(c_ModuleSize, o.Options.ModuleSize, 0),
                               (r, o) => o.Options.ModuleSize = r.ReadDouble());

                    RegisterProp(c_NarrowWideRatio,
                               (w, o) => w.WriteDouble(c_NarrowWideRatio, o.Options.NarrowWideRatio, 2),
                               (r, o) => o.Options.NarrowWideRatio = r.ReadDouble());

                    RegisterProp(c_SizeMode,
                               (w, o) => w.WriteEnum(c_SizeMode, o.Options.SizeMode, BarcodeSizeMode.Normal),
                               (r, o) => o.Options.SizeMode = r.ReadEnum<BarcodeSizeMode>());

                    RegisterProp(c_BarHeight,
                               (w, o) => w.WriteDouble(c_BarHeight, o.Options.BarHeight, 720),
                               (r, o) => o.Options.BarHeight = r.ReadDouble());

                    RegisterProp(c_SupplementSpacing,
                              (w, o) => w.WriteDouble(c_SupplementSpacing, o.Options.SupplementSpacing, 150),
                              (r, o) => o.Options.SupplementSpacing = r.ReadDouble());

                }
            }
        }
        /// <summary>
        /// Serializer for the Code49 options, built on the same base and the same in-place typed
        /// view.
        /// </summary>
        private class Code49OptionsSerializer : BarCodeOptionsBaseSerializer
        {
            private Code49Options _options;
            public Code49OptionsSerializer(Code49Options options)
                : base(options)
            {
            }

            public Code49OptionsSerializer()
            {
            }


            /// <summary>
            /// Same lazy cast-and-cache as the size serializer. A missing or mismatched base object
            /// is replaced by a new Code49Options.
            /// </summary>
            public new Code49Options Options
            {
                get
                {
                    if (_options != null)
                        return _options;

                    _options = base.Options as Code49Options;
                    if (_options == null)
                        _options = new Code49Options();

                    return _options;
                }
            }

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            private static readonly PropsTable s_PropsTable = new PropsTable();
            private class PropsTable : C1PropsTable<Code49OptionsSerializer>
            {
                private const string c_Grouping = "Grouping";
                private const string c_Group = "Group";
                private const string c_SizeMode = "SizeMode";
                private const string c_BarHeight = "BarHeight";
                private const string c_SupplementSpacing = "SupplementSpacing";

                public PropsTable()
                {
                    // Only Grouping and Group are registered, and no default argument is passed.
                    // This differs from the size and top-level tables, which name one.
                    RegisterProp(c_Grouping,
                               (w, o) => w.WriteBool(c_Grouping, o.Options.Grouping),
                               (r, o) => o.Options.Grouping = r.ReadBool());
                    RegisterProp(c_Group,
                               (w, o) => w.WriteInt(c_Group, o.Options.Group),
                               (r, o) => o.Options.Group = r.ReadInt());
                }
            }
        }

        private class PDF417OptionsSerializer : BarCodeOptionsBaseSerializer
        {
            private PDF417Options _options;
            public PDF417OptionsSerializer(PDF417Options options)
                : base(options)
            {
            }

            public PDF417OptionsSerializer()
            {
            }

            /// <summary>
            /// Typed view over the wrapped PDF417 options. The first successful cast is cached, so
            /// the type check runs only once per serializer.
            /// </summary>
            public new PDF417Options Options
            {
                get
                {
                    if (_options != null)
                        return _options;

                    _options = base.Options as PDF417Options;
                    if (_options == null)
                        _options = new PDF417Options();

                    return _options;
                }
            }

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            private static readonly PropsTable s_PropsTable = new PropsTable();
            private class PropsTable : C1PropsTable<PDF417OptionsSerializer>
            {
                private const string c_Column = "Column";
                private const string c_Row = "Row";
                private const string c_ErrorLevel = "ErrorLevel";
                private const string c_Type = "Type";

                public PropsTable()
                {
                    // Column, Row and ErrorLevel travel as integers and Type as a PDF417Type enum.
                    // As with the other symbology tables, no default argument is passed.
                    RegisterProp(c_Column,
                               (w, o) => w.WriteInt(c_Column, o.Options.Column),
                               (r, o) => o.Options.Column = r.ReadInt());
                    RegisterProp(c_Row,
                               (w, o) => w.WriteInt(c_Row, o.Options.Row),
                               (r, o) => o.Options.Row = r.ReadInt());
                    RegisterProp(c_ErrorLevel,
                               (w, o) => w.WriteInt(c_ErrorLevel, o.Options.ErrorLevel),
                               (r, o) => o.Options.ErrorLevel = r.ReadInt());
                    RegisterProp(c_Type,
                               (w, o) => w.WriteEnum(c_Type, o.Options.Type),
                               (r, o) => o.Options.Type = r.ReadEnum<PDF417Type>());
                }
            }
        }

        private class QRCodeOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            private QRCodeOptions _options;
            public QRCodeOptionsSerializer(QRCodeOptions options)
                : base(options)
            {
            }

            public QRCodeOptionsSerializer()
            {
            }

            /// <summary>
            /// Typed view over the wrapped QR code options, with the same fallback to a new
            /// instance when the base object is missing.
            /// </summary>
            public new QRCodeOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;

                    _options = base.Options as QRCodeOptions;
                    if (_options == null)
                        _options = new QRCodeOptions();

                    return _options;
                }
            }

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            private static readonly PropsTable s_PropsTable = new PropsTable();
            private class PropsTable : C1PropsTable<QRCodeOptionsSerializer>
            {
                private const string c_Model = "Model";
                private const string c_ErrorLevel = "ErrorLevel";
                private const string c_Version = "Version";
                private const string c_Mask = "Mask";
                private const string c_Connection = "Connection";
                private const string c_ConnectionNumber = "ConnectionNumber";
                private const string c_Encoding = "Encoding";

                public PropsTable()
                {
                    // Model, ErrorLevel and Mask are enums, and Version and ConnectionNumber are
                    // integers. Encoding uses its own WriteEncoding and ReadEncoding pair instead
                    // of a string or enum call.
                    RegisterProp(c_Model,
                               (w, o) => w.WriteEnum(c_Model, o.Options.Model),
                               (r, o) => o.Options.Model = r.ReadEnum<QRCodeModel>());
                    RegisterProp(c_ErrorLevel,
                               (w, o) => w.WriteEnum(c_ErrorLevel, o.Options.ErrorLevel),
                               (r, o) => o.Options.ErrorLevel = r.ReadEnum<QRCodeErrorLevel>());
                    RegisterProp(c_Version,
                               (w, o) => w.WriteInt(c_Version, o.Options.Version),
                               (r, o) => o.Options.Version = r.ReadInt());
                    RegisterProp(c_Mask,
                               (w, o) => w.WriteEnum(c_Mask, o.Options.Mask),
                               (r, o) => o.Options.Mask = r.ReadEnum<QRCodeMask>());
                    RegisterProp(c_Connection,
                               (w, o) => w.WriteBool(c_Connection, o.Options.Connection),
                               (r, o) => o.Options.Connection = r.ReadBool());
                    RegisterProp(c_ConnectionNumber,
                               (w, o) => w.WriteInt(c_ConnectionNumber, o.Options.ConnectionNumber),
                               (r, o) => o.Options.ConnectionNumber = r.ReadInt());
                    RegisterProp(c_Encoding,
                               (w, o) => w.WriteEncoding(c_Encoding, o.Options.Encoding),
                               (r, o) => o.Options.Encoding = r.ReadEncoding());
                }
            }
        }

        private class RssExpandedStackedOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            private RssExpandedStackedOptions _options;
            public RssExpandedStackedOptionsSerializer(RssExpandedStackedOptions options)
                : base(options)
            {
            }

            public RssExpandedStackedOptionsSerializer()
            {
            }

            /// <summary>
            /// Typed view over the wrapped RSS expanded stacked options, cached after the first
            /// cast.
            /// </summary>
            public new RssExpandedStackedOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;

                    _options = base.Options as RssExpandedStackedOptions;
                    if (_options == null)
                        _options = new RssExpandedStackedOptions();

                    return _options;
                }
            }

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            private static readonly PropsTable s_PropsTable = new PropsTable();
            private class PropsTable : C1PropsTable<RssExpandedStackedOptionsSerializer>
            {
                private const string c_RowCount = "RowCount";

                public PropsTable()
                {
                    // RowCount is the only persisted property of this symbology.
                    RegisterProp(c_RowCount,
                               (w, o) => w.WriteInt(c_RowCount, o.Options.RowCount),
                               (r, o) => o.Options.RowCount = r.ReadInt());
                }
            }
        }

        private class DataMatrixOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            private DataMatrixOptions _options;
            public DataMatrixOptionsSerializer(DataMatrixOptions options)
                : base(options)
            {
            }

            public DataMatrixOptionsSerializer()
            {
            }

            /// <summary>
            /// Typed view over the wrapped DataMatrix options, following the same cast, cache and
            /// fallback sequence.
            /// </summary>
            public new DataMatrixOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;

                    _options = base.Options as DataMatrixOptions;
                    if (_options == null)
                        _options = new DataMatrixOptions();

                    return _options;
                }
            }

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            private static readonly PropsTable s_PropsTable = new PropsTable();
            private class PropsTable : C1PropsTable<DataMatrixOptionsSerializer>
            {
                private const string c_EccMode = "EccMode";
                private const string c_Ecc200SymbolSize = "Ecc200SymbolSize";
                private const string c_Ecc200EncodingMode = "Ecc200EncodingMode";
                private const string c_Ecc000_140SymbolSize = "Ecc000_140SymbolSize";
                private const string c_StructuredAppend = "StructuredAppend";
                private const string c_StructureNumber = "StructureNumber";
                private const string c_FileIdentifier = "FileIdentifier";

                public PropsTable()
                {
                    // Four enum properties select the error-correction mode, symbol sizes and
                    // encoding mode, and StructuredAppend and StructureNumber are a bool and an
                    // int. FileIdentifier uses the byte-sized WriteByte and ReadByte pair.
                    RegisterProp(c_EccMode,
                               (w, o) => w.WriteEnum(c_EccMode, o.Options.EccMode),
                               (r, o) => o.Options.EccMode = r.ReadEnum<DataMatrixEccMode>());
                    RegisterProp(c_Ecc200SymbolSize,
                               (w, o) => w.WriteEnum(c_Ecc200SymbolSize, o.Options.Ecc200SymbolSize),
                               (r, o) => o.Options.Ecc200SymbolSize = r.ReadEnum<DataMatrixEcc200SymbolSize>());
                    RegisterProp(c_Ecc200EncodingMode,
                               (w, o) => w.WriteEnum(c_Ecc200EncodingMode, o.Options.Ecc200EncodingMode),
                               (r, o) => o.Options.Ecc200EncodingMode = r.ReadEnum<DataMatrixEcc200EncodingMode>());
                    RegisterProp(c_Ecc000_140SymbolSize,
                               (w, o) => w.WriteEnum(c_Ecc000_140SymbolSize, o.Options.Ecc000_140SymbolSize),
                               (r, o) => o.Options.Ecc000_140SymbolSize = r.ReadEnum<DataMatrixEcc000_140SymbolSize>());
                    RegisterProp(c_StructuredAppend,
                               (w, o) => w.WriteBool(c_StructuredAppend, o.Options.StructuredAppend),
                               (r, o) => o.Options.StructuredAppend = r.ReadBool());
                    RegisterProp(c_StructureNumber,
                               (w, o) => w.WriteInt(c_StructureNumber, o.Options.StructureNumber),
                               (r, o) => o.Options.StructureNumber = r.ReadInt());
                    RegisterProp(c_FileIdentifier,
                               (w, o) => w.WriteByte(c_FileIdentifier, o.Options.FileIdentifier),
                               (r, o) => o.Options.FileIdentifier = r.ReadByte());
                }
            }
        }

        private class MicroPDF417OptionsSerializer : BarCodeOptionsBaseSerializer
        {
            private MicroPDF417Options _options;
            public MicroPDF417OptionsSerializer(MicroPDF417Options options)
                : base(options)
            {
            }

            public MicroPDF417OptionsSerializer()
            {
            }

            /// <summary>
            /// Typed view over the wrapped MicroPDF417 options. A missing base object yields a
            /// detached new instance.
            /// </summary>
            public new MicroPDF417Options Options
            {
                get
                {
                    if (_options != null)
                        return _options;

                    _options = base.Options as MicroPDF417Options;
                    if (_options == null)
                        _options = new MicroPDF417Options();

                    return _options;
                }
            }

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            private static readonly PropsTable s_PropsTable = new PropsTable();
            private class PropsTable : C1PropsTable<MicroPDF417OptionsSerializer>
            {
                private const string c_CompactionMode = "CompactionMode";
                private const string c_FileID = "FileID";
                private const string c_SegmentCount = "SegmentCount";
                private const string c_SegmentIndex = "SegmentIndex";
                private const string c_Version = "Version";

                public PropsTable()
                {
                    // Here Version is read and written as a MicroPDF417SymbolVersion enum, whereas
                    // the QR table stores its Version as an int. FileID, SegmentCount and
                    // SegmentIndex are plain integers.
                    RegisterProp(c_CompactionMode,
                               (w, o) => w.WriteEnum(c_CompactionMode, o.Options.CompactionMode),
                               (r, o) => o.Options.CompactionMode = r.ReadEnum<MicroPDF417SymbolCompactionMode>());
                    RegisterProp(c_FileID,
                               (w, o) => w.WriteInt(c_FileID, o.Options.FileID),
                               (r, o) => o.Options.FileID = r.ReadInt());
                    RegisterProp(c_SegmentCount,
                               (w, o) => w.WriteInt(c_SegmentCount, o.Options.SegmentCount),
                               (r, o) => o.Options.SegmentCount = r.ReadInt());
                    RegisterProp(c_SegmentIndex,
                               (w, o) => w.WriteInt(c_SegmentIndex, o.Options.SegmentIndex),
                               (r, o) => o.Options.SegmentIndex = r.ReadInt());
                    RegisterProp(c_Version,
                               (w, o) => w.WriteEnum(c_Version, o.Options.Version),
                               (r, o) => o.Options.Version = r.ReadEnum<MicroPDF417SymbolVersion>());
                }
            }
        }

        private class GS1CompositeOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            private GS1CompositeOptions _options;
            public GS1CompositeOptionsSerializer(GS1CompositeOptions options)
                : base(options)
            {
            }

            public GS1CompositeOptionsSerializer()
            {
            }

            /// <summary>
            /// Typed view over the wrapped GS1 composite options, with the same lazy cast and
            /// fallback.
            /// </summary>
            public new GS1CompositeOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;

                    _options = base.Options as GS1CompositeOptions;
                    if (_options == null)
                        _options = new GS1CompositeOptions();

                    return _options;
                }
            }

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            private static readonly PropsTable s_PropsTable = new PropsTable();
            private class PropsTable : C1PropsTable<GS1CompositeOptionsSerializer>
            {
                private const string c_Type = "Type";
                private const string c_Value = "Value";

                public PropsTable()
                {
                    // Type goes through the enum pair. Value is written with WriteString on every
                    // call, unlike SupplementNumber, which uses WriteIfNotNullOrEmpty.
                    RegisterProp(c_Type,
                               (w, o) => w.WriteEnum(c_Type, o.Options.Type),
                               (r, o) => o.Options.Type = r.ReadEnum<GS1CompositeType>());
                    RegisterProp(c_Value,
                               (w, o) => w.WriteString(c_Value, o.Options.Value),
                               (r, o) => o.Options.Value = r.ReadString());
                }
            }
        }
    }
}
