/*
 * Produces a float result column from a float column and a double column, reading both block by
 * block, up to 100000 rows at a time, and writing Op's output for each block.
 */
using System;

namespace C1.DataEngine
{
	partial class BinaryOperation
	{
		private void process(float[] col1, double[] col2, float[] res)
		{
			bool filter = _filterOids != null;
			long colStart1 = ((!filter) && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
			long colStart2 = ((!filter) && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
			bool isFull1 = (!filter) || _columns[0].Count == _filterOids.Count;
			bool isFull2 = (!filter) || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; i += 100000)
			{
				var length = (int)Math.Min(_resLength - i, 100000);
				if (isFull1)
					_columns[0].ReadArray(i + colStart1, col1, length);
				else
					_columns[0].ReadArray(_filterOids, i, col1, length);
				if (isFull2)
					_columns[1].ReadArray(i + colStart2, col2, length);
				else
					_columns[1].ReadArray(_filterOids, i, col2, length);
				Op(col1, col2, res, length);
				// The result buffer is written only up to length, so stale entries left from a
				// larger earlier block are never stored.
				_resultColumn.WriteArray(i, res, length);
			}
		}
		
		internal virtual void Op(float[] col1, double[] col2, float[] res, int count)
		{
		}
	}
}
