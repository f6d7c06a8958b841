/*
 * Defines the tokens of a parsed spreadsheet formula: function calls, inline arrays, named and
 * external names, cell and area references, memory sub-expression markers and error references.
 * Each token reports its TokenType and a ByteSize, reads and writes its body with a BinaryReader
 * or BinaryWriter, and gives back formula text through ToString. Reference tokens share the owning
 * C1XLBook for its named ranges, sheets, reference mode and row and column limits. They move
 * themselves when rows or columns are inserted, and through CopyShifted they build RefNToken or
 * AreaNToken copies whose relative parts are offsets from a base cell. ArrayToken keeps its
 * constants apart from its fixed body: ReadValues and WriteValues handle them in their own step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

/// <summary>
/// Token for a function with a fixed argument count: the body holds only a 16-bit function number
/// after the base part.
/// </summary>
internal class FuncToken : FuncTokenBase
{
    public FuncToken(C1XLBook book)
      : base(book)
    {
    }

    /// <summary>
    /// Looks the name up in the function table; for an unknown name FunctionItem stays UNKNOWN and
    /// TokenClass keeps whatever the base set, so no return type is applied.
    /// </summary>
    public FuncToken(C1XLBook book, string tName)
      : base(book)
    {
      this.FunctionItem = FuncTokenBase.FindFunction(tName);
      if (this.FunctionItem == FuncItemType.UNKNOWN)
        return;
      FunctionEntry functionAttributes = FuncTokenBase.GetFunctionEntry(this.FunctionItem);
      if (functionAttributes.IsUnknown)
        return;
      this.TokenClass = functionAttributes.ReturnType;
    }

    public override int ByteSize
    {
      get
      {
        return 3;
      }
    }

    public override TokenType TokenType
    {
      get
      {
        return TokenType.Func;
      }
    }

    public override void ReadBody(BinaryReader r)
    {
      base.ReadBody(r);
      // The 16-bit value is cast straight to FuncItemType with no check, so a number outside the
      // table still yields a token.
      this.FunctionItem = (FuncItemType) r.ReadInt16();
    }

    public override void WriteBody(BinaryWriter w)
    {
      base.WriteBody(w);
      w.Write((short) this.FunctionItem);
    }
}

/// <summary>
/// Token for a function called with a variable number of arguments; the count is stored in the body
/// ahead of the function number.
/// </summary>
internal class FuncVarToken : FuncTokenBase
{
    /// <summary>
    /// Count given at construction or read from the body; it is persisted as one byte, so only its
    /// low 8 bits survive a write (300 is written as 44).
    /// </summary>
    private int argumentCount;

    public FuncVarToken(C1XLBook book)
      : base(book)
    {
    }

    public FuncVarToken(C1XLBook book, string tName, int tArgs)
      : base(book)
    {
      this.argumentCount = tArgs;
      this.FunctionItem = FuncTokenBase.FindFunction(tName);
      if (this.FunctionItem == FuncItemType.UNKNOWN)
        return;
      FunctionEntry functionAttributes = FuncTokenBase.GetFunctionEntry(this.FunctionItem);
      // A known function whose entry lists no argument types leaves TokenClass unchanged, unlike
      // FuncToken, which only needs a known entry.
      if (functionAttributes.IsUnknown || functionAttributes.ArgTypes == null || functionAttributes.ArgTypes.Length == 0)
        return;
      // The token takes its class from the return type, as FuncToken does.
      this.TokenClass = functionAttributes.ReturnType;
    }

    public override int ByteSize
    {
      get
      {
        return 4;
      }
    }

    public override int ArgumentCount
    {
      get
      {
        return this.argumentCount;
      }
    }

    public override TokenType TokenType
    {
      get
      {
        return TokenType.FuncVar;
      }
    }

    public override void ReadBody(BinaryReader r)
    {
      base.ReadBody(r);
      // Order matters: one count byte comes first, then the 16-bit function number, mirroring
      // WriteBody.
      this.argumentCount = (int) r.ReadByte();
      this.FunctionItem = (FuncItemType) r.ReadInt16();
    }

    public override void WriteBody(BinaryWriter w)
    {
      base.WriteBody(w);
      w.Write((byte) this.argumentCount);
      w.Write((short) this.FunctionItem);
    }
}

/// <summary>
/// Common base for the non-function tokens below; it adds nothing to Token beyond the book-taking
/// constructor.
/// </summary>
internal abstract class FormulaTokenBase : Token
{
    public FormulaTokenBase(C1XLBook book)
      : base(book)
    {
    }
}

/// <summary>
/// Inline array constant. Its fixed body carries no data; the values live in a row-major list that
/// ReadValues and WriteValues handle separately from ReadBody and WriteBody.
/// </summary>
internal class ArrayToken : FormulaTokenBase
{
    private List<object> values;
    private int rowCount;
    private int columnCount;
    /// <summary>
    /// Accepts an optional leading minus and either digits or a fraction with a leading dot, such
    /// as "12", "-3.5" or ".25"; "+1", "1." and "1e5" do not match and are kept as strings.
    /// </summary>
    private static Regex numberPattern = new Regex("^-?(\\d+|\\d*\\.\\d+)$", RegexOptions.Singleline);

    public ArrayToken(C1XLBook book)
      : base(book)
    {
      // A new array starts as 1 by 1 with no values, so AddValue must be called before ToString or
      // WriteValues index into the list.
      this.TokenClass = PtgClass.Array;
      this.values = new List<object>();
      this.ColumnCount = 1;
      this.RowCount = 1;
    }

    public int RowCount
    {
        get
        {
            return rowCount;
        }
        set
        {
            rowCount = value;
        }
    }

    public int ColumnCount
    {
        get
        {
            return columnCount;
        }
        set
        {
            columnCount = value;
        }
    }

    public override TokenType TokenType
    {
      get
      {
        return TokenType.Array;
      }
    }

    public override int ByteSize
    {
      get
      {
        return 8;
      }
    }

    public override void ReadBody(BinaryReader r)
    {
      base.ReadBody(r);
      // Skips the seven filler bytes that WriteBody emits, keeping the stream aligned with the
      // next token.
      r.BaseStream.Position += 7L;
    }

    public override void WriteBody(BinaryWriter w)
    {
      base.WriteBody(w);
      // Writes a one followed by six zero bytes, the same seven bytes that ReadBody skips.
      w.Write((byte) 1);
      for (int index = 0; index < 6; ++index)
        w.Write((byte) 0);
    }

    /// <summary>
    /// Renders rows split by ';' and columns by ','; the list must hold at least RowCount *
    /// ColumnCount entries or indexing throws.
    /// </summary>
    public override string ToString()
    {
      StringBuilder stringBuilder = new StringBuilder();
      stringBuilder.Append('{');
      for (int index1 = 0; index1 < this.RowCount; ++index1)
      {
        if (index1 > 0)
          stringBuilder.Append(';');
        for (int index2 = 0; index2 < this.ColumnCount; ++index2)
        {
          if (index2 > 0)
            stringBuilder.Append(',');
          // Row-major index: with 3 columns, row 1 column 2 is entry 1 * 3 + 2 = 5.
          int index3 = index1 * this.ColumnCount + index2;
          stringBuilder.Append(this.values[index3]);
        }
      }
      stringBuilder.Append('}');
      return stringBuilder.ToString();
    }

    /// <summary>
    /// Classifies one textual element and appends it, so elements must be added in row-major order.
    /// Booleans match in any letter case; error names must match exactly. A null argument throws on
    /// ToLower.
    /// </summary>
    public void AddValue(string tS)
    {
      if (tS.ToLower().Equals("true"))
      {
        this.values.Add((object) true);
      }
      else
      {
        if (tS.ToLower().Equals("false"))
        {
          this.values.Add((object) false);
        }
        else
        {
          // Numbers are parsed with the invariant culture, so "1.5" means one and a half whatever
          // the current locale.
          if (numberPattern.IsMatch(tS))
          {
            this.values.Add((object) System.Convert.ToDouble(tS, CultureInfo.InvariantCulture));
          }
          else
          {
            // Each recognized error name is stored as a byte, which WriteValue later writes with
            // the error type marker 16 rather than as text.
            switch (tS)
            {
              case "NULL":
                this.values.Add((object) (byte) 0);
                return;
              case "DIV":
                this.values.Add((object) (byte) 7);
                return;
              case "VALUE":
                this.values.Add((object) (byte) 15);
                return;
              case "REF":
                this.values.Add((object) (byte) 23);
                return;
              case "NAME":
                this.values.Add((object) (byte) 29);
                return;
              case "NUM":
                this.values.Add((object) (byte) 36);
                return;
              case "N/A":
                this.values.Add((object) (byte) 42);
                return;
            }
            // An empty string becomes a null entry, which WriteValue writes as the empty constant
            // type 0.
            if (!string.IsNullOrEmpty(tS))
              this.values.Add((object) tS);
            else
              this.values.Add((object) null);
          }
        }
      }
    }

    /// <summary>
    /// Reads the dimension header, then one typed value per cell until the grid is full or an
    /// unknown type stops the loop.
    /// </summary>
    internal void ReadValues(BinaryReader r)
    {
      // Both sizes are stored minus one: a column byte of 2 and a row value of 0 give a 3 by 1
      // array of 3 values.
      this.ColumnCount = (int) r.ReadByte() + 1;
      this.RowCount = (int) r.ReadUInt16() + 1;
      for (int index = 0; index < this.ColumnCount * this.RowCount; ++index)
      {
        if (!this.ReadValue(index, r))
          break;
      }
    }

    /// <summary>
    /// Reads one type byte and its payload and appends the result; returns false for an
    /// unrecognized type so the caller stops. The index argument is not used.
    /// </summary>
    internal bool ReadValue(int i, BinaryReader r)
    {
      object obj1 = (object) null;
      switch ((ConstantType) r.ReadByte())
      {
        case ConstantType.Empty:
          // An empty constant still has an 8-byte payload, which is skipped; null is appended.
          r.BaseStream.Position += 8L;
          break;
        case ConstantType.Number:
          obj1 = (object) r.ReadDouble();
          break;
        case ConstantType.String:
          obj1 = (object) this.ReadString(r);
          break;
        case ConstantType.Boolean:
          obj1 = (object) r.ReadBoolean();
          // Boolean and error values use one byte of their 8-byte payload; the remaining 7 are
          // skipped.
          r.BaseStream.Position += 7L;
          break;
        case ConstantType.Error:
          obj1 = (object) r.ReadByte();
          r.BaseStream.Position += 7L;
          break;
        // For an unknown type only 4 bytes are skipped and nothing is added, so later values may
        // fall short of RowCount * ColumnCount.
        default:
          r.BaseStream.Position += 4L;
          return false;
      }
      this.values.Add(obj1);
      return true;
    }

    /// <summary>
    /// Writes sizes minus one, the inverse of ReadValues, then every cell in row-major order.
    /// </summary>
    internal void WriteValues(BinaryWriter w)
    {
      w.Write((byte) (this.ColumnCount - 1));
      w.Write((ushort) (this.RowCount - 1));
      for (int i = 0; i < this.ColumnCount * this.RowCount; ++i)
        this.WriteValue(i, w);
    }

    /// <summary>
    /// Type byte plus payload: 0 with 8 zero bytes for null, 1 with a double, 2 with a string, 4
    /// with a bool and 16 with an error byte, the last two padded to 8 bytes.
    /// </summary>
    internal void WriteValue(int i, BinaryWriter w)
    {
      object obj = this.values[i];
      if (obj == null)
      {
        w.Write((byte) 0);
        for (int index = 0; index < 8; ++index)
          w.Write((byte) 0);
      }
      else if (obj is double)
      {
        w.Write((byte) 1);
        w.Write((double) obj);
      }
      else if (obj is string)
      {
        w.Write((byte) 2);
        this.WriteString(w, (string) obj);
      }
      else if (obj is bool)
      {
        w.Write((byte) 4);
        w.Write((bool) obj);
        for (int index = 0; index < 7; ++index)
          w.Write((byte) 0);
      }
      else
      {
        // Values of any other type write nothing at all, not even a type byte.
        if (!(obj is byte))
          return;
        w.Write((byte) 16);
        w.Write((byte) obj);
        for (int index = 0; index < 7; ++index)
          w.Write((byte) 0);
      }
    }

    /// <summary>
    /// Reads the string straight from the underlying stream through a RecordReader, so the
    /// BinaryReader and the record reader share one position.
    /// </summary>
    private string ReadString(BinaryReader r)
    {
      return new RecordReader(r.BaseStream, (BiffFormat) 513).ReadString();
    }

    /// <summary>
    /// Encodes the string in the Biff8 form into a scratch stream and returns its length in bytes;
    /// passing a null writer only measures it.
    /// </summary>
    private int WriteString(BinaryWriter w, string tS)
    {
      int num = 0;
      using (MemoryStream memoryStream = new MemoryStream())
      {
        RecordWriter writer = new RecordWriter((Stream) memoryStream, -1L);
        writer.SetFormat(BiffFormat.Biff8);
        writer.WriteString(tS, true);
        writer.Flush();
        num = (int) memoryStream.Length;
        if (w != null)
          w.Write(memoryStream.ToArray());
      }
      return num;
    }

}

/// <summary>
/// Reference to a workbook-defined name, stored as a 1-based index into Book.NamedRanges.
/// </summary>
internal class NamedRangeToken : FormulaTokenBase
{
    private int nameIndex;

    /// <summary>
    /// The default index is -1; the NameIndex getter clamps it once a book is present.
    /// </summary>
    public NamedRangeToken(C1XLBook book)
      : this(book, -1, PtgClass.Reference)
    {
    }

    public NamedRangeToken(C1XLBook book, int nameIndex)
      : this(book, nameIndex, PtgClass.Reference)
    {
    }

    public NamedRangeToken(C1XLBook book, int nameIndex, PtgClass referenceType)
      : base(book)
    {
      this.NameIndex = nameIndex;
      TokenClass = referenceType;
    }

    /// <summary>
    /// With a book, the getter clamps to 1..NamedRanges.Count: with 4 names, -1 reads as 1 and 9
    /// reads as 4, and an empty list also yields 1. Without a book the raw value is returned.
    /// </summary>
    public int NameIndex
    {
      get
      {
        if (this.Book != null)
          return Math.Max(1, Math.Min(this.nameIndex, this.Book.NamedRanges.Count));
        return this.nameIndex;
      }
      set
      {
        this.nameIndex = value;
      }
    }

    public override TokenType TokenType
    {
      get
      {
        return TokenType.Name;
      }
    }

    public override int ByteSize
    {
      get
      {
        return 5;
      }
    }

    public override void ReadBody(BinaryReader r)
    {
      base.ReadBody(r);
      // Reads a 16-bit index, then skips two bytes that WriteBody writes as zero.
      this.NameIndex = (int) r.ReadUInt16();
      r.BaseStream.Position += 2L;
    }

    public override void WriteBody(BinaryWriter w)
    {
      base.WriteBody(w);
      // Writes the clamped getter value, not the raw field, so an out-of-range index is saved as
      // the nearest valid one.
      w.Write((ushort) this.NameIndex);
      w.Write((ushort) 0);
    }

    /// <summary>
    /// Uses the raw field, not the clamped property, so an out-of-range index gives empty text; a
    /// valid one is converted to a 0-based list position.
    /// </summary>
    public override string ToString()
    {
      if (this.nameIndex > 0 && this.nameIndex <= this.Book.NamedRanges.Count)
      {
        XLNamedRange namedRange = this.Book.NamedRanges[this.nameIndex - 1];
        string name = namedRange.Name;
        // Hidden names lose their first six characters before quoting; the name must be at least
        // that long or Substring throws.
        if (namedRange.IsHiddenName)
          name = name.Substring(6);
        return XLCellRange.QuoteName(name, true);
      }
      return string.Empty;
    }
}

/// <summary>
/// Reference to a single cell. EncodedHeader and MinimumFormat are reused here to hold the row and
/// column reference types.
/// </summary>
internal class CellRefToken : FormulaTokenBase
{
    private int row;
    private int column;
    private XLReferenceType rowReferenceType;
    private XLReferenceType columnReferenceType;

    /// <summary>
    /// Row and Column start at -1 and both parts are relative until set or read.
    /// </summary>
    public CellRefToken(C1XLBook book)
      : base(book)
    {
      this.Row = -1;
      this.Column = -1;
      this.EncodedHeader = XLReferenceType.Relative;
      this.MinimumFormat = XLReferenceType.Relative;
      this.TokenClass = PtgClass.Value;
    }

    /// <summary>
    /// Parses the text using the book's reference mode, so the same string may read differently
    /// when that mode changes.
    /// </summary>
    public CellRefToken(C1XLBook book, string tRef)
      : base(book)
    {
      CellReference reference = new CellReference(tRef, book.ReferenceMode);
      this.Row = reference.Row;
      this.Column = reference.Column;
      this.EncodedHeader = reference.RowReferenceType;
      this.MinimumFormat = reference.ColumnReferenceType;
      this.TokenClass = PtgClass.Value;
    }

    public int Row
    {
      get
      {
        return this.row;
      }
      set
      {
        this.row = value;
      }
    }

    public int Column
    {
      get
      {
        return this.column;
      }
      set
      {
        this.column = value;
      }
    }

    /// <summary>
    /// Hides the base member: holds the row's reference type, and is read and written through bit
    /// 15 of the column word.
    /// </summary>
    public new XLReferenceType EncodedHeader
    {
      get
      {
        return this.rowReferenceType;
      }
      set
      {
        this.rowReferenceType = value;
      }
    }

    /// <summary>
    /// Hides the base member: holds the column's reference type, stored in bit 14 of the column
    /// word.
    /// </summary>
    public new XLReferenceType MinimumFormat
    {
      get
      {
        return this.columnReferenceType;
      }
      set
      {
        this.columnReferenceType = value;
      }
    }

    public override int ByteSize
    {
      get
      {
        return 5;
      }
    }

    public override TokenType TokenType
    {
      get
      {
        return TokenType.Ref;
      }
    }

    public override void ReadBody(BinaryReader r)
    {
      base.ReadBody(r);
      // The second word packs the column into its low 14 bits (mask 16383) with the two
      // reference-type flags in bits 15 and 14.
      this.Row = (int) r.ReadUInt16();
      int num = (int) r.ReadUInt16();
      this.Column = num & 16383;
      this.EncodedHeader = (XLReferenceType) ((num & 32768) >> 15);
      this.MinimumFormat = (XLReferenceType) ((num & 16384) >> 14);
    }

    public override void WriteBody(BinaryWriter w)
    {
      base.WriteBody(w);
      w.Write((ushort) this.Row);
      ushort num = (ushort) this.Column;
      // A flag bit is set only when its part is Relative; Column must fit in 14 bits or it spills
      // into the flags.
      if (this.EncodedHeader == XLReferenceType.Relative)
        num |= 32768;
      if (this.MinimumFormat == XLReferenceType.Relative)
        num |= 16384;
      w.Write(num);
    }

    public override string ToString()
    {
      return new CellReference(this.Row, this.Column, this.EncodedHeader, this.MinimumFormat).ToString();
    }

    /// <summary>
    /// Moves the row down by tRows when insertion happens at or above it: row 5 with 3 rows
    /// inserted at 2 becomes 8, while insertion at 6 leaves it. A negative count moves it up; a
    /// zero count or negative position does nothing.
    /// </summary>
    internal override void OnRowsInserted(XLSheet tSheet, int tRow, int tRows)
    {
      if (tSheet == null || tRow < 0 || tRows == 0)
        return;
      if (tRow <= this.row)
        this.row += tRows;
    }

    /// <summary>
    /// Same rule as OnRowsInserted, applied to the column.
    /// </summary>
    internal override void OnColumnsInserted(XLSheet tSheet, int tCol, int tCols)
    {
      if (tSheet == null || tCol < 0 || tCols == 0)
        return;
      if (tCol <= this.column)
        this.column += tCols;
    }

    /// <summary>
    /// Builds a RefNToken whose relative parts are offsets from the base cell (brow, bcol);
    /// absolute parts are copied unchanged.
    /// </summary>
    public CellRefToken CopyShifted(int brow, int bcol)
    {
      RefNToken refN = new RefNToken(this.Book);
      refN.Row = this.Row;
      refN.Column = this.Column;
      refN.EncodedHeader = this.EncodedHeader;
      refN.MinimumFormat = this.MinimumFormat;
      if (refN.EncodedHeader == XLReferenceType.Relative)
      {
        int maxRowCount = this.Book.MaxRowCount;
        // Equal rows give 0. When the base lies below the row and brow is under half of
        // MaxRowCount, the offset wraps: with a MaxRowCount of 100, row 3 and brow 5 give 100 + 3
        // - 5 = 98. Otherwise it is row - brow, so row 7 and brow 5 give 2.
        refN.Row = this.Row == brow ? 0 : (brow > this.Row && brow < maxRowCount / 2 ? maxRowCount + this.Row - brow : this.Row - brow);
      }
      if (refN.MinimumFormat == XLReferenceType.Relative)
      {
        int maxColumnCount = this.Book.MaxColumnCount;
        // Columns follow the same rule, wrapping against MaxColumnCount.
        refN.Column = this.Column == bcol ? 0 : (bcol > this.Column && bcol < maxColumnCount / 2 ? maxColumnCount + this.Column - bcol : this.Column - bcol);
      }
      refN.TokenClass = this.TokenClass;
      return refN;
    }
}

/// <summary>
/// Rectangular reference. The inherited fields hold the first corner; this class adds the last
/// corner. Its hiding Column holds the last column's reference type and its EncodedHeader is the
/// cell count.
/// </summary>
internal class AreaToken : CellRefToken
{
    private int lastRow;
    private int lastColumn;
    private XLReferenceType lastRowReferenceType;
    private XLReferenceType lastColumnReferenceType;

    public AreaToken(C1XLBook book)
      : base(book)
    {
        LastRow = -1;
        LastColumn = -1;
        LastRowReferenceType = XLReferenceType.Relative;
        // Sets the last column's reference type, not a column number.
        Column = XLReferenceType.Relative;
    }

    public AreaToken(C1XLBook book, string tArea)
      : base(book)
    {
      // Corner 0 fills the inherited first-corner members and corner 1 fills the last-corner
      // members.
      AreaReference area = new AreaReference(tArea, book.ReferenceMode);
      this.Row = area.Cells[0].Row;
      base.Column = area.Cells[0].Column;
      base.EncodedHeader = area.Cells[0].RowReferenceType;
      this.MinimumFormat = area.Cells[0].ColumnReferenceType;
      this.LastRow = area.Cells[1].Row;
      this.LastColumn = area.Cells[1].Column;
      this.LastRowReferenceType = area.Cells[1].RowReferenceType;
      this.Column = area.Cells[1].ColumnReferenceType;
      if (this.EncodedHeader <= 1 || base.EncodedHeader != XLReferenceType.Relative || this.MinimumFormat != XLReferenceType.Relative)
        return;
      this.TokenClass = PtgClass.Reference;
    }

    public int LastRow
    {
        get
        {
            return lastRow;
        }
        set
        {
            lastRow = value;
        }
    }

    public int LastColumn
    {
        get
        {
            return lastColumn;
        }
        set
        {
            lastColumn = value;
        }
    }

    public XLReferenceType LastRowReferenceType
    {
        get
        {
            return lastRowReferenceType;
        }
        set
        {
            lastRowReferenceType = value;
        }
    }

    /// <summary>
    /// Hides CellRefToken.Column; code in this class reaches the first column number through
    /// base.Column or a cast to CellRefToken.
    /// </summary>
    public new XLReferenceType Column
    {
        get
        {
            return lastColumnReferenceType;
        }
        set
        {
            lastColumnReferenceType = value;
        }
    }

    /// <summary>
    /// Cell count of the area: rows 2..4 and columns 1..3 give 3 * 3 = 9. Reversed corners can make
    /// it zero or negative.
    /// </summary>
    public new int EncodedHeader
    {
      get
      {
        return (this.LastRow - this.Row + 1) * (this.LastColumn - base.Column + 1);
      }
    }

    public override int ByteSize
    {
      get
      {
        return 9;
      }
    }

    public override TokenType TokenType
    {
      get
      {
        return TokenType.Area;
      }
    }

    /// <summary>
    /// Consumes one leading byte itself instead of calling base.ReadBody, then reads both rows
    /// before both column words, each column word packed as in CellRefToken.
    /// </summary>
    public override void ReadBody(BinaryReader r)
    {
      r.ReadByte();
      this.Row = (int) r.ReadUInt16();
      this.LastRow = (int) r.ReadUInt16();
      int num1 = (int) r.ReadUInt16();
      int num2 = (int) r.ReadUInt16();
      base.Column = num1 & 16383;
      this.LastColumn = num2 & 16383;
      base.EncodedHeader = (XLReferenceType) ((num1 & 32768) >> 15);
      this.MinimumFormat = (XLReferenceType) ((num1 & 16384) >> 14);
      this.LastRowReferenceType = (XLReferenceType) ((num2 & 32768) >> 15);
      this.Column = (XLReferenceType) ((num2 & 16384) >> 14);
    }

    public override void WriteBody(BinaryWriter w)
    {
      // Writes the header through Token's member, since this class's own EncodedHeader is the cell
      // count.
      w.Write(((Token) this).EncodedHeader);
      ushort num1 = 0;
      ushort num2 = 0;
      if (base.EncodedHeader == XLReferenceType.Relative)
        num1 |= 32768;
      if (this.MinimumFormat == XLReferenceType.Relative)
        num1 |= 16384;
      if (this.LastRowReferenceType == XLReferenceType.Relative)
        num2 |= 32768;
      if (this.Column == XLReferenceType.Relative)
        num2 |= 16384;
      w.Write((ushort) this.Row);
      w.Write((ushort) this.LastRow);
      int num3 = (int) num1 | base.Column;
      int num4 = (int) num2 | this.LastColumn;
      w.Write((ushort) num3);
      w.Write((ushort) num4);
    }

    public override string ToString()
    {
      CellReference first = new CellReference(this.Row, base.Column, base.EncodedHeader, this.MinimumFormat), last = new CellReference(this.LastRow, this.LastColumn, this.LastRowReferenceType, this.Column);
      return first.ToString() + ":" + last.ToString();
    }

    /// <summary>
    /// The first row moves by the base rule; the last row moves when tRow plus any negative count
    /// reaches it. For rows 4..10, inserting 2 at 6 gives 4..12; a count of -3 at 12 gives 12 - 3 =
    /// 9, which is not past 10, so LastRow becomes 7.
    /// </summary>
    internal override void OnRowsInserted(XLSheet tSheet, int tRow, int tRows)
    {
      if (tSheet == null || tRow < 0 || tRows == 0)
        return;
      base.OnRowsInserted(tSheet, tRow, tRows);
      if (tRow + (tRows >= 0 ? 0 : tRows) > this.LastRow)
        return;
      this.LastRow += tRows;
    }

    /// <summary>
    /// Columns follow the same rule as OnRowsInserted.
    /// </summary>
    internal override void OnColumnsInserted(XLSheet tSheet, int tCol, int tCols)
    {
      if (tSheet == null || tCol < 0 || tCols == 0)
        return;
      base.OnColumnsInserted(tSheet, tCol, tCols);
      if (tCol + (tCols >= 0 ? 0 : tCols) > this.LastColumn)
        return;
      this.LastColumn += tCols;
    }

    /// <summary>
    /// Hides CellRefToken.CopyShifted, so a call through a CellRefToken reference runs the
    /// single-cell version and yields a RefNToken.
    /// </summary>
    public new AreaToken CopyShifted(int brow, int bcol)
    {
      AreaNToken areaN = new AreaNToken(this.Book);
      areaN.Row = this.Row;
      ((CellRefToken) areaN).Column = base.Column;
      areaN.LastRow = this.LastRow;
      areaN.LastColumn = this.LastColumn;
      ((CellRefToken) areaN).EncodedHeader = base.EncodedHeader;
      areaN.MinimumFormat = this.MinimumFormat;
      areaN.LastRowReferenceType = this.LastRowReferenceType;
      areaN.Column = this.Column;
      // The first corner wraps when the base lies beyond the row and the row is below MaxRowCount
      // - brow; the last corner below instead uses brow < MaxRowCount / 2.
      if (((CellRefToken) areaN).EncodedHeader == XLReferenceType.Relative)
      {
        int maxRowCount = this.Book.MaxRowCount;
        areaN.Row = this.Row == brow ? 0 : (brow > this.Row && this.Row < maxRowCount - brow ? maxRowCount + this.Row - brow : this.Row - brow);
      }
      if (areaN.MinimumFormat == XLReferenceType.Relative)
      {
        int maxColumnCount = this.Book.MaxColumnCount;
        ((CellRefToken) areaN).Column = base.Column == bcol ? 0 : (bcol > base.Column && base.Column < maxColumnCount - bcol ? maxColumnCount + base.Column - bcol : base.Column - bcol);
      }
      if (areaN.LastRowReferenceType == XLReferenceType.Relative)
      {
        int maxRowCount = this.Book.MaxRowCount;
        // Same offset rule as CellRefToken.CopyShifted: with a MaxRowCount of 100, LastRow 3 and
        // brow 5 give 98.
        areaN.LastRow = this.LastRow == brow ? 0 : (brow > this.LastRow && brow < maxRowCount / 2 ? maxRowCount + this.LastRow - brow : this.LastRow - brow);
      }
      if (areaN.Column == XLReferenceType.Relative)
      {
        int maxColumnCount = this.Book.MaxColumnCount;
        areaN.LastColumn = this.LastColumn == bcol ? 0 : (bcol > this.LastColumn && bcol < maxColumnCount / 2 ? maxColumnCount + this.LastColumn - bcol : this.LastColumn - bcol);
      }
      areaN.TokenClass = this.TokenClass;
      return areaN;
    }
}

/// <summary>
/// Marks a sub-expression whose area result is held in memory: a 4-byte reserved value followed by
/// a 16-bit sub-expression length.
/// </summary>
internal class MemAreaToken : FormulaTokenBase
{
    /// <summary>
    /// Kept only so that WriteBody echoes the value read back unchanged.
    /// </summary>
    private int reserved;
    private int subExpressionLength;

    public MemAreaToken(C1XLBook book)
      : base(book)
    {
      this.TokenClass = PtgClass.Value;
    }

    public int SubExpressionLength
    {
      get
      {
        return this.subExpressionLength;
      }
      set
      {
        this.subExpressionLength = value;
      }
    }

    public override int ByteSize
    {
      get
      {
        return 7;
      }
    }

    public override TokenType TokenType
    {
      get
      {
        return TokenType.MemArea;
      }
    }

    public override void ReadBody(BinaryReader r)
    {
      base.ReadBody(r);
      this.reserved = r.ReadInt32();
      this.subExpressionLength = (int) r.ReadInt16();
    }

    public override void WriteBody(BinaryWriter w)
    {
      // Writes the header directly and then the reserved and length values, instead of going
      // through base.WriteBody.
      w.Write(this.EncodedHeader);
      w.Write(this.reserved);
      w.Write((short) this.subExpressionLength);
    }

    /// <summary>
    /// Contributes no formula text; the tokens of its sub-expression render themselves.
    /// </summary>
    public override string ToString()
    {
      return string.Empty;
    }
}

/// <summary>
/// Same layout as MemAreaToken, differing only in TokenType.
/// </summary>
internal class MemAreaNToken : MemAreaToken
{
    public MemAreaNToken(C1XLBook book)
      : base(book)
    {
    }

    public override TokenType TokenType
    {
      get
      {
        return TokenType.MemAreaN;
      }
    }
}

/// <summary>
/// Marks a sub-expression of a given length; the body is just a 16-bit length.
/// </summary>
internal class MemFuncToken : FormulaTokenBase
{
    private int subExpressionLength;

    public MemFuncToken(C1XLBook book)
      : this(book, 0)
    {
    }

    /// <summary>
    /// tCe is taken as the sub-expression length; the one-argument constructor passes 0.
    /// </summary>
    public MemFuncToken(C1XLBook book, int tCe)
      : base(book)
    {
      this.TokenClass = PtgClass.Value;
      this.subExpressionLength = tCe;
    }

    public int SubExpressionLength
    {
      get
      {
        return this.subExpressionLength;
      }
      set
      {
        this.subExpressionLength = value;
      }
    }

    public override int ByteSize
    {
      get
      {
        return 3;
      }
    }

    public override TokenType TokenType
    {
      get
      {
        return TokenType.MemFunc;
      }
    }

    public override void ReadBody(BinaryReader r)
    {
      base.ReadBody(r);
      this.subExpressionLength = (int) r.ReadInt16();
    }

    public override void WriteBody(BinaryWriter w)
    {
      w.Write(this.EncodedHeader);
      w.Write((short) this.subExpressionLength);
    }

    public override string ToString()
    {
      return string.Empty;
    }
}

/// <summary>
/// Memory error token: four ignored bytes followed by a 16-bit error value; errorValue is -1 until
/// read.
/// </summary>
internal class MemErrToken : FormulaTokenBase
{
    private int errorValue;

    public MemErrToken(C1XLBook book)
      : base(book)
    {
      this.errorValue = -1;
    }

    public override int ByteSize
    {
      get
      {
        return 7;
      }
    }

    public override TokenType TokenType
    {
      get
      {
        return TokenType.MemErr;
      }
    }

    public override void ReadBody(BinaryReader r)
    {
      base.ReadBody(r);
      // Skips the four bytes that WriteBody writes as a zero int, then reads the error value.
      r.BaseStream.Position += 4L;
      this.errorValue = (int) r.ReadInt16();
    }

    public override void WriteBody(BinaryWriter w)
    {
      base.WriteBody(w);
      w.Write(0);
      w.Write((short) this.errorValue);
    }

    /// <summary>
    /// Renders the same fixed text whatever errorValue holds.
    /// </summary>
    public override string ToString()
    {
      return "ERR#";
    }
}

/// <summary>
/// Reference that no longer points at a cell: row and column are 0 and absolute, and the body
/// layout is inherited from CellRefToken.
/// </summary>
internal class RefErrToken : CellRefToken
{
    public RefErrToken(C1XLBook book)
      : base(book)
    {
      this.MinimumFormat = XLReferenceType.Absolute;
      this.EncodedHeader = XLReferenceType.Absolute;
      this.Column = 0;
      this.Row = 0;
      TokenClass = PtgClass.Reference;
    }

    public override TokenType TokenType
    {
      get
      {
        return TokenType.RefErr;
      }
    }

    /// <summary>
    /// Always renders the reference-error text, ignoring the stored row and column.
    /// </summary>
    public override string ToString()
    {
      return "#REF!";
    }
}

/// <summary>
/// Base for external references. Its WriteBody writes the header member directly instead of calling
/// the Token implementation.
/// </summary>
internal abstract class ExternalBaseToken : FormulaTokenBase
{
    public ExternalBaseToken(C1XLBook book)
      : base(book)
    {
    }

    public override void WriteBody(BinaryWriter w)
    {
      w.Write(this.EncodedHeader);
    }
}

/// <summary>
/// Name reference that goes through an ExtraEntries index (ExternalSheetIndex) plus a name index
/// kept 0-based in memory and 1-based on disk.
/// </summary>
internal class NameXToken : ExternalBaseToken
{
    private int externalSheetIndex;
    private int externalNameIndex;

    public NameXToken(C1XLBook book)
      : base(book)
    {
      this.TokenClass = PtgClass.Reference;
      this.ExternalSheetIndex = -1;
      this.ExternalNameIndex = -1;
    }

    public NameXToken(C1XLBook book, int extRefIdx, int nameIdx)
      : this(book)
    {
      this.ExternalSheetIndex = extRefIdx;
      this.ExternalNameIndex = nameIdx;
    }

    public int ExternalSheetIndex
    {
        get
        {
            return externalSheetIndex;
        }
        set
        {
            externalSheetIndex = value;
        }
    }

    public int ExternalNameIndex
    {
        get
        {
            return externalNameIndex;
        }
        set
        {
            externalNameIndex = value;
        }
    }

    /// <summary>
    /// Sheets from FirstSheet through LastSheet inclusive of the chosen ExtraEntries item; an index
    /// outside the list gives an empty array.
    /// </summary>
    public XLSheet[] ReferencedSheets
    {
      get
      {
        List<XLSheet> xlSheetList = new List<XLSheet>();
        if (this.ExternalSheetIndex >= 0 && this.ExternalSheetIndex < this.Book.ExtraEntries.Count)
        {
          ExternSheet externSheet = this.Book.ExtraEntries[this.ExternalSheetIndex];
          for (int index = externSheet.FirstSheet; index <= externSheet.LastSheet; ++index)
            xlSheetList.Add(this.Book.Sheets[index]);
        }
        return xlSheetList.ToArray();
      }
    }

    public override int ByteSize
    {
      get
      {
        return 7;
      }
    }

    public override TokenType TokenType
    {
      get
      {
        return TokenType.NameX;
      }
    }

    public override void ReadBody(BinaryReader r)
    {
      base.ReadBody(r);
      this.ExternalSheetIndex = (int) r.ReadUInt16();
      // The stored index is 1-based: a value of 3 becomes 2 here, and WriteBody adds the one back.
      this.ExternalNameIndex = (int) r.ReadUInt16() - 1;
      r.BaseStream.Position += 2L;
    }

    public override void WriteBody(BinaryWriter w)
    {
      base.WriteBody(w);
      w.Write((ushort) this.ExternalSheetIndex);
      // Writes the index plus one, then two zero bytes for the pair that ReadBody skips.
      w.Write((ushort) (this.ExternalNameIndex + 1));
      w.Write((ushort) 0);
    }

    /// <summary>
    /// Looks the index up in DrawingRecords first; only when it lies outside that list is it tried
    /// as a NamedRanges position. Anything else gives empty text.
    /// </summary>
    public override string ToString()
    {
      if (this.ExternalNameIndex >= 0 && this.ExternalNameIndex < this.Book.DrawingRecords.Count)
      {
        DrawingRecord2 externalRef = this.Book.DrawingRecords[this.ExternalNameIndex];
        StringBuilder stringBuilder = new StringBuilder();
        // A record named "#REF!" renders as its sheet name alone, without the '!' separator.
        if (externalRef.Name.Equals("#REF!"))
        {
          stringBuilder.Append(externalRef.SheetName);
        }
        else
        {
          // The sheet prefix is left out only while ExternalSheetIndex is -1, which the
          // constructor sets; ReadBody reads an unsigned value and cannot produce -1.
          if (this.ExternalSheetIndex != -1)
            stringBuilder.Append(externalRef.SheetName).Append('!');
          stringBuilder.Append(externalRef.Name);
        }
        return stringBuilder.ToString();
      }
      // Falls back to a named range at the same index; an empty one yields empty text. A
      // SheetIndex outside Book.Sheets leaves the name unqualified.
      if (this.ExternalNameIndex >= 0 && this.ExternalNameIndex < this.Book.NamedRanges.Count)
      {
        XLNamedRange namedRange = this.Book.NamedRanges[this.ExternalNameIndex];
        if (!namedRange.IsEmpty)
        {
          StringBuilder stringBuilder = new StringBuilder();
          if (namedRange.SheetIndex >= 0 && namedRange.SheetIndex < this.Book.Sheets.Count)
            stringBuilder.Append(this.Book.Sheets[namedRange.SheetIndex].Name).Append('!');
          stringBuilder.Append(namedRange.Name);
          return stringBuilder.ToString();
        }
      }
      return string.Empty;
    }
}
