/*
 * GroupAggregator reduces runs of source-column values to one aggregate per group. It has four
 * shapes for each element type (int, short, sbyte, byte, char, double, float and decimal
 * accumulate into a char; long accumulates into a double). The pointer single-result path folds
 * the whole range or the filtered rows into one value at row 0. The offsets path walks a column of
 * group end positions and writes one result per group straight into the result column's memory.
 * The buffered path streams one large group in chunks of up to 100000 values. The grouped path
 * reads several consecutive groups in one call and slices them. Every shape uses the same cycle:
 * InitAccumulator, then Accumulate over the group's values, then ResultAccumulator. After that,
 * baseOffset moves to the group's end position so the next group starts there. The shared fields
 * baseOffset, currentGroup, groupLength and nullCount carry this state from one call to the next.
 */
namespace C1.DataEngine
{
  internal partial class GroupAggregator : BaseGroupOperation
  {
    /// <summary>
    /// The pointer overload receives len contiguous elements starting at array. Filtered paths call
    /// it with len 1 once per row, and unfiltered paths call it once for a whole span. In this base
    /// form it returns first unchanged, so a type without an overriding Accumulate leaves the
    /// initial accumulator as the result.
    /// </summary>
    internal virtual unsafe char Accumulate( char first , int * array , long len )
      => first;

    /// <summary>
    /// Treats the entire source range, or every filtered row, as a single group and stores the one
    /// aggregate at row 0 of the result column.
    /// </summary>
    private unsafe void AggregateInt32Unsafe(int[] buffer, char[] result)
    {
      char accu;

      InitAccumulator( out accu );

      // The BeginWrite/BeginRead calls here pair with the EndRead/EndWrite calls at the end of the
      // method. Between them the code reads PtrRead addresses directly.
      _resultColumn.BeginWrite();

      sourceColumn.BeginRead();

      // The whole column counts as one group. ResultAccumulator compares nullCount against this
      // length to decide whether the aggregate becomes the null value.
      groupLength = sourceColumn.Count;
      nullCount = 0L;

      // _filterOids is a column of long row positions. When it is present, only those rows feed
      // the aggregate, in the filter's order.
      var filtered = _filterOids != null;

      if( filtered )
      {
        // Each filter entry p[i] is added to the data pointer as it stands. The unfiltered branch
        // below subtracts startOffset, but this branch does not.
        long * p = ( long * ) _filterOids.PtrRead;
        int * dataPtr = ( int * ) sourceColumn.PtrRead;

        // Cancellation is checked before each row. A cancelled loop still falls through and writes
        // whatever has been accumulated so far.
        for( long i = 0; i < _filterOids.Count && !_cancelled; i++ )
        {
          accu = Accumulate( accu , dataPtr + p[ i ] , 1 );
        }
      }
      else
      {
        // startOffset converts a logical row position into an index into the column's memory. For
        // example, StartPosition 1000, startOffset 800 and Length 50 cover memory elements 200
        // through 249.
        accu = Accumulate( accu , ( int * ) sourceColumn.PtrRead + _range.StartPosition - startOffset , _range.Length );
      }

      // The single aggregate always lands at index 0 of the result column.
      _resultColumn.Write( 0L , ResultAccumulator( accu ) );

      sourceColumn.EndRead();
      _resultColumn.EndWrite();
    }

    /// <summary>
    /// Aggregates only the group at currentGroup, whose length the caller has already put in
    /// groupLength. Reading the group in chunks keeps any group size within a fixed buffer.
    /// nullCount is not reset here, so it carries whatever value the caller set.
    /// </summary>
    private void AggregateInt32Buffered(int[] buffer, char[] result)
    {
      char accu;

      InitAccumulator( out accu );

      long count = 0;

      while( count < groupLength && !_cancelled )
      {
        // Each chunk is capped at 100000 elements, so the buffer needs room for that many. A group
        // of 250000 is read as 100000, then 100000, then 50000, and one accumulator runs across
        // all three chunks.
        int size = ( int ) System.Math.Min( groupLength - count , 100000L );
        // The read starts at the group's start plus what has been consumed so far, shifted by
        // startOffset. _filterOids is passed along so ReadArray can resolve positions through the
        // filter.
        sourceColumn.ReadArray( _filterOids , baseOffset + count - startOffset , buffer , size );
        accu = Accumulate( accu , buffer , 0 , size );
        count += size;
      }

      // result is indexed by group number, not by row.
      result[ currentGroup ] = ResultAccumulator( accu );

      // positionBuffer[g] holds the exclusive end position of group g. That position is also where
      // group g+1 starts.
      baseOffset = positionBuffer[ currentGroup ];
      currentGroup++;
    }

