/*
 * Runs element-wise binary operations over two typed input columns block by block and writes the
 * results to an output column, one method pair per combination of input and output element types.
 * Each private Run method first decides, for each input on its own, whether to read it by position
 * (with an optional start offset) or through the row map m_map. It then walks m_length rows in
 * blocks of at most 100000: it fills both input buffers, passes them to the Apply overload with
 * matching types, and writes the output buffer back at the same row offset. The shared state is
 * m_inputList, m_outputList, m_map, m_totalCount, m_length and IsCanceled. The base Apply bodies
 * do nothing, so the values written are whatever an override stores in output.
 */
using System;

/// <summary>
/// Pairs each chunked read-apply-write driver with a typed kernel. A driver and the Apply overload
/// it calls share the same three element types, and C# overload resolution on the buffer array
/// types picks the kernel.
/// </summary>
internal class BinaryArrayOperation : OperationBase
{
	/// <summary>
	/// Kernel for short and decimal inputs with byte output; the base body leaves output unchanged.
	/// Like every Apply here, it should treat only the first count elements of each array as valid,
	/// because blocks after the first reuse the same arrays.
	/// </summary>
	internal virtual void Apply(short[] input_0, decimal[] input_1, byte[] output, int count)
        {
	}

	/// <summary>
	/// Drives the short/decimal-to-char operation. The caller supplies the three buffers, each able
	/// to hold at least min(m_length, 100000) elements, and they are reused for every block.
	/// </summary>
	private void RunShortDecimalToChar(short[] input_0, decimal[] input_1, char[] output)
        {
		// A non-null m_map means rows are chosen through a map rather than taken as a contiguous
		// range; this flag drives both the offset choice and the read-mode choice below.
		bool isMapped = m_map != null;
		// Positional start for input 0 is zero when mapped or when the input has exactly
		// m_totalCount.Length rows; otherwise reads begin at m_totalCount.StartPosition. Example:
		// with StartPosition 500 and Length 1000, an input with Count 1000 is read from row cnt,
		// and one with Count 5000 from row 500 + cnt.
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		// The same offset rule is applied to input 1 on its own, so the two inputs may be read
		// from different base rows.
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		// True means input 0 is read by position. When mapped, it is still read by position if its
		// Count equals m_map.Count; only otherwise is it read through the map. The ||
		// short-circuits, so m_map.Count is never touched while m_map is null.
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		// Input 1 is judged separately, so one input can go through the map while the other is
		// read directly.
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		// cnt counts the rows already done and is also the output row where the next block starts;
		// it is a long so row positions are not limited to int range.
		long cnt = 0;
		// Cancellation is checked only between blocks, so a canceled run stops with output written
		// up to a whole-block boundary. An m_length of zero or less skips the loop and writes
		// nothing.
		while (cnt < m_length && !IsCanceled)
		{
			// The block size is the remaining row count capped at 100000, which keeps the int cast
			// in range. Example: m_length 250000 gives blocks of 100000, 100000 and 50000.
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			// A positional read starts at cnt + start_0; the mapped form instead passes cnt as the
			// position within the map.
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Both inputs are loaded before the kernel runs. In a short final block only the first
			// numValues slots are fresh, and the rest still hold the previous block's values.
			Apply(input_0, input_1, output, numValues);

			// Output is written at cnt with no start offset, so results are indexed from zero over
			// the m_length rows however the inputs were addressed.
			m_outputList.WriteArray(cnt, output, numValues);
			// cnt advances only after the write, so each block's rows are written once before the
			// next block begins.
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel called by RunShortDecimalToChar once per block. The arrays are reused, so their
	/// contents change on the next call.
	/// </summary>
	internal virtual void Apply(short[] input_0, decimal[] input_1, char[] output, int count)
        {
	}

	/// <summary>
	/// Same block scheme as RunShortDecimalToChar with a double output buffer; the double[]
	/// argument selects the matching Apply overload.
	/// </summary>
	private void RunShortDecimalToDouble(short[] input_0, decimal[] input_1, double[] output)
        {
		// Recomputed on every run, so a change to m_map between runs switches the read mode.
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			// With m_length exactly 100000, a single full block runs, after which cnt equals
			// m_length and the loop ends.
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Dispatches to the short/decimal/double kernel with the block's row count.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Receives count rather than relying on the array length, because the final block is usually
	/// shorter than the buffers.
	/// </summary>
	internal virtual void Apply(short[] input_0, decimal[] input_1, double[] output, int count)
        {
	}

	/// <summary>
	/// Float-output variant of the short/decimal driver; reads, kernel call and write follow the
	/// same order as the other drivers.
	/// </summary>
	private void RunShortDecimalToFloat(short[] input_0, decimal[] input_1, float[] output)
        {
		bool isMapped = m_map != null;
		// Without a map, an input whose Count equals m_totalCount.Length still starts at zero,
		// while any other length is shifted by StartPosition.
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the short/decimal/float overload.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for short and decimal inputs with float output; the base body writes nothing into
	/// output.
	/// </summary>
	internal virtual void Apply(short[] input_0, decimal[] input_1, float[] output, int count)
        {
	}

	/// <summary>
	/// Decimal-output variant of the short/decimal driver. Both the second input and the output
	/// buffer hold decimal values.
	/// </summary>
	private void RunShortDecimalToDecimal(short[] input_0, decimal[] input_1, decimal[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		// With a map whose Count matches this input's Count, the input is read as a plain range
		// from row cnt, because start_0 is zero whenever mapped.
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			// For m_length 99999 the cap does not apply and one block of 99999 is processed.
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Dispatches to the kernel whose output is decimal[].
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for short and decimal inputs with decimal output; only output[0..count) is written
	/// back by the driver.
	/// </summary>
	internal virtual void Apply(short[] input_0, decimal[] input_1, decimal[] output, int count)
        {
	}

	/// <summary>
	/// Drives sbyte and long inputs into a long output, using the same offset, map and block rules
	/// as the short/decimal drivers.
	/// </summary>
	private void RunSByteLongToLong(sbyte[] input_0, long[] input_1, long[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		// m_map.Count is compared with input 0's Count only after isMapped is known to be true.
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			// The subtraction is done in long with 100000L, so the comparison cannot overflow
			// before the cast.
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/long/long kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and long inputs with long output; the base body does nothing.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, long[] input_1, long[] output, int count)
        {
	}

	/// <summary>
	/// Int-output variant of the sbyte/long driver.
	/// </summary>
	private void RunSByteLongToInt(sbyte[] input_0, long[] input_1, int[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			// The final block's numValues is the leftover row count, for example 30000 when
			// m_length is 230000.
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/long/int kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and long inputs with int output; it is called once per block with that
	/// block's length.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, long[] input_1, int[] output, int count)
        {
	}

	/// <summary>
	/// Short-output variant of the sbyte/long driver.
	/// </summary>
	private void RunSByteLongToShort(sbyte[] input_0, long[] input_1, short[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			// Every block except possibly the last has exactly 100000 rows.
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/long/short kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and long inputs with short output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, long[] input_1, short[] output, int count)
        {
	}

	/// <summary>
	/// SByte-output variant of the sbyte/long driver.
	/// </summary>
	private void RunSByteLongToSByte(sbyte[] input_0, long[] input_1, sbyte[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			// The buffers must hold at least numValues elements for ReadArray, Apply and
			// WriteArray to work on the same range.
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/long/sbyte kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and long inputs with sbyte output; the driver passes the same buffer
	/// instances to it on every block.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, long[] input_1, sbyte[] output, int count)
        {
	}

	/// <summary>
	/// Byte-output variant of the sbyte/long driver.
	/// </summary>
	private void RunSByteLongToByte(sbyte[] input_0, long[] input_1, byte[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		// Positional reading is also used with no map at all, because !isMapped makes this true.
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/long/byte kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and long inputs with byte output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, long[] input_1, byte[] output, int count)
        {
	}

	/// <summary>
	/// Char-output variant of the sbyte/long driver.
	/// </summary>
	private void RunSByteLongToChar(sbyte[] input_0, long[] input_1, char[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			// Blocks are processed in increasing row order, so output is filled from row zero
			// upward.
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/long/char kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and long inputs with char output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, long[] input_1, char[] output, int count)
        {
	}

	/// <summary>
	/// Double-output variant of the sbyte/long driver.
	/// </summary>
	private void RunSByteLongToDouble(sbyte[] input_0, long[] input_1, double[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			// Input 0 is read before input 1, and both reads come before the kernel call.
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/long/double kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and long inputs with double output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, long[] input_1, double[] output, int count)
        {
	}

	/// <summary>
	/// Float-output variant of the sbyte/long driver.
	/// </summary>
	private void RunSByteLongToFloat(sbyte[] input_0, long[] input_1, float[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			// cnt always equals the number of rows already written, so it serves as both the read
			// position and the write position.
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/long/float kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and long inputs with float output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, long[] input_1, float[] output, int count)
        {
	}

	/// <summary>
	/// Decimal-output variant of the sbyte/long driver.
	/// </summary>
	private void RunSByteLongToDecimal(sbyte[] input_0, long[] input_1, decimal[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/long/decimal kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and long inputs with decimal output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, long[] input_1, decimal[] output, int count)
        {
	}

	/// <summary>
	/// Drives sbyte and int inputs into a long output with the same per-input addressing and
	/// blocking.
	/// </summary>
	private void RunSByteIntToLong(sbyte[] input_0, int[] input_1, long[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			// The cap bounds the buffer size needed no matter how large m_length is.
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/int/long kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and int inputs with long output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, int[] input_1, long[] output, int count)
        {
	}

	/// <summary>
	/// Int-output variant of the sbyte/int driver.
	/// </summary>
	private void RunSByteIntToInt(sbyte[] input_0, int[] input_1, int[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/int/int kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and int inputs with int output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, int[] input_1, int[] output, int count)
        {
	}

	/// <summary>
	/// Short-output variant of the sbyte/int driver.
	/// </summary>
	private void RunSByteIntToShort(sbyte[] input_0, int[] input_1, short[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/int/short kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and int inputs with short output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, int[] input_1, short[] output, int count)
        {
	}

	/// <summary>
	/// SByte-output variant of the sbyte/int driver.
	/// </summary>
	private void RunSByteIntToSByte(sbyte[] input_0, int[] input_1, sbyte[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/int/sbyte kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and int inputs with sbyte output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, int[] input_1, sbyte[] output, int count)
        {
	}

	/// <summary>
	/// Byte-output variant of the sbyte/int driver.
	/// </summary>
	private void RunSByteIntToByte(sbyte[] input_0, int[] input_1, byte[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/int/byte kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and int inputs with byte output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, int[] input_1, byte[] output, int count)
        {
	}

	/// <summary>
	/// Char-output variant of the sbyte/int driver.
	/// </summary>
	private void RunSByteIntToChar(sbyte[] input_0, int[] input_1, char[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/int/char kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and int inputs with char output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, int[] input_1, char[] output, int count)
        {
	}

	/// <summary>
	/// Double-output variant of the sbyte/int driver.
	/// </summary>
	private void RunSByteIntToDouble(sbyte[] input_0, int[] input_1, double[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/int/double kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and int inputs with double output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, int[] input_1, double[] output, int count)
        {
	}

	/// <summary>
	/// Float-output variant of the sbyte/int driver.
	/// </summary>
	private void RunSByteIntToFloat(sbyte[] input_0, int[] input_1, float[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/int/float kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and int inputs with float output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, int[] input_1, float[] output, int count)
        {
	}

	/// <summary>
	/// Decimal-output variant of the sbyte/int driver.
	/// </summary>
	private void RunSByteIntToDecimal(sbyte[] input_0, int[] input_1, decimal[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/int/decimal kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and int inputs with decimal output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, int[] input_1, decimal[] output, int count)
        {
	}

	/// <summary>
	/// Drives sbyte and short inputs into a long output with the same per-input addressing and
	/// blocking.
	/// </summary>
	private void RunSByteShortToLong(sbyte[] input_0, short[] input_1, long[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/short/long kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and short inputs with long output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, short[] input_1, long[] output, int count)
        {
	}

	/// <summary>
	/// Int-output variant of the sbyte/short driver.
	/// </summary>
	private void RunSByteShortToInt(sbyte[] input_0, short[] input_1, int[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/short/int kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and short inputs with int output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, short[] input_1, int[] output, int count)
        {
	}

	/// <summary>
	/// Short-output variant of the sbyte/short driver; input 1 and the output share the short
	/// element type but are separate buffers.
	/// </summary>
	private void RunSByteShortToShort(sbyte[] input_0, short[] input_1, short[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/short/short kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and short inputs with short output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, short[] input_1, short[] output, int count)
        {
	}

	/// <summary>
	/// SByte-output variant of the sbyte/short driver; input 0 and the output share the sbyte
	/// element type.
	/// </summary>
	private void RunSByteShortToSByte(sbyte[] input_0, short[] input_1, sbyte[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/short/sbyte kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and short inputs with sbyte output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, short[] input_1, sbyte[] output, int count)
        {
	}

	/// <summary>
	/// Byte-output variant of the sbyte/short driver.
	/// </summary>
	private void RunSByteShortToByte(sbyte[] input_0, short[] input_1, byte[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/short/byte kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and short inputs with byte output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, short[] input_1, byte[] output, int count)
        {
	}

	/// <summary>
	/// Char-output variant of the sbyte/short driver.
	/// </summary>
	private void RunSByteShortToChar(sbyte[] input_0, short[] input_1, char[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/short/char kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and short inputs with char output.
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, short[] input_1, char[] output, int count)
        {
	}

	/// <summary>
	/// Double-output variant of the sbyte/short driver.
	/// </summary>
	private void RunSByteShortToDouble(sbyte[] input_0, short[] input_1, double[] output)
        {
		bool isMapped = m_map != null;
		long start_0 = isMapped || m_inputList[0].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		long start_1 = isMapped || m_inputList[1].Count == m_totalCount.Length ? 0 : m_totalCount.StartPosition;
		bool referenceList_0  = !isMapped || m_inputList[0].Count == m_map.Count;
		bool referenceList_1  = !isMapped || m_inputList[1].Count == m_map.Count;

		long cnt = 0;
		while (cnt < m_length && !IsCanceled)
		{
			int numValues = (int) Math.Min(m_length - cnt, 100000L);
			if (referenceList_0)
				m_inputList[0].ReadArray(cnt + start_0, input_0, numValues); 
			else
				m_inputList[0].ReadArray(m_map, cnt, input_0, numValues);
			if (referenceList_1)
				m_inputList[1].ReadArray(cnt + start_1, input_1, numValues); 
			else
				m_inputList[1].ReadArray(m_map, cnt, input_1, numValues);

			// Selects the sbyte/short/double kernel.
			Apply(input_0, input_1, output, numValues);

			m_outputList.WriteArray(cnt, output, numValues);
			cnt += numValues;
		}
	}

	/// <summary>
	/// Kernel for sbyte and short inputs with double output. As with the other overloads, the base
	/// body stores nothing, so the written values depend on an override filling output[0..count).
	/// </summary>
	internal virtual void Apply(sbyte[] input_0, short[] input_1, double[] output, int count)
        {
	}
}
