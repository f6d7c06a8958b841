using System;

/// <summary>
/// Base for element-wise binary operations that combine two source columns, this.f[0] and
/// this.f[1], into this.g. Each Process method walks this.j rows in blocks of at most 100000. It
/// reads each source either by position or through this.k, then hands the block to a virtual
/// Compute hook that a derived class overrides for one combination of input and output types.
/// </summary>
internal class BinaryArrayOperation : OperationBase
{
	/// <summary>
	/// Per-block hook with the same contract as the other Compute methods: C[n] is derived from
	/// A[n] and B[n] for n below count. The base does nothing.
	/// </summary>
	internal virtual void ComputeFloatDoubleToInt(float[] A, double[] B, int[] C, int count)
	{
	}

	/// <summary>
	/// Runs the blocked read, compute and write pass for float and double inputs into a short
	/// result. A, B and C are reused for every block, so each must hold at least 100000 entries, or
	/// this.j entries when this.j is smaller.
	/// </summary>
	private void ProcessFloatDoubleToShort(float[] A, double[] B, short[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		// With no this.k, a source whose Count differs from this.i.Length is read from
		// this.i.StartPosition onward. When this.k is set or the counts match, the offset is 0.
		// Example: StartPosition 500 and c = 100000 read from position 100500.
		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		// Despite the name, true selects the positional ReadArray overload. That happens always
		// when this.k is null, and also when this.k is set but the source already has exactly
		// this.k.Count entries. Only otherwise are rows fetched through this.k.
		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		// this.akk is checked only between blocks. Once it turns true, the block in progress still
		// completes, and every block already written stays in this.g. When this.j is 0, nothing is
		// read or written.
		while (c < this.j && !this.akk)
		{
			// The cast cannot overflow because the value never exceeds 100000. Example: this.j =
			// 250000 gives blocks of 100000, 100000 and 50000 at c = 0, 100000 and 200000.
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			// Both sources are read for the same c and count2, so A[n] and B[n] always belong to
			// the same output row c + n.
			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			// Only the first count2 entries are fresh. In a shorter last block, the tail of A, B
			// and C still holds values from the previous block, so both the compute and the write
			// are bounded by count2.
			this.ComputeFloatDoubleToShort(A, B, C, count2);
			// Output goes to position c in this.g with no base offset, so results start at 0 even
			// when the inputs were read from StartPosition onward. The write must happen before
			// the next block's compute overwrites C.
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	/// <summary>
	/// Per-block hook for this pair of types. The base does nothing, so without an override this.g
	/// receives whatever C already holds. Only C[0..count) is written out; entries past count are
	/// ignored.
	/// </summary>
	internal virtual void ComputeFloatDoubleToShort(float[] A, double[] B, short[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop as ProcessFloatDoubleToShort, with float and double inputs and an sbyte
	/// result.
	/// </summary>
	private void ProcessFloatDoubleToSByte(float[] A, double[] B, sbyte[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatDoubleToSByte(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatDoubleToSByte(float[] A, double[] B, sbyte[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with float and double inputs and a byte result.
	/// </summary>
	private void ProcessFloatDoubleToByte(float[] A, double[] B, byte[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatDoubleToByte(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatDoubleToByte(float[] A, double[] B, byte[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with float and double inputs and a char result. The char values are written
	/// to this.g as they come back from the hook.
	/// </summary>
	private void ProcessFloatDoubleToChar(float[] A, double[] B, char[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatDoubleToChar(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatDoubleToChar(float[] A, double[] B, char[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with float and double inputs and a double result.
	/// </summary>
	private void ProcessFloatDoubleToDouble(float[] A, double[] B, double[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatDoubleToDouble(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatDoubleToDouble(float[] A, double[] B, double[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with float and double inputs and a float result.
	/// </summary>
	private void ProcessFloatDoubleToFloat(float[] A, double[] B, float[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatDoubleToFloat(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatDoubleToFloat(float[] A, double[] B, float[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with float and double inputs and a decimal result. Decimal buffers are
	/// larger per entry, so a full 100000-entry block takes more memory here than for the integer
	/// results.
	/// </summary>
	private void ProcessFloatDoubleToDecimal(float[] A, double[] B, decimal[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatDoubleToDecimal(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatDoubleToDecimal(float[] A, double[] B, decimal[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with two float inputs and a long result.
	/// </summary>
	private void ProcessFloatFloatToLong(float[] A, float[] B, long[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatFloatToLong(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatFloatToLong(float[] A, float[] B, long[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with two float inputs and an int result.
	/// </summary>
	private void ProcessFloatFloatToInt(float[] A, float[] B, int[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatFloatToInt(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatFloatToInt(float[] A, float[] B, int[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with two float inputs and a short result.
	/// </summary>
	private void ProcessFloatFloatToShort(float[] A, float[] B, short[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatFloatToShort(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatFloatToShort(float[] A, float[] B, short[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with two float inputs and an sbyte result.
	/// </summary>
	private void ProcessFloatFloatToSByte(float[] A, float[] B, sbyte[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatFloatToSByte(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatFloatToSByte(float[] A, float[] B, sbyte[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with two float inputs and a byte result.
	/// </summary>
	private void ProcessFloatFloatToByte(float[] A, float[] B, byte[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatFloatToByte(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatFloatToByte(float[] A, float[] B, byte[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with two float inputs and a char result.
	/// </summary>
	private void ProcessFloatFloatToChar(float[] A, float[] B, char[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatFloatToChar(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatFloatToChar(float[] A, float[] B, char[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with two float inputs and a double result.
	/// </summary>
	private void ProcessFloatFloatToDouble(float[] A, float[] B, double[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatFloatToDouble(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatFloatToDouble(float[] A, float[] B, double[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with two float inputs and a float result. A, B and C have the same element
	/// type, but they must still be distinct buffers for the reads to keep both operands.
	/// </summary>
	private void ProcessFloatFloatToFloat(float[] A, float[] B, float[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatFloatToFloat(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatFloatToFloat(float[] A, float[] B, float[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with two float inputs and a decimal result.
	/// </summary>
	private void ProcessFloatFloatToDecimal(float[] A, float[] B, decimal[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatFloatToDecimal(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatFloatToDecimal(float[] A, float[] B, decimal[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with float and decimal inputs and a long result.
	/// </summary>
	private void ProcessFloatDecimalToLong(float[] A, decimal[] B, long[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatDecimalToLong(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatDecimalToLong(float[] A, decimal[] B, long[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with float and decimal inputs and an int result.
	/// </summary>
	private void ProcessFloatDecimalToInt(float[] A, decimal[] B, int[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatDecimalToInt(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatDecimalToInt(float[] A, decimal[] B, int[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with float and decimal inputs and a short result.
	/// </summary>
	private void ProcessFloatDecimalToShort(float[] A, decimal[] B, short[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatDecimalToShort(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatDecimalToShort(float[] A, decimal[] B, short[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with float and decimal inputs and an sbyte result.
	/// </summary>
	private void ProcessFloatDecimalToSByte(float[] A, decimal[] B, sbyte[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatDecimalToSByte(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatDecimalToSByte(float[] A, decimal[] B, sbyte[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with float and decimal inputs and a byte result.
	/// </summary>
	private void ProcessFloatDecimalToByte(float[] A, decimal[] B, byte[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatDecimalToByte(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatDecimalToByte(float[] A, decimal[] B, byte[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with float and decimal inputs and a char result.
	/// </summary>
	private void ProcessFloatDecimalToChar(float[] A, decimal[] B, char[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatDecimalToChar(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatDecimalToChar(float[] A, decimal[] B, char[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with float and decimal inputs and a double result.
	/// </summary>
	private void ProcessFloatDecimalToDouble(float[] A, decimal[] B, double[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatDecimalToDouble(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatDecimalToDouble(float[] A, decimal[] B, double[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with float and decimal inputs and a float result.
	/// </summary>
	private void ProcessFloatDecimalToFloat(float[] A, decimal[] B, float[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatDecimalToFloat(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatDecimalToFloat(float[] A, decimal[] B, float[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with float and decimal inputs and a decimal result. B and C share a type
	/// but are separate buffers, so the hook reads B while filling C.
	/// </summary>
	private void ProcessFloatDecimalToDecimal(float[] A, decimal[] B, decimal[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeFloatDecimalToDecimal(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeFloatDecimalToDecimal(float[] A, decimal[] B, decimal[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with decimal and long inputs and a long result. B and C share a type but
	/// are separate buffers.
	/// </summary>
	private void ProcessDecimalLongToLong(decimal[] A, long[] B, long[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeDecimalLongToLong(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeDecimalLongToLong(decimal[] A, long[] B, long[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with decimal and long inputs and an int result.
	/// </summary>
	private void ProcessDecimalLongToInt(decimal[] A, long[] B, int[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeDecimalLongToInt(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeDecimalLongToInt(decimal[] A, long[] B, int[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with decimal and long inputs and a short result.
	/// </summary>
	private void ProcessDecimalLongToShort(decimal[] A, long[] B, short[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeDecimalLongToShort(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeDecimalLongToShort(decimal[] A, long[] B, short[] C, int count)
	{
	}

	/// <summary>
	/// Same block loop, with decimal and long inputs and an sbyte result.
	/// </summary>
	private void ProcessDecimalLongToSByte(decimal[] A, long[] B, sbyte[] C)
	{
		// Instead of checking at runtime inside the hot loop, detect the simple
		// contiguous (no holes) case up-front and compute the base offset once.
		bool hasIndexArray = this.k != null;

		long baseOffsetA = (hasIndexArray || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
		long baseOffsetB = (hasIndexArray || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;

		bool sourceASparse = !hasIndexArray || this.f[0].Count == this.k.Count;
		bool sourceBSparse = !hasIndexArray || this.f[1].Count == this.k.Count;

		long c = 0;
		while (c < this.j && !this.akk)
		{
			int count2 = (int)System.Math.Min(this.j - c, 100000);

			if (sourceASparse)
			this.f[0].ReadArray(c + baseOffsetA, A, count2);
			else
			this.f[0].ReadArray(this.k, c, A, count2);

			if (sourceBSparse)
			this.f[1].ReadArray(c + baseOffsetB, B, count2);
			else
			this.f[1].ReadArray(this.k, c, B, count2);

			this.ComputeDecimalLongToSByte(A, B, C, count2);
			this.g.WriteArray(c, C, count2);
			c += count2;
		}
	}
	internal virtual void ComputeDecimalLongToSByte(decimal[] A, long[] B, sbyte[] C, int count)
	{
	}
}
