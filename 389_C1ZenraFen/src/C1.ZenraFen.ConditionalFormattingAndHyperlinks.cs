using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using C1.Zip;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using C1.ZenraFen.Tokens;

namespace C1.ZenraFen
{
    /// <summary>
    /// Defines how a worksheet cell's value is compared to its formatting rules.
    /// </summary>
    public class XLConditionalFormattingRule
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XLConditionalFormattingRule"/> class.
        /// </summary>
        public XLConditionalFormattingRule()
        {
            this.Type = XLConditionalFormattingType.CellIs;
        }
        /// <summary>
        /// Gets or sets the type of comparison to be made between a cell and a formatting rule.
        /// </summary>
        public XLConditionalFormattingType Type { get; set; }
        /// <summary>
        /// Gets or sets the operator used to compare a cell to a formatting rule.
        /// </summary>
        /// <remarks>
        /// This property is used when <see cref="Type"/> is <see cref="XLConditionalFormattingType.CellIs"/>.
        /// </remarks>
        public XLConditionalFormattingOperator Operator { get; set; }
        /// <summary>
        /// Gets or sets the priority of the rule among competing rules that
        /// apply to the same range.
        /// </summary>
        public int Priority { get; set; }
        /// <summary>
        /// Gets or sets a <see cref="XLFontFormatting"/> to be applied to cells
        /// that match the rule.
        /// </summary>
        /// <remarks>
        /// If this property is null, then the rule does not change the font
        /// of cells that match it.
        /// </remarks>
        public XLFontFormatting Font { get; set; }
        /// <summary>
        /// Gets or sets a <see cref="XLBorderFormatting"/> to be applied to cells
        /// that match the rule.
        /// </summary>
        /// <remarks>
        /// If this property is null, then the rule does not change the borders
        /// of cells that match it.
        /// </remarks>
        public XLBorderFormatting Border { get; set; }
        /// <summary>
        /// Gets or sets a <see cref="XLPatternFormatting"/> to be applied to cells
        /// that match the rule.
        /// </summary>
        /// <remarks>
        /// If this property is null, then the rule does not change the background
        /// of cells that match it.
        /// </remarks>
        public XLPatternFormatting Pattern { get; set; }
        /// <summary>
        /// Gets or sets the string value of the first formula for the conditional formatting rule.
        /// </summary>
        /// <remarks>
        /// This formula is required unless the type is XLConditionalFormattingType.AboveAverageGT or AboveAverageLT.
        /// </remarks>
        public string FirstFormula { get; set; }
        /// <summary>
        /// Gets or sets the string value of the second formula for the conditional formatting rule.
        /// </summary>
        /// <remarks>
        /// This formula is required only when the type is XLConditionalFormattingType.CellIs and XLConditionalFormattingOperator.Between.
        /// </remarks>
        public string SecondFormula { get; set; }
        /// <summary>
        /// Gets or sets a parameter to be used by conditional formatting rules of certain types.
        /// </summary>
        /// <remarks>
        /// This property is used by <see cref="XLConditionalFormattingType.ColorScale"/> and <see cref="XLConditionalFormattingType.IconSet"/>.
        /// </remarks>
        public object Parameter { get; set; }
        /// <summary>
        /// Determines whether formatting for the rule has not been specified.
        /// </summary>
        /// <returns>True if the rule has no formatting.</returns>
        public bool IsEmpty { get { return this.Font == null && this.Border == null && this.Pattern == null; } }
        /// <summary>
        /// Clone a copy of this object.
        /// </summary>
        /// <returns>An <see cref="XLConditionalFormattingRule"/> instance.</returns>
        public XLConditionalFormattingRule Clone()
        {
            return (XLConditionalFormattingRule)this.MemberwiseClone();
        }

        private static string GetFormulaText(C1XLBook book, byte[] data)
        {
            if (data == null || data.Length == 0) return string.Empty;
            using (MemoryStream stream = new MemoryStream(data, 0, data.Length))
            {
                using (BinaryReader br = new BinaryReader(stream))
                {
                    var s = BiffFormula.Parse(br, book, data.Length);
                    List<Token> tokens = new List<Token>();
                    // BiffFormula.Parse returns its tokens in the reverse of the order
                    // BiffFormula.Tokens expects. Inserting each one at index 0 flips them back
                    // before the text is rebuilt.
                    foreach (Token token in s.ToArray())
                        tokens.Insert(0, token);
                    return new BiffFormula(book)
                    {
                        Tokens = tokens.ToArray()
                    }.Text;
                }
            }
        }

        private static byte[] GetFormulaData(C1XLBook book, string formula)
        {
            if (string.IsNullOrEmpty(formula)) return new byte[0];
            var f = new BiffFormula(book)
            {
                Text = formula
            };
            var buffer = BiffFormula.ToArray(f.Tokens);
            // Formula bytes are stored without the first two bytes that BiffFormula.ToArray
            // produces. Save writes the lengths separately as cce1 and cce2, and Load reads
            // exactly that many bytes with ReadBytes, so the stripped form is what round-trips.
            var data = new byte[buffer.Length - 2];
            Array.Copy(buffer, 2, data, 0, data.Length);
            return data;
        }

