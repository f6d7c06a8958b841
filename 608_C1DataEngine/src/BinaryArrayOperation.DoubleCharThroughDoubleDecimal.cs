internal partial class BinaryArrayOperation : OperationBase
{
	internal virtual void ApplyBlock(double[] left, char[] right, int[] result, int count)
	{
	}

	/// <summary>
	/// Streams the operation in blocks. Each pass fills left from base.f[0] and right from
	/// base.f[1] for the same positions. ApplyBlock(double, char, short) then combines them into
	/// result, and base.g.WriteArray receives the first count elements of result at that same
	/// position. The three buffers passed in are reused for every block.
	/// </summary>
	private void RunDoubleCharToShort(double[] left, char[] right, short[] result)
	{
		// A non-null base.k changes both the offset rule and the read path below. When it is null,
		// every read is a plain positional read.
		bool indexed = base.k != null;
		// The offset is base.i.StartPosition only when base.k is null and base.f[0].Count differs
		// from base.i.Length; otherwise it is 0. For example, with StartPosition 500 the block at
		// position 0 reads from 500 and the next from 100500.
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		// The right input is tested against its own Count, base.f[1].Count, so one side can be
		// shifted while the other is read from the beginning.
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		// The || short-circuits, so base.k.Count is read only when base.k is non-null. An indexed
		// input whose Count equals base.k.Count is still read by position, with offset 0 from the
		// lines above. Otherwise the read goes through base.k.
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
		// position counts the elements already handled and is also the place where the next block
		// lands in base.g.
		long position = 0L;
		// The loop runs until base.j elements are done. akk is checked only between blocks, so a
		// block already begun is read, combined and written in full before the loop stops. If
		// base.j is 0 or negative, nothing is read or written.
		while (position < base.j && !akk)
		{
			// Each block is capped at 100000 elements, and taking the minimum first keeps the cast
			// to int from overflowing. For base.j = 250000 the blocks are 100000, 100000 and
			// 50000, at positions 0, 100000 and 200000.
			int count = (int)System.Math.Min(base.j - position, 100000L);
			if (leftDirect)
			{
				// A direct read copies count elements, starting at position plus leftOffset, into
				// the start of left.
				base.f[0].ReadArray(position + leftOffset, left, count);
			}
			else
			{
				// This read goes through base.k at the unshifted position. leftOffset is always 0
				// on this path, because indexed is true.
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
			// Both buffers are filled for this block before the call, because ApplyBlock only
			// looks at the first count elements. Elements past count may be left over from an
			// earlier, larger block.
			ApplyBlock(left, right, result, count);
			// Output goes to position with no offset, so results start at element 0 of base.g even
			// when the inputs were read shifted by base.i.StartPosition.
			base.g.WriteArray(position, result, count);
			// Advancing only after the write keeps the blocks back to back, with no gap or
			// overlap.
			position += count;
		}
	}

	/// <summary>
	/// Per-block hook for a double input and a char input producing short results. The body here is
	/// empty, so result is filled only by an override. short holds values from -32768 to 32767.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, char[] right, short[] result, int count)
	{
	}

	/// <summary>
	/// Same block loop as RunDoubleCharToShort, with sbyte output. The ApplyBlock overload is
	/// chosen at compile time from the static type of result, so the sbyte hook is the one called.
	/// </summary>
	private void RunDoubleCharToSByte(double[] left, char[] right, sbyte[] result)
	{
		bool indexed = base.k != null;
		// The offset is fixed once before the loop. Any change to base.i.StartPosition made after
		// the loop starts is not picked up.
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
		long position = 0L;
		// If akk is already set before the first pass, the method returns without reading or
		// writing anything.
		while (position < base.j && !akk)
		{
			// On the last pass count is whatever remains. For example, base.j = 100001 gives a
			// final block of a single element.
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
			// Each result element depends only on the left and right elements at the same index
			// within the block.
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// Hook for sbyte output. Values must fit from -128 to 127, and the base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, char[] right, sbyte[] result, int count)
	{
	}

	/// <summary>
	/// Byte-output form of the double and char block loop. The sequence per block is: read left,
	/// read right, combine, write.
	/// </summary>
	private void RunDoubleCharToByte(double[] left, char[] right, byte[] result)
	{
		bool indexed = base.k != null;
		// The left offset applies only when base.k is null, so the indexed path never adds
		// base.i.StartPosition.
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		// For the right input, a Count that matches base.k.Count selects the direct read even when
		// base.k is set.
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
		long position = 0L;
		while (position < base.j && !akk)
		{
			// Block sizes sum exactly to base.j, because the last block takes only what is left.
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
			// base.g receives result right after this call, so the hook must finish filling result
			// before it returns.
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// Byte hook for double and char inputs. byte ranges from 0 to 255, and the base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, char[] right, byte[] result, int count)
	{
	}

	/// <summary>
	/// Produces char results from double and char inputs, block by block, into base.g.
	/// </summary>
	private void RunDoubleCharToChar(double[] left, char[] right, char[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		// leftDirect and rightDirect are decided once, so every block of one run takes the same
		// read path.
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
		long position = 0L;
		while (position < base.j && !akk)
		{
			// Casting the minimum to int is safe, because the value can never exceed 100000.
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
			// The char result overload is chosen by the static type char[] of result.
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// Hook with a char result, whose values are 16-bit from 0 to 65535. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, char[] right, char[] result, int count)
	{
	}

	/// <summary>
	/// Same structure with double output. left, right and result are all reused across blocks
	/// rather than allocated per block.
	/// </summary>
	private void RunDoubleCharToDouble(double[] left, char[] right, double[] result)
	{
		bool indexed = base.k != null;
		// Since base.i.Length is compared against the input's own Count, an input whose Count
		// equals base.i.Length is read from element 0.
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
		long position = 0L;
		// akk is re-read before each block, so setting it stops the run at the next block
		// boundary. Blocks already written stay in base.g.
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
			// The inputs for this block are complete before combining, because both reads above
			// finish first.
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// Double-result hook for double and char inputs. The base body does nothing.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, char[] right, double[] result, int count)
	{
	}

	/// <summary>
	/// float-output form. Every block is written to base.g at the same position it was read from,
	/// before offset.
	/// </summary>
	private void RunDoubleCharToSingle(double[] left, char[] right, float[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		// When indexed is true this flag depends only on the count comparison. When it is false
		// the flag is always true.
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
		long position = 0L;
		while (position < base.j && !akk)
		{
			// With base.j = 300000 there are exactly three full blocks, and the loop exits when
			// position reaches 300000.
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
			ApplyBlock(left, right, result, count);
			// The write length is count, not the buffer length, so a short final block writes only
			// its own elements.
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// float hook for double and char inputs. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, char[] right, float[] result, int count)
	{
	}

	/// <summary>
	/// decimal-output form of the double and char loop.
	/// </summary>
	private void RunDoubleCharToDecimal(double[] left, char[] right, decimal[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		// Reading base.k.Count here is safe only because the left operand of || is false exactly
		// when base.k is non-null.
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
		long position = 0L;
		while (position < base.j && !akk)
		{
			// Nothing in the loop shrinks the block except the remaining count base.j minus
			// position.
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
			// The decimal result overload is resolved from decimal[] at compile time.
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// Hook producing decimal values from double and char inputs. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, char[] right, decimal[] result, int count)
	{
	}

	/// <summary>
	/// Starts the double and double family, which uses the same loop with both buffers of type
	/// double and long output.
	/// </summary>
	private void RunDoubleDoubleToLong(double[] left, double[] right, long[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		// Both inputs are double here, but each side's offset is still computed separately from
		// its own Count.
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
		long position = 0L;
		while (position < base.j && !akk)
		{
			// A full block is 100000 elements. Only the final block can be shorter.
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
			// The long overload with two double inputs is called because of the static buffer
			// types.
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// Long-result hook for two double inputs. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, double[] right, long[] result, int count)
	{
	}

	/// <summary>
	/// int output from two double inputs, streamed in blocks.
	/// </summary>
	private void RunDoubleDoubleToInt(double[] left, double[] right, int[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		// An indexed input whose Count differs from base.k.Count is read through base.k, which is
		// given position rather than position plus an offset.
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
		long position = 0L;
		while (position < base.j && !akk)
		{
			// The loop ends either when position reaches base.j or when akk becomes true.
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
			ApplyBlock(left, right, result, count);
			// Writes go to base.g in increasing position order, one block at a time.
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// int hook for two double inputs. The base body does nothing.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, double[] right, int[] result, int count)
	{
	}

	/// <summary>
	/// short output from two double inputs.
	/// </summary>
	private void RunDoubleDoubleToShort(double[] left, double[] right, short[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
		long position = 0L;
		// When base.j is 100000 or less, a single pass handles everything.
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
			// After this call only result matters. left and right are overwritten on the next
			// pass.
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// Hook with short output, range -32768 to 32767. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, double[] right, short[] result, int count)
	{
	}

	/// <summary>
	/// sbyte output from two double inputs, using the same read, combine and write cycle.
	/// </summary>
	private void RunDoubleDoubleToSByte(double[] left, double[] right, sbyte[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		// Mixing is possible: one input can be direct while the other goes through base.k,
		// depending on each Count.
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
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
			// The sbyte overload is chosen statically from result.
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// sbyte hook for two double inputs. Values lie from -128 to 127, and the base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, double[] right, sbyte[] result, int count)
	{
	}

	/// <summary>
	/// byte output from two double inputs.
	/// </summary>
	private void RunDoubleDoubleToByte(double[] left, double[] right, byte[] result)
	{
		bool indexed = base.k != null;
		// A zero offset and a direct read together mean element position of base.f[0] pairs with
		// element position of the output.
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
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
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// byte hook, range 0 to 255. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, double[] right, byte[] result, int count)
	{
	}

	/// <summary>
	/// char output from two double inputs.
	/// </summary>
	private void RunDoubleDoubleToChar(double[] left, double[] right, char[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
		long position = 0L;
		while (position < base.j && !akk)
		{
			// The remaining count is computed fresh each pass from base.j and position.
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
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// char hook for two double inputs. The base body does nothing.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, double[] right, char[] result, int count)
	{
	}

	/// <summary>
	/// double output from two double inputs, so all three buffers share the element type.
	/// </summary>
	private void RunDoubleDoubleToDouble(double[] left, double[] right, double[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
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
			// Using one buffer for both input and result is not done here: left, right and result
			// are separate arrays passed in by the caller.
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// double hook for double inputs. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, double[] right, double[] result, int count)
	{
	}

	/// <summary>
	/// float output from two double inputs.
	/// </summary>
	private void RunDoubleDoubleToSingle(double[] left, double[] right, float[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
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
			// The float overload is chosen by the static type float[] of result.
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// float hook for two double inputs. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, double[] right, float[] result, int count)
	{
	}

	/// <summary>
	/// decimal output from two double inputs.
	/// </summary>
	private void RunDoubleDoubleToDecimal(double[] left, double[] right, decimal[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
		long position = 0L;
		while (position < base.j && !akk)
		{
			// For base.j = 100000 the loop makes exactly one pass, with count 100000.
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
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// decimal hook for two double inputs. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, double[] right, decimal[] result, int count)
	{
	}

	/// <summary>
	/// Starts the double and float family, where right is float[] and base.f[1] fills it. Output is
	/// long.
	/// </summary>
	private void RunDoubleSingleToLong(double[] left, float[] right, long[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		// The right offset uses base.f[1].Count, the float input, independently of the left side.
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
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
			// The long overload taking double and float inputs is chosen from the buffer types.
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// Long hook for double and float inputs. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, float[] right, long[] result, int count)
	{
	}

	/// <summary>
	/// int output from double and float inputs.
	/// </summary>
	private void RunDoubleSingleToInt(double[] left, float[] right, int[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		// With base.k null, both flags are true and the reads below always use the offset path.
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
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
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// int hook for double and float inputs. The base body does nothing.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, float[] right, int[] result, int count)
	{
	}

	/// <summary>
	/// short output from double and float inputs.
	/// </summary>
	private void RunDoubleSingleToShort(double[] left, float[] right, short[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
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
			// result receives the combined values for this block only, before the write below.
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// short hook for double and float inputs. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, float[] right, short[] result, int count)
	{
	}

	/// <summary>
	/// sbyte output from double and float inputs.
	/// </summary>
	private void RunDoubleSingleToSByte(double[] left, float[] right, sbyte[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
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
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// sbyte hook for double and float inputs, range -128 to 127. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, float[] right, sbyte[] result, int count)
	{
	}

	/// <summary>
	/// byte output from double and float inputs.
	/// </summary>
	private void RunDoubleSingleToByte(double[] left, float[] right, byte[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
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
			ApplyBlock(left, right, result, count);
			// The write lands at position, and base.i.StartPosition is not added even if the reads
			// were shifted.
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// byte hook for double and float inputs. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, float[] right, byte[] result, int count)
	{
	}

	/// <summary>
	/// char output from double and float inputs.
	/// </summary>
	private void RunDoubleSingleToChar(double[] left, float[] right, char[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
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
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// char hook for double and float inputs. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, float[] right, char[] result, int count)
	{
	}

	/// <summary>
	/// double output from double and float inputs.
	/// </summary>
	private void RunDoubleSingleToDouble(double[] left, float[] right, double[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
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
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// double hook for double and float inputs. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, float[] right, double[] result, int count)
	{
	}

	/// <summary>
	/// float output from double and float inputs.
	/// </summary>
	private void RunDoubleSingleToSingle(double[] left, float[] right, float[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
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
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// float hook for double and float inputs. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, float[] right, float[] result, int count)
	{
	}

	/// <summary>
	/// decimal output from double and float inputs.
	/// </summary>
	private void RunDoubleSingleToDecimal(double[] left, float[] right, decimal[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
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
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// decimal hook for double and float inputs. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, float[] right, decimal[] result, int count)
	{
	}

	/// <summary>
	/// Starts the double and decimal family: right is decimal[] and is filled from base.f[1].
	/// Output is long.
	/// </summary>
	private void RunDoubleDecimalToLong(double[] left, decimal[] right, long[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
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
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// Long hook for double and decimal inputs. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, decimal[] right, long[] result, int count)
	{
	}

	/// <summary>
	/// int output from double and decimal inputs.
	/// </summary>
	private void RunDoubleDecimalToInt(double[] left, decimal[] right, int[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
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
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// int hook for double and decimal inputs. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, decimal[] right, int[] result, int count)
	{
	}

	/// <summary>
	/// short output from double and decimal inputs.
	/// </summary>
	private void RunDoubleDecimalToShort(double[] left, decimal[] right, short[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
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
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// short hook for double and decimal inputs. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, decimal[] right, short[] result, int count)
	{
	}

	/// <summary>
	/// sbyte output from double and decimal inputs.
	/// </summary>
	private void RunDoubleDecimalToSByte(double[] left, decimal[] right, sbyte[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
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
			ApplyBlock(left, right, result, count);
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}

	/// <summary>
	/// sbyte hook for double and decimal inputs. The base body is empty.
	/// </summary>
	internal virtual void ApplyBlock(double[] left, decimal[] right, sbyte[] result, int count)
	{
	}

	/// <summary>
	/// byte output from double and decimal inputs. The block reading, offsets and writing follow
	/// the same rules as the other loops.
	/// </summary>
	private void RunDoubleDecimalToByte(double[] left, decimal[] right, byte[] result)
	{
		bool indexed = base.k != null;
		long leftOffset = ((!indexed && base.f[0].Count != base.i.Length) ? base.i.StartPosition : 0);
		long rightOffset = ((!indexed && base.f[1].Count != base.i.Length) ? base.i.StartPosition : 0);
		bool leftDirect = !indexed || base.f[0].Count == base.k.Count;
		bool rightDirect = !indexed || base.f[1].Count == base.k.Count;
		long position = 0L;
		while (position < base.j && !akk)
		{
			// The final partial block is sized so that position ends exactly at base.j.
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
			Apply(left, right, result, count);
			// Only count elements of result are written, so leftover elements from earlier blocks
			// never reach base.g.
			base.g.WriteArray(position, result, count);
			position += count;
		}
	}
}