    /// <summary>
    /// FindEndIndex(start) picks the last group index of this batch. Groups currentGroup through
    /// end are then fetched with one ReadArray and aggregated slice by slice.
    /// </summary>
    private void AggregateInt32Grouped(int[] buffer, int start, char[] result)
    {
      int end = FindEndIndex( start );

      // The batch spans from the current group's start to the end of group end. For example, with
      // baseOffset 10 and ends 15, 18 and 30, size is 20. The value is cast to int, so a batch
      // must stay below int.MaxValue elements.
      int size = ( int ) ( positionBuffer[ end ] - baseOffset );
      sourceColumn.ReadArray( _filterOids , baseOffset - startOffset , buffer , size );

      long offset = 0;

      while( currentGroup <= end && !_cancelled )
      {
        // Continuing the example above, the groups have lengths 5, 3 and 12.
        groupLength = positionBuffer[ currentGroup ] - baseOffset;
        nullCount = 0L;

        char accu;
        InitAccumulator( out accu );

        // Each group's slice begins where the previous one stopped. In the example the slices
        // start at offsets 0, 5 and 8 in the shared buffer.
        accu = Accumulate( accu , buffer , ( int ) offset , ( int ) groupLength );
        offset += groupLength;

        result[ currentGroup ] = ResultAccumulator( accu );

        baseOffset = positionBuffer[ currentGroup ];
        currentGroup++;
      }
    }

    /// <summary>
    /// data is a column of long end positions. Entries StartPosition through EndPosition of
    /// resultRange are walked, and each one closes a group that started at baseOffset.
    /// </summary>
    private unsafe void AggregateInt16OffsetsUnsafe(ColumnImpl data, short[] tempBuffer, char[] result)
    {
      var filtered = _filterOids != null;
      long * p = filtered ? ( long * ) _filterOids.PtrRead : null;

      // p1 points one entry past EndPosition, so the loop includes the last entry.
      long * p1 = ( long * ) data.PtrRead + resultRange.EndPosition + 1;
      // Results are written sequentially from element 0 of the result column's memory, whatever
      // resultRange.StartPosition is.
      char * res = ( char * ) _resultColumn.PtrRead;
      char accu;
      short * dp = ( short * ) sourceColumn.PtrRead;

      for( long * cur = ( long * ) data.PtrRead + resultRange.StartPosition; cur < p1 && !_cancelled;
          cur++ )
      {
        // With baseOffset 0 and end entries 5, 9 and 9, the group lengths are 5, 4 and 0. An empty
        // group still gets a result from ResultAccumulator.
        groupLength = *cur - baseOffset;
        nullCount = 0L;

        InitAccumulator( out accu );

        if( filtered )
        {
          // In the filtered case, positions count entries of the filter list rather than rows. The
          // filter value at baseOffset + j gives the actual row to read.
          for( int j = 0; j < groupLength && !_cancelled; j++ )
          {
            accu = Accumulate( accu , dp + p[ baseOffset + j ] , 1 );
          }
        }
        else
        {
          accu = Accumulate( accu , dp + baseOffset - startOffset , groupLength );
        }

        *res++ = ResultAccumulator( accu );

        // The end of this group becomes the start of the next. Because baseOffset is a field, a
        // later call continues from here.
        baseOffset = *cur;
      }

      // Count is set to resultRange.Length whether the loop finished or stopped on _cancelled.
      _resultColumn.Count = resultRange.Length;
    }

    /// <summary>
    /// The array overload covers count elements starting at index. The buffered and grouped paths
    /// use it on slices of their shared buffer.
    /// </summary>
    internal virtual char Accumulate( char first , short[] array , int index , int count )
      => first;

    internal virtual unsafe char Accumulate( char first , short * array , long len )
      => first;

    /// <summary>
    /// Follows the same pattern as the int single-result path, using short elements and the short
    /// pointer overload.
    /// </summary>
    private unsafe void AggregateInt16Unsafe(short[] buffer, char[] result)
    {
      char accu;
      InitAccumulator( out accu );

      _resultColumn.BeginWrite();

      sourceColumn.BeginRead();

      groupLength = sourceColumn.Count;
      nullCount = 0L;

      var filtered = _filterOids != null;

      if( filtered )
      {
        long * p = ( long * ) _filterOids.PtrRead;
        short * dataPtr = ( short * ) sourceColumn.PtrRead;

        for( long i = 0; i < _filterOids.Count && !_cancelled; i++ )
        {
          // The length argument is written as 1L here; it is one element per filtered row either
          // way.
          accu = Accumulate( accu , dataPtr + p[ i ] , 1L );
        }
      }
      else
      {
        accu = Accumulate( accu , ( short * ) sourceColumn.PtrRead + _range.StartPosition - startOffset , _range.Length );
      }

      _resultColumn.Write( 0L , ResultAccumulator( accu ) );

      sourceColumn.EndRead();
      _resultColumn.EndWrite();
    }

    /// <summary>
    /// Streams the current short group in chunks of at most 100000 values. A group of 100000 needs
    /// exactly one read, and a group of 100001 needs two reads of 100000 and 1.
    /// </summary>
    private void AggregateInt16Buffered(short[] buffer, char[] result)
    {
      char accu;
      InitAccumulator( out accu );

      long count = 0;

      while( count < groupLength && !_cancelled )
      {
        int size = ( int ) System.Math.Min( groupLength - count , 100000L );

        sourceColumn.ReadArray( _filterOids , baseOffset + count - startOffset , buffer , size );
        accu = Accumulate( accu , buffer , 0 , size );
        count += size;
      }

      result[ currentGroup ] = ResultAccumulator( accu );

      baseOffset = positionBuffer[ currentGroup ];
      currentGroup++;
    }

