/*
 * Models a formula token that refers to one cell on one sheet, held as sheet index, row, column
 * and the two relative/absolute modes. It reads and writes a 7-byte binary form with the column
 * and both mode flags packed into one word. Before writing, it settles its operand class from the
 * target cell. It prints itself as sheet-qualified text and follows sheet, row and column
 * insertions. Several properties hide Token members with other types: EncodedHeader is the column,
 * MinimumFormat the row mode and IsOperator the column mode.
 */
using System;
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

/// <summary>
/// Represents a 3d reference token that consists in a sheet index and area that may contain
/// relative parts.
/// </summary>
internal class Ref3dToken : ExternalBaseToken
{
  private int _extSheetIndex, _row1, _col1;
  private XLReferenceType _colMode, _rowMode;
  /// <summary>
  /// WriteBody writes this value as it stands; it is kept separately from _extSheetIndex.
  /// </summary>
  private short _externIndex;

  public Ref3dToken(C1XLBook owner)
    : base(owner)
  {
    // -1 marks sheet, row and column as unset. The class starts as Reference, which makes
    // ResolveClass return at once.
    _extSheetIndex = _col1 = _row1 = -1;
    _colMode = _rowMode = XLReferenceType.Relative;

    TokenClass = PtgClass.Reference;
  }

  public Ref3dToken(C1XLBook owner, string sheet, string reference)
    : base(owner)
  {
    // An unknown sheet name throws IndexOutOfRangeException carrying the name.
    _extSheetIndex = owner.Sheets.IndexOf(sheet);
    if (_extSheetIndex == -1)
      throw new IndexOutOfRangeException(sheet);

    CellReference reference1 = new CellReference(reference, owner.ReferenceMode);
    _row1 = reference1.Row;
    _col1 = reference1.Column;
    _rowMode = reference1.RowMode;
    _colMode = reference1.ColumnMode;

    ResolveClass();
  }

  #region Public properties

  public int SheetIndex
  {
    get { return _extSheetIndex; }
    set { _extSheetIndex = value; }
  }

  public int Row
  {
    get { return _row1; }
    set { _row1 = value; }
  }

  public new int EncodedHeader
  {
    get { return _col1; }
    set { _col1 = value; }
  }

  public new XLReferenceType MinimumFormat
  {
    get { return _rowMode; }
    set { _rowMode = value; }
  }

  public new XLReferenceType IsOperator
  {
    get { return _colMode; }
    set { _colMode = value; }
  }

  internal short ExternIndex
  {
    get { return _externIndex; }
    set { _externIndex = value; }
  }

  #endregion

  #region Protected members
  /// <summary>
  /// Verifies TokenClass value based on value of argument attributes
  /// </summary>
  protected void ResolveClass()
  {
    // Runs only while the class is still Default, so a class set earlier is kept.
    if (TokenClass != PtgClass.Default)
      return;

    // Reference remains the result when the sheet index is out of range.
    TokenClass = PtgClass.Reference;

    XLSheet sheet = null;
    if (_extSheetIndex >= 0 && _extSheetIndex < Book.Sheets.Count)
      sheet = Book.Sheets[_extSheetIndex];

    XLCell cell = sheet != null ? sheet.GetCell(_row1, _col1) : null;

    if (cell != null && cell.ParsedFormula != null)
    {
      PtgClass classToSet = PtgClass.Default;
      Token[] tokens = cell.ParsedFormula.Tokens;

      // Scans the target cell's formula. The first non-Default class becomes the candidate, and
      // that token's children are skipped by TotalLength. A later token of another class forces
      // Reference, and a SharedFormulaToken seen while the candidate is still Default makes it
      // Value.
      for (int i = 0; i < tokens.Length; i++)
      {
        if (tokens[i].TokenClass == classToSet)
        {
          if (tokens[i] is SharedFormulaToken)
            classToSet = PtgClass.Value;
        }
        else if (classToSet != PtgClass.Default)
        {
          classToSet = PtgClass.Reference;
          break;
        }
        else
        {
          classToSet = tokens[i].TokenClass;
          i += tokens[i].TotalLength;
        }
      }
      // A scan that found no class also gives Reference.
      TokenClass = classToSet != PtgClass.Default ? classToSet : PtgClass.Reference;
    }
    else if (cell != null && cell.Value != null)
    {
      // A plain value, or a sheet with no cell at that position, makes the class Value.
      TokenClass = PtgClass.Value;
    }
    else if (sheet != null && cell == null)
    {
      TokenClass = PtgClass.Value;
    }
  }
  #endregion

