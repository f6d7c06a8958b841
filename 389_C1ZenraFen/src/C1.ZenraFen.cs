namespace C1.ZenraFen
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a data validation class.
    /// </summary>
    public class XLDataValidation
    {
        #region Fields

        /// <summary>
        /// The first biff formula to store.
        /// </summary>
        private BiffFormula _formula1;

        /// <summary>
        /// The second biff formula to store.
        /// </summary>
        private BiffFormula _formula2;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XLDataValidation"/> class.
        /// </summary>
        /// <param name="book">The book instance.</param>
        public XLDataValidation(C1XLBook book)
        {
            // A null book is rejected up front because the formula setters and Load both hand Book
            // to BiffFormula.
            if (book == null)
            {
                throw new ArgumentNullException("book");
            }

            // Ranges is built here once; its setter is private, so the collection object lives as
            // long as this instance.
            Ranges = new XLDataValidationRangeCollection(this);
            ValidationType = XLValidationType.None;
            Operator = XLComparisonOperator.NoComparision;
            Book = book;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clones this XLDataValidation instance.
        /// </summary>
        /// <returns>The newly created clone of this instance.</returns>
        public XLDataValidation Clone()
        {
            // The clone gets a Ranges collection of its own; it shares the Book and both formula
            // objects (which the formula setters replace, never change) with the original.
            XLDataValidation clone = (XLDataValidation)MemberwiseClone();
            clone.Ranges = new XLDataValidationRangeCollection(clone);
            clone.Ranges.ToughRecalc = Ranges.ToughRecalc;
            foreach (XLRange range in Ranges)
            {
                clone.Ranges.Add(range);
            }
            return clone;
        }

        /// <summary>
        /// Get the formula instance of some biff data.
        /// </summary>
        /// <param name="book">The worksheet.</param>
        /// <param name="data">The biff data to extract.</param>
        /// <returns>The biff formula.</returns>
        private static BiffFormula GetFormula(C1XLBook book, byte[] data)
        {
            // Parse returns a stack, and ToArray lists it from the top, so the Insert(0) loop
            // below turns the tokens back into the order of the stack's items from bottom to top.
            Stack<Tokens.Token> tokensFormula = BiffFormula.Parse(data, book);
            BiffFormula result = new BiffFormula(book);
            List<Tokens.Token> tokens = new List<Tokens.Token>();
            foreach (var token in tokensFormula.ToArray())
            {
                // Inserting each token at the front reverses the array, e.g. ToArray giving [c, b,
                // a] ends up as [a, b, c].
                tokens.Insert(0, token);
            }

            result.Tokens = tokens.ToArray();
            return result;
        }

        /// <summary>
        /// Gets the range that covers all of the given ranges.
        /// </summary>
        /// <param name="ranges">
        /// The conditional formatting ranges.
        /// </param>
        /// <returns>
        /// The common range.
        /// </returns>
        private static XLRange GetCommonRange(XLConditionalFormattingRangeCollection ranges)
        {
            // The bounds start at the opposite extremes so the first range replaces them all; with
            // an empty collection they stay there, and the constructor then swaps them into the
            // range MinValue..MaxValue.
            int r1 = int.MaxValue, r2 = int.MinValue;
            int c1 = int.MaxValue, c2 = int.MinValue;
            foreach (var rng in ranges)
            {
                r1 = Math.Min(r1, rng.RowFirst);
                r2 = Math.Max(r2, rng.RowLast);
                c1 = Math.Min(c1, rng.ColumnFirst);
                c2 = Math.Max(c2, rng.ColumnLast);
            }

            return new XLRange(r1, c1, r2, c2);
        }
        #endregion

        #region Internal Implementation

        /// <summary>
        /// Loads a data validation instance.
        /// </summary>
        /// <param name="br">A BiffReader instance.</param>
        internal void Load(BiffReader br)
        {
            // The option word is read first but decoded only after the strings, formulas and
            // ranges have been read, because the fields of the record come in that order.
            int dw = br.ReadInt32();
            // Each string is stored with a trailing null character, which Save appends and the
            // trim here removes again.
            PromptTitle = br.ReadString().TrimEnd(new char[] { '\0' });
            ErrorTitle = br.ReadString().TrimEnd(new char[] { '\0' });
            Prompt = br.ReadString().TrimEnd(new char[] { '\0' });
            Error = br.ReadString().TrimEnd(new char[] { '\0' });
            // A formula is read only when its byte count is non-zero, so an absent formula leaves
            // the field null and the getter returns an empty string.
            ushort cbFmla1 = br.ReadUInt16();
            ushort reserved = br.ReadUInt16();
            if (cbFmla1 > 0)
            {
                _formula1 = GetFormula(Book, br.ReadBytes(cbFmla1));
            }

            ushort cbFmla2 = br.ReadUInt16();
            reserved = br.ReadUInt16();
            if (cbFmla2 > 0)
            {
                _formula2 = GetFormula(Book, br.ReadBytes(cbFmla2));
            }

            // cce counts the ranges that follow, each read as four 16-bit values by the XLRange
            // reader constructor.
            ushort cce = br.ReadUInt16();
            for (int i = 0; i < cce; i++)
            {
                Ranges.Add(new XLRange(br));
            }

            // Option bits: 0-3 type, 4-6 error style, 8 allow blank, 9 hide drop-down, 18 input
            // message, 19 error message, 20-23 operator; Save packs them with the same masks, so
            // both must change together.
            ValidationType = (XLValidationType)(byte)(dw & 0xF);
            ErrorStyle = (XLErrorStyle)(byte)((dw & 0x70) >> 4);
            AllowBlank = (dw & 0x100) != 0;
            HideDropDown = (dw & 0x200) != 0;
            ShowInputMessage = (dw & 0x40000) != 0;
            ShowErrorMessage = (dw & 0x80000) != 0;
            // Operator takes four bits from bit 20, e.g. dw = 0x00310003 gives operator 3 and type
            // 3.
            Operator = (XLComparisonOperator)(byte)((dw >> 20) & 0xF);
        }

        /// <summary>
        /// Saves a data validation instance.
        /// </summary>
        /// <param name="bw">A BiffWriter instance.</param>
        internal void Save(BiffWriter bw)
        {
            bw.Open(BiffCode.DV);
            // Fields are packed in the same bit layout that Load decodes, so a value written here
            // reads back unchanged.
            int dw = (byte)ValidationType;
            dw |= ((byte)ErrorStyle) << 4;
            if (AllowBlank)
            {
                dw |= 0x100;
            }

            if (HideDropDown)
            {
                dw |= 0x200;
            }

            if (ShowInputMessage)
            {
                dw |= 0x40000;
            }

            if (ShowErrorMessage)
            {
                dw |= 0x80000;
            }

            dw |= ((byte)Operator) << 20;
            bw.Write(dw);
            // A trailing null is appended so an empty string still writes one character; Load
            // trims it off.
            bw.Write(PromptTitle + '\0');
            bw.Write(ErrorTitle + '\0');
            bw.Write(Prompt + '\0');
            bw.Write(Error + '\0');
            // The second argument of WriteData is the value written into the 16-bit field after
            // the byte count, 0 for the first formula and 1 for the second.
            this.WriteData(bw, this._formula1 != null ? this._formula1.Data : null, 0);
            this.WriteData(bw, this._formula2 != null ? this._formula2.Data : null, 1);
            bw.Write((ushort)Ranges.Count);
            foreach (var r in Ranges)
            {
                r.Write(bw);
            }

            bw.Close();
        }

        /// <summary>
        /// Write biff data.
        /// </summary>
        private void WriteData(BiffWriter bw, byte[] data, int number)
        {
            // A missing formula, or data too short to hold its length prefix, is written as a zero
            // byte count.
            if (data == null || data.Length < 2)
            {
                bw.Write((ushort)0);
                bw.Write((ushort)number);
                return;
            }

            // The first two bytes of the formula data are a little-endian byte count, e.g. data[0]
            // = 0x05 and data[1] = 0x00 gives 5, and the bytes after them are copied; data shorter
            // than 2 + length throws IndexOutOfRangeException.
            int length = (data[1] << 8) | (data[0]);
            bw.Write((ushort)length);
            bw.Write((ushort)number);
            for (int i = 0; i < length; i++)
            {
                bw.Write(data[i + 2]);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the book instance for this data validation instance.
        /// </summary>
        public C1XLBook Book { get; private set; }

        /// <summary>
        /// Gets and sets the validation type for the cell.
        /// </summary>
        public XLValidationType ValidationType { get; set; }

        /// <summary>
        /// Gets and sets the operator.
        /// </summary>
        public XLComparisonOperator Operator { get; set; }

        /// <summary>
        /// Gets and sets a value indicating whether to ignores the empty cell.
        /// </summary>
        public bool AllowBlank { get; set; }

        /// <summary>
        /// Gets and sets a value indicating whether to display a prompt when the cell is selected.
        /// </summary>
        public bool ShowInputMessage { get; set; }

        /// <summary>
        /// Gets and sets a value indicating whether to display error alerts when you enter invalid data.
        /// </summary>
        public bool ShowErrorMessage { get; set; }

        /// <summary>
        /// Gets and sets a value indicating whether to suppresses the type of cell editor (combo box or spin button ) in the cell.
        /// </summary>
        public bool HideDropDown { get; set; }

        /// <summary>
        /// Gets and sets the message box style.
        /// </summary>
        public XLErrorStyle ErrorStyle { get; set; }

        /// <summary>
        /// Gets or sets the error message title.
        /// </summary>
        public string ErrorTitle { get; set; }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// Gets or sets the prompt message title.
        /// </summary>
        public string PromptTitle { get; set; }

        /// <summary>
        /// Gets or sets the prompt message.
        /// </summary>
        public string Prompt { get; set; }

        /// <summary>
        /// Gets or sets the IME mode.
        /// </summary>
        public IMEModeType IMEMode { get; set; }

        /// <summary>
        /// Gets and sets the first formula instance.
        /// </summary>
        public string FirstFormula
        {
            get
            {
                if (this._formula1 == null)
                {
                    return string.Empty;
                }

                return this._formula1.Text;
            }

            set
            {
                // Each assignment builds a new formula object instead of changing the old one, so
                // clones that share the previous object are unaffected.
                this._formula1 = new BiffFormula(this.Book);
                var stackFormula = BiffFormula.ToStack(this.Book, value, FormulaType.DataValidation);
                this._formula1.Tokens = stackFormula.ToArray();
            }
        }

        /// <summary>
        /// Gets and sets the second formula instance.
        /// </summary>
        public string SecondFormula
        {
            get
            {
                if (this._formula2 == null)
                {
                    return string.Empty;
                }

                return this._formula2.Text;
            }

            set
            {
                this._formula2 = new BiffFormula(this.Book);
                var stackFormula = BiffFormula.ToStack(this.Book, value, FormulaType.DataValidation);
                this._formula2.Tokens = stackFormula.ToArray();
            }
        }

        /// <summary>
        /// Gets the collection of affected cell ranges.
        /// </summary>
        public XLDataValidationRangeCollection Ranges { get; private set; }
        #endregion
    }
}