    /// <summary>
    /// Uses one ReadArray for all groups up to FindEndIndex(start), then aggregates each group from
    /// its own offset in the buffer.
    /// </summary>
    private void AggregateInt16Grouped(short[] buffer, int start, char[] result)
    {
      int end = FindEndIndex( start );

      int size = ( int ) ( positionBuffer[ end ] - baseOffset );
      sourceColumn.ReadArray( _filterOids , baseOffset - startOffset , buffer , size );

      long offset = 0;

      while( currentGroup <= end && !_cancelled )
      {
        groupLength = positionBuffer[ currentGroup ] - baseOffset;
        nullCount = 0L;

        char accu;
        InitAccumulator( out accu );

        accu = Accumulate( accu , buffer , ( int ) offset , ( int ) groupLength );
        offset += groupLength;

        result[ currentGroup ] = ResultAccumulator( accu );

        baseOffset = positionBuffer[ currentGroup ];
        currentGroup++;
      }
    }

    /// <summary>
    /// Produces one result per end position for sbyte data, in the same order as the entries of
    /// data.
    /// </summary>
    private unsafe void AggregateSByteOffsetsUnsafe(ColumnImpl data, sbyte[] tempBuffer, char[] result)
    {
      var filtered = _filterOids != null;
      long * p = filtered ? ( long * ) _filterOids.PtrRead : null;

      long * p1 = ( long * ) data.PtrRead + resultRange.EndPosition + 1;
      char * res = ( char * ) _resultColumn.PtrRead;
      char accu;
      sbyte * dp = ( sbyte * ) sourceColumn.PtrRead;

      for( long * cur = ( long * ) data.PtrRead + resultRange.StartPosition; cur < p1 && !_cancelled;
          cur++ )
      {
        groupLength = *cur - baseOffset;
        nullCount = 0L;

        InitAccumulator( out accu );

        if( filtered )
        {
          for( int j = 0; j < groupLength && !_cancelled; j++ )
          {
            // Each filtered element is passed alone, so an overriding Accumulate sees len 1 for
            // every row.
            accu = Accumulate( accu , dp + p[ baseOffset + j ] , 1 );
          }
        }
        else
        {
          accu = Accumulate( accu , dp + baseOffset - startOffset , groupLength );
        }

        *res++ = ResultAccumulator( accu );

        baseOffset = *cur;
      }

      _resultColumn.Count = resultRange.Length;
    }

    internal virtual char Accumulate( char first , sbyte[] array , int index , int count )
      => first;

    internal virtual unsafe char Accumulate( char first , sbyte * array , long len )
      => first;

    /// <summary>
    /// Aggregates all sbyte rows, or all filtered rows, into a single value stored at row 0.
    /// </summary>
    private unsafe void AggregateSByteUnsafe(sbyte[] buffer, char[] result)
    {
      char accu;
      InitAccumulator( out accu );

      _resultColumn.BeginWrite();

      sourceColumn.BeginRead();

      groupLength = sourceColumn.Count;
      nullCount = 0L;

      var filtered = _filterOids != null;

      if( filtered )
      {
        long * p = ( long * ) _filterOids.PtrRead;
        sbyte * dataPtr = ( sbyte * ) sourceColumn.PtrRead;

        for( long i = 0; i < _filterOids.Count && !_cancelled; i++ )
        {
          accu = Accumulate( accu , dataPtr + p[ i ] , 1 );
        }
      }
      else
      {
        accu = Accumulate( accu , ( sbyte * ) sourceColumn.PtrRead + _range.StartPosition - startOffset , _range.Length );
      }

      _resultColumn.Write( 0L , ResultAccumulator( accu ) );

      sourceColumn.EndRead();
      _resultColumn.EndWrite();
    }

    /// <summary>
    /// The loop also stops when the group is empty. With groupLength 0 no read happens, and the
    /// result comes straight from the initial accumulator.
    /// </summary>
    private void AggregateSByteBuffered(sbyte[] buffer, char[] result)
    {
      char accu;
      InitAccumulator( out accu );

      long count = 0;

      while( count < groupLength && !_cancelled )
      {
        int size = ( int ) System.Math.Min( groupLength - count , 100000L );

        sourceColumn.ReadArray( _filterOids , baseOffset + count - startOffset , buffer , size );
        accu = Accumulate( accu , buffer , 0 , size );
        count += size;
      }

      result[ currentGroup ] = ResultAccumulator( accu );

      baseOffset = positionBuffer[ currentGroup ];
      currentGroup++;
    }

    /// <summary>
    /// The int cast on size assumes the batch chosen by FindEndIndex fits in the buffer's
    /// int-indexed range.
    /// </summary>
    private void AggregateSByteGrouped(sbyte[] buffer, int start, char[] result)
    {
      int end = FindEndIndex( start );

      int size = ( int ) ( positionBuffer[ end ] - baseOffset );
      sourceColumn.ReadArray( _filterOids , baseOffset - startOffset , buffer , size );

      long offset = 0;

      while( currentGroup <= end && !_cancelled )
      {
        groupLength = positionBuffer[ currentGroup ] - baseOffset;
        nullCount = 0L;

        char accu;
        InitAccumulator( out accu );

        accu = Accumulate( accu , buffer , ( int ) offset , ( int ) groupLength );
        offset += groupLength;

        result[ currentGroup ] = ResultAccumulator( accu );

        baseOffset = positionBuffer[ currentGroup ];
        currentGroup++;
      }
    }

