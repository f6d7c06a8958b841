/*
 * Reads a report stream laid out as typed binary records and turns it into typed objects. The
 * header is read first, in a fixed order: a signature string, a version, a report marker and a
 * report-properties container. After that, ReadPage is called once per page until an offsets-array
 * marker ends the sequence; the header version chooses which page class parses each page. Every
 * record starts with a type byte. Each container record maps child type bytes to a factory and a
 * default value, and reads children until a finish byte appears. Shared property and image records
 * are cached on the reader by their absolute stream offset, and reference records resolve through
 * that cache, seeking away and then restoring the stream position.
 */
namespace C1.Xaml.Ssrs.RplReader {
    /// <summary>
    /// Thrown for any structural problem in the stream; the parameterless form uses a generic
    /// invalid-stream message.
    /// </summary>
    public class RplParsingException : ReaderException {
        public RplParsingException()
            : base("Invalid RPL stream") {
        }
    
        public RplParsingException(string message)
            : base(message) {
        }
    
        /// <summary>
        /// The message is a composite format string filled by string.Format, so its placeholders
        /// must match the supplied arguments or formatting itself throws.
        /// </summary>
        public RplParsingException(string message, params object[] args)
            : base(string.Format(message, args)) {
        }
    }
}
namespace C1.Xaml.Ssrs.RplReader {
    using __LOC__Strings = Ssrs.Strings;
    using System.IO;
    using System.Collections.Generic;
    using C1.Xaml.Ssrs.RplReader.Recs;
    using Windows.Foundation;
    using Windows.UI;
    using System.Globalization;
    using System;
    using System.Text;
    /// <summary>
    /// Keeps the header metadata, the page-reading state and the two offset-keyed caches that
    /// record classes reach through their RplReader argument.
    /// </summary>
    public class RplReader : ReaderBase {
        private const string c_Prefix = "RPLIF";
        private System.Version _version;
        private string _description;
        private string _location;
        private string _language;
        private DateTime _executionTime;
        private string _author;
        private int _autoRefresh;
        private string _reportName;
        private bool _consumeContainerWhiteSpace;
        /// <summary>
        /// Receives the offset captured for each page successfully read by ReadPage, in reading
        /// order.
        /// </summary>
        private List<long> _pageContentOffsets;
        /// <summary>
        /// Set when the end marker is met; from then on ReadPage returns null without touching the
        /// stream.
        /// </summary>
        private bool _allPagesReaden;
        /// <summary>
        /// Keys are absolute stream offsets of shared records. Entries are added by GetSharedImage
        /// and by inline ImageDataProperties records as they are read.
        /// </summary>
        private Dictionary<long, ImageDataProperties> _sharedImages = new Dictionary<long, ImageDataProperties>();
        private Dictionary<long, ElementProperties> _sharedProperties = new Dictionary<long, ElementProperties>();
        private ReportItemCollection _reportItems = new ReportItemCollection();
        public RplReader(System.IO.Stream stream, IReaderLog log): base(stream, log) {
        }
        /// <summary>
        /// Each step consumes its part of the header in sequence, so the checks must stay in this
        /// order. A wrong signature, a missing report byte (0) or a missing properties byte (2)
        /// throws before any page can be read.
        /// </summary>
        protected override void Init() {
            _pageContentOffsets = new List<long>();
            string sign = ReadString();
            if (sign != c_Prefix) {
                throw new RplParsingException(__LOC__Strings.RplReader.InvalidStreamPrefix, c_Prefix);
            }
            Recs.Version ver = new Recs.Version();
            ver.ReadRec(this);
            // ReadPage compares this value for exact equality, so the build field counts: a stream
            // whose header is 10.3.1 is rejected as unsupported.
            _version = ver.ToVersion();
            byte recType = ReadByte();
            if (recType != c_Report) {
                throw new RplParsingException(__LOC__Strings.RplReader.ReportRecNotFound);
            }
            recType = ReadByte();
            if (recType != c_ReportProperties) {
                throw new RplParsingException(__LOC__Strings.RplReader.ReportPropertiesRecNotFound);
            }
            ReportProperties prs = new ReportProperties();
            prs.ReadRec(this);
            // Properties absent from the stream fall back to the defaults in ReportProperties'
            // table: null for strings, DateTime.MinValue for the time, 0 for auto-refresh.
            _description = prs.GetValue<string>(ReportProperties.c_Description);
            _location = prs.GetValue<string>(ReportProperties.c_Location);
            _language = prs.GetValue<string>(ReportProperties.c_Language);
            _executionTime = prs.GetValue<DateTime>(ReportProperties.c_ExecutionTime);
            _author = prs.GetValue<string>(ReportProperties.c_Author);
            _autoRefresh = prs.GetValue<int>(ReportProperties.c_AutoRefresh);
            _reportName = prs.GetValue<string>(ReportProperties.c_ReportName);
            // The default is stored boxed as a byte, so this unboxing to byte succeeds; any
            // non-zero stored byte becomes true.
            _consumeContainerWhiteSpace = prs.GetValue<byte>(ReportProperties.c_ConsumeContainerWhiteSpace) != 0;
        }
        /// <summary>
        /// Builds a hex list of the accepted types: for expected types 19 and 18 the text is "0x13,
        /// 0x12". Element 0 is read unconditionally, so at least one expected type must be passed.
        /// </summary>
        internal static RplParsingException CreateUnexpectedRecordException(byte recType, params byte[] expectedTypes) {
            System.Text.StringBuilder expTypes = new StringBuilder(string.Format("0x{0:X2}", expectedTypes[0]));
            for (int i = 1; i < expectedTypes.Length; i++) {
                expTypes.Append(", ");
                expTypes.Append(string.Format("0x{0:X2}", expectedTypes[i]));
            }
            return new RplParsingException(__LOC__Strings.RplReader.UnexpectedRecord, recType, expTypes);
        }
        /// <summary>
        /// The first registration for an offset wins; later ones with the same key are silently
        /// ignored.
        /// </summary>
        internal void AddSharedProperties(long offset, ElementProperties properties) {
            if (_sharedProperties.ContainsKey(offset)) {
                return;
            }
            _sharedProperties.Add(offset, properties);
        }
        /// <summary>
        /// On a cache hit the cached object is returned and emptyProperties is left unused. On a
        /// miss the stream seeks to the offset, the caller's object is filled and cached, and the
        /// finally block restores the original position even if reading throws, in which case
        /// nothing is cached.
        /// </summary>
        internal ElementProperties GetSharedProperties(long offset, ElementProperties emptyProperties) {
            ElementProperties stlpropres;
            if (_sharedProperties.TryGetValue(offset, out stlpropres)) {
                return stlpropres;
            }
            long curOffset = Stream.Position;
            try {
                Stream.Position = offset;
                emptyProperties.ReadRec(this);
                _sharedProperties.Add(offset, emptyProperties);
                return emptyProperties;
            }
            finally {
                Stream.Position = curOffset;
            }
        }
        /// <summary>
        /// Same seek-read-restore pattern as GetSharedProperties, except the reader creates the
        /// ImageDataProperties itself. Callers keep reading from where they were because the
        /// position is restored.
        /// </summary>
        internal ImageDataProperties GetSharedImage(long offset) {
            ImageDataProperties stlimgprops;
            if (_sharedImages.TryGetValue(offset, out stlimgprops)) {
                return stlimgprops;
            }
            long curOffset = Stream.Position;
            try {
                Stream.Position = offset;
                stlimgprops = new ImageDataProperties();
                stlimgprops.ReadRec(this);
                _sharedImages.Add(offset, stlimgprops);
                return stlimgprops;
            }
            finally {
                Stream.Position = curOffset;
            }
        }
        /// <summary>
        /// Guards fixed-size and length-prefixed reads; with Length 100, Position 96 and size 6
        /// only 4 bytes remain, so it throws. Needs a stream that reports Length.
        /// </summary>
        internal void CheckSize(int size) {
            if (Stream.Length - Stream.Position < size) {
                throw new RplParsingException();
            }
        }
        /// <summary>
        /// The eight bytes are taken as ticks. Zero or negative ticks map to DateTime.MinValue
        /// instead of reaching the constructor, which rejects negative ticks.
        /// </summary>
        internal DateTime ReadDateTime() {
            Int64 val = this.m_Br.ReadInt64();
            if (val <= 0) {
                return DateTime.MinValue;
            }
            return new DateTime(val);
        }

