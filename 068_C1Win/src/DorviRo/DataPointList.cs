/*
 * Splits an array of DataPoint values into DataPoint[] blocks stored as this list's elements.
 * Points whose j() or i() value counts as missing (NaN, infinity or equal to missingValue) are
 * dropped, cut at, or patched with a(0). The optional indexBlocks and flagBlocks lists run
 * parallel to the blocks, and entry k gives block k's source indexes and patched flags.
 * Constructors taking splitGaps run CompactSegments at once, so flag tracking enabled later
 * applies only to blocks built afterwards.
 */
using System;
using System.Collections;

namespace C1.Win.DorviRo
{
	[System.Reflection.DefaultMemberAttribute("Item")]
	internal class DataPointList : System.Collections.ArrayList
	{
		/// <summary>
		/// Compared by equality in IsMissingValue; since NaN never equals anything, only NaN and
		/// infinities count as missing until this is set.
		/// </summary>
		private double missingValue = double.NaN;
		/// <summary>
		/// Read only by CompactSegments, which builds nothing when it is null or empty.
		/// </summary>
		private DataPoint[] sourcePoints = null;
		/// <summary>
		/// When this or keepInvalid is set, CompactSegments builds a single block with missing
		/// points removed; when both are clear it cuts runs at them.
		/// </summary>
		private bool splitOnGaps = false;
		/// <summary>
		/// In the single-block path, keeps points whose i() value is missing, calling a(0) on them
		/// and setting their flag.
		/// </summary>
		private bool keepInvalid = false;
		/// <summary>
		/// In the run-cutting path, a missing i() value does not end a run; AppendRange patches and
		/// flags such points.
		/// </summary>
		private bool skipInvalid = false;
		private ArrayList indexBlocks = null;
		private ArrayList flagBlocks = null;

		/// <summary>
		/// Builds no blocks; CompactSegments must be called to fill the list.
		/// </summary>
		internal DataPointList(double missing, DataPoint[] points)
		{
			missingValue = missing;
			sourcePoints = points;
		}

		internal DataPointList(double missing, DataPoint[] points, bool splitGaps)
		{
			missingValue = missing;
			sourcePoints = points;
			splitOnGaps = splitGaps;
			CompactSegments();
		}
		/// <summary>
		/// trackIndexes decides whether indexBlocks exists before compaction, so index arrays are
		/// recorded for the blocks built here.
		/// </summary>
		internal DataPointList(double missing, DataPoint[] points, bool splitGaps, bool trackIndexes)
		{
			missingValue = missing;
			sourcePoints = points;
			splitOnGaps = splitGaps;
			if (trackIndexes)
			{
				indexBlocks = new ArrayList();
			}
			else
			{
				indexBlocks = null;
			}
			CompactSegments();
		}

		/// <summary>
		/// ArrayList.IndexOf finds the block with Equals, so the block instance held by this list
		/// must be passed. Index tracking must have been on when that block was built.
		/// </summary>
		internal int[] GetIndexesFor(DataPoint[] block)
		{
			int position = IndexOf(block);
			int[] indexes = (int[])indexBlocks[position];
			return indexes;
		}

		/// <summary>
		/// Maps a position within a block to its source index; in a block built from source indexes
		/// 4 to 6, index 1 gives 5.
		/// </summary>
		internal int GetIndexAt(DataPoint[] block, int index)
		{
			int[] indexes = GetIndexesFor(block);
			return indexes[index];
		}

		internal bool[] GetFlagsAt(int index)
		{
			if (flagBlocks != null)
			{
				return (bool[])flagBlocks[index];
			}
			return null;
		}

		/// <summary>
		/// With missingValue -1, NaN, infinities and -1 are missing, while 0 is not.
		/// </summary>
		internal bool IsMissingValue(double value)
		{
			return double.IsNaN(value) || double.IsInfinity(value) || value == missingValue;
		}
		internal bool GetSplitOnGaps()
		{
			return splitOnGaps;
		}

		internal void SetSplitOnGaps(bool value)
		{
			splitOnGaps = value;
		}

		internal bool GetSkipInvalid()
		{
			return skipInvalid;
		}

		internal bool HasIndexBlocks()
		{
			return indexBlocks != null;
		}
		internal void SetSkipInvalid(bool value)
		{
			skipInvalid = value;
		}

		internal bool GetKeepInvalid()
		{
			return keepInvalid;
		}

		internal void SetKeepInvalid(bool value)
		{
			keepInvalid = value;
		}
		/// <summary>
		/// Acts as a setter: true creates an empty list if there is none, and false discards any
		/// recorded index arrays.
		/// </summary>
		internal void HasIndexBlocks(bool value)
		{
			if (value == true)
			{
				if (indexBlocks == null)
				{
					indexBlocks = new System.Collections.ArrayList();
				}
			}
			else
			{
				if (indexBlocks != null)
				{
					indexBlocks = null;
				}
			}
		}
		internal bool HasFlagBlocks()
		{
			return flagBlocks != null;
		}

		/// <summary>
		/// Same setter pattern as HasIndexBlocks(bool), for the per-block patched flags.
		/// </summary>
		internal void HasFlagBlocks(bool value)
		{
			if (value == true)
			{
				if (flagBlocks == null)
				{
					flagBlocks = new System.Collections.ArrayList();
				}
			}
			else
			{
				if (flagBlocks != null)
				{
					flagBlocks = null;
				}
			}
		}

		internal double GetMissingValue()
		{
			return missingValue;
		}

		internal void SetMissingValue(double value)
		{
			missingValue = value;
		}

