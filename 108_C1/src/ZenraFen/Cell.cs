/*
 * Holds one worksheet cell's value, style and optional formula, and converts cells to and from
 * BIFF records. On load, ReadCellRecord sends each cell record to ReadSingleCell or ReadMultiCell.
 * These decode the row, column, XF index and value, and store them through SetCellData into the
 * worksheet's Cell objects. On save, WriteValueRun picks the most compact encoding at a position:
 * a MulBlank or MulRk record for a run of two or more cells, otherwise WriteCell for one cell.
 * Dates pass through FromSerialDate and ToSerialDate, and errors travel as Exception objects whose
 * messages ErrorFromCode and ErrorToCode map to and from error codes.
 */
using System;

namespace C1.ZenraFen
{
	/// <summary>
	/// Implements worksheet cells (data value and formatting).
	/// </summary>
	internal class Cell
	{
		/// <summary>
		/// Dates before this cut-off are shifted by one day when converting between DateTime and
		/// serial numbers in FromSerialDate and ToSerialDate.
		/// </summary>
		private static DateTime leapDayLimit;
		internal object cellValue=null;
		internal XlStyle	cellFormat=null;
		/// <summary>
		/// XF index written to the file; 0 makes the writers fall back to the row's formatIndex,
		/// then the column's.
		/// </summary>
		internal int StyleIndex=0;
		internal string cellText=null;
		/// <summary>
		/// Formula data kept from a loaded file. When set, WriteCell writes a Formula record with
		/// the value as its cached result, and IsRkValue keeps the cell out of MulRk runs.
		/// </summary>
		internal Cell.CellFormula Formula=null;
		internal Cell()
		{
		}
		public object Value
		{
			get
			{
				return cellValue;
			}
			// Storing a value drops any formula, so the cell is saved as a plain constant
			// afterwards.
			set
			{
				cellValue=value;
				Formula=null;
			}
		}
		public XlStyle Format
		{
			get
			{
				return cellFormat;
			}
			set
			{
				cellFormat=value;
			}
		}
		public string Text
		{
			get
			{
				return cellText;
			}
			// WriteCell writes Text back as the cell's hyperlink address; it also fills Value, but
			// only when the cell has no value yet.
			set
			{
				cellText=value;
				if ( cellValue == null )
				{
					cellValue = value;
				}
			}
		}
		public void Assign( object A_0, XlStyle A_1 )
		{
			Value = A_0;
			Format = A_1;
		}
		/// <summary>
		/// Shallow copy: the clone shares the same value object, XlStyle and CellFormula instances
		/// as the source.
		/// </summary>
		internal Cell Clone( )
		{
			Cell els=(Cell) MemberwiseClone();
			return els;
		}
		/// <summary>
		/// Dispatches on the current record type; any type not listed is ignored here.
		/// </summary>
		internal static void ReadCellRecord( Worksheet A_0, BiffReader A_1 )
		{
			switch( A_1.GetRecordType() )
			{
				case ColorIndex.Formula:
				case ColorIndex.LabelSst:
				case ColorIndex.Blank:
				case ColorIndex.Number:
				case ColorIndex.Label:
				case ColorIndex.BoolErr:
				case ColorIndex.Rk:
					ReadSingleCell( A_0, A_1 );
					break;
				case ColorIndex.MulRk: 
					ReadMultiCell( A_0, A_1 );
					break;
				case ColorIndex.MulBlank:
					ReadMultiCell( A_0, A_1 );
					break;
			}
		}
		/// <summary>
		/// Writes the cell at row A_2, column A_3 plus any run that starts there, and returns how
		/// many columns were consumed so the caller can advance by that count. Blank runs are tried
		/// before RK runs. For example, three adjacent empty columns give one MulBlank record and a
		/// return of 3, while a lone cell goes to WriteCell and returns 1.
		/// </summary>
		internal static int WriteValueRun( Worksheet A_0, BiffWriter A_1, int A_2, int A_3 )
		{
			// Only runs of two or more become a MulBlank; a single blank goes through WriteCell
			// instead.
			int i=CountBlankRun( A_0, A_2, A_3 );
			if ( i > 1 )
			{
				A_1.BeginRecord( ColorIndex.MulBlank ); // begin
				A_1.WriteInt16( (short)A_2 ); // row
				A_1.WriteInt16( (short)A_3 ); // column
				for ( int j=0; j < i; j++ )
				{
					Cell els=A_0.FindCell( A_2, A_3+j );
					// Style lookup order is the cell's own StyleIndex, then the row's formatIndex,
					// then the column's; a missing cell starts at 0 and so takes the row or column
					// style.
					int ixfe=( els != null ? els.StyleIndex : 0 );
					if ( ixfe == 0 )
					{
						ixfe = A_0.GetRows()[ A_2 ].formatIndex;
					}
					if ( ixfe == 0 )
					{
						ixfe = A_0.GetColumns()[ A_3+j ].formatIndex;
					}
					A_1.WriteUInt16( (ushort)ixfe );
				}
				// The record ends with the last column of the run, e.g. a start of 4 and 3 cells
				// gives 6.
				A_1.WriteInt16( (short)( A_3+i-1 ) ); // column range
				A_1.EndRecord(); // end
				return i;
			}
			int k=CountRkRun( A_0, A_2, A_3 );
			if ( k > 1 )
			{
				A_1.BeginRecord( ColorIndex.MulRk ); // begin
				A_1.WriteInt16( (short)A_2 ); // row
				A_1.WriteInt16( (short)A_3 ); // column
				for ( int j=0; j < k; j++ )
				{
					// els cannot be null here because CountRkRun stops at the first missing cell.
					Cell els=A_0.FindCell( A_2, A_3+j );
					int ixfe=( els != null ? els.StyleIndex : 0 );
					if ( ixfe == 0 )
					{
						ixfe = A_0.GetRows()[ A_2 ].formatIndex;
					}
					if ( ixfe == 0 )
					{
						ixfe = A_0.GetColumns()[ A_3+j ].formatIndex;
					}
					A_1.WriteUInt16( (ushort)ixfe ); // xf index
					double d=Convert.ToDouble( els.Value );
					// RK integer form: the value is shifted left two bits, with bit 1 set to mark
					// an integer and bit 0 clear to mark no division by 100. So 5 becomes 22 and
					// -3 becomes -10.
					int rk=( ( (int)d ) << 2 ) | 2; // integer, not multiplied by 100, but shifted left by 2 bits.
					A_1.WriteInt32( rk );
				}
				A_1.WriteInt16( (short)( A_3+k-1 ) ); // column range
				A_1.EndRecord(); // end
				return k;
			}
			// Neither kind of run applies; WriteCell writes this one cell, or nothing when the row
			// has no cell object there.
			WriteCell( A_0, A_1, A_2, A_3 );
			return 1;
		}
		/// <summary>
		/// Counts consecutive columns from A_2 that have no cell, or a cell whose Value and Text
		/// are both null. A cell holding a value or hyperlink text ends the run, and the count
		/// never passes ColumnCount().
		/// </summary>
		static int CountBlankRun( Worksheet A_0, int A_1, int A_2 )
		{
			int i=A_2;
			for ( ; i < A_0.GetColumns().ColumnCount(); i++ )
			{
				Cell a=A_0.FindCell( A_1, i );
				if ( a != null && ( a == null || a.Value != null || a.Text != null ) )
				{
					break;
				}
			}
			return i-A_2;
		}
		/// <summary>
		/// Counts consecutive columns from A_2 whose cells pass IsRkValue and carry no Text,
		/// because the MulRk path writes no HLink record. A missing cell ends the run.
		/// </summary>
		static int CountRkRun( Worksheet A_0, int A_1, int A_2 )
		{
			int i=A_2;
			for ( ; i < A_0.GetColumns().ColumnCount(); i++ )
			{
				Cell a=A_0.FindCell( A_1, i );
				if ( a == null || !a.IsRkValue || a.Text != null )
				{
					break;
				}
			}
			return i-A_2;
		}
		/// <summary>
		/// True only for numeric values without a formula that FitsRk accepts. Strings, dates,
		/// booleans and formula cells are written by WriteCell instead.
		/// </summary>
		bool IsRkValue
		{
			get
			{
				if ( Formula != null )
				{
					return false;
				}
				if ( cellValue is Byte || cellValue is SByte || cellValue is Int16 || cellValue is UInt16 || cellValue is Int32 || cellValue is UInt32 || cellValue is Int64 || cellValue is UInt64 || cellValue is Single || cellValue is Double || cellValue is Decimal )
				{
					double d=Convert.ToDouble( cellValue );
					return FitsRk( d );
				}
				return false;
			}
		}
		/// <summary>
		/// Accepts whole numbers strictly between Int16.MinValue and Int16.MaxValue, i.e. -32767 to
		/// 32766. A value such as 2.5 or 40000 fails and is written as a Number record.
		/// </summary>
		static bool FitsRk( double A_0 )
		{
			return ( A_0 == (int)A_0 && A_0 < Int16.MaxValue && A_0 > Int16.MinValue );
		}
		/// <summary>
		/// Writes one cell as an optional hyperlink record followed by a value record chosen by the
		/// value's type. Formulas use Formula, plus ShrFmla and String when needed; empty content
		/// uses Blank; strings use LabelSst or Label; numbers use Rk, Number or BoolErr; booleans
		/// and errors use BoolErr; dates use Number. Any other type is written as a Label from its
		/// string form.
		/// </summary>
		static void WriteCell( Worksheet A_0, BiffWriter A_1, int A_2, int A_3 )
		{
			Row row=A_0.GetRows()[ A_2 ];
			object item;
			if ( row.cells != null && A_3 < row.cells.Count )
			{
				item=row.cells[ A_3 ];
			}
			else
			{
				item=null;
			}
			Cell found=item as Cell;
			Cell a=found;
			if ( found == null )
			{
				return;
			}
			// Any non-empty Text is treated as a link address and emitted as an HLink record
			// covering just this cell, ahead of the value record.
			if ( a.Text != null && a.Text.Length > 0 )
			{
				Hyperlink link=new Hyperlink( A_2, A_3, a.Text );
				A_1.BeginRecord( ColorIndex.HLink ); // hyperlink record
				link.Write( A_1 );
				A_1.EndRecord(); // new BIFF8 record
			}
			object o=a.Value;
			// Empty content (null, DBNull, empty string, an image or a GraphicShape) with no
			// Format writes nothing. With a Format it falls through to the Blank record below, so
			// the styling is kept.
			if ( o == null || o == System.DBNull.Value || o.Equals( String.Empty ) || o is System.Drawing.Image || o is GraphicShape )
			{
				if ( a.Format == null )
				{
					return;
				}
			}
			int ixfe=a.StyleIndex;
			if ( ixfe == 0 )
			{
				ixfe = A_0.GetRows()[ A_2 ].formatIndex;
			}
			if ( ixfe == 0 )
			{
				ixfe = A_0.GetColumns()[ A_3 ].formatIndex;
			}
			// Formula record layout: row, column, XF, an 8-byte cached result, flags, a zero
			// 4-byte field and the token bytes. ReadSingleCell and the CellFormula constructor
			// read back the same layout.
			if ( a.Formula != null )
			{
				A_1.BeginRecord( ColorIndex.Formula ); // formula record
				A_1.WriteUInt16( (ushort)A_2 ); // First row
				A_1.WriteUInt16( (ushort)A_3 ); // First column
				A_1.WriteUInt16( (ushort)ixfe ); // XF index
				// Non-numeric results fill the 8-byte slot with a type byte and data, ending in
				// 0xFFFF in the last two bytes. ReadSingleCell checks those two bytes to tell such
				// results apart from a double.
				if ( o is string )
				{
					A_1.WriteByte( (byte)0 ); //string
					A_1.WriteByte( (byte)0 ); //no multiline
					A_1.WriteInt32( 0 ); // must be 0
					A_1.WriteUInt16( (ushort)65535 ); // force string formula
				}
				else if ( o is bool )
				{
					A_1.WriteByte( (byte)1 ); //boolean
					A_1.WriteByte( (byte)0 ); //no multiline
					A_1.WriteByte( (byte)( ( (bool)o ) ? 1 : 0 ) );
					A_1.WriteInt16( (short)0 );
					A_1.WriteByte( (byte)0 ); //no image
					A_1.WriteUInt16( (ushort)65535 ); // force string formula
				}
				else if ( o is Exception )
				{
					o = ErrorToCode( (Exception)o );
					A_1.WriteByte( (byte)2 ); //error
					A_1.WriteByte( (byte)0 ); //no multiline
					A_1.WriteByte( (byte)o ); 
					A_1.WriteInt16( (short)0 );
					A_1.WriteByte( (byte)0 ); //no image
					A_1.WriteUInt16( (ushort)65535 ); // force string formula
				}
				else if ( o == null )
				{
					A_1.WriteByte( (byte)3 ); //empty
					A_1.WriteByte( (byte)0 ); //no multiline
					A_1.WriteInt32( 0 ); 
					A_1.WriteUInt16( (ushort)65535 ); // force string formula
				}
				else if ( o is DateTime )
				{
					A_1.WriteDouble( ToSerialDate( (DateTime)o ) );
				}
				else
				{
					A_1.WriteDouble( (double)o );
				}

				A_1.WriteInt16( a.Formula.Flags );// option flags
				A_1.WriteInt32(0);
				A_1.WriteBytes( a.Formula.Tokens );// RGCE token array
				A_1.EndRecord(); // new BIFF8 record

				// Shared-formula data read with the formula is written directly after it, where
				// the CellFormula constructor looks for it on reload.
				if ( a.Formula.ExtraTokens != null )
				{
					A_1.BeginRecord( ColorIndex.ShrFmla ); // additional formula data
					A_1.WriteBytes( a.Formula.ExtraTokens );
					A_1.EndRecord(); // new BIFF8 record
				}

				// The text of a string result follows in a String record, which ReadSingleCell
				// reads right after the formula.
				if ( o is string )
				{
					A_1.BeginRecord( ColorIndex.String ); // string record
					A_1.WriteString( (string)o );// string
					A_1.EndRecord(); // new BIFF8 record
				}
				return;
			}
			if ( o == null || o == System.DBNull.Value || o.Equals( String.Empty ) || o is System.Drawing.Image || o is GraphicShape )
			{
				A_1.BeginRecord( ColorIndex.Blank );
				A_1.WriteUInt16( (ushort)A_2 );
				A_1.WriteUInt16( (ushort)A_3 );
				A_1.WriteUInt16( (ushort)ixfe );
				A_1.EndRecord(); // new BIFF8 record
				return;
			}
			int k;
			if ( o is string )
			{
				// Strings found in the workbook's DefinedNames list are written as an index into
				// it (LabelSst); other strings are stored inline in a Label record. ReadSingleCell
				// looks up LabelSst indices in the same list.
				k = A_0.GetWorkbook().DefinedNames.IndexOf( o );
				if ( k > -1 )
				{
					A_1.BeginRecord( ColorIndex.LabelSst );
					A_1.WriteUInt16( (ushort)A_2 );
					A_1.WriteUInt16( (ushort)A_3 );
					A_1.WriteUInt16( (ushort)ixfe );
					A_1.WriteInt32(k);
					A_1.EndRecord(); // new BIFF8 record
				}
				else
				{
					A_1.BeginRecord( ColorIndex.Label );
					A_1.WriteUInt16( (ushort)A_2 );
					A_1.WriteUInt16( (ushort)A_3 );
					A_1.WriteUInt16( (ushort)ixfe );
					A_1.WriteString( (string)o );// string
					A_1.EndRecord(); // new BIFF8 record
				}
				return;
			}
			if ( o is byte || o is SByte || o is Int16 || o is UInt16 || o is Int32 || o is UInt32 || o is Int64 || o is UInt64 || o is Single || o is Double || o is Decimal )
			{
				// A Single goes through Decimal first, which rounds it to about seven significant
				// digits, so 0.1f is written as 0.1 rather than 0.100000001490116.
				if ( o is Single )
				{
					o = Convert.ToDecimal( o );
				}
				double d=Convert.ToDouble( o );
				if ( Double.IsNaN( d ) || Double.IsInfinity( d ) )
				{
					// NaN and infinity are written as error cells: ErrorFromCode reads 0x24 (36)
					// back as "#NUM!" and 0x07 as "#DIV/0!".
					byte bErr=(byte)( Double.IsNaN( d ) ? 0x24 : 0x07 );
					A_1.BeginRecord( ColorIndex.BoolErr );
					A_1.WriteUInt16( (ushort)A_2 );
					A_1.WriteUInt16( (ushort)A_3 );
					A_1.WriteUInt16( (ushort)ixfe );
					A_1.WriteByte( (byte)bErr );
					// A second byte of 1 marks the BoolErr record as an error; booleans below use
					// 0.
					A_1.WriteByte( (byte)0x01 );
					A_1.EndRecord(); // new BIFF8 record
				}
				else
				{
					if ( FitsRk( d ) )
					{
						int rk=( ( (int)d ) << 2 ) | 2; // integer, not multiplied by 100, but shifted left by 2 bits.
						A_1.BeginRecord( ColorIndex.Rk );
						A_1.WriteUInt16( (ushort)A_2 );
						A_1.WriteUInt16( (ushort)A_3 );
						A_1.WriteUInt16( (ushort)ixfe );
						A_1.WriteInt32( rk );
						A_1.EndRecord(); // new BIFF8 record
					}
					else
					{
						A_1.BeginRecord( ColorIndex.Number );
						A_1.WriteUInt16( (ushort)A_2 );
						A_1.WriteUInt16( (ushort)A_3 );
						A_1.WriteUInt16( (ushort)ixfe );
						A_1.WriteDouble( (double)d );
						A_1.EndRecord(); // new BIFF8 record
					}
				}
				return;
			}
			if ( o is bool )
			{
				o = (byte)( ( (bool)o ) ? 1 : 0 );
				A_1.BeginRecord( ColorIndex.BoolErr );
				A_1.WriteUInt16( (ushort)A_2 );
				A_1.WriteUInt16( (ushort)A_3 );
				A_1.WriteUInt16( (ushort)ixfe );
				A_1.WriteByte( (byte)o );
				A_1.WriteByte( (byte)0x00 );
				A_1.EndRecord(); // new BIFF8 record
				return;
			}
			if ( o is DateTime )
			{
				// DateTime values are stored as serial numbers in Number records. On load,
				// SetCellData turns doubles back into DateTime only when the cell's style has
				// isCustomFormat set.
				o = ToSerialDate( (DateTime)o );
				A_1.BeginRecord( ColorIndex.Number );
				A_1.WriteUInt16( (ushort)A_2 );
				A_1.WriteUInt16( (ushort)A_3 );
				A_1.WriteUInt16( (ushort)ixfe );
				A_1.WriteDouble( (double)o );
				A_1.EndRecord(); // new BIFF8 record
				return;
			}
			if ( o is Exception )
			{
				o = ErrorToCode( (Exception)o );
				A_1.BeginRecord( ColorIndex.BoolErr );
				A_1.WriteUInt16( (ushort)A_2 );
				A_1.WriteUInt16( (ushort)A_3 );
				A_1.WriteUInt16( (ushort)ixfe );
				A_1.WriteByte( (byte)o ); 
				A_1.WriteByte( (byte)0x01 );
				A_1.EndRecord(); // new BIFF8 record
				return;
			}
			XlStyle f=a.Format;
			// Any other type becomes a Label. If the value is IFormattable and the style has a
			// NumberFormat, it is formatted with that format under the invariant culture;
			// otherwise ToString is used. Either way it reloads as a string.
			o = ( o is IFormattable && f != null && f.NumberFormat != null && f.NumberFormat.Length > 0 ) ? ( (IFormattable)o ).ToString( f.NumberFormat, System.Globalization.CultureInfo.InvariantCulture ) : o.ToString();
			A_1.BeginRecord( ColorIndex.Label );
			A_1.WriteUInt16( (ushort)A_2 );
			A_1.WriteUInt16( (ushort)A_3 );
			A_1.WriteUInt16( (ushort)ixfe );
			A_1.WriteString( (string)o );// string
			A_1.EndRecord(); // new BIFF8 record
		}
		/// <summary>
		/// Reads the row, column and XF index that every single-cell record starts with, then the
		/// value for the record's type, and stores the result through SetCellData. Blank keeps a
		/// null value; an unlisted type returns without creating a cell.
		/// </summary>
		static void ReadSingleCell( Worksheet A_0, BiffReader A_1 )
		{
			Workbook d=A_0.GetWorkbook();
			int i=A_1.ReadUInt16(); // row
			int j=A_1.ReadUInt16(); // column
			int k=A_1.ReadWord(); // XF
			object v=null;
			Cell.CellFormula h=null;
			switch ( A_1.GetRecordType() )
			{
				case ColorIndex.Label: 
					v=A_1.ReadString();
					break;
				case ColorIndex.LabelSst: 
					int val=A_1.ReadInt32();
					// An index outside the DefinedNames list leaves the value null rather than
					// throwing.
					if ( val > -1 && val < d.DefinedNames.Count )
					{
						v=d.DefinedNames[ val ]; // String table index
					}
					break;
				case ColorIndex.Number: 
					v=A_1.ReadDouble(); // Floating-point number
					break;
				case ColorIndex.Rk: 
					v=A_1.ReadRkNumber(); // RK number
					break;
				case ColorIndex.Formula: 
					// The 8-byte cached result is read as a type byte, one skipped byte, a value
					// byte, three skipped bytes and a 2-byte marker. A marker of 0xFFFF means a
					// non-numeric result; anything else means the 8 bytes are a double.
					byte valueType=A_1.ReadByte();
					A_1.ReadByte();
					byte valueVB=A_1.ReadByte();
					A_1.ReadBytes( 3 );
					ushort valueSF=A_1.ReadUInt16();
					if ( valueSF != 65535 )
					{
						// Rewinds to offset 6, just past row, column and XF, to re-read those 8
						// bytes as a double.
						A_1.SetPosition( 6L ); // numeric result
						v=A_1.ReadDouble();
					}
					else
					{
						switch ( valueType )
						{
							case 0: 
								v=string.Empty;
								break;
							case 1: 
								v=(valueVB==0 ? false : true);
								break;
							case 2: 
								v=ErrorFromCode( (short)valueVB );
								break;
							case 3: 
								v=null;
								break;
						}
					}
					// The reader now sits after the cached result, where the CellFormula
					// constructor reads the flags, the tokens and any following ShrFmla record.
					h=new Cell.CellFormula( A_1 );
					// For string results the text is in the next record, and it is used only when
					// that record is a String record.
					if ( valueSF == 65535 && valueType == 0 )
					{
						A_1.ReadNextRecord();
						if ( A_1.GetRecordType() == ColorIndex.String )
						{
							v=A_1.ReadString();
						}
					}
					break;
				case ColorIndex.BoolErr: // boolean or error
					byte boolErrValue=A_1.ReadByte();
					byte isError=A_1.ReadByte();
					// A second byte of 0 means a boolean; anything else means an error code.
					if ( isError == 0 )
					{
						v=(boolErrValue==0 ? false : true);
					}
					else
					{
						v=ErrorFromCode( (short)boolErrValue );
					}
					break;
				case ColorIndex.Blank:
					break;
				default:
					return;
			}
			SetCellData( A_0, i, j, k, v, h );
		}
		/// <summary>
		/// Raw formula data kept between load and save: the option flags, the token bytes that fill
		/// the rest of the Formula record, and the body of a ShrFmla record that directly follows.
		/// WriteCell copies these back out unparsed.
		/// </summary>
		internal class CellFormula
		{
			byte[] tokens=null;
			byte[] extraTokens=null;
			short flags=0;
			internal CellFormula( BiffReader A_0 )
			{
				Flags = A_0.ReadInt16();
				A_0.ReadInt32();
				// The tokens run to the end of the record, so their length is RecordLength minus
				// the current position.
				int i=(int)( A_0.RecordLength-A_0.GetPosition() );
				Tokens = A_0.ReadBytes( i );
				// A ShrFmla record right after the formula is consumed here, and its body is
				// stored as ExtraTokens.
				if ( A_0.PeekRecordType() == ColorIndex.ShrFmla )
				{
					A_0.ReadNextRecord();
					i = (int)( A_0.RecordLength-A_0.GetPosition() );
					ExtraTokens = A_0.ReadBytes( i );
				}
			}
			internal byte[] Tokens
			{
				get
				{
					return tokens;
				}
				set
				{
					tokens=value;
				}
			}
			internal byte[] ExtraTokens
			{
				get
				{
					return extraTokens;
				}
				set
				{
					extraTokens=value;
				}
			}
			internal short Flags
			{
				get
				{
					return flags;
				}
				set
				{
					flags=value;
				}
			}
		}
		/// <summary>
		/// Maps a BIFF error code to an Exception whose message is the error text. An unknown code
		/// falls back to "#N/A!", the same text as code 42.
		/// </summary>
		static Exception ErrorFromCode( short A_0 )
		{
			switch ( A_0 ) // ErrorCode
			{
				case 0: 
					return new Exception( "#NULL!" );
				case 7: 
					return new Exception( "#DIV/0!" );
				case 15: 
					return new Exception( "#VALUE!" );
				case 23: 
					return new Exception( "#REF!" );
				case 29: 
					return new Exception( "#NAME?" );
				case 36: 
					return new Exception( "#NUM!" );
				case 42: 
					return new Exception( "#N/A!" );
			}
			return new Exception( "#N/A!" );
		}
		/// <summary>
		/// Inverse of ErrorFromCode, matching on the upper-cased message. Each test needs the
		/// keyword after the first character, as in "#REF!" where REF is at index 1; a bare "REF"
		/// message is at index 0 and falls through. Unmatched messages give 42, so ErrorFromCode(7)
		/// round-trips to 7, while any other exception reads back as "#N/A!".
		/// </summary>
		static byte ErrorToCode( System.Exception A_0 )
		{
			string msgUp=A_0.Message.ToUpper();
			if ( msgUp.IndexOf( "NULL" ) > 0 )
			{
				return 0;
			}
			if ( msgUp.IndexOf( "DIV" ) > 0 )
			{
				return 7;
			}
			if ( msgUp.IndexOf( "VALUE" ) > 0 )
			{
				return 15;
			}
			if ( msgUp.IndexOf( "REF" ) > 0 )
			{
				return 23;
			}
			if ( msgUp.IndexOf( "NAME" ) > 0 )
			{
				return 29;
			}
			if ( msgUp.IndexOf( "NUM" ) > 0 )
			{
				return 36;
			}
			if ( msgUp.IndexOf( "N/A" ) > 0 )
			{
				return 42;
			}
			return 42;
		}
		/// <summary>
		/// Expands a MulBlank or MulRk record into one SetCellData call per column, starting at the
		/// record's first column.
		/// </summary>
		static void ReadMultiCell( Worksheet A_0, BiffReader A_1 )
		{
			int i=A_1.ReadUInt16(); // row
			int j=A_1.ReadUInt16(); // column
			int count=0;
			ushort[] xfIndexes=null; // xf indexes in range
			double[] values=null; // values as RK
			switch ( A_1.GetRecordType() )
			{
				case ColorIndex.MulBlank:
					// The record body holds the row and first column (4 bytes), count 2-byte XF
					// entries, and a 2-byte last column. So a 12-byte MulBlank holds (12-6)/2 = 3
					// cells.
					count=( A_1.RecordLength-6 )/2;
					xfIndexes=new ushort[ count ];
					for ( int l=0; l < count; l++ )
					{
						xfIndexes[ l ] = A_1.ReadWord(); // xf index
					}
					break;
				case ColorIndex.MulRk:
					// Each MulRk entry is a 2-byte XF plus a 4-byte RK value, 6 bytes in all, so a
					// 24-byte record gives (24-6)/6 = 3 cells.
					count=( A_1.RecordLength-6 )/6;
					xfIndexes=new ushort[ count ];
					values=new double[ count ];
					for ( int l=0; l < count; l++ )
					{
						xfIndexes[ l ] = A_1.ReadWord(); // xf index
						values[ l ] = A_1.ReadRkNumber(); // actual value
					}
					break;
				default:
					return;
			}
			// Consumes the trailing last-column field; the count already came from the record
			// length.
			A_1.ReadInt16();
			object v=null;
			for ( int l=0; l < count; l++ )
			{
				// values stays null for MulBlank, so those cells get a null value and only their
				// style.
				if ( values != null )
				{
					v=values[ l ];
				}
				SetCellData( A_0, i, j+l, (int)xfIndexes[ l ], v, null );
			}
		}
		/// <summary>
		/// Stores a decoded value in the cell at row A_1, column A_2, creating the cell if needed.
		/// The style is the entry at XF index A_3 in the workbook's BoundSheets list, taken as an
		/// XlStyle, and it replaces any existing format; an entry that is not an XlStyle gives a
		/// null format.
		/// </summary>
		static void SetCellData( Worksheet A_0, int A_1, int A_2, int A_3, object A_4, Cell.CellFormula A_5 )
		{
			XlStyle style=A_0.GetWorkbook().BoundSheets[ A_3 ] as XlStyle;
			// Doubles whose style has a number format with isCustomFormat set are read as dates
			// and turned into DateTime.
			if ( A_4 is double && style != null && style.NumberFormat != null )
			{      
				string s=XlStyle.ConvertDotNetFormat( style.NumberFormat );
				s = s.ToLower();
				if ( style.isCustomFormat )
				{ // Date
					A_4=FromSerialDate( (double)A_4 );
				}
			}
			Cell a=A_0.GetOrAddCell( A_1, A_2 );
			a.cellValue=A_4;
			a.cellFormat=style;
			// The formula is kept only when the workbook's KeepUnknownRecords is set; otherwise
			// the cell holds just the cached result.
			a.Formula=( A_0.GetWorkbook().KeepUnknownRecords ) ? A_5 : null;
		}
		/// <summary>
		/// Converts a serial number to a DateTime; results earlier than leapDayLimit get one day
		/// added, undoing the subtraction in ToSerialDate.
		/// </summary>
		static System.DateTime FromSerialDate( double A_0 )
		{
			DateTime dtVal=DateTime.FromOADate( A_0 );
			if ( dtVal < leapDayLimit )
			{
				dtVal = dtVal.AddDays( 1 );
			}
			return dtVal;
		}
		/// <summary>
		/// Converts a DateTime to a serial number, subtracting one for dates before leapDayLimit;
		/// serials of 1 or less are left unchanged.
		/// </summary>
		internal static double ToSerialDate( System.DateTime A_0 )
		{
			double d=A_0.ToOADate();
			if ( A_0 < leapDayLimit && d > 1 )
			{
				--d;
			}
			return d;
		}
	}
}
