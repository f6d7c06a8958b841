/*
 * Represents a formula operand pointing to one cell on one sheet, read and written in a fixed
 * 7-byte binary form and rendered as sheet-qualified text. Read resolves the stored external-sheet
 * index to a sheet position. Write emits ExtSheetIndex as set, after first deciding the operand
 * class from what the target cell holds. The Correct methods keep the sheet index and cell
 * coordinates in step when sheets, rows or columns are inserted or removed.
 */
using System;
using System.Text;
using System.IO;

namespace  C1.ZenraFen.Tokens
{
	/// <summary>
	///  ref3d
    ///      =unionList (comma-concatenated reference tokens like ref ref_err ref3d ref_err3d)
    ///      |ExpNref
    ///      |exp3d
    ///      |NextBiffXRef
	/// </summary>
	/// <remarks>additional tokens
	///      exp3d=fCol fRw comLinkRef [rgbJou]
    ///      ExpNref=fCol fRw rgce
    ///      unionList=rgbJou2
    ///      NextBiffXRef = Ref3d ExpNref ref3d ExpNref ExpNref
	/// </remarks>
	internal class Reference3DToken:Operand3dToken
	{
		int		_idxSheet;
		int		_row		= -1;
		int		_col		= -1;
		XLReferenceType	_refRow		= XLReferenceType.Relative;
		XLReferenceType _refColumn	= XLReferenceType.Relative;

		public Reference3DToken( C1XLBook book ):base( book )
		{
            SheetIndex  = -1;
            Row         = -1;
            Column      = -1;
            RowRef      = XLReferenceType.Relative;
            ColumnRef   = XLReferenceType.Relative;
       
            ParamClass  = ParamClassType.Ref;
		}

        public Reference3DToken(C1XLBook book, string sheetName, string cellRef)
            : base(book)
        {
            // An unknown sheet name throws here, before the cell text is parsed.
            SheetIndex = book.Sheets.IndexOf(sheetName);
            if (SheetIndex == -1)
                throw new IndexOutOfRangeException(sheetName);
   
            CellReference cr = new CellReference(cellRef, book.ReferenceMode);
            Row = cr.Row;
            Column = cr.Column;
            RowRef = cr.RowRef;
            ColumnRef = cr.ColumnRef;

            // ParamClass is still None from the base constructor at this point, so this call picks
            // the class from the target cell.
            SetParamClass();
        }

		#region Public Properties

		public int SheetIndex {
			get {
				return _idxSheet;
			}
			set {
				_idxSheet = value;
			}
		}

		public int Row {
			get {
				return _row;
			}
			set {
				_row = value;
			}
		}

		public int Column {
			get {
				return _col;
			}
			set {
				_col = value;
			}
		}

		public XLReferenceType RowRef {
			get {
				return _refRow;
			}
			set {
				_refRow = value;
			}
		}

		public XLReferenceType ColumnRef {
			get {
				return _refColumn;
			}
			set {
				_refColumn = value;
			}
		}

		internal Int16 ExtSheetIndex
		{
			get;
			set;
		}

		#endregion

		/// <summary>
		/// Identifier byte, two-byte external-sheet index, row word and column word: 1 + 2 + 2 + 2
		/// = 7 bytes.
		/// </summary>
		public override int Length {
			get {
				return 7;
			}
		}

		public override TokenType Identifier {
			get {
				return TokenType.Ref3d;
			}
		}

		public override void Read( BinaryReader br ) {
			base.Read( br );
			// Read ext sheet reference
			ushort idxExtSheets = br.ReadUInt16();
			SheetIndex = BiffExtSheet.GetExtSheet( Book, idxExtSheets ).FirstIndex;
			// Read references
			Row = br.ReadUInt16();
			//read attributed column
			ushort aCol = br.ReadUInt16();
			//extract column
			Column = aCol & 0x3FFF;
			// Bit 15 of the column word is the row flag and bit 14 the column flag; the column
			// itself is the low 14 bits.
			RowRef = (XLReferenceType)( (byte)( ( aCol & 0x8000 ) >> 15 ) );
			ColumnRef = (XLReferenceType)( (byte)( ( aCol & 0x4000 ) >> 14 ) );
		}

