/*
 * Holds barcode rendering settings plus eight per-symbology option objects, and moves them through
 * the C1 property-table serializer. The constructor creates each child and links it back with
 * SetNotify(this). A change inside a child then reaches INotify.ChangeValue, runs
 * OnPropertyChanged, and is passed to the INotify held in Notify with this instance as sender.
 * Setters notify only when the value actually changes. Each type keeps one static PropsTable.
 * Top-level values are written with their default constants, and each child goes through a private
 * serializer wrapper only when its ShouldSerialize is true; reading fills the existing child in
 * place.
 */
using System;
using System.ComponentModel;
using C1.BarCode;
using C1.Xaml.Document.Serialization;
using Windows.UI.Xaml;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Provides access to various parameters for the barcode.
    /// </summary>
    public class BarcodeOptions : C1.BarCode.ICloneable, INotify, IC1Serializable
    {
        #region ** Constants
        private const double c_DefNarrowBarWidth = 15;
        /// <summary>
        /// These defaults appear in several places: the DefaultValue attributes on the properties,
        /// the comparisons in ShouldSerialize, the values restored by Reset, and the third argument
        /// of the writes in PropsTable. Changing one here keeps all of those in step.
        /// </summary>
        private const TextAlignment c_DefTextAlign = TextAlignment.Center;
        private const BarCodeDirection c_DefBarcodeDirection = BarCodeDirection.Default;
        private const BarCodeCaptionPosition c_DefCaptionPosition = BarCodeCaptionPosition.Bottom;
        private const bool c_DefCaptionGrouping = true;
        private const bool c_DefCheckSumEnabled = true;
        #endregion

        #region ** Fields
        /// <summary>
        /// Both flags start at their default constants, so a fresh instance has nothing to report
        /// for them in ShouldSerialize.
        /// </summary>
        private bool _checkSumEnabled = c_DefCheckSumEnabled;
        private bool _captionGrouping = c_DefCaptionGrouping;

        private TextAlignment _textAlign;
        /// <summary>
        /// Starts as an empty string rather than null. ShouldSerializeSupplementNumber treats null
        /// and empty alike, but the setter's == check does not, so switching between the two still
        /// raises a change.
        /// </summary>
        private string _supplementNumber = string.Empty;
        private BarCodeDirection _barcodeDirection;
        private BarCodeCaptionPosition _captionPosition;

        /// <summary>
        /// Child option objects are assigned in the constructor and replaced only through property
        /// setters that reject null. The rest of the class therefore dereferences them without null
        /// checks.
        /// </summary>
        private BarcodeSizeOptions _sizeOptions;
        private QRCodeOptions _qrCodeOptions;
        private Code49Options _code49Options;
        private PDF417Options _pdf417Options;
        private MicroPDF417Options _microPDF417Options;
        private GS1CompositeOptions _gs1CompositeOptions;
        private RssExpandedStackedOptions _rssExpandedStackedOptions;
        private DataMatrixOptions _dataMatrixOptions;
        /// <summary>
        /// Receiver of change notifications. It stays null until Notify is set, and while it is
        /// null OnPropertyChanged does nothing.
        /// </summary>
        private INotify _notify;
        #endregion

        #region ** Serialization
        /// <summary>
        /// Built once when the type is initialized and shared by all instances. The registered
        /// delegates take the target object as a parameter instead of capturing it, which is what
        /// lets one table serve every instance.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        /// <summary>
        /// Virtual so a derived options type could supply its own table. The IC1Serializable
        /// methods below always go through this method rather than reading s_PropsTable directly.
        /// </summary>
        internal virtual IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Maps each stored name to a write delegate (w is the writer, o the options being written)
        /// and a read delegate (r is the reader, o the options being filled). The names come from
        /// the constants below, so renaming a constant changes the stored name, and documents
        /// written under the old name would no longer match that entry.
        /// </summary>
        internal class PropsTable : C1PropsTable<BarcodeOptions>
        {
            private
            const string c_CheckSumEnabled = "CheckSumEnabled";
            const string c_CaptionGrouping = "CaptionGrouping";
            const string c_TextAlign = "TextAlign";
            const string c_SupplementNumber = "SupplementNumber";
            const string c_BarCodeDirection = "BarCodeDirection";
            const string c_CaptionPosition = "CaptionPosition";

            const string c_SizeOptions = "SizeOptions";
            const string c_Code49 = "Code49";
            const string c_PDF417 = "PDF417";
            const string c_QRCode = "QRCode";
            const string c_RssExpandedStacked = "RssExpandedStacked";
            const string c_DataMatrix = "DataMatrix";
            const string c_MicroPDF417 = "MicroPDF417";
            const string c_GS1Composite = "GS1Composite";

            public PropsTable()
            {
                // Scalar writes pass the matching c_Def constant, the same value ShouldSerialize
                // compares against and Reset restores. Reads assign through the public setters, so
                // a loaded value that differs from the current one raises a change notification.
                RegisterProp(c_CheckSumEnabled,
                    (w, o) => w.WriteBool(c_CheckSumEnabled, o.CheckSumEnabled, c_DefCheckSumEnabled),
                    (r, o) => o.CheckSumEnabled = r.ReadBool());

                RegisterProp(c_CaptionGrouping,
                    (w, o) => w.WriteBool(c_CaptionGrouping, o.CaptionGrouping, c_DefCaptionGrouping),
                    (r, o) => o.CaptionGrouping = r.ReadBool());

                RegisterProp(c_TextAlign,
                    (w, o) => w.WriteEnum(c_TextAlign, o.TextAlign, c_DefTextAlign),
                    (r, o) => o.TextAlign = r.ReadEnum<TextAlignment>());

                // The only top-level scalar written without a default constant. It goes through
                // WriteIfNotNullOrEmpty, which mirrors the null-or-empty test in
                // ShouldSerializeSupplementNumber.
                RegisterProp(c_SupplementNumber,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_SupplementNumber, o.SupplementNumber),
                    (r, o) => o.SupplementNumber = r.ReadString());

                RegisterProp(c_BarCodeDirection,
                    (w, o) => w.WriteEnum(c_BarCodeDirection, o.BarCodeDirection, c_DefBarcodeDirection),
                    (r, o) => o.BarCodeDirection = r.ReadEnum<BarCodeDirection>());

                RegisterProp(c_CaptionPosition,
                    (w, o) => w.WriteEnum(c_CaptionPosition, o.CaptionPosition, c_DefCaptionPosition),
                    (r, o) => o.CaptionPosition = r.ReadEnum<BarCodeCaptionPosition>());

                // Child entries follow one pattern. The write delegate first asks the child's
                // ShouldSerialize, so a child reporting false leaves no entry. The read delegate
                // wraps the existing child and hands that wrapper to ReadObject, so what is read
                // lands in the same object. The property setter is never called, so the SetNotify
                // link made in the constructor survives loading.
                RegisterProp(c_SizeOptions,
                    (w, o) => {
                        if (o.SizeOptions.ShouldSerialize())
                            w.WriteObject(c_SizeOptions, new BarcodeSizeOptionsSerializer(o.SizeOptions));
                    },
                    (r, o) => {
                        // A new wrapper is built for every read. The wrapper holds only a
                        // reference to SizeOptions, so nothing from a previous read carries over.
                        r.ReadObject(new BarcodeSizeOptionsSerializer(o.SizeOptions));
                    });

                // Same pattern as SizeOptions. The ShouldSerialize test runs for each child
                // separately, so an untouched symbology adds nothing to the output even when
                // others are written.
                RegisterProp(c_Code49,
                    (w, o) => {
                        if (o.Code49.ShouldSerialize()) // low cost
                            w.WriteObject(c_Code49, new Code49OptionsSerializer(o.Code49));
                    },
                    (r, o) => {
                        // Reading targets the Code49 object currently owned by this instance. If
                        // the caller replaced it earlier through the setter, the replacement is
                        // what gets filled.
                        r.ReadObject(new Code49OptionsSerializer(o.Code49));
                    });

                RegisterProp(c_PDF417,
                    (w, o) => {
                        if (o.PDF417.ShouldSerialize()) // low cost
                            w.WriteObject(c_PDF417, new PDF417OptionsSerializer(o.PDF417));
                    },
                    (r, o) => {
                        // Fills the existing PDF417 child. This child and MicroPDF417 are separate
                        // objects with separate entries, so reading one never touches the other.
                        r.ReadObject(new PDF417OptionsSerializer(o.PDF417));
                    });

                RegisterProp(c_QRCode,
                    (w, o) => {
                        if (o.QRCode.ShouldSerialize()) // low cost
                            w.WriteObject(c_QRCode, new QRCodeOptionsSerializer(o.QRCode));
                    },
                    (r, o) => {
                        // Fills the existing QRCode child in place, with the same reasoning as the
                        // other child entries.
                        r.ReadObject(new QRCodeOptionsSerializer(o.QRCode));
                    });

                RegisterProp(c_RssExpandedStacked,
                    (w, o) => {
                        if (o.RssExpandedStacked.ShouldSerialize()) // low cost
                            w.WriteObject(c_RssExpandedStacked, new RssExpandedStackedOptionsSerializer(o.RssExpandedStacked));
                    },
                    (r, o) => {
                        // Fills the existing RssExpandedStacked child in place.
                        r.ReadObject(new RssExpandedStackedOptionsSerializer(o.RssExpandedStacked));
                    });

                RegisterProp(c_DataMatrix,
                    (w, o) => {
                        if (o.DataMatrix.ShouldSerialize()) // low cost
                            w.WriteObject(c_DataMatrix, new DataMatrixOptionsSerializer(o.DataMatrix));
                    },
                    (r, o) => {
                        // Fills the existing DataMatrix child in place.
                        r.ReadObject(new DataMatrixOptionsSerializer(o.DataMatrix));
                    });

                RegisterProp(c_MicroPDF417,
                    (w, o) => {
                        if (o.MicroPDF417.ShouldSerialize()) // low cost
                            w.WriteObject(c_MicroPDF417, new MicroPDF417OptionsSerializer(o.MicroPDF417));
                    },
                    (r, o) => {
                        // Fills the existing MicroPDF417 child in place.
                        r.ReadObject(new MicroPDF417OptionsSerializer(o.MicroPDF417));
                    });

                RegisterProp(c_GS1Composite,
                    (w, o) => {
                        if (o.GS1Composite.ShouldSerialize()) // low cost
                            w.WriteObject(c_GS1Composite, new GS1CompositeOptionsSerializer(o.GS1Composite));
                    },
                    (r, o) => {
                        // Fills the existing GS1Composite child in place. This is the last
                        // registered entry of the top-level table.
                        r.ReadObject(new GS1CompositeOptionsSerializer(o.GS1Composite));
                    });
            }
        }
        /// <summary>
        /// Shared base for the per-child wrappers. It holds the option object being written or
        /// filled and routes the IC1Serializable calls to the property table of the wrapper's
        /// runtime type. Each derived wrapper overrides GetPropsTable, so a
        /// BarcodeSizeOptionsSerializer uses its own table, not the empty one declared here.
        /// </summary>
        private class BarCodeOptionsBaseSerializer : IC1Serializable
        {
            /// <summary>
            /// The object passed to the typed constructor. Each derived wrapper declares an Options
            /// property of the same name with a specific type. That property hides this field and
            /// reaches it through base.Options.
            /// </summary>
            public BarCodeOptionsBase Options;
            public BarCodeOptionsBaseSerializer(BarCodeOptionsBase options)
            {
                Options = options;
            }

            /// <summary>
            /// Leaves Options null. The derived Options getters then create a fresh option object
            /// on first access.
            /// </summary>
            public BarCodeOptionsBaseSerializer()
            { }

            /// <summary>
            /// The base table is a PropsTable&lt;T&gt; with no registrations, so a plain base
            /// wrapper writes and reads no properties.
            /// </summary>
            private static readonly PropsTable<BarCodeOptionsBaseSerializer> s_PropsTable = new PropsTable<BarCodeOptionsBaseSerializer>();
            internal virtual IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            /// <summary>
            /// The call goes through the virtual GetPropsTable, which is what makes a derived
            /// wrapper's registrations apply. Using s_PropsTable here directly would lose every
            /// registered property.
            /// </summary>
            void IC1Serializable.Serialize(C1WriterBase writer)
            {
                GetPropsTable().Serialize(writer, this);
            }

            void IC1Serializable.Deserialize(C1ReaderBase reader)
            {
                GetPropsTable().Deserialize(reader, this);
            }

            void IC1Serializable.ReadProp(C1ReaderBase reader)
            {
            }

            /// <summary>
            /// Constrained to wrapper types. With no constructor registrations, it only yields the
            /// empty table used by the base class.
            /// </summary>
            internal class PropsTable<T> : C1PropsTable<T> where T : BarCodeOptionsBaseSerializer { }
        }
        /// <summary>
        /// Wraps BarcodeSizeOptions. It is the only wrapper whose writes pass an explicit default
        /// for every entry.
        /// </summary>
        private class BarcodeSizeOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public BarcodeSizeOptionsSerializer(BarcodeSizeOptions options) : base(options)
            {

            }
            public BarcodeSizeOptionsSerializer()
            { }

            /// <summary>
            /// Returns this wrapper's own table, which hides the base table of the same name.
            /// Base.Serialize and Deserialize reach it through this override.
            /// </summary>
            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            private static readonly PropsTable s_PropsTable = new PropsTable();
            /// <summary>
            /// Cached typed view of the wrapped object, filled on the first read of Options.
            /// </summary>
            private BarcodeSizeOptions _options;

            /// <summary>
            /// Resolves the typed object once and caches it. It uses the object given to the
            /// constructor, cast from the base field, and falls back to a new BarcodeSizeOptions
            /// when that is null. A wrapper built with the parameterless constructor therefore
            /// reads into a fresh object, which is reachable only through this property afterwards.
            /// </summary>
            public BarcodeSizeOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;
                    // The cast cannot fail for a wrapper built with the typed constructor, because
                    // only a BarcodeSizeOptions can be passed there. For the parameterless
                    // constructor it casts null.
                    _options = (BarcodeSizeOptions)base.Options;
                    if (_options == null)
                        _options = new BarcodeSizeOptions();
                    return _options;
                }
            }
            private class PropsTable : C1PropsTable<BarcodeSizeOptionsSerializer>
            {
                private
const string c_ModuleSize = "ModuleSize";
                const string c_NarrowWideRatio = "NarrowWideRatio";
                const string c_SizeMode = "SizeMode";
                const string c_BarHeight = "BarHeight";
                const string c_SupplementSpacing = "SupplementSpacing";
                public PropsTable()
                {
                    // The defaults are literals: 0 for ModuleSize, 2 for NarrowWideRatio, Normal
                    // for SizeMode, 720 for BarHeight and 150 for SupplementSpacing. They are not
                    // shared constants, so changing a default inside BarcodeSizeOptions does not
                    // update them here.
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
        /// Wraps Code49Options. Only Grouping and Group are registered, and both use the write
        /// overloads that take no default argument.
        /// </summary>
        private class Code49OptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public Code49OptionsSerializer(Code49Options options) : base(options)
            {

            }
            public Code49OptionsSerializer()
            { }

            private Code49Options _options;

            /// <summary>
            /// Same lazy resolution as the size wrapper: a cached cast of the base field, or a new
            /// Code49Options when the wrapper was built empty.
            /// </summary>
            public Code49Options Options
            {
                get
                {
                    if (_options != null)
                        return _options;
                    _options = (Code49Options)base.Options;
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
                private
const string c_Grouping = "Grouping";
                const string c_Group = "Group";
                const string c_SizeMode = "SizeMode";
                const string c_BarHeight = "BarHeight";
                const string c_SupplementSpacing = "SupplementSpacing";
                public PropsTable()
                {
                    // Reads assign through the Code49Options properties, so whatever those setters
                    // do runs during load.
                    RegisterProp(c_Grouping,
                        (w, o) => w.WriteBool(c_Grouping, o.Options.Grouping),
                        (r, o) => o.Options.Grouping = r.ReadBool());

                    RegisterProp(c_Group,
                         (w, o) => w.WriteInt(c_Group, o.Options.Group),
                         (r, o) => o.Options.Group = r.ReadInt());
                }
            }
        }
        /// <summary>
        /// Wraps PDF417Options. Column, Row and ErrorLevel are ints. Type is a PDF417Type, and its
        /// ReadEnum type argument must match the property type for the value to round-trip.
        /// </summary>
        private class PDF417OptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public PDF417OptionsSerializer(PDF417Options options) : base(options)
            {

            }
            public PDF417OptionsSerializer()
            { }

            private PDF417Options _options;

            /// <summary>
            /// Lazy resolution as in the other wrappers, falling back to a new PDF417Options.
            /// </summary>
            public PDF417Options Options
            {
                get
                {
                    if (_options != null)
                        return _options;
                    _options = (PDF417Options)base.Options;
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
                private
const string c_Column = "Column";
                const string c_Row = "Row";
                const string c_ErrorLevel = "ErrorLevel";
                const string c_Type = "Type";
                public PropsTable()
                {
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
        /// <summary>
        /// Wraps QRCodeOptions with seven entries. Here ErrorLevel is read as the QRCodeErrorLevel
        /// enum, while the PDF417 table stores its ErrorLevel as an int. Each name is only
        /// meaningful inside its own wrapper's table.
        /// </summary>
        private class QRCodeOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public QRCodeOptionsSerializer(QRCodeOptions options) : base(options)
            {

            }
            public QRCodeOptionsSerializer()
            { }

            private QRCodeOptions _options;

            /// <summary>
            /// Lazy resolution as in the other wrappers, falling back to a new QRCodeOptions.
            /// </summary>
            public QRCodeOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;
                    _options = (QRCodeOptions)base.Options;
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
                private
const string c_Model = "Model";
                const string c_ErrorLevel = "ErrorLevel";
                const string c_Version = "Version";
                const string c_Mask = "Mask";
                const string c_Connection = "Connection";
                const string c_ConnectionNumber = "ConnectionNumber";
                const string c_Encoding = "Encoding";
                public PropsTable()
                {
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

                    // Encoding has dedicated WriteEncoding/ReadEncoding calls, unlike the int,
                    // bool and enum entries above.
                    RegisterProp(c_Encoding,
                         (w, o) => w.WriteEncoding(c_Encoding, o.Options.Encoding),
                         (r, o) => o.Options.Encoding = r.ReadEncoding());
                }
            }
        }
        /// <summary>
        /// Wraps RssExpandedStackedOptions. RowCount is its only entry.
        /// </summary>
        private class RssExpandedStackedOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public RssExpandedStackedOptionsSerializer(RssExpandedStackedOptions options) : base(options)
            {

            }
            public RssExpandedStackedOptionsSerializer()
            { }

            private RssExpandedStackedOptions _options;

            public RssExpandedStackedOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;
                    _options = (RssExpandedStackedOptions)base.Options;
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
                private
const string c_RowCount = "RowCount";
                public PropsTable()
                {
                    RegisterProp(c_RowCount,
                        (w, o) => w.WriteInt(c_RowCount, o.Options.RowCount),
                        (r, o) => o.Options.RowCount = r.ReadInt());
                }
            }
        }
        /// <summary>
        /// Wraps DataMatrixOptions with seven entries. Each of the four enum entries must name its
        /// own enum type in ReadEnum, and FileIdentifier is stored as a single byte.
        /// </summary>
        private class DataMatrixOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public DataMatrixOptionsSerializer(DataMatrixOptions options) : base(options)
            {

            }
            public DataMatrixOptionsSerializer()
            { }

            private DataMatrixOptions _options;

            public DataMatrixOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;
                    _options = (DataMatrixOptions)base.Options;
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
                private
const string c_EccMode = "EccMode";
                const string c_Ecc200SymbolSize = "Ecc200SymbolSize";
                const string c_Ecc200EncodingMode = "Ecc200EncodingMode";
                const string c_Ecc000_140SymbolSize = "Ecc000_140SymbolSize";
                const string c_StructuredAppend = "StructuredAppend";
                const string c_StructureNumber = "StructureNumber";
                const string c_FileIdentifier = "FileIdentifier";
                public PropsTable()
                {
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

                    // Written with WriteByte and read with ReadByte. Both sides must use the byte
                    // form so the value is stored and read back at the same width.
                    RegisterProp(c_FileIdentifier,
                        (w, o) => w.WriteByte(c_FileIdentifier, o.Options.FileIdentifier),
                        (r, o) => o.Options.FileIdentifier = r.ReadByte());
                }
            }
        }
        /// <summary>
        /// Wraps MicroPDF417Options. FileID, SegmentCount and SegmentIndex are ints, while
        /// CompactionMode and Version are enums.
        /// </summary>
        private class MicroPDF417OptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public MicroPDF417OptionsSerializer(MicroPDF417Options options) : base(options)
            {

            }
            public MicroPDF417OptionsSerializer()
            { }

            private MicroPDF417Options _options;

            public MicroPDF417Options Options
            {
                get
                {
                    if (_options != null)
                        return _options;
                    _options = (MicroPDF417Options)base.Options;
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
                private
const string c_CompactionMode = "CompactionMode";
                const string c_FileID = "FileID";
                const string c_SegmentCount = "SegmentCount";
                const string c_SegmentIndex = "SegmentIndex";
                const string c_Version = "Version";
                public PropsTable()
                {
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

                    // Version is an enum here, while the QRCode table stores its Version as an
                    // int. The shared name is scoped to each wrapper's table.
                    RegisterProp(c_Version,
                        (w, o) => w.WriteEnum(c_Version, o.Options.Version),
                        (r, o) => o.Options.Version = r.ReadEnum<MicroPDF417SymbolVersion>());
                }
            }
        }
        /// <summary>
        /// Wraps GS1CompositeOptions, which has two entries: a GS1CompositeType and a string Value.
        /// </summary>
        private class GS1CompositeOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public GS1CompositeOptionsSerializer(GS1CompositeOptions options) : base(options)
            {

            }
            public GS1CompositeOptionsSerializer()
            { }

            private GS1CompositeOptions _options;

            public GS1CompositeOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;
                    _options = (GS1CompositeOptions)base.Options;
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
                private
