/*
 * Maps one source column onto a result column by picking one of 81 typed loops from the pair
 * formed by the element Type of f[0] and the element Type of g, each drawn from long, int, short,
 * sbyte, byte, char, double, float and decimal. process() finds the pair, and the matching private
 * Process method works on raw pointers: when k is null it offsets the read start by
 * i.StartPosition and hands one contiguous span on, otherwise it walks k's 64-bit offsets one row
 * at a time. Each span or row goes to the ApplyValues overload for that pointer pair, and every
 * overload declared here throws NotSupportedException. Both paths end by setting g.Count to j.
 * CreateOperation builds an instance from column metadata through the (ColumnImpl, string)
 * constructor.
 */
using System;

/// <summary>
/// The ApplyValues overloads are the virtual hooks, and process() is the entry point that routes to
/// them by column type.
/// </summary>
internal class ColumnOperation2 : OperationBase
{
	/// <summary>
	/// Passes the column to the base constructor as a one-element array together with name; this is
	/// the signature that CreateOperation's type list (ColumnImpl, string) matches.
	/// </summary>
	public ColumnOperation2(C1.DataEngine.ColumnImpl column, string name)
		: base(new C1.DataEngine.ColumnImpl[1] { column }, name)
	{
		// Both constructors assign the same string to l, so an instance carries it however it was
		// built.
		l = "nouop";
	}

	/// <summary>
	/// The parameterless form runs the base constructor with no arguments, so l is the only thing
	/// set here.
	/// </summary>
	public ColumnOperation2()
	{
		l = "nouop";
	}

	/// <summary>
	/// Reports the result's display type: typeof(long) when f has no elements, otherwise the
	/// DisplayType of f[0], so the result is shown like its source column.
	/// </summary>
	public override Type GetResultDisplayType()
	{
		// An empty f leaves no column to consult, so long is the fallback; process() returns early
		// on the same condition.
		if (f.Length == 0)
		{
			return typeof(long);
		}
		return f[0].DisplayType;
	}

	/// <summary>
	/// Builds an operation from stored metadata: the first entry of info.OperationColumns is
	/// resolved to a column by full name through info.Meta, and it is paired with info.FullName, in
	/// the order the (ColumnImpl, string) constructor takes them.
	/// </summary>
	public static C1.DataEngine.IOperation CreateOperation(C1.DataEngine.Metadata.ColumnInfo info)
	{
		// The Type array and the argument array must stay aligned with each other and with the
		// constructor's parameter list; reordering one of them breaks the match. Only
		// OperationColumns[0] is read, so any further entries play no part here.
		return C1.DataEngine.Utils.GetOperation(info, new Type[2]
		{
			typeof(C1.DataEngine.ColumnImpl),
			typeof(string)
		}, new object[2]
		{
			info.Meta.FindByFullname(info.OperationColumns[0]),
			info.FullName
		});
	}