		public override void Write(System.IO.BinaryWriter bw) {
			SetParamClass();
			base.Write( bw );
			// ExtSheetIndex is written as is; Read leaves it unset, so it must be assigned before
			// writing.
			bw.Write( ExtSheetIndex );
			// write std. attrs
			ushort attrFlags = 0x0000;
			if ( RowRef == XLReferenceType.Relative )
				attrFlags |= 0x8000;
			if ( ColumnRef == XLReferenceType.Relative )
				attrFlags |= 0x4000;
			// write references
			bw.Write( (ushort)Row );
			// A Relative row or column sets its flag bit; the column must stay within 0..0x3FFF or
			// it would overwrite the flags.
			attrFlags |= (ushort)Column;
			bw.Write( attrFlags );
		}

		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			if ( SheetIndex >= 0 ) {
				XLSheet fs = Book.Sheets[SheetIndex];
				sb.Append( XLCellRange.GetName( fs.Name ) );
				sb.Append( '!' );
			}
			CellReference r = new CellReference( Row, Column, RowRef, ColumnRef );
			sb.Append( r.ToString() );
			return sb.ToString();
		}

		internal override void SheetCorrect( XLSheet sheet, int delta ) {
			if ( (Object) sheet == null || delta == 0 )
				return;
			// A change at or before the referenced sheet shifts it: index 3 with a sheet inserted
			// at index 1 and delta 1 becomes 4.
			if ( Book.Sheets.IndexOf( sheet ) <= SheetIndex )
				SheetIndex += delta;
		}

		internal override void RowCorrect( XLSheet sheet, int row, int delta ) {
			if ( (Object) sheet == null || row < 0 || delta == 0 )
				return;
			// Check in current range
			if (Book.Sheets.IndexOf( sheet ) != SheetIndex )
				return;
			// Only the referenced sheet counts: a change at row 5 with delta 2 moves row 7 to 9
			// and leaves row 4 alone.
			if ( row <= _row )
				_row += delta;
		}

		internal override void ColumnCorrect( XLSheet sheet, int col, int delta ) {
			if ( (Object) sheet == null || col < 0 || delta == 0 )
				return;
			// Check in current range
			if (Book.Sheets.IndexOf( sheet ) != SheetIndex )
				return;
			if ( col <= _col )
				_col += delta;
		}

        /// <summary>
        /// Keeps any class already set; otherwise it starts from Ref and inspects the referenced
        /// cell. A stored formula decides the class from its tokens, a plain value or a missing
        /// cell on an existing sheet gives Value, and anything else stays Ref.
        /// </summary>
        protected void SetParamClass()
        {
            if (ParamClass != ParamClassType.None)
                return;

            ParamClass = ParamClassType.Ref;
            XLSheet sheet = null;
            if (SheetIndex >= 0 && SheetIndex < Book.Sheets.Count)
                sheet = Book.Sheets[SheetIndex];

            XLCell cell = sheet != null ? sheet.GetCell(Row, Column) : null;
            if (cell != null && cell._formula != null)
            {
                ParamClassType exclusive = ParamClassType.None;
                Token[] tokens = cell._formula.Tokens;
                // The first differing class sets the result, and ChildCount skips that token's
                // subtree. A token matching the current class changes it only if it is an
                // expression token, which gives Value. A second differing class stops the scan
                // with Ref.
                for (int i = 0; i < tokens.Length;i++ )
                {
                    if (tokens[i].ParamClass == exclusive)
                    {
                        if (tokens[i] is ExpressionToken)
                            exclusive = ParamClassType.Value;
                    }
                    else
                    {
                        if (exclusive != ParamClassType.None)
                        {
                            exclusive = ParamClassType.Ref;
                            break;
                        }
                        exclusive = tokens[i].ParamClass;
                        i += tokens[i].ChildCount;
                    }
                }
                ParamClass = exclusive != ParamClassType.None ? exclusive : ParamClassType.Ref;
            } else if (cell != null && cell._value != null)
                ParamClass = ParamClassType.Value;
            else if (sheet != null && cell == null)
                ParamClass = ParamClassType.Value;
        }
	}
}
