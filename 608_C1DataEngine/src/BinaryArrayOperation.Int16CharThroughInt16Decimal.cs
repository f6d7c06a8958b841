internal partial class BinaryArrayOperation : OperationBase {
    /// <summary>
    /// The body is empty here, so a call changes nothing in result. An override supplies the
    /// per-element work for a short and char pair into int, and it should touch only the first
    /// count entries, because the buffers are reused across blocks.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, char[] right, int[] result, int count) {
    }
    /// <summary>
    /// Streams both operands block by block. Each block reads into left and right, has the virtual
    /// ProcessBlock overload for this type combination fill result, and writes result to base.g at
    /// the same running position. The three arrays come from the caller and are reused for every
    /// block, so each must hold at least the largest block, which is min(base.j, 100000) entries.
    /// </summary>
    private void CombineInt16CharIntoInt16(short[] left, char[] right, short[] result) {
        // The start offsets and the choice between sequential and indexed reads both depend on
        // this flag, which is true whenever base.k is non-null.
        bool filtered = base.k != null;
        // The offset is base.i.StartPosition only when there is no base.k and f[0].Count differs
        // from base.i.Length. For example, StartPosition 500 with a mismatched count makes the
        // first block read from 500 and the second from 100500. In every other case reading starts
        // at 0.
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        // Same rule as leftStart, applied to f[1] on its own, so the two operands can start at
        // different offsets.
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        // A sequential read is used when there is no base.k, or when f[0] has exactly base.k.Count
        // entries. In the second case leftStart is 0, so the read begins at the running position.
        // Any other count reads through base.k.
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        // Decided separately from the left side, so one operand can be read sequentially while the
        // other goes through base.k.
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        // The same running index drives both reads and the write to base.g.
        long position = 0L;
        // The akk flag is checked only between blocks, so a block that has started always finishes
        // its write. Blocks written before akk was set stay in base.g. If base.j is zero or
        // negative, nothing is read or written.
        while (position < base.j && !akk) {
            // Blocks hold at most 100000 entries, so the cast to int cannot overflow. With base.j
            // = 250000 the blocks are 100000, 100000 and 50000 entries.
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                // Reads count values into the start of left, taken from f[0] at the running
                // position shifted by leftStart.
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                // This overload takes base.k and the unshifted running position, so the shift in
                // leftStart is not applied on this path.
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Runs only after both operands are loaded for this block. Calling it earlier would
            // combine the previous block's values.
            ProcessBlock(left, right, result, count);
            // The write position has no start offset added, so output always fills base.g from 0
            // upward, whatever offset the inputs were read from.
            base.g.WriteArray(position, result, count);
            // Advancing by count, not by 100000, ends the loop exactly at base.j after a short
            // last block.
            position += count;
        }
    }
    /// <summary>
    /// Empty in this class. An override writes the short results for the first count pairs. On the
    /// short last block, entries past count still hold the previous block's values.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, char[] right, short[] result, int count) {
    }
    /// <summary>
    /// Uses the same block loop as the char-into-short variant, but the result buffer is sbyte.
    /// Only the element types differ, so the start and sequential rules apply unchanged.
    /// </summary>
    private void CombineInt16CharIntoSByte(short[] left, char[] right, sbyte[] result) {
        bool filtered = base.k != null;
        // For example, with no base.k, f[0].Count equal to base.i.Length gives 0. A differing
        // count gives base.i.StartPosition.
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        // Stops at base.j entries or as soon as akk is true at a block boundary.
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Overload resolution picks the sbyte-result ProcessBlock from the static array types.
            ProcessBlock(left, right, result, count);
            // Exactly count entries go out, so stale values past count in the reused buffer are
            // never written.
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// No work is done here. An override fills the sbyte result for the first count pairs.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, char[] right, sbyte[] result, int count) {
    }
    /// <summary>
    /// Combines short and char blocks into byte results. The buffers must hold at least min(base.j,
    /// 100000) entries, since every block up to that size reuses them.
    /// </summary>
    private void CombineInt16CharIntoByte(short[] left, char[] right, byte[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        // True without base.k. With base.k it is true only when f[0] holds exactly base.k.Count
        // entries.
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            // For base.j = 100000 the loop runs once with count 100000. For base.j = 100001 a
            // second block of 1 follows.
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Chooses the byte-result overload. Its base body is empty, so without an override
            // result keeps its earlier contents.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// Empty hook for the short, char and byte combination. Only the first count entries of each
    /// array are valid input.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, char[] right, byte[] result, int count) {
    }
    /// <summary>
    /// Combines short and char blocks into char results with the same read, process and write cycle
    /// per block.
    /// </summary>
    private void CombineInt16CharIntoChar(short[] left, char[] right, char[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        // With base.k set and f[0].Count equal to base.k.Count, the read is sequential from the
        // running position, since leftStart is 0 whenever base.k is non-null.
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                // Indexed read for f[1]. It is chosen when base.k exists and f[1].Count differs
                // from base.k.Count.
                base.f[1].ReadArray(base.k, position, right, count);
            }
            ProcessBlock(left, right, result, count);
            // The write to base.g follows ProcessBlock, so each block's output reflects the
            // operands read just before it.
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// Empty in this class. An override produces char results from the first count pairs.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, char[] right, char[] result, int count) {
    }
    /// <summary>
    /// Combines short and char operands into double results. The loop structure matches the other
    /// variants, and only the array element types change.
    /// </summary>
    private void CombineInt16CharIntoDouble(short[] left, char[] right, double[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        // A false akk is needed for each new block to begin.
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Selects the double-result overload by the result array's type.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// No-op here. An override fills the first count doubles from the short and char inputs.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, char[] right, double[] result, int count) {
    }
    /// <summary>
    /// Combines short and char blocks into float results, reading both operands per block before
    /// ProcessBlock and the write.
    /// </summary>
    private void CombineInt16CharIntoSingle(short[] left, char[] right, float[] result) {
        bool filtered = base.k != null;
        // For example, with no base.k, StartPosition 200 and a mismatched count, the left read
        // starts at 200, 100200 and so on.
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Uses the float-result overload for the block just loaded.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// Empty body, so result keeps its contents unless an override writes the first count floats.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, char[] right, float[] result, int count) {
    }
    /// <summary>
    /// Combines short and char operands into decimal results. Each block is read, combined and
    /// written before the position advances.
    /// </summary>
    private void CombineInt16CharIntoDecimal(short[] left, char[] right, decimal[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            // The remaining count base.j - position is a long; Min against 100000 keeps it within
            // int range.
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Calls the decimal-result overload. Entries past count come from an earlier block and
            // are not written.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// Empty hook for short and char into decimal results, limited to the first count entries.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, char[] right, decimal[] result, int count) {
    }
    /// <summary>
    /// Starts the group whose right operand is double, here producing long results. The offset,
    /// sequential and akk rules are the same as in the char group.
    /// </summary>
    private void CombineInt16DoubleIntoInt64(short[] left, double[] right, long[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        // The right operand's offset is checked against f[1].Count on its own, so it can differ
        // from leftStart.
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        // base.j bounds the total. With base.j = 300000 the loop runs three full blocks and then
        // stops.
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Chooses the long-result overload for short and double inputs.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// No work in this class. An override writes longs for the first count pairs.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, double[] right, long[] result, int count) {
    }
    /// <summary>
    /// Combines short and double blocks into int results using the shared loop.
    /// </summary>
    private void CombineInt16DoubleIntoInt32(short[] left, double[] right, int[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        // An akk that is true before the first check means no block is read or written.
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Calls the int-result overload after both reads of this block.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// Empty body. An override writes ints for the first count pairs.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, double[] right, int[] result, int count) {
    }
    /// <summary>
    /// Combines short and double blocks into short results.
    /// </summary>
    private void CombineInt16DoubleIntoInt16(short[] left, double[] right, short[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        // Indexed reads through base.k happen only when base.k exists and f[0].Count differs from
        // base.k.Count.
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Uses the short-result overload for short and double inputs.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// No-op here. An override fills the first count shorts.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, double[] right, short[] result, int count) {
    }
    /// <summary>
    /// Combines short and double blocks into sbyte results with the same per-block cycle.
    /// </summary>
    private void CombineInt16DoubleIntoSByte(short[] left, double[] right, sbyte[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the sbyte-result overload.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// Empty in this class. An override provides the sbyte results.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, double[] right, sbyte[] result, int count) {
    }
    /// <summary>
    /// Combines short and double operands into byte results.
    /// </summary>
    private void CombineInt16DoubleIntoByte(short[] left, double[] right, byte[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the byte-result overload for this block.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// Empty hook for short and double into byte results.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, double[] right, byte[] result, int count) {
    }
    /// <summary>
    /// Combines short and double operands into char results.
    /// </summary>
    private void CombineInt16DoubleIntoChar(short[] left, double[] right, char[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the char-result overload.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// No work here. An override fills the first count chars.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, double[] right, char[] result, int count) {
    }
    /// <summary>
    /// Combines short and double operands into double results. The output buffer has the same
    /// element type as the right operand but is a separate array.
    /// </summary>
    private void CombineInt16DoubleIntoDouble(short[] left, double[] right, double[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the double-result overload after both reads.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// Empty body. An override writes doubles for the first count pairs.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, double[] right, double[] result, int count) {
    }
    /// <summary>
    /// Combines short and double operands into float results.
    /// </summary>
    private void CombineInt16DoubleIntoSingle(short[] left, double[] right, float[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the float-result overload.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// Empty hook for short and double into float results.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, double[] right, float[] result, int count) {
    }
    /// <summary>
    /// Combines short and double operands into decimal results.
    /// </summary>
    private void CombineInt16DoubleIntoDecimal(short[] left, double[] right, decimal[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the decimal-result overload.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// No-op in this class. An override fills the first count decimals.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, double[] right, decimal[] result, int count) {
    }
    /// <summary>
    /// Starts the group whose right operand is float, here into long results. The read rules match
    /// the earlier groups.
    /// </summary>
    private void CombineInt16SingleIntoInt64(short[] left, float[] right, long[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the long-result overload for short and float inputs.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// Empty in this class. An override writes longs for the first count pairs.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, float[] right, long[] result, int count) {
    }
    /// <summary>
    /// Combines short and float blocks into int results.
    /// </summary>
    private void CombineInt16SingleIntoInt32(short[] left, float[] right, int[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the int-result overload.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// Empty hook for short and float into int results.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, float[] right, int[] result, int count) {
    }
    /// <summary>
    /// Combines short and float blocks into short results.
    /// </summary>
    private void CombineInt16SingleIntoInt16(short[] left, float[] right, short[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the short-result overload.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// No work here. An override fills the first count shorts.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, float[] right, short[] result, int count) {
    }
    /// <summary>
    /// Combines short and float blocks into sbyte results.
    /// </summary>
    private void CombineInt16SingleIntoSByte(short[] left, float[] right, sbyte[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the sbyte-result overload.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// Empty body for short and float into sbyte results.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, float[] right, sbyte[] result, int count) {
    }
    /// <summary>
    /// Combines short and float blocks into byte results.
    /// </summary>
    private void CombineInt16SingleIntoByte(short[] left, float[] right, byte[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the byte-result overload.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// Empty hook. An override writes bytes for the first count pairs.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, float[] right, byte[] result, int count) {
    }
    /// <summary>
    /// Combines short and float blocks into char results.
    /// </summary>
    private void CombineInt16SingleIntoChar(short[] left, float[] right, char[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the char-result overload.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// No-op in this class for short and float into char results.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, float[] right, char[] result, int count) {
    }
    /// <summary>
    /// Combines short and float blocks into double results.
    /// </summary>
    private void CombineInt16SingleIntoDouble(short[] left, float[] right, double[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the double-result overload.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// Empty body. An override writes doubles for the first count pairs.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, float[] right, double[] result, int count) {
    }
    /// <summary>
    /// Combines short and float blocks into float results, held in a buffer separate from right.
    /// </summary>
    private void CombineInt16SingleIntoSingle(short[] left, float[] right, float[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the float-result overload.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// Empty hook for short and float into float results.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, float[] right, float[] result, int count) {
    }
    /// <summary>
    /// Combines short and float blocks into decimal results.
    /// </summary>
    private void CombineInt16SingleIntoDecimal(short[] left, float[] right, decimal[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the decimal-result overload.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// No work in this class. An override fills the first count decimals.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, float[] right, decimal[] result, int count) {
    }
    /// <summary>
    /// Starts the group whose right operand is decimal, here into long results.
    /// </summary>
    private void CombineInt16DecimalIntoInt64(short[] left, decimal[] right, long[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the long-result overload for short and decimal inputs.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// Empty in this class. An override writes longs for the first count pairs.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, decimal[] right, long[] result, int count) {
    }
    /// <summary>
    /// Combines short and decimal blocks into int results.
    /// </summary>
    private void CombineInt16DecimalIntoInt32(short[] left, decimal[] right, int[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the int-result overload.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// Empty hook for short and decimal into int results.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, decimal[] right, int[] result, int count) {
    }
    /// <summary>
    /// Combines short and decimal blocks into short results.
    /// </summary>
    private void CombineInt16DecimalIntoInt16(short[] left, decimal[] right, short[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the short-result overload.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// No-op here. An override fills the first count shorts.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, decimal[] right, short[] result, int count) {
    }
    /// <summary>
    /// Combines short and decimal blocks into sbyte results.
    /// </summary>
    private void CombineInt16DecimalIntoSByte(short[] left, decimal[] right, sbyte[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Dispatches to the sbyte-result overload.
            ProcessBlock(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
    /// <summary>
    /// Empty body for short and decimal into sbyte results.
    /// </summary>
    internal virtual void ProcessBlock(short[] left, decimal[] right, sbyte[] result, int count) {
    }
    /// <summary>
    /// Combines short and decimal blocks into byte results. The reads and the write follow the same
    /// rules as every other variant here.
    /// </summary>
    private void CombineInt16DecimalIntoByte(short[] left, decimal[] right, byte[] result) {
        bool filtered = base.k != null;
        long leftStart = filtered || base.f[0].Count == base.i.Length ? 0L : base.i.StartPosition;
        long rightStart = filtered || base.f[1].Count == base.i.Length ? 0L : base.i.StartPosition;
        bool leftSequential = !filtered || base.f[0].Count == base.k.Count;
        bool rightSequential = !filtered || base.f[1].Count == base.k.Count;
        long position = 0L;
        while (position < base.j && !akk) {
            int count = (int)System.Math.Min(base.j - position, 100000L);
            if (leftSequential) {
                base.f[0].ReadArray(position + leftStart, left, count);
            } else {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightSequential) {
                base.f[1].ReadArray(position + rightStart, right, count);
            } else {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Unlike the other variants, this step hands the loaded block to Apply rather than
            // ProcessBlock, with the same four arguments. The write that follows stores whatever
            // result then holds.
            Apply(left, right, result, count);
            // As elsewhere, exactly count entries are written at the unshifted running position.
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }
}