    /// <summary>
    /// Walks byte data against long end positions. The per-group state is reset on each pass:
    /// groupLength is recomputed, nullCount is set to 0 and the accumulator is reinitialised.
    /// </summary>
    private unsafe void AggregateByteOffsetsUnsafe(ColumnImpl data, byte[] tempBuffer, char[] result)
    {
      var filtered = _filterOids != null;
      long * p = filtered ? ( long * ) _filterOids.PtrRead : null;

      long * p1 = ( long * ) data.PtrRead + resultRange.EndPosition + 1;
      char * res = ( char * ) _resultColumn.PtrRead;
      char accu;
      byte * dp = ( byte * ) sourceColumn.PtrRead;

      for( long * cur = ( long * ) data.PtrRead + resultRange.StartPosition; cur < p1 && !_cancelled;
          cur++ )
      {
        groupLength = *cur - baseOffset;
        nullCount = 0L;

        InitAccumulator( out accu );

        if( filtered )
        {
          for( int j = 0; j < groupLength && !_cancelled; j++ )
          {
            accu = Accumulate( accu , dp + p[ baseOffset + j ] , 1 );
          }
        }
        else
        {
          // Without a filter, each group is one contiguous span of group length, starting at
          // baseOffset minus startOffset.
          accu = Accumulate( accu , dp + baseOffset - startOffset , groupLength );
        }

        *res++ = ResultAccumulator( accu );

        baseOffset = *cur;
      }

      _resultColumn.Count = resultRange.Length;
    }

    internal virtual char Accumulate( char first , byte[] array , int index , int count )
      => first;

    internal virtual unsafe char Accumulate( char first , byte * array , long len )
      => first;

    /// <summary>
    /// Single-result form for byte data. The read and write brackets open before and close after
    /// the accumulation.
    /// </summary>
    private unsafe void AggregateByteUnsafe(byte[] buffer, char[] result)
    {
      char accu;
      InitAccumulator( out accu );

      _resultColumn.BeginWrite();

      sourceColumn.BeginRead();

      groupLength = sourceColumn.Count;
      nullCount = 0L;

      var filtered = _filterOids != null;

      if( filtered )
      {
        long * p = ( long * ) _filterOids.PtrRead;
        byte * dataPtr = ( byte * ) sourceColumn.PtrRead;

        for( long i = 0; i < _filterOids.Count && !_cancelled; i++ )
        {
          accu = Accumulate( accu , dataPtr + p[ i ] , 1 );
        }
      }
      else
      {
        accu = Accumulate( accu , ( byte * ) sourceColumn.PtrRead + _range.StartPosition - startOffset , _range.Length );
      }

      _resultColumn.Write( 0L , ResultAccumulator( accu ) );

      sourceColumn.EndRead();
      _resultColumn.EndWrite();
    }

    /// <summary>
    /// The buffered byte path advances currentGroup by exactly one, so the caller drives it once
    /// per large group.
    /// </summary>
    private void AggregateByteBuffered(byte[] buffer, char[] result)
    {
      char accu;
      InitAccumulator( out accu );

      long count = 0;

      while( count < groupLength && !_cancelled )
      {
        int size = ( int ) System.Math.Min( groupLength - count , 100000L );

        sourceColumn.ReadArray( _filterOids , baseOffset + count - startOffset , buffer , size );
        accu = Accumulate( accu , buffer , 0 , size );
        count += size;
      }

      result[ currentGroup ] = ResultAccumulator( accu );

      baseOffset = positionBuffer[ currentGroup ];
      currentGroup++;
    }

    /// <summary>
    /// After this call, currentGroup is end + 1 and baseOffset is positionBuffer[end], unless the
    /// loop was cancelled midway.
    /// </summary>
    private void AggregateByteGrouped(byte[] buffer, int start, char[] result)
    {
      int end = FindEndIndex( start );

      int size = ( int ) ( positionBuffer[ end ] - baseOffset );
      sourceColumn.ReadArray( _filterOids , baseOffset - startOffset , buffer , size );

      long offset = 0;

      while( currentGroup <= end && !_cancelled )
      {
        groupLength = positionBuffer[ currentGroup ] - baseOffset;
        nullCount = 0L;

        char accu;
        InitAccumulator( out accu );

        accu = Accumulate( accu , buffer , ( int ) offset , ( int ) groupLength );
        offset += groupLength;

        result[ currentGroup ] = ResultAccumulator( accu );

        baseOffset = positionBuffer[ currentGroup ];
        currentGroup++;
      }
    }

    /// <summary>
    /// Char data is aggregated into char results, one per end position between
    /// resultRange.StartPosition and EndPosition.
    /// </summary>
    private unsafe void AggregateCharOffsetsUnsafe(ColumnImpl data, char[] tempBuffer, char[] result)
    {
      var filtered = _filterOids != null;
      long * p = filtered ? ( long * ) _filterOids.PtrRead : null;

      long * p1 = ( long * ) data.PtrRead + resultRange.EndPosition + 1;
      char * res = ( char * ) _resultColumn.PtrRead;
      char accu;
      char * dp = ( char * ) sourceColumn.PtrRead;

      for( long * cur = ( long * ) data.PtrRead + resultRange.StartPosition; cur < p1 && !_cancelled;
          cur++ )
      {
        groupLength = *cur - baseOffset;
        nullCount = 0L;

        InitAccumulator( out accu );

        if( filtered )
        {
          for( int j = 0; j < groupLength && !_cancelled; j++ )
          {
            accu = Accumulate( accu , dp + p[ baseOffset + j ] , 1 );
          }
        }
        else
        {
          accu = Accumulate( accu , dp + baseOffset - startOffset , groupLength );
        }

        *res++ = ResultAccumulator( accu );

        baseOffset = *cur;
      }

      _resultColumn.Count = resultRange.Length;
    }

