/*
 * Runs the chunked driver loops of a binary element-wise operation whose left operand is a short
 * column, with one loop for each pairing of right-operand type and result type. Each loop reads up
 * to 100000 elements from pArray2000[0] into left and from pArray2000[1] into right. A read is
 * either a straight range from a computed start or a gather through pIndexes. The loop then hands
 * the three buffers to the matching virtual ProcessBlock overload and writes result to pWriteArray
 * at the same logical position. Every loop shares the base fields pIndexes,
 * pArrayDefinitionStructure, pDataCount and pCancelled.
 */
using System;

internal partial class BinaryArrayOperation : OperationBase
{
	/// <summary>
	/// Drives the short-by-int case with decimal output. The three arrays are scratch buffers
	/// reused for every chunk, so each must hold at least min(pDataCount, 100000) elements. Each
	/// pass overwrites only the first chunk-length entries. A decimal is 16 bytes, so a full result
	/// buffer takes about 1.6 MB.
	/// </summary>
	private void ProcessShortIntDecimal(short[] left, int[] right, decimal[] result)
	{
		// Indexed mode: when pIndexes is set, the logical positions 0 to pDataCount-1 are mapped
		// through it instead of being taken as a straight range.
		bool flag = base.pIndexes != null;
		// Left read offset. It is 0 in indexed mode, or when the left column's Count already
		// equals the window Length and so holds exactly the window. Otherwise reads are shifted by
		// StartPosition. Example: with Length 500, Count 2000, StartPosition 300 and no index, the
		// offset is 300, so logical element 0 comes from position 300.
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		// The same rule for the right column, decided on its own Count, so one operand can be
		// offset while the other starts at 0.
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		// True means the left column is read as a straight range: either there is no index, or the
		// column's Count equals the index Count, so it is treated as already holding the selected
		// rows in order. Because the offset is 0 whenever an index exists, that read begins at
		// num. Example: a 40-entry index with a 40-element column gives true; a 1000-element
		// column gives false and forces a gather.
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		// The right column's own direct-or-gather choice; both flags are fixed before the loop and
		// hold for every chunk.
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		// Logical position of the next chunk and also its write position, so output is never
		// shifted by StartPosition.
		long num = 0L;
		// Cancellation is checked only between chunks, so a chunk already begun is read, processed
		// and written in full, and on cancel the output covers the first num elements. With
		// pDataCount 0 or less the body never runs and nothing is written.
		while (num < base.pDataCount && !pCancelled)
		{
			// The chunk length is capped at 100000, so the cast to int cannot overflow even when
			// pDataCount is beyond int range. Example: pDataCount 250000 gives chunks of 100000,
			// 100000 and then 50000.
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				// Straight read of num2 left values starting at num plus the left offset.
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				// Gather read: this overload takes num2 entries of pIndexes starting at entry num
				// and fetches the left values they point to.
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				// Straight read of the int operand, using its own offset, which may differ from
				// the left one.
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				// Right-side gather with the same index list and the same starting entry num, so
				// each right value stays paired with the left value at the same buffer slot.
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			// Both buffers are filled before this call. Only their first num2 entries belong to
			// this chunk; any later entries still hold values from an earlier, longer chunk.
			ProcessBlock(left, right, result, num2);
			// Runs after ProcessBlock, so exactly num2 results go to the logical range that was
			// just read.
			base.pWriteArray.WriteArray(num, result, num2);
			// Moves to the next chunk; the last pass brings num exactly to pDataCount, which ends
			// the loop.
			num += num2;
		}
	}