        internal void Load(BiffReader br, XLSheet sheet)
        {
            var book = sheet.Book;
            // The read order is fixed by the CF record layout: type, operator, both formula
            // lengths, the option flags, then a 16-bit field that is skipped. Any present font,
            // border and pattern blocks follow in that order, and the raw formula bytes come last.
            this.Type = (XLConditionalFormattingType)br.ReadByte();
            this.Operator = (XLConditionalFormattingOperator)br.ReadByte();
            int cce1 = br.ReadUInt16();
            int cce2 = br.ReadUInt16();
            int size = br.Size;
            var options = br.ReadInt32();
            br.ReadInt16();

            // Each formatting block is created only when its option bit is set. A rule whose
            // record has none of these bits stays IsEmpty after loading.
            if ((options & 0x04000000) != 0)
            {
                this.Font = new XLFontFormatting();
                this.Font.Load(br);
            }

            if ((options & 0x10000000) != 0)
            {
                this.Border = new XLBorderFormatting();
                this.Border.Load(br);
            }

            if ((options & 0x20000000) != 0)
            {
                this.Pattern = new XLPatternFormatting();
                this.Pattern.Load(br);
            }

            // The formula bytes come after every formatting block. They can only be read once all
            // present blocks have been consumed.
            var data1 = br.ReadBytes(cce1);
            var data2 = br.ReadBytes(cce2);
            this.FirstFormula = GetFormulaText(book, data1);
            this.SecondFormula = GetFormulaText(book, data2);
        }