    internal virtual char Accumulate( char first , char[] array , int index , int count )
      => first;

    internal virtual unsafe char Accumulate( char first , char * array , long len )
      => first;

    /// <summary>
    /// Single-result form for char data. It shares groupLength with ResultAccumulator, so the null
    /// check sees the whole column's count.
    /// </summary>
    private unsafe void AggregateCharUnsafe(char[] buffer, char[] result)
    {
      char accu;
      InitAccumulator( out accu );

      _resultColumn.BeginWrite();

      sourceColumn.BeginRead();

      groupLength = sourceColumn.Count;
      nullCount = 0L;

      var filtered = _filterOids != null;

      if( filtered )
      {
        long * p = ( long * ) _filterOids.PtrRead;
        char * dataPtr = ( char * ) sourceColumn.PtrRead;

        for( long i = 0; i < _filterOids.Count && !_cancelled; i++ )
        {
          accu = Accumulate( accu , dataPtr + p[ i ] , 1 );
        }
      }
      else
      {
        accu = Accumulate( accu , ( char * ) sourceColumn.PtrRead + _range.StartPosition - startOffset , _range.Length );
      }

      _resultColumn.Write( 0L , ResultAccumulator( accu ) );

      sourceColumn.EndRead();
      _resultColumn.EndWrite();
    }

    /// <summary>
    /// Streams one char group through the buffer in chunks capped at 100000 elements.
    /// </summary>
    private void AggregateCharBuffered(char[] buffer, char[] result)
    {
      char accu;
      InitAccumulator( out accu );

      long count = 0;

      while( count < groupLength && !_cancelled )
      {
        int size = ( int ) System.Math.Min( groupLength - count , 100000L );

        sourceColumn.ReadArray( _filterOids , baseOffset + count - startOffset , buffer , size );
        accu = Accumulate( accu , buffer , 0 , size );
        count += size;
      }

      result[ currentGroup ] = ResultAccumulator( accu );

      baseOffset = positionBuffer[ currentGroup ];
      currentGroup++;
    }

    /// <summary>
    /// Slices one batched char read into consecutive groups, using the ends stored in
    /// positionBuffer.
    /// </summary>
    private void AggregateCharGrouped(char[] buffer, int start, char[] result)
    {
      int end = FindEndIndex( start );

      int size = ( int ) ( positionBuffer[ end ] - baseOffset );
      sourceColumn.ReadArray( _filterOids , baseOffset - startOffset , buffer , size );

      long offset = 0;

      while( currentGroup <= end && !_cancelled )
      {
        groupLength = positionBuffer[ currentGroup ] - baseOffset;
        nullCount = 0L;

        char accu;
        InitAccumulator( out accu );

        accu = Accumulate( accu , buffer , ( int ) offset , ( int ) groupLength );
        offset += groupLength;

        result[ currentGroup ] = ResultAccumulator( accu );

        baseOffset = positionBuffer[ currentGroup ];
        currentGroup++;
      }
    }

    /// <summary>
    /// Double values are folded into a char accumulator. Conversion depends on the overriding
    /// Accumulate for the double type.
    /// </summary>
    private unsafe void AggregateDoubleOffsetsUnsafe(ColumnImpl data, double[] tempBuffer, char[] result)
    {
      var filtered = _filterOids != null;
      long * p = filtered ? ( long * ) _filterOids.PtrRead : null;

      long * p1 = ( long * ) data.PtrRead + resultRange.EndPosition + 1;
      char * res = ( char * ) _resultColumn.PtrRead;
      char accu;
      double * dp = ( double * ) sourceColumn.PtrRead;

      for( long * cur = ( long * ) data.PtrRead + resultRange.StartPosition; cur < p1 && !_cancelled;
          cur++ )
      {
        groupLength = *cur - baseOffset;
        nullCount = 0L;

        InitAccumulator( out accu );

        if( filtered )
        {
          for( int j = 0; j < groupLength && !_cancelled; j++ )
          {
            accu = Accumulate( accu , dp + p[ baseOffset + j ] , 1 );
          }
        }
        else
        {
          // Adding baseOffset − startOffset to the data pointer gives the first element of the
          // group, and groupLength elements follow it.
          accu = Accumulate( accu , dp + baseOffset - startOffset , groupLength );
        }

        *res++ = ResultAccumulator( accu );

        baseOffset = *cur;
      }

      _resultColumn.Count = resultRange.Length;
    }

    internal virtual char Accumulate( char first , double[] array , int index , int count )
      => first;

    internal virtual unsafe char Accumulate( char first , double * array , long len )
      => first;

