/*
 * Combines two typed columns element by element into a third, with one method per operand and
 * result type: decimal on the left, and sbyte, byte, char or double on the right. Each Process
 * method reads both operands in blocks of at most 100000 elements, either from a position or
 * through base.k. It passes each block to the matching virtual Apply overload and writes the
 * block's result to base.g at the block's start. The Apply overloads here have empty bodies, so a
 * derived class that overrides them supplies the per-element computation. The three arrays a
 * caller passes in are reused as buffers for every block.
 */
using C1.DataEngine.Data;
using System;
using C1.DataEngine;

/// <summary>
/// Every method here reads the inherited members f, g, i, j and k but none assigns them, so their
/// values at call time decide what each Process method reads and writes.
/// </summary>
internal class BinaryArrayOperation : OperationBase
{
	/// <summary>
	/// Block loop for a decimal left operand and an sbyte right operand with a double result; every
	/// other Process method below repeats this shape with different element types. The loop bound
	/// is base.j, reads come from base.f[0] and base.f[1], and each block's output goes to base.g.
	/// </summary>
	private void ProcessDecimalSByteToDouble(decimal[] left, sbyte[] right, double[] result)
	{
		// A non-null k switches reads to the k-based ReadArray overload. The exception is a source
		// whose Count already equals k.Count, which is still read directly.
		bool useIndex = base.k != null;
		// The offset applies only when k is null and the left source's Count differs from
		// base.i.Length. For example, with StartPosition 500 the block at start 100000 is read
		// from 100500. With equal lengths, or with k set, reading begins at the block start
		// itself.
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		// The || short-circuits, so k.Count is evaluated only when k is non-null. With k set, a
		// source whose Count matches k.Count is read directly, and its offset from above is 0.
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		// Walks from 0 to base.j in steps of 100000; if base.j is zero or negative the body never
		// runs and nothing is read or written. For base.j = 250000, the blocks start at 0, 100000
		// and 200000.
		for (long start = 0L; start < base.j; start += 100000)
		{
			// The last block holds the remainder, so a total of 250000 gives sizes 100000, 100000
			// and 50000. Math.Min caps the value at 100000, so the cast to int cannot overflow.
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				// Reads arraySize left values starting at start plus the offset worked out before
				// the loop.
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				// Passes k and the block start, leaving the mapping from block position to source
				// position to this ReadArray overload.
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			// Runs only after both reads, so both operand buffers hold the current block. count
			// tells the override how many leading entries of each array belong to this block.
			Apply(left, right, result, arraySize);
			// Output is written at start with no offset, so results keep the loop's block
			// numbering even when the inputs were read from StartPosition onward.
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Hook for decimal with sbyte into double. The body is empty, so without an override, result
	/// keeps whatever it already held, and that is what the caller writes.
	/// </summary>
	internal virtual void Apply(decimal[] left, sbyte[] right, double[] result, int count)
	{
	}

	/// <summary>
	/// Same block loop as the double variant, producing float results. Only the element types and
	/// the Apply overload that is picked differ.
	/// </summary>
	private void ProcessDecimalSByteToSingle(decimal[] left, sbyte[] right, float[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		// leftDirect and rightDirect are decided separately. With k set, one operand can be read
		// directly while the other goes through k.
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			// The float[] argument makes overload resolution bind the decimal, sbyte, float
			// version of Apply.
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for the float result; an override receives count equal to the block's arraySize,
	/// at most 100000.
	/// </summary>
	internal virtual void Apply(decimal[] left, sbyte[] right, float[] result, int count)
	{
	}

	/// <summary>
	/// Decimal-result variant for the sbyte right operand. The offsets, read choice and block sizes
	/// match the other Process methods exactly.
	/// </summary>
	private void ProcessDecimalSByteToDecimal(decimal[] left, sbyte[] right, decimal[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		// start is a long and grows by 100000, so a base.j beyond int range is walked without
		// overflow. Only each block's size is narrowed to int.
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook; an override defines how each decimal and sbyte pair becomes a decimal.
	/// </summary>
	internal virtual void Apply(decimal[] left, sbyte[] right, decimal[] result, int count)
	{
	}

	/// <summary>
	/// First of the byte right-operand group, giving long results; right values are read into a
	/// byte[] buffer.
	/// </summary>
	private void ProcessDecimalByteToInt64(decimal[] left, byte[] right, long[] result)
	{
		bool useIndex = base.k != null;
		// This offset is computed even when k is set, but it is then forced to 0. A direct read
		// under k therefore starts at the block start.
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			// A block is written only after Apply returns. Writes therefore follow the start order
			// 0, 100000, 200000 and so on.
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and byte into long.
	/// </summary>
	internal virtual void Apply(decimal[] left, byte[] right, long[] result, int count)
	{
	}

	/// <summary>
	/// Byte right operand with int results; the read, combine and write order is the same as in
	/// every other variant.
	/// </summary>
	private void ProcessDecimalByteToInt32(decimal[] left, byte[] right, int[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			// When fewer than 100000 elements remain, only that many are read, combined and
			// written. For example, base.j = 42 gives a single block of 42.
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and byte into int.
	/// </summary>
	internal virtual void Apply(decimal[] left, byte[] right, int[] result, int count)
	{
	}

	/// <summary>
	/// Byte right operand with short results.
	/// </summary>
	private void ProcessDecimalByteToInt16(decimal[] left, byte[] right, short[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		// If k is set and the left source's Count differs from k.Count, that source is read
		// through k. For example, a k.Count of 10 and a source Count of 1000 selects the indirect
		// overload.
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and byte into short.
	/// </summary>
	internal virtual void Apply(decimal[] left, byte[] right, short[] result, int count)
	{
	}

	/// <summary>
	/// Byte right operand with sbyte results.
	/// </summary>
	private void ProcessDecimalByteToSByte(decimal[] left, byte[] right, sbyte[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			// The left and right reads do not depend on each other's data. Their order here
			// matters only for the sequence of calls made on f[0] and f[1].
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and byte into sbyte.
	/// </summary>
	internal virtual void Apply(decimal[] left, byte[] right, sbyte[] result, int count)
	{
	}

	/// <summary>
	/// Byte right operand with byte results.
	/// </summary>
	private void ProcessDecimalByteToByte(decimal[] left, byte[] right, byte[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			// result is the same array for every block, and WriteArray receives it right after
			// Apply with the same arraySize.
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and byte into byte.
	/// </summary>
	internal virtual void Apply(decimal[] left, byte[] right, byte[] result, int count)
	{
	}

	/// <summary>
	/// Byte right operand with char results.
	/// </summary>
	private void ProcessDecimalByteToChar(decimal[] left, byte[] right, char[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			// The target position is start alone. Neither leftOffset nor rightOffset affects where
			// output lands in base.g.
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and byte into char.
	/// </summary>
	internal virtual void Apply(decimal[] left, byte[] right, char[] result, int count)
	{
	}

	/// <summary>
	/// Byte right operand with double results.
	/// </summary>
	private void ProcessDecimalByteToDouble(decimal[] left, byte[] right, double[] result)
	{
		bool useIndex = base.k != null;
		// As an example with k null, Count 300 and base.i.Length 1000, the offset is
		// base.i.StartPosition; with Count 1000 it is 0.
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and byte into double.
	/// </summary>
	internal virtual void Apply(decimal[] left, byte[] right, double[] result, int count)
	{
	}

	/// <summary>
	/// Byte right operand with float results.
	/// </summary>
	private void ProcessDecimalByteToSingle(decimal[] left, byte[] right, float[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and byte into float.
	/// </summary>
	internal virtual void Apply(decimal[] left, byte[] right, float[] result, int count)
	{
	}

	/// <summary>
	/// Byte right operand with decimal results; this closes the byte group.
	/// </summary>
	private void ProcessDecimalByteToDecimal(decimal[] left, byte[] right, decimal[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and byte into decimal.
	/// </summary>
	internal virtual void Apply(decimal[] left, byte[] right, decimal[] result, int count)
	{
	}

	/// <summary>
	/// First char right-operand variant, giving long results; right values arrive in a char[]
	/// buffer.
	/// </summary>
	private void ProcessDecimalCharToInt64(decimal[] left, char[] right, long[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				// The right operand goes through k only when k is set and f[1].Count differs from
				// k.Count. Otherwise it uses the positional read above.
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and char into long.
	/// </summary>
	internal virtual void Apply(decimal[] left, char[] right, long[] result, int count)
	{
	}

	/// <summary>
	/// Char right operand with int results.
	/// </summary>
	private void ProcessDecimalCharToInt32(decimal[] left, char[] right, int[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and char into int.
	/// </summary>
	internal virtual void Apply(decimal[] left, char[] right, int[] result, int count)
	{
	}

	/// <summary>
	/// Char right operand with short results.
	/// </summary>
	private void ProcessDecimalCharToInt16(decimal[] left, char[] right, short[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		// The same three buffers serve every block, so a second block of 100000 overwrites the
		// first block's entries after they have been written.
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and char into short.
	/// </summary>
	internal virtual void Apply(decimal[] left, char[] right, short[] result, int count)
	{
	}

	/// <summary>
	/// Char right operand with sbyte results.
	/// </summary>
	private void ProcessDecimalCharToSByte(decimal[] left, char[] right, sbyte[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and char into sbyte.
	/// </summary>
	internal virtual void Apply(decimal[] left, char[] right, sbyte[] result, int count)
	{
	}

	/// <summary>
	/// Char right operand with byte results.
	/// </summary>
	private void ProcessDecimalCharToByte(decimal[] left, char[] right, byte[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and char into byte.
	/// </summary>
	internal virtual void Apply(decimal[] left, char[] right, byte[] result, int count)
	{
	}

	/// <summary>
	/// Char right operand with char results, so the right buffer and the result buffer share an
	/// element type but are separate arrays.
	/// </summary>
	private void ProcessDecimalCharToChar(decimal[] left, char[] right, char[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and char into char.
	/// </summary>
	internal virtual void Apply(decimal[] left, char[] right, char[] result, int count)
	{
	}

	/// <summary>
	/// Char right operand with double results.
	/// </summary>
	private void ProcessDecimalCharToDouble(decimal[] left, char[] right, double[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and char into double.
	/// </summary>
	internal virtual void Apply(decimal[] left, char[] right, double[] result, int count)
	{
	}

	/// <summary>
	/// Char right operand with float results.
	/// </summary>
	private void ProcessDecimalCharToSingle(decimal[] left, char[] right, float[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and char into float.
	/// </summary>
	internal virtual void Apply(decimal[] left, char[] right, float[] result, int count)
	{
	}

	/// <summary>
	/// Char right operand with decimal results; this closes the char group.
	/// </summary>
	private void ProcessDecimalCharToDecimal(decimal[] left, char[] right, decimal[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and char into decimal.
	/// </summary>
	internal virtual void Apply(decimal[] left, char[] right, decimal[] result, int count)
	{
	}

	/// <summary>
	/// First double right-operand variant, giving long results.
	/// </summary>
	private void ProcessDecimalDoubleToInt64(decimal[] left, double[] right, long[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			// For base.j = 100000 exactly, the loop runs once with arraySize 100000; at start
			// 100000 the condition fails and the loop ends.
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and double into long.
	/// </summary>
	internal virtual void Apply(decimal[] left, double[] right, long[] result, int count)
	{
	}

	/// <summary>
	/// Double right operand with int results.
	/// </summary>
	private void ProcessDecimalDoubleToInt32(decimal[] left, double[] right, int[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and double into int.
	/// </summary>
	internal virtual void Apply(decimal[] left, double[] right, int[] result, int count)
	{
	}

	/// <summary>
	/// Double right operand with short results.
	/// </summary>
	private void ProcessDecimalDoubleToInt16(decimal[] left, double[] right, short[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and double into short.
	/// </summary>
	internal virtual void Apply(decimal[] left, double[] right, short[] result, int count)
	{
	}

	/// <summary>
	/// Double right operand with sbyte results.
	/// </summary>
	private void ProcessDecimalDoubleToSByte(decimal[] left, double[] right, sbyte[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and double into sbyte.
	/// </summary>
	internal virtual void Apply(decimal[] left, double[] right, sbyte[] result, int count)
	{
	}

	/// <summary>
	/// Double right operand with byte results.
	/// </summary>
	private void ProcessDecimalDoubleToByte(decimal[] left, double[] right, byte[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and double into byte.
	/// </summary>
	internal virtual void Apply(decimal[] left, double[] right, byte[] result, int count)
	{
	}

	/// <summary>
	/// Double right operand with char results.
	/// </summary>
	private void ProcessDecimalDoubleToChar(decimal[] left, double[] right, char[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and double into char.
	/// </summary>
	internal virtual void Apply(decimal[] left, double[] right, char[] result, int count)
	{
	}

	/// <summary>
	/// Double right operand with double results, so the right buffer and the result buffer share an
	/// element type but are separate arrays.
	/// </summary>
	private void ProcessDecimalDoubleToDouble(decimal[] left, double[] right, double[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and double into double.
	/// </summary>
	internal virtual void Apply(decimal[] left, double[] right, double[] result, int count)
	{
	}

	/// <summary>
	/// Double right operand with float results, the last variant here. Its loop, offsets and
	/// per-source read choice are the same as in the first method.
	/// </summary>
	private void ProcessDecimalDoubleToSingle(decimal[] left, double[] right, float[] result)
	{
		bool useIndex = base.k != null;
		long leftOffset = ((!useIndex && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!useIndex && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
		bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
		for (long start = 0L; start < base.j; start += 100000)
		{
			int arraySize = (int)Math.Min(base.j - start, 100000L);
			if (leftDirect)
			{
				base.f[0].ReadArray(start + leftOffset, left, arraySize);
			}
			else
			{
				base.f[0].ReadArray(base.k, start, left, arraySize);
			}
			if (rightDirect)
			{
				base.f[1].ReadArray(start + rightOffset, right, arraySize);
			}
			else
			{
				base.f[1].ReadArray(base.k, start, right, arraySize);
			}
			// Apply is called once per block, with count equal to that block's arraySize, and
			// WriteArray then stores exactly that many result entries.
			Apply(left, right, result, arraySize);
			base.g.WriteArray(start, result, arraySize);
		}
	}

	/// <summary>
	/// Empty hook for decimal and double into float. A derived class overrides it to fill the first
	/// count entries of result.
	/// </summary>
	internal virtual void Apply(decimal[] left, double[] right, float[] result, int count)
	{
	}
}
