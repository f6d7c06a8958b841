/*
 * Derives an sbyte result column from a float column and a double column, processing blocks of up
 * to 100000 rows in which both inputs are read before Op and the write.
 */
using System;

namespace C1.DataEngine
{
	partial class BinaryOperation
	{
		private void process(float[] col1, double[] col2, sbyte[] res)
		{
			bool filter = _filterOids != null;
			// When a filter is present, colStart is always 0, because filtered rows are addressed
			// by their position in the oid list rather than by the range.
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
				_resultColumn.WriteArray(i, res, length);
			}
		}
		
		internal virtual void Op(float[] col1, double[] col2, sbyte[] res, int count)
		{
		}
	}
}