    /// <summary>
    /// Single-result form for double data; the result is written at row 0.
    /// </summary>
    private unsafe void AggregateDoubleUnsafe(double[] buffer, char[] result)
    {
      char accu;

      InitAccumulator( out accu );

      _resultColumn.BeginWrite();

      sourceColumn.BeginRead();

      groupLength = sourceColumn.Count;
      nullCount = 0L;

      var filtered = _filterOids != null;

      if( filtered )
      {
        long * p = ( long * ) _filterOids.PtrRead;
        double * dataPtr = ( double * ) sourceColumn.PtrRead;

        for( long i = 0; i < _filterOids.Count && !_cancelled; i++ )
        {
          accu = Accumulate( accu , dataPtr + p[ i ] , 1 );
        }
      }
      else
      {
        accu = Accumulate( accu , ( double * ) sourceColumn.PtrRead + _range.StartPosition - startOffset , _range.Length );
      }

      _resultColumn.Write( 0L , ResultAccumulator( accu ) );

      sourceColumn.EndRead();
      _resultColumn.EndWrite();
    }

    /// <summary>
    /// The buffered double path reuses the first size elements of buffer on every chunk, so earlier
    /// chunk contents are overwritten.
    /// </summary>
    private void AggregateDoubleBuffered(double[] buffer, char[] result)
    {
      char accu;
      InitAccumulator( out accu );

      long count = 0;

      while( count < groupLength && !_cancelled )
      {
        int size = ( int ) System.Math.Min( groupLength - count , 100000L );

        sourceColumn.ReadArray( _filterOids , baseOffset + count - startOffset , buffer , size );
        accu = Accumulate( accu , buffer , 0 , size );
        count += size;
      }

      result[ currentGroup ] = ResultAccumulator( accu );

      baseOffset = positionBuffer[ currentGroup ];
      currentGroup++;
    }

    /// <summary>
    /// Batched double read. offset accumulates the group lengths so each slice follows the previous
    /// one.
    /// </summary>
    private void AggregateDoubleGrouped(double[] buffer, int start, char[] result)
    {
      int end = FindEndIndex( start );

      int size = ( int ) ( positionBuffer[ end ] - baseOffset );
      sourceColumn.ReadArray( _filterOids , baseOffset - startOffset , buffer , size );

      long offset = 0;

      while( currentGroup <= end && !_cancelled )
      {
        groupLength = positionBuffer[ currentGroup ] - baseOffset;
        nullCount = 0L;

        char accu;
        InitAccumulator( out accu );

        accu = Accumulate( accu , buffer , ( int ) offset , ( int ) groupLength );
        offset += groupLength;

        result[ currentGroup ] = ResultAccumulator( accu );

        baseOffset = positionBuffer[ currentGroup ];
        currentGroup++;
      }
    }

    /// <summary>
    /// Float data against long end positions, with one char result per entry.
    /// </summary>
    private unsafe void AggregateSingleOffsetsUnsafe(ColumnImpl data, float[] tempBuffer, char[] result)
    {
      var filtered = _filterOids != null;
      long * p = filtered ? ( long * ) _filterOids.PtrRead : null;

      long * p1 = ( long * ) data.PtrRead + resultRange.EndPosition + 1;
      char * res = ( char * ) _resultColumn.PtrRead;
      char accu;
      float * dp = ( float * ) sourceColumn.PtrRead;

      for( long * cur = ( long * ) data.PtrRead + resultRange.StartPosition; cur < p1 && !_cancelled;
          cur++ )
      {
        groupLength = *cur - baseOffset;
        nullCount = 0L;

        InitAccumulator( out accu );

        if( filtered )
        {
          for( int j = 0; j < groupLength && !_cancelled; j++ )
          {
            // The filter list is indexed by baseOffset + j, which for the first group starts at
            // whatever baseOffset held when the method was entered.
            accu = Accumulate( accu , dp + p[ baseOffset + j ] , 1 );
          }
        }
        else
        {
          accu = Accumulate( accu , dp + baseOffset - startOffset , groupLength );
        }

        *res++ = ResultAccumulator( accu );

        baseOffset = *cur;
      }

      _resultColumn.Count = resultRange.Length;
    }

    internal virtual char Accumulate( char first , float[] array , int index , int count )
      => first;

    internal virtual unsafe char Accumulate( char first , float * array , long len )
      => first;

    /// <summary>
    /// Single-result form for float data.
    /// </summary>
    private unsafe void AggregateSingleUnsafe(float[] buffer, char[] result)
    {
      char accu;

      InitAccumulator( out accu );

      _resultColumn.BeginWrite();

      sourceColumn.BeginRead();

      groupLength = sourceColumn.Count;
      nullCount = 0L;

      var filtered = _filterOids != null;

      if( filtered )
      {
        long * p = ( long * ) _filterOids.PtrRead;
        float * dataPtr = ( float * ) sourceColumn.PtrRead;

        for( long i = 0; i < _filterOids.Count && !_cancelled; i++ )
        {
          accu = Accumulate( accu , dataPtr + p[ i ] , 1 );
        }
      }
      else
      {
        accu = Accumulate( accu , ( float * ) sourceColumn.PtrRead + _range.StartPosition - startOffset , _range.Length );
      }

      _resultColumn.Write( 0L , ResultAccumulator( accu ) );

      sourceColumn.EndRead();
      _resultColumn.EndWrite();
    }

