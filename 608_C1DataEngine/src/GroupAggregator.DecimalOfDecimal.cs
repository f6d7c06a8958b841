/*
 * Computes decimal aggregates over float and decimal source columns, either one value for a whole
 * range or one value per group. Group ends come from positionBuffer or a column of long end
 * positions, and baseOffset always holds where the current group starts. Each loop step resets the
 * accumulator, folds the group's values through a virtual Accumulate, stores the ResultAccumulator
 * output, then advances baseOffset to that group's end. When _filterOids is set, values are
 * reached through its row indices instead of directly. Every loop stops early once _cancelled is
 * set.
 */
using System;
using System.Linq;

namespace C1.DataEngine
{
	#region ** ThreadCalculators

	/// <summary>
	/// Provide support for group and global aggregates
	/// </summary>
	internal partial class GroupAggregator : BaseGroupOperation
	{
		#region ** float
		/// <summary>
		/// Aggregates the single group at m_resultStart, reading it in chunks of at most 100000
		/// values so the buffer stays bounded; for m_totalCount 250000, chunks are 100000, 100000
		/// and 50000.
		/// </summary>
		void ThreadAggregate(float[] array, decimal[] result)
		{
			decimal accumulator;
			InitAccumulator(out accumulator);
			long position = 0;
			while (position < m_totalCount && !_cancelled)
			{
				int count = (int)Math.Min(m_totalCount - position, 100000L);
				sourceColumn.ReadArray(_filterOids, baseOffset + position - startOffset, array, count);
				accumulator = Accumulate(accumulator, array, 0, count);
				position += count;
			}
			result[m_resultStart] = ResultAccumulator(accumulator);
			baseOffset = positionBuffer[m_resultStart];
			m_resultStart++;
		}

		/// <summary>
		/// Reads every group up to this thread's end index in one call, then slices the buffer per
		/// group; with baseOffset 0 and ends [3, 7], groups span positions 0–2 and 3–6.
		/// </summary>
		void ThreadAggregate(float[] array, int threadId, decimal[] result)
		{
			int endIndex = FindEndIndex(threadId); 
			int totalCount = (int)(positionBuffer[endIndex] - baseOffset);
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, array, totalCount);

			long position = 0;
			while (m_resultStart <= endIndex && !_cancelled)
			{
				m_totalCount = positionBuffer[m_resultStart] - baseOffset;
				m_resultStart_position = 0;
				InitAccumulator(out var accumulator);
				accumulator = Accumulate(accumulator, array, (int)position, (int)m_totalCount);
				position += m_totalCount;
				result[m_resultStart] = ResultAccumulator(accumulator);
				baseOffset = positionBuffer[m_resultStart];
				m_resultStart++;
			}
		}
		#endregion

		#region ** decimal
		/// <summary>
		/// Each long in col is a group end position, so alterPtr points one entry past EndPosition
		/// and makes that end inclusive.
		/// </summary>
		unsafe void ThreadAggregate(ColumnImpl col, decimal[] result, decimal[] decResult)
		{
			bool con = (_filterOids != null);

			long* indexPtr = !con ? null : (long*)_filterOids.PtrRead;
			long* alterPtr = (long*)((byte*)col.PtrRead + (resultRange.EndPosition * 8) + 8);
			decimal* resultPtr = (decimal*)_resultColumn.PtrRead;
			decimal accumulator;
			decimal* data;
			data = (decimal*)sourceColumn.PtrRead;
			long* startPtr = (long*)((byte*)col.PtrRead + (resultRange.StartPosition * 8));
			for (; startPtr < alterPtr && !_cancelled; ++startPtr)
			{
				m_totalCount = (*startPtr) - baseOffset;
				m_resultStart_position = 0;
				InitAccumulator(out accumulator);
				if (con)
				{
					// With a filter, each row is looked up through its index and folded in one
					// value at a time.
					for (int i = 0; i < m_totalCount && !_cancelled; ++i)
					{
						accumulator = Accumulate(accumulator, (decimal*)(data + indexPtr[baseOffset - startOffset + i]), 1);
					}
				}
				else
				{
					accumulator = Accumulate(accumulator, (decimal*)(data + (baseOffset - startOffset)), m_totalCount);
				}
				*resultPtr++ = ResultAccumulator(accumulator);

				// The next group starts where this one ended.
				baseOffset = *startPtr;
			}
			_resultColumn.Count = resultRange.Length;
		}
		/// <summary>
		/// Returns the accumulator unchanged here; a derived class can override it to fold values.
		/// </summary>
		internal virtual decimal Accumulate(decimal accumulator, decimal[] item, int index, int count)
		{
			return accumulator;
		}
		internal virtual unsafe decimal Accumulate(decimal accumulator, decimal* array, long count)
		{
			return accumulator;
		}

