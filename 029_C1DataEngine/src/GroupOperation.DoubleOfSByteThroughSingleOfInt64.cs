/*
 * Reduces the values of one column to aggregate results, either one result for the whole input or
 * one per group, and repeats the same routines for several element types (short, sbyte, byte,
 * char, double, float, decimal, long). Each routine runs the same cycle: InitAccumulator seeds an
 * accumulator, Accumulate folds values into it, and ResultAccumulator turns it into the value that
 * is stored. ProcessWithNoGrouping yields a single result, ProcessGroup and ProcessGroups copy
 * rows into a managed buffer through ReadArray, and process walks a column of group end positions
 * with raw pointers. The group cursor lives in fields shared by all of them: _prevGroupValue is
 * the start row of the next group, _curGroupIndex is the next result slot, and _curGroupLen and
 * _curGroupNullsCount feed the null test in ResultAccumulator.
 */
using System;


namespace C1.DataEngine
{
	using System;

    internal class GroupOperation : BaseGroupOperation
    {

    /// <summary>
    /// Reduces either the rows listed in _filterOids or the contiguous _range to a single result,
    /// which is written at row 0 of _resultColumn.
    /// </summary>
    private unsafe void ProcessWithNoGrouping(short[] buf, double[] a)
	{
		double accumulator;
				
		// The accumulator is seeded before the branch because both branches fold into the same
		// variable.
		InitAccumulator(out accumulator);

		// Writing and reading are opened here and closed at the end in reverse order, EndRead
		// before EndWrite, so the single Write below happens while both are open.
		_resultColumn.BeginWrite();
		_column.BeginRead();

		// _curGroupLen is the whole column count and the null count starts at zero, so
		// ResultAccumulator compares only the nulls counted during this call against the full
		// length.
		_curGroupLen = _column.Count;
		_curGroupNullsCount = 0;

		// With a filter, each stored oid is a row position in the column and the values are
		// visited in oid order; without one, the whole range goes to Accumulate in one call.
		if (_filterOids != null)
		{
			long oidsNumber = _filterOids.Count;

									
						// The column's read pointer is reinterpreted as short elements, so an oid
						// of 5 addresses lp + 5, which is the sixth short in the buffer.
						short* lp = (short*)_column.PtrRead;
						long* op = (long*)_filterOids.PtrRead;
						for (long j=0; j < oidsNumber; j++)
						{
							// The count of 1 hands over one value at a time, because consecutive
							// oids need not name adjacent rows.
							accumulator = Accumulate(accumulator, lp + *(op+j) , 1);
						}
					
					
		}
		else
		{
			long endPos = _range.EndPosition;

					// The range start is shifted by _startGroupValue: a range starting at row 1000
					// with _startGroupValue 800 begins reading at element 200 of the buffer.
					accumulator = Accumulate(accumulator, (short*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
								
		}
		// ResultAccumulator runs once, after every value has been folded in.
		_resultColumn.Write(0, ResultAccumulator(accumulator));
		
		_column.EndRead();
		_resultColumn.EndWrite();
	}


	/// <summary>
	/// Aggregates the single group at _curGroupIndex, which starts at row _prevGroupValue and spans
	/// _curGroupLen rows. The rows are copied into indexBuf in chunks of at most 100000, so the
	/// buffer only needs that capacity. Afterwards the cursor advances so that the next call
	/// continues with the following group.
	/// </summary>
	private     void ProcessGroup(short[] indexBuf, double[] res)
	{	
		double accumulator;
		
		InitAccumulator(out accumulator);

		// Example: a group of 250000 rows is read as 100000, 100000 and 50000 values, starting 0,
		// 100000 and 200000 rows past the group start.
		long bufLen = 100000;
		long restToProcess = _curGroupLen;
		
		// A group of zero rows skips the loop, so the seeded accumulator goes straight to
		// ResultAccumulator.
		while (restToProcess > 0)
		{
			// The chunk size is capped at bufLen, so the value always fits in an int.
			int itemsNumber = (int)Math.Min(restToProcess, bufLen);
			// The offset is the group start plus the rows already processed, minus
			// _startGroupValue; _filterOids is passed to ReadArray unchanged, whether or not it is
			// null.
			_column.ReadArray(_filterOids, _prevGroupValue + (_curGroupLen - restToProcess) - _startGroupValue, indexBuf, itemsNumber);
			accumulator = Accumulate(accumulator, indexBuf, 0, itemsNumber);
			restToProcess -= itemsNumber;
		}
			
		// res is indexed by group number, so it needs a slot at _curGroupIndex.
		res[_curGroupIndex] = ResultAccumulator(accumulator);

		// _groupBuf holds each group's exclusive end position, which is also the next group's
		// start: with _groupBuf {3, 7} and a start of 0, the groups are rows 0-2 and 3-6.
		_prevGroupValue = _groupBuf[_curGroupIndex];
		_curGroupIndex++;
	}


	/// <summary>
	/// Aggregates every group from _curGroupIndex up to the group number that findGroupNum returns
	/// for count. One ReadArray call fills indexBuf for all of those groups, and the buffer is then
	/// sliced group by group, so indexBuf must hold their combined length. Example: with
	/// _prevGroupValue 0, _groupBuf {3, 7, 12} and a last group of 2, twelve values are read, the
	/// slices are [0,3), [3,7) and [7,12), and _prevGroupValue ends at 12.
	/// </summary>
	private     void ProcessGroups(short[] indexBuf, int count, double[]  res)
	{
		int lastGroupNum = findGroupNum(count);

		// Считываем нужное количество значений в буфер
		int remCount = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);
		// remCount runs from the current group start to the end of the last group, and the read
		// offset is shifted by _startGroupValue just as in ProcessGroup.
		_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, remCount);

		// startIndex is a position inside indexBuf, not in the column, so it starts at zero on
		// every call.
		long startIndex = 0;
		// Обрабатываем буфер
		while (_curGroupIndex <= lastGroupNum) 
			{				
				// Each length is the gap between consecutive end positions, and the null count is
				// cleared so that ResultAccumulator judges each group on its own.
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;
				double accumulator;
				
				// A fresh accumulator for each group keeps one group's values out of the next.
				InitAccumulator(out accumulator);
				accumulator = Accumulate(accumulator, indexBuf, (int)startIndex, (int)_curGroupLen);
				startIndex += _curGroupLen;

				res[_curGroupIndex] = ResultAccumulator(accumulator);
				// Moving _prevGroupValue and _curGroupIndex forward leaves the cursor on the first
				// unprocessed group for a later ProcessGroup or ProcessGroups call.
				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}
	}




