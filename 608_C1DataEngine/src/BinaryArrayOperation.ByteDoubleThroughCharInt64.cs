internal partial class BinaryArrayOperation : OperationBase
	{
		/// <summary>
		/// Streams a two-input operation over base.j rows in passes of at most 100000. Each pass
		/// fills left from base.f[0] and right from base.f[1], lets Combine fill result, then
		/// writes result to base.g at the same row position. The three arrays are reused as buffers
		/// on every pass, so each must hold at least min(base.j, 100000) elements. Only the first
		/// count slots matter on any one pass.
		/// </summary>
		private void RunBytesDoublesToDoubles(byte[] left, double[] right, double[] result)
		{
			// With base.k null, both inputs are read by plain position. With base.k set, each
			// input is read through base.k unless its Count equals base.k.Count, as worked out
			// below.
			bool useIndex = base.k != null;
			// The offset applies only when base.k is null and the input's Count differs from
			// base.i.Length; output row p then reads input row p + base.i.StartPosition. Example:
			// Count 1000, Length 200 and StartPosition 300 give an offset of 300, so output row 0
			// reads input row 300. If Count equals Length, the input already has one row per
			// output row and the offset stays 0.
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			// The right input uses the same rule but is decided on its own, so one side can be
			// shifted while the other is not.
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			// An input is read by position when base.k is null, or when its Count equals
			// base.k.Count. In that second case the offset above is already 0, so output row p
			// reads input row p. Only otherwise is base.k passed to ReadArray along with the
			// position.
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			// akk is checked only before each pass, so setting it stops work at a chunk boundary.
			// The pass in progress still finishes and its rows stay written, and later rows of
			// base.g are not touched. When base.j is zero or less, the body never runs.
			while (position < base.j && !akk)
			{
				// The chunk size is the number of rows left, capped at 100000, so the int cast
				// cannot overflow even when base.j exceeds int.MaxValue. Example: base.j = 250000
				// gives passes of 100000, 100000 and 50000 starting at positions 0, 100000 and
				// 200000.
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					// The read starts at position plus leftOffset in base.f[0] and fills left[0]
					// through left[count-1].
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					// The position is passed unshifted, together with base.k. leftOffset plays no
					// part here, and it is 0 anyway whenever base.k is set.
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					// rightOffset can differ from leftOffset, so the two inputs may start at
					// different rows of their sources.
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				// Both buffers must be filled before this call, because Combine sees only the
				// arrays and count. The base body is empty, so unless an override writes result,
				// whatever result already holds is what gets written.
				Combine(left, right, result, count);
				// Output goes to position with no offset, so base.g receives rows 0 to base.j-1 in
				// order. The write must happen before the next pass, because the next Combine
				// reuses result.
				base.g.WriteArray(position, result, count);
				// Advancing after the write keeps position equal to the number of rows already
				// written, which the next Min call relies on.
				position += count;
			}
		}

		/// <summary>
		/// Receives one chunk. left[n] and right[n], for n below count, belong to the same output
		/// row, and result[n] is what gets written for it. The base body does nothing, and slots at
		/// or beyond count may still hold data from earlier passes.
		/// </summary>
		internal virtual void Combine(byte[] left, double[] right, double[] result, int count)
		{
		}

		/// <summary>
		/// Same chunked pass as the byte/double-to-double version, but with a float result buffer.
		/// A full pass holds 100000 bytes on the left, 800000 bytes of doubles on the right and
		/// 400000 bytes of floats in result.
		/// </summary>
		private void RunBytesDoublesToFloats(byte[] left, double[] right, float[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				// Example: base.j = 100000 gives a single pass of 100000, and base.j = 100001 adds
				// a second pass with count 1.
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Float-output overload for byte and double inputs. The base body leaves result unchanged.
		/// </summary>
		internal virtual void Combine(byte[] left, double[] right, float[] result, int count)
		{
		}

		/// <summary>
		/// Decimal result buffer: at 16 bytes per element, a full pass holds 1.6 million bytes of
		/// output next to 800000 bytes of doubles.
		/// </summary>
		private void RunBytesDoublesToDecimals(byte[] left, double[] right, decimal[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			// Example: with base.k set, base.f[0].Count equal to base.k.Count and base.f[1].Count
			// not equal, left is read by position and right through base.k within the same pass.
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Decimal-output overload for byte and double inputs. Its body is empty.
		/// </summary>
		internal virtual void Combine(byte[] left, double[] right, decimal[] result, int count)
		{
		}

		/// <summary>
		/// From here on, the right buffer is float. The read and write plan is unchanged, and
		/// result reaches base.g.WriteArray as longs: 800000 bytes per full pass.
		/// </summary>
		private void RunBytesFloatsToLongs(byte[] left, float[] right, long[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// count is between 1 and 100000 whenever this is called, because the loop runs only while
		/// position is below base.j.
		/// </summary>
		internal virtual void Combine(byte[] left, float[] right, long[] result, int count)
		{
		}

		/// <summary>
		/// Int result, 400000 bytes per full pass. Example of the tail: base.j = 300000 runs
		/// exactly three full passes and no empty fourth one, because position then equals base.j.
		/// </summary>
		private void RunBytesFloatsToInts(byte[] left, float[] right, int[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Int-output overload for byte and float inputs. The base body is empty.
		/// </summary>
		internal virtual void Combine(byte[] left, float[] right, int[] result, int count)
		{
		}

		/// <summary>
		/// Short result buffer, 2 bytes per element, so 200000 bytes per full pass.
		/// </summary>
		private void RunBytesFloatsToShorts(byte[] left, float[] right, short[] result)
		{
			bool useIndex = base.k != null;
			// Example: with base.k null and base.f[0].Count equal to base.i.Length at 5000,
			// leftOffset stays 0 even if StartPosition is 40.
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Short-output overload for byte and float inputs. It does nothing in this class.
		/// </summary>
		internal virtual void Combine(byte[] left, float[] right, short[] result, int count)
		{
		}

		/// <summary>
		/// Sbyte result buffer, 1 byte per element. Reading, the akk check and writing follow the
		/// shared pattern.
		/// </summary>
		private void RunBytesFloatsToSBytes(byte[] left, float[] right, sbyte[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Sbyte-output overload for byte and float inputs. Its body is empty.
		/// </summary>
		internal virtual void Combine(byte[] left, float[] right, sbyte[] result, int count)
		{
		}

		/// <summary>
		/// Byte result, so left and result have the same element type but remain separate buffers.
		/// Combine reads one and writes the other.
		/// </summary>
		private void RunBytesFloatsToBytes(byte[] left, float[] right, byte[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Byte-output overload for byte and float inputs. The base body is empty.
		/// </summary>
		internal virtual void Combine(byte[] left, float[] right, byte[] result, int count)
		{
		}

		/// <summary>
		/// Char result buffer, 2 bytes per element. The offset and base.k rules are the same as for
		/// the other outputs.
		/// </summary>
		private void RunBytesFloatsToChars(byte[] left, float[] right, char[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Char-output overload for byte and float inputs. It does nothing here.
		/// </summary>
		internal virtual void Combine(byte[] left, float[] right, char[] result, int count)
		{
		}

		/// <summary>
		/// Double result from a float right input: a full pass holds 400000 bytes of floats and
		/// 800000 bytes of doubles.
		/// </summary>
		private void RunBytesFloatsToDoubles(byte[] left, float[] right, double[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Double-output overload for byte and float inputs. Its body is empty.
		/// </summary>
		internal virtual void Combine(byte[] left, float[] right, double[] result, int count)
		{
		}

		/// <summary>
		/// Float result, the same element type as right but a separate array, so writing result on
		/// one pass never changes right.
		/// </summary>
		private void RunBytesFloatsToFloats(byte[] left, float[] right, float[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Float-output overload for byte and float inputs. The base body is empty.
		/// </summary>
		internal virtual void Combine(byte[] left, float[] right, float[] result, int count)
		{
		}

		/// <summary>
		/// Decimal result from byte and float inputs: 1.6 million bytes of output per full pass.
		/// </summary>
		private void RunBytesFloatsToDecimals(byte[] left, float[] right, decimal[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Decimal-output overload for byte and float inputs. It does nothing in this class.
		/// </summary>
		internal virtual void Combine(byte[] left, float[] right, decimal[] result, int count)
		{
		}

		/// <summary>
		/// From here on, the right buffer is decimal, at 1.6 million bytes per full pass. Result is
		/// long.
		/// </summary>
		private void RunBytesDecimalsToLongs(byte[] left, decimal[] right, long[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			// The right input's offset still comes from its own Count compared with base.i.Length,
			// not from the left input.
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Long-output overload for byte and decimal inputs. The base body is empty.
		/// </summary>
		internal virtual void Combine(byte[] left, decimal[] right, long[] result, int count)
		{
		}

		/// <summary>
		/// Int result with decimal right input. The pass structure is identical to the siblings
		/// above.
		/// </summary>
		private void RunBytesDecimalsToInts(byte[] left, decimal[] right, int[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Int-output overload for byte and decimal inputs. Its body is empty.
		/// </summary>
		internal virtual void Combine(byte[] left, decimal[] right, int[] result, int count)
		{
		}

		/// <summary>
		/// Short result with decimal right input. Each pass ends with a write of count shorts at
		/// position.
		/// </summary>
		private void RunBytesDecimalsToShorts(byte[] left, decimal[] right, short[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Short-output overload for byte and decimal inputs. It does nothing here.
		/// </summary>
		internal virtual void Combine(byte[] left, decimal[] right, short[] result, int count)
		{
		}

		/// <summary>
		/// Sbyte result with decimal right input.
		/// </summary>
		private void RunBytesDecimalsToSBytes(byte[] left, decimal[] right, sbyte[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Sbyte-output overload for byte and decimal inputs. The base body is empty.
		/// </summary>
		internal virtual void Combine(byte[] left, decimal[] right, sbyte[] result, int count)
		{
		}

		/// <summary>
		/// Byte result with decimal right input. left and result share a type but are distinct
		/// buffers.
		/// </summary>
		private void RunBytesDecimalsToBytes(byte[] left, decimal[] right, byte[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Byte-output overload for byte and decimal inputs. Its body is empty.
		/// </summary>
		internal virtual void Combine(byte[] left, decimal[] right, byte[] result, int count)
		{
		}

		/// <summary>
		/// Char result with decimal right input.
		/// </summary>
		private void RunBytesDecimalsToChars(byte[] left, decimal[] right, char[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Char-output overload for byte and decimal inputs. It does nothing in this class.
		/// </summary>
		internal virtual void Combine(byte[] left, decimal[] right, char[] result, int count)
		{
		}

		/// <summary>
		/// Double result with decimal right input.
		/// </summary>
		private void RunBytesDecimalsToDoubles(byte[] left, decimal[] right, double[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Double-output overload for byte and decimal inputs. The base body is empty.
		/// </summary>
		internal virtual void Combine(byte[] left, decimal[] right, double[] result, int count)
		{
		}

		/// <summary>
		/// Float result with decimal right input.
		/// </summary>
		private void RunBytesDecimalsToFloats(byte[] left, decimal[] right, float[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Float-output overload for byte and decimal inputs. Its body is empty.
		/// </summary>
		internal virtual void Combine(byte[] left, decimal[] right, float[] result, int count)
		{
		}

		/// <summary>
		/// Decimal result with decimal right input: a full pass holds 3.2 million bytes across
		/// right and result, plus 100000 bytes for left.
		/// </summary>
		private void RunBytesDecimalsToDecimals(byte[] left, decimal[] right, decimal[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Decimal-output overload for byte and decimal inputs. It does nothing here.
		/// </summary>
		internal virtual void Combine(byte[] left, decimal[] right, decimal[] result, int count)
		{
		}

		/// <summary>
		/// From here on, the left buffer is char at 2 bytes per element and the right is long at 8,
		/// so a full pass reads 1 million bytes before the long result is filled.
		/// </summary>
		private void RunCharsLongsToLongs(char[] left, long[] right, long[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Long-output overload for char and long inputs. The base body is empty.
		/// </summary>
		internal virtual void Combine(char[] left, long[] right, long[] result, int count)
		{
		}

		/// <summary>
		/// Int result with char and long inputs.
		/// </summary>
		private void RunCharsLongsToInts(char[] left, long[] right, int[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Int-output overload for char and long inputs. Its body is empty.
		/// </summary>
		internal virtual void Combine(char[] left, long[] right, int[] result, int count)
		{
		}

		/// <summary>
		/// Short result with char and long inputs.
		/// </summary>
		private void RunCharsLongsToShorts(char[] left, long[] right, short[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Short-output overload for char and long inputs. It does nothing in this class.
		/// </summary>
		internal virtual void Combine(char[] left, long[] right, short[] result, int count)
		{
		}

		/// <summary>
		/// Sbyte result with char and long inputs.
		/// </summary>
		private void RunCharsLongsToSBytes(char[] left, long[] right, sbyte[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Sbyte-output overload for char and long inputs. The base body is empty.
		/// </summary>
		internal virtual void Combine(char[] left, long[] right, sbyte[] result, int count)
		{
		}

		/// <summary>
		/// Byte result with char and long inputs.
		/// </summary>
		private void RunCharsLongsToBytes(char[] left, long[] right, byte[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Byte-output overload for char and long inputs. Its body is empty.
		/// </summary>
		internal virtual void Combine(char[] left, long[] right, byte[] result, int count)
		{
		}

		/// <summary>
		/// Char result, the same element type as left but a separate buffer.
		/// </summary>
		private void RunCharsLongsToChars(char[] left, long[] right, char[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Char-output overload for char and long inputs. It does nothing here.
		/// </summary>
		internal virtual void Combine(char[] left, long[] right, char[] result, int count)
		{
		}

		/// <summary>
		/// Double result with char and long inputs.
		/// </summary>
		private void RunCharsLongsToDoubles(char[] left, long[] right, double[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Double-output overload for char and long inputs. The base body is empty.
		/// </summary>
		internal virtual void Combine(char[] left, long[] right, double[] result, int count)
		{
		}

		/// <summary>
		/// Float result with char and long inputs.
		/// </summary>
		private void RunCharsLongsToFloats(char[] left, long[] right, float[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				Combine(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}

		/// <summary>
		/// Float-output overload for char and long inputs. Its body is empty.
		/// </summary>
		internal virtual void Combine(char[] left, long[] right, float[] result, int count)
		{
		}

		/// <summary>
		/// Decimal result with char and long inputs. Unlike the other passes here, each chunk goes
		/// to ApplyCharLongDecimal rather than a Combine overload.
		/// </summary>
		private void RunCharsLongsToDecimals(char[] left, long[] right, decimal[] result)
		{
			bool useIndex = base.k != null;
			long leftOffset = useIndex || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
			long rightOffset = useIndex || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
			bool leftDirect = !useIndex || base.f[0].Count == base.k.Count;
			bool rightDirect = !useIndex || base.f[1].Count == base.k.Count;
			long position = 0L;
			while (position < base.j && !akk)
			{
				int count = (int)System.Math.Min(base.j - position, 100000L);
				if (leftDirect)
				{
					base.f[0].ReadArray(position + leftOffset, left, count);
				}
				else
				{
					base.f[0].ReadArray(base.k, position, left, count);
				}
				if (rightDirect)
				{
					base.f[1].ReadArray(position + rightOffset, right, count);
				}
				else
				{
					base.f[1].ReadArray(base.k, position, right, count);
				}
				// Called with the same four arguments and at the same point as Combine in the
				// other passes: after both reads and before the write at position.
				ApplyCharLongDecimal(left, right, result, count);
				base.g.WriteArray(position, result, count);
				position += count;
			}
		}
	}