        public Dictionary<long, ElementProperties> SharedProperties {
            get { return _sharedProperties; }
        }

        /// <summary>
        /// Returned as the live dictionary, which lets ImageDataProperties register inline images
        /// directly.
        /// </summary>
        public Dictionary<long, ImageDataProperties> SharedImages {
            get { return _sharedImages; }
        }

        /// <summary>
        /// The only two versions ReadPage can parse; any other header version fails on the first
        /// page.
        /// </summary>
        private static readonly System.Version c_RPL_10_3 = new System.Version("10.3.0");
        private static readonly System.Version c_RPL_10_6 = new System.Version("10.6.0");
        private const byte c_Report = 0;
        private const byte c_ReportProperties = 2;
        private const byte c_PageContent = 19;
        private const byte c_OffsetsArrayElement = 18;
        private const byte c_ReportElementEnd = 254;
        /// <summary>
        /// Reads one type byte per call. Byte 19 parses a page, byte 18 marks the end and only sets
        /// the flag (the offsets array body is not parsed here), and anything else throws. After
        /// each page, every item in ReportItems that names a ToggleItem gets its target marked
        /// IsToggle when that target is a RichTextBox.
        /// </summary>
        public PageContentBase ReadPage() {
            if (_allPagesReaden) {
                return null;
            }
            byte recType = ReadByte();
            if (recType == c_PageContent) {
                // Captured after the type byte is consumed but before the page body is read.
                long off = Offset;
                PageContentBase page;
                if (_version == c_RPL_10_3) {
                    page = new PageContent_10_3();
                }
                else if (_version == c_RPL_10_6) {
                    page = new PageContent_10_6();
                }
                else {
                    throw new RplParsingException(__LOC__Strings.RplReader.UnsupportedRPLVersion, _version);
                }
                page.ReadRec(this);
                _pageContentOffsets.Add(off);
                ReportItem referencedRichTextBox;
                foreach (ReportItem item in _reportItems) {
                    if (item.Properties != null && !string.IsNullOrEmpty( item.Properties.ToggleItem)) {
                        // The lookup is by the ToggleItem name; names with no match, or matches
                        // that are not RichTextBox items, are skipped without error.
                        if (_reportItems.TryGetValue(item.Properties.ToggleItem, out referencedRichTextBox)) {
                            RichTextBox rt = referencedRichTextBox as RichTextBox;
                            if (rt != null) {
                                rt.IsToggle = true;
                            }
                        }
                    }
                }
                return page;
            }
            else if (recType == c_OffsetsArrayElement) {
                _allPagesReaden = true;
                return null;
            }
            else {
                throw CreateUnexpectedRecordException(recType, c_PageContent, c_OffsetsArrayElement);

            }

        }

