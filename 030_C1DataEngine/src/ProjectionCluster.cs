using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataEngine
{
	/// <summary>
	/// This class implements the algorithms from the "Cache-Conscious Radix-Decluster Projections" paper and their application in the scope of 
	/// a Cluster-Projection operator, that allows for cache efficient projection of data after a clustered join. A Cluster-Projection operator
	/// performs a radix-cluster and radix-decluster step from which the outer and inner fields are projected. In particular, the algorithms
	/// implemented in this class are the "Simple-RadixCluster", "Partitioned-RadixCluster" and "RadixDecluster".
	/// </summary>
	internal class ProjectionCluster
	{
		/// <summary>
		/// CacheSize is in bytes when it divides by tupleSize, but in ClusterDecluster it is used
		/// as an element count for long buffers, so each such buffer holds 655360 longs.
		/// </summary>
		private static int CacheSize = 655360; // 5 * 128 * 1024
		/// <summary>
		/// Each decluster window covers this many result positions; every window rescans the
		/// clustered positions from the start, so fewer windows means fewer full passes.
		/// </summary>
		private static int WindowSize = 327680;
		private string _tableOuter;
		private string _tableInner;
		private long _countOuter;
		private long _countInner;
		private Column _colOidOuter;
		private Column _colOidInner;
		private List<Column> _colsOuter;
		private List<Column> _colsInner;
		private Column _colClusteredOuter;
		private Column _colClusteredInner;
		// various buffers to assist in RadixCluster
		private Column _colBuffer;
		private Column _colOtherBuffer;
		private Column _colBorders;
		private Column _colNewBorders;

		/// <summary>
		/// Construct a new ProjectionCluster object by specifying outer and inner Columns, as well
		/// as columns to be projected from the outer and inner table. If the outer or inner table
		/// is not needed, the object may be constructed with null columns and lists for the corresponding
		/// arguments.
		/// </summary>
		/// <param name="colOidOuter">Outer Column</param>
		/// <param name="colOidInner">Inner Column</param>
		/// <param name="colsOuter">Columns to be projected from Outer table</param>
		/// <param name="colsInner">Columns to be projected from Inner table</param>
		public ProjectionCluster(Column colOidOuter, Column colOidInner, IEnumerable<Column> colsOuter, IEnumerable<Column> colsInner)
		{
			if (colOidOuter != null)
			{
				_colOidOuter = colOidOuter;
				_colsOuter = new List<Column>(colsOuter);
				_tableOuter = colOidOuter.Table;
				_countOuter = _colsOuter[0].Count;
				_colClusteredOuter = new Column("", typeof(long), "", 800000000L, null);
			}
			if (colOidInner != null)
			{
				_colOidInner = colOidInner;
				_colsInner = new List<Column>(colsInner);
				_tableInner = colOidInner.Table;
				_countInner = _colsInner[0].Count;
				if (colOidOuter != null)
					_colClusteredInner = new Column("", typeof(long), "", 800000000L, null);
				else
					_colClusteredInner = _colOidInner;
			}

			_colBuffer = new Column("", typeof(long), "", 800000000L, null);
			_colOtherBuffer = new Column("", typeof(long), "", 800000000L, null);
			_colBorders = new Column("", typeof(long), "", 800000000L, null);
			_colNewBorders = new Column("", typeof(long), "", 800000000L, null);
		}
		
		/// <summary>
		/// The implementation of the radix-cluster algorithm. "Applies" inplace a single radix-cluster on the supplied column.
		/// </summary>
		/// <param name="isOuter">True if performing a radix-cluster on the outer field, false if on the inner field.</param>
		/// <param name="col">Current oid column off which to derive values.</param>
		/// <param name="colClustered">New oid column, equally sized to the current column.</param>
		/// <param name="colOther">If multipass, the new radix-cluster for a multipass iteration is performed using the current oid column
		/// and colOtherClustered is filled with the new oids. Once we are back at pass 1, in the end, colClustered should
		/// contain new oids and colOther should contain the synchronized (pos,radix) column, which will be used to synchronously
		/// sort the other field in Decluster.
		/// </param>
		/// <param name="colOtherClustered"></param>
		private void RadixCluster(bool isOuter, ref Column col, ref Column colClustered, ref Column colOther, ref Column colOtherClustered)
		{
			// see SIGMOD06_Partitioned_Probing.pdf pp12-14

			int numBits;
			int numPasses;
			List<Column> cols = isOuter ? _colsOuter : _colsInner;
			long countOid = isOuter ? _colOidOuter.Count : _colOidInner.Count;
			long count = cols[0].Count;

			int tupleSize = cols.Sum(c => System.Runtime.InteropServices.Marshal.SizeOf(c.Type)) + System.Runtime.InteropServices.Marshal.SizeOf(typeof(long));
			// Bits needed so that each cluster's tuples fit in CacheSize: 1 + log2(count) -
			// log2(CacheSize / tupleSize). For example, count 1,000,000 and tupleSize 16 give
			// ceil(1 + 19.93 - 15.32) = 6.
			int bits = Convert.ToInt32(Math.Ceiling( 1d + Math.Log((double)count, 2d) - Math.Log((double)(CacheSize / tupleSize), 2d) ));
			if (bits < 1) bits = 1;

			// Number of bits that span every oid value; passes run from the top bit down to bit
			// numPasses.
			numBits = Convert.ToInt32(Math.Ceiling(Math.Log(countOid, 2d)));
			// numBits - bits is the lowest bit still split, so only the top 'bits' bits get
			// clustered.
			numPasses = numBits - bits;

			// Input and output must be distinct columns, because each pass reads one while writing
			// the other.
			if (col == colClustered)
				colClustered = new Column("", typeof(long), "", 800000000L, null);

			Column currentCol = col;
			Column colOtherCurrent = colOther;
			Column colTmp;

			long size = col.Count;
			
			// The border list starts as a single cluster that ends at size; each pass doubles the
			// number of entries.
			_colBorders.Clear();
			_colBorders.BeginWrite(false);
			_colBorders.Write(0, size);
			_colBorders.EndWrite(true);

			_colBuffer.Count = size;
			colClustered.Count = size;

			const int numValues = 100000;
			long[] buffer1 = new long[numValues];
			long[] buffer2 = new long[numValues];
			long[] buffer3 = new long[numValues];
			long[] bufferO1 = null;
			long[] bufferO2 = null;
			long[] bufferO3 = null;

			if (colOther != null)
			{
				bufferO1 = new long[numValues];
				bufferO2 = new long[numValues];
				bufferO3 = new long[numValues];
			}

			// Each iteration splits every current cluster on bit i, putting the zeros first and
			// then the ones, in a stable order.
			for (int i = numBits - 1; i >= numPasses; i--)
			{
				// Swap input/output columns after every iteration but the first
				if (i != numBits - 1)
				{
					// On the first swap a fresh column replaces the caller's input, so the input
					// is never overwritten by later passes.
					if (currentCol == col)
					{
						currentCol = new Column("", typeof(long), "", 800000000L, null);
						if (colOther != null)
							colOtherCurrent = new Column("", typeof(long), "", 800000000L, null);
					}
					colTmp = colClustered;
					colClustered = currentCol;
					currentCol = colTmp;
					colTmp = colOtherClustered;
					colOtherClustered = colOtherCurrent;
					colOtherCurrent = colTmp;
				}

				currentCol.BeginRead(true);
				_colBorders.BeginRead(true);
				colClustered.BeginWrite();
				_colBuffer.BeginWrite();
				_colNewBorders.BeginWrite(true);
				if (colOther != null)
				{
					colOtherCurrent.BeginRead(true);
					colOtherClustered.BeginWrite();
					_colOtherBuffer.BeginWrite();
				}

				// 1 << i is evaluated as an int, so for i of 31 or more the mask is not the
				// intended bit.
				long test = 1 << i;
				long currentPosition = 0;
				_colNewBorders.Clear();
				for (long b = 0; b < _colBorders.Count; b++)
				{
					long end;
					// Border entries are exclusive end positions, so subtracting one gives the
					// last index in the cluster.
					end = (long)_colBorders.Read(b, out end) - 1;

					long start2 = currentPosition;
					long countBuffer1 = 0;
					long countBuffer2 = 0;
					while (start2 <= end)
					{
						int numToRead = (int)Math.Min(numValues, end + 1 - start2);
						currentCol.ReadArray(start2, buffer1, numToRead);
						if (colOther != null)
							colOtherCurrent.ReadArray(start2, bufferO1, numToRead);

						int k = 0;
						int k2 = 0;
						for (int l = 0; l < numToRead; l++)
						{
							long value = buffer1[l];
							long otherValue = colOther == null? 0 : bufferO1[l];

							if ((test & value) == 0)
							{
								buffer2[k] = value;
								if (colOther != null)
									bufferO2[k] = otherValue;
								k++;
							}
							else
							{
								buffer3[k2] = value;
								if (colOther != null)
									bufferO3[k2] = otherValue;
								k2++;
							}
						}

						// Zero-bit values go straight into place; one-bit values are staged in
						// _colBuffer and appended after all the zeros of this cluster.
						colClustered.WriteArray(currentPosition + countBuffer1, buffer2, k);
						_colBuffer.WriteArray(countBuffer2, buffer3, k2);
						if (colOther != null)
						{
							colOtherClustered.WriteArray(currentPosition + countBuffer1, bufferO2, k);
							_colOtherBuffer.WriteArray(countBuffer2, bufferO3, k2);
						}
						
						countBuffer1 += k;
						countBuffer2 += k2;
						start2 += numToRead;
					}
					
					_colBuffer.CopyTo(colClustered, 0, currentPosition + countBuffer1, countBuffer2);
					if (colOther != null)
						_colOtherBuffer.CopyTo(colOtherClustered, 0, currentPosition + countBuffer1, countBuffer2);

					// Each old cluster yields two new borders: the end of its zero half and the
					// end of its one half.
					_colNewBorders.Write(2*b, currentPosition + countBuffer1);
					_colNewBorders.Write(2*b+1, end + 1);

					currentPosition += countBuffer1 + countBuffer2;
				}

				currentCol.EndRead(true);
				_colBorders.EndRead(true);
				colClustered.EndWrite(true);
				_colBuffer.EndWrite(true);
				_colNewBorders.EndWrite(true);
				if (colOther != null)
				{
					colOtherCurrent.EndRead(true);
					colOtherClustered.EndWrite(true);
				}

				// Swap the cluster borders before the next pass
				colTmp = _colBorders;
				_colBorders = _colNewBorders;
				_colNewBorders = colTmp;
			}
		}

		/// <summary>
		/// Builds the column 0..count-1. Clustering it alongside the inner oids records where each
		/// value came from, which Decluster uses as the target position.
		/// </summary>
		private static Column createPositionalColumn(long count)
		{
			Column col = new Column("", typeof(long), "", 800000000L, null);
			col.BeginWrite();

			long[] res = new long[100000];

			long start = 0;
			while (start < count)
			{
				int numToWrite = (int)Math.Min(100000, count - start);
				long end = start + numToWrite - 1;
				for (long i = start; i <= end; i++)
					res[i - start] = i;
				col.WriteArray(start, res, numToWrite);
				start += numToWrite;
			}

			col.EndWrite();
			return col;
		}

		/// <summary>
		/// Gathers srcColumns[i][oid] for every oid in order, so the output follows the order of
		/// oidColumn. The output columns are typed long whatever the source type.
		/// </summary>
		private static List<Column> project(Column oidColumn, IList<Column> srcColumns)
		{
			int numColumns = srcColumns.Count;
			List<Column> destColumns = new List<Column>();
			if (numColumns == 0)
				return destColumns;

			long count = oidColumn.Count;

			const int fetchWindowSize = 100000;

			oidColumn.BeginRead();

			for (int i = 0; i < numColumns; i++)
			{
				Column destColumn = new Column("", typeof(long), "", 800000000L, null);
				destColumns.Add(destColumn);
				srcColumns[i].BeginRead();
				destColumn.BeginWrite();
			}

			long[] srcOids = new long[fetchWindowSize];
			long pos = 0;
			while (pos < count)
			{
				int numScalars = (int)Math.Min((long)fetchWindowSize, count - pos);
				oidColumn.ReadArray(pos, srcOids, numScalars);
				for (int i = 0; i < numColumns; i++)
				{
					for (int j = 0; j < numScalars; j++)
					{
						long val;
						val = srcColumns[i].Read(srcOids[j], out val);
						destColumns[i].Write(pos + j, val);
					}
				}
				pos += numScalars;
			}

			oidColumn.EndRead();
			for (int i = 0; i < numColumns; i++)
			{
				srcColumns[i].EndRead();
				destColumns[i].EndWrite();
			}

			return destColumns;
		}

		public List<Column> RadixCluster()
		{
			Column dummy1 = null;
			Column dummy2 = null;

			// No companion column is given, so only the outer oids are clustered.
			RadixCluster(true, ref _colOidOuter, ref _colClusteredOuter, ref dummy1, ref dummy2);

			return project(_colClusteredOuter, _colsOuter);
		}

		/// <summary>
		/// This operation merges oid-Column and join-Index. Upon completion result-Column contains matching oids and join-Column is sorted in an order "implied"
		/// by oid-Column. If join-Column is smaller in length than oid-Column then surplus oids are just dropped.
		/// </summary>
		public List<Column> ClusterDecluster()
		{
			List<Column> resultColumns;
			
			// Do a RadixCluster on the outer column (oid column)
			if (_colOidOuter != null)
			{
				// The inner oids are clustered in step with the outer oids, keeping the join pairs
				// aligned.
				RadixCluster(true, ref _colOidOuter, ref _colClusteredOuter, ref _colOidInner, ref _colClusteredInner);
				resultColumns = project(_colClusteredOuter, _colsOuter);
			}
			else
				resultColumns = new List<Column>();

			// Set up the positional column for coclustering the inner column with the positional column
			Column colPositional = createPositionalColumn(_colClusteredInner.Count);
			Column colOtherClusteredInner = new Column("", typeof(long), "", 800000000L, null);

			Column colCoClustered = new Column("", typeof(long), "", 800000000L, null);

			// RadixCluster current inner column
			RadixCluster(false, ref _colClusteredInner, ref colCoClustered, ref colPositional, ref colOtherClusteredInner);

			List<Column> cols2ndCluster = project(colCoClustered, _colsInner);

			long[] buffer = new long[CacheSize];
			List<long[]> cache = new List<long[]>();
			List<Column> placedCols = new List<Column>();
			for (int i = 0; i < _colsInner.Count; i++)
			{
				Column column = new Column("", typeof(long), "", 800000000L, null);
				placedCols.Add(column);
				cols2ndCluster[i].BeginRead();
				column.BeginWrite();
				cache.Add(new long[CacheSize]);
			}

			long count = colOtherClusteredInner.Count;
			colOtherClusteredInner.BeginRead();
			_colBorders.BeginRead();

			long non_accessed = 0;
			long windowStart = 0;
			while (windowStart < count)
			{
				// Decluster handles result positions in windows, so writes stay within a bounded
				// range of the target columns.
				long windowEnd = Math.Min(windowStart + WindowSize - 1, count - 1);
				
				// Counts the positions in this window still unfilled, so the scan can stop early
				// once all have been written.
				non_accessed = windowEnd - windowStart + 1;

				long start2 = 0;
				for (long i = 0; i < _colBorders.Count; i++)
				{
					if (non_accessed <= 0)
						break;

					long end;
					end = (long)_colBorders.Read(i, out end) - 1;

					long start3 = start2;
					while (start3 <= end)
					{
						int numToRead = (int)Math.Min((long)CacheSize, end + 1 - start3);
						colOtherClusteredInner.ReadArray(start3, buffer, numToRead);

						for (int j = 0; j < placedCols.Count; j++)
							cols2ndCluster[j].ReadArray(start3, cache[j], numToRead);

						for (int j = 0; j < numToRead; j++)
						{
							long floatPos = buffer[j];

							// Within a cluster the positions ascend, so the first one past
							// windowEnd means the rest of that chunk belongs to later windows.
							if (floatPos >= windowStart)
							{
								if (floatPos > windowEnd)
									break;

								for (int l = 0; l < placedCols.Count; l++)
									placedCols[l].Write(floatPos, cache[l][j]);

								non_accessed--;
								if (non_accessed == 0)
									break;
							}
						}
						start3 += numToRead;
					}

					if (non_accessed == 0)
						break;

					// The next cluster begins right after this border; start2 follows the cluster
					// ends so each cluster is read from its own start.
					start2 = end + 1;
				}

				windowStart += WindowSize;
			}

			colOtherClusteredInner.EndRead();
			_colBorders.EndRead();
			for (int i = 0; i < placedCols.Count; i++)
				placedCols[i].EndWrite();

			resultColumns.AddRange(placedCols);
			return resultColumns;
		}
	}
}