    /// <summary>
    /// Aggregates the groups whose end positions are stored in groups from
    /// _rangeGroups.StartPosition through EndPosition inclusive, reading sbyte elements through raw
    /// pointers. One double result per group is written consecutively from the first element of
    /// _resultColumn's buffer. _prevGroupValue must already hold the start row of the first group,
    /// and it is left at the end of the last group.
    /// </summary>
    private unsafe void  process(ColumnImpl groups, sbyte[] indexBuf, double[] res)
	{
				
		// Example: with groups holding {4, 9, 15}, positions 1 to 2 and _prevGroupValue 4, the
		// groups have 5 and 6 rows and two results are written.
		long endPosition = _rangeGroups.EndPosition;
		long startPosition = _rangeGroups.StartPosition;



        double accumulator;

        // The two branches differ only in how a group's rows are reached: one at a time through
        // _filterOids, or as a contiguous run of the column.
        bool filter = (_filterOids != null);
        
		if (filter)
		{		
			long* opLater = (long*)_filterOids.PtrRead;
			// gLater points one past the entry at EndPosition, so the loop includes that last
			// group.
			long* gLater = (long*)groups.PtrRead + endPosition + 1;
			// Results go straight through the result column's pointer, starting at its first
			// element whatever StartPosition is.
			double* rl = (double*)_resultColumn.PtrRead;
			// Filter

			sbyte* lp = (sbyte*)_column.PtrRead;
			long* g = (long*)groups.PtrRead + startPosition;

			while (g < gLater)
			{
				// The group size is this end position minus the previous one, and the null count
				// is cleared before the ResultAccumulator check.
				_curGroupLen = *(g) - _prevGroupValue;
				_curGroupNullsCount = 0;
							
				InitAccumulator(out accumulator);

				// p starts at the group's start row, so p - lp is the filter slot for the l-th row
				// of the group, _prevGroupValue + l. The value read is the column element at the
				// oid stored in that slot.
				long len = _curGroupLen; sbyte* p = lp + _prevGroupValue; long l = 0;

				for (l = 0; l < len; l++)
				{
					// Example: with _prevGroupValue 4 and filter slots 4 and 5 holding 20 and 31,
					// the first two rows of the group read column elements 20 and 31.
					long lm = *(opLater + (p - lp));
					accumulator = Accumulate(accumulator, lp + lm, 1);
					p++;
				}

				*rl = ResultAccumulator(accumulator);
				rl++;

				// The end position just used becomes the next group's start; g and rl advance
				// together, so result k belongs to the k-th group of the range.
				_prevGroupValue = *g;
				g++;
			}

		}
		else
		{
			// No filter
				sbyte* lp = (sbyte*)_column.PtrRead;
				long* g = (long*)groups.PtrRead + startPosition;
				long* gLater = (long*)groups.PtrRead + endPosition + 1;

				double* rl = (double*)_resultColumn.PtrRead;



				while ((g) < gLater)				
				{
					_curGroupLen = *g - _prevGroupValue;
					_curGroupNullsCount = 0;
								
					InitAccumulator(out accumulator);
					// Unfiltered groups are contiguous, so each group goes to Accumulate in one
					// call, with its start shifted by _startGroupValue.
					accumulator = Accumulate(accumulator, lp + _prevGroupValue - _startGroupValue, _curGroupLen);
								
					*rl = ResultAccumulator(accumulator);
					rl++;

					_prevGroupValue = *g;
					g++;
				}
		}

		// Count is set after the loop from the range length, which equals the number of results
		// written.
		_resultColumn.Count = _rangeGroups.Length;
	}

	/// <summary>
	/// This is the array overload used by ProcessGroup and ProcessGroups, taking an offset and
	/// count into the buffer. As defined here it returns acc unchanged, so without an override a
	/// group's result is the seed from InitAccumulator.
	/// </summary>
	internal     virtual double  Accumulate(double acc, sbyte[] values, int offset, int count)
	{
		return acc;
	}
	/// <summary>
	/// This is the pointer overload used by ProcessWithNoGrouping and process; its count is a long
	/// because a whole range can arrive in one call. As defined here it also returns acc unchanged.
	/// </summary>
	internal     unsafe virtual double  Accumulate(double acc, sbyte* values, long count)
	{
		return acc;
	}
    
    
    