		public DataPoint[] GetBlock(int index)
		{
			return (DataPoint[])this[index];
		}

		/// <summary>
		/// Copies source[start] to source[end - 1] into a new block and appends it, along with
		/// matching index and flag entries when those lists are on. For start 2 and end 5 it copies
		/// three points with indexes 2, 3 and 4.
		/// </summary>
		internal void AppendRange(int start, int end, DataPoint[] source)
		{
			int length = end - start;
			DataPoint[] block = (DataPoint[])System.Array.CreateInstance(typeof(DataPoint), length);

			bool[] flags = null;
			if (flagBlocks != null)
			{
				flags = (bool[])System.Array.CreateInstance(typeof(bool), length);
				flags.Initialize();

			}
			if (HasIndexBlocks())
			{
				int[] indexes = (int[])System.Array.CreateInstance(typeof(int), length);
				for (int index = 0; index < length; index++)
				{
					indexes[index] = start + index;
					block[index] = source[start + index];
					// With skipInvalid, a point whose i() value is missing stays in the block,
					// gets a(0) called on it, and has its flag set.
					if (skipInvalid && this.IsMissingValue(block[index].i()))
					{
						block[index].a(0);
						if (flags != null)
						{
							flags[index] = true;
						}
					}
				}
				indexBlocks.Add(indexes);
			}
			else
			{
				for (int index = 0; index < length; index++)
				{
					block[index] = source[start + index];
					if (skipInvalid && this.IsMissingValue(block[index].i()))
					{
						block[index].a(0);
						if (flags != null)
						{
							flags[index] = true;
						}
					}
				}
			}
			this.Add(block);
			if (flagBlocks != null)
			{
				flagBlocks.Add(flags);
			}
		}

		/// <summary>
		/// Appends blocks built from sourcePoints, so a second call adds blocks again. With
		/// splitOnGaps or keepInvalid set, it builds one block of every point with a present j()
		/// value, and also a present i() value unless keepInvalid allows otherwise. Otherwise it
		/// cuts runs at points with a missing j() value, or a missing i() value when skipInvalid is
		/// clear, and appends each non-empty run through AppendRange.
		/// </summary>
		internal void CompactSegments()
		{
			Array source = sourcePoints;

			if (source == null)
			{
				return;
			}
			int count = source.Length;
			int start = 0;
			if (count == 0)
			{
				return;
			}
			int index;
			if (splitOnGaps || keepInvalid)
			{
				// The first pass counts survivors so the block can be sized exactly; the fill pass
				// below must apply the same test, or the block would have unfilled or overflowing
				// slots.
				int kept = count;
				for (index = 0; index < count; index++)
				{
					if (this.IsMissingValue(((DataPoint)source.GetValue(index)).j()) || (!keepInvalid && this.IsMissingValue(((DataPoint)source.GetValue(index)).i())))
					{
						kept--;
					}
				}
				int position = 0;
				DataPoint[] block = (DataPoint[])System.Array.CreateInstance(typeof(DataPoint), kept);
				bool[] flags = null;
				if (flagBlocks != null)
				{
					flags = (bool[])System.Array.CreateInstance(typeof(bool), kept);
					flags.Initialize();
				}
				if (this.HasIndexBlocks())
				{
					int[] indexes = (int[])System.Array.CreateInstance(typeof(int), kept);
					for (index = 0; index < count; index++)
					{
						if (!this.IsMissingValue(((DataPoint)source.GetValue(index)).j()))
						{
							if (keepInvalid || (!this.IsMissingValue(((DataPoint)source.GetValue(index)).i())))
							{
								indexes[position] = index;
								block[position] = (DataPoint)source.GetValue(index);
								if (keepInvalid && this.IsMissingValue(block[position].i()))
								{
									block[position].a(0);
									if (flags != null)
									{
										flags[position] = true;
									}
								}
								position++;
							}
						}
					}
					indexBlocks.Add(indexes);
				}
				else
				{
					for (index = 0; index < count; index++)
					{
						if (!this.IsMissingValue(((DataPoint)source.GetValue(index)).j()))
						{
							if (keepInvalid || (!this.IsMissingValue(((DataPoint)source.GetValue(index)).i())))
							{
								block[position] = (DataPoint)source.GetValue(index);
								if (keepInvalid && this.IsMissingValue(block[position].i()))
								{
									block[position].a(0);
									if (flags != null)
									{
										flags[position] = true;
									}
								}
								position++;
							}
						}
					}
				}
				this.Add(block);
				if (flagBlocks != null)
				{
					flagBlocks.Add(flags);
				}
			}
			else
			{
				// For p0 to p5 with p2 and p3 missing: p2 appends [p0,p1] and sets start to 3, p3
				// moves start to 4, and after the loop [p4,p5] is appended.
				for (index = 0; index < count; index++)
				{
					if (this.IsMissingValue(((DataPoint)source.GetValue(index)).j()) || (this.IsMissingValue(((DataPoint)source.GetValue(index)).i()) && !skipInvalid))
					{
						// A missing point at or before start (a leading gap, or the second of two
						// adjacent gaps) only moves start past it, so no empty block is created.
						if (index <= start)
						{
							start++;
						}
						else if (index > start)
						{
							this.AppendRange(start, index, (DataPoint[])source);
							start = index + 1;
						}
					}
				}
				// After the loop index equals count, so this appends the final run; a trailing gap
				// leaves start at count and nothing is added.
				if (index > start)
				{
					if (start < count)
					{
						this.AppendRange(start, index, (DataPoint[])source);
					}
				}
			}
		}
	}
}