        public ReportItemCollection ReportItems {
            get { return _reportItems; }
        }
    }
}
namespace C1.Xaml.Ssrs.RplReader.Recs {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using __LOC__Strings = Ssrs.Strings;
    using System.Text;
    using Windows.Foundation;
    using Windows.UI;
	using C1.Xaml.Ssrs.RplReader.Recs;
    /// <summary>
    /// A table entry: the factory that creates the child record, and the value GetValue returns
    /// when that child is absent.
    /// </summary>
    public class RecTableItem {
        public CreateRplRec CreateMethod;
        public object DefaultValue;
		}
    /// <summary>
    /// Dictionary.Add underneath means a duplicate type byte throws ArgumentException, both when
    /// merging another table and when adding single entries.
    /// </summary>
    public class RecTable : Dictionary<byte, RecTableItem> {
        public void Add(RecTable table) {
            foreach (KeyValuePair<byte, RecTableItem> entry in table) {
                KeyValuePair<byte, RecTableItem> ent = entry;
                this.Add(ent.Key, ent.Value);
            }
        }

        public RecTableItem Add(byte recType, CreateRplRec createMethod, object defaultValue) {
            RecTableItem value = new RecTableItem() {
                CreateMethod = createMethod,
                DefaultValue = defaultValue
            };
            this.Add(recType, value);
            return value;
        }
    }
    /// <summary>
    /// Linear search returning the first match, so if a type byte appears twice among children the
    /// later record is never returned by these lookups.
    /// </summary>
    public class RplRecs : List<RplRec> {
        public RplRec FindByRecType(byte recType) {
            foreach (RplRec rec in this) {
                if (rec.RecType == recType) {
                    return rec;
                }
            }
            return null;
        }
    }
    /// <summary>
    /// Base of all records. RecType is filled in by ReadChildren; records that the code creates
    /// directly keep the field default of 0, which is what the log shows for them.
    /// </summary>
    public abstract class RplRec {
        public const byte c_Line = 8;
        public const byte c_Image = 9;
        public const byte c_Chart = 11;
        public const byte c_Map = 21;
        public const byte c_GaugePanel = 14;
        public const byte c_Rectangle = 10;
        public const byte c_SubReport = 12;
        public const byte c_RichTextBox = 7;
        public const byte c_Tablix = 13;
        public const byte c_Measurements = 16;
        /// <summary>
        /// Record type bytes of the report item kinds; c_Measurements is defined alongside but is
        /// not in this list.
        /// </summary>
        public static readonly byte[] c_ReportItems = {
            c_Line,
            c_Image,
            c_Chart,
            c_Map,
            c_GaugePanel,
            c_Rectangle,
            c_SubReport,
            c_SubReport,
            c_RichTextBox,
            c_Tablix
        };
        /// <summary>
        /// Parses the record body only; the type byte has already been consumed by whoever chose
        /// this class. It is invoked through ReadRec so logging wraps it.
        /// </summary>
        protected abstract void Read(RplReader rr);
        /// <summary>
        /// The finish byte is consumed and ends the loop. An unknown type byte throws
        /// InvalidChildRecord. Reaching end of stream first ends the loop quietly with the children
        /// read so far.
        /// </summary>
        protected static void ReadChildren(RplReader rr, RplRecs children, RecTable table, byte finishCode) {
            while (!rr.Eof) {
                byte childRecType = rr.ReadByte();
                if (childRecType == finishCode) {
                    break;
                }
                RecTableItem rti;
                if (!table.TryGetValue(childRecType, out rti)) {
                    throw new RplParsingException(__LOC__Strings.RplReader.InvalidChildRecord, childRecType);
                }
                else {
                    RplRec rec = rti.CreateMethod();
                    rec.RecType = childRecType;
                    rec.ReadRec(rr);
                    children.Add(rec);
                }
            }
        }
        public byte RecType;
		#region Logging
        /// <summary>
        /// Each nesting level adds two to the log indent, so nested records appear deeper; if Read
        /// throws, the indent is not restored.
        /// </summary>
        public void ReadRec(RplReader rr) {
            if (rr.Log != null) {
                rr.Log.Log("READING: 0x{0:X2} {1}", RecType, this.GetType().Name);
                rr.Log.Indent += 2;
            }
            Read(rr);
            if (rr.Log != null) {
                rr.Log.Indent -= 2;
                rr.Log.Log("READED : 0x{0:X2} {1} Value = {2}", RecType, this.GetType().Name, this.ToString());
            }
        }
        #endregion
    }