    /// <summary>
    /// Makes the same single-result reduction as the short version, but reads sbyte elements;
    /// filtered rows come one at a time and an unfiltered range comes in one block.
    /// </summary>
    private unsafe void ProcessWithNoGrouping(sbyte[] buf, double[] a)
    {
        double accumulator;

        InitAccumulator(out accumulator);

        _resultColumn.BeginWrite();

        _column.BeginRead();

        // Setting the length to the whole column count makes an all-null input produce the null
        // result rather than an aggregate of nothing.
        _curGroupLen = _column.Count;
        _curGroupNullsCount = 0;

        if (_filterOids != null)
        {
            long oidsNumber = _filterOids.Count;



            sbyte* lp = (sbyte*)_column.PtrRead;
            long* op = (long*)_filterOids.PtrRead;
            for (long j = 0; j < oidsNumber; j++)
            {
                // Each oid indexes the sbyte buffer directly, with no _startGroupValue shift,
                // unlike the unfiltered branch below.
                accumulator = Accumulate(accumulator, lp + *(op + j), 1);
            }

        }
        else
        {
            long endPos = _range.EndPosition;

            // The unfiltered range is passed as one pointer and one count, so its rows must be
            // contiguous in the buffer.
            accumulator = Accumulate(accumulator, (sbyte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

        }
        _resultColumn.Write(0, ResultAccumulator(accumulator));

        _column.EndRead();
        _resultColumn.EndWrite();
    }

    /// <summary>
    /// Chunked aggregation of one group into an sbyte buffer; the caller must set _curGroupLen
    /// before calling, because the loop runs until that many rows are consumed.
    /// </summary>
    private     void ProcessGroup(sbyte[] indexBuf, double[] res)
    {	
        double accumulator;

        InitAccumulator(out accumulator);

        long bufLen = 100000;
        long restToProcess = _curGroupLen;

        while (restToProcess > 0)
        {
            int itemsNumber = (int)Math.Min(restToProcess, bufLen);
            // The expression _curGroupLen - restToProcess counts the rows already handled, so each
            // chunk resumes exactly where the previous one stopped.
            _column.ReadArray(_filterOids, _prevGroupValue + (_curGroupLen - restToProcess) - _startGroupValue, indexBuf, itemsNumber);
            accumulator = Accumulate(accumulator, indexBuf, 0, itemsNumber);
            restToProcess -= itemsNumber;
        }

        res[_curGroupIndex] = ResultAccumulator(accumulator);

        // Setting _prevGroupValue from _groupBuf instead of adding the length keeps the cursor
        // aligned with the stored boundaries.
        _prevGroupValue = _groupBuf[_curGroupIndex];
        _curGroupIndex++;
    }

    /// <summary>
    /// Handles a run of groups with a single read into an sbyte buffer, which must be large enough
    /// for every group up to the last one.
    /// </summary>
    private     void ProcessGroups(sbyte[] indexBuf, int count, double[]  res)
    {
        int lastGroupNum = findGroupNum(count);

        // Считываем нужное количество значений в буфер
        int remCount = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);
        // All the groups in the run are contiguous from _prevGroupValue, so one read covers them.
        _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, remCount);

        long startIndex = 0;
        // Обрабатываем буфер
        while (_curGroupIndex <= lastGroupNum) 
        {				
            _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
            _curGroupNullsCount = 0;
            double accumulator;

            InitAccumulator(out accumulator);
            // Group lengths are cast to int here; each slice must lie inside the values read
            // above.
            accumulator = Accumulate(accumulator, indexBuf, (int)startIndex, (int)_curGroupLen);
            startIndex += _curGroupLen;

            res[_curGroupIndex] = ResultAccumulator(accumulator);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
    }

    /// <summary>
    /// Works like the sbyte walk, but the column is read as bytes through PtrRead without a cast,
    /// and results are still doubles.
    /// </summary>
    private unsafe void  process(ColumnImpl groups, byte[] indexBuf, double[] res)
    {
        long endPosition = _rangeGroups.EndPosition;
        long startPosition = _rangeGroups.StartPosition;

        double accumulator;

        bool filter = (_filterOids != null);

        if (filter)
        {
            long* opLater = (long*)_filterOids.PtrRead;
            // The end pointer includes the group at EndPosition; a range whose end comes before
            // its start writes no results.
            long* gLater = (long*)groups.PtrRead + endPosition +1;
            double* rl = (double*)_resultColumn.PtrRead;
            // Filter

            byte* lp = _column.PtrRead;
            long* g = (long*)groups.PtrRead + startPosition;

            while (g < gLater)
            {
                _curGroupLen = *(g) - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out accumulator);

                // The distance p - lp counts elements, so with byte elements it equals the filter
                // slot index directly.
                long len = _curGroupLen; byte* p = lp + _prevGroupValue; long l = 0;

                for (l = 0; l < len; l++)
                {
                    long lm = *(opLater + (p - lp));
                    accumulator = Accumulate(accumulator, lp + lm, 1);
                    p++;
                }

                *rl = ResultAccumulator(accumulator);
                rl++;

                // The next group starts where this one ended, so the stored end positions must not
                // decrease or the length would go negative.
                _prevGroupValue = *g;
                g++;
            }

        }
        else
        {
            // No filter
            byte* lp = _column.PtrRead;
            long* g = (long*)groups.PtrRead + startPosition;
            long* gLater = (long*)groups.PtrRead + endPosition + 1;

            double* rl = (double*)_resultColumn.PtrRead;

            while ((g) < gLater)				
            {
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out accumulator);
                // A zero-length group still calls Accumulate with a count of zero before its
                // result is stored.
                accumulator = Accumulate(accumulator, lp + _prevGroupValue - _startGroupValue, _curGroupLen);

                *rl = ResultAccumulator(accumulator);
                rl++;

                _prevGroupValue = *g;
                g++;
            }
        }

        // The written results sit at indices 0 to Length - 1 of the result buffer.
        _resultColumn.Count = _rangeGroups.Length;
    }
    
    
    
    
    /// <summary>
    /// This is the byte array overload; as defined here it returns acc unchanged.
    /// </summary>
    internal     virtual double  Accumulate(double acc, byte[] values, int offset, int count)
    {
        return acc;
    }
    /// <summary>
    /// This is the byte pointer overload; as defined here it returns acc unchanged.
    /// </summary>
    internal     unsafe virtual double  Accumulate(double acc, byte* values, long count)
    {
        return acc;
    }

    
    
