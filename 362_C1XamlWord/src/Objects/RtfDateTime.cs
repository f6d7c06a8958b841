using System;
using System.Xml;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// High-Level strcuture of Rich Text Format (RFT) standard.
    /// </summary>
    internal class RtfDateTime : RtfObject
    {
        private DateTime _dt;

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfDateTime"/>.
        /// </summary>
        /// <param name="value">DateTime value.</param>
        public RtfDateTime(DateTime value)
        {
            _dt = value;
        }

        internal RtfDateTime()
        {
        }

        /// <summary>
        /// Gets the <see cref="DateTime"/> value of this <see cref="RtfDateTime"/>.
        /// </summary>
        public DateTime DateTime
        {
            get { return _dt; }
        }

        /// <summary>
        /// yr, mo and dy start at -1 so that a value missing any of them fails the RtfTest. hr, min
        /// and sec default to 0. Any element other than a number or a group also goes to RtfTest.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            int yr = -1, mo = -1, dy = -1;
            int hr = 0, min = 0, sec = 0;
            while (reader.Read(false))
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.NumberAttribure:
                        RtfNumberElement ne = (RtfNumberElement)reader.Element;
                        switch (reader.Name)
                        {
                            case "yr":
                                yr = ne.Number;
                                break;
                            case "mo":
                                mo = ne.Number;
                                break;
                            case "dy":
                                dy = ne.Number;
                                break;
                            case "hr":
                                hr = ne.Number;
                                break;
                            case "min":
                                min = ne.Number;
                                break;
                            case "sec":
                                sec = ne.Number;
                                break;
                        }
                        break;
                    case RtfElementType.OrdinaryGroup:
                        ElbeLioDocument.RtfTest(((RtfGroupElement)reader.Element).Closed && yr > 0 && mo > 0 && dy > 0);
                        // DateTime's constructor throws ArgumentOutOfRangeException for parts out
                        // of range, e.g. mo 13, or dy 31 with mo 2.
                        _dt = new DateTime(yr, mo, dy, hr, min, sec);
                        return;
                    default:
                        ElbeLioDocument.RtfTest(false);
                        break;
                }
            }
        }

        internal override void Write(RtfWriter writer)
        {
            // Seconds are not written, so a value read back has sec 0.
            DateTime dt = DateTime;
            writer.WriteNumber("yr", dt.Year);
            writer.WriteNumber("mo", dt.Month);
            writer.WriteNumber("dy", dt.Day);
            writer.WriteNumber("hr", dt.Hour);
            writer.WriteNumber("min", dt.Minute);
        }

        internal override void Read(XmlReader reader)
        {
            // Only checks that the next node is an attribute; the value is not stored.
            if (reader.Read())
                ElbeLioDocument.XmlTest(reader.NodeType == XmlNodeType.Attribute);
        }

        internal override void Write(XmlWriter writer)
        {
            // ToUniversalTime treats an Unspecified kind as local time. The "u" pattern gives
            // yyyy-MM-dd HH:mm:ssZ, and replacing the space with T yields yyyy-MM-ddTHH:mm:ssZ.
            DateTime utc = DateTime.ToUniversalTime();
            writer.WriteString(utc.ToString("u").Replace(' ', 'T'));
        }

        internal override void Read(System.IO.TextReader reader)
        {
        }

        internal override void Write(System.IO.TextWriter writer)
        {
        }

        /// <summary>
        /// Defines an implicit conversion of a <see cref="RtfDateTime"/> to a <see cref="DateTime"/> value.
        /// </summary>
        /// <param name="dt">The <see cref="RtfDateTime"/> value to convert.</param>
        /// <returns>The <see cref="RtfDateTime.DateTime"/> value of the source.</returns>
        public static implicit operator DateTime(RtfDateTime dt)
        {
            return dt.DateTime;
        }
    }

    /// <summary>
    /// High level structure of Rich Text Format (RTF) standard.
    /// </summary>
    public abstract class RtfField : RtfObject
    {
        /// <summary>
        /// Shared counter: each new field takes the next value as its code.
        /// </summary>
        internal static int FieldCode = 16128160;
        private string _format;
        private bool _merged;
        private bool _edited;
        private bool _locked;
        private int _code;

        internal RtfField()
        {
            _code = ++FieldCode;
        }

        internal RtfField(RtfObject owner) : base(owner)
        {
            _code = ++FieldCode;
        }

        internal int Code
        {
            get { return _code; }
        }
        internal virtual string Format
        {
            // Never null: an unset format reads as an empty string.
            get { return _format == null ? "" : _format; }
            set { _format = value; }
        }
        internal virtual bool Merged
        {
            get { return _merged; }
        }
        internal virtual bool Edited
        {
            get { return _edited; }
        }
        internal virtual bool Locked
        {
            get { return _locked; }
        }

        internal FieldCharType CharType { get; set; }

        /// <summary>
        /// Reads a field group until it closes. The field is created from the instruction text.
        /// \fldrslt is then read by that field, or as content for a hyperlink. If no field exists
        /// yet, the result's elements are handled by this loop.
        /// </summary>
        internal static RtfField ReadField(RtfReader reader, RtfObject owner)
        {
            int code = -1;
            bool ed = false;
            bool lk = false;

            RtfField field = null;
            int d = reader.Depth;
            while (reader.Read(false))
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.NameAttribure:
                        switch (reader.Name)
                        {
                            case "fldinst":
                            case "hich":
                            case "dbch":
                                break;
                            case "fldrslt":
                                if (field is RtfHyperlink)
                                    ((RtfHyperlink)field).ReadContent(reader);
                                else if (field != null)
                                    field.Read(reader);
                                break;
                            case "fldedit":
                                ed = true;
                                break;
                            case "fldlock":
                                lk = true;
                                break;
                            default:
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.NumberAttribure:
                        RtfNumberElement num = (RtfNumberElement)reader.Element;
                        switch (reader.Name)
                        {
                            case "lang":
                            case "langfe":
                            case "af":
                            case "f":
                            case "cs":
                                break;
                            case "insrsid":
                                // \insrsid replaces the counter code; see where the flags are
                                // copied below.
                                code = num.Number;
                                break;
                            default:
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.OrdinaryGroup:
                    case RtfElementType.SpecificGroup:
                        RtfGroupElement group = (RtfGroupElement)reader.Element;
                        if (d > reader.Depth && group.Closed)
                            return field;
                        break;
                    case RtfElementType.TextAttribute:
                        string inst = reader.Value.Trim();
                        if (inst.Length <= 0)
                            break;
                        bool merged = false;
                        // The MERGEFORMAT switch is cut off and only marks the field as merged.
                        // E.g. PAGE \\* roman \\* MERGEFORMAT leaves inst PAGE \\* roman and
                        // format \\* roman.
                        var fmt = inst.IndexOf("\\\\* MERGEFORMAT", StringComparison.Ordinal);
                        if (fmt != -1)
                        {
                            inst = inst.Substring(0, fmt);
                            merged = true;
                        }

                        string format = string.Empty;
                        // format is everything from the first \\ switch to the end.
                        fmt = inst.IndexOf("\\\\", StringComparison.Ordinal);
                        if (fmt != -1)
                        {
                            format = inst.Substring(fmt);
                        }
                        if (inst.StartsWith("HYPERLINK"))
                        {
                            bool bookmark = false;
                            field = new RtfHyperlink(owner);
                            // 9 is the length of HYPERLINK. A leading \l marks the target as a
                            // bookmark. Spaces and quotes are then trimmed from the target.
                            string target = inst.Substring(9).Trim();
                            if (target.StartsWith("\\l"))
                            {
                                target = target.Substring(2);
                                bookmark = true;
                            }
                            ((RtfHyperlink)field).Target = target.Trim(' ', '"');
                            ((RtfHyperlink)field).Bookmark = bookmark;
                        }
                        else if (inst.StartsWith("SHAPE"))
                        {
                            // shape fields create no field object of their own
                        }
                        else if (inst.StartsWith("TOC"))
                        {
                            var toc = new RtfTocField(owner);
                            // A TOC field is attached to the enclosing SDT block, which is either
                            // the owner itself or its SdtOwner.
                            var sdt = owner is RtfSdtContent ? (RtfSdtContent)owner : owner.SdtOwner;
                            if (sdt != null)
                                sdt.TocField = toc;
                            field = toc;
                        }
                        else if (inst.StartsWith("PAGEREF"))
                        {
                            // PAGEREF is tested before PAGE because it also starts with PAGE.
                            field = new RtfPageRefField(owner);
                        }
                        else if (inst.StartsWith("PAGE"))
                        {
                            field = new RtfPageField(owner);
                        }
                        else if (inst.StartsWith("NUMPAGES"))
                        {
                            field = new RtfNumPagesField(owner);
                        }
                        else if (inst.StartsWith("DATE"))
                        {
                            field = new RtfDateField(owner);
                        }
                        else if (inst.StartsWith("TIME"))
                        {
                            field = new RtfTimeField(owner);
                        }
                        else if (inst.StartsWith("FILENAME"))
                        {
                            field = new RtfFileNameField(owner);
                        }
                        else
                        {
                            RtfInnerDocument.RtfFormat(reader);
                        }
                        if (field == null)
                            break;
                        // Parameters are the space-separated words of the instruction, switches
                        // included but without MERGEFORMAT.
                        if (field is IFieldParameters)
                            ((IFieldParameters)field).ReadParameters(inst.Trim().Split(' '));
                        // Flags and code are copied when the instruction is read, so only
                        // \fldedit, \fldlock and \insrsid seen before it take effect. Without
                        // \insrsid the code becomes -1, replacing the constructor's counter value.
                        field._format = format;
                        field._merged = merged;
                        field._edited = ed;
                        field._locked = lk;
                        field._code = code;
                        break;
                    case RtfElementType.NewLine:
                        break;
                    default:
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                }
            }
            return field;
        }
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