	/// <summary>
	/// Runs the typed loop for the current pair of element types. The chain tests the source type
	/// first and the target type second, each in the order long, int, short, sbyte, byte, char,
	/// double, float, decimal. A pair outside these nine by nine combinations matches no branch, so
	/// nothing runs and g.Count keeps whatever value it had.
	/// </summary>
	internal override void process()
	{
		// With no source column there is nothing to read, so the method returns before touching g.
		if (f.Length == 0)
		{
			return;
		}
		// Types are compared with ==, an exact match: a nullable or enum Type equals none of the
		// nine listed and falls through every branch.
		if (f[0].Type == typeof(long) && g.Type == typeof(long))
		{
			ProcessLongToLong(new long[100000], new long[100000]);
		}
		else if (f[0].Type == typeof(long) && g.Type == typeof(int))
		{
			ProcessLongToInt(new long[100000], new int[100000]);
		}
		else if (f[0].Type == typeof(long) && g.Type == typeof(short))
		{
			ProcessLongToShort(new long[100000], new short[100000]);
		}
		else if (f[0].Type == typeof(long) && g.Type == typeof(sbyte))
		{
			ProcessLongToSByte(new long[100000], new sbyte[100000]);
		}
		else if (f[0].Type == typeof(long) && g.Type == typeof(byte))
		{
			ProcessLongToByte(new long[100000], new byte[100000]);
		}
		else if (f[0].Type == typeof(long) && g.Type == typeof(char))
		{
			ProcessLongToChar(new long[100000], new char[100000]);
		}
		else if (f[0].Type == typeof(long) && g.Type == typeof(double))
		{
			ProcessLongToDouble(new long[100000], new double[100000]);
		}
		else if (f[0].Type == typeof(long) && g.Type == typeof(float))
		{
			ProcessLongToFloat(new long[100000], new float[100000]);
		}
		else if (f[0].Type == typeof(long) && g.Type == typeof(decimal))
		{
			ProcessLongToDecimal(new long[100000], new decimal[100000]);
		}
		else if (f[0].Type == typeof(int) && g.Type == typeof(long))
		{
			// From here on the source elements are int, 4 bytes each, so the Process methods in
			// this group scale offsets by 4.
			ProcessIntToLong(new int[100000], new long[100000]);
		}
		else if (f[0].Type == typeof(int) && g.Type == typeof(int))
		{
			ProcessIntToInt(new int[100000], new int[100000]);
		}
		else if (f[0].Type == typeof(int) && g.Type == typeof(short))
		{
			ProcessIntToShort(new int[100000], new short[100000]);
		}
		else if (f[0].Type == typeof(int) && g.Type == typeof(sbyte))
		{
			ProcessIntToSByte(new int[100000], new sbyte[100000]);
		}
		else if (f[0].Type == typeof(int) && g.Type == typeof(byte))
		{
			ProcessIntToByte(new int[100000], new byte[100000]);
		}
		else if (f[0].Type == typeof(int) && g.Type == typeof(char))
		{
			ProcessIntToChar(new int[100000], new char[100000]);
		}
		else if (f[0].Type == typeof(int) && g.Type == typeof(double))
		{
			ProcessIntToDouble(new int[100000], new double[100000]);
		}
		else if (f[0].Type == typeof(int) && g.Type == typeof(float))
		{
			ProcessIntToFloat(new int[100000], new float[100000]);
		}
		else if (f[0].Type == typeof(int) && g.Type == typeof(decimal))
		{
			ProcessIntToDecimal(new int[100000], new decimal[100000]);
		}
		else if (f[0].Type == typeof(short) && g.Type == typeof(long))
		{
			// Short sources start here, 2 bytes per element.
			ProcessShortToLong(new short[100000], new long[100000]);
		}
		else if (f[0].Type == typeof(short) && g.Type == typeof(int))
		{
			ProcessShortToInt(new short[100000], new int[100000]);
		}
		else if (f[0].Type == typeof(short) && g.Type == typeof(short))
		{
			ProcessShortToShort(new short[100000], new short[100000]);
		}
		else if (f[0].Type == typeof(short) && g.Type == typeof(sbyte))
		{
			ProcessShortToSByte(new short[100000], new sbyte[100000]);
		}
		else if (f[0].Type == typeof(short) && g.Type == typeof(byte))
		{
			ProcessShortToByte(new short[100000], new byte[100000]);
		}
		else if (f[0].Type == typeof(short) && g.Type == typeof(char))
		{
			ProcessShortToChar(new short[100000], new char[100000]);
		}
		else if (f[0].Type == typeof(short) && g.Type == typeof(double))
		{
			ProcessShortToDouble(new short[100000], new double[100000]);
		}
		else if (f[0].Type == typeof(short) && g.Type == typeof(float))
		{
			ProcessShortToFloat(new short[100000], new float[100000]);
		}
		else if (f[0].Type == typeof(short) && g.Type == typeof(decimal))
		{
			ProcessShortToDecimal(new short[100000], new decimal[100000]);
		}
		else if (f[0].Type == typeof(sbyte) && g.Type == typeof(long))
		{
			// Sbyte sources start here; at 1 byte per element their offsets are added without
			// scaling.
			ProcessSByteToLong(new sbyte[100000], new long[100000]);
		}
		else if (f[0].Type == typeof(sbyte) && g.Type == typeof(int))
		{
			ProcessSByteToInt(new sbyte[100000], new int[100000]);
		}
		else if (f[0].Type == typeof(sbyte) && g.Type == typeof(short))
		{
			ProcessSByteToShort(new sbyte[100000], new short[100000]);
		}
		else if (f[0].Type == typeof(sbyte) && g.Type == typeof(sbyte))
		{
			ProcessSByteToSByte(new sbyte[100000], new sbyte[100000]);
		}
		else if (f[0].Type == typeof(sbyte) && g.Type == typeof(byte))
		{
			ProcessSByteToByte(new sbyte[100000], new byte[100000]);
		}
		else if (f[0].Type == typeof(sbyte) && g.Type == typeof(char))
		{
			ProcessSByteToChar(new sbyte[100000], new char[100000]);
		}
		else if (f[0].Type == typeof(sbyte) && g.Type == typeof(double))
		{
			ProcessSByteToDouble(new sbyte[100000], new double[100000]);
		}
		else if (f[0].Type == typeof(sbyte) && g.Type == typeof(float))
		{
			ProcessSByteToFloat(new sbyte[100000], new float[100000]);
		}
		else if (f[0].Type == typeof(sbyte) && g.Type == typeof(decimal))
		{
			ProcessSByteToDecimal(new sbyte[100000], new decimal[100000]);
		}
		else if (f[0].Type == typeof(byte) && g.Type == typeof(long))
		{
			// Byte sources start here, also 1 byte per element and unscaled.
			ProcessByteToLong(new byte[100000], new long[100000]);
		}
		else if (f[0].Type == typeof(byte) && g.Type == typeof(int))
		{
			ProcessByteToInt(new byte[100000], new int[100000]);
		}
		else if (f[0].Type == typeof(byte) && g.Type == typeof(short))
		{
			ProcessByteToShort(new byte[100000], new short[100000]);
		}
		else if (f[0].Type == typeof(byte) && g.Type == typeof(sbyte))
		{
			ProcessByteToSByte(new byte[100000], new sbyte[100000]);
		}
		else if (f[0].Type == typeof(byte) && g.Type == typeof(byte))
		{
			ProcessByteToByte(new byte[100000], new byte[100000]);
		}
		else if (f[0].Type == typeof(byte) && g.Type == typeof(char))
		{
			ProcessByteToChar(new byte[100000], new char[100000]);
		}
		else if (f[0].Type == typeof(byte) && g.Type == typeof(double))
		{
			ProcessByteToDouble(new byte[100000], new double[100000]);
		}
		else if (f[0].Type == typeof(byte) && g.Type == typeof(float))
		{
			ProcessByteToFloat(new byte[100000], new float[100000]);
		}
		else if (f[0].Type == typeof(byte) && g.Type == typeof(decimal))
		{
			ProcessByteToDecimal(new byte[100000], new decimal[100000]);
		}
		else if (f[0].Type == typeof(char) && g.Type == typeof(long))
		{
			// Char sources start here, 2-byte UTF-16 code units.
			ProcessCharToLong(new char[100000], new long[100000]);
		}
		else if (f[0].Type == typeof(char) && g.Type == typeof(int))
		{
			ProcessCharToInt(new char[100000], new int[100000]);
		}
		else if (f[0].Type == typeof(char) && g.Type == typeof(short))
		{
			ProcessCharToShort(new char[100000], new short[100000]);
		}
		else if (f[0].Type == typeof(char) && g.Type == typeof(sbyte))
		{
			ProcessCharToSByte(new char[100000], new sbyte[100000]);
		}
		else if (f[0].Type == typeof(char) && g.Type == typeof(byte))
		{
			ProcessCharToByte(new char[100000], new byte[100000]);
		}
		else if (f[0].Type == typeof(char) && g.Type == typeof(char))
		{
			ProcessCharToChar(new char[100000], new char[100000]);
		}
		else if (f[0].Type == typeof(char) && g.Type == typeof(double))
		{
			ProcessCharToDouble(new char[100000], new double[100000]);
		}
		else if (f[0].Type == typeof(char) && g.Type == typeof(float))
		{
			ProcessCharToFloat(new char[100000], new float[100000]);
		}
		else if (f[0].Type == typeof(char) && g.Type == typeof(decimal))
		{
			ProcessCharToDecimal(new char[100000], new decimal[100000]);
		}
		else if (f[0].Type == typeof(double) && g.Type == typeof(long))
		{
			// Double sources start here, 8 bytes per element like long.
			ProcessDoubleToLong(new double[100000], new long[100000]);
		}
		else if (f[0].Type == typeof(double) && g.Type == typeof(int))
		{
			ProcessDoubleToInt(new double[100000], new int[100000]);
		}
		else if (f[0].Type == typeof(double) && g.Type == typeof(short))
		{
			ProcessDoubleToShort(new double[100000], new short[100000]);
		}
		else if (f[0].Type == typeof(double) && g.Type == typeof(sbyte))
		{
			ProcessDoubleToSByte(new double[100000], new sbyte[100000]);
		}
		else if (f[0].Type == typeof(double) && g.Type == typeof(byte))
		{
			ProcessDoubleToByte(new double[100000], new byte[100000]);
		}
		else if (f[0].Type == typeof(double) && g.Type == typeof(char))
		{
			ProcessDoubleToChar(new double[100000], new char[100000]);
		}
		else if (f[0].Type == typeof(double) && g.Type == typeof(double))
		{
			ProcessDoubleToDouble(new double[100000], new double[100000]);
		}
		else if (f[0].Type == typeof(double) && g.Type == typeof(float))
		{
			ProcessDoubleToFloat(new double[100000], new float[100000]);
		}
		else if (f[0].Type == typeof(double) && g.Type == typeof(decimal))
		{
			ProcessDoubleToDecimal(new double[100000], new decimal[100000]);
		}
		else if (f[0].Type == typeof(float) && g.Type == typeof(long))
		{
			// Float sources start here, 4 bytes per element.
			ProcessFloatToLong(new float[100000], new long[100000]);
		}
		else if (f[0].Type == typeof(float) && g.Type == typeof(int))
		{
			ProcessFloatToInt(new float[100000], new int[100000]);
		}
		else if (f[0].Type == typeof(float) && g.Type == typeof(short))
		{
			ProcessFloatToShort(new float[100000], new short[100000]);
		}
		else if (f[0].Type == typeof(float) && g.Type == typeof(sbyte))
		{
			ProcessFloatToSByte(new float[100000], new sbyte[100000]);
		}
		else if (f[0].Type == typeof(float) && g.Type == typeof(byte))
		{
			ProcessFloatToByte(new float[100000], new byte[100000]);
		}
		else if (f[0].Type == typeof(float) && g.Type == typeof(char))
		{
			ProcessFloatToChar(new float[100000], new char[100000]);
		}
		else if (f[0].Type == typeof(float) && g.Type == typeof(double))
		{
			ProcessFloatToDouble(new float[100000], new double[100000]);
		}
		else if (f[0].Type == typeof(float) && g.Type == typeof(float))
		{
			ProcessFloatToFloat(new float[100000], new float[100000]);
		}
		else if (f[0].Type == typeof(float) && g.Type == typeof(decimal))
		{
			ProcessFloatToDecimal(new float[100000], new decimal[100000]);
		}
		else if (f[0].Type == typeof(decimal) && g.Type == typeof(long))
		{
			// Decimal sources close the chain, at 16 bytes per element the widest stride of all.
			ProcessDecimalToLong(new decimal[100000], new long[100000]);
		}
		else if (f[0].Type == typeof(decimal) && g.Type == typeof(int))
		{
			ProcessDecimalToInt(new decimal[100000], new int[100000]);
		}
		else if (f[0].Type == typeof(decimal) && g.Type == typeof(short))
		{
			ProcessDecimalToShort(new decimal[100000], new short[100000]);
		}
		else if (f[0].Type == typeof(decimal) && g.Type == typeof(sbyte))
		{
			ProcessDecimalToSByte(new decimal[100000], new sbyte[100000]);
		}
		else if (f[0].Type == typeof(decimal) && g.Type == typeof(byte))
		{
			ProcessDecimalToByte(new decimal[100000], new byte[100000]);
		}
		else if (f[0].Type == typeof(decimal) && g.Type == typeof(char))
		{
			ProcessDecimalToChar(new decimal[100000], new char[100000]);
		}
		else if (f[0].Type == typeof(decimal) && g.Type == typeof(double))
		{
			ProcessDecimalToDouble(new decimal[100000], new double[100000]);
		}
		else if (f[0].Type == typeof(decimal) && g.Type == typeof(float))
		{
			ProcessDecimalToFloat(new decimal[100000], new float[100000]);
		}
		else if (f[0].Type == typeof(decimal) && g.Type == typeof(decimal))
		{
			ProcessDecimalToDecimal(new decimal[100000], new decimal[100000]);
		}
	}