    /// <summary>
    /// Makes the single-result reduction over byte elements, selected by the element type of the
    /// buffer argument.
    /// </summary>
    private unsafe void ProcessWithNoGrouping(byte[] buf, double[] a)
    {
        double accumulator;

        InitAccumulator(out accumulator);

        _resultColumn.BeginWrite();

        _column.BeginRead();

        _curGroupLen = _column.Count;
        _curGroupNullsCount = 0;

        if (_filterOids != null)
        {
            long oidsNumber = _filterOids.Count;



            byte* lp = (byte*)_column.PtrRead;
            long* op = (long*)_filterOids.PtrRead;
            for (long j = 0; j < oidsNumber; j++)
            {
                // The filter is walked in the order its oids are stored, so an oid listed twice
                // contributes twice.
                accumulator = Accumulate(accumulator, lp + *(op + j), 1);
            }

        }
        else
        {
            long endPos = _range.EndPosition;

            // Example: with _range starting at row 50, _startGroupValue 0 and a length of 10, rows
            // 50-59 are folded in.
            accumulator = Accumulate(accumulator, (byte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

        }
        _resultColumn.Write(0, ResultAccumulator(accumulator));

        _column.EndRead();
        _resultColumn.EndWrite();
    }

    /// <summary>
    /// Aggregates one group through a byte buffer in chunks of at most 100000 and stores the result
    /// at res[_curGroupIndex].
    /// </summary>
    private     void ProcessGroup(byte[] indexBuf, double[] res)
    {	
        double accumulator;

        InitAccumulator(out accumulator);

        long bufLen = 100000;
        long restToProcess = _curGroupLen;

        while (restToProcess > 0)
        {
            int itemsNumber = (int)Math.Min(restToProcess, bufLen);
            // Every chunk reuses indexBuf from index 0, so only the current chunk is held at any
            // time.
            _column.ReadArray(_filterOids, _prevGroupValue + (_curGroupLen - restToProcess) - _startGroupValue, indexBuf, itemsNumber);
            accumulator = Accumulate(accumulator, indexBuf, 0, itemsNumber);
            restToProcess -= itemsNumber;
        }

        res[_curGroupIndex] = ResultAccumulator(accumulator);

        _prevGroupValue = _groupBuf[_curGroupIndex];
        _curGroupIndex++;
    }

    /// <summary>
    /// Aggregates consecutive groups from a single byte buffer read; indexBuf must be at least as
    /// long as remCount.
    /// </summary>
    private     void ProcessGroups(byte[] indexBuf, int count, double[]  res)
    {
        int lastGroupNum = findGroupNum(count);

        // Считываем нужное количество значений в буфер
        int remCount = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);
        _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, remCount);

        long startIndex = 0;
        // Обрабатываем буфер
        while (_curGroupIndex <= lastGroupNum) 
        {				
            _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
            _curGroupNullsCount = 0;
            double accumulator;

            InitAccumulator(out accumulator);
            // startIndex accumulates the lengths of earlier groups, so each slice begins right
            // after the previous one.
            accumulator = Accumulate(accumulator, indexBuf, (int)startIndex, (int)_curGroupLen);
            startIndex += _curGroupLen;

            res[_curGroupIndex] = ResultAccumulator(accumulator);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
    }
    
    /// <summary>
    /// Makes the pointer walk over char elements with double results; the filter branch indexes the
    /// column by the oids stored in each group's filter slots.
    /// </summary>
    private unsafe void  process(ColumnImpl groups, char[] indexBuf, double[] res)
    {
        long endPosition = _rangeGroups.EndPosition;
        long startPosition = _rangeGroups.StartPosition;

        double accumulator;

        bool filter = (_filterOids != null);

        if (filter)
        {
            long* opLater = (long*)_filterOids.PtrRead;
            long* gLater = (long*)groups.PtrRead + endPosition +1;
            double* rl = (double*)_resultColumn.PtrRead;
            // Filter

            char* lp = (char*)_column.PtrRead;
            long* g = (long*)groups.PtrRead + startPosition;

            while (g < gLater)
            {
                _curGroupLen = *(g) - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out accumulator);

                // Element arithmetic on char pointers steps two bytes at a time, so p - lp is
                // still a slot count and not a byte count.
                long len = _curGroupLen; char* p = lp + _prevGroupValue; long l = 0;

                for (l = 0; l < len; l++)
                {
                    long lm = *(opLater + (p - lp));
                    accumulator = Accumulate(accumulator, lp + lm, 1);
                    p++;
                }

                *rl = ResultAccumulator(accumulator);
                rl++;

                _prevGroupValue = *g;
                g++;
            }

        }
        else
        {
            // No filter
            char* lp = (char*)_column.PtrRead;
            long* g = (long*)groups.PtrRead + startPosition;
            long* gLater = (long*)groups.PtrRead + endPosition + 1;

            double* rl = (double*)_resultColumn.PtrRead;

            while ((g) < gLater)				
            {
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out accumulator);
                // The shift by _startGroupValue maps absolute row positions onto the start of the
                // char buffer.
                accumulator = Accumulate(accumulator, lp + _prevGroupValue - _startGroupValue, _curGroupLen);

                *rl = ResultAccumulator(accumulator);
                rl++;

                _prevGroupValue = *g;
                g++;
            }
        }