const string c_Type = "Type";
                const string c_Value = "Value";
                public PropsTable()
                {
                    RegisterProp(c_Type,
                           (w, o) => w.WriteEnum(c_Type, o.Options.Type),
                           (r, o) => o.Options.Type = r.ReadEnum<GS1CompositeType>());

                    // Written with plain WriteString, unlike the top-level SupplementNumber entry,
                    // which goes through WriteIfNotNullOrEmpty.
                    RegisterProp(c_Value,
                        (w, o) => w.WriteString(c_Value, o.Options.Value),
                        (r, o) => o.Options.Value = r.ReadString());
                }
            }
        }
        #endregion

        #region ** ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="BarcodeOptions"/> class.
        /// </summary>
        public BarcodeOptions()
        {
            // Every child is created and linked here, before any member can be used. This keeps
            // the children non-null for the object's whole life and routes their changes into
            // INotify.ChangeValue. Notify is still null at this point, so changes are not
            // forwarded anywhere until a receiver is set.
            _sizeOptions = new BarcodeSizeOptions();
            // SetNotify(this) follows each creation. Without it, a change made inside that child
            // would never reach OnPropertyChanged.
            _sizeOptions.SetNotify(this);
            _qrCodeOptions = new QRCodeOptions();
            _qrCodeOptions.SetNotify(this);
            _code49Options = new Code49Options();
            _code49Options.SetNotify(this);
            _pdf417Options = new PDF417Options();
            _pdf417Options.SetNotify(this);
            _microPDF417Options = new MicroPDF417Options();
            _microPDF417Options.SetNotify(this);
            _gs1CompositeOptions = new GS1CompositeOptions();
            _gs1CompositeOptions.SetNotify(this);
            _rssExpandedStackedOptions = new RssExpandedStackedOptions();
            _rssExpandedStackedOptions.SetNotify(this);
            _dataMatrixOptions = new DataMatrixOptions();
            _dataMatrixOptions.SetNotify(this);
        }
        #endregion

        #region ** serialization support
        /// <summary>
        /// Both IC1Serializable entry points use the table from the virtual GetPropsTable, so
        /// writing and reading share one set of registrations.
        /// </summary>
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
            // continue with default linear deserialize
        }
        #endregion

        #region ** serialization support
        /// <summary>
        /// Null and empty both count as nothing to save, matching the serializer's
        /// WriteIfNotNullOrEmpty.
        /// </summary>
        private bool ShouldSerializeSupplementNumber()
        {
            return !string.IsNullOrEmpty(_supplementNumber);
        }

        /// <summary>
        /// Restores the initializer value, an empty string rather than null. It writes the field
        /// directly, so no change notification is raised.
        /// </summary>
        private void ResetSupplementNumber()
        {
            _supplementNumber = string.Empty;
        }

        /// <summary>
        /// Each ShouldSerializeX/ResetX pair defers to the child's own ShouldSerialize and Reset.
        /// No null check is needed because the children are never null.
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

        /// <summary>
        /// Resets the QRCode child in place. The object stays the same, so its notify link to this
        /// instance is kept.
        /// </summary>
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

        /// <summary>
        /// The DataMatrix pair works like the others: it asks or resets the existing child without
        /// replacing it.
        /// </summary>
        private bool ShouldSerializeDataMatrix()
        {
            return _dataMatrixOptions.ShouldSerialize();
        }

        private void ResetDataMatrix()
        {
            _dataMatrixOptions.Reset();
        }

        #endregion

        #region ** notification
        /// <summary>
        /// The single place where change notifications leave this object. It passes this instance
        /// as the sender even when the change started inside a child, so the sender alone does not
        /// tell a receiver which child changed.
        /// </summary>
        private void OnPropertyChanged()
        {
            if (_notify != null)
                _notify.ChangeValue(this);
        }
        #endregion

        #region public

        /// <summary>
        /// Gets a value indicating whether it is a vertical barcode.
        /// </summary>
        internal bool IsVertical
        {
            // True only for Top2Bottom and Bottom2Top; any other direction, including Default,
            // gives false. For example, setting BarCodeDirection to Bottom2Top makes this true.
            get { return BarCodeDirection == BarCodeDirection.Top2Bottom || BarCodeDirection == BarCodeDirection.Bottom2Top; }
        }

        /// <summary>
        /// Indicates wherher shoud serialize barcode options
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerialize()
        {
            // Stops at the first non-default value, in this order: the two flags, text alignment,
            // supplement number, direction, caption position, then each child. For example, an
            // instance where only CheckSumEnabled was set to false returns true at the first test
            // without asking any child.
            return !_checkSumEnabled || !_captionGrouping
                || _textAlign != c_DefTextAlign
                || ShouldSerializeSupplementNumber()
                || _barcodeDirection != c_DefBarcodeDirection || _captionPosition != c_DefCaptionPosition
                || _sizeOptions.ShouldSerialize()
                || _qrCodeOptions.ShouldSerialize()
                || _code49Options.ShouldSerialize()
                || _pdf417Options.ShouldSerialize()
                || _microPDF417Options.ShouldSerialize()
                || _gs1CompositeOptions.ShouldSerialize()
                || _rssExpandedStackedOptions.ShouldSerialize()
                || _dataMatrixOptions.ShouldSerialize()
                ;
        }

        /// <summary>
        /// Resets the barcode settings to the default value.
        /// </summary>
        public void Reset()
        {
            // Assigns fields directly instead of using the setters, so resetting the scalars
            // raises no change notification from this object. Any notification from the children's
            // Reset calls depends on those objects.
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
        /// A string that represents the current barcode.
        /// </summary>
        /// <returns>
        /// A string that represents the current <see cref="T:System.Object"></see>.
        /// </returns>
        public override string ToString()
        {
            // Returns only the runtime type name in parentheses, for example "(BarcodeOptions)",
            // with none of the settings.
            return "(" + GetType().Name + ")";
        }

        /// <summary>
        /// Copies the content of one instance to another.
        /// </summary>
        /// <param name="source">Source object.</param>
        public void AssignFrom(BarcodeOptions source)
        {
            // source must not be null: its fields are read at once, so a null source throws
            // NullReferenceException. Scalars are copied into the fields without the setters, so
            // they raise no notification here.
            _checkSumEnabled = source._checkSumEnabled;
            _captionGrouping = source._captionGrouping;
            _textAlign = source._textAlign;
            // Strings are immutable, so sharing the reference does not couple the two instances.
            _supplementNumber = source._supplementNumber;
            _barcodeDirection = source._barcodeDirection;
            _captionPosition = source._captionPosition;
            // Each child is copied into the existing child object with its own AssignFrom rather
            // than replaced, so this instance keeps its own children and their SetNotify links.
            // Notify itself is not copied.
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

        #region ** object model

        /// <summary>
        /// Gets or sets the object that is notified when the options change.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public INotify Notify
        {
            get
            {
                return _notify;
            }
            // Plain assignment: setting Notify raises no notification and does not touch the
            // children, which report to this instance rather than to the Notify target.
            set
            {
                _notify = value;
            }
        }

        /// <summary>
        /// Gets or sets barcode size options.
        /// </summary>
        public BarcodeSizeOptions SizeOptions
        {
            get
            {
                return _sizeOptions;
            }
            set
            {
                // Null is rejected because the rest of the class dereferences the children without
                // checks.
                if (value == null) throw new ArgumentNullException();
                // This is a reference comparison, so assigning the same object again does nothing
                // and raises nothing.
                if (_sizeOptions == value)
                {
                    return;
                }
                // The outgoing child is detached first so later edits to it no longer reach this
                // instance. Then the new child is attached and the change is announced. Without
                // the detach, the replaced object would keep notifying this owner.
                _sizeOptions.SetNotify(null);
                _sizeOptions = value;
                _sizeOptions.SetNotify(this);
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Gets or sets whether to group barcode data.  Default value is true.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(c_DefCaptionGrouping)]
        public bool CaptionGrouping
        {
            get
            {
                return _captionGrouping;
            }
            set
            {


                // The early return keeps repeat assignments, including a reader restoring the
                // current value, from raising notifications.
                if (value == _captionGrouping)
                {
                    return;
                }

                _captionGrouping = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the location of the caption above or below the barcode data.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(c_DefCaptionPosition)]
        public BarCodeCaptionPosition CaptionPosition
        {
            get
            {
                return _captionPosition;
            }
            set
            {

                // The enum compare means only an actual change of position notifies.
                if (_captionPosition == value)
                {
                    return;
                }

                _captionPosition = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets whether to use a checksum on the encoded data. Default value is true.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(c_DefCheckSumEnabled)]
        public bool CheckSumEnabled
        {
            get
            {
                return _checkSumEnabled;
            }
            set
            {
                if (_checkSumEnabled == value)
                {
                    return;
                }

                _checkSumEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a leading number to be printed before the barcode data.
        /// </summary>
        public string SupplementNumber
        {
            get
            {
                return _supplementNumber;
            }
            set
            {
                // Uses string ==, a value comparison. Null and empty count as different here, so
                // setting null while the field holds an empty string still notifies.
                if (_supplementNumber == value)
                {
                    return;
                }

                _supplementNumber = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the data align result within a pdf document.  Default value is Center.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(c_DefTextAlign)]
        public TextAlignment TextAlign
        {
            get
            {
                return _textAlign;
            }
            set
            {
                if (_textAlign == value)
                {
                    return;
                }
                _textAlign = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets which direction to base the barcode.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(c_DefBarcodeDirection)]
        public BarCodeDirection BarCodeDirection
        {
            get
            {
                return _barcodeDirection;
            }
            set
            {

                // IsVertical is computed from this value on each read, so changing the direction
                // also changes IsVertical.
                if (_barcodeDirection == value)
                {
                    return;
                }
                _barcodeDirection = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a <see cref="Code49Options"/> structure. 
        /// Use this optional parameter to adjust Code49 settings on a barcode instance.
        /// </summary>
        public Code49Options Code49
        {
            get
            {
                return _code49Options;
            }
            set
            {
                // Same replace sequence as SizeOptions: reject null, ignore the same reference,
                // detach the old child, attach the new one, then notify. Here the exception names
                // the parameter "value".
                if (value == null)
                    throw new ArgumentNullException("value");

                if (_code49Options == value)
                {
                    return;
                }

                _code49Options.SetNotify(null);
                _code49Options = value;
                _code49Options.SetNotify(this);
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Gets a <see cref="QRCodeOptions"/> structure. 
        /// Use this optional parameter to adjust QRCode settings on a barcode instance.
        /// </summary>
        public QRCodeOptions QRCode
        {
            get
            {
                return _qrCodeOptions;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (_qrCodeOptions == value)
                {
                    return;
                }

                // Detaching before reassigning is what stops the previous QRCode object from still
                // forwarding changes to this instance.
                _qrCodeOptions.SetNotify(null);
                _qrCodeOptions = value;
                _qrCodeOptions.SetNotify(this);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a <see cref="PDF417Options"/> structure. 
        /// Use this optional parameter to adjust PDF417 / MicroPDF417 settings on a barcode instance.
        /// </summary>
        public PDF417Options PDF417
        {
            get
            {
                return _pdf417Options;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (_pdf417Options == value)
                {
                    return;
                }

                // The order matters: the detach must run on the old reference before the field is
                // overwritten, because afterwards the old object can no longer be reached from
                // here.
                _pdf417Options.SetNotify(null);
                _pdf417Options = value;
                _pdf417Options.SetNotify(this);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a <see cref="MicroPDF417Options"/> structure. 
        /// Use this optional parameter to adjust MicroPDF417 settings on a barcode instance.
        /// </summary>
        public MicroPDF417Options MicroPDF417
        {
            get
            {
                return _microPDF417Options;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (_microPDF417Options == value)
                {
                    return;
                }

                // Same detach, attach and notify sequence for the MicroPDF417 child.
                _microPDF417Options.SetNotify(null);
                _microPDF417Options = value;
                _microPDF417Options.SetNotify(this);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a <see cref="GS1CompositeOptions"/> structure. 
        /// Use this optional parameter to adjust GS1Composite settings on a barcode instance.
        /// </summary>
        public GS1CompositeOptions GS1Composite
        {
            get
            {
                return _gs1CompositeOptions;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (_gs1CompositeOptions == value)
                {
                    return;
                }

                // Same detach, attach and notify sequence for the GS1Composite child.
                _gs1CompositeOptions.SetNotify(null);
                _gs1CompositeOptions = value;
                _gs1CompositeOptions.SetNotify(this);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a <see cref="RssExpandedStackedOptions"/> structure.
        /// Use this optional parameter to adjust RssExpanedStacked settings on a barcode instance.
        /// </summary>
        public RssExpandedStackedOptions RssExpandedStacked
        {
            get
            {
                return _rssExpandedStackedOptions;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (_rssExpandedStackedOptions == value)
                {
                    return;
                }

                // Same detach, attach and notify sequence for the RssExpandedStacked child.
                _rssExpandedStackedOptions.SetNotify(null);
                _rssExpandedStackedOptions = value;
                _rssExpandedStackedOptions.SetNotify(this);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a <see cref="DataMatrixOptions"/> structure.
        /// Use this optional parameter to adjust Datamatix settings on a barcode instance.
        /// </summary>
        public DataMatrixOptions DataMatrix
        {
            get
            {
                return _dataMatrixOptions;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (_dataMatrixOptions == value)
                {
                    return;
                }

                // Same detach, attach and notify sequence for the DataMatrix child.
                _dataMatrixOptions.SetNotify(null);
                _dataMatrixOptions = value;
                _dataMatrixOptions.SetNotify(this);
                OnPropertyChanged();
            }
        }

        #endregion

        #region ICloneable

        /// <summary>
        /// Creates a new <see cref="BarcodeOptions"/> that is a copy of the current instance.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The constructor gives the copy its own children linked to the copy, and AssignFrom
            // then fills them, so the clone and the original share no child objects. Notify is not
            // copied, so the clone starts with no receiver.
            var renderer = new BarcodeOptions();
            renderer.AssignFrom(this);
            return renderer;
        }

        #endregion

        #region INotify

        void INotify.ChangeValue(object sender)
        {
            // Children call this through their SetNotify link. The sender argument is ignored, and
            // the change is raised again with this instance as sender, moving it up one level.
            OnPropertyChanged();
        }

        #endregion
    }
}