        internal void Save(BiffWriter bw, XLSheet sheet)
        {
            int len = 0;
            var book = sheet.Book;
            var data1 = GetFormulaData(book, this.FirstFormula);
            var data2 = GetFormulaData(book, this.SecondFormula);
            if (data1.Length != 0) len++;
            if (data2.Length != 0) len++;

            // The flags start from a fixed base mask. Each formatting block that is present sets
            // its own bit, and certain base bits are cleared when the block carries a value for
            // that attribute.
            cfOptionFlags flags = (cfOptionFlags)0x803FFFFF;

            if (this.Font != null) { flags |= cfOptionFlags.font; }
            if (this.Border != null)
            {
                flags |= cfOptionFlags.bord;
                // These bits are cleared whenever a border is present. The further bits below are
                // cleared only when a diagonal style or a non-transparent diagonal colour is set.
                flags &= ~(cfOptionFlags)0x3C00;
                if (this.Border.DiagonalStyle != XLLineStyleEnum.None || !XLStyle.IsTransparent(this.Border.DiagonalColor))
                {
                    flags &= ~(cfOptionFlags)0xC000;
                }
            }
            if (this.Pattern != null)
            {
                flags |= cfOptionFlags.patt;
                if (this.Pattern.Pattern != XLPatternEnum.None) flags &= ~(cfOptionFlags)0x10000;
                // A white fore colour is handled like a transparent one, so this bit stays set for
                // white.
                if (!XLStyle.IsTransparent(this.Pattern.ForeColor) && !XLStyle.IsEqual(this.Pattern.ForeColor, 255, 255, 255))
                    flags &= ~(cfOptionFlags)0x20000;
                if (!XLStyle.IsTransparent(this.Pattern.BackColor)) flags &= ~(cfOptionFlags)0x40000;
            }

            bw.Open(BiffCode.CF);
            // The type byte is capped at 2, so any larger Type value is written as 2. For example,
            // a Type value of 4 is saved as 2.
            bw.Write((byte)Math.Min((byte)2, (byte)this.Type));
            bw.Write((byte)this.Operator);
            bw.Write((UInt16)(data1.Length == 0 ? 0 : data1.Length));
            bw.Write((UInt16)(data2.Length == 0 ? 0 : data2.Length));
            bw.Write((int)(uint)flags);
            bw.Write((UInt16)0x8002);

            // Blocks are written in font, border, pattern order, which is the order Load reads
            // them. Each is written only when its flag bit was set above, so the null properties
            // are never saved.
            if ((flags & cfOptionFlags.font) != 0) this.Font.Save(bw);
            if ((flags & cfOptionFlags.bord) != 0) this.Border.Save(bw);
            if ((flags & cfOptionFlags.patt) != 0) this.Pattern.Save(bw);
            // Empty formulas write no bytes, which matches the zero lengths written for them
            // above.
            if (data1.Length != 0) bw.Write(data1, 0, data1.Length);
            if (data2.Length != 0) bw.Write(data2, 0, data2.Length);
            bw.Close();
        }
    }

    /// <summary>
    /// Represents a collection of <see cref="XLConditionalFormattingRule"/> objects.
    /// </summary>
    public class XLConditionalFormattingRuleCollection : Collection<XLConditionalFormattingRule>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="XLConditionalFormattingRuleCollection"/> class.
        /// </summary>
        internal XLConditionalFormattingRuleCollection(XLConditionalFormatting cf)
        {
            this.ConditionalFormatting = cf;
        }
        /// <summary>
        /// Gets the <see cref="XLConditionalFormatting"/> to which this rule collection belongs.
        /// </summary>
        public XLConditionalFormatting ConditionalFormatting { get; private set; }
        /// <summary>
        /// Clone a copy of this object.
        /// </summary>
        /// <returns>An <see cref="XLConditionalFormattingRuleCollection"/> instance.</returns>
        internal XLConditionalFormattingRuleCollection Clone(XLConditionalFormatting cf)
        {
            var coll = new XLConditionalFormattingRuleCollection(cf);
            // Rules are cloned one by one, so the new collection does not share rule instances
            // with this one. It is bound to the given owner rather than to the source's owner.
            foreach (var cfr in this)
                coll.Add(cfr.Clone());
            return coll;
        }
    }

    /// <summary>
    /// Defines how a cell is formatted based on conditional formatting rules.
    /// </summary>
    public class XLConditionalFormatting
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XLConditionalFormatting"/> class.
        /// </summary>
        public XLConditionalFormatting()
        {
            this.Rules = new XLConditionalFormattingRuleCollection(this);
            this.Ranges = new XLConditionalFormattingRangeCollection(this);
        }
        /// <summary>
        /// Gets a collection of <see cref="XLConditionalFormattingRule"/> objects that specify how a
        /// cell is formatted based on the rule.
        /// </summary>
        public XLConditionalFormattingRuleCollection Rules { get; private set; }
        /// <summary>
        /// Gets a collection of <see cref="XLRange"/> objects that specify the ranges to which
        /// conditional formatting rules apply.
        /// </summary>
        public XLConditionalFormattingRangeCollection Ranges { get; private set; }
        /// <summary>
        /// Clone a copy of this object.
        /// </summary>
        /// <returns>An <see cref="XLConditionalFormatting"/> instance.</returns>
        public XLConditionalFormatting Clone()
        {
            // MemberwiseClone is shallow. Both collections are replaced right away so the clone
            // neither shares nor points its collections back at the original. Rule.Clone is also
            // memberwise, so Font, Border and Pattern objects are shared between the source and
            // the clone.
            var cf = (XLConditionalFormatting)this.MemberwiseClone();
            cf.Rules = new XLConditionalFormattingRuleCollection(cf);
            foreach (var rule in this.Rules)
                cf.Rules.Add(rule.Clone());
            cf.Ranges = new XLConditionalFormattingRangeCollection(cf);
            foreach (var range in this.Ranges)
                cf.Ranges.Add(range.Clone());
            return cf;
        }

        private static string GetFormulaText(C1XLBook book, byte[] data)
        {
            if (data == null || data.Length == 0) return string.Empty;
            using (MemoryStream stream = new MemoryStream(data, 0, data.Length))
            {
                using (BinaryReader br = new BinaryReader(stream))
                {
                    var s = BiffFormula.Parse(br, book, data.Length);
                    List<Token> tokens = new List<Token>();
                    // This reverses the parsed tokens the same way the rule's GetFormulaText does.
                    // Keep the two in step if either changes.
                    foreach (Token token in s.ToArray())
                        tokens.Insert(0, token);
                    return new BiffFormula(book)
                    {
                        Tokens = tokens.ToArray()
                    }.Text;
                }
            }
        }

        private static byte[] GetFormulaData(C1XLBook book, string formula)
        {
            if (string.IsNullOrEmpty(formula)) return new byte[0];
            var f = new BiffFormula(book);
            f.Text = formula;
            // CONDFMT formula data is built from the tokens in reverse order. The rule's
            // GetFormulaData instead keeps token order and strips two bytes.
            var tokensReverse = new List<Token>();
            foreach (var token in f.Tokens)
                tokensReverse.Insert(0, token);
            return BiffFormula.ToArray(tokensReverse.ToArray());
        }

        /// <summary>
        /// This computes the bounding box of all ranges, which is written as the common range in
        /// CONDFMT. For example, rows 1 to 2 with columns 1 to 2, plus rows 5 to 6 with columns 0
        /// to 3, gives rows 1 to 6 and columns 0 to 3. An empty collection would give
        /// MaxValue/MinValue bounds, which is why Save returns early when there are no ranges.
        /// </summary>
        private static XLRange GetCommonRange(XLConditionalFormattingRangeCollection ranges)
        {
            int r1 = int.MaxValue;
            int r2 = int.MinValue;
            int c1 = int.MaxValue;
            int c2 = int.MinValue;
            foreach (var r in ranges)
            {
                r1 = Math.Min(r1, r.RowFirst); r2 = Math.Max(r2, r.RowLast);
                c1 = Math.Min(c1, r.ColumnFirst); c2 = Math.Max(c2, r.ColumnLast);
            }
            return new XLRange(r1, c1, r2, c2);
        }

        internal void Load(BiffReader br)
        {
            // num1 is the number of CF records that follow for this block. Bit 0 of num2 is the
            // tough-recalc flag.
            var num1 = br.ReadUInt16();
            var num2 = br.ReadUInt16();
            this.Ranges.ToughRecalc = (num2 & 0x0001) == 0x0001;
            // The stored common range is read only to advance the reader. Save always recomputes
            // it from the ranges.
            var commonRange = new XLRange(br);
            ushort cset = br.ReadUInt16();
            for (int i = 0; i < cset; i++)
                this.Ranges.Add(new XLRange(br));
            // Placeholder rules are added here, one per expected CF record.
            // XLConditionalFormattingCollection.Load fills them as those records arrive.
            for (int i = 0; i < num1; i++)
                this.Rules.Add(new XLConditionalFormattingRule());
        }

        internal void Save(BiffWriter bw, int index)
        {
            // Nothing is written when there are no ranges or no rules. This also keeps
            // GetCommonRange from seeing an empty collection.
            if (this.Ranges.Count == 0 || this.Rules.Count == 0) return;
            var commonRange = GetCommonRange(this.Ranges);

            bw.Open(BiffCode.CONDFMT);
            bw.Write((ushort)this.Rules.Count);
            int grflags = 0;
            if (this.Ranges.ToughRecalc) grflags |= 0x0001;
            // Bit 0 carries tough-recalc, and the 1-based block index is stored from bit 1 up. For
            // example, index 0 with tough-recalc gives 0x3, and index 2 without it gives 0x6.
            grflags |= ((index + 1) << 1);
            bw.Write((ushort)grflags);
            commonRange.Write(bw);
            bw.Write((ushort)this.Ranges.Count);
            foreach (var r in this.Ranges)
                r.Write(bw);
            bw.Close();
        }
    }

    /// <summary>
    /// Represents a collection of <see cref="XLConditionalFormatting"/> objects.
    /// </summary>
    public class XLConditionalFormattingCollection : Collection<XLConditionalFormatting>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="XLConditionalFormattingCollection"/> class.
        /// </summary>
        internal XLConditionalFormattingCollection(XLSheet sheet)
        {
            this.Sheet = sheet;
        }
        /// <summary>
        /// Gets the <see cref="XLSheet"/> to which this conditional formatting collection belongs.
        /// </summary>
        public XLSheet Sheet { get; private set; }
        /// <summary>
        /// Gets a clone of this <see cref="XLConditionalFormattingCollection"/>.
        /// </summary>
        /// <returns>A new copy of this <see cref="XLConditionalFormattingCollection"/>.</returns>
        internal XLConditionalFormattingCollection Clone(XLSheet sheet)
        {
            var coll = new XLConditionalFormattingCollection(sheet);
            foreach( var cf in this)
                coll.Add(cf.Clone());
            return coll;
        }

        internal void Load(BiffReader br)
        {
            // CONDFMT and CF records arrive separately, and each CF record belongs to the most
            // recent CONDFMT. Other record codes are ignored.
            switch (br.Code)
            {
                case BiffCode.CONDFMT:
                    {
                        var format = new XLConditionalFormatting();
                        format.Load(br);
                        this.Add(format);
                    }
                    break;
                case BiffCode.CF:
                    {
                        // A CF record that arrives before any CONDFMT is dropped. A CF record is
                        // also dropped when the last block has no empty rule left.
                        if (this.Count > 0)
                        {
                            foreach (var rule in this[this.Count - 1].Rules)
                            {
                                // Only the first rule without formatting is loaded, so CF records
                                // fill the placeholders in their file order.
                                if (rule.IsEmpty)
                                {
                                    rule.Load(br, this.Sheet);
                                    break;
                                }
                            }
                        }
                    }
                    break;
            }
        }

        internal void Save(BiffWriter bw)
        {
            int index = 0;
            foreach (var cf in this)
            {
                // Blocks with no rules or no ranges (which write no CONDFMT), or whose first rule
                // has a type above 4, are skipped. The index advances only for blocks that are
                // written, so the saved numbering stays contiguous.
                if (cf.Rules.Count == 0 || ((byte)cf.Rules[0].Type > 4) || cf.Ranges.Count == 0) continue;

                // Each CONDFMT is followed directly by its own CF records. Load relies on this
                // order to attach rules to the right block.
                cf.Save(bw, index++);
                foreach (var rule in cf.Rules)
                    rule.Save(bw, this.Sheet);
            }
        }
    }

    /// <summary>
    /// A hyperlink covering a rectangle of cells, with its link stored in the binary hyperlink
    /// layout.
    /// </summary>
    internal class XLHyperlink
    {
        internal int _rowFirst;
        internal int _colFirst;
        internal int _rowLast;
        internal int _colLast;
        internal string _link;
        internal string _description;
        internal string _targetFrame;

        static byte[] _guidLinkRecord = new byte[] { 0xD0, 0xC9, 0xEA, 0x79, 0xF9, 0xBA, 0xCE, 0x11, 0x8C, 0x82, 0x00, 0xAA, 0x00, 0x4B, 0xA9, 0x0B };
        static byte[] _guidLinkUrl = new byte[] { 0xE0, 0xC9, 0xEA, 0x79, 0xF9, 0xBA, 0xCE, 0x11, 0x8C, 0x82, 0x00, 0xAA, 0x00, 0x4B, 0xA9, 0x0B };
        static byte[] _guidLinkFile = new byte[] { 0x03, 0x03, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46 };

        [Flags]
        enum Options
        {
            Link = 0x1,
            Absolute = 0x2,
            Description = 0x14,
            TextMark = 0x8,
            TargetFrame = 0x80,
            UncPath = 0x0100,
        }

        internal XLHyperlink(int row, int col, string link)
        {
            _rowFirst = _rowLast = row;
            _colFirst = _colLast = col;
            _link = link;
        }

        internal XLHyperlink(int row, int col, int rows, int cols, string link)
        {
            _rowFirst = row;
            // Row and column counts below 1 are treated as 1, so the range is never empty. For
            // example, row 3 with 2 rows spans rows 3 to 4.
            _rowLast = row + Math.Max(1, rows) - 1;
            _colFirst = col;
            _colLast = col + Math.Max(1, cols) - 1;
            _link = link;
        }

        internal XLHyperlink(BiffReader br)
        {
            Load(br);
        }

        public string Link
        {
            get { return _link; }
        }

        internal void Load(BiffReader br)
        {
            // Both row bounds come before both column bounds, which is the same order Save writes
            // them.
            _rowFirst = br.ReadUInt16();
            _rowLast = br.ReadUInt16();
            _colFirst = br.ReadUInt16();
            _colLast = br.ReadUInt16();
            _link = GetLoadedLink(br, out _description, out _targetFrame);
        }

        internal static string GetLoadedLink(BiffReader br)
        {
            string description, targetFrame;
            return GetLoadedLink(br, out description, out targetFrame);
        }

        static string GetLoadedLink(BiffReader br, out string description, out string targetFrame)
        {
            var link = string.Empty;
            description = targetFrame = null;
            // A 16-byte class id and a 32-bit field come first. Both are read only to advance past
            // them.
            var tempGuid = br.ReadBytes(_guidLinkRecord.Length);
            br.ReadInt32();
            Options options = (Options)br.ReadInt32();
            // The optional fields follow in this fixed order: description, target frame, then
            // either a UNC path or a moniker, and finally the text mark. A field is read only when
            // its option bit is set.
            if ((options & Options.Description) == Options.Description)
                description = ReadText(br, br.ReadInt32(), true);
            if ((options & Options.TargetFrame) == Options.TargetFrame)
                targetFrame = ReadText(br, br.ReadInt32(), true);
            // A UNC path is stored directly as zero-terminated text. The moniker branch is taken
            // only when this flag is absent.
            if ((options & Options.UncPath) == Options.UncPath)
                link = ReadText(br, br.ReadInt32(), true);
            else if ((options & Options.Link) == Options.Link)
            {
                tempGuid = br.ReadBytes(16);
                if (IsEqualGuid(tempGuid, _guidLinkFile))
                {
                    // This file-moniker branch reads fields in the order GetLinkBuffer writes
                    // them. First comes the up-level count, put back as one ..\ a level, then the
                    // ANSI name with its byte count, then 24 fixed bytes.
                    var up = new StringBuilder().Insert(0, "..\\", br.ReadInt16()).ToString();
                    var count = br.ReadInt32();
                    var chars = ReadBytes(br, count);
                    br.ReadBytes(24);
                    // A positive size means a UTF-16 path follows. Its byte length is halved to
                    // get the character count, and that text has no terminator. When the size is
                    // not positive, the ANSI name is used instead.
                    if (br.ReadInt32() > 0)
                    {
                        int len = br.ReadInt32();
                        br.ReadInt16();
                        link = "file:///" + up + ReadText(br, len / 2, false);
                    }
                    else
                        link = "file:///" + up + ASCIIEncoding.ASCII.GetString(chars).TrimEnd('\0');
                }
                else if (IsEqualGuid(tempGuid, _guidLinkUrl))
                {
                    // The stored length is in bytes, so it is halved to get characters. Anything
                    // from the first NUL onward is cut off, which drops the terminator.
                    link = ReadText(br, br.ReadInt32() / 2, true);
                    link = link.Split(new char[] { '\0' })[0];
                }
            }
            // The text mark is appended after a '#', so a link loads as location plus mark.
            if ((options & Options.TextMark) == Options.TextMark)
                link += "#" + ReadText(br, br.ReadInt32(), true);
            return link;
        }

        internal void Save(BiffWriter bw)
        {
            // The write order mirrors Load: both row bounds, both column bounds, then the link
            // data.
            bw.Write((UInt16)_rowFirst);
            bw.Write((UInt16)_rowLast);
            bw.Write((UInt16)_colFirst);
            bw.Write((UInt16)_colLast);
            bw.Write(GetLinkBuffer(_link, _description, _targetFrame));
        }

        static bool IsEqualGuid(byte[] g1, byte[] g2)
        {
            // Byte arrays that are not exactly 16 bytes never compare equal.
            if (g1.Length != 16 || g2.Length != 16)
                return false;

            for (int i = 0; i < 16; i++)
            {
                if (g1[i] != g2[i])
                    return false;
            }
            return true;
        }

        internal static byte[] GetLinkBuffer(string link)
        {
            return GetLinkBuffer(link, null, null);
        }

        internal static byte[] GetLinkBuffer(string link, string description, string targetFrame)
        {
            // This writer is not bound to an output stream. The cast below relies on it buffering
            // into a MemoryStream, whose bytes become the returned buffer.
            BiffWriter bw = new BiffWriter(null, -1L);
            bw.Open(BiffCode.BLANK);
            bw.Write(_guidLinkRecord);

            // A fixed value of 2 is written in the 32-bit slot that GetLoadedLink skips.
            bw.Write((int)2);
            Options options = GetOptions(link, description, targetFrame);
            bw.Write((int)options);
            if ((options & Options.Description) == Options.Description)
            {
                // Lengths here are in characters and include the terminator that WriteText adds.
                // Description and target frame are written only when GetOptions found them
                // non-empty, so a null value never reaches this point.
                bw.Write((int)(description.Length + 1));
                WriteText(bw, description, true);
            }
            if ((options & Options.TargetFrame) == Options.TargetFrame)
            {
                bw.Write((int)(targetFrame.Length + 1));
                WriteText(bw, targetFrame, true);
            }

            string text = link != null ? link : string.Empty;
            string textMark = string.Empty;
            var index = text.LastIndexOf('#');
            if (index > -1)
            {
                textMark = text.Substring(index + 1);
                text = text.Substring(0, index);
            }
            if ((options & Options.UncPath) == Options.UncPath)
            {
                // A UNC path is written as plain zero-terminated text, with no moniker class id.
                bw.Write((int)(text.Length + 1));
                WriteText(bw, text, true);
            }
            else if ((options & Options.Link) == Options.Link)
            {
                if (IsUrl(text))
                {
                    bw.Write(_guidLinkUrl);
                    // The URL length is given in bytes, including the two-byte terminator. Load
                    // halves it back to characters.
                    bw.Write((int)(2 * (text.Length + 1)));
                    WriteText(bw, text, true);
                }
                else if (text.Length > 0)
                {
                    bw.Write(_guidLinkFile);
                    // Forward slashes become backslashes, and each leading "..\" is stripped and
                    // counted as one up level. For example, "../../a.xls" gives an up-level count
                    // of 2 and the name "a.xls".
                    text = text.Replace('/', '\\');
                    int upLevels = 0;
                    var linkText = text;
                    while (linkText.StartsWith("..\\"))
                    {
                        linkText = linkText.Substring(3);
                        upLevels++;
                    }
                    bw.Write((short)upLevels);
                    // The ANSI name uses the system default code page and is followed by a zero
                    // byte. The byte count written includes that zero.
                    byte[] buffTmp = Encoding.Default.GetBytes(linkText);
                    bw.Write((int)(buffTmp.Length + 1));
                    bw.Write(buffTmp);
                    bw.Write((byte)0);
                    // These 4 bytes plus the 20 zero bytes make up the 24 bytes that Load skips.
                    bw.Write(new byte[] { 0xff, 0xff, 0xad, 0xde });
                    for (int i = 0; i < 20; i++)
                        bw.Write((byte)0);
                    // This writes the extended size, the UTF-16 byte count, and a 16-bit value of
                    // 3, then the path without a terminator. For "a.xls" the size is 16 and the
                    // byte count is 10, which Load halves to 5 characters.
                    bw.Write(6 + 2 * linkText.Length);
                    bw.Write((int)(2 * linkText.Length));
                    bw.Write((short)3);
                    WriteText(bw, linkText, false);
                }
            }
            if ((options & Options.TextMark) == Options.TextMark)
            {
                bw.Write((int)(textMark.Length + 1));
                WriteText(bw, textMark, true);
            }
            var ms = (MemoryStream)bw._bw.BaseStream;
            var buffer = ms.ToArray();
            ms.Dispose();

            return buffer;
        }

        static string ReadText(BiffReader br, int count, bool zeroTerminated)
        {
            // A negative count is rejected before reading. When the text is zero-terminated, count
            // includes the terminator, which is read but left out of the result.
            if (count < 0)
                throw new ArgumentOutOfRangeException("count");
            var sb = new StringBuilder();
            for (int i = 0; i < count; i++)
                sb.Append((char)br.ReadUInt16());
            return sb.ToString(0, count - (zeroTerminated ? 1 : 0));
        }

        static byte[] ReadBytes(BiffReader br, int count)
        {
            if (count < 0)
                throw new ArgumentOutOfRangeException("count");
            using (var ms = new MemoryStream())
            {
                // Bytes are read one at a time until count bytes have been taken.
                for (int i = 0; i < count; i++)
                    ms.WriteByte((byte)br.ReadByte());
                return ms.ToArray();
            }
        }

        static void WriteText(BiffWriter bw, string text, bool zeroTerminated)
        {
            // Text is written as UTF-16 code units. The optional terminator is a single zero unit.
            var chars = text.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
                bw.Write((UInt16)chars[i]);
            if (zeroTerminated)
                bw.Write((UInt16)0);
        }

        static bool IsUrl(string link)
        {
            // Null or empty is never treated as a URL.
            if (link == null || link.Length == 0)
                return false;
            // Matching ignores case by lowering the text first. "file:" counts as a URL here, so
            // such links are saved with the URL moniker rather than the file moniker. A trailing
            // "/" or a web-page extension also counts as a URL.
            string content = link.ToLower();
            if (content.StartsWith("http:"))
                return true;
            if (content.StartsWith("https:"))
                return true;
            if (content.StartsWith("mailto:"))
                return true;
            if (content.StartsWith("ftp:"))
                return true;
            if (content.StartsWith("file:"))
                return true;
            if (content.EndsWith("/"))
                return true;
            if (content.EndsWith(".htm"))
                return true;
            if (content.EndsWith(".html"))
                return true;
            if (content.EndsWith(".asp"))
                return true;
            if (content.EndsWith(".aspx"))
                return true;
            return false;
        }

        static Options GetOptions(string link, string description, string targetFrame)
        {
            if (link == null)
                link = string.Empty;

            var options = (Options)0;
            // A link that starts with '#' refers only to a location within the document and gets
            // no moniker. Any other link, including an empty one, sets Link.
            if (!link.StartsWith("#"))
                options |= Options.Link;
            // A leading "\\" marks a UNC path. It takes the UNC branch on both save and load.
            if (link.StartsWith(@"\\"))
                options |= Options.Absolute | Options.UncPath;
            if (link != null && link.IndexOf("#") > -1)
                options |= Options.TextMark;
            if (IsUrl(link))
                options |= Options.Absolute;
            // A drive path such as "C:\" or "C:/" is marked absolute. A leading "..\" or "../" is
            // also marked absolute below.
            if (link.Length >= 3 && link[1] == ':')
            {
                if (link[2] == '\\' || link[2] == '/')
                    options |= Options.Absolute;
            }
            if (link.Length >= 3 && link[0] == '.' && link[1] == '.')
            {
                if (link[2] == '\\' || link[2] == '/')
                    options |= Options.Absolute;
            }
            // Description and target frame are flagged only when they are non-empty. GetLinkBuffer
            // uses these flags to decide whether to write them.
            if (!string.IsNullOrEmpty(description))
                options |= Options.Description;
            if (!string.IsNullOrEmpty(targetFrame))
                options |= Options.TargetFrame;
            
            return options;
        }
    }
}

