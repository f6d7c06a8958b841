/*
 * Models a formula token that refers to a rectangular cell area on one sheet or across a span of
 * sheets. It extends Ref3dToken, which keeps the first sheet and first corner, and adds the last
 * sheet, the last corner and the last corner's row and column modes. The token can be built from
 * text, read from or written to an 11-byte binary form, printed back as text, and kept in step
 * when sheets, rows or columns are inserted. Several members hide inherited ones of other types,
 * so base.X and X can refer to different fields.
 */
using System;
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

/// <summary>
/// Represents a 3d reference for an area that consists in sheet index and coordinates of the area corners.
/// </summary>
internal class Area3dToken : Ref3dToken
{
  /// <summary>
  /// _extSheetIndex1 is the last sheet of the span, read through LastSheetIndex. _row2 and _col2
  /// are the last corner, read through LastRow and LastColumn.
  /// </summary>
  private int _row2, _col2, _extSheetIndex1;
  /// <summary>
  /// Row and column modes of the last corner, exposed through the hiding properties Row and
  /// EncodedHeader.
  /// </summary>
  private XLReferenceType _colMode2, _rowMode2;

  public Area3dToken(C1XLBook owner)
    : base(owner)
  {
    // Marks the first row, first column and last sheet as unset with -1; LastRow and LastColumn
    // stay 0.
    base.Row = base.EncodedHeader = LastSheetIndex = -1;
    base.MinimumFormat = IsOperator = XLReferenceType.Relative;
  }

  public Area3dToken(C1XLBook owner, string qualifiedReference)
    : base(owner)
  {
    AreaReference absref;
    string sheet;
    // Only text containing ':' is parsed; without one the token keeps the base defaults. For
    // 'Sheet1!A1:B2' the second part has no '!', so the whole text is parsed at once and both
    // corners come from its AreaRef. For 'Sheet1!A1:Sheet3!C4' the text is cut to 'Sheet1!A1', and
    // the second part fills the last sheet and corner.
    int colon = qualifiedReference.IndexOf(':');

    if (colon > 0)
    {
      string part2 = qualifiedReference.Substring(colon + 1);
      bool bothParts = part2.IndexOf('!') > 0;

      if (bothParts)
        qualifiedReference = qualifiedReference.Substring(0, colon);

      // ParseQualifiedReference returns true only when a sheet name precedes '!', so an
      // unqualified text sets nothing here.
      if (ParseQualifiedReference(owner, qualifiedReference, out sheet, out absref))
      {
        // The last sheet starts equal to the first, so a single-sheet reference spans one sheet;
        // IndexOf gives -1 for an unknown name.
        SheetIndex = LastSheetIndex = owner.Sheets.IndexOf(sheet);
        base.Row = absref.AreaRef[0].Row;
        base.EncodedHeader = absref.AreaRef[0].Column;
        base.MinimumFormat = absref.AreaRef[0].RowMode;
        IsOperator = absref.AreaRef[0].ColumnMode;
        // The last corner is set here only when the parsed area has a second corner.
        if (absref.AreaRef.Length > 1)
        {
          this.LastRow = absref.AreaRef[1].Row;
          this.LastColumn = absref.AreaRef[1].Column;
          this.Row = absref.AreaRef[1].RowMode;
          this.EncodedHeader = absref.AreaRef[1].ColumnMode;
        }
      }

      if (bothParts && ParseQualifiedReference(owner, part2, out sheet, out absref))
      {
        LastSheetIndex = owner.Sheets.IndexOf(sheet);
        this.LastRow = absref.AreaRef[0].Row;
        this.LastColumn = absref.AreaRef[0].Column;
        this.Row = absref.AreaRef[0].RowMode;
        this.EncodedHeader = absref.AreaRef[0].ColumnMode;
      }
    }

    // MinimumFormat here is the cell count, so this condition needs an area of more than one cell
    // with both first-corner modes relative.
    if (MinimumFormat > 1 && base.MinimumFormat == XLReferenceType.Relative && IsOperator == XLReferenceType.Relative)
      TokenClass = PtgClass.Reference;
  }

  /// <summary>
  /// Splits on '!' and parses the part after it, or the whole text, as an area in the book's
  /// reference mode. Returns true only when a non-empty sheet name was present.
  /// </summary>
  private bool ParseQualifiedReference(C1XLBook owner, string qualifiedReference, out string sheet, out AreaReference absref)
  {
    string[] parts = qualifiedReference.Split(new char[] { '!' });
    sheet = string.Empty;

    if (parts.Length == 1)
    {
      absref = new AreaReference(parts[0], owner.ReferenceMode);
    }
    else
    {
      sheet = parts[0];
      absref = new AreaReference(parts[1], owner.ReferenceMode);
    }
    return !string.IsNullOrEmpty(sheet);
  }

  public int LastSheetIndex
  {
    get { return _extSheetIndex1; }
    set { _extSheetIndex1 = value; }
  }

  public int LastRow
  {
    get { return _row2; }
    set { _row2 = value; }
  }

  public int LastColumn
  {
    get { return _col2; }
    set { _col2 = value; }
  }

  public new XLReferenceType Row
  {
    get { return _rowMode2; }
    set { _rowMode2 = value; }
  }

  public new XLReferenceType EncodedHeader
  {
    get { return _colMode2; }
    set { _colMode2 = value; }
  }

  /// <summary>
  /// The number of cells specified by operand.
  /// </summary>
  public new int MinimumFormat
  {
    get
    {
      // Multiplies rows spanned by columns spanned; for rows 2..4 and columns 1..3 it gives 3 * 3
      // = 9.
      return (_row2 - base.Row + 1) * (_col2 - base.EncodedHeader + 1);
    }
  }

