/*
 * Models one conditional formatting rule: its type, operator, priority, up to two condition
 * formulas and optional formatting blocks, with a reader and writer for the BIFF CF record. Read
 * takes the type and operator bytes, the two formula lengths and a flags word, reads each
 * formatting block whose flag bit is set, then reads the formula token bytes and turns them into
 * text through CellFormula. Write reverses this, deriving the flags from which blocks are
 * non-null. Each property is read-only and changed through its paired Set method.
 */
using System;
using System.Collections.Generic;
using System.IO;
using C1.ZenraFen.Tokens;

namespace C1.ZenraFen
{
    internal class ConditionalFormatRule
    {
        #region members
        private XLConditionalFormattingType _type;       
        private XLConditionalFormattingOperator _cfOperator;
        private int _priority;
        private CellFormat _borderFormat;
        private CellBorders _fontFormat;
        private CellFill _patternFormat;
        private string _formula1;
        private string _formula2;
        private object _value;
        #endregion

        #region ctor
        public ConditionalFormatRule()
        {
            // A new rule starts as CellIs; every other field keeps its default value.
            this.SetType(XLConditionalFormattingType.CellIs);
        }
        #endregion

        #region props

        public XLConditionalFormattingType Type
        {
            get { return _type; }
        }

        public void SetType(XLConditionalFormattingType value)
        {
            _type = value;
        }
        
        public XLConditionalFormattingOperator OperatorType
        {
            get { return _cfOperator; }
        }

        public void SetOperatorType(XLConditionalFormattingOperator value)
        {
            _cfOperator = value;
        }

        public int Priority
        {
            get { return _priority; }
        }

        public void SetPriority(int value)
        {
            _priority = value;
        }

        public CellFormat BorderFormat
        {
            get { return _borderFormat; }
        }

        public void SetBorderFormat(CellFormat value)
        {
            _borderFormat = value;
        }

        public CellBorders FontFormat
        {
            get { return _fontFormat; }
        }

        public void SetFontFormat(CellBorders value)
        {
            _fontFormat = value;
        }

        public CellFill PatternFormat
        {
            get { return _patternFormat; }
        }

        public void SetPatternFormat(CellFill value)
        {
            _patternFormat = value;
        }

        public string Formula1
        {
            get { return _formula1; }
        }

        public void SetFormula1(string value)
        {
            _formula1 = value;
        }

        public string Formula2
        {
            get { return _formula2; }
        }

        public void SetFormula2(string value)
        {
            _formula2 = value;
        }

        public object Value
        {
            get { return _value; }
        }

        public void SetValue(object value)
        {
            _value = value;
        }

        #endregion

        #region clone

        /// <summary>
        /// A rule is empty when none of its three formatting blocks is set, which is how
        /// ConditionalFormatCollection.Read picks the rule a CF record fills; a rule read with no
        /// block flags set stays empty, so the next CF record would fill that same rule.
        /// </summary>
        public bool IsEmpty
        {
            get { return BorderFormat == null && FontFormat == null  && PatternFormat == null; }
        }

        public ConditionalFormatRule Clone()
        {
            // MemberwiseClone is shallow: the clone shares the same CellFormat, CellBorders and
            // CellFill instances, so changing a block through one rule shows in the other.
            ConditionalFormatRule c = (ConditionalFormatRule)MemberwiseClone();
            return c;
        }
        #endregion

        #region private
        /// <summary>
        /// Null or empty input gives an empty string. Stack.ToArray lists tokens top first and
        /// inserting each at index 0 reverses that, so tokens pushed A, B, C come out as [C, B, A]
        /// and end as [A, B, C].
        /// </summary>
        private static string FormulaFromBytes(Workbook book, byte[] rgbf)
        {
            if (rgbf == null || rgbf.Length == 0)
            {
                return string.Empty;
            }

            using (MemoryStream ms = new MemoryStream(rgbf, 0, rgbf.Length))
            {
                using (BinaryReader br = new BinaryReader(ms))
                {
                    Stack<FormulaToken> s = CellFormula.ReadTokens(br, book, rgbf.Length);

                    List<FormulaToken> lst = new List<FormulaToken>();
                    foreach (FormulaToken pt in s.ToArray())
                    {
                        lst.Insert(0, pt);
                    }

                    CellFormula formula = new CellFormula((object)book);
                    formula.SetTokenArray(lst.ToArray());
                    return formula.ToText();
                }
            }
        }

        /// <summary>
        /// Null or empty text gives an empty array, which Write records as a zero length. The first
        /// two bytes of the serialized token array are dropped, so a 10-byte serialization returns
        /// 8 bytes.
        /// </summary>
        private static byte[] FormulaToBytes(Workbook book, string f)
        {
            if (string.IsNullOrEmpty(f))
            {
                return new byte[] { };
            }

            CellFormula formula = new CellFormula((object)book);
            formula.SetFormulaText(f);
            byte[] ptgData = CellFormula.SerializeTokenArray(formula.GetTokenArray());
            byte[] res = new byte[ptgData.Length - 2];
            Array.Copy(ptgData, 2, res, 0, res.Length);
            return res;
        }

