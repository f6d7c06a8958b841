/*
 * Runs a two-operand, element-by-element operation over two columns, one block at a time. Each
 * private Process method handles one combination of left, right and result element types. It reads
 * up to 100000 values from f[0] and f[1] into buffers the caller supplies, passes them to the
 * Compute overload with the same three array types, and writes that block to g at the same
 * position. Every loop reads the same instance state and none of them changes it: k selects the
 * read mode, i supplies a start offset, j bounds the positions, and akk stops the loop between
 * blocks. The Compute overloads shown here are virtual and have empty bodies, so the arithmetic
 * comes from overrides.
 */
using System;
namespace C1.DataEngine.Fast {
	internal partial class BinaryArrayOperation : OperationBase {
		/// <summary>
		/// Takes an int left array and a long right array and produces a decimal result array. Like
		/// every Compute overload in this part, the body is empty, so result stays exactly as it
		/// was unless an override fills its first count entries.
		/// </summary>
		internal virtual void Compute(int[] left, long[] right, decimal[] result, int count) {
		}

		/// <summary>
		/// Combines int and int operands into long results. The three buffers are reused for every
		/// block, so only their first chunk entries hold data for the current pass. The caller owns
		/// these arrays and decides their size.
		/// </summary>
		private void ProcessIntIntToLong(int[] left, int[] right, long[] result)
		{
			// When k is non-null, both offsets become zero. Each side's read mode then depends on
			// whether that column's Count equals k.Count.
			bool hasIndex = this.k != null;
			// An offset applies only when k is null and the column Count differs from i.Length;
			// reads then start at i.StartPosition. Example: StartPosition 500, j 250000 and a
			// mismatching Count give reads at 500, 100500 and 200500.
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			// With no k, both sides always read positionally. With k set, a column whose Count
			// equals k.Count is read at the bare position, and any other column goes through the
			// ReadArray overload that takes k. Each side is decided separately, so the two
			// operands can use different modes.
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			// position counts the rows already written to g. It starts at zero whatever the read
			// offsets are, so output always begins at the start of g.
			long position = 0;
			// akk is checked only before each block, so a block that has started is read, computed
			// and written in full. Once akk is true, the remaining blocks are skipped and g holds
			// only the finished ones. If j is zero or less, the loop never runs and nothing is
			// written.
			while (position < this.j && !this.akk)
			{
				// The block size is the remaining count capped at 100000, so the int cast cannot
				// overflow. For j = 250000 the blocks are 100000, 100000 and 50000. The last,
				// short block leaves older values beyond index 50000 in the buffers; Compute and
				// WriteArray are both given chunk as the count.
				int chunk = (int)Math.Min(this.j - position, 100000);
				// For the left operand, the positional read adds leftOffset, while the overload
				// taking k gets the bare position.
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				// The right operand uses its own offset and mode, decided independently. One side
				// may therefore read at position while the other reads at position plus
				// StartPosition.
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				// Both buffers are filled before this call. The overload is chosen at compile time
				// from the three declared array types, so this call binds to the int, int, long
				// version.
				Compute(left, right, result, chunk);
				// Results go to g at position with no offset. Output therefore stays contiguous
				// from zero even when the inputs were read from StartPosition.
				this.g.WriteArray(position, result, chunk);
				// Advancing by chunk after the write keeps the next block aligned. The final block
				// makes position equal j exactly, which ends the loop.
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by int into long. When called from its loop above, count is between 1 and
		/// 100000. The base body leaves result untouched.
		/// </summary>
		internal virtual void Compute(int[] left, int[] right, long[] result, int count) {
		}

		/// <summary>
		/// Same block loop with an int result buffer; it dispatches to the int, int, int Compute
		/// overload.
		/// </summary>
		private void ProcessIntIntToInt(int[] left, int[] right, int[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			// Example with k set: if f[0].Count is 1000 and equals k.Count, the left side reads
			// positionally at position. If f[0].Count were 5000, the left side would go through
			// the k overload instead, and both offsets stay zero in either case.
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by int into int. The empty base body means the int buffer keeps its
		/// previous contents for the block.
		/// </summary>
		internal virtual void Compute(int[] left, int[] right, int[] result, int count) {
		}

		/// <summary>
		/// Block loop with a short result buffer. The loop itself converts nothing, so any
		/// narrowing the result needs happens inside the Compute override.
		/// </summary>
		private void ProcessIntIntToShort(int[] left, int[] right, short[] result)
		{
			bool hasIndex = this.k != null;
			// Example with k null: if f[0].Count equals i.Length, leftOffset is 0 even when
			// StartPosition is nonzero. If f[1].Count differs from i.Length, rightOffset is
			// StartPosition.
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by int into short, called once per block with count at most 100000. The
		/// base body does nothing.
		/// </summary>
		internal virtual void Compute(int[] left, int[] right, short[] result, int count) {
		}

		/// <summary>
		/// Block loop producing sbyte results from two int operands.
		/// </summary>
		private void ProcessIntIntToSByte(int[] left, int[] right, sbyte[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			// akk is read again at the start of every pass, so a change to it between blocks takes
			// effect at the next block boundary and not in the middle of one.
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by int into sbyte. Only the first count entries of each array belong to the
		/// current block.
		/// </summary>
		internal virtual void Compute(int[] left, int[] right, sbyte[] result, int count) {
		}

		/// <summary>
		/// Block loop producing byte results from two int operands.
		/// </summary>
		private void ProcessIntIntToByte(int[] left, int[] right, byte[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				// The overload taking k receives position but never leftOffset. This is consistent
				// because the offsets are always zero whenever k is set.
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by int into byte. The empty base body writes nothing into result.
		/// </summary>
		internal virtual void Compute(int[] left, int[] right, byte[] result, int count) {
		}

		/// <summary>
		/// Block loop producing char results from two int operands.
		/// </summary>
		private void ProcessIntIntToChar(int[] left, int[] right, char[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				// Overload resolution selects the char result version here purely from the
				// declared array types.
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by int into char. When called from its loop, count is at least 1, because
		/// the loop runs only while position is below j.
		/// </summary>
		internal virtual void Compute(int[] left, int[] right, char[] result, int count) {
		}

		/// <summary>
		/// Block loop producing double results from two int operands.
		/// </summary>
		private void ProcessIntIntToDouble(int[] left, int[] right, double[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				// Example with j = 100000: there is one block of exactly 100000, after which
				// position equals j and the loop ends.
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by int into double. The base version leaves the double buffer unchanged.
		/// </summary>
		internal virtual void Compute(int[] left, int[] right, double[] result, int count) {
		}

		/// <summary>
		/// Block loop producing float results from two int operands.
		/// </summary>
		private void ProcessIntIntToFloat(int[] left, int[] right, float[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				// Each block is written once, after Compute returns, so this loop never hands g a
				// block before Compute has run on it.
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by int into float. Its count matches the count later passed to WriteArray
		/// for the same block.
		/// </summary>
		internal virtual void Compute(int[] left, int[] right, float[] result, int count) {
		}

		/// <summary>
		/// Block loop producing decimal results from two int operands.
		/// </summary>
		private void ProcessIntIntToDecimal(int[] left, int[] right, decimal[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				// Example with j = 1: a single one-row block, so only index 0 of each buffer is
				// read, passed to Compute and written.
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by int into decimal. The empty base body leaves result as it was.
		/// </summary>
		internal virtual void Compute(int[] left, int[] right, decimal[] result, int count) {
		}

		/// <summary>
		/// First of the int-by-short loops. The right buffer is short[], so f[1] is read through
		/// its short[] ReadArray overload; the control flow matches the int-by-int loops.
		/// </summary>
		private void ProcessIntShortToLong(int[] left, short[] right, long[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by short into long. It receives one block of at most 100000 entries per
		/// call.
		/// </summary>
		internal virtual void Compute(int[] left, short[] right, long[] result, int count) {
		}

		/// <summary>
		/// Block loop producing int results from an int left and a short right operand.
		/// </summary>
		private void ProcessIntShortToInt(int[] left, short[] right, int[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			// The two sides can take different modes. With k set, f[0].Count 800 equal to k.Count
			// and f[1].Count 2000 give a positional left read and a right read through k.
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by short into int. The base version does nothing with its arrays.
		/// </summary>
		internal virtual void Compute(int[] left, short[] right, int[] result, int count) {
		}

		/// <summary>
		/// Block loop producing short results from an int left and a short right operand.
		/// </summary>
		private void ProcessIntShortToShort(int[] left, short[] right, short[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by short into short. Only the first count entries are part of the current
		/// block.
		/// </summary>
		internal virtual void Compute(int[] left, short[] right, short[] result, int count) {
		}

		/// <summary>
		/// Block loop producing sbyte results from an int left and a short right operand.
		/// </summary>
		private void ProcessIntShortToSByte(int[] left, short[] right, sbyte[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by short into sbyte. The empty base body keeps result unchanged.
		/// </summary>
		internal virtual void Compute(int[] left, short[] right, sbyte[] result, int count) {
		}

		/// <summary>
		/// Block loop producing byte results from an int left and a short right operand.
		/// </summary>
		private void ProcessIntShortToByte(int[] left, short[] right, byte[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by short into byte. When called from its loop, count runs from 1 to 100000.
		/// </summary>
		internal virtual void Compute(int[] left, short[] right, byte[] result, int count) {
		}

		/// <summary>
		/// Block loop producing char results from an int left and a short right operand.
		/// </summary>
		private void ProcessIntShortToChar(int[] left, short[] right, char[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by short into char. The base version leaves the char buffer as it was.
		/// </summary>
		internal virtual void Compute(int[] left, short[] right, char[] result, int count) {
		}

		/// <summary>
		/// Block loop producing double results from an int left and a short right operand.
		/// </summary>
		private void ProcessIntShortToDouble(int[] left, short[] right, double[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by short into double. It is called once per block, between the reads and
		/// the write to g.
		/// </summary>
		internal virtual void Compute(int[] left, short[] right, double[] result, int count) {
		}

		/// <summary>
		/// Block loop producing float results from an int left and a short right operand.
		/// </summary>
		private void ProcessIntShortToFloat(int[] left, short[] right, float[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by short into float. The empty base body writes nothing.
		/// </summary>
		internal virtual void Compute(int[] left, short[] right, float[] result, int count) {
		}

		/// <summary>
		/// Block loop producing decimal results from an int left and a short right operand.
		/// </summary>
		private void ProcessIntShortToDecimal(int[] left, short[] right, decimal[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by short into decimal. Only the first count entries belong to the current
		/// block.
		/// </summary>
		internal virtual void Compute(int[] left, short[] right, decimal[] result, int count) {
		}

		/// <summary>
		/// First of the int-by-sbyte loops. The right buffer is sbyte[], and the offsets, read
		/// modes and block sizes follow the same rules as the loops above.
		/// </summary>
		private void ProcessIntSByteToLong(int[] left, sbyte[] right, long[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by sbyte into long. The base body leaves result unchanged.
		/// </summary>
		internal virtual void Compute(int[] left, sbyte[] right, long[] result, int count) {
		}

		/// <summary>
		/// Block loop producing int results from an int left and an sbyte right operand.
		/// </summary>
		private void ProcessIntSByteToInt(int[] left, sbyte[] right, int[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by sbyte into int. When called from its loop, count is at most 100000.
		/// </summary>
		internal virtual void Compute(int[] left, sbyte[] right, int[] result, int count) {
		}

		/// <summary>
		/// Block loop producing short results from an int left and an sbyte right operand.
		/// </summary>
		private void ProcessIntSByteToShort(int[] left, sbyte[] right, short[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by sbyte into short. The empty base version does nothing.
		/// </summary>
		internal virtual void Compute(int[] left, sbyte[] right, short[] result, int count) {
		}

		/// <summary>
		/// Block loop producing sbyte results from an int left and an sbyte right operand.
		/// </summary>
		private void ProcessIntSByteToSByte(int[] left, sbyte[] right, sbyte[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by sbyte into sbyte. Entries past count hold values from earlier blocks.
		/// </summary>
		internal virtual void Compute(int[] left, sbyte[] right, sbyte[] result, int count) {
		}

		/// <summary>
		/// Block loop producing byte results from an int left and an sbyte right operand.
		/// </summary>
		private void ProcessIntSByteToByte(int[] left, sbyte[] right, byte[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by sbyte into byte. The base body leaves the byte buffer as it was.
		/// </summary>
		internal virtual void Compute(int[] left, sbyte[] right, byte[] result, int count) {
		}

		/// <summary>
		/// Block loop producing char results from an int left and an sbyte right operand.
		/// </summary>
		private void ProcessIntSByteToChar(int[] left, sbyte[] right, char[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by sbyte into char. It is called once per block, after both reads.
		/// </summary>
		internal virtual void Compute(int[] left, sbyte[] right, char[] result, int count) {
		}

		/// <summary>
		/// Block loop producing double results from an int left and an sbyte right operand.
		/// </summary>
		private void ProcessIntSByteToDouble(int[] left, sbyte[] right, double[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by sbyte into double. The empty base body writes nothing.
		/// </summary>
		internal virtual void Compute(int[] left, sbyte[] right, double[] result, int count) {
		}

		/// <summary>
		/// Block loop producing float results from an int left and an sbyte right operand.
		/// </summary>
		private void ProcessIntSByteToFloat(int[] left, sbyte[] right, float[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by sbyte into float. When called from its loop, count is between 1 and
		/// 100000.
		/// </summary>
		internal virtual void Compute(int[] left, sbyte[] right, float[] result, int count) {
		}

		/// <summary>
		/// Block loop producing decimal results from an int left and an sbyte right operand.
		/// </summary>
		private void ProcessIntSByteToDecimal(int[] left, sbyte[] right, decimal[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by sbyte into decimal. The base version leaves result untouched.
		/// </summary>
		internal virtual void Compute(int[] left, sbyte[] right, decimal[] result, int count) {
		}

		/// <summary>
		/// First of the int-by-byte loops. The right buffer is byte[], and the block loop is
		/// otherwise the same as the others.
		/// </summary>
		private void ProcessIntByteToLong(int[] left, byte[] right, long[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			// As in every loop, a null k makes both sides positional, so the Count comparison
			// against k.Count is skipped and k is never dereferenced.
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by byte into long. The empty base body leaves result as it was.
		/// </summary>
		internal virtual void Compute(int[] left, byte[] right, long[] result, int count) {
		}

		/// <summary>
		/// Block loop producing int results from an int left and a byte right operand.
		/// </summary>
		private void ProcessIntByteToInt(int[] left, byte[] right, int[] result)
		{
			bool hasIndex = this.k != null;
			long leftOffset = (hasIndex || this.f[0].Count == this.i.Length ? 0 : this.i.StartPosition);
			long rightOffset = (hasIndex || this.f[1].Count == this.i.Length ? 0 : this.i.StartPosition);
			bool leftDirect = !hasIndex || this.f[0].Count == this.k.Count;
			bool rightDirect = !hasIndex || this.f[1].Count == this.k.Count;
			long position = 0;
			while (position < this.j && !this.akk)
			{
				int chunk = (int)Math.Min(this.j - position, 100000);
				if (leftDirect)
					this.f[0].ReadArray(position + leftOffset, left, chunk);
				else
					this.f[0].ReadArray(this.k, position, left, chunk);
				if (rightDirect)
					this.f[1].ReadArray(position + rightOffset, right, chunk);
				else
					this.f[1].ReadArray(this.k, position, right, chunk);
				Compute(left, right, result, chunk);
				this.g.WriteArray(position, result, chunk);
				position += chunk;
			}
		}
		/// <summary>
		/// Hook for int by byte into int. It receives one block per call, and only the first count
		/// entries of each array are part of it.
		/// </summary>
		internal virtual void Compute(int[] left, byte[] right, int[] result, int count) {
		}
	}
}