    /// <summary>
    /// Streams one float group in chunks of up to 100000 values.
    /// </summary>
    private void AggregateSingleBuffered(float[] buffer, char[] result)
    {
      char accu;

      InitAccumulator( out accu );

      long count = 0;

      while( count < groupLength && !_cancelled )
      {
        int size = ( int ) System.Math.Min( groupLength - count , 100000L );
        sourceColumn.ReadArray( _filterOids , baseOffset + count - startOffset , buffer , size );
        accu = Accumulate( accu , buffer , 0 , size );
        count += size;
      }

      result[ currentGroup ] = ResultAccumulator( accu );

      baseOffset = positionBuffer[ currentGroup ];
      currentGroup++;
    }

    /// <summary>
    /// Batched float read, aggregated one group at a time until end or cancellation.
    /// </summary>
    private void AggregateSingleGrouped(float[] buffer, int start, char[] result)
    {
      int end = FindEndIndex( start );

      int size = ( int ) ( positionBuffer[ end ] - baseOffset );
      sourceColumn.ReadArray( _filterOids , baseOffset - startOffset , buffer , size );

      long offset = 0;

      while( currentGroup <= end && !_cancelled )
      {
        groupLength = positionBuffer[ currentGroup ] - baseOffset;
        nullCount = 0L;

        char accu;
        InitAccumulator( out accu );

        accu = Accumulate( accu , buffer , ( int ) offset , ( int ) groupLength );
        offset += groupLength;

        result[ currentGroup ] = ResultAccumulator( accu );

        baseOffset = positionBuffer[ currentGroup ];
        currentGroup++;
      }
    }

    /// <summary>
    /// Decimal data against long end positions, with one char result per entry.
    /// </summary>
    private unsafe void AggregateDecimalOffsetsUnsafe(ColumnImpl data, decimal[] tempBuffer, char[] result)
    {
      var filtered = _filterOids != null;
      long * p = filtered ? ( long * ) _filterOids.PtrRead : null;

      long * p1 = ( long * ) data.PtrRead + resultRange.EndPosition + 1;
      char * res = ( char * ) _resultColumn.PtrRead;
      char accu;
      decimal * dp = ( decimal * ) sourceColumn.PtrRead;

      for( long * cur = ( long * ) data.PtrRead + resultRange.StartPosition; cur < p1 && !_cancelled;
          cur++ )
      {
        groupLength = *cur - baseOffset;
        nullCount = 0L;

        InitAccumulator( out accu );

        if( filtered )
        {
          for( int j = 0; j < groupLength && !_cancelled; j++ )
          {
            accu = Accumulate( accu , dp + p[ baseOffset + j ] , 1 );
          }
        }
        else
        {
          // The span for each group is given in elements, so pointer arithmetic steps by the
          // decimal's size.
          accu = Accumulate( accu , dp + baseOffset - startOffset , groupLength );
        }

        *res++ = ResultAccumulator( accu );

        baseOffset = *cur;
      }

      _resultColumn.Count = resultRange.Length;
    }

    internal virtual char Accumulate( char first , decimal[] array , int index , int count )
      => first;

    internal virtual unsafe char Accumulate( char first , decimal * array , long len )
      => first;

    /// <summary>
    /// Single-result form for decimal data.
    /// </summary>
    private unsafe void AggregateDecimalUnsafe(decimal[] buffer, char[] result)
    {
      char accu;

      InitAccumulator( out accu );

      _resultColumn.BeginWrite();

      sourceColumn.BeginRead();

      groupLength = sourceColumn.Count;
      nullCount = 0L;

      var filtered = _filterOids != null;

      if( filtered )
      {
        long * p = ( long * ) _filterOids.PtrRead;
        decimal * dataPtr = ( decimal * ) sourceColumn.PtrRead;

        for( long i = 0; i < _filterOids.Count && !_cancelled; i++ )
        {
          accu = Accumulate( accu , dataPtr + p[ i ] , 1 );
        }
      }
      else
      {
        accu = Accumulate( accu , ( decimal * ) sourceColumn.PtrRead + _range.StartPosition - startOffset , _range.Length );
      }

      _resultColumn.Write( 0L , ResultAccumulator( accu ) );

      sourceColumn.EndRead();
      _resultColumn.EndWrite();
    }

    /// <summary>
    /// Streams one decimal group in chunks of up to 100000 values.
    /// </summary>
    private void AggregateDecimalBuffered(decimal[] buffer, char[] result)
    {
      char accu;

      InitAccumulator( out accu );

      long count = 0;

      while( count < groupLength && !_cancelled )
      {
        int size = ( int ) System.Math.Min( groupLength - count , 100000L );

        sourceColumn.ReadArray( _filterOids , baseOffset + count - startOffset , buffer , size );
        accu = Accumulate( accu , buffer , 0 , size );
        count += size;
      }

      result[ currentGroup ] = ResultAccumulator( accu );

      baseOffset = positionBuffer[ currentGroup ];
      currentGroup++;
    }

