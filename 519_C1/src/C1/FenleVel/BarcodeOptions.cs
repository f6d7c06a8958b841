/*
 * Holds a barcode's caption, checksum, direction and supplement settings together with eight
 * per-symbology option objects, and moves all of them to and from a keyed native stream.
 * WriteOptions writes the scalar settings under keys 1 to 6 and then each option object as a
 * nested block under keys 7 to 14. Each block is written by a small private serializer that wraps
 * the live option object. Reading runs the other way: Deserialize calls ReadOptions once per item,
 * and nested blocks are routed back through the same serializers. Each option object is registered
 * with this instance through SetNotify, and setters that change a value, as well as calls arriving
 * through INotify.ChangeValue, end in NotifyChanged, which hands this instance to the owner stored
 * in Notify.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using C1.BarCode;
using C1.FenleVel.Localization;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Serialization;

namespace C1.FenleVel
{
	/// <summary>
	/// Specifies common options for barcodes.
	/// </summary>
	[C1ClassSerialization(true)]
	public class BarcodeOptions : IC1NativeSerializable, ICloneable, INotify
	{
        /// <summary>
        /// Common base of the nested block serializers. It keeps a reference to the option object
        /// being written or filled, and its Deserialize loop passes each item to the virtual
        /// DeserializeItem, so a subclass only has to decide what one key means.
        /// </summary>
        private class OptionsSerializerBase : IC1NativeSerializable
        {
            internal const int BaseKey = 1;
            /// <summary>
            /// The wrapped option object itself, not a copy, so reading through a wrapper changes
            /// the instance that BarcodeOptions already holds.
            /// </summary>
            public BarCodeOptionsBase Options;
            public OptionsSerializerBase(BarCodeOptionsBase options)
            {
                this.Options = options;
            }

            /// <summary>
            /// Empty fallback that each subclass calls when the key is not one of its own. Such an
            /// item is left unhandled here and nothing is assigned.
            /// </summary>
            public virtual void DeserializeItem(NativeReader reader)
            {
            }

            /// <summary>
            /// Writes nothing. Each subclass calls it first and then writes its own keyed values,
            /// so the base adds no items to a block.
            /// </summary>
            public virtual void Serialize(NativeWriter writer)
            {
            }

            /// <summary>
            /// Consumes one nested block: as long as reader.ygh() returns true, the current item
            /// goes to DeserializeItem, which picks the property by reader.p_a. Key order inside a
            /// block does not matter, because each item is dispatched by its key rather than by its
            /// position.
            /// </summary>
            public void Deserialize(NativeReader reader)
            {
                while (reader.ygh())
                {
                    DeserializeItem(reader);
                }
            }
        }

        /// <summary>
        /// Serializer for BarcodeSizeOptions. Its keys start at 1001 and are read only inside the
        /// block stored under SizeOptionsKey, so they can reuse numbers that mean something else in
        /// other blocks.
        /// </summary>
        private class SizeOptionsSerializer : OptionsSerializerBase
        {
            internal const int BaseKey2 = 1001;
            private const int ModuleSizeKey = 1001;
            private const int NarrowWideRatioKey = 1002;
            private const int SizeModeKey = 1003;
            private const int BarHeightKey = 1004;
            private const int SupplementSpacingKey = 1005;
            /// <summary>
            /// Typed view of the base Options reference; the cast holds because the only
            /// constructor takes a BarcodeSizeOptions. The other serializers expose their option
            /// types the same way.
            /// </summary>
            public BarcodeSizeOptions Options2 => (BarcodeSizeOptions)Options;

            public SizeOptionsSerializer(BarcodeSizeOptions options)
                : base(options)
            {
            }

            public override void Serialize(NativeWriter writer)
            {
                base.Serialize(writer);
                // Floating-point settings go through m_p with a constant third argument per key.
                // SizeMode is widened to int and written with m_n, and DeserializeItem narrows it
                // back from jxol.
                writer.m_p(1001, Options2.ModuleSize, 0.0);
                writer.m_p(NarrowWideRatioKey, Options2.NarrowWideRatio, 2.0);
                writer.m_n(1003, (int)Options2.SizeMode, 0L);
                writer.m_p(1004, Options2.BarHeight, 720.0);
                writer.m_p(1005, Options2.SupplementSpacing, 150.0);
            }

            public override void DeserializeItem(NativeReader reader)
            {
                // Key 1001 to 1005 map to ModuleSize, NarrowWideRatio, SizeMode, BarHeight and
                // SupplementSpacing, in the same order Serialize writes them. For example, an item
                // with key 1003 is read with jxol, cast to int and then to BarcodeSizeMode.
                switch (reader.p_a)
                {
                    case 1001:
                        Options2.ModuleSize = reader.vvby();
                        break;
                    case 1002:
                        Options2.NarrowWideRatio = reader.vvby();
                        break;
                    case 1003:
                        // The enum cast does no range check: a stored number with no matching
                        // BarcodeSizeMode member still becomes a BarcodeSizeMode value. The same
                        // holds for every enum read in this file.
                        Options2.SizeMode = (BarcodeSizeMode)(int)reader.jxol();
                        break;
                    case 1004:
                        Options2.BarHeight = reader.vvby();
                        break;
                    case 1005:
                        Options2.SupplementSpacing = reader.vvby();
                        break;
                    default:
                        base.DeserializeItem(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Serializer for Code49Options: key 1001 carries the Grouping flag and key 1002 the Group
        /// number.
        /// </summary>
        private class Code49Serializer : OptionsSerializerBase
        {
            internal const int BaseKey3 = 1001;
            private const int GroupingKey = 1001;
            private const int GroupKey = 1002;
            public Code49Options Options3 => (Code49Options)Options;

            public Code49Serializer(Code49Options options)
                : base(options)
            {
            }

            public override void Serialize(NativeWriter writer)
            {
                base.Serialize(writer);
                // In the nested serializers, bool values are written with m_k and read with lwdr,
                // and plain numbers are written with m_f and read with oox. Changing one side of a
                // pair without the other would break reading.
                writer.m_k(1001, Options3.Grouping);
                writer.m_f(1002, Options3.Group);
            }

            public override void DeserializeItem(NativeReader reader)
            {
                switch (reader.p_a)
                {
                    case 1001:
                        Options3.Grouping = reader.lwdr();
                        break;
                    case 1002:
                        Options3.Group = reader.oox();
                        break;
                    default:
                        base.DeserializeItem(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Serializer for PDF417Options with four keys: Column, Row and ErrorLevel as numbers, and
        /// Type as an enum widened to int.
        /// </summary>
        private class PDF417Serializer : OptionsSerializerBase
        {
            internal const int BaseKey4 = 1001;
            private const int ColumnKey = 1001;
            private const int RowKey = 1002;
            private const int ErrorLevelKey = 1003;
            private const int TypeKey = 1004;
            public PDF417Options Options4 => (PDF417Options)Options;

            public PDF417Serializer(PDF417Options options)
                : base(options)
            {
            }

            public override void Serialize(NativeWriter writer)
            {
                base.Serialize(writer);
                writer.m_f(1001, Options4.Column);
                writer.m_f(1002, Options4.Row);
                writer.m_f(1003, Options4.ErrorLevel);
                writer.m_m(1004, (int)Options4.Type);
            }

            public override void DeserializeItem(NativeReader reader)
            {
                switch (reader.p_a)
                {
                    case 1001:
                        Options4.Column = reader.oox();
                        break;
                    case 1002:
                        Options4.Row = reader.oox();
                        break;
                    case 1003:
                        Options4.ErrorLevel = reader.oox();
                        break;
                    case 1004:
                        // Type is written with m_m and read back through jxol, the same pairing
                        // used for the other enums inside nested blocks.
                        Options4.Type = (PDF417Type)(int)reader.jxol();
                        break;
                    default:
                        base.DeserializeItem(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Serializer for QRCodeOptions, whose seven keys 1001 to 1007 cover Model, ErrorLevel,
        /// Version, Mask, Connection, ConnectionNumber and Encoding. Key 1001 means Model here,
        /// while the same number means ModuleSize in the size block, because each block is read by
        /// its own serializer.
        /// </summary>
        private class QRCodeSerializer : OptionsSerializerBase
        {
            internal const int BaseKey5 = 1001;
            private const int ModelKey = 1001;
            private const int ErrorLevelKey = 1002;
            private const int VersionKey = 1003;
            private const int MaskKey = 1004;
            private const int ConnectionKey = 1005;
            private const int ConnectionNumberKey = 1006;
            private const int EncodingKey = 1007;
            public QRCodeOptions Options5 => (QRCodeOptions)Options;

            public QRCodeSerializer(QRCodeOptions options)
                : base(options)
            {
            }

            public override void Serialize(NativeWriter writer)
            {
                base.Serialize(writer);
                writer.m_m(1001, (int)Options5.Model);
                // The qualified ErrorLevelKey has the value 1002, which is the key DeserializeItem
                // maps back to ErrorLevel.
                writer.m_m(QRCodeSerializer.ErrorLevelKey, (int)Options5.ErrorLevel);
                writer.m_f(1003, Options5.Version);
                writer.m_m(1004, (int)Options5.Mask);
                writer.m_k(1005, Options5.Connection);
                writer.m_f(1006, Options5.ConnectionNumber);
                // Encoding has its own writer call, m_e, paired with reader.m_a in
                // DeserializeItem. No other value in this file uses that pair.
                writer.m_e(1007, Options5.Encoding);
            }

            public override void DeserializeItem(NativeReader reader)
            {
                switch (reader.p_a)
                {
                    case 1001:
                        Options5.Model = (QRCodeModel)(int)reader.jxol();
                        break;
                    case 1002:
                        Options5.ErrorLevel = (QRCodeErrorLevel)(int)reader.jxol();
                        break;
                    case 1003:
                        Options5.Version = reader.oox();
                        break;
                    case 1004:
                        Options5.Mask = (QRCodeMask)(int)reader.jxol();
                        break;
                    case 1005:
                        Options5.Connection = reader.lwdr();
                        break;
                    case 1006:
                        Options5.ConnectionNumber = reader.oox();
                        break;
                    case 1007:
                        Options5.Encoding = reader.m_a();
                        break;
                    default:
                        base.DeserializeItem(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Serializer for RssExpandedStackedOptions. It has a single key, so DeserializeItem uses
        /// an if instead of a switch, and any other key goes to the empty base method.
        /// </summary>
        private class RssExpandedStackedSerializer : OptionsSerializerBase
        {
            internal const int BaseKey6 = 1001;
            private const int RowCountKey = 1001;
            public RssExpandedStackedOptions Options6 => (RssExpandedStackedOptions)Options;

            public RssExpandedStackedSerializer(RssExpandedStackedOptions options)
                : base(options)
            {
            }

            public override void Serialize(NativeWriter writer)
            {
                base.Serialize(writer);
                writer.m_f(1001, Options6.RowCount);
            }

            public override void DeserializeItem(NativeReader reader)
            {
                if (reader.p_a == 1001)
                {
                    Options6.RowCount = reader.oox();
                }
                else
                {
                    base.DeserializeItem(reader);
                }
            }
        }

        /// <summary>
        /// Serializer for DataMatrixOptions: keys 1001 to 1004 hold the four enum settings widened
        /// to int, 1005 the StructuredAppend flag, 1006 the StructureNumber and 1007 the
        /// FileIdentifier.
        /// </summary>
        private class DataMatrixSerializer : OptionsSerializerBase
        {
            internal const int BaseKey7 = 1001;
            private const int EccModeKey = 1001;
            private const int Ecc200SymbolSizeKey = 1002;
            private const int Ecc200EncodingModeKey = 1003;
            private const int Ecc000_140SymbolSizeKey = 1004;
            private const int StructuredAppendKey = 1005;
            private const int StructureNumberKey = 1006;
            private const int FileIdentifierKey = 1007;
            public DataMatrixOptions Options7 => (DataMatrixOptions)Options;

            public DataMatrixSerializer(DataMatrixOptions options)
                : base(options)
            {
            }

            public override void Serialize(NativeWriter writer)
            {
                base.Serialize(writer);
                writer.m_m(1001, (int)Options7.EccMode);
                writer.m_m(1002, (int)Options7.Ecc200SymbolSize);
                writer.m_m(1003, (int)Options7.Ecc200EncodingMode);
                writer.m_m(1004, (int)Options7.Ecc000_140SymbolSize);
                writer.m_k(1005, Options7.StructuredAppend);
                writer.m_f(1006, Options7.StructureNumber);
                // FileIdentifier is written with m_q and read with gunl, a pairing used by no
                // other value in this file.
                writer.m_q(1007, Options7.FileIdentifier);
            }

            public override void DeserializeItem(NativeReader reader)
            {
                switch (reader.p_a)
                {
                    case 1001:
                        Options7.EccMode = (DataMatrixEccMode)(int)reader.jxol();
                        break;
                    case 1002:
                        Options7.Ecc200SymbolSize = (DataMatrixEcc200SymbolSize)(int)reader.jxol();
                        break;
                    case 1003:
                        Options7.Ecc200EncodingMode = (DataMatrixEcc200EncodingMode)(int)reader.jxol();
                        break;
                    case 1004:
                        Options7.Ecc000_140SymbolSize = (DataMatrixEcc000_140SymbolSize)(int)reader.jxol();
                        break;
                    case 1005:
                        Options7.StructuredAppend = reader.lwdr();
                        break;
                    case 1006:
                        Options7.StructureNumber = reader.oox();
                        break;
                    case 1007:
                        Options7.FileIdentifier = reader.gunl();
                        break;
                    default:
                        base.DeserializeItem(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Serializer for MicroPDF417Options. CompactionMode and Version are enums written as int,
        /// while FileID, SegmentCount and SegmentIndex are plain numbers.
        /// </summary>
        private class MicroPDF417Serializer : OptionsSerializerBase
        {
            internal const int BaseKey8 = 1001;
            private const int CompactionModeKey = 1001;
            private const int FileIDKey = 1002;
            private const int SegmentCountKey = 1003;
            private const int SegmentIndexKey = 1004;
            private const int VersionKey = 1005;
            public MicroPDF417Options Options8 => (MicroPDF417Options)Options;

            public MicroPDF417Serializer(MicroPDF417Options options)
                : base(options)
            {
            }

            public override void Serialize(NativeWriter writer)
            {
                base.Serialize(writer);
                writer.m_m(1001, (int)Options8.CompactionMode);
                writer.m_f(1002, Options8.FileID);
                writer.m_f(1003, Options8.SegmentCount);
                writer.m_f(1004, Options8.SegmentIndex);
                writer.m_m(1005, (int)Options8.Version);
            }

            public override void DeserializeItem(NativeReader reader)
            {
                switch (reader.p_a)
                {
                    case 1001:
                        Options8.CompactionMode = (MicroPDF417SymbolCompactionMode)(int)reader.jxol();
                        break;
                    case 1002:
                        Options8.FileID = reader.oox();
                        break;
                    case 1003:
                        Options8.SegmentCount = reader.oox();
                        break;
                    case 1004:
                        Options8.SegmentIndex = reader.oox();
                        break;
                    case 1005:
                        Options8.Version = (MicroPDF417SymbolVersion)(int)reader.jxol();
                        break;
                    default:
                        base.DeserializeItem(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Serializer for GS1CompositeOptions: key 1001 holds Type as an int, and key 1002 holds
        /// Value.
        /// </summary>
        private class GS1CompositeSerializer : OptionsSerializerBase
        {
            internal const int BaseKey9 = 1001;
            private const int TypeKey = 1001;
            private const int ValueKey = 1002;
            public GS1CompositeOptions Options9 => (GS1CompositeOptions)Options;

            public GS1CompositeSerializer(GS1CompositeOptions options)
                : base(options)
            {
            }

            public override void Serialize(NativeWriter writer)
            {
                base.Serialize(writer);
                writer.m_m(1001, (int)Options9.Type);
                writer.m_i(1002, Options9.Value);
            }

            public override void DeserializeItem(NativeReader reader)
            {
                switch (reader.p_a)
                {
                    case 1001:
                        Options9.Type = (GS1CompositeType)(int)reader.jxol();
                        break;
                    case 1002:
                        // Value is read with pvlo, the same reader call ReadOptions uses for
                        // SupplementNumber, and is written with m_i.
                        Options9.Value = reader.pvlo();
                        break;
                    default:
                        base.DeserializeItem(reader);
                        break;
                }
            }
        }

		/// <summary>
		/// Scalar settings are kept as fields so that AssignFrom, Reset and ReadOptions can set
		/// them without going through the property setters and their notification. The fields that
		/// have initializers start at the same values Reset restores.
		/// </summary>
		[XmlAttribute("SupplementNumber")]
        private string _supplementNumber = string.Empty;
		[XmlAttribute("CheckSumEnabled")]
		[DefaultValue(true)]
        private bool _checkSumEnabled = true;
		[XmlAttribute("CaptionGrouping")]
		[DefaultValue(true)]
        private bool _captionGrouping = true;
		[XmlAttribute("TextAlign")]
		[DefaultValue(TextAlignment.Center)]
        private TextAlignment _textAlign = TextAlignment.Center;
		/// <summary>
		/// No initializer, so a new instance starts at the enum's zero value. ShouldSerialize
		/// treats any nonzero value as changed, and Reset assigns LeftToRight.
		/// </summary>
		[XmlAttribute("BarDirection")]
		[DefaultValue(BarCodeDirection.LeftToRight)]
        private BarCodeDirection _barDirection;
		/// <summary>
		/// Starts at the zero value like _barDirection. ShouldSerialize compares it with 0, and
		/// Reset assigns Below.
		/// </summary>
		[XmlAttribute("CaptionPosition")]
		[DefaultValue(BarCodeCaptionPosition.Below)]
        private BarCodeCaptionPosition _captionPosition;
        /// <summary>
        /// Per-symbology option objects. They are created in the constructor and replaced only
        /// through their property setters, which reject null; the rest of the class uses them
        /// without null checks.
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
        /// Owner that receives this instance through ChangeValue when a setting changes. While it
        /// is null, changes are not reported.
        /// </summary>
        private INotify _notify;
        /// <summary>
        /// Same number as TextAlignKey, visible to other code in the assembly but hidden from
        /// editor completion.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int TextAlignTag = 1;
        /// <summary>
        /// Top-level keys for the native stream: 1 to 6 for scalar settings and 7 to 14 for nested
        /// option blocks. WriteOptions and ReadOptions use the same numbers as literals, so both
        /// sides must keep the same numbering for stored data to read back.
        /// </summary>
        private const int TextAlignKey = 1;
        private const int CaptionGroupingKey = 2;
        private const int CaptionPositionKey = 3;
        private const int CheckSumEnabledKey = 4;
        private const int BarDirectionKey = 5;
        private const int SupplementNumberKey = 6;
        private const int SizeOptionsKey = 7;
        private const int Code49Key = 8;
        private const int DataMatrixKey = 9;
        private const int GS1CompositeKey = 10;
        private const int MicroPDF417Key = 11;
        private const int PDF417Key = 12;
        private const int QRCodeKey = 13;
        private const int RssExpandedStackedKey = 14;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.FenleVel.BarcodeOptions" /> class. 
        /// </summary>
        public BarcodeOptions()
        {
            // Each option object is created and then handed this instance through SetNotify.
            // INotify.ChangeValue at the end of the class forwards any call to NotifyChanged, so a
            // nested object's call reaches the owner as a change of this object.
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

        private bool ShouldSerializeSupplementNumber()
        {
            // Null and empty both count as unchanged. The ShouldSerializeX and ResetX pairs follow
            // the naming pattern the component model looks up by reflection for designer
            // serialization and property reset.
            return !string.IsNullOrEmpty(_supplementNumber);
        }

        private void ResetSupplementNumber()
        {
            _supplementNumber = string.Empty;
        }

        private bool ShouldSerializeSizeOptions()
        {
            // Defers to the option object's own ShouldSerialize. The remaining ShouldSerialize
            // methods below do the same for each symbology.
            return _sizeOptions.ShouldSerialize();
        }

        private void ResetSizeOptions()
        {
            // Resets the existing object in place instead of replacing it, so its SetNotify
            // registration with this instance stays as it was. The other Reset methods work the
            // same way.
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
        /// Passes this instance, not the original sender, to the owner, so a change inside QRCode
        /// looks the same to the owner as a change of TextAlign. With no owner set, nothing
        /// happens.
        /// </summary>
        private void NotifyChanged()
        {
            if (_notify != null)
            {
                _notify.ChangeValue(this);
            }
        }

        /// <summary>
        /// Returns true as soon as a scalar differs from its starting value or an option object
        /// reports a change, since the || chain stops at the first true operand. For example, with
        /// CheckSumEnabled set to false the first operand is already true, and none of the option
        /// objects is queried.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return !_checkSumEnabled || !_captionGrouping || _textAlign != TextAlignment.Center || ShouldSerializeSupplementNumber() || _barDirection != 0 || _captionPosition != 0 || _sizeOptions.ShouldSerialize() || _qrCode.ShouldSerialize() || _code49.ShouldSerialize() || _pdf417.ShouldSerialize() || _microPdf417.ShouldSerialize() || _gs1Composite.ShouldSerialize() || _rssExpandedStacked.ShouldSerialize() || _dataMatrix.ShouldSerialize();
        }

        /// <summary>
        /// Restores each scalar field and resets each option object in place. Fields are assigned
        /// directly, so this method itself makes no NotifyChanged call.
        /// </summary>
        internal void Reset()
        {
            _checkSumEnabled = true;
            _captionGrouping = true;
            _textAlign = TextAlignment.Center;
            ResetSupplementNumber();
            _barDirection = BarCodeDirection.LeftToRight;
            _captionPosition = BarCodeCaptionPosition.Below;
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
        /// Writes the six scalars under keys 1 to 6, then each option object as a nested block
        /// under keys 7 to 14, each through a fresh serializer wrapping the live object. The block
        /// order (7, 13, 8, 12, 11, 10, 14, 9) differs from the case order in ReadOptions, which is
        /// harmless because reading dispatches on the key of each item.
        /// </summary>
        internal void WriteOptions(NativeWriter writer)
        {
            // For both bool settings, the third argument, true, equals the value the field starts
            // with and Reset restores.
            writer.m_l(4, _checkSumEnabled, true);
            writer.m_l(2, _captionGrouping, true);
            writer.m_n(1, (int)_textAlign, 1L);
            // SupplementNumber is written with m_j and read back with pvlo. The other scalars use
            // m_l for the bools and m_n for the enums.
            writer.m_j(6, _supplementNumber);
            writer.m_n(5, (int)_barDirection, 0L);
            writer.m_n(3, (int)_captionPosition, 0L);
            // The option objects are taken through the public properties, which return the same
            // fields.
            writer.m_am(7, new SizeOptionsSerializer(SizeOptions), false, false);
            writer.m_am(13, new QRCodeSerializer(QRCode), false, false);
            writer.m_am(8, new Code49Serializer(Code49), false, false);
            writer.m_am(12, new PDF417Serializer(PDF417), false, false);
            writer.m_am(11, new MicroPDF417Serializer(MicroPDF417), false, false);
            writer.m_am(10, new GS1CompositeSerializer(GS1Composite), false, false);
            writer.m_am(14, new RssExpandedStackedSerializer(RssExpandedStacked), false, false);
            writer.m_am(9, new DataMatrixSerializer(DataMatrix), false, false);
        }

        /// <summary>
        /// Reads exactly one top-level item per call, chosen by reader.p_a; the loop in
        /// IC1NativeSerializable.Deserialize calls it repeatedly. A key outside 1 to 14 matches no
        /// case and is skipped here. Scalars are assigned to fields, bypassing the setters, so this
        /// method raises no NotifyChanged.
        /// </summary>
        internal void ReadOptions(NativeReader reader)
        {
            switch (reader.p_a)
            {
                case 4:
                    _checkSumEnabled = reader.lwdr();
                    break;
                case 2:
                    _captionGrouping = reader.lwdr();
                    break;
                case 1:
                    // The stored number is cast to int and then to TextAlignment without a range
                    // check.
                    _textAlign = (TextAlignment)(int)reader.jxol();
                    break;
                case 6:
                    _supplementNumber = reader.pvlo();
                    break;
                case 5:
                    _barDirection = (BarCodeDirection)(int)reader.jxol();
                    break;
                case 3:
                    _captionPosition = (BarCodeCaptionPosition)(int)reader.jxol();
                    break;
                // Each nested block is passed to reader.qggh inside a serializer that wraps the
                // option object already held, so any values it reads land in that existing
                // instance. Keys restart at 1001 inside a block: 1001 under key 8 sets Code49
                // Grouping, while 1001 under key 7 sets ModuleSize.
                case 8:
                    reader.qggh(new Code49Serializer(Code49), null, null);
                    break;
                case 9:
                    reader.qggh(new DataMatrixSerializer(DataMatrix), null, null);
                    break;
                case 10:
                    reader.qggh(new GS1CompositeSerializer(GS1Composite), null, null);
                    break;
                case 11:
                    reader.qggh(new MicroPDF417Serializer(MicroPDF417), null, null);
                    break;
                case 12:
                    reader.qggh(new PDF417Serializer(PDF417), null, null);
                    break;
                case 13:
                    reader.qggh(new QRCodeSerializer(QRCode), null, null);
                    break;
                case 14:
                    reader.qggh(new RssExpandedStackedSerializer(RssExpandedStacked), null, null);
                    break;
                case 7:
                    reader.qggh(new SizeOptionsSerializer(SizeOptions), null, null);
                    break;
            }
        }

        /// <summary>
        /// Owner hook. The setter only stores the reference and registers nothing with the option
        /// objects, which report to this instance rather than directly to the owner.
        /// </summary>
        internal INotify Notify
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
        /// True only for BottomToTop and TopToBottom. For LeftToRight the first test passes because
        /// it is not BottomToTop, and the result is whether it equals TopToBottom, which is false.
        /// For BottomToTop the test fails and true is returned.
        /// </summary>
        internal bool IsRotated
        {
            get
            {
                if (BarDirection != BarCodeDirection.BottomToTop)
                {
                    return BarDirection == BarCodeDirection.TopToBottom;
                }
                return true;
            }
        }

		/// <summary>
		/// Copies options values from another instance of the <see cref="BarcodeOptions"/> class to this instance.
		/// </summary>
		/// <param name="source">The <see cref="BarcodeOptions"/> instance to copy options values from.</param>
		public void AssignFrom(BarcodeOptions source)
		{
			// Copies scalar fields directly and asks each option object to copy from its
			// counterpart, keeping this instance's own option objects and their SetNotify
			// registration instead of sharing the source's objects. A null source throws
			// NullReferenceException on this first read, and this method itself makes no
			// NotifyChanged call.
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

		/// <summary>
		/// Gets the options related to barcode size.
		/// </summary>
		[C1Description("BarcodeOptions.SizeOptions", "Specifies options affecting the size of the barcode.")]
		[Category("Appearance")]
		[XmlElement("SizeOptions")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public BarcodeSizeOptions SizeOptions
		{
			get
			{
				return _sizeOptions;
			}
			set
			{
				// This setter throws ArgumentNullException without a parameter name, while the
				// other option setters pass "value".
				if (value == null)
				{
					throw new ArgumentNullException();
				}
				// Assigning the object already held does nothing. A different object is swapped in
				// and then the owner is notified once.
				if (_sizeOptions != value)
				{
					// The outgoing object is unregistered before the field is overwritten, because
					// afterwards it can no longer be reached. Without this step it would keep this
					// instance as its notify target.
					_sizeOptions.SetNotify(null);
					_sizeOptions = value;
					_sizeOptions.SetNotify(this);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether to split the caption text into groups for barcode types that support it.
		/// </summary>
		/// <value>
		/// <B>True</B> to split the caption text into groups for supported barcode types, <B>False</B> otherwise.
		/// </value>
		[C1Description("BarcodeOptions.CaptionGrouping", "Indicates whether to split the caption text into groups for barcode types that support it.")]
		[Category("Appearance")]
		[DefaultValue(true)]
		public bool CaptionGrouping
		{
			get
			{
				return _captionGrouping;
			}
			set
			{
				// The setter compares before assigning, so writing the current value again raises
				// no notification. The other scalar properties follow the same rule.
				if (value != _captionGrouping)
				{
					_captionGrouping = value;
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Specifies the vertical position of caption relative to barcode.
		/// </summary>
		/// <value>
		/// A <see cref="C1.BarCode.BarCodeCaptionPosition" /> specifying the vertical position of caption relative to barcode.
		/// </value>
		[C1Description("BarcodeOptions.CaptionPosition", "Specifies the vertical position of caption relative to barcode.")]
		[Category("Appearance")]
		[DefaultValue(BarCodeCaptionPosition.Below)]
		public BarCodeCaptionPosition CaptionPosition
		{
			get
			{
				return _captionPosition;
			}
			set
			{
				if (_captionPosition != value)
				{
					_captionPosition = value;
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Specifies whether a checksum of the barcode will be computed and included in the barcode when applicable.
		/// </summary>
		[C1Description("BarcodeOptions.CheckSumEnabled", "Specifies whether a checksum of the barcode will be computed and included in the barcode when applicable.")]
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool CheckSumEnabled
		{
			get
			{
				return _checkSumEnabled;
			}
			set
			{
				if (_checkSumEnabled != value)
				{
					_checkSumEnabled = value;
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Specifies the supplement for the barcode data, supplement is 2/5 digit for EAN/UPC symbologies.
		/// </summary>
		[C1Description("BarcodeOptions.SupplementNumber", "Specifies the supplement for the barcode data, supplement is 2/5 digit for EAN/UPC symbologies.")]
		public string SupplementNumber
		{
			get
			{
				return _supplementNumber;
			}
			set
			{
				// Accepts null. String != compares contents, so assigning an equal string raises
				// no change, and a null value is treated as unchanged by
				// ShouldSerializeSupplementNumber.
				if (_supplementNumber != value)
				{
					_supplementNumber = value;
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Specifies the caption text alignment.
		/// </summary>
		/// <value>
		/// A <see cref="C1.BarCode.TextAlignment" /> specifying the caption text alignment.
		/// </value>
		[C1Description("BarcodeOptions.TextAlign", "Specifies the caption text alignment.")]
		[Category("Appearance")]
		[DefaultValue(TextAlignment.Center)]
		public TextAlignment TextAlign
		{
			get
			{
				return _textAlign;
			}
			set
			{
				if (_textAlign != value)
				{
					_textAlign = value;
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the barcode's direction.
		/// </summary>
		[C1Description("BarcodeOptions.BarDirection", "Gets or sets the barcode's direction.")]
		[C1Category("Appearance")]
		[DefaultValue(BarCodeDirection.LeftToRight)]
		public BarCodeDirection BarDirection
		{
			get
			{
				return _barDirection;
			}
			set
			{
				if (_barDirection != value)
				{
					_barDirection = value;
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Additional options for Code49 barcodes.
		/// </summary>
		[C1Description("BarcodeOptions.Code49", "Additional options for Code49 barcodes.")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[C1IgnoreTypeConverter]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Code49Options Code49
		{
			get
			{
				return _code49;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				// Same replacement rule as SizeOptions: the old object is unregistered, the new
				// one is registered with this instance, and the owner is notified once. The
				// remaining option setters repeat this pattern.
				if (_code49 != value)
				{
					_code49.SetNotify(null);
					_code49 = value;
					_code49.SetNotify(this);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Additional options for QR barcodes.
		/// </summary>
		[C1Description("BarcodeOptions.QRCode", "Additional options for QR barcodes.")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[C1IgnoreTypeConverter]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public QRCodeOptions QRCode
		{
			get
			{
				return _qrCode;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				if (_qrCode != value)
				{
					_qrCode.SetNotify(null);
					_qrCode = value;
					_qrCode.SetNotify(this);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Additional options for PDF417 barcodes.
		/// </summary>
		[C1Description("BarcodeOptions.PDF417", "Additional options for PDF417 barcodes.")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[C1IgnoreTypeConverter]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PDF417Options PDF417
		{
			get
			{
				return _pdf417;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				if (_pdf417 != value)
				{
					_pdf417.SetNotify(null);
					_pdf417 = value;
					_pdf417.SetNotify(this);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Additional options for MicroPDF417 barcodes.
		/// </summary>
		[C1Description("BarcodeOptions.MicroPDF417", "Additional options for MicroPDF417 barcodes.")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[C1IgnoreTypeConverter]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MicroPDF417Options MicroPDF417
		{
			get
			{
				return _microPdf417;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				if (_microPdf417 != value)
				{
					_microPdf417.SetNotify(null);
					_microPdf417 = value;
					_microPdf417.SetNotify(this);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Additional options for composite barcodes.
		/// </summary>
		[C1Description("BarcodeOptions.GS1Composite", "Additional options for composite barcodes.")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[C1IgnoreTypeConverter]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GS1CompositeOptions GS1Composite
		{
			get
			{
				return _gs1Composite;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				if (_gs1Composite != value)
				{
					_gs1Composite.SetNotify(null);
					_gs1Composite = value;
					_gs1Composite.SetNotify(this);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Additional options for RSS expanded stacked barcodes.
		/// </summary>
		[C1Description("BarcodeOptions.RssExpandedStacked", "Additional options for RSS expanded stacked barcodes.")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[C1IgnoreTypeConverter]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RssExpandedStackedOptions RssExpandedStacked
		{
			get
			{
				return _rssExpandedStacked;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				if (_rssExpandedStacked != value)
				{
					_rssExpandedStacked.SetNotify(null);
					_rssExpandedStacked = value;
					_rssExpandedStacked.SetNotify(this);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Additional options for DataMatrix barcodes.
		/// </summary>
		[C1Description("BarcodeOptions.DataMatrix", "Additional options for DataMatrix barcodes.")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[C1IgnoreTypeConverter]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataMatrixOptions DataMatrix
		{
			get
			{
				return _dataMatrix;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				// As with the other option setters, the assigned object is not copied; this
				// instance keeps a reference to it, so later edits made through the caller's
				// reference also reach this instance.
				if (_dataMatrix != value)
				{
					_dataMatrix.SetNotify(null);
					_dataMatrix = value;
					_dataMatrix.SetNotify(this);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Native serialization entry point; the whole key layout lives in WriteOptions.
		/// </summary>
		void IC1NativeSerializable.Serialize(NativeWriter writer)
		{
			WriteOptions(writer);
		}

		void IC1NativeSerializable.Deserialize(NativeReader reader)
		{
			// Consumes the top-level items one at a time. Settings missing from the stream keep
			// whatever this instance held before, since nothing is reset first.
			while (reader.ygh())
			{
				ReadOptions(reader);
			}
		}

		/// <summary>
		/// Creates a copy of this <see cref="BarcodeOptions" /> instance.
		/// </summary>
		/// <returns>
		/// A copy of this <see cref="BarcodeOptions" /> instance.
		/// </returns>
		public object Clone()
		{
			// The new instance builds its own option objects in its constructor and receives
			// values through AssignFrom, so it shares no option objects with this one. Notify is
			// not copied and stays null in the clone.
			BarcodeOptions barcodeOptions = new BarcodeOptions();
			barcodeOptions.AssignFrom(this);
			return barcodeOptions;
		}

		void INotify.ChangeValue(object sender)
		{
			// Entry point for the option objects registered through SetNotify. The sender is
			// dropped, and the change is reported as coming from this instance.
			NotifyChanged();
		}
	}
}