  public override int ByteSize
  {
    // One header byte, the 2-byte extern index, two 2-byte rows and two 2-byte column words.
    get { return 11; }
  }

  public override TokenType Kind
  {
    get { return TokenType.Area3d; }
  }

  public override void ReadBody(System.IO.BinaryReader reader)
  {
    // Takes the class from the header byte itself. ExternSheet.ReadFromXTI then resolves the
    // extern index into the first and last sheets.
    SetTokenClass(reader.ReadByte());
    ExternSheet info = ExternSheet.ReadFromXTI(Book, reader.ReadUInt16());
    SheetIndex = info.SheetIndex1;
    LastSheetIndex = info.SheetIndex2;
    base.Row = reader.ReadUInt16();
    LastRow = reader.ReadUInt16();
    ushort colinfo1 = reader.ReadUInt16();
    ushort colinfo2 = reader.ReadUInt16();

    // The low 14 bits of each column word hold the column, bit 15 the row mode and bit 14 the
    // column mode; 0xC005 gives column 5 with both flag bits 1.
    base.EncodedHeader = colinfo1 & 0x3FFF;
    LastColumn = colinfo2 & 0x3FFF;

    base.MinimumFormat = (XLReferenceType)((colinfo1 & 0x8000) >> 15);
    IsOperator = (XLReferenceType)((colinfo1 & 0x4000) >> 14);
    Row = (XLReferenceType)((colinfo2 & 0x8000) >> 15);
    EncodedHeader = (XLReferenceType)((colinfo2 & 0x4000) >> 14);
  }

  public override void WriteBody(System.IO.BinaryWriter writer)
  {
    ResolveClass();
    // The cast reaches Token's header byte, which is hidden here by the mode property
    // EncodedHeader.
    writer.Write(((Token)this).EncodedHeader);
    // Writes the stored ExternIndex, not SheetIndex or LastSheetIndex.
    writer.Write((ushort)ExternIndex);

    ushort colinfo1 = 0x00;
    ushort colinfo2 = 0x00;

    // Each flag bit is set when its mode is Relative.
    if (base.MinimumFormat == XLReferenceType.Relative)
      colinfo1 |= (ushort)(1 << 15);

    if (IsOperator == XLReferenceType.Relative)
      colinfo1 |= (ushort)(1 << 14);

    if (Row == XLReferenceType.Relative)
      colinfo2 |= (ushort)(1 << 15);

    if (EncodedHeader == XLReferenceType.Relative)
      colinfo2 |= (ushort)(1 << 14);

    writer.Write((ushort)base.Row);
    // The last row is clamped to the book's last row index; the first row is written unchanged.
    writer.Write((ushort)Math.Min(Book.MaxRowCount - 1, (ushort)LastRow));

    colinfo1 |= (ushort)base.EncodedHeader;
    // The column is ORed into the flag bits, so it must fit in 14 bits. The last column is clamped
    // to the book's column limit.
    colinfo2 |= (ushort)Math.Min(Book.MaxColumnCount - 1, (ushort)LastColumn);

    writer.Write(colinfo1);
    writer.Write(colinfo2);
  }

  public override string ToString()
  {
    System.Text.StringBuilder builder = new System.Text.StringBuilder();

    // With a sheet set, prints 'First:Last!', or only 'First!' when both indices match. Without a
    // sheet, only the two corners are printed.
    if (SheetIndex != -1)
    {
      builder.Append(XLCellRange.SheetNameForFormula(Book.Sheets[SheetIndex].Name, true));

      if (LastSheetIndex != SheetIndex)
      {
        builder.Append(':');
        builder.Append(XLCellRange.SheetNameForFormula(Book.Sheets[LastSheetIndex].Name, true));
      }
      builder.Append('!');
    }

    CellReference absref = new CellReference(base.Row, base.EncodedHeader, base.MinimumFormat, IsOperator);
    builder.Append(absref.ToString());
    builder.Append(':');
    absref = new CellReference(LastRow, LastColumn, Row, EncodedHeader);
    builder.Append(absref.ToString());

    return builder.ToString();
  }

  /// <summary>
  /// Shifts the last sheet when the inserted sheet is at or before it, then lets the base shift the
  /// first sheet by the same rule.
  /// </summary>
  internal override void ShiftSheetIndex(XLSheet sheet, int insertedIndex)
  {
    if (sheet == null || insertedIndex == 0)
      return;

    if (Book.Sheets.IndexOf(sheet) <= _extSheetIndex1)
      _extSheetIndex1 += insertedIndex;

    base.ShiftSheetIndex(sheet, insertedIndex);
  }

  internal override void OnRowsInserted(XLSheet sheet, int start, int count)
  {
    if (sheet == null || start < 0 || count == 0)
      return;

    int index = Book.Sheets.IndexOf(sheet);
    // Ignores insertions on sheets outside the inclusive span from SheetIndex to the last sheet.
    if (index < SheetIndex || index > _extSheetIndex1)
      return;

    // The base applies its own test, which adjusts the first row only when the sheet is the first
    // sheet.
    base.OnRowsInserted(sheet, start, count);

    // An insertion at or above the last row moves it down. For rows 2..5 with 3 rows inserted at
    // 4, the last row becomes 8 and the first stays 2.
    if (start <= _row2)
      _row2 += count;
  }

  internal override void OnColumnsInserted(XLSheet sheet, int start, int count)
  {
    if (sheet == null || start < 0 || count == 0)
      return;

    int index = Book.Sheets.IndexOf(sheet);
    if (index < SheetIndex || index > _extSheetIndex1)
      return;

    base.OnColumnsInserted(sheet, start, count);

    // Same rule for columns: a start at or left of the last column widens the area by count.
    if (start <= _col2)
      _col2 += count;
  }
}