	/// <summary>
	/// Sets the pattern every Process method below repeats: locate the first source element, then
	/// either map k's row offsets one at a time or hand the whole contiguous span to ApplyValues in
	/// a single call. Here both sides are 8-byte long values.
	/// </summary>
	private unsafe void ProcessLongToLong(long[] sourceBuffer, long[] targetBuffer)
	{
		// A non-null k switches to the gathered, row-by-row path.
		bool indexed = k != null;
		// The start offset applies only to the contiguous path, and only when f[0].Count differs
		// from i.Length, so a span covering the whole column starts at element 0. Example: Count
		// 1000, i.Length 200, i.StartPosition 400 gives startPosition 400; with Count 200 and
		// Length 200 it is 0 whatever StartPosition holds. When k is set it is always 0, so k's
		// offsets count from the column's first element.
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		// The element offset is scaled to bytes before the cast, because arithmetic on a byte
		// pointer moves one byte per unit: startPosition 400 becomes 3200 bytes for 8-byte longs.
		long* source = (long*)((byte*)f[0].PtrRead + startPosition * 8);
		// Writes always begin at g's first element; the source offset is never applied to the
		// target, so result row r lands at target[r].
		long* target = (long*)g.PtrRead;
		if (indexed)
		{
			// k's buffer is read as 64-bit element offsets, one per result row.
			long* indexes = (long*)k.PtrRead;
			// Runs for j rows and stops early once akk is true; akk is checked before each row,
			// and rows already written keep their values.
			for (int row = 0; row < j && !akk; row++)
			{
				// Each row reads the element at offset indexes[row], scaled by 8 bytes, into
				// result slot row, passing a count of 1. Example: indexes {5, 2} read source
				// elements 5 and 2, at bytes 40 and 16, into target[0] and target[1].
				ApplyValues((long*)((byte*)source + indexes[row] * 8), target + row, 1L);
			}
		}
		else
		{
			// One call covers i.Length contiguous elements from source and writes the same number
			// of slots from target[0].
			ApplyValues(source, target, i.Length);
		}
		// g.Count is set to j on both paths, also when akk ended the indexed loop early or when
		// i.Length differs from j.
		g.Count = j;
	}