		/// <summary>
		/// Folds one value over the whole range and writes it at result index 0.
		/// </summary>
		unsafe void GlobalAggregate(decimal[] array, decimal[] result)
		{
			decimal accumulator;
			InitAccumulator(out accumulator);
			_resultColumn.BeginWrite();
			sourceColumn.BeginRead();
			m_totalCount = sourceColumn.Count;
			m_resultStart_position = 0;
			bool con = (_filterOids != null);
			if (con)
			{
				long* indexPtr = (long*)_filterOids.PtrRead;
				decimal* startPtr = (decimal*)sourceColumn.PtrRead;

				for (long j = 0; j < _filterOids.Count && !_cancelled; j++)
				{
					accumulator = Accumulate(accumulator, (decimal*)(startPtr + indexPtr[j]), 1);
				}
			}
			else
			{
				// Decimals are 16 bytes, so the range start, shifted back by startOffset, is
				// converted to a byte offset.
				accumulator = Accumulate(accumulator, (decimal*)((byte*)sourceColumn.PtrRead + (_range.StartPosition * 16) - (startOffset * 16)), _range.Length);
			}
			_resultColumn.Write(0, ResultAccumulator(accumulator));
			// The read and write sections end in the reverse order they began.
			sourceColumn.EndRead();
			_resultColumn.EndWrite();
		}
		#endregion

		#region ** MultiThread
		/// <summary>
		/// Same chunked single-group pass as the float version, on decimal data.
		/// </summary>
		void ThreadAggregate(decimal[] array, decimal[] result)
		{
			decimal accumulator;
			InitAccumulator(out accumulator);
			long position = 0;
			while (position < m_totalCount && !_cancelled)
			{
				int count = (int)Math.Min(m_totalCount - position, 100000L);
				sourceColumn.ReadArray(_filterOids, baseOffset + position - startOffset, array, count);
				accumulator = Accumulate(accumulator, array, 0, count);
				position += count;
			}
			result[m_resultStart] = ResultAccumulator(accumulator);
			baseOffset = positionBuffer[m_resultStart];
			m_resultStart++;
		}

		/// <summary>
		/// Same per-thread slicing as the float version, on decimal data.
		/// </summary>
		void ThreadAggregate(decimal[] array, int threadId, decimal[] result)
		{
			int endIndex = FindEndIndex(threadId);
			int totalCount = (int)(positionBuffer[endIndex] - baseOffset);
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, array, totalCount);

			long position = 0;
			while (m_resultStart <= endIndex && !_cancelled)
			{
				m_totalCount = positionBuffer[m_resultStart] - baseOffset;
				m_resultStart_position = 0;
				InitAccumulator(out var accumulator);
				accumulator = Accumulate(accumulator, array, (int)position, (int)m_totalCount);
				position += m_totalCount;
				result[m_resultStart] = ResultAccumulator(accumulator);
				baseOffset = positionBuffer[m_resultStart];
				m_resultStart++;
			}
		}

		#endregion
	}
	#endregion
}