  #region Overrides
  public override int ByteSize
  {
    // One header byte, the 2-byte extern index, a 2-byte row and a 2-byte column word.
    get { return 7; }
  }

  public override TokenType Kind
  {
    get { return TokenType.Ref3d; }
  }

  public override void ReadBody(System.IO.BinaryReader reader)
  {
    base.ReadBody(reader);

    // Only the first sheet of the resolved XTI entry is kept.
    _extSheetIndex = ExternSheet.ReadFromXTI(Book, reader.ReadUInt16()).SheetIndex1;
    _row1 = reader.ReadUInt16();
    ushort colinfo1 = reader.ReadUInt16();

    // The column is the low 14 bits, and bits 15 and 14 give row and column mode; 0x8003 means
    // column 3 with row mode bit 1.
    _col1 = colinfo1 & 0x3FFF;
    _rowMode = (XLReferenceType)((colinfo1 & 0x8000) >> 15);
    _colMode = (XLReferenceType)((colinfo1 & 0x4000) >> 14);
  }

  public override void WriteBody(System.IO.BinaryWriter writer)
  {
    // Settles TokenClass before base.WriteBody runs.
    ResolveClass();

    base.WriteBody(writer);

    writer.Write(ExternIndex);

    ushort colinfo1 = 0x00;

    if (_rowMode == XLReferenceType.Relative)
      colinfo1 |= (ushort)(1 << 15);

    if (_colMode == XLReferenceType.Relative)
      colinfo1 |= (ushort)(1 << 14);

    writer.Write((ushort)_row1);

    // The column is ORed in without masking, so it must stay below 0x4000 to leave the flag bits
    // intact.
    colinfo1 |= (ushort)_col1;
    writer.Write(colinfo1);
  }

  public override string ToString()
  {
    System.Text.StringBuilder builder = new System.Text.StringBuilder();

    // The sheet prefix is printed only when a sheet index is set.
    if (_extSheetIndex >= 0)
    {
      XLSheet sheet = Book.Sheets[_extSheetIndex];
      builder.Append(XLCellRange.SheetNameForFormula(sheet.Name, true));
      builder.Append('!');
    }

    CellReference reference = new CellReference(_row1, _col1, _rowMode, _colMode);
    builder.Append(reference.ToString());

    return builder.ToString();
  }

  internal override void ShiftSheetIndex(XLSheet sheet, int insertedIndex)
  {
    if (sheet == null || insertedIndex == 0)
      return;

    // A sheet inserted at or before the referenced one moves its index by insertedIndex.
    if (Book.Sheets.IndexOf(sheet) <= _extSheetIndex)
      _extSheetIndex += insertedIndex;
  }

  internal override void OnRowsInserted(XLSheet sheet, int start, int count)
  {
    if (sheet == null || start < 0 || count == 0 || Book.Sheets.IndexOf(sheet) != _extSheetIndex)
      return;

    // An insertion at or above the row moves it down. Row 5 with 2 rows inserted at 5 becomes 7;
    // with the insertion at 6 it stays 5.
    if (start <= _row1)
      _row1 += count;
  }

  internal override void OnColumnsInserted(XLSheet sheet, int start, int count)
  {
    if (sheet == null || start < 0 || count == 0 || Book.Sheets.IndexOf(sheet) != _extSheetIndex)
      return;

    if (start <= _col1)
      _col1 += count;
  }
  #endregion
}