    /// <summary>
    /// Batched decimal read, sliced by the group end positions.
    /// </summary>
    private void AggregateDecimalGrouped(decimal[] buffer, int start, char[] result)
    {
      int end = FindEndIndex( start );

      int size = ( int ) ( positionBuffer[ end ] - baseOffset );
      sourceColumn.ReadArray( _filterOids , baseOffset - startOffset , buffer , size );

      long offset = 0;

      while( currentGroup <= end && !_cancelled )
      {
        groupLength = positionBuffer[ currentGroup ] - baseOffset;
        nullCount = 0L;

        char accu;
        InitAccumulator( out accu );

        accu = Accumulate( accu , buffer , ( int ) offset , ( int ) groupLength );
        offset += groupLength;

        result[ currentGroup ] = ResultAccumulator( accu );

        baseOffset = positionBuffer[ currentGroup ];
        currentGroup++;
      }
    }

    /// <summary>
    /// The double accumulator starts at 0, so an empty group yields 0 unless the null check in
    /// ResultAccumulator applies.
    /// </summary>
    internal virtual void InitAccumulator(out double first)
      => first = 0;

    /// <summary>
    /// Turns a finished accumulator into the stored value. When nulls are allowed and every value
    /// in the group was counted as null, the result column's null value is returned instead. For
    /// example, with groupLength 3, nullCount 3 gives null and nullCount 1 gives first. An empty
    /// group gives 0 == 0 and so also returns null when _allowNull is true.
    /// </summary>
    internal virtual double ResultAccumulator( double first )
    {
      if( _allowNull && nullCount == groupLength )
        return _resultColumn.NullValue.g;

      return first;
    }

    /// <summary>
    /// Long data is accumulated into a double and written through a double pointer into the result
    /// column.
    /// </summary>
    private unsafe void AggregateInt64OffsetsUnsafe(ColumnImpl data, long[] tempBuffer, double[] result)
    {
      var filtered = _filterOids != null;
      long * p = filtered ? ( long * ) _filterOids.PtrRead : null;

      long * p1 = ( long * ) data.PtrRead + resultRange.EndPosition + 1;
      // The result column's memory is read as doubles here, matching the double accumulator used
      // for long input.
      double * res = ( double * ) _resultColumn.PtrRead;
      double accu;
      long * dp = ( long * ) sourceColumn.PtrRead;

      for( long * cur = ( long * ) data.PtrRead + resultRange.StartPosition; cur < p1 && !_cancelled;
          cur++ )
      {
        groupLength = *cur - baseOffset;
        nullCount = 0L;

        InitAccumulator( out accu );

        if( filtered )
        {
          for( int j = 0; j < groupLength && !_cancelled; j++ )
          {
            accu = Accumulate( accu , dp + p[ baseOffset + j ] , 1 );
          }
        }
        else
        {
          accu = Accumulate( accu , dp + baseOffset - startOffset , groupLength );
        }

        *res++ = ResultAccumulator( accu );

        baseOffset = *cur;
      }

      _resultColumn.Count = resultRange.Length;
    }

    internal virtual double Accumulate( double first , long[] array , int index , int count )
      => first;

    /// <summary>
    /// Pointer overload for long data with a double accumulator. The base form returns first
    /// unchanged.
    /// </summary>
    internal virtual unsafe double Accumulate( double first , long * array , long len )
      => first;

    /// <summary>
    /// Single-result form for long data. It uses the double InitAccumulator, so the accumulator
    /// starts at 0.
    /// </summary>
    private unsafe void AggregateInt64Unsafe(long[] buffer, double[] result)
    {
      double accu;

      InitAccumulator( out accu );

      _resultColumn.BeginWrite();

      sourceColumn.BeginRead();

      groupLength = sourceColumn.Count;
      nullCount = 0L;

      var filtered = _filterOids != null;

      if( filtered )
      {
        long * p = ( long * ) _filterOids.PtrRead;
        long * dataPtr = ( long * ) sourceColumn.PtrRead;

        for( long i = 0; i < _filterOids.Count && !_cancelled; i++ )
        {
          accu = Accumulate( accu , dataPtr + p[ i ] , 1 );
        }
      }
      else
      {
        accu = Accumulate( accu , ( long * ) sourceColumn.PtrRead + _range.StartPosition - startOffset , _range.Length );
      }

      // ResultAccumulator sees groupLength equal to the column count. The null value therefore
      // replaces the aggregate only if nullCount reached that count, or if the column is empty.
      _resultColumn.Write( 0L , ResultAccumulator( accu ) );

      sourceColumn.EndRead();
      _resultColumn.EndWrite();
    }

    /// <summary>
    /// Streams one long group in chunks of up to 100000 values into a double accumulator, then
    /// stores it at result[currentGroup].
    /// </summary>
    private void AggregateInt64Buffered(long[] buffer, double[] result)
    {
      double accu;

      InitAccumulator( out accu );

      long count = 0;

      while( count < groupLength && !_cancelled )
      {
        int size = ( int ) System.Math.Min( groupLength - count , 100000L );
        sourceColumn.ReadArray( _filterOids , baseOffset + count - startOffset , buffer , size );
        accu = Accumulate( accu , buffer , 0 , size );
        count += size;
      }

      result[ currentGroup ] = ResultAccumulator( accu );

      // Moves the start to this group's end and steps to the next group, ready for the following
      // call.
      baseOffset = positionBuffer[ currentGroup ];
      currentGroup++;
    }
  }
}