        // Count reflects the number of groups in the range, not the number of rows read.
        _resultColumn.Count = _rangeGroups.Length;
    }
    
    
    
    
    /// <summary>
    /// This is the char array overload; as defined here it returns acc unchanged.
    /// </summary>
    internal     virtual double  Accumulate(double acc, char[] values, int offset, int count)
    {
        return acc;
    }
    /// <summary>
    /// This is the char pointer overload; as defined here it returns acc unchanged.
    /// </summary>
    internal     unsafe virtual double  Accumulate(double acc, char* values, long count)
    {
        return acc;
    }

    
    
    /// <summary>
    /// Makes the single-result reduction over char elements; the result is written at row 0.
    /// </summary>
    private unsafe void ProcessWithNoGrouping(char[] buf, double[] a)
    {
        double accumulator;

        InitAccumulator(out accumulator);

        _resultColumn.BeginWrite();

        _column.BeginRead();

        _curGroupLen = _column.Count;
        _curGroupNullsCount = 0;

        if (_filterOids != null)
        {
            long oidsNumber = _filterOids.Count;



            char* lp = (char*)_column.PtrRead;
            long* op = (long*)_filterOids.PtrRead;
            for (long j = 0; j < oidsNumber; j++)
            {
                // Filtered values reach Accumulate one at a time, in the order given by
                // _filterOids.
                accumulator = Accumulate(accumulator, lp + *(op + j) , 1);
            }

        }
        else
        {
            long endPos = _range.EndPosition;

            accumulator = Accumulate(accumulator, (char*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

        }
        _resultColumn.Write(0, ResultAccumulator(accumulator));

        _column.EndRead();
        _resultColumn.EndWrite();
    }

    /// <summary>
    /// Reads one group of char values chunk by chunk; res must have an entry at _curGroupIndex.
    /// </summary>
    private     void ProcessGroup(char[] indexBuf, double[] res)
    {	
        double accumulator;

        InitAccumulator(out accumulator);

        long bufLen = 100000;
        long restToProcess = _curGroupLen;

        while (restToProcess > 0)
        {
            int itemsNumber = (int)Math.Min(restToProcess, bufLen);
            _column.ReadArray(_filterOids, _prevGroupValue + (_curGroupLen - restToProcess) - _startGroupValue, indexBuf, itemsNumber);
            accumulator = Accumulate(accumulator, indexBuf, 0, itemsNumber);
            restToProcess -= itemsNumber;
        }

        res[_curGroupIndex] = ResultAccumulator(accumulator);

        _prevGroupValue = _groupBuf[_curGroupIndex];
        _curGroupIndex++;
    }

    /// <summary>
    /// Processes the groups up to findGroupNum(count) out of one char buffer and leaves the cursor
    /// after the last of them.
    /// </summary>
    private     void ProcessGroups(char[] indexBuf, int count, double[]  res)
    {
        int lastGroupNum = findGroupNum(count);

        // Считываем нужное количество значений в буфер
        int remCount = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);
        _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, remCount);

        long startIndex = 0;
        // Обрабатываем буфер
        while (_curGroupIndex <= lastGroupNum) 
        {				
            _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
            _curGroupNullsCount = 0;
            double accumulator;

            InitAccumulator(out accumulator);
            accumulator = Accumulate(accumulator, indexBuf, (int)startIndex, (int)_curGroupLen);
            startIndex += _curGroupLen;

            res[_curGroupIndex] = ResultAccumulator(accumulator);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
    }


    /// <summary>
    /// Makes the pointer walk over double elements; values and results are both doubles.
    /// </summary>
    private unsafe void  process(ColumnImpl groups, double[] indexBuf, double[] res)
    {
        long endPosition = _rangeGroups.EndPosition;
        long startPosition = _rangeGroups.StartPosition;

        double accumulator;

        bool filter = (_filterOids != null);

        if (filter)
        {
            long* opLater = (long*)_filterOids.PtrRead;
            long* gLater = (long*)groups.PtrRead + endPosition +1;
            double* rl = (double*)_resultColumn.PtrRead;
            // Filter

            double* lp = (double*)_column.PtrRead;
            long* g = (long*)groups.PtrRead + startPosition;

            while (g < gLater)
            {
                _curGroupLen = *(g) - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out accumulator);

                // For a group of length zero the inner loop does not run and only the seeded
                // accumulator is stored.
                long len = _curGroupLen; double* p = lp + _prevGroupValue; long l = 0;

                for (l = 0; l < len; l++)
                {
                    long lm = *(opLater + (p - lp));
                    accumulator = Accumulate(accumulator, lp + lm, 1);
                    p++;
                }

                *rl = ResultAccumulator(accumulator);
                rl++;

                _prevGroupValue = *g;
                g++;
            }

        }
        else
        {
            // No filter
            double* lp = (double*)_column.PtrRead;
            long* g = (long*)groups.PtrRead + startPosition;
            long* gLater = (long*)groups.PtrRead + endPosition + 1;

            double* rl = (double*)_resultColumn.PtrRead;



            while ((g) < gLater)				
            {
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out accumulator);
                // The whole group is passed as one block starting at its shifted start row.
                accumulator = Accumulate(accumulator, lp + _prevGroupValue - _startGroupValue, _curGroupLen);

                *rl = ResultAccumulator(accumulator);
                rl++;

                _prevGroupValue = *g;
                g++;
            }
        }

        _resultColumn.Count = _rangeGroups.Length;
    }
    
    /// <summary>
    /// This is the double array overload; as defined here it returns acc unchanged.
    /// </summary>
    internal     virtual double  Accumulate(double acc, double[] values, int offset, int count)
    {
        return acc;
    }
    /// <summary>
    /// This is the double pointer overload; as defined here it returns acc unchanged.
    /// </summary>
    internal     unsafe virtual double  Accumulate(double acc, double* values, long count)
    {
        return acc;
    }
    
    
    
    
    
    
    /// <summary>
    /// Makes the single-result reduction over double elements.
    /// </summary>
    private unsafe void ProcessWithNoGrouping(double[] buf, double[] a)
    {
        double accumulator;

        InitAccumulator(out accumulator);

        _resultColumn.BeginWrite();

        _column.BeginRead();

        _curGroupLen = _column.Count;
        _curGroupNullsCount = 0;

        if (_filterOids != null)
        {
            long oidsNumber = _filterOids.Count;



            double* lp = (double*)_column.PtrRead;
            long* op = (long*)_filterOids.PtrRead;
            for (long j = 0; j < oidsNumber; j++)
            {
                accumulator = Accumulate(accumulator, lp + *(op + j), 1);
            }

        }
        else
        {
            long endPos = _range.EndPosition;

            // Example: with a range starting at row 10, _startGroupValue 10 and a length of 5,
            // elements 0-4 of the buffer are folded in.
            accumulator = Accumulate(accumulator, (double*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

        }
        _resultColumn.Write(0, ResultAccumulator(accumulator));

        _column.EndRead();
        _resultColumn.EndWrite();
    }

    /// <summary>
    /// Chunked aggregation of one group of double values, keeping indexBuf within 100000 entries.
    /// </summary>
    private     void ProcessGroup(double[] indexBuf, double[] res)
    {	
        double accumulator;

        InitAccumulator(out accumulator);

        long bufLen = 100000;
        long restToProcess = _curGroupLen;

        while (restToProcess > 0)
        {
            int itemsNumber = (int)Math.Min(restToProcess, bufLen);
            _column.ReadArray(_filterOids, _prevGroupValue + (_curGroupLen - restToProcess) - _startGroupValue, indexBuf, itemsNumber);
            accumulator = Accumulate(accumulator, indexBuf, 0, itemsNumber);
            restToProcess -= itemsNumber;
        }

        res[_curGroupIndex] = ResultAccumulator(accumulator);

        _prevGroupValue = _groupBuf[_curGroupIndex];
        _curGroupIndex++;
    }

    /// <summary>
    /// Aggregates a run of double groups from one bulk read, slicing the buffer in group order.
    /// </summary>
    private     void ProcessGroups(double[] indexBuf, int count, double[]  res)
    {
        int lastGroupNum = findGroupNum(count);

        // Считываем нужное количество значений в буфер
        int remCount = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);
        _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, remCount);

        long startIndex = 0;
        // Обрабатываем буфер
        while (_curGroupIndex <= lastGroupNum) 
        {				
            _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
            _curGroupNullsCount = 0;
            double accumulator;

            InitAccumulator(out accumulator);
            accumulator = Accumulate(accumulator, indexBuf, (int)startIndex, (int)_curGroupLen);
            startIndex += _curGroupLen;

            res[_curGroupIndex] = ResultAccumulator(accumulator);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
    }

    /// <summary>
    /// Makes the pointer walk over float elements; results are written as doubles.
    /// </summary>
    private unsafe void  process(ColumnImpl groups, float[] indexBuf, double[] res)
    {
        long endPosition = _rangeGroups.EndPosition;
        long startPosition = _rangeGroups.StartPosition;

        double accumulator;

        bool filter = (_filterOids != null);

        if (filter)
        {
            long* opLater = (long*)_filterOids.PtrRead;
            long* gLater = (long*)groups.PtrRead + endPosition +1;
            double* rl = (double*)_resultColumn.PtrRead;
            // Filter

            float* lp = (float*)_column.PtrRead;
            long* g = (long*)groups.PtrRead + startPosition;

            while (g < gLater)
            {
                _curGroupLen = *(g) - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out accumulator);

                // p advances once per row of the group, keeping p - lp on the filter slot of the
                // current row.
                long len = _curGroupLen; float* p = lp + _prevGroupValue; long l = 0;

                for (l = 0; l < len; l++)
                {
                    long lm = *(opLater + (p - lp));
                    accumulator = Accumulate(accumulator, lp + lm, 1);
                    p++;
                }

                *rl = ResultAccumulator(accumulator);
                rl++;

                _prevGroupValue = *g;
                g++;
            }

        }
        else
        {
            // No filter
            float* lp = (float*)_column.PtrRead;
            long* g = (long*)groups.PtrRead + startPosition;
            long* gLater = (long*)groups.PtrRead + endPosition + 1;

            double* rl = (double*)_resultColumn.PtrRead;



            while ((g) < gLater)				
            {
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out accumulator);
                // Contiguous float values are passed together with the group length as a long
                // count.
                accumulator = Accumulate(accumulator, lp + _prevGroupValue - _startGroupValue, _curGroupLen);

                *rl = ResultAccumulator(accumulator);
                rl++;

                _prevGroupValue = *g;
                g++;
            }
        }

        _resultColumn.Count = _rangeGroups.Length;
    }
    
    /// <summary>
    /// This is the float array overload; as defined here it returns acc unchanged.
    /// </summary>
    internal     virtual double  Accumulate(double acc, float[] values, int offset, int count)
    {
        return acc;
    }
    /// <summary>
    /// This is the float pointer overload; as defined here it returns acc unchanged.
    /// </summary>
    internal     unsafe virtual double  Accumulate(double acc, float* values, long count)
    {
        return acc;
    }
    
    
    
    
    
    
    /// <summary>
    /// Makes the single-result reduction over float elements, with a double result at row 0.
    /// </summary>
    private unsafe void ProcessWithNoGrouping(float[] buf, double[] a)
    {
        double accumulator;

        InitAccumulator(out accumulator);

        _resultColumn.BeginWrite();

        _column.BeginRead();

        _curGroupLen = _column.Count;
        _curGroupNullsCount = 0;

        if (_filterOids != null)
        {
            long oidsNumber = _filterOids.Count;



            float* lp = (float*)_column.PtrRead;
            long* op = (long*)_filterOids.PtrRead;
            for (long j = 0; j < oidsNumber; j++)
            {
                accumulator = Accumulate(accumulator, lp + *(op + j), 1);
            }

        }
        else
        {
            long endPos = _range.EndPosition;

            accumulator = Accumulate(accumulator, (float*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

        }
        _resultColumn.Write(0, ResultAccumulator(accumulator));

        _column.EndRead();
        _resultColumn.EndWrite();
    }

    /// <summary>
    /// Chunked aggregation of one float group into double results.
    /// </summary>
    private     void ProcessGroup(float[] indexBuf, double[] res)
    {	
        double accumulator;

        InitAccumulator(out accumulator);

        long bufLen = 100000;
        long restToProcess = _curGroupLen;

        while (restToProcess > 0)
        {
            int itemsNumber = (int)Math.Min(restToProcess, bufLen);
            _column.ReadArray(_filterOids, _prevGroupValue + (_curGroupLen - restToProcess) - _startGroupValue, indexBuf, itemsNumber);
            accumulator = Accumulate(accumulator, indexBuf, 0, itemsNumber);
            restToProcess -= itemsNumber;
        }

        res[_curGroupIndex] = ResultAccumulator(accumulator);

        _prevGroupValue = _groupBuf[_curGroupIndex];
        _curGroupIndex++;
    }

    /// <summary>
    /// Aggregates a run of float groups from a single read into indexBuf.
    /// </summary>
    private     void ProcessGroups(float[] indexBuf, int count, double[]  res)
    {
        int lastGroupNum = findGroupNum(count);

        // Считываем нужное количество значений в буфер
        int remCount = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);
        _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, remCount);

        long startIndex = 0;
        // Обрабатываем буфер
        while (_curGroupIndex <= lastGroupNum) 
        {				
            _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
            _curGroupNullsCount = 0;
            double accumulator;

            InitAccumulator(out accumulator);
            accumulator = Accumulate(accumulator, indexBuf, (int)startIndex, (int)_curGroupLen);
            startIndex += _curGroupLen;

            res[_curGroupIndex] = ResultAccumulator(accumulator);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
    }

    /// <summary>
    /// Makes the pointer walk over decimal elements, storing one double per group.
    /// </summary>
    private unsafe void  process(ColumnImpl groups, decimal[] indexBuf, double[] res)
    {
        long endPosition = _rangeGroups.EndPosition;
        long startPosition = _rangeGroups.StartPosition;

        double accumulator;

        bool filter = (_filterOids != null);

        if (filter)
        {
            long* opLater = (long*)_filterOids.PtrRead;
            long* gLater = (long*)groups.PtrRead + endPosition +1;
            double* rl = (double*)_resultColumn.PtrRead;
            // Filter

            decimal* lp = (decimal*)_column.PtrRead;
            long* g = (long*)groups.PtrRead + startPosition;

            while (g < gLater)
            {
                _curGroupLen = *(g) - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out accumulator);

                // Decimal pointers step 16 bytes per element, and p - lp still counts elements.
                long len = _curGroupLen; decimal* p = lp + _prevGroupValue; long l = 0;

                for (l = 0; l < len; l++)
                {
                    long lm = *(opLater + (p - lp));
                    accumulator = Accumulate(accumulator, lp + lm, 1);
                    p++;
                }

                *rl = ResultAccumulator(accumulator);
                rl++;

                _prevGroupValue = *g;
                g++;
            }

        }
        else
        {
            // No filter
            decimal* lp = (decimal*)_column.PtrRead;
            long* g = (long*)groups.PtrRead + startPosition;
            long* gLater = (long*)groups.PtrRead + endPosition + 1;

            double* rl = (double*)_resultColumn.PtrRead;



            while ((g) < gLater)				
            {
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out accumulator);
                accumulator = Accumulate(accumulator, lp + _prevGroupValue - _startGroupValue, _curGroupLen);

                *rl = ResultAccumulator(accumulator);
                rl++;

                _prevGroupValue = *g;
                g++;
            }
        }

        // The result count is set only after every group has been written.
        _resultColumn.Count = _rangeGroups.Length;
    }
    
    /// <summary>
    /// This is the decimal array overload; as defined here it returns acc unchanged.
    /// </summary>
    internal     virtual double  Accumulate(double acc, decimal[] values, int offset, int count)
    {
        return acc;
    }
    /// <summary>
    /// This is the decimal pointer overload; as defined here it returns acc unchanged.
    /// </summary>
    internal     unsafe virtual double  Accumulate(double acc, decimal* values, long count)
    {
        return acc;
    }
    
    
    
    
    
    
    /// <summary>
    /// Makes the single-result reduction over decimal elements.
    /// </summary>
    private unsafe void ProcessWithNoGrouping(decimal[] buf, double[] a)
    {
        double accumulator;

        InitAccumulator(out accumulator);

        _resultColumn.BeginWrite();

        _column.BeginRead();

        _curGroupLen = _column.Count;
        _curGroupNullsCount = 0;

        if (_filterOids != null)
        {
            long oidsNumber = _filterOids.Count;



            decimal* lp = (decimal*)_column.PtrRead;
            long* op = (long*)_filterOids.PtrRead;
            for (long j = 0; j < oidsNumber; j++)
            {
                accumulator = Accumulate(accumulator, lp + *(op + j), 1);
            }

        }
        else
        {
            long endPos = _range.EndPosition;

            accumulator = Accumulate(accumulator, (decimal*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

        }
        _resultColumn.Write(0, ResultAccumulator(accumulator));

        _column.EndRead();
        _resultColumn.EndWrite();
    }

    /// <summary>
    /// Chunked aggregation of one decimal group, at most 100000 values per read.
    /// </summary>
    private     void ProcessGroup(decimal[] indexBuf, double[] res)
    {	
        double accumulator;

        InitAccumulator(out accumulator);

        long bufLen = 100000;
        long restToProcess = _curGroupLen;

        while (restToProcess > 0)
        {
            int itemsNumber = (int)Math.Min(restToProcess, bufLen);
            _column.ReadArray(_filterOids, _prevGroupValue + (_curGroupLen - restToProcess) - _startGroupValue, indexBuf, itemsNumber);
            accumulator = Accumulate(accumulator, indexBuf, 0, itemsNumber);
            restToProcess -= itemsNumber;
        }

        res[_curGroupIndex] = ResultAccumulator(accumulator);

        _prevGroupValue = _groupBuf[_curGroupIndex];
        _curGroupIndex++;
    }

    /// <summary>
    /// Aggregates consecutive decimal groups from one buffer read.
    /// </summary>
    private     void ProcessGroups(decimal[] indexBuf, int count, double[]  res)
    {
        int lastGroupNum = findGroupNum(count);

        // Считываем нужное количество значений в буфер
        int remCount = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);
        _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, remCount);

        long startIndex = 0;
        // Обрабатываем буфер
        while (_curGroupIndex <= lastGroupNum) 
        {				
            _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
            _curGroupNullsCount = 0;
            double accumulator;

            InitAccumulator(out accumulator);
            accumulator = Accumulate(accumulator, indexBuf, (int)startIndex, (int)_curGroupLen);
            startIndex += _curGroupLen;

            res[_curGroupIndex] = ResultAccumulator(accumulator);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
    }



    /// <summary>
    /// Seeds a float accumulator with zero, since the unsigned literal 0u converts to 0f. The float
    /// routines below call it once per group, before any value is folded in.
    /// </summary>
    internal     virtual void  InitAccumulator(out float acc)
    {
        acc = 0u;
    }

    /// <summary>
    /// Returns the column's null value instead of acc when nulls are allowed and the null count
    /// equals the group length. Because the null count is reset to 0 for each group, an empty group
    /// with _allowNull set also yields the null value, since 0 equals 0.
    /// </summary>
    internal     virtual float ResultAccumulator(float acc)
    {
        if (_allowNull && _curGroupNullsCount == _curGroupLen)     // Если не было ненулевых значений и включен параметр AllowNulls - на выход идет значение NullValue
            return _resultColumn.NullValue.floatValue;
        else
            return acc;

    }




    /// <summary>
    /// Makes the same pointer walk as the other process overloads, but reads long elements and
    /// writes float results, so rl steps one float per group.
    /// </summary>
    private unsafe void  process(ColumnImpl groups, long[] indexBuf, float[] res)
    {
        long endPosition = _rangeGroups.EndPosition;
        long startPosition = _rangeGroups.StartPosition;

        float accumulator;

        bool filter = (_filterOids != null);

        if (filter)
        {
            long* opLater = (long*)_filterOids.PtrRead;
            long* gLater = (long*)groups.PtrRead + endPosition +1;
            float* rl = (float*)_resultColumn.PtrRead;
            // Filter

            long* lp = (long*)_column.PtrRead;
            long* g = (long*)groups.PtrRead + startPosition;

            while (g < gLater)
            {
                _curGroupLen = *(g) - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out accumulator);

                // Example: with _prevGroupValue 8 and a group of length 2, filter slots 8 and 9
                // supply the oids of the two long values read.
                long len = _curGroupLen; long* p = lp + _prevGroupValue; long l = 0;

                for (l = 0; l < len; l++)
                {
                    long lm = *(opLater + (p - lp));
                    accumulator = Accumulate(accumulator, lp + lm, 1);
                    p++;
                }

                *rl = ResultAccumulator(accumulator);
                rl++;

                _prevGroupValue = *g;
                g++;
            }

        }
        else
        {
            // No filter
            long* lp = (long*)_column.PtrRead;
            long* g = (long*)groups.PtrRead + startPosition;
            long* gLater = (long*)groups.PtrRead + endPosition + 1;

            float* rl = (float*)_resultColumn.PtrRead;



            while ((g) < gLater)				
            {
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out accumulator);
                // Contiguous long values go to the float accumulator in one call per group.
                accumulator = Accumulate(accumulator, lp + _prevGroupValue - _startGroupValue, _curGroupLen);

                *rl = ResultAccumulator(accumulator);
                rl++;

                _prevGroupValue = *g;
                g++;
            }
        }

        // Count equals the number of float results written.
        _resultColumn.Count = _rangeGroups.Length;
    }

    /// <summary>
    /// This is the long array overload returning a float accumulator; as defined here it returns
    /// acc unchanged.
    /// </summary>
    internal     virtual float  Accumulate(float acc, long[] values, int offset, int count)
    {
        return acc;
    }
    /// <summary>
    /// This is the long pointer overload returning a float accumulator; as defined here it returns
    /// acc unchanged.
    /// </summary>
    internal     unsafe virtual float  Accumulate(float acc, long* values, long count)
    {
        return acc;
    }
    
    
    
    
    
    
    /// <summary>
    /// Reduces long values to a single float result written at row 0, using the float
    /// InitAccumulator and ResultAccumulator above.
    /// </summary>
    private unsafe void ProcessWithNoGrouping(long[] buf, float[] a)
    {
        float accumulator;

        InitAccumulator(out accumulator);

        _resultColumn.BeginWrite();

        _column.BeginRead();

        _curGroupLen = _column.Count;
        _curGroupNullsCount = 0;

        if (_filterOids != null)
        {
            long oidsNumber = _filterOids.Count;
            long* lp = (long*)_column.PtrRead;
            long* op = (long*)_filterOids.PtrRead;
            for (long j = 0; j < oidsNumber; j++)
            {
                accumulator = Accumulate(accumulator, lp + *(op + j), 1);
            }

        }
        else
        {
            long endPos = _range.EndPosition;
            accumulator = Accumulate(accumulator, (long*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

        }
        _resultColumn.Write(0, ResultAccumulator(accumulator));

        _column.EndRead();
        _resultColumn.EndWrite();
    }

    /// <summary>
    /// Aggregates one group of long values chunk by chunk into a float result slot.
    /// </summary>
    private     void ProcessGroup(long[] indexBuf, float[] res)
    {	
        float accumulator;

        InitAccumulator(out accumulator);

        long bufLen = 100000;
        long restToProcess = _curGroupLen;

        while (restToProcess > 0)
        {
            int itemsNumber = (int)Math.Min(restToProcess, bufLen);
            _column.ReadArray(_filterOids, _prevGroupValue + (_curGroupLen - restToProcess) - _startGroupValue, indexBuf, itemsNumber);
            accumulator = Accumulate(accumulator, indexBuf, 0, itemsNumber);
            restToProcess -= itemsNumber;
        }

        res[_curGroupIndex] = ResultAccumulator(accumulator);

        _prevGroupValue = _groupBuf[_curGroupIndex];
        _curGroupIndex++;
    }

    /// <summary>
    /// Aggregates a run of long groups into float results from a single read into indexBuf.
    /// </summary>
    private     void ProcessGroups(long[] indexBuf, int count, float[]  res)
    {
        int lastGroupNum = findGroupNum(count);

        // Считываем нужное количество значений в буфер
        int remCount = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);
        _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, remCount);

        long startIndex = 0;
        // Обрабатываем буфер
        while (_curGroupIndex <= lastGroupNum) 
        {				
            _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
            _curGroupNullsCount = 0;
            float accumulator;

            InitAccumulator(out accumulator);
            accumulator = Accumulate(accumulator, indexBuf, (int)startIndex, (int)_curGroupLen);
            startIndex += _curGroupLen;

            res[_curGroupIndex] = ResultAccumulator(accumulator);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
    }
    
    }
}