	/// <summary>
	/// Per-chunk hook for short and int inputs with decimal output; count is the valid length of
	/// all three buffers. The body here returns without touching result, so the per-element work
	/// has to come from an override.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, int[] right, decimal[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-short loop writing long results. It takes the same offset, gather and chunk steps
	/// as the loop above; only the element types and the ProcessBlock overload bound at compile
	/// time differ. A full long buffer is 800,000 bytes.
	/// </summary>
	private void ProcessShortShortLong(short[] left, short[] right, long[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		// Both operands here are short columns, yet each still gets its own straight-or-gather
		// decision from its own Count.
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for two short inputs and long output, called once per chunk with count no larger than
	/// 100000; the empty body leaves result as it was.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, short[] right, long[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-short loop writing int results. The int buffer of 100000 elements takes 400,000
	/// bytes and is reused for every chunk.
	/// </summary>
	private void ProcessShortShortInt(short[] left, short[] right, int[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			// Only the final chunk can be shorter than 100000; for pDataCount 100000 there is
			// exactly one pass.
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for two short inputs and int output; overrides should write entries 0 to count-1 only,
	/// since the write step sends exactly that many.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, short[] right, int[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-short loop whose result is also short, so all three buffers share one element type
	/// and each full buffer is 200,000 bytes.
	/// </summary>
	private void ProcessShortShortShort(short[] left, short[] right, short[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		// Because the cancel flag is tested before each read, setting it stops work only at a
		// chunk boundary, never in the middle of a chunk.
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook where inputs and output are all short arrays; an override may read left and right
	/// freely, since the loop refills them before the next call.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, short[] right, short[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-short loop with sbyte output, whose values lie in -128 to 127. A full sbyte buffer
	/// is 100,000 bytes.
	/// </summary>
	private void ProcessShortShortSByte(short[] left, short[] right, sbyte[] result)
	{
		bool flag = base.pIndexes != null;
		// Offset rule again: the left column starts at 0 unless no index is set and its Count
		// differs from the window Length.
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short inputs and sbyte output; the empty body returns at once and leaves the sbyte
	/// buffer unchanged.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, short[] right, sbyte[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-short loop with byte output, whose values lie in 0 to 255. Like the other loops, it
	/// writes nothing when pDataCount is 0.
	/// </summary>
	private void ProcessShortShortByte(short[] left, short[] right, byte[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		// When an index is set but the right column's Count differs from the index Count, the
		// right values come through the gather overload.
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short inputs and byte output; count equals the num2 of the calling chunk.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, short[] right, byte[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-short loop with char output; char is an unsigned 16-bit type holding 0 to 65535.
	/// </summary>
	private void ProcessShortShortChar(short[] left, short[] right, char[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			// Write position equals read position num, whatever offset was used to read the
			// inputs.
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short inputs and char output, bound by overload resolution from the calling loop's
	/// buffer types.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, short[] right, char[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-short loop with double output; a full double buffer is 800,000 bytes.
	/// </summary>
	private void ProcessShortShortDouble(short[] left, short[] right, double[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		// A column whose Count matches the index Count is read straight from position num, with no
		// offset and no index lookup.
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for two short inputs and double output; it is empty here and does nothing to result.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, short[] right, double[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-short loop with float output, whose 100000-element buffer is 400,000 bytes.
	/// </summary>
	private void ProcessShortShortFloat(short[] left, short[] right, float[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		// With pDataCount 150000 this runs twice, for 100000 and then 50000 elements, unless
		// cancellation is set after the first pass.
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short inputs and float output; only the first count buffer slots are meaningful on
	/// any call.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, short[] right, float[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-short loop with decimal output. It differs from the first loop only in its right
	/// operand, which is short rather than int.
	/// </summary>
	private void ProcessShortShortDecimal(short[] left, short[] right, decimal[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			// The short-short-decimal overload is chosen at compile time from these buffer types.
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for two short inputs and decimal output; the empty body leaves all three buffers as
	/// they were.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, short[] right, decimal[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-sbyte loop writing long results. The sbyte operand buffer needs only 100,000 bytes
	/// for a full chunk.
	/// </summary>
	private void ProcessShortSByteLong(short[] left, sbyte[] right, long[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		// The right column's offset is judged against the same window Length and StartPosition as
		// the left, not against separate values.
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and sbyte inputs with long output, called once per chunk.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, sbyte[] right, long[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-sbyte loop writing int results, using the same read-process-write order in every
	/// pass.
	/// </summary>
	private void ProcessShortSByteInt(short[] left, sbyte[] right, int[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				// The sbyte column is gathered with the same index entries as the left column,
				// keeping rows aligned.
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and sbyte inputs with int output; count never exceeds 100000.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, sbyte[] right, int[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-sbyte loop writing short results, so result shares its element type with the left
	/// operand.
	/// </summary>
	private void ProcessShortSByteShort(short[] left, sbyte[] right, short[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			// The chunk length is recomputed every pass from the elements still remaining.
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and sbyte inputs with short output; its body does nothing.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, sbyte[] right, short[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-sbyte loop writing sbyte results, so result shares its element type with the right
	/// operand.
	/// </summary>
	private void ProcessShortSByteSByte(short[] left, sbyte[] right, sbyte[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			// Output for this chunk goes to positions num through num+num2-1 of pWriteArray.
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and sbyte inputs with sbyte output, bound statically from the buffer types.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, sbyte[] right, sbyte[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-sbyte loop with byte output; the right operand is signed while the result type is
	/// unsigned.
	/// </summary>
	private void ProcessShortSByteByte(short[] left, sbyte[] right, byte[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		// The right operand reads straight whenever no index is set, and in that case its offset
		// comes from the window test alone.
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and sbyte inputs with byte output; overrides receive buffers that are only
	/// partly current on short chunks.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, sbyte[] right, byte[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-sbyte loop with char output, using the same 100000-element chunking as every other
	/// loop here.
	/// </summary>
	private void ProcessShortSByteChar(short[] left, sbyte[] right, char[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			// The write happens only after both reads and ProcessBlock, so pWriteArray never gets
			// a partially computed chunk.
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and sbyte inputs with char output; the empty body leaves the char buffer as
	/// it was.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, sbyte[] right, char[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-sbyte loop with double output; a 250000-element run takes three passes.
	/// </summary>
	private void ProcessShortSByteDouble(short[] left, sbyte[] right, double[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			// Math.Min runs in long arithmetic, so pDataCount - num is compared before any
			// narrowing to int.
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and sbyte inputs with double output; count gives the valid prefix of each
	/// buffer.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, sbyte[] right, double[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-sbyte loop with float output, reusing the caller's three buffers in every pass.
	/// </summary>
	private void ProcessShortSByteFloat(short[] left, sbyte[] right, float[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and sbyte inputs with float output; it has no statements of its own.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, sbyte[] right, float[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-sbyte loop with decimal output; the decimal result buffer is the largest of the
	/// three at 16 bytes per element.
	/// </summary>
	private void ProcessShortSByteDecimal(short[] left, sbyte[] right, decimal[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and sbyte inputs with decimal output, called with num2 as count.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, sbyte[] right, decimal[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-byte loop writing long results. The byte operand holds 0 to 255, and its full
	/// buffer is 100,000 bytes.
	/// </summary>
	private void ProcessShortByteLong(short[] left, byte[] right, long[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		// If no index is set, this is always true and the left column is never gathered.
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and byte inputs with long output; this empty body leaves result unchanged.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, byte[] right, long[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-byte loop writing int results, following the shared sequence of offsets, flags and
	/// chunked passes.
	/// </summary>
	private void ProcessShortByteInt(short[] left, byte[] right, int[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and byte inputs with int output, invoked once for every chunk that runs.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, byte[] right, int[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-byte loop writing short results; neither offset is used once an index is present.
	/// </summary>
	private void ProcessShortByteShort(short[] left, byte[] right, short[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and byte inputs with short output; it is called after both operand buffers
	/// are filled for the chunk.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, byte[] right, short[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-byte loop writing sbyte results, with the left operand signed 16-bit and the right
	/// unsigned 8-bit.
	/// </summary>
	private void ProcessShortByteSByte(short[] left, byte[] right, sbyte[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and byte inputs with sbyte output; only the first count entries of result
	/// reach pWriteArray.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, byte[] right, sbyte[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-byte loop writing byte results, so result shares its element type with the right
	/// operand.
	/// </summary>
	private void ProcessShortByteByte(short[] left, byte[] right, byte[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			// Stepping num by num2 keeps reads and writes contiguous across chunks, without gaps
			// or overlaps.
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and byte inputs with byte output; the body is empty.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, byte[] right, byte[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-byte loop with char output; byte input and char output are both unsigned types.
	/// </summary>
	private void ProcessShortByteChar(short[] left, byte[] right, char[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and byte inputs with char output, chosen by the static types of the three
	/// buffers.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, byte[] right, char[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-byte loop with double output, stopping early if pCancelled is set between chunks.
	/// </summary>
	private void ProcessShortByteDouble(short[] left, byte[] right, double[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and byte inputs with double output; it writes nothing to result.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, byte[] right, double[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-byte loop with float output, where a full float buffer is 400,000 bytes.
	/// </summary>
	private void ProcessShortByteFloat(short[] left, byte[] right, float[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and byte inputs with float output; count is at most 100000 and at least 1
	/// whenever it is called.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, byte[] right, float[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-byte loop with decimal output; every pass writes num2 decimals at position num.
	/// </summary>
	private void ProcessShortByteDecimal(short[] left, byte[] right, decimal[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and byte inputs with decimal output; the empty body returns immediately.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, byte[] right, decimal[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-char loop writing long results. The char operand is unsigned 16-bit, 0 to 65535,
	/// and its full buffer is 200,000 bytes.
	/// </summary>
	private void ProcessShortCharLong(short[] left, char[] right, long[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		// The left column is gathered only when an index exists and the column's Count differs
		// from the index Count.
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}

	/// <summary>
	/// Hook for short and char inputs with long output; the empty body leaves result untouched.
	/// </summary>
	internal virtual void ProcessBlock(short[] left, char[] right, long[] result, int count)
	{
	}

	/// <summary>
	/// Short-by-char loop writing int results, with the same read order as the others: left first,
	/// then right, then processing and the write.
	/// </summary>
	private void ProcessShortCharInt(short[] left, char[] right, int[] result)
	{
		bool flag = base.pIndexes != null;
		long startPosition = flag || base.pArray2000[0].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		long startPosition2 = flag || base.pArray2000[1].Count == base.pArrayDefinitionStructure.Length ? 0L : base.pArrayDefinitionStructure.StartPosition;
		bool flag2 = !flag || base.pArray2000[0].Count == base.pIndexes.Count;
		bool flag3 = !flag || base.pArray2000[1].Count == base.pIndexes.Count;
		long num = 0L;
		while (num < base.pDataCount && !pCancelled)
		{
			// A chunk is never larger than 100000 elements, so the caller's buffers of that size
			// are always enough.
			int num2 = (int)Math.Min(base.pDataCount - num, 100000L);
			if (flag2)
			{
				base.pArray2000[0].ReadArray(num + startPosition, left, num2);
			}
			else
			{
				base.pArray2000[0].ReadArray(base.pIndexes, num, left, num2);
			}
			if (flag3)
			{
				base.pArray2000[1].ReadArray(num + startPosition2, right, num2);
			}
			else
			{
				base.pArray2000[1].ReadArray(base.pIndexes, num, right, num2);
			}
			ProcessBlock(left, right, result, num2);
			base.pWriteArray.WriteArray(num, result, num2);
			num += num2;
		}
	}
}