namespace C1.ZenraFen
{
    /// <summary>
    /// Provides access to resources.
    /// <remarks>
    /// This class can be used for adding localized strings to controls via binding.
    /// </remarks>
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// This value is only stored and returned by the property. The string getters in this class
        /// look text up through StringsManager instead.
        /// </summary>
        static global::System.Resources.ResourceManager s_ResourceManager = null;
    
        /// <summary>
        /// Gets or sets the ResourceManager of <see cref="C1.ZenraFen.Strings"/> class.
        /// </summary>
        /// <value>A ResourceManager instance.</value>
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                return s_ResourceManager;
            }
            set
            {
                s_ResourceManager = value;
            }
        }
    
        /// <summary>
        /// Gets the current UI culture of <see cref="C1.ZenraFen.Strings"/> class.
        /// <remarks>
        /// Provided for convenience, equals to System.Globalization.CultureInfo.CurrentUICulture.
        /// </remarks>
        /// </summary>
        /// <value>
        /// A CultureInfo instance.
        /// </value>
        public static global::System.Globalization.CultureInfo UICulture
        {
            get
            {
                // This is read on every access, so it always follows the current thread's UI
                // culture.
                return global::System.Globalization.CultureInfo.CurrentUICulture;
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Cannot save book without any visible sheets..
        /// </summary>
        /// <value>Looks up a localized string similar to Cannot save book without any visible sheets..</value>
        public static string CannotSaveWithoutSheets {
            get {
                // Inside a property getter, GetCurrentMethod returns that getter's own accessor,
                // which is how each string is identified. The second argument is the English text
                // for this entry.
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot save book without any visible sheets.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Cannot save empty book (need at least one sheet)..
        /// </summary>
        /// <value>Looks up a localized string similar to Cannot save empty book (need at least one sheet)..</value>
        public static string CannotSaveEmptyBook {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot save empty book (need at least one sheet).");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Cannot seek to end of stream..
        /// </summary>
        /// <value>Looks up a localized string similar to Cannot seek to end of stream..</value>
        public static string CannotSeekToEndOfStream {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot seek to end of stream.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Cannot set stream length..
        /// </summary>
        /// <value>Looks up a localized string similar to Cannot set stream length..</value>
        public static string CannotSetStreamLength {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot set stream length.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Column belongs to another sheet..
        /// </summary>
        /// <value>Looks up a localized string similar to Column belongs to another sheet..</value>
        public static string ColumnFromOtherSheet {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Column belongs to another sheet.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Column is already a member of this sheet..
        /// </summary>
        /// <value>Looks up a localized string similar to Column is already a member of this sheet..</value>
        public static string ColumnAlreadyInSheet {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Column is already a member of this sheet.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Row belongs to another sheet..
        /// </summary>
        /// <value>Looks up a localized string similar to Row belongs to another sheet..</value>
        public static string RowFromOtherSheet {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Row belongs to another sheet.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Row is already a member of this sheet..
        /// </summary>
        /// <value>Looks up a localized string similar to Row is already a member of this sheet..</value>
        public static string RowAlreadyInSheet {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Row is already a member of this sheet.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Sheet belongs to another book..
        /// </summary>
        /// <value>Looks up a localized string similar to Sheet belongs to another book..</value>
        public static string SheetFromOtherBook {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Sheet belongs to another book.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Sheet is already a member of this book..
        /// </summary>
        /// <value>Looks up a localized string similar to Sheet is already a member of this book..</value>
        public static string SheetAlreadyInBook {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Sheet is already a member of this book.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Sheet names must be unique..
        /// </summary>
        /// <value>Looks up a localized string similar to Sheet names must be unique..</value>
        public static string DuplicateSheetName {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Sheet names must be unique.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to This sheet name is already in use..
        /// </summary>
        /// <value>Looks up a localized string similar to This sheet name is already in use..</value>
        public static string SheetNameInUse {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "This sheet name is already in use.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Failed to create storage file..
        /// </summary>
        /// <value>Looks up a localized string similar to Failed to create storage file..</value>
        public static string CannotCreateStorageFile {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Failed to create storage file.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Failed to create stream..
        /// </summary>
        /// <value>Looks up a localized string similar to Failed to create stream..</value>
        public static string CannotCreateStream {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Failed to create stream.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Failed to open storage file..
        /// </summary>
        /// <value>Looks up a localized string similar to Failed to open storage file..</value>
        public static string CannotOpenStorageFile {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Failed to open storage file.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Failed to create storage stream..
        /// </summary>
        /// <value>Looks up a localized string similar to Failed to create storage stream..</value>
        public static string CannotCreateStorageStream {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Failed to create storage stream.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Failed to open stream..
        /// </summary>
        /// <value>Looks up a localized string similar to Failed to open stream..</value>
        public static string CannotOpenStream {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Failed to open stream.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Invalid file format..
        /// </summary>
        /// <value>Looks up a localized string similar to Invalid file format..</value>
        public static string InvalidFileFormat {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid file format.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Invalid parameter in XLSheet ctor (&apos;book&apos; must be non-null)..
        /// </summary>
        /// <value>Looks up a localized string similar to Invalid parameter in XLSheet ctor (&apos;book&apos; must be non-null)..</value>
        public static string BadParamInSheetCtor {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid parameter in XLSheet ctor ('book' must be non-null).");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Invalid parameter in XLStyle ctor (&apos;book&apos; must be non-null)..
        /// </summary>
        /// <value>Looks up a localized string similar to Invalid parameter in XLStyle ctor (&apos;book&apos; must be non-null)..</value>
        public static string BadParamInStyleCtor {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid parameter in XLStyle ctor ('book' must be non-null).");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to This sheet name is invalid (must be between 1 and 31 characters and not contain any of the following characters: : * [ ] / \ or ?.
        /// </summary>
        /// <value>Looks up a localized string similar to This sheet name is invalid (must be between 1 and 31 characters and not contain any of the following characters: : * [ ] / \ or ?.</value>
        public static string InvalidSheetName {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "This sheet name is invalid (must be between 1 and 31 characters and not contain any of the following characters: : * [ ] / \\ or ?.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Maximum number of columns exceeded ({0:N0}).
        /// </summary>
        /// <value>Looks up a localized string similar to Maximum number of columns exceeded ({0:N0}).</value>
        public static string TooManyColsFmt {
            get {
                // This is a composite format string that the caller must fill with string.Format.
                // The N0 format groups digits by culture; for example, 65536 becomes "65,536"
                // under en-US.
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Maximum number of columns exceeded ({0:N0}).");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Maximum number of rows exceeded ({0:N0}).
        /// </summary>
        /// <value>Looks up a localized string similar to Maximum number of rows exceeded ({0:N0}).</value>
        public static string TooManyRowsFmt {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Maximum number of rows exceeded ({0:N0}).");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to This file cannot be read because it is password-protected..
        /// </summary>
        /// <value>Looks up a localized string similar to This file cannot be read because it is password-protected..</value>
        public static string FilePasswordProtected {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "This file cannot be read because it is password-protected.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Sheet &apos;{0}&apos; not found..
        /// </summary>
        /// <value>Looks up a localized string similar to Sheet &apos;{0}&apos; not found..</value>
        public static string SheetNotFoundFmt {
            get {
                // The caller supplies the sheet name as {0} through string.Format.
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Sheet '{0}' not found.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Graphic canvas shape is already a member of this sheet..
        /// </summary>
        /// <value>Looks up a localized string similar to Graphic canvas shape is already a member of this sheet..</value>
        public static string ShapeAlreadyInSheet {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Graphic canvas shape is already a member of this sheet.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Invalid Excel OpenXml file (*.xlsx)..
        /// </summary>
        /// <value>Looks up a localized string similar to Invalid Excel OpenXml file (*.xlsx)..</value>
        public static string BadOpenXmlFile {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid Excel OpenXml file (*.xlsx).");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Cannot save this book using this format, it has too many styles..
        /// </summary>
        /// <value>Looks up a localized string similar to Cannot save this book using this format, it has too many styles..</value>
        public static string CannotSaveBookTooManyStyles {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot save this book using this format, it has too many styles.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Cannot save this book using this format, at least one sheet has too many rows..
        /// </summary>
        /// <value>Looks up a localized string similar to Cannot save this book using this format, at least one sheet has too many rows..</value>
        public static string CannotSaveBookTooManyRows {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot save this book using this format, at least one sheet has too many rows.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Cannot save this book using this format, at least one sheet has too many columns..
        /// </summary>
        /// <value>Looks up a localized string similar to Cannot save this book using this format, at least one sheet has too many columns..</value>
        public static string CannotSaveBookTooManyCols {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot save this book using this format, at least one sheet has too many columns.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Negative starting index of cell range..
        /// </summary>
        /// <value>Looks up a localized string similar to Negative starting index of cell range..</value>
        public static string NegativeStartIndexOfCellRange {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Negative starting index of cell range.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Maximum number of sheets exceeded (32767)..
        /// </summary>
        /// <value>Looks up a localized string similar to Maximum number of sheets exceeded (32767)..</value>
        public static string MaxNoOfSheetsExceeded {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Maximum number of sheets exceeded (32767).");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to This named range is already a member of this workbook..
        /// </summary>
        /// <value>Looks up a localized string similar to This named range is already a member of this workbook..</value>
        public static string NamedRangeAlreadyInBook {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "This named range is already a member of this workbook.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to The workbook must be loaded prior to loading the workseets using the C1XLBook.Load() method..
        /// </summary>
        /// <value>Looks up a localized string similar to The workbook must be loaded prior to loading the workseets using the C1XLBook.Load() method..</value>
        public static string WorkbookMustBeLoaded {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The workbook must be loaded prior to loading the workseets using the C1XLBook.Load() method.");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Bad format run data length ({0}).
        /// </summary>
        /// <value>Looks up a localized string similar to Bad format run data length ({0}).</value>
        public static string BadFormatRunDataLenFmt {
            get {
                // The caller supplies the offending length as {0} through string.Format.
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Bad format run data length ({0}).");
            }
        }
    }
}
