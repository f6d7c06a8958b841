internal partial class BinaryArrayOperation : OperationBase
{
    
    /// <summary>
    /// Streams j elements in blocks of at most 100000. Each pass hands first (byte) to
    /// f[0].ReadArray and second (long) to f[1].ReadArray, calls the byte/long/short Process
    /// overload, then passes result to g.WriteArray at the same position. The three arrays are
    /// reused on every pass, so between passes they hold only the current block. If j is zero or
    /// negative the loop never runs, and nothing is read or written.
    /// </summary>
    private void PumpLongToShort(byte[] first, long[] second, short[] result)
    {
        // hasIndex and the four values derived from it below are computed once, before the loop. A
        // change to k or to the Count and Length values during the loop therefore does not change
        // which ReadArray overload is used or which offset is added.
        bool hasIndex = base.k != null;
        // The offset is 0 when k is set or when f[0].Count equals i.Length; otherwise it is
        // i.StartPosition. Example: k null, f[0].Count 1000, i.Length 400, i.StartPosition 600
        // gives offset 600, so the first block is read from 600. With f[0].Count 400 the offset
        // would be 0.
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        // Same rule as firstOffset, applied to f[1]. Each side is judged on its own Count, so one
        // side can be read shifted by i.StartPosition while the other starts at 0.
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        // True when k is null, or when f[0].Count equals k.Count. The || short-circuits, so
        // k.Count is only evaluated when k is non-null. When k is set and the counts match, the
        // read is by plain position, because firstOffset is forced to 0 whenever k is set.
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        // Decided independently of firstDirect. One side can use the positional ReadArray while
        // the other goes through the overload that takes k.
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        // position is both the write position for g and the base read position for direct reads.
        // It only grows, by chunk per pass.
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            // akk is tested only at the top of each pass, so a stop takes effect between blocks.
            // Blocks already written stay written, and positions from the current value up to j
            // are not written by this call. If akk is already true on entry, nothing happens.
            if (akk)
            {
                break;
            }
            // Example: j = 250000 gives passes of 100000, 100000 and 50000 at positions 0, 100000
            // and 200000, then position reaches 250000 and the loop ends. Because chunk never
            // exceeds 100000, the (int) casts below cannot overflow even though j is a long.
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                // Positional read: the source position is position plus firstOffset. With an
                // offset of 600 and position 100000, this pass starts at 100600.
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                // The k overload gets the unshifted position. firstOffset is 0 whenever k is set,
                // so no shift is lost here.
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            // Both ReadArray calls finish before Process, so Process sees the two blocks for the
            // same position range. Overload resolution on the exact array types picks the
            // byte/long/short Process. Because it is virtual, a derived override runs if there is
            // one.
            this.Process(first, second, result, ((int)(chunk)));
            // The write position carries no offset. Output is addressed 0 to j whatever offsets
            // the inputs used. result is not cleared between passes, so what reaches WriteArray is
            // whatever Process left in its first chunk slots.
            base.g.WriteArray(position, result, ((int)(chunk)));
            // Advancing by chunk makes the last pass end exactly at j. The loop always terminates,
            // since chunk is at least 1 whenever position is below j.
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// internal virtual with an empty body. Here result is passed on exactly as the pump handed it
    /// in; a derived override can fill the first count slots from first and second.
    /// </summary>
    internal virtual void Process(byte[] first, long[] second, short[] result, int count)
    {
    }
    
    /// <summary>
    /// The same block loop as the long/short pump, but with an sbyte[] result. this.Process
    /// therefore binds to the byte/long/sbyte overload. Offsets, direct/indirect reads and write
    /// positions follow identical rules.
    /// </summary>
    private void PumpLongToSByte(byte[] first, long[] second, sbyte[] result)
    {
        bool hasIndex = base.k != null;
        // The offset is i.StartPosition only when k is null and f[0].Count differs from i.Length.
        // In the other two combinations it is 0.
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            // Checked before any read of the pass. Once akk is true, no further ReadArray, Process
            // or WriteArray call is made in this method.
            if (akk)
            {
                break;
            }
            // With j = 100000 exactly, one pass runs with chunk 100000. With j = 100001, a second
            // pass follows with chunk 1 at position 100000.
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            // Resolves to the byte/long/sbyte overload by the sbyte[] result. Only the first chunk
            // elements of each array belong to this pass.
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// The body is empty. Unless an override exists, result goes to WriteArray as it came in.
    /// </summary>
    internal virtual void Process(byte[] first, long[] second, sbyte[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop where first and result are both byte[] and second is long[]. Each pass reads into
    /// first and second, calls Process, then writes result at position.
    /// </summary>
    private void PumpLongToByte(byte[] first, long[] second, byte[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        // Example: k set, k.Count 300, f[0].Count 300 gives firstDirect true with offset 0, so
        // first is read by plain position. If f[0].Count were 1000, the overload taking k is used
        // instead.
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            // The final pass is shorter when j is not a multiple of 100000. Only its first chunk
            // slots are passed on; slots beyond them still hold earlier data.
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            // Picks the byte/long/byte overload. All three arrays share the same count for this
            // pass.
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// The empty body leaves result untouched. Overriding this is what gives the byte/long pump a
    /// byte output.
    /// </summary>
    internal virtual void Process(byte[] first, long[] second, byte[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with a char[] result. this.Process resolves to the byte/long/char overload;
    /// everything else matches the other pumps in this class.
    /// </summary>
    private void PumpLongToChar(byte[] first, long[] second, char[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        // If k is null, this is true without evaluating k.Count. Only with k set does f[1].Count
        // need to equal k.Count to stay on the positional read.
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            // Stopping via akk leaves g written only up to the last completed block. The method
            // returns normally with no indication of how far it got.
            if (akk)
            {
                break;
            }
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            // Writes at position, not position plus an offset. Input offsets never shift the
            // output.
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// An empty virtual; nothing here converts to char. An override supplies the per-element result
    /// for count items.
    /// </summary>
    internal virtual void Process(byte[] first, long[] second, char[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop producing double[] results from byte and long blocks, via the byte/long/double
    /// Process overload.
    /// </summary>
    private void PumpLongToDouble(byte[] first, long[] second, double[] result)
    {
        bool hasIndex = base.k != null;
        // Example: k null, f[0].Count equals i.Length gives offset 0. The first input is then read
        // from position 0 even if i.StartPosition is non-zero.
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            // chunk is recomputed every pass from the remaining count j - position, so it can only
            // shrink on the last pass.
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            // Both blocks for this position range are already read, so an override can combine
            // element n of first with element n of second for n below count.
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// The body is empty; the double output comes only from an override.
    /// </summary>
    internal virtual void Process(byte[] first, long[] second, double[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop producing float[] results, dispatched to the byte/long/float Process overload.
    /// </summary>
    private void PumpLongToSingle(byte[] first, long[] second, float[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        // When k is set but f[0].Count differs from k.Count, reads go through ReadArray with k and
        // the unshifted position.
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            // Example: j = 5 gives one pass with chunk 5. The casts then pass 5 to ReadArray,
            // Process and WriteArray.
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            // position is the same value used for the positional reads before their offsets.
            // Output block n lines up with input block n.
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// An empty body; a float result needs an override.
    /// </summary>
    internal virtual void Process(byte[] first, long[] second, float[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop producing decimal[] results through the byte/long/decimal Process overload. The
    /// block size stays 100000 for every element type.
    /// </summary>
    private void PumpLongToDecimal(byte[] first, long[] second, decimal[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        // Computed once. Even if f[0].Count changes later, the choice between the two ReadArray
        // forms is fixed for the whole call.
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            // Remaining count j - position is always positive here, because the loop condition
            // requires position below j.
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            // Called after Process on every completed pass, so g receives blocks in increasing
            // position order.
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// An empty virtual; the decimal path does nothing without an override.
    /// </summary>
    internal virtual void Process(byte[] first, long[] second, decimal[] result, int count)
    {
    }
    
    /// <summary>
    /// First of the int-second pumps: first is byte[], second int[], result long[]. The loop,
    /// offsets and akk stop are the same as in the long-second pumps.
    /// </summary>
    private void PumpIntToLong(byte[] first, int[] second, long[] result)
    {
        bool hasIndex = base.k != null;
        // Example: k null, f[0].Count 800, i.Length 500, i.StartPosition 300 gives offset 300. At
        // position 100000 the read starts at 100300.
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            // akk is read fresh each pass, so it can be changed while the loop runs and is noticed
            // before the next block.
            if (akk)
            {
                break;
            }
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            // second is int[], so this binds to the byte/int/long overload rather than any
            // long-second one.
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// The body is empty; an override receives count int values and count bytes and fills count
    /// longs.
    /// </summary>
    internal virtual void Process(byte[] first, int[] second, long[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with int[] as both second and result, handled by the byte/int/int Process
    /// overload.
    /// </summary>
    private void PumpIntToInt(byte[] first, int[] second, int[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        // f[0] and f[1] can differ in Count, so one side can need k while the other reads
        // positionally in the same pass.
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            // Example: j = 300000 gives three full passes of 100000. After the third, position
            // equals j and the loop ends.
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// An empty virtual; nothing is computed without an override.
    /// </summary>
    internal virtual void Process(byte[] first, int[] second, int[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with int second and short result, using the byte/int/short overload.
    /// </summary>
    private void PumpIntToShort(byte[] first, int[] second, short[] result)
    {
        bool hasIndex = base.k != null;
        // With k set the offset is always 0, regardless of how f[0].Count compares to i.Length.
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            // Only count elements of each array form this pass; the arrays may be longer.
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// The body is empty; an override must fill result for the output to reflect the inputs.
    /// </summary>
    internal virtual void Process(byte[] first, int[] second, short[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with int second and sbyte result, using the byte/int/sbyte overload.
    /// </summary>
    private void PumpIntToSByte(byte[] first, int[] second, sbyte[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            // Stop check happens before reads, so no partial block is ever written.
            if (akk)
            {
                break;
            }
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            // Resolved by the sbyte[] result to the byte/int/sbyte overload.
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// Empty here; an override supplies the sbyte values.
    /// </summary>
    internal virtual void Process(byte[] first, int[] second, sbyte[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with int second and byte result, using the byte/int/byte overload.
    /// </summary>
    private void PumpIntToByte(byte[] first, int[] second, byte[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        // When k is null this is true, so only the positional ReadArray is reachable for f[0].
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            // The output position range per pass is position to position + chunk - 1.
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// Empty virtual.
    /// </summary>
    internal virtual void Process(byte[] first, int[] second, byte[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with int second and char result, using the byte/int/char overload.
    /// </summary>
    private void PumpIntToChar(byte[] first, int[] second, char[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            // Example: j = 100050 gives a pass of 100000, then one of 50 at position 100000.
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// The body is empty; an override produces the char values.
    /// </summary>
    internal virtual void Process(byte[] first, int[] second, char[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with int second and double result, using the byte/int/double overload.
    /// </summary>
    private void PumpIntToDouble(byte[] first, int[] second, double[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        // Second-side counterpart of firstDirect: true if k is null or f[1].Count equals k.Count.
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// The empty body leaves result as given.
    /// </summary>
    internal virtual void Process(byte[] first, int[] second, double[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with int second and float result, using the byte/int/float overload.
    /// </summary>
    private void PumpIntToSingle(byte[] first, int[] second, float[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        // Example: k set, f[0].Count 50, k.Count 40 gives firstDirect false, so f[0] is read
        // through the k overload.
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// An empty virtual.
    /// </summary>
    internal virtual void Process(byte[] first, int[] second, float[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with int second and decimal result, using the byte/int/decimal overload.
    /// </summary>
    private void PumpIntToDecimal(byte[] first, int[] second, decimal[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            // chunk is at most 100000, which bounds the count passed to every call in this pass.
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// The body is empty; an override is needed for any decimal output.
    /// </summary>
    internal virtual void Process(byte[] first, int[] second, decimal[] result, int count)
    {
    }
    
    /// <summary>
    /// First of the short-second pumps: first byte[], second short[], result long[], dispatched to
    /// the byte/short/long overload.
    /// </summary>
    private void PumpShortToLong(byte[] first, short[] second, long[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        // For f[1], the offset is i.StartPosition only when k is null and f[1].Count differs from
        // i.Length.
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            // Chooses the overload by the short[] second and long[] result.
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// Empty virtual.
    /// </summary>
    internal virtual void Process(byte[] first, short[] second, long[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with short second and int result, using the byte/short/int overload.
    /// </summary>
    private void PumpShortToInt(byte[] first, short[] second, int[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            // If akk turns true after some passes, g holds blocks 0 up to the current position
            // only.
            if (akk)
            {
                break;
            }
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// The body is empty.
    /// </summary>
    internal virtual void Process(byte[] first, short[] second, int[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with short[] as both second and result, using the byte/short/short overload.
    /// </summary>
    private void PumpShortToShort(byte[] first, short[] second, short[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            // Example: j = 1 gives a single pass with chunk 1.
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// An empty virtual; an override fills result.
    /// </summary>
    internal virtual void Process(byte[] first, short[] second, short[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with short second and sbyte result, using the byte/short/sbyte overload.
    /// </summary>
    private void PumpShortToSByte(byte[] first, short[] second, sbyte[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                // Positional read shifted by firstOffset, which is non-zero only without k.
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// The body is empty.
    /// </summary>
    internal virtual void Process(byte[] first, short[] second, sbyte[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with short second and byte result, using the byte/short/byte overload.
    /// </summary>
    private void PumpShortToByte(byte[] first, short[] second, byte[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            // The write is unshifted, as in every pump here.
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// Empty virtual.
    /// </summary>
    internal virtual void Process(byte[] first, short[] second, byte[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with short second and char result, using the byte/short/char overload.
    /// </summary>
    private void PumpShortToChar(byte[] first, short[] second, char[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            // The last block's size is j minus the full blocks already done.
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// The body is empty.
    /// </summary>
    internal virtual void Process(byte[] first, short[] second, char[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with short second and double result, using the byte/short/double overload.
    /// </summary>
    private void PumpShortToDouble(byte[] first, short[] second, double[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                // Indirect read of second through k; position is passed without secondOffset.
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// Empty virtual.
    /// </summary>
    internal virtual void Process(byte[] first, short[] second, double[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with short second and float result, using the byte/short/float overload.
    /// </summary>
    private void PumpShortToSingle(byte[] first, short[] second, float[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            // Both input blocks are ready before this call.
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// The body is empty.
    /// </summary>
    internal virtual void Process(byte[] first, short[] second, float[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with short second and decimal result, using the byte/short/decimal overload.
    /// </summary>
    private void PumpShortToDecimal(byte[] first, short[] second, decimal[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// Empty virtual.
    /// </summary>
    internal virtual void Process(byte[] first, short[] second, decimal[] result, int count)
    {
    }
    
    /// <summary>
    /// First of the sbyte-second pumps: first byte[], second sbyte[], result long[], via the
    /// byte/sbyte/long overload.
    /// </summary>
    private void PumpSByteToLong(byte[] first, sbyte[] second, long[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            // Resolved by the sbyte[] second and long[] result.
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// The body is empty.
    /// </summary>
    internal virtual void Process(byte[] first, sbyte[] second, long[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with sbyte second and int result, using the byte/sbyte/int overload.
    /// </summary>
    private void PumpSByteToInt(byte[] first, sbyte[] second, int[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            // Example: j = 200000 gives two passes of 100000.
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// Empty virtual.
    /// </summary>
    internal virtual void Process(byte[] first, sbyte[] second, int[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with sbyte second and short result, using the byte/sbyte/short overload.
    /// </summary>
    private void PumpSByteToShort(byte[] first, sbyte[] second, short[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            if (akk)
            {
                break;
            }
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            // Moves position to the end of the block just written.
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// The body is empty.
    /// </summary>
    internal virtual void Process(byte[] first, sbyte[] second, short[] result, int count)
    {
    }
    
    /// <summary>
    /// Block loop with sbyte[] as both second and result, using the byte/sbyte/sbyte overload.
    /// </summary>
    private void PumpSByteToSByte(byte[] first, sbyte[] second, sbyte[] result)
    {
        bool hasIndex = base.k != null;
        long firstOffset = (((hasIndex || (base.f[0].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        long secondOffset = (((hasIndex || (base.f[1].Count == base.i.Length))) ? 0L : base.i.StartPosition);
        bool firstDirect = (!hasIndex || (base.f[0].Count == base.k.Count));
        bool secondDirect = (!hasIndex || (base.f[1].Count == base.k.Count));
        long position = 0L;
        long chunk = 0L;
        // Process in a loop to deal with huge buffers:
        while ((position < base.j))
        {
            // The last stop check in this class; it behaves like the others, between blocks only.
            if (akk)
            {
                break;
            }
            chunk = global::System.Math.Min((base.j - position), 100000L);
            if (firstDirect)
            {
                base.f[0].ReadArray((position + firstOffset), first, ((int)(chunk)));
            }
            else
            {
                base.f[0].ReadArray(base.k, position, first, ((int)(chunk)));
            }
            if (secondDirect)
            {
                base.f[1].ReadArray((position + secondOffset), second, ((int)(chunk)));
            }
            else
            {
                base.f[1].ReadArray(base.k, position, second, ((int)(chunk)));
            }
            this.Process(first, second, result, ((int)(chunk)));
            base.g.WriteArray(position, result, ((int)(chunk)));
            position = (position + chunk);
        }
    }
    
    /// <summary>
    /// Empty virtual; an override fills the sbyte results.
    /// </summary>
    internal virtual void Process(byte[] first, sbyte[] second, sbyte[] result, int count)
    {
    }
}