	/// <summary>
	/// Base form of the long-to-long hook. Any call that reaches it throws NotSupportedException;
	/// with j equal to 0 on the indexed path no call is made and ProcessLongToLong still sets
	/// g.Count. count is 1 per indexed row or i.Length for the span.
	/// </summary>
	internal virtual unsafe void ApplyValues(long* source, long* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Long source, int target: each source element spans 8 bytes and each result slot 4, so on the
	/// indexed path offset 10 is read at source byte 80 while row 10 is written at target byte 40.
	/// </summary>
	private unsafe void ProcessLongToInt(long[] sourceBuffer, int[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		long* source = (long*)((byte*)f[0].PtrRead + startPosition * 8);
		int* target = (int*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((long*)((byte*)source + indexes[row] * 8), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(long* source, int* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Long to short: reads step 8 bytes and writes step 2; with startPosition 3 the contiguous
	/// span begins at source byte 24 while the first write still goes to target byte 0.
	/// </summary>
	private unsafe void ProcessLongToShort(long[] sourceBuffer, short[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		long* source = (long*)((byte*)f[0].PtrRead + startPosition * 8);
		short* target = (short*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((long*)((byte*)source + indexes[row] * 8), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(long* source, short* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Long to sbyte: 8-byte reads into 1-byte slots, so j rows take j bytes of the target; for j
	/// equal to 100 that is 100 target bytes from 800 bytes of source reads.
	/// </summary>
	private unsafe void ProcessLongToSByte(long[] sourceBuffer, sbyte[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		long* source = (long*)((byte*)f[0].PtrRead + startPosition * 8);
		sbyte* target = (sbyte*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((long*)((byte*)source + indexes[row] * 8), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(long* source, sbyte* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Long to byte: the same layout as the sbyte variant with an unsigned target; the write
	/// pointer is taken from g.PtrRead without a cast, and row r is written at byte r.
	/// </summary>
	private unsafe void ProcessLongToByte(long[] sourceBuffer, byte[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		long* source = (long*)((byte*)f[0].PtrRead + startPosition * 8);
		byte* target = g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((long*)((byte*)source + indexes[row] * 8), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(long* source, byte* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Long to char: the target holds 2-byte UTF-16 units, so row 7 is written at target byte 14,
	/// while source offset 7 keeps the 8-byte stride at byte 56.
	/// </summary>
	private unsafe void ProcessLongToChar(long[] sourceBuffer, char[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		long* source = (long*)((byte*)f[0].PtrRead + startPosition * 8);
		char* target = (char*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((long*)((byte*)source + indexes[row] * 8), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(long* source, char* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Long to double: both types are 8 bytes, so the strides match, yet the start offset still
	/// moves only the source: startPosition 5 reads from byte 40 and writes from byte 0.
	/// </summary>
	private unsafe void ProcessLongToDouble(long[] sourceBuffer, double[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		long* source = (long*)((byte*)f[0].PtrRead + startPosition * 8);
		double* target = (double*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((long*)((byte*)source + indexes[row] * 8), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(long* source, double* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Long to float: 8-byte reads into 4-byte writes; an indexed row whose offset is 0 reads the
	/// column's first long, since startPosition is 0 whenever k is set.
	/// </summary>
	private unsafe void ProcessLongToFloat(long[] sourceBuffer, float[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		long* source = (long*)((byte*)f[0].PtrRead + startPosition * 8);
		float* target = (float*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((long*)((byte*)source + indexes[row] * 8), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(long* source, float* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Long to decimal: the target takes 16 bytes per slot, twice the source stride, so row 2 is
	/// written at target byte 32 while source offset 2 sits at byte 16.
	/// </summary>
	private unsafe void ProcessLongToDecimal(long[] sourceBuffer, decimal[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		long* source = (long*)((byte*)f[0].PtrRead + startPosition * 8);
		decimal* target = (decimal*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((long*)((byte*)source + indexes[row] * 8), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(long* source, decimal* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// First of the int-source methods, which scale offsets by 4: startPosition 250 places the
	/// first contiguous read 1000 bytes past f[0].PtrRead, and the long target is written from byte
	/// 0 in steps of 8.
	/// </summary>
	private unsafe void ProcessIntToLong(int[] sourceBuffer, long[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		int* source = (int*)((byte*)f[0].PtrRead + startPosition * 4);
		long* target = (long*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((int*)((byte*)source + indexes[row] * 4), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(int* source, long* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Int to int, 4 bytes each side. k's offsets count from element 0 of f[0], so offset 12 reads
	/// source byte 48, and row 12 also writes target byte 48.
	/// </summary>
	private unsafe void ProcessIntToInt(int[] sourceBuffer, int[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		int* source = (int*)((byte*)f[0].PtrRead + startPosition * 4);
		int* target = (int*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((int*)((byte*)source + indexes[row] * 4), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(int* source, int* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Int to short: 4-byte reads, 2-byte writes; with i.Length 3 the single contiguous call covers
	/// 12 source bytes and 6 target bytes.
	/// </summary>
	private unsafe void ProcessIntToShort(int[] sourceBuffer, short[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		int* source = (int*)((byte*)f[0].PtrRead + startPosition * 4);
		short* target = (short*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((int*)((byte*)source + indexes[row] * 4), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(int* source, short* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Int to sbyte: each 4-byte source value maps to a 1-byte slot, and row r lands at target byte
	/// r; the indexed loop stops before the next row once akk is true.
	/// </summary>
	private unsafe void ProcessIntToSByte(int[] sourceBuffer, sbyte[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		int* source = (int*)((byte*)f[0].PtrRead + startPosition * 4);
		sbyte* target = (sbyte*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((int*)((byte*)source + indexes[row] * 4), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(int* source, sbyte* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Int to byte: the same layout as the sbyte target; offset 9 in k reads source byte 36, and
	/// the row number, not the offset, decides where the value is written.
	/// </summary>
	private unsafe void ProcessIntToByte(int[] sourceBuffer, byte[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		int* source = (int*)((byte*)f[0].PtrRead + startPosition * 4);
		byte* target = g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((int*)((byte*)source + indexes[row] * 4), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(int* source, byte* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Int to char: 4-byte reads into 2-byte char slots; when f[0].Count equals i.Length the
	/// contiguous read starts at element 0 even if i.StartPosition is nonzero.
	/// </summary>
	private unsafe void ProcessIntToChar(int[] sourceBuffer, char[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		int* source = (int*)((byte*)f[0].PtrRead + startPosition * 4);
		char* target = (char*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((int*)((byte*)source + indexes[row] * 4), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(int* source, char* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Int to double: the 4-byte source is written with an 8-byte target stride; row 4 writes at
	/// target byte 32 while offset 4 reads source byte 16.
	/// </summary>
	private unsafe void ProcessIntToDouble(int[] sourceBuffer, double[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		int* source = (int*)((byte*)f[0].PtrRead + startPosition * 4);
		double* target = (double*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((int*)((byte*)source + indexes[row] * 4), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(int* source, double* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Int to float: both strides are 4 bytes; startPosition 100 shifts the contiguous read by 400
	/// bytes, while writes begin at g's first slot.
	/// </summary>
	private unsafe void ProcessIntToFloat(int[] sourceBuffer, float[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		int* source = (int*)((byte*)f[0].PtrRead + startPosition * 4);
		float* target = (float*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((int*)((byte*)source + indexes[row] * 4), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(int* source, float* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Int to decimal: 4-byte reads and 16-byte writes, so j rows fill 16 times j bytes of the
	/// target, for example 160 bytes for 10 rows.
	/// </summary>
	private unsafe void ProcessIntToDecimal(int[] sourceBuffer, decimal[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		int* source = (int*)((byte*)f[0].PtrRead + startPosition * 4);
		decimal* target = (decimal*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((int*)((byte*)source + indexes[row] * 4), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(int* source, decimal* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// First short-source method: offsets are scaled by 2, so startPosition 50 puts the contiguous
	/// read at byte 100; writes go to 8-byte long slots from g's start.
	/// </summary>
	private unsafe void ProcessShortToLong(short[] sourceBuffer, long[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		short* source = (short*)((byte*)f[0].PtrRead + startPosition * 2);
		long* target = (long*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((short*)((byte*)source + indexes[row] * 2), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(short* source, long* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Short to int: 2-byte reads, 4-byte writes; indexed offset 6 reads source byte 12, and row 1
	/// always writes target byte 4 whatever its offset.
	/// </summary>
	private unsafe void ProcessShortToInt(short[] sourceBuffer, int[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		short* source = (short*)((byte*)f[0].PtrRead + startPosition * 2);
		int* target = (int*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((short*)((byte*)source + indexes[row] * 2), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(short* source, int* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Short to short: equal 2-byte strides; only the source side is shifted by startPosition, for
	/// example 8 elements or 16 bytes.
	/// </summary>
	private unsafe void ProcessShortToShort(short[] sourceBuffer, short[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		short* source = (short*)((byte*)f[0].PtrRead + startPosition * 2);
		short* target = (short*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((short*)((byte*)source + indexes[row] * 2), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(short* source, short* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Short to sbyte: 2-byte reads into 1-byte writes; with k null, f[0].Count 500 and i.Length
	/// 100, reading starts i.StartPosition elements in.
	/// </summary>
	private unsafe void ProcessShortToSByte(short[] sourceBuffer, sbyte[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		short* source = (short*)((byte*)f[0].PtrRead + startPosition * 2);
		sbyte* target = (sbyte*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((short*)((byte*)source + indexes[row] * 2), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(short* source, sbyte* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Short to byte: the same layout as the sbyte target; each pass of the indexed loop hands
	/// ApplyValues exactly one element.
	/// </summary>
	private unsafe void ProcessShortToByte(short[] sourceBuffer, byte[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		short* source = (short*)((byte*)f[0].PtrRead + startPosition * 2);
		byte* target = g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((short*)((byte*)source + indexes[row] * 2), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(short* source, byte* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Short to char: both sides are 2 bytes wide, so row 3 and source offset 3 both sit at byte 6
	/// of their own buffers.
	/// </summary>
	private unsafe void ProcessShortToChar(short[] sourceBuffer, char[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		short* source = (short*)((byte*)f[0].PtrRead + startPosition * 2);
		char* target = (char*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((short*)((byte*)source + indexes[row] * 2), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(short* source, char* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Short to double: 2-byte reads into 8-byte writes; a contiguous span of i.Length elements
	/// takes 2 times i.Length source bytes and 8 times i.Length target bytes.
	/// </summary>
	private unsafe void ProcessShortToDouble(short[] sourceBuffer, double[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		short* source = (short*)((byte*)f[0].PtrRead + startPosition * 2);
		double* target = (double*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((short*)((byte*)source + indexes[row] * 2), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(short* source, double* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Short to float: 2-byte reads, 4-byte writes; when the column count equals i.Length,
	/// startPosition is 0 and the span is read from the first element.
	/// </summary>
	private unsafe void ProcessShortToFloat(short[] sourceBuffer, float[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		short* source = (short*)((byte*)f[0].PtrRead + startPosition * 2);
		float* target = (float*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((short*)((byte*)source + indexes[row] * 2), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(short* source, float* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Short to decimal: 2-byte source stride, 16-byte target stride; row 5 writes at target byte
	/// 80 while offset 5 reads source byte 10.
	/// </summary>
	private unsafe void ProcessShortToDecimal(short[] sourceBuffer, decimal[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		short* source = (short*)((byte*)f[0].PtrRead + startPosition * 2);
		decimal* target = (decimal*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((short*)((byte*)source + indexes[row] * 2), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(short* source, decimal* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// First sbyte-source method: one byte per element, so startPosition and k's offsets are added
	/// to the byte pointer unscaled; startPosition 30 reads from byte 30.
	/// </summary>
	private unsafe void ProcessSByteToLong(sbyte[] sourceBuffer, long[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		sbyte* source = (sbyte*)((byte*)f[0].PtrRead + startPosition);
		long* target = (long*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((sbyte*)((byte*)source + indexes[row]), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(sbyte* source, long* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Sbyte to int: 1-byte reads into 4-byte slots; indexed offset 17 reads byte 17 past
	/// f[0].PtrRead, and row 17 writes at target byte 68.
	/// </summary>
	private unsafe void ProcessSByteToInt(sbyte[] sourceBuffer, int[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		sbyte* source = (sbyte*)((byte*)f[0].PtrRead + startPosition);
		int* target = (int*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((sbyte*)((byte*)source + indexes[row]), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(sbyte* source, int* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Sbyte to short: 1-byte reads, 2-byte writes; with j equal to 0 the indexed loop never calls
	/// ApplyValues, and g.Count still becomes 0.
	/// </summary>
	private unsafe void ProcessSByteToShort(sbyte[] sourceBuffer, short[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		sbyte* source = (sbyte*)((byte*)f[0].PtrRead + startPosition);
		short* target = (short*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((sbyte*)((byte*)source + indexes[row]), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(sbyte* source, short* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Sbyte to sbyte: one byte per element on both sides, so startPosition, k's offsets and row
	/// numbers are all byte positions.
	/// </summary>
	private unsafe void ProcessSByteToSByte(sbyte[] sourceBuffer, sbyte[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		sbyte* source = (sbyte*)((byte*)f[0].PtrRead + startPosition);
		sbyte* target = (sbyte*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((sbyte*)((byte*)source + indexes[row]), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(sbyte* source, sbyte* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Sbyte to byte: both pointers address single bytes and only select the (sbyte*, byte*)
	/// overload; no value is read or changed in this method itself.
	/// </summary>
	private unsafe void ProcessSByteToByte(sbyte[] sourceBuffer, byte[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		sbyte* source = (sbyte*)((byte*)f[0].PtrRead + startPosition);
		byte* target = g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((sbyte*)((byte*)source + indexes[row]), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(sbyte* source, byte* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Sbyte to char: 1-byte reads into 2-byte char slots, so row 20 is written at target byte 40.
	/// </summary>
	private unsafe void ProcessSByteToChar(sbyte[] sourceBuffer, char[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		sbyte* source = (sbyte*)((byte*)f[0].PtrRead + startPosition);
		char* target = (char*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((sbyte*)((byte*)source + indexes[row]), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(sbyte* source, char* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Sbyte to double: 1-byte reads, 8-byte writes; a contiguous span of 64 elements covers 64
	/// source bytes and 512 target bytes.
	/// </summary>
	private unsafe void ProcessSByteToDouble(sbyte[] sourceBuffer, double[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		sbyte* source = (sbyte*)((byte*)f[0].PtrRead + startPosition);
		double* target = (double*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((sbyte*)((byte*)source + indexes[row]), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(sbyte* source, double* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Sbyte to float: 1-byte reads into 4-byte slots; the akk test runs before the first row as
	/// well, so a flag that is already set skips the loop entirely.
	/// </summary>
	private unsafe void ProcessSByteToFloat(sbyte[] sourceBuffer, float[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		sbyte* source = (sbyte*)((byte*)f[0].PtrRead + startPosition);
		float* target = (float*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((sbyte*)((byte*)source + indexes[row]), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(sbyte* source, float* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Sbyte to decimal: the widest ratio in this group, 1 source byte for 16 target bytes; row 2
	/// writes at byte 32.
	/// </summary>
	private unsafe void ProcessSByteToDecimal(sbyte[] sourceBuffer, decimal[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		sbyte* source = (sbyte*)((byte*)f[0].PtrRead + startPosition);
		decimal* target = (decimal*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((sbyte*)((byte*)source + indexes[row]), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(sbyte* source, decimal* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// First byte-source method: like sbyte, one byte per element with unscaled offsets; the outer
	/// (byte*) cast on source changes nothing, since the inner expression is already a byte
	/// pointer.
	/// </summary>
	private unsafe void ProcessByteToLong(byte[] sourceBuffer, long[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		byte* source = (byte*)((byte*)f[0].PtrRead + startPosition);
		long* target = (long*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((byte*)((byte*)source + indexes[row]), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(byte* source, long* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Byte to int: 1-byte reads, 4-byte writes; startPosition 12 moves the contiguous read 12
	/// bytes, while writes start at g's first slot.
	/// </summary>
	private unsafe void ProcessByteToInt(byte[] sourceBuffer, int[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		byte* source = (byte*)((byte*)f[0].PtrRead + startPosition);
		int* target = (int*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((byte*)((byte*)source + indexes[row]), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(byte* source, int* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Byte to short: k's offsets are 64-bit, so an offset such as 70000 reads byte 70000 past the
	/// source start as directly as a small one.
	/// </summary>
	private unsafe void ProcessByteToShort(byte[] sourceBuffer, short[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		byte* source = (byte*)((byte*)f[0].PtrRead + startPosition);
		short* target = (short*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((byte*)((byte*)source + indexes[row]), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(byte* source, short* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Byte to sbyte: one byte on each side; row r reads from source position indexes[r] and writes
	/// target position r.
	/// </summary>
	private unsafe void ProcessByteToSByte(byte[] sourceBuffer, sbyte[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		byte* source = (byte*)((byte*)f[0].PtrRead + startPosition);
		sbyte* target = (sbyte*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((byte*)((byte*)source + indexes[row]), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(byte* source, sbyte* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Byte to byte: every pointer here is a byte pointer, so no scaling appears anywhere, and the
	/// contiguous call passes i.Length bytes.
	/// </summary>
	private unsafe void ProcessByteToByte(byte[] sourceBuffer, byte[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		byte* source = (byte*)((byte*)f[0].PtrRead + startPosition);
		byte* target = g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((byte*)((byte*)source + indexes[row]), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(byte* source, byte* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Byte to char: 1-byte reads into 2-byte char slots; row 9 is written at target byte 18.
	/// </summary>
	private unsafe void ProcessByteToChar(byte[] sourceBuffer, char[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		byte* source = (byte*)((byte*)f[0].PtrRead + startPosition);
		char* target = (char*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((byte*)((byte*)source + indexes[row]), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(byte* source, char* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Byte to double: 1-byte reads, 8-byte writes; j rows fill 8 times j bytes, for example 8000
	/// bytes for 1000 rows.
	/// </summary>
	private unsafe void ProcessByteToDouble(byte[] sourceBuffer, double[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		byte* source = (byte*)((byte*)f[0].PtrRead + startPosition);
		double* target = (double*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((byte*)((byte*)source + indexes[row]), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(byte* source, double* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Byte to float: 1-byte reads, 4-byte writes; when f[0].Count equals i.Length the conditional
	/// never evaluates i.StartPosition.
	/// </summary>
	private unsafe void ProcessByteToFloat(byte[] sourceBuffer, float[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		byte* source = (byte*)((byte*)f[0].PtrRead + startPosition);
		float* target = (float*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((byte*)((byte*)source + indexes[row]), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(byte* source, float* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Byte to decimal: 1-byte reads, 16-byte writes; indexed offset 3 reads byte 3, and row 3
	/// writes at target byte 48.
	/// </summary>
	private unsafe void ProcessByteToDecimal(byte[] sourceBuffer, decimal[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		byte* source = (byte*)((byte*)f[0].PtrRead + startPosition);
		decimal* target = (decimal*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((byte*)((byte*)source + indexes[row]), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(byte* source, decimal* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// First char-source method: 2-byte UTF-16 units with offsets scaled by 2; startPosition 40
	/// starts the read at byte 80, and writes go into 8-byte long slots.
	/// </summary>
	private unsafe void ProcessCharToLong(char[] sourceBuffer, long[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		char* source = (char*)((byte*)f[0].PtrRead + startPosition * 2);
		long* target = (long*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((char*)((byte*)source + indexes[row] * 2), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(char* source, long* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Char to int: 2-byte reads into 4-byte slots; row 6 is written at target byte 24, and offset
	/// 6 is read at source byte 12.
	/// </summary>
	private unsafe void ProcessCharToInt(char[] sourceBuffer, int[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		char* source = (char*)((byte*)f[0].PtrRead + startPosition * 2);
		int* target = (int*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((char*)((byte*)source + indexes[row] * 2), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(char* source, int* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Char to short: both types are 2 bytes wide; the pointers differ only in declared type, which
	/// is what selects the (char*, short*) overload.
	/// </summary>
	private unsafe void ProcessCharToShort(char[] sourceBuffer, short[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		char* source = (char*)((byte*)f[0].PtrRead + startPosition * 2);
		short* target = (short*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((char*)((byte*)source + indexes[row] * 2), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(char* source, short* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Char to sbyte: 2-byte reads, 1-byte writes; i.Length 50 spans 100 source bytes and 50 target
	/// bytes in one call.
	/// </summary>
	private unsafe void ProcessCharToSByte(char[] sourceBuffer, sbyte[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		char* source = (char*)((byte*)f[0].PtrRead + startPosition * 2);
		sbyte* target = (sbyte*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((char*)((byte*)source + indexes[row] * 2), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(char* source, sbyte* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Char to byte: as with the sbyte target, 2-byte reads into 1-byte slots, and row r writes
	/// byte r.
	/// </summary>
	private unsafe void ProcessCharToByte(char[] sourceBuffer, byte[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		char* source = (char*)((byte*)f[0].PtrRead + startPosition * 2);
		byte* target = g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((char*)((byte*)source + indexes[row] * 2), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(char* source, byte* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Char to char: equal 2-byte strides; with startPosition 4 the read starts at byte 8 and the
	/// write at byte 0.
	/// </summary>
	private unsafe void ProcessCharToChar(char[] sourceBuffer, char[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		char* source = (char*)((byte*)f[0].PtrRead + startPosition * 2);
		char* target = (char*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((char*)((byte*)source + indexes[row] * 2), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(char* source, char* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Char to double: 2-byte reads, 8-byte writes; offset 11 reads source byte 22, and row 11
	/// writes target byte 88.
	/// </summary>
	private unsafe void ProcessCharToDouble(char[] sourceBuffer, double[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		char* source = (char*)((byte*)f[0].PtrRead + startPosition * 2);
		double* target = (double*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((char*)((byte*)source + indexes[row] * 2), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(char* source, double* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Char to float: 2-byte reads, 4-byte writes; akk is read again before each row, so the
	/// indexed loop can stop midway while the rows before it keep their written values.
	/// </summary>
	private unsafe void ProcessCharToFloat(char[] sourceBuffer, float[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		char* source = (char*)((byte*)f[0].PtrRead + startPosition * 2);
		float* target = (float*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((char*)((byte*)source + indexes[row] * 2), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(char* source, float* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Char to decimal: 2-byte reads, 16-byte writes; row 4 writes at target byte 64.
	/// </summary>
	private unsafe void ProcessCharToDecimal(char[] sourceBuffer, decimal[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		char* source = (char*)((byte*)f[0].PtrRead + startPosition * 2);
		decimal* target = (decimal*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((char*)((byte*)source + indexes[row] * 2), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(char* source, decimal* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// First double-source method: 8-byte elements with offsets scaled by 8; startPosition 25
	/// starts reading at byte 200, and writes go into 8-byte long slots.
	/// </summary>
	private unsafe void ProcessDoubleToLong(double[] sourceBuffer, long[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		double* source = (double*)((byte*)f[0].PtrRead + startPosition * 8);
		long* target = (long*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((double*)((byte*)source + indexes[row] * 8), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(double* source, long* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Double to int: 8-byte reads, 4-byte writes; offset 3 reads source byte 24, and row 3 writes
	/// target byte 12.
	/// </summary>
	private unsafe void ProcessDoubleToInt(double[] sourceBuffer, int[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		double* source = (double*)((byte*)f[0].PtrRead + startPosition * 8);
		int* target = (int*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((double*)((byte*)source + indexes[row] * 8), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(double* source, int* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Double to short: 8-byte reads, 2-byte writes; a contiguous span of 10 elements reads 80
	/// bytes and writes 20.
	/// </summary>
	private unsafe void ProcessDoubleToShort(double[] sourceBuffer, short[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		double* source = (double*)((byte*)f[0].PtrRead + startPosition * 8);
		short* target = (short*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((double*)((byte*)source + indexes[row] * 8), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(double* source, short* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Double to sbyte: 8-byte reads into single bytes; row r writes byte r of the target.
	/// </summary>
	private unsafe void ProcessDoubleToSByte(double[] sourceBuffer, sbyte[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		double* source = (double*)((byte*)f[0].PtrRead + startPosition * 8);
		sbyte* target = (sbyte*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((double*)((byte*)source + indexes[row] * 8), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(double* source, sbyte* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Double to byte: the same strides as the sbyte variant; the overload chosen is (double*,
	/// byte*).
	/// </summary>
	private unsafe void ProcessDoubleToByte(double[] sourceBuffer, byte[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		double* source = (double*)((byte*)f[0].PtrRead + startPosition * 8);
		byte* target = g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((double*)((byte*)source + indexes[row] * 8), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(double* source, byte* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Double to char: 8-byte reads into 2-byte char slots; row 15 writes at target byte 30.
	/// </summary>
	private unsafe void ProcessDoubleToChar(double[] sourceBuffer, char[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		double* source = (double*)((byte*)f[0].PtrRead + startPosition * 8);
		char* target = (char*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((double*)((byte*)source + indexes[row] * 8), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(double* source, char* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Double to double: equal 8-byte strides, yet only the source is shifted by startPosition, so
	/// startPosition 2 reads from byte 16 and writes from byte 0.
	/// </summary>
	private unsafe void ProcessDoubleToDouble(double[] sourceBuffer, double[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		double* source = (double*)((byte*)f[0].PtrRead + startPosition * 8);
		double* target = (double*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((double*)((byte*)source + indexes[row] * 8), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(double* source, double* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Double to float: 8-byte reads, 4-byte writes; as row 1, offset 1 is read at source byte 8
	/// and written at target byte 4.
	/// </summary>
	private unsafe void ProcessDoubleToFloat(double[] sourceBuffer, float[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		double* source = (double*)((byte*)f[0].PtrRead + startPosition * 8);
		float* target = (float*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((double*)((byte*)source + indexes[row] * 8), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(double* source, float* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Double to decimal: 8-byte reads, 16-byte writes, so j rows need 16 times j bytes in the
	/// target.
	/// </summary>
	private unsafe void ProcessDoubleToDecimal(double[] sourceBuffer, decimal[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		double* source = (double*)((byte*)f[0].PtrRead + startPosition * 8);
		decimal* target = (decimal*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((double*)((byte*)source + indexes[row] * 8), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(double* source, decimal* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// First float-source method: 4-byte elements with offsets scaled by 4; startPosition 10 reads
	/// from byte 40 into 8-byte long slots.
	/// </summary>
	private unsafe void ProcessFloatToLong(float[] sourceBuffer, long[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		float* source = (float*)((byte*)f[0].PtrRead + startPosition * 4);
		long* target = (long*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((float*)((byte*)source + indexes[row] * 4), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(float* source, long* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Float to int: both 4 bytes, so row 2 and offset 2 both sit at byte 8 of their own buffers.
	/// </summary>
	private unsafe void ProcessFloatToInt(float[] sourceBuffer, int[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		float* source = (float*)((byte*)f[0].PtrRead + startPosition * 4);
		int* target = (int*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((float*)((byte*)source + indexes[row] * 4), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(float* source, int* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Float to short: 4-byte reads, 2-byte writes; i.Length 8 reads 32 bytes and writes 16.
	/// </summary>
	private unsafe void ProcessFloatToShort(float[] sourceBuffer, short[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		float* source = (float*)((byte*)f[0].PtrRead + startPosition * 4);
		short* target = (short*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((float*)((byte*)source + indexes[row] * 4), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(float* source, short* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Float to sbyte: 4-byte reads into 1-byte slots; row 30 writes at target byte 30.
	/// </summary>
	private unsafe void ProcessFloatToSByte(float[] sourceBuffer, sbyte[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		float* source = (float*)((byte*)f[0].PtrRead + startPosition * 4);
		sbyte* target = (sbyte*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((float*)((byte*)source + indexes[row] * 4), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(float* source, sbyte* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Float to byte: the same strides as the sbyte target, routed to the (float*, byte*) overload.
	/// </summary>
	private unsafe void ProcessFloatToByte(float[] sourceBuffer, byte[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		float* source = (float*)((byte*)f[0].PtrRead + startPosition * 4);
		byte* target = g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((float*)((byte*)source + indexes[row] * 4), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(float* source, byte* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Float to char: 4-byte reads into 2-byte slots; offset 5 reads source byte 20, and row 5
	/// writes target byte 10.
	/// </summary>
	private unsafe void ProcessFloatToChar(float[] sourceBuffer, char[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		float* source = (float*)((byte*)f[0].PtrRead + startPosition * 4);
		char* target = (char*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((float*)((byte*)source + indexes[row] * 4), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(float* source, char* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Float to double: 4-byte reads, 8-byte writes; startPosition 3 reads from byte 12 and writes
	/// from byte 0.
	/// </summary>
	private unsafe void ProcessFloatToDouble(float[] sourceBuffer, double[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		float* source = (float*)((byte*)f[0].PtrRead + startPosition * 4);
		double* target = (double*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((float*)((byte*)source + indexes[row] * 4), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(float* source, double* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Float to float: equal 4-byte strides; an offset of 0 repeated in k reads the same first
	/// element for every such row.
	/// </summary>
	private unsafe void ProcessFloatToFloat(float[] sourceBuffer, float[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		float* source = (float*)((byte*)f[0].PtrRead + startPosition * 4);
		float* target = (float*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((float*)((byte*)source + indexes[row] * 4), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(float* source, float* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Float to decimal: 4-byte reads, 16-byte writes; row 3 writes at target byte 48.
	/// </summary>
	private unsafe void ProcessFloatToDecimal(float[] sourceBuffer, decimal[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		float* source = (float*)((byte*)f[0].PtrRead + startPosition * 4);
		decimal* target = (decimal*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((float*)((byte*)source + indexes[row] * 4), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(float* source, decimal* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// First decimal-source method: 16-byte elements with offsets scaled by 16; startPosition 4
	/// reads from byte 64, and writes go into 8-byte long slots.
	/// </summary>
	private unsafe void ProcessDecimalToLong(decimal[] sourceBuffer, long[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		decimal* source = (decimal*)((byte*)f[0].PtrRead + startPosition * 16);
		long* target = (long*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((decimal*)((byte*)source + indexes[row] * 16), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(decimal* source, long* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Decimal to int: 16-byte reads, 4-byte writes; offset 2 reads source byte 32, and row 2
	/// writes target byte 8.
	/// </summary>
	private unsafe void ProcessDecimalToInt(decimal[] sourceBuffer, int[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		decimal* source = (decimal*)((byte*)f[0].PtrRead + startPosition * 16);
		int* target = (int*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((decimal*)((byte*)source + indexes[row] * 16), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(decimal* source, int* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Decimal to short: 16-byte reads into 2-byte slots; a span of 5 elements reads 80 bytes and
	/// writes 10.
	/// </summary>
	private unsafe void ProcessDecimalToShort(decimal[] sourceBuffer, short[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		decimal* source = (decimal*)((byte*)f[0].PtrRead + startPosition * 16);
		short* target = (short*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((decimal*)((byte*)source + indexes[row] * 16), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(decimal* source, short* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Decimal to sbyte: 16-byte reads into single bytes; row r writes byte r of the target.
	/// </summary>
	private unsafe void ProcessDecimalToSByte(decimal[] sourceBuffer, sbyte[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		decimal* source = (decimal*)((byte*)f[0].PtrRead + startPosition * 16);
		sbyte* target = (sbyte*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((decimal*)((byte*)source + indexes[row] * 16), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(decimal* source, sbyte* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Decimal to byte: the same strides as the sbyte variant, dispatched to (decimal*, byte*).
	/// </summary>
	private unsafe void ProcessDecimalToByte(decimal[] sourceBuffer, byte[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		decimal* source = (decimal*)((byte*)f[0].PtrRead + startPosition * 16);
		byte* target = g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((decimal*)((byte*)source + indexes[row] * 16), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(decimal* source, byte* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Decimal to char: 16-byte reads into 2-byte slots; row 6 writes at target byte 12.
	/// </summary>
	private unsafe void ProcessDecimalToChar(decimal[] sourceBuffer, char[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		decimal* source = (decimal*)((byte*)f[0].PtrRead + startPosition * 16);
		char* target = (char*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((decimal*)((byte*)source + indexes[row] * 16), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(decimal* source, char* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Decimal to double: 16-byte reads, 8-byte writes; offset 1 reads source byte 16, and row 1
	/// writes target byte 8.
	/// </summary>
	private unsafe void ProcessDecimalToDouble(decimal[] sourceBuffer, double[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		decimal* source = (decimal*)((byte*)f[0].PtrRead + startPosition * 16);
		double* target = (double*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((decimal*)((byte*)source + indexes[row] * 16), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(decimal* source, double* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Decimal to float: 16-byte reads, 4-byte writes; j rows fill 4 times j target bytes.
	/// </summary>
	private unsafe void ProcessDecimalToFloat(decimal[] sourceBuffer, float[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		decimal* source = (decimal*)((byte*)f[0].PtrRead + startPosition * 16);
		float* target = (float*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((decimal*)((byte*)source + indexes[row] * 16), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(decimal* source, float* target, long count)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Decimal to decimal: equal 16-byte strides; startPosition 1 reads from byte 16 and writes
	/// from byte 0, and duplicate offsets in k copy the same source element into several rows.
	/// </summary>
	private unsafe void ProcessDecimalToDecimal(decimal[] sourceBuffer, decimal[] targetBuffer)
	{
		bool indexed = k != null;
		long startPosition = ((!indexed && f[0].Count != i.Length) ? i.StartPosition : 0);
		decimal* source = (decimal*)((byte*)f[0].PtrRead + startPosition * 16);
		decimal* target = (decimal*)g.PtrRead;
		if (indexed)
		{
			long* indexes = (long*)k.PtrRead;
			for (int row = 0; row < j && !akk; row++)
			{
				ApplyValues((decimal*)((byte*)source + indexes[row] * 16), target + row, 1L);
			}
		}
		else
		{
			ApplyValues(source, target, i.Length);
		}
		g.Count = j;
	}

	internal virtual unsafe void ApplyValues(decimal* source, decimal* target, long count)
	{
		// Like every other overload declared here, this last one throws, so a decimal-to-decimal
		// pair that reaches ApplyValues fails unless this overload is overridden.
		throw new NotSupportedException();
	}
}