    /// <summary>
    /// A record whose whole content is one parsed value of type T.
    /// </summary>
    public abstract class RplValueRec<T> : RplRec {
        public T Value;

        public override string ToString() {
            return Value.ToString();
        }
    }

    /// <summary>
    /// Holds its children in stream order; subclasses supply the allowed child table and may
    /// override the finish byte, which is 0xff here.
    /// </summary>
    public abstract class RplContainerRec : RplRec {
        public RplRecs Children = new RplRecs();

        protected abstract RecTable Table { get; }

        protected virtual byte FinishCode {
            get { return 0xff; }
        }

        protected override void Read(RplReader rr) {
            ReadChildren(rr, Children, Table, FinishCode);
        }

        /// <summary>
        /// Returns false when the child is absent, without consulting the table's default. A child
        /// present but of another value type throws instead of returning false.
        /// </summary>
        public bool GetValueNoDef<T>(byte childRecType, out T value) {
            value = default(T);
            RplRec rec = Children.FindByRecType(childRecType);
            if (rec == null) {
                return false;
            }
            RplValueRec<T> vrec = rec as RplValueRec<T>;
            if (vrec == null) {
                throw new RplParsingException(__LOC__Strings.RplReader.ValueNotExists, GetType().Name, childRecType);
            }
            value = vrec.Value;
            return true;
        }

        /// <summary>
        /// An absent child returns the table default cast to T; the cast unboxes, so the boxed
        /// default must be exactly T. A default of int 0 read as long throws InvalidCastException.
        /// A type byte missing from the table, or a present child of another value type, throws
        /// ValueNotExists.
        /// </summary>
        public T GetValue<T>(byte childRecType) {
            RplRec rec = Children.FindByRecType(childRecType);
            RecTableItem rti;
            if (rec == null) {
                if (!Table.TryGetValue(childRecType, out rti)) {
                    throw new RplParsingException(__LOC__Strings.RplReader.ValueNotExists, GetType().Name, childRecType);
                }
                return (T)rti.DefaultValue;
            }
            RplValueRec<T> vrec = rec as RplValueRec<T>;
            if (vrec == null) {
                throw new RplParsingException(__LOC__Strings.RplReader.ValueNotExists, GetType().Name, childRecType);
            }
            return vrec.Value;
        }