        /// <summary>
        /// The formula lengths come before the formatting blocks but the formula bytes come after
        /// them, so the lengths are held until the blocks have been read.
        /// </summary>
        internal void Read(BiffReader rec, Worksheet sheet)
        {
            Workbook book = sheet.Book;
            this.SetType((XLConditionalFormattingType)rec.ReadByte());
            this.SetOperatorType((XLConditionalFormattingOperator)rec.ReadByte());
            int cbFmla1 = rec.ReadUInt16();
            int cbFmla2 = rec.ReadUInt16();
            rec.Length();

            FormatFlags efFlags = (FormatFlags)rec.ReadInt32();

            rec.ReadInt16();

            // Blocks are read in the fixed order FontBlock, BorderBlock, PatternBlock, into
            // BorderFormat, FontFormat and PatternFormat in that order.
            if ((efFlags & FormatFlags.FontBlock) != 0)
            {
                SetBorderFormat(new CellFormat());
                BorderFormat.Read(rec);
            }
            if ((efFlags & FormatFlags.BorderBlock) != 0)
            {
                SetFontFormat(new CellBorders());
                FontFormat.Read(rec);
            }
            if ((efFlags & FormatFlags.PatternBlock) != 0)
            {
                SetPatternFormat(new CellFill());
                PatternFormat.Read(rec);
            }

            byte[] rgbCF1 = rec.ReadBytes(cbFmla1);
            byte[] rgbCF2 = rec.ReadBytes(cbFmla2);

            // Formulas are resolved against the sheet's workbook; a zero length yields an empty
            // string, not null.
            SetFormula1(FormulaFromBytes(book, rgbCF1));
            SetFormula2(FormulaFromBytes(book, rgbCF2));
        }

        internal void Write(BiffWriter wr, Worksheet sheet)
        {
            Workbook book = sheet.Book;

            byte[] rgbCFFmla1 = FormulaToBytes(book, Formula1);
            byte[] rgbCFFmla2 = FormulaToBytes(book, Formula2);

            // Starts from a fixed flag value; the steps below add the bit for each present block
            // and clear further bits depending on what the blocks hold.
            FormatFlags efFlags = unchecked((FormatFlags)0x803FFFFF);

            if (this.BorderFormat != null)
            {
                efFlags |= FormatFlags.FontBlock;
            }
            if (this.FontFormat != null)
            {
                efFlags |= FormatFlags.BorderBlock;
                // With border formatting present, the 0x3C00 bits are always cleared and the
                // 0xC000 bits only when a diagonal is set or its color is not transparent.
                efFlags &= ~(FormatFlags)0x3C00;

                if (this.FontFormat.Diagonal != 0 || !SellaRex2.IsTransparent(this.FontFormat.DiagonalColor))
                {
                    efFlags &= ~(FormatFlags)0xC000;
                }
            }
            if (this.PatternFormat != null)
            {
                efFlags |= FormatFlags.PatternBlock;

                // Bits are cleared one at a time: 0x10000 when a pattern is set, 0x20000 when the
                // background is neither transparent nor opaque white, 0x40000 when the foreground
                // is not transparent.
                if (this.PatternFormat.Pattern != 0) efFlags &= ~(FormatFlags)0x10000;

                if (!SellaRex2.IsTransparent(this.PatternFormat.BackgroundColor) &&
                    !SellaRex2.IsOpaqueRgb(this.PatternFormat.BackgroundColor,
                     255, 255, 255))
                {
                    efFlags &= ~(FormatFlags)0x20000;
                }

                if (!SellaRex2.IsTransparent(this.PatternFormat.ForegroundColor))
                {
                    efFlags &= ~(FormatFlags)0x40000;
                }
            }

            wr.BeginRecord(RecordType.ID_CF);
            // The type byte is capped at 2, so a type byte of 4 is written as 2.
            wr.WriteByte((byte)Math.Min(2, (byte)this.Type));
            wr.WriteByte((byte)this.OperatorType);
            wr.WriteUInt16((ushort)(rgbCFFmla1.Length > 0 ? rgbCFFmla1.Length : 0)); // the length of the 1st condition formula
            wr.WriteUInt16((ushort)(rgbCFFmla2.Length > 0 ? rgbCFFmla2.Length : 0)); // the length of the 2nd condition formula
            wr.WriteInt32((int)efFlags);
            wr.WriteUInt16((ushort)0x8002);

            // Blocks are written in the same order and under the same flag tests that Read uses,
            // so the record reads back into the same properties.
            if ((efFlags & FormatFlags.FontBlock) != 0)
            {
                this.BorderFormat.Write(wr);
            }
            if ((efFlags & FormatFlags.BorderBlock) != 0)
            {
                this.FontFormat.Write(wr);
            }
            if ((efFlags & FormatFlags.PatternBlock) != 0)
            {
                this.PatternFormat.Write(wr);
            }
            if (rgbCFFmla1.Length > 0)
            {
                wr.WriteBytesRange(rgbCFFmla1, 0, rgbCFFmla1.Length);
            }
            if (rgbCFFmla2.Length > 0)
            {
                wr.WriteBytesRange(rgbCFFmla2, 0, rgbCFFmla2.Length);
            }

            wr.EndRecord();
        }


        #endregion
    }
}
