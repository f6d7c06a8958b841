/*
 * Runs element-wise binary operations over two sources whose first operand is sbyte, with one
 * private driver for each pairing of second-operand type (short, sbyte, byte, char) and result
 * type. Each driver walks m_numVoxels elements in blocks of at most 100000. For every block it
 * reads from m_sourceVA[0] into valuesA and from m_sourceVA[1] into valuesB, passes both with the
 * results array to the Apply overload whose parameter types match, and writes the block to
 * m_outputVA at the same running offset. The caller's arrays are reused for every block. m_sourceA
 * decides whether reads go by plain position or through it, and m_abort is checked before each
 * block.
 */
using System;

internal partial class BinaryArrayOperation : OperationBase {
    #region Vectorized-Val-Val(sbyte, short)Float
    /// <summary>
    /// Fills m_outputVA block by block from an sbyte source and a short source, with float results.
    /// The three arrays are scratch buffers reused for every block, and up to 100000 elements per
    /// block are read into and computed in them, so each should hold at least min(m_numVoxels,
    /// 100000) elements. Nothing is returned: the only effect is what has been written to
    /// m_outputVA when the loop ends.
    /// </summary>
    private void ProcessSByteInt16ToSingle(sbyte[] valuesA, short[] valuesB, float[] results)
    {
        // A non-null m_sourceA lets reads go through it rather than by plain position. The start
        // offsets and both simple-source flags below depend on this.
        bool usingBuffering = m_sourceA != null;

        // With no m_sourceA, a source whose Count differs from m_variableA.Length is read from
        // m_variableA.StartPosition onward. With m_sourceA present, or when the lengths match,
        // reading starts at 0. Example: Count 1000, Length 400 and StartPosition 250 give startA
        // 250, so the first block begins at source element 250.
        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        // The second operand is tested against m_variableA's length and start as well, so both
        // sources are shifted by the same StartPosition whenever each one's Count differs from
        // that length.
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        // A source is simple when there is no m_sourceA or when its Count equals m_sourceA.Count.
        // Simple sources are read by position, and the others are read through m_sourceA. Both
        // flags are locals set once before the loop, so they hold for the whole run.
        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        // Running element offset. It is both the number of elements already written and the output
        // index where the next block starts.
        long numBlocksCompleted = 0;

        // Ends when all m_numVoxels elements are done or m_abort is set. The flag is read only
        // between blocks, so an abort lets the current block finish and leaves earlier blocks
        // written and later ones unwritten. With m_numVoxels of zero or less the body never runs
        // and nothing is read or written.
        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            // The remaining count is worked out in long and capped at 100000 before narrowing, so
            // the int cast cannot overflow even for very large volumes. Example: 250000 elements
            // give blocks of 100000, 100000 and 50000.
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            // Positional read at startA plus the running offset. Example: with startA 250, the
            // second block reads from position 100250.
            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                // The non-simple read passes m_sourceA and the unshifted offset. How that offset
                // maps to source elements is left to this ReadArray overload.
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            // The second operand chooses its read path on its own, so one source can be read by
            // position while the other goes through m_sourceA.
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Both operand blocks are filled before this call. Because the argument types are
            // exactly sbyte[], short[] and float[], the call binds to the matching virtual
            // overload, which a derived operation can replace.
            Apply(valuesA, valuesB, results, blockSize);

            // Output goes to the raw offset and is never shifted by startA or startB, so output
            // element i always comes from the i-th processed pair.
            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            // The offset advances only after the write, so the write above used the start of the
            // block just computed.
            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty hook for sbyte by short into float. Without an override, results keeps whatever it
    /// already held, and that is what the driver hands to WriteArray for the first blockSize
    /// entries.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, short[] valuesB, float[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, short)Decimal
    /// <summary>
    /// The same block pipeline with decimal results. A decimal takes 16 bytes, so a full
    /// 100000-element results buffer is about 1.6 MB, allocated by the caller and reused for every
    /// block.
    /// </summary>
    private void ProcessSByteInt16ToDecimal(sbyte[] valuesA, short[] valuesB, decimal[] results)
    {
        bool usingBuffering = m_sourceA != null;

        // Start offsets are locals computed once, before any read, so changing m_variableA during
        // the run does not move them.
        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        // Loop condition: more elements to process and no abort. After an abort, m_outputVA holds
        // only the blocks finished before it.
        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], short[], decimal[]) overload below.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty decimal hook. Operand A lies in -128..127 and B in -32768..32767, and decimal
    /// represents any of these values exactly.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, short[] valuesB, decimal[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, sbyte)Long
    /// <summary>
    /// The sbyte-by-sbyte driver with long results. Only the element types differ from the drivers
    /// above; the read, apply and write order is the same.
    /// </summary>
    private void ProcessSByteSByteToInt64(sbyte[] valuesA, sbyte[] valuesB, long[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        // Example: with m_numVoxels exactly 100000, one pass runs with blockSize 100000 and the
        // loop then ends because numBlocksCompleted equals m_numVoxels.
        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                // Both operands may use the m_sourceA path in the same block when neither source's
                // Count matches m_sourceA.Count.
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            Apply(valuesA, valuesB, results, blockSize);

            // The write happens only after Apply returns. If an override throws, that block is not
            // written and the exception leaves the loop with earlier blocks already in m_outputVA.
            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty hook for sbyte by sbyte into long. Any sum or product of two sbyte values fits in
    /// long; for example, -128 * -128 = 16384.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, sbyte[] valuesB, long[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, sbyte)Int
    /// <summary>
    /// The sbyte-by-sbyte driver with int results.
    /// </summary>
    private void ProcessSByteSByteToInt32(sbyte[] valuesA, sbyte[] valuesB, int[] results)
    {
        // Recomputed on every call, so assigning m_sourceA between calls changes how the next run
        // reads.
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            // Example: for 150000 elements the second pass sees 50000 remaining, so the final
            // block holds 50000 elements.
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Only the first blockSize entries of each array belong to the current block. On a
            // short final block, entries past blockSize still hold data from the previous block.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty int hook. In C#, sbyte operands are widened to int before arithmetic, so 127 + 127 =
    /// 254 is computed in int.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, sbyte[] valuesB, int[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, sbyte)Short
    /// <summary>
    /// The sbyte-by-sbyte driver with short results.
    /// </summary>
    private void ProcessSByteSByteToInt16(sbyte[] valuesA, sbyte[] valuesB, short[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            // The cap keeps every block at or below 100000 elements, which is the most the
            // caller's arrays are asked to hold.
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                // Positional read of the second source, shifted by startB, which is 0 whenever
                // m_sourceA is set.
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty short hook. short covers -32768..32767, which holds 127 * 127 = 16129 and -128 * -128
    /// = 16384. C# arithmetic yields int, so storing a result needs an explicit cast.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, sbyte[] valuesB, short[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, sbyte)SByte
    /// <summary>
    /// Operands and results are all sbyte here.
    /// </summary>
    private void ProcessSByteSByteToSByte(sbyte[] valuesA, sbyte[] valuesB, sbyte[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        // An abort seen before the first block leaves m_outputVA untouched by this call.
        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], sbyte[], sbyte[]) overload because all three arguments are
            // sbyte[].
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty sbyte hook. sbyte holds only -128..127, so a result such as 127 + 1 = 128 cannot be
    /// stored without a conversion that changes it.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, sbyte[] valuesB, sbyte[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, sbyte)Byte
    /// <summary>
    /// The sbyte-by-sbyte driver with byte results.
    /// </summary>
    private void ProcessSByteSByteToByte(sbyte[] valuesA, sbyte[] valuesB, byte[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            // Example: 100001 elements give a block of 100000 and then a final block of 1.
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            Apply(valuesA, valuesB, results, blockSize);

            // Same offset as the reads of a simple source with start 0, so output and input
            // indices line up one to one.
            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty byte hook. byte holds 0..255, so negative inputs such as -5 have no direct byte value.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, sbyte[] valuesB, byte[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, sbyte)Char
    /// <summary>
    /// The sbyte-by-sbyte driver with char results.
    /// </summary>
    private void ProcessSByteSByteToChar(sbyte[] valuesA, sbyte[] valuesB, char[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        // numBlocksCompleted counts elements, not blocks. After two full blocks it is 200000.
        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], sbyte[], char[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty char hook. char is an unsigned 16-bit code unit holding 0..65535, and an int result
    /// must be cast to be stored.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, sbyte[] valuesB, char[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, sbyte)Double
    /// <summary>
    /// The sbyte-by-sbyte driver with double results.
    /// </summary>
    private void ProcessSByteSByteToDouble(sbyte[] valuesA, sbyte[] valuesB, double[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            // The Math.Min(long, long) overload is chosen by the 100000L literal, so the
            // comparison is done in long.
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Dispatch to the (sbyte[], sbyte[], double[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty double hook. Every sbyte value, and any sum or product of two, is exactly
    /// representable as a double.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, sbyte[] valuesB, double[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, sbyte)Float
    /// <summary>
    /// The sbyte-by-sbyte driver with float results.
    /// </summary>
    private void ProcessSByteSByteToSingle(sbyte[] valuesA, sbyte[] valuesB, float[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            // Blocks below the cap happen only at the end, so every block but the last has exactly
            // 100000 elements.
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], sbyte[], float[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty float hook. Products of two sbyte values reach at most 16384 in magnitude, well within
    /// float's exact integer range of 2^24.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, sbyte[] valuesB, float[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, sbyte)Decimal
    /// <summary>
    /// The sbyte-by-sbyte driver with decimal results.
    /// </summary>
    private void ProcessSByteSByteToDecimal(sbyte[] valuesA, sbyte[] valuesB, decimal[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        // Each pass does two reads, one Apply and one write, in that order.
        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], sbyte[], decimal[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty decimal hook for two sbyte operands.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, sbyte[] valuesB, decimal[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, byte)Long
    /// <summary>
    /// sbyte by byte with long results. The second source now yields byte values in 0..255.
    /// </summary>
    private void ProcessSByteByteToInt64(sbyte[] valuesA, byte[] valuesB, long[] results)
    {
        bool usingBuffering = m_sourceA != null;

        // As with the first operand, startA is StartPosition only when there is no m_sourceA and
        // the Count differs from m_variableA.Length.
        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        // The second source gets its own start. With Count equal to m_variableA.Length it is read
        // from 0 even if the first source is offset.
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], byte[], long[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty hook for sbyte by byte into long. Mixed-sign results span -128 * 255 = -32640 to 127 *
    /// 255 = 32385 for products.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, byte[] valuesB, long[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, byte)Int
    /// <summary>
    /// sbyte by byte with int results.
    /// </summary>
    private void ProcessSByteByteToInt32(sbyte[] valuesA, byte[] valuesB, int[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        // The same stopping rule: every element is done, or m_abort is seen before the next block.
        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], byte[], int[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty int hook. Sums of the two operands lie in -128..382.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, byte[] valuesB, int[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, byte)Short
    /// <summary>
    /// sbyte by byte with short results.
    /// </summary>
    private void ProcessSByteByteToInt16(sbyte[] valuesA, byte[] valuesB, short[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            // Example: 300000 elements run in exactly three full blocks, with no short final
            // block.
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], byte[], short[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty short hook. Every sum and product of an sbyte and a byte fits short's -32768..32767;
    /// the extremes are -32640 and 32385.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, byte[] valuesB, short[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, byte)SByte
    /// <summary>
    /// sbyte by byte with sbyte results.
    /// </summary>
    private void ProcessSByteByteToSByte(sbyte[] valuesA, byte[] valuesB, sbyte[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        // After an abort, the output beyond numBlocksCompleted keeps whatever it held before this
        // call.
        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], byte[], sbyte[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty sbyte hook. A byte operand such as 200 already lies outside sbyte's -128..127.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, byte[] valuesB, sbyte[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, byte)Byte
    /// <summary>
    /// sbyte by byte with byte results.
    /// </summary>
    private void ProcessSByteByteToByte(sbyte[] valuesA, byte[] valuesB, byte[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                // Positional read of the first source, from startA onward.
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], byte[], byte[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty byte hook. Results must lie in 0..255, while operand A can be negative.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, byte[] valuesB, byte[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, byte)Char
    /// <summary>
    /// sbyte by byte with char results.
    /// </summary>
    private void ProcessSByteByteToChar(sbyte[] valuesA, byte[] valuesB, char[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            // The int cast is safe because the value never exceeds 100000.
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], byte[], char[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty char hook. In C#, byte converts implicitly to char-sized int arithmetic, but sbyte can
    /// be negative, which has no char value.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, byte[] valuesB, char[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, byte)Double
    /// <summary>
    /// sbyte by byte with double results.
    /// </summary>
    private void ProcessSByteByteToDouble(sbyte[] valuesA, byte[] valuesB, double[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        // The bounds are read from fields on every pass, so m_abort set from elsewhere is seen at
        // the next block.
        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], byte[], double[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty double hook. All sbyte-by-byte values are exact in double.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, byte[] valuesB, double[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, byte)Float
    /// <summary>
    /// sbyte by byte with float results.
    /// </summary>
    private void ProcessSByteByteToSingle(sbyte[] valuesA, byte[] valuesB, float[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            // The final block is the remainder. Example: 123456 elements give 100000 and then
            // 23456.
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], byte[], float[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty float hook for sbyte by byte.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, byte[] valuesB, float[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, byte)Decimal
    /// <summary>
    /// sbyte by byte with decimal results.
    /// </summary>
    private void ProcessSByteByteToDecimal(sbyte[] valuesA, byte[] valuesB, decimal[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        // Each block's output range is [numBlocksCompleted, numBlocksCompleted + blockSize), with
        // no overlap between blocks.
        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], byte[], decimal[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty decimal hook for sbyte by byte.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, byte[] valuesB, decimal[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, char)Long
    /// <summary>
    /// sbyte by char with long results. The second source yields 16-bit unsigned values in
    /// 0..65535.
    /// </summary>
    private void ProcessSByteCharToInt64(sbyte[] valuesA, char[] valuesB, long[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        // Both flags stay true whenever m_sourceA is null, regardless of Count.
        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], char[], long[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty long hook. char converts implicitly to int, so -128 * 65535 = -8388480 is reached
    /// without casts.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, char[] valuesB, long[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, char)Int
    /// <summary>
    /// sbyte by char with int results.
    /// </summary>
    private void ProcessSByteCharToInt32(sbyte[] valuesA, char[] valuesB, int[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        // A run that finishes without abort writes exactly m_numVoxels elements in total.
        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], char[], int[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty int hook. Sums lie in -128..65662, and products stay within int.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, char[] valuesB, int[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, char)Short
    /// <summary>
    /// sbyte by char with short results.
    /// </summary>
    private void ProcessSByteCharToInt16(sbyte[] valuesA, char[] valuesB, short[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            // Remaining elements are computed fresh on each pass from m_numVoxels and the offset.
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], char[], short[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty short hook. char values above 32767 do not fit short.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, char[] valuesB, short[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, char)SByte
    /// <summary>
    /// sbyte by char with sbyte results.
    /// </summary>
    private void ProcessSByteCharToSByte(sbyte[] valuesA, char[] valuesB, sbyte[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            // Example: 99999 elements give a single block of 99999.
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], char[], sbyte[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty sbyte hook. Results must fit -128..127.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, char[] valuesB, sbyte[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, char)Byte
    /// <summary>
    /// sbyte by char with byte results.
    /// </summary>
    private void ProcessSByteCharToByte(sbyte[] valuesA, char[] valuesB, byte[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        // The loop runs ceil(m_numVoxels / 100000) times when not aborted. Example: 200001
        // elements take three passes.
        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], char[], byte[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty byte hook. Results must fit 0..255.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, char[] valuesB, byte[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, char)Char
    /// <summary>
    /// sbyte by char with char results.
    /// </summary>
    private void ProcessSByteCharToChar(sbyte[] valuesA, char[] valuesB, char[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        // The offset only ever grows, and by at least 1 per pass, so the loop always ends.
        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], char[], char[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty char hook. Results must fit 0..65535, and negative sbyte inputs have no char value.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, char[] valuesB, char[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, char)Double
    /// <summary>
    /// sbyte by char with double results.
    /// </summary>
    private void ProcessSByteCharToDouble(sbyte[] valuesA, char[] valuesB, double[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            // Blocks are counted in elements of the operand arrays, not bytes, so the cap is the
            // same for every element type.
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], char[], double[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty double hook. All sbyte-by-char values are exact in double.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, char[] valuesB, double[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, char)Float
    /// <summary>
    /// sbyte by char with float results.
    /// </summary>
    private void ProcessSByteCharToSingle(sbyte[] valuesA, char[] valuesB, float[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            // Example: 65536 elements fit in one block.
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], char[], float[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty float hook. Products up to 127 * 65535 = 8322945 stay below 2^24 and are exact in
    /// float.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, char[] valuesB, float[] results, int blockSize) { }
    #endregion

    #region Vectorized-Val-Val(sbyte, char)Decimal
    /// <summary>
    /// sbyte by char with decimal results, the last pairing here.
    /// </summary>
    private void ProcessSByteCharToDecimal(sbyte[] valuesA, char[] valuesB, decimal[] results)
    {
        bool usingBuffering = m_sourceA != null;

        long startA = (!usingBuffering && m_sourceVA[0].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;
        long startB = (!usingBuffering && m_sourceVA[1].Count != m_variableA.Length) ? m_variableA.StartPosition : 0;

        bool isSourceSimpleVA = !usingBuffering || m_sourceVA[0].Count == m_sourceA.Count;
        bool isSourceSimpleVB = !usingBuffering || m_sourceVA[1].Count == m_sourceA.Count;

        long numBlocksCompleted = 0;

        // Same stopping rule as every other driver: all elements done, or abort seen between
        // blocks.
        while (numBlocksCompleted < m_numVoxels && !m_abort)
        {
            int blockSize = (int)Math.Min(m_numVoxels - numBlocksCompleted, 100000L);

            if (isSourceSimpleVA)
            {
                m_sourceVA[0].ReadArray(startA + numBlocksCompleted, valuesA, blockSize);
            }
            else
            {
                m_sourceVA[0].ReadArray(m_sourceA, numBlocksCompleted, valuesA, blockSize);
            }
            if (isSourceSimpleVB)
            {
                m_sourceVA[1].ReadArray(startB + numBlocksCompleted, valuesB, blockSize);
            }
            else
            {
                m_sourceVA[1].ReadArray(m_sourceA, numBlocksCompleted, valuesB, blockSize);
            }

            // Binds to the (sbyte[], char[], decimal[]) overload.
            Apply(valuesA, valuesB, results, blockSize);

            // Written at the running offset like every other driver, so output positions never
            // depend on startA or startB.
            m_outputVA.WriteArray(numBlocksCompleted, results, blockSize);

            numBlocksCompleted += blockSize;
        }
    }

    /// <summary>
    /// Empty decimal hook for sbyte by char. Without an override, the results buffer's prior
    /// contents are what get written.
    /// </summary>
    internal virtual void Apply(sbyte[] valuesA, char[] valuesB, decimal[] results, int blockSize) { }
    #endregion
}