        /// <summary>
        /// The caller's default replaces the table default, so this overload also works for type
        /// bytes the table lacks.
        /// </summary>
        public T GetValue<T>(byte childRecType, T defValue) {
            RplRec rec = Children.FindByRecType(childRecType);
            if (rec == null) {
                return defValue;
            }
            RplValueRec<T> vrec = rec as RplValueRec<T>;
            if (vrec == null) {
                throw new RplParsingException(__LOC__Strings.RplReader.ValueNotExists, GetType().Name, childRecType);
            }
            return vrec.Value;
        }
    }

    /// <summary>
    /// Six bytes: one each for major and minor, then a four-byte build; CheckSize(6) fails early on
    /// a truncated header.
    /// </summary>
    public class Version : RplRec {
        public byte MajorVersion;
        public byte MinorVersion;
        public int Build;

        protected override void Read(RplReader rr) {
            rr.CheckSize(6);
            MajorVersion = rr.ReadByte();
            MinorVersion = rr.ReadByte();
            Build = rr.ReadInt32();
        }

        public System.Version ToVersion() {
            return new System.Version(MajorVersion, MinorVersion, Build);
        }
    }

    public class StringRec : RplValueRec<string> {
        protected override void Read(RplReader rr) {
            Value = rr.ReadString();
        }
    }

    public class DateTimeRec : RplValueRec<DateTime> {
        protected override void Read(RplReader rr) {
            Value = rr.ReadDateTime();
        }
    }

    public class Int64Rec : RplValueRec<Int64> {
        protected override void Read(RplReader rr) {
            Value = rr.ReadInt64();
        }
    }

    public class Int32Rec : RplValueRec<Int32> {
        protected override void Read(RplReader rr) {
            Value = rr.ReadInt32();
        }
    }

    public class ByteRec : RplValueRec<byte> {
        protected override void Read(RplReader rr) {
            Value = rr.ReadByte();
        }
    }

    public class FloatRec : RplValueRec<float> {
        protected override void Read(RplReader rr) {
            Value = rr.ReadFloat();
        }
    }

    /// <summary>
    /// Never throws on content: empty input, a malformed hex value or an unknown name all become
    /// transparent.
    /// </summary>
    public class ColorRec : RplValueRec<Color> {

        protected override void Read(RplReader rr) {
            // The background color. This can be a ColorType, a ColorExpressionType, or a VariantType. 
            // If none is specified, the parent element, report item, or rectangle style will be used.
            string value = rr.ReadString();
            if (string.IsNullOrEmpty(value)) {
                Value = C1Colors.Transparent;
            }
            else {
                // Only 7-character "#RRGGBB" and 9-character "#AARRGGBB" forms are decoded, with
                // alpha first in the longer one; "#FF8000" gives red 255, green 128, blue 0.
                if (value.StartsWith("#")) {
                    if (value.Length == 7) {
                        byte red, green, blue;
                        if (byte.TryParse(value.Substring(1, 2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out red) && byte.TryParse(value.Substring(3, 2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out green) && byte.TryParse(value.Substring(5, 2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out blue)) {
                            Value = C1Colors.FromRgb(red, green, blue);
                        }
                        else {
                            Value = C1Colors.Transparent;
                        }
                    }
                    else if (value.Length == 9) {
                        byte alpha, red, green, blue;
                        if (byte.TryParse(value.Substring(1, 2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out alpha) && byte.TryParse(value.Substring(3, 2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out red) && byte.TryParse(value.Substring(5, 2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out green) && byte.TryParse(value.Substring(7, 2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out blue)) {
                            Value = C1Colors.FromArgb(alpha, red, green, blue);
                        }
                        else {
                            Value = C1Colors.Transparent;
                        }
                    }
                    else {
                        Value = C1Colors.Transparent;
                    }
                }
                else {
                    // A value without a leading '#' is looked up as a color name.
                    if (!C1Colors.TryGetColorByName(value, out Color clr)) {
                        Value = C1Colors.Transparent;
                    }
                    else {
                        Value = clr;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The read width follows the enum's underlying type: one byte for byte-backed enums, four for
    /// Int32-backed ones, and any other type throws NotSupportedException. Boxing the raw value and
    /// unboxing it as T is allowed because an enum unboxes from its underlying type.
    /// </summary>
    public class EnumRec<T> : RplValueRec<T> where T : struct {
        protected override void Read(RplReader rr) {
            Type undType = Enum.GetUnderlyingType(typeof(T));
            if (undType == typeof(byte)) {
                Value = (T)(object)rr.ReadByte();
            }
            else if (undType == typeof(Int32)) {
                Value = (T)(object)rr.ReadInt32();
            }
            else {
                throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Four-byte length prefix followed by that many bytes. CheckSize rejects a length larger than
    /// the remaining stream before the buffer is read.
    /// </summary>
    public class BytesRec : RplValueRec<byte[]> {
        protected override void Read(RplReader rr) {
            int size = rr.ReadInt32();
            if (size < 0) {
                throw new RplParsingException();
            }
            rr.CheckSize(size);
            Value = rr.ReadBytes(size);
        }
    }
    /// <summary>
    /// The int constants are compile-time values within byte range, so they convert implicitly when
    /// passed to GetValue's byte parameter and match the table keys below.
    /// </summary>
    public class ReportProperties : RplContainerRec {
        public const int c_Description = 9;
        public const int c_Location = 10;
        public const int c_Language = 11;
        public const int c_ExecutionTime = 12;
        public const int c_Author = 13;
        public const int c_AutoRefresh = 14;
        public const int c_ReportName = 15;
        public const int c_ConsumeContainerWhiteSpace = 50;

        private static readonly RecTable ChildTable;
        static ReportProperties() {
            ChildTable = new RecTable();
            // The description of the report. 
            ChildTable.Add(9, () => { return new StringRec(); }, null);
            // The location of the report.
            ChildTable.Add(10, () => { return new StringRec(); }, null);
            // The language the report was generated in.
            ChildTable.Add(11, () => { return new StringRec(); }, null);
            // The date and time of when the report was generated.
            ChildTable.Add(12, () => { return new DateTimeRec(); }, DateTime.MinValue);
            // The author of the report.
            ChildTable.Add(13, () => { return new StringRec(); }, null);
            // The interval in seconds to refresh the browser to fetch a new report. 
            ChildTable.Add(14, () => { return new Int32Rec(); }, 0);
            // The name of the report.
            ChildTable.Add(15, () => { return new StringRec(); }, null);
            // True = New rendering code that improved white space consumption of containers.False = Compat rendering.
            ChildTable.Add(50, () => { return new ByteRec(); }, (byte)0);
        }


        protected override RecTable Table {
            get { return ChildTable; }
        }
    }

    /// <summary>
    /// Layout is an eight-byte report state, a four-byte count, then count eight-byte offsets. The
    /// upper bound int.MaxValue / 8 = 268435455 keeps Count * 8 from overflowing in the CheckSize
    /// call.
    /// </summary>
    public class OffsetsArrayElement : RplRec {
        public Int64 ReportState;
        public int Count;
        public Int64[] OffsetsPageContent;

        protected override void Read(RplReader rr) {
            ReportState = rr.ReadInt64();
            Count = rr.ReadInt32();
            if (Count < 0 || Count > int.MaxValue / sizeof(Int64)) {
                throw new RplParsingException();
            }
            rr.CheckSize(Count * sizeof(Int64));
            OffsetsPageContent = new Int64[Count];
            for (int i = 0; i < Count; i++) {
                OffsetsPageContent[i] = rr.ReadInt64();
            }
        }
    }
    /// <summary>
    /// An immutable float plus unit pair parsed from text such as "12pt".
    /// </summary>
    public struct RplSize {
        public static readonly RplSize Empty = new RplSize(0, RplSizeType.pt);
        public static readonly RplSize Def_1pt = new RplSize(1, RplSizeType.pt);
        public static readonly RplSize Def_FontSize = new RplSize(12, RplSizeType.pt);

        /// <summary>
        /// TryParse stores the matching index as the RplSizeType value and ToString indexes this
        /// array by that value, so the order here must follow the enum's numbering.
        /// </summary>
        private static string[] s_Names = new string[] {
            "pt",
            "pc",
            "in",
            "mm",
            "cm"
        };

        private float _value;
        private RplSizeType _type;

        public RplSize(float value, RplSizeType type) {
            _value = value;
            _type = type;
        }

        public float Value {
            get { return _value; }
        }

        public RplSizeType Type {
            get { return _type; }
        }

        public bool IsZero() {
            return _value == 0f;
        }

        /// <summary>
        /// Scans the leading run of digits, '.' and ','; the rest must be a unit. "22.3cm" gives
        /// 22.3 and cm. "12" has no unit, and "pt" has an empty number; both return false.
        /// </summary>
        public static bool TryParse(string s, out RplSize value) {
            value = RplSize.Empty;

            if (string.IsNullOrEmpty(s)) {
                return false;
            }
            int i = 0;
            for (;
                i < s.Length && (char.IsDigit(s, i) || s[i] == '.' || s[i] == ',');
                i++) {
            }

            if (i >= s.Length) {
                return false;
            }
            // NumberStyles.Any with invariant info accepts ',' as a group separator, so "1,5pt"
            // parses as 15 points, not 1.5.
            if (!float.TryParse(s.Substring(0, i), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out value._value)) {
                return false;
            }
            string typeStr = s.Substring(i);
            for (i = 0; i < s_Names.Length; i++) {
                // The unit match ignores case, so "12PT" is accepted.
                if (string.Compare(s_Names[i], typeStr, StringComparison.CurrentCultureIgnoreCase) == 0) {
                    value._type = (RplSizeType)i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Formats with invariant culture, so 12 points prints as "12pt" whatever the current
        /// culture.
        /// </summary>
        public override string ToString() {
            return _value.ToString(NumberFormatInfo.InvariantInfo) + s_Names[(int)_type];
        }
    }

    public class RplSizeRec : RplValueRec<RplSize> {
        protected override void Read(RplReader rr) {
            // A size value as a float, optionally followed by a type specifier.
            // <Size>^([0-9]*(\.[0-9]*)?((pt)|(pc)|(in)|(mm)|(cm))?)$</Size>
            // 22.3cm
            // 12pt
            string s = rr.ReadString();
            // Any text that TryParse rejects, a bare number included, is fatal for this record.
            if (!RplSize.TryParse(s, out Value)) {
                throw new RplParsingException(__LOC__Strings.RplReader.InvalidRplSize, s);
            }
        }
    }
    /// <summary>
    /// Four four-byte integers in order x, y, width and height, turned into a Rect.
    /// </summary>
    public class ImageConsolidationOffsetsRec : RplValueRec<Rect> {
        protected override void Read(RplReader rr) {
            int x = rr.ReadInt32();
            int y = rr.ReadInt32();
            int width = rr.ReadInt32();
            int height = rr.ReadInt32();
            Value = new Rect(x, y, width, height);
        }
    }
    /// <summary>
    /// Child types 0 to 7 describe the image; absent strings read as empty, absent data as null,
    /// absent sizes as zero, and the raw format defaults to BMP.
    /// </summary>
    public class InlineSharedImageDataProperties : RplContainerRec {
        public const byte c_ImageMimeType = 0;

        public const byte c_ImageName = 1;

        public const byte c_ImageData = 2;

        public const byte c_Width = 3;

        public const byte c_Height = 4;

        public const byte c_HorizontalResolution = 5;

        public const byte c_VerticalResolution = 6;
        public const byte c_RawFormat = 7;
        protected static readonly RecTable ChildTable;
        static InlineSharedImageDataProperties() {
            ChildTable = new RecTable();
            ChildTable.Add(0, () => { return new StringRec(); }, string.Empty);
            ChildTable.Add(1, () => { return new StringRec(); }, string.Empty);
            ChildTable.Add(2, () => { return new BytesRec(); }, null);
            ChildTable.Add(3, () => { return new Int32Rec(); }, 0);
            ChildTable.Add(4, () => { return new Int32Rec(); }, 0);
            ChildTable.Add(5, () => { return new FloatRec(); }, 0f);
            ChildTable.Add(6, () => { return new FloatRec(); }, 0f);
            ChildTable.Add(7, () => { return new EnumRec<ImageRawFormat>(); }, ImageRawFormat.BMP);
        }

        protected override RecTable Table {
            get {
                return ChildTable;
            }
        }

        protected override void Read(RplReader rr) {

            base.Read(rr);
        }
    }

    /// <summary>
    /// Extends the inline table with the two version-specific consolidation entries, 37 and 49.
    /// </summary>
    public class NonSharedImageDataProperties : InlineSharedImageDataProperties {
        public const byte c_ImageConsolidationOffsets_10_3_1 = 37;
        public const byte c_ImageConsolidationOffsets_10_6 = 49;
        /// <summary>
        /// Hides the base field so this class's Table returns the larger table. Reading the base
        /// field in the static constructor runs the base static constructor first, so the copied
        /// entries are filled.
        /// </summary>
        protected new static readonly RecTable ChildTable;
        static NonSharedImageDataProperties() {
            ChildTable = new RecTable();
            ChildTable.Add(InlineSharedImageDataProperties.ChildTable);

            // For images that are only used on one page, extra properties are needed to identify
            // if the image is in the consolidated data and if so, where it can be found.The 
            // ImageConsolidationOffsets element is the (x,y) upper left corner of the image in the
            // consolidation image, as well as the width and height of the image for images in the
            // consolidated data.
            ChildTable.Add(37, () => { return new ImageConsolidationOffsetsRec(); }, Rect.Empty);

            // For images that are only used on one page, extra properties are needed to identify 
            // if the image is in the consolidated data and if so, where it can be found.The 
            // ImageConsolidationOffsets element is the (x,y) upper left corner of the image in the
            // consolidation image, as well as the width and height of the image for images in the 
            // consolidated data.
            ChildTable.Add(49, () => { return new ImageConsolidationOffsetsRec(); }, Rect.Empty);
        }

        protected override RecTable Table {
            get {
                return ChildTable;
            }
        }

        protected override void Read(RplReader rr) {

            base.Read(rr);
        }
    }

    /// <summary>
    /// Carries only the eight-byte absolute offset of the shared image record it points to.
    /// </summary>
    public class UseSharedImageDataProperties : RplRec {
        public Int64 Offset;

        protected override void Read(RplReader rr) {
            Offset = rr.ReadInt64();
        }
    }

    /// <summary>
    /// One of three forms, chosen by a leading byte. A reference (2) is resolved through the
    /// reader's cache or by seeking. An inline shared record (0) registers itself in the cache so
    /// later references find it. A non-shared record (1) is kept only here.
    /// </summary>
    public class ImageDataProperties : RplRec {
        public const byte c_UseSharedImageDataProperties = 2;
        public const byte c_InlineSharedImageDataProperties = 0;
        public const byte c_NonSharedImageDataProperties = 1;

        public byte ImagePropertiesType;

        public long Offset;

        public ImageDataProperties SharedImageDataProperties;
        public UseSharedImageDataProperties UseSharedImageDataProperties;
        public InlineSharedImageDataProperties InlineSharedImageDataProperties;
        public NonSharedImageDataProperties NonSharedImageDataProperties;

        protected override void Read(RplReader rr) {
            // Points one byte back from the current position, at the type byte the caller consumed
            // just before, such as BackgroundImage's 42.
            Offset = rr.Offset - 1;
            ImagePropertiesType = rr.ReadByte();
            switch (ImagePropertiesType) {
                case c_UseSharedImageDataProperties:
                    UseSharedImageDataProperties = new UseSharedImageDataProperties();
                    UseSharedImageDataProperties.ReadRec(rr);

                    // Resolving may seek elsewhere in the stream; GetSharedImage restores the
                    // position, so reading continues after the offset field.
                    SharedImageDataProperties = rr.GetSharedImage(UseSharedImageDataProperties.Offset);
                    break;
                case c_InlineSharedImageDataProperties:
                    InlineSharedImageDataProperties = new InlineSharedImageDataProperties();
                    InlineSharedImageDataProperties.ReadRec(rr);
                    // Dictionary.Add here throws if this offset is already cached, unlike
                    // AddSharedProperties, which ignores duplicates.
                    rr.SharedImages.Add(Offset, this);
                    break;
                case c_NonSharedImageDataProperties:
                    NonSharedImageDataProperties = new NonSharedImageDataProperties();
                    NonSharedImageDataProperties.ReadRec(rr);
                    break;
                default:
                    throw new RplParsingException();
            }
        }
    }

    /// <summary>
    /// Requires the next byte to be 42 and then reads exactly one image data properties record; any
    /// other byte throws.
    /// </summary>
    public class BackgroundImage : RplRec {
        public const byte c_ImageDataProperties = 42;

        public ImageDataProperties ImageDataProperties;

        protected override void Read(RplReader rr) {
            byte recTp = rr.ReadByte();
            if (recTp != c_ImageDataProperties) {
                throw new RplParsingException();
            }
            ImageDataProperties = new ImageDataProperties();
            ImageDataProperties.ReadRec(rr);
        }
    }
}
