/*
 * Computes equi-joins between two indexed columns, or two composite-key MultiColumns, by merging
 * their index value sequences in ascending order and writing the matching row ids taken from the
 * index Oids into Int64 result columns. Inner joins emit one pair of outer and inner row ids for
 * every matching combination, and rewind the inner side when an outer key repeats. Outer joins
 * emit one entry per outer value in index order, holding a matching inner row id or -1. The public
 * entry points run Exec on both indexes, create the result columns, and open every column with
 * BeginRead or BeginWrite. They then dispatch on the value type, either to a merge over typed
 * pointers or, for string display types, to a block-buffered merge over ReadArray and WriteArray,
 * and finally close the columns in the same order.
 */
#pragma warning disable 162

namespace C1.DataEngine
{
	using System;

	/// <summary>
	/// Holds only static routines and the BlockLength constant, so each call keeps its merge state
	/// in locals. The class is unsafe because the pointer merges cast PtrRead to typed pointers.
	/// </summary>
	internal unsafe class Join
	{
		/// <summary>
		/// Number of elements moved by each ReadArray or WriteArray call in the buffered merges,
		/// and the length of every managed buffer they allocate. An Int64 buffer of this length
		/// takes 800,000 bytes.
		/// </summary>
		private const int BlockLength = 100000;

		#region InnerJoin
		/// <summary>
		/// Joins two single columns through their indexes and returns the outer and inner row-id
		/// columns in that order, so element k of both forms the k-th matching pair. A null name
		/// array is replaced by two default names. A supplied array is used as given and needs at
		/// least two entries.
		/// </summary>
		public static Column[] InnerJoin(Column outerColumn, Column innerColumn, string[] resultOidsNames = null) {
			// Exec runs on both indexes before the merge reads their Values and Oids.
			outerColumn.Index.Exec();
			innerColumn.Index.Exec();
			
			if (resultOidsNames == null) {
				resultOidsNames = new string[] {
					outerColumn.Name + "_outer_for_" + innerColumn.Name,
					innerColumn.Name + "_inner_for_" + outerColumn.Name
				};
			}
			// Size argument for Column.Get: eight times the worst-case pair count, which is
			// reached when every outer row matches every inner row, capped at 200,000,000. For
			// 1,000 outer and 500 inner rows the product is 500,000, so len is 4,000,000; at the
			// cap it is 1,600,000,000.
			long len = 8L * Math.Min(200000000L, outerColumn.Count * innerColumn.Count);
			Column outerResultOids = Column.Get(resultOidsNames[0], typeof(System.Int64), len, null);
			Column innerResultOids = Column.Get(resultOidsNames[1], typeof(System.Int64), len, null);
			// Resolves to the BaseIndex overload, which opens the columns and runs the merge.
			InnerJoin(outerColumn.Index, innerColumn.Index, outerResultOids, innerResultOids);
			return new Column[] { outerResultOids, innerResultOids };
		}
		/// <summary>
		/// Brackets the merge with BeginRead on the four index columns and BeginWrite on the two
		/// result columns, and ends them in the same order afterwards. The merges read through
		/// PtrRead and call ReadArray or WriteArray on these columns only while they are open here.
		/// </summary>
		public static void InnerJoin(
			BaseIndex outerIndex, BaseIndex innerIndex, 
			Column outerResultOids, Column innerResultOids) {
			// Values holds the keys in index order. Oids holds, at the same position, the row id
			// that is copied into the result when the key at that position matches.
			var outerVals = outerIndex.Values;
			var innerVals = innerIndex.Values;
			var outerOids = outerIndex.Oids;
			var innerOids = innerIndex.Oids;
			outerVals.BeginRead(true);
			innerVals.BeginRead(true);
			outerOids.BeginRead(true);
			innerOids.BeginRead(true);
			outerResultOids.BeginWrite(true);
			innerResultOids.BeginWrite(true);
			// The six-argument call resolves by the declared type of Values to one of the two
			// private merges below.
			InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids);
			outerVals.EndRead(true);
			innerVals.EndRead(true);
			outerOids.EndRead(true);
			innerOids.EndRead(true);
			outerResultOids.EndWrite(true);
			innerResultOids.EndWrite(true);
		}
		/// <summary>
		/// Composite-key counterpart of the single-column inner join. It uses the same default
		/// names and the same capped size, but the merge compares keys column by column.
		/// </summary>
		public static Column[] InnerJoin(MultiColumn outerColumn, MultiColumn innerColumn, string[] resultOidsNames = null) {
			outerColumn.Index.Exec();
			innerColumn.Index.Exec();

			if (resultOidsNames == null) {
				resultOidsNames = new string[] {
					outerColumn.Name + "_outer_for_" + innerColumn.Name,
					innerColumn.Name + "_inner_for_" + outerColumn.Name,
				};
			}
			// Same bound as the single-column form. With 300 and 400 rows the product is 120,000,
			// so len is 960,000.
			long len = 8L * Math.Min(200000000L, outerColumn.Count * innerColumn.Count);
			Column outerResultOids = Column.Get(resultOidsNames[0], typeof(System.Int64), len, null);
			Column innerResultOids = Column.Get(resultOidsNames[1], typeof(System.Int64), len, null);
			InnerJoin(outerColumn.Index, innerColumn.Index, outerResultOids, innerResultOids);
			return new Column[] { outerResultOids, innerResultOids };
		}
		/// <summary>
		/// Opens and closes the same six columns as the BaseIndex overload. Which private
		/// six-argument merge runs depends on the declared type of this index's Values.
		/// </summary>
		public static void InnerJoin(
			BaseIndex2 outerIndex, BaseIndex2 innerIndex, 
			Column outerResultOids, Column innerResultOids) {
			var outerVals = outerIndex.Values;
			var innerVals = innerIndex.Values;
			var outerOids = outerIndex.Oids;
			var innerOids = innerIndex.Oids;
			outerVals.BeginRead(true);
			innerVals.BeginRead(true);
			outerOids.BeginRead(true);
			innerOids.BeginRead(true);
			outerResultOids.BeginWrite(true);
			innerResultOids.BeginWrite(true);
			InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids);
			outerVals.EndRead(true);
			innerVals.EndRead(true);
			outerOids.EndRead(true);
			innerOids.EndRead(true);
			outerResultOids.EndWrite(true);
			innerResultOids.EndWrite(true);
		}
		#endregion

		#region OuterJoin
		/// <summary>
		/// Left-joins the outer column to the inner one and returns one Int64 column. Entry k holds
		/// the inner row id matched by the k-th outer value in index order, or -1 when no inner
		/// value matches. Because IsNullOrEmpty is used, an empty name is replaced by the default
		/// too, not only null.
		/// </summary>
		public static Column OuterJoin(Column outerColumn, Column innerColumn, string resultOidsName = null) {
			outerColumn.Index.Exec();
			innerColumn.Index.Exec();


			if(String.IsNullOrEmpty(resultOidsName))
				resultOidsName = innerColumn.Name + "_joined_to_" + outerColumn.Name;
			// Exactly one result per outer value, so the size is eight times the outer count;
			// 250,000 outer rows give 2,000,000.
			long len = 8L * outerColumn.Count;
			Column resultOids = Column.Get(resultOidsName, typeof(System.Int64), len, null);
			OuterJoin(outerColumn.Index, innerColumn.Index, resultOids);
			return resultOids;
		}
		/// <summary>
		/// Opens only three index columns. Outer Oids are not read, because the result is
		/// positioned by outer index order instead of carrying outer row ids, so a caller maps
		/// position k through the outer index's Oids.
		/// </summary>
		public static void OuterJoin(BaseIndex outerIndex, BaseIndex innerIndex, Column innerResultOids) {
			var outerVals = outerIndex.Values;
			var innerVals = innerIndex.Values;
			var innerOids = innerIndex.Oids;

			outerVals.BeginRead(true);
			innerVals.BeginRead(true);
			innerOids.BeginRead(true);
			innerResultOids.BeginWrite(true);
			OuterJoin(outerVals, innerVals, innerOids, innerResultOids);
			outerVals.EndRead(true);
			innerVals.EndRead(true);
			innerOids.EndRead(true);
			innerResultOids.EndWrite(true);
		}
		/// <summary>
		/// Composite-key form of the left join, with the same naming and sizing rules as the
		/// single-column form.
		/// </summary>
		public static Column OuterJoin(MultiColumn outerColumn, MultiColumn innerColumn, string resultOidsName = null) {
			outerColumn.Index.Exec();
			innerColumn.Index.Exec();

			if(String.IsNullOrEmpty(resultOidsName))
				resultOidsName = innerColumn.Name + "_joined_to_" + outerColumn.Name;
			long len = 8L * outerColumn.Count;
			Column resultOids = Column.Get(resultOidsName, typeof(System.Int64), len, null);
			OuterJoin(outerColumn.Index, innerColumn.Index, resultOids);
			return resultOids;
		}
		/// <summary>
		/// Same open, merge and close sequence as the BaseIndex overload, with composite indexes.
		/// </summary>
		public static void OuterJoin(BaseIndex2 outerIndex, BaseIndex2 innerIndex, Column innerResultOids) {
			var outerVals = outerIndex.Values;
			var innerVals = innerIndex.Values;
			var innerOids = innerIndex.Oids;

			outerVals.BeginRead(true);
			innerVals.BeginRead(true);
			innerOids.BeginRead(true);
			innerResultOids.BeginWrite(true);
			OuterJoin(outerVals, innerVals, innerOids, innerResultOids);
			outerVals.EndRead(true);
			innerVals.EndRead(true);
			innerOids.EndRead(true);
			innerResultOids.EndWrite(true);
		}
		#endregion

		#region Column
		/// <summary>
		/// Chooses a merge by element type. A null outer Values column ends the call with nothing
		/// written and the result counts left unchanged, and so does a Type outside the eight
		/// listed. DisplayType string is tested first, so text columns go to the buffered String[]
		/// merge, which compares the strings ReadArray returns; every other column is matched on
		/// its storage Type and read through a typed pointer.
		/// </summary>
		private static void InnerJoin(Column outerVals, Column innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids) {
			if (outerVals == null)
				return;

			// Two new BlockLength-sized string arrays become the value buffers of the block merge.
			if(outerVals.DisplayType == typeof(string)){
				InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids,
					new String[BlockLength], new String[BlockLength]);
			} else if (outerVals.Type == typeof(System.Int64)) {
				// Each typed merge receives both value pointers already cast; row ids are always
				// read as Int64.
				InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids,
					(long*)outerVals.PtrRead, (long*)innerVals.PtrRead);
			} else if (outerVals.Type == typeof(System.Int32)) {
				InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids,
					(int*)outerVals.PtrRead, (int*)innerVals.PtrRead);
			} else if (outerVals.Type == typeof(System.Int16)) {
				InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids,
					(short*)outerVals.PtrRead, (short*)innerVals.PtrRead);
			} else if (outerVals.Type == typeof(System.Byte)) {
				// No cast is needed here, because PtrRead already yields a byte pointer.
				InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids,
					outerVals.PtrRead, innerVals.PtrRead);
			} else if (outerVals.Type == typeof(System.Char)) {
				InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids,
					(char*)outerVals.PtrRead, (char*)innerVals.PtrRead);
			} else if (outerVals.Type == typeof(System.Double)) {
				InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids,
					(double*)outerVals.PtrRead, (double*)innerVals.PtrRead);
			} else if (outerVals.Type == typeof(System.Single)) {
				InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids,
					(float*)outerVals.PtrRead, (float*)innerVals.PtrRead);
			} else if (outerVals.Type == typeof(System.Decimal)) {
				InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids,
					(decimal*)outerVals.PtrRead, (decimal*)innerVals.PtrRead);
			}
		}
		/// <summary>
		/// Sort-merge inner join over raw pointers. p1 and p2 walk the outer and inner values.
		/// Equal values emit the pair of row ids at those positions, and a smaller value advances
		/// its own side. Inner duplicates are covered by advancing p2 after each match, and outer
		/// duplicates by rewinding p2 to where the previous outer value's matches began. Every pair
		/// is found only when both value sequences are ascending.
		/// </summary>
		private static void InnerJoin(Column outerVals, Column innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids, long* outerValsPtr, long* innerValsPtr) {
			long p1 = 0;
			long p2 = 0;
			long count = 0;

			// u1 holds the previous step's outer value. Its starting 0 is never compared, because
			// isp is false on the first step.
			long u1 = 0;
			// u2 is the inner position of the first match recorded since it was last cleared, or
			// -1. It is where p2 returns to for a repeated outer value.
			long u2 = -1;
			// isp is true when the previous step advanced p1, which is the only time a rewind is
			// considered.
			bool isp = false;

			long* outerOidsPtr = (long*)outerOids.PtrRead;
			long* innerOidsPtr = (long*)innerOids.PtrRead;
			// Pairs are written straight through these pointers without bounds checks, so the
			// result columns need room for every pair; the public entry points size them from the
			// row counts.
			long* outerResultOidsPtr = (long*)outerResultOids.PtrRead;
			long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

			while (p1 < outerVals.Count && p2 < innerVals.Count) {
				long outerValue = outerValsPtr[p1];
				// Trace with outer [1,1] and inner [1,1,2]. The first 1 matches inner 0 and 1,
				// then 1 < 2 advances p1 with isp set. The second outer 1 equals u1, so p2 jumps
				// back to u2 = 0 and both inner rows match again, which gives four pairs.
				if (isp) {
					isp = false;
					// Only a repeat of the same outer value rewinds. Clearing u2 lets the next
					// match record a fresh start.
					if (u1 == outerValue && u2 != -1) {
						p2 = u2;
						u2 = -1;
					}
				}
				u1 = outerValue;
				long innerValue = innerValsPtr[p2];
				if (outerValue == innerValue) {
					outerResultOidsPtr[count] = outerOidsPtr[p1];
					innerResultOidsPtr[count] = innerOidsPtr[p2];
					count++;
					// Records where this run of inner matches began, unless a start is already
					// recorded.
					if (u2 == -1)
						u2 = p2;
					// On the last inner element, advancing p2 would end the loop and lose any
					// following equal outer values, so p1 moves instead and isp is set. With outer
					// [5,5] and inner [5] this yields the pairs (0,0) and (1,0).
					if (p2 == (innerVals.Count - 1)) {
						p1++;
						isp = true;
					} else {
						p2++;
						isp = false;
					}
				} else if (outerValue < innerValue) {
					// A smaller outer value cannot match anything at or beyond p2, so the outer
					// side moves on and a rewind may follow.
					p1++;
					isp = true;
				} else {
					// The inner value is smaller and is skipped. Clearing isp ensures no rewind is
					// tried on the next step.
					p2++;
					isp = false;
				}
			}
			// The loop stops as soon as either side is exhausted, and count, the number of pairs
			// written, becomes the length of both result columns.
			outerResultOids.Count = count;
			innerResultOids.Count = count;
		}
		/// <summary>
		/// Int32 form of the pointer merge, with the same steps as the Int64 form. With an empty
		/// outer or inner column the while condition fails at once and both result counts are set
		/// to 0.
		/// </summary>
		private static void InnerJoin(Column outerVals, Column innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids, Int32* outerValsPtr, Int32* innerValsPtr) {
			long p1 = 0;
			long p2 = 0;
			long count = 0;

			Int32 u1 = 0;
			long u2 = -1;
			bool isp = false;

			long* outerOidsPtr = (long*)outerOids.PtrRead;
			long* innerOidsPtr = (long*)innerOids.PtrRead;
			long* outerResultOidsPtr = (long*)outerResultOids.PtrRead;
			long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

			while (p1 < outerVals.Count && p2 < innerVals.Count) {
				// Values are read by position, and the loop condition keeps p1 and p2 below their
				// column's Count.
				Int32 outerValue = outerValsPtr[p1];
				if (isp) {
					isp = false;
					if (u1 == outerValue && u2 != -1) {
						p2 = u2;
						u2 = -1;
					}
				}
				u1 = outerValue;
				Int32 innerValue = innerValsPtr[p2];
				if (outerValue == innerValue) {
					outerResultOidsPtr[count] = outerOidsPtr[p1];
					innerResultOidsPtr[count] = innerOidsPtr[p2];
					count++;
					if (u2 == -1)
						u2 = p2;
					// Same last-element rule as the Int64 form: at the final inner position the
					// outer side advances, so a repeated outer key still reaches the rewind.
					if (p2 == (innerVals.Count - 1)) {
						p1++;
						isp = true;
					} else {
						p2++;
						isp = false;
					}
				} else if (outerValue < innerValue) {
					p1++;
					isp = true;
				} else {
					p2++;
					isp = false;
				}
			}
			outerResultOids.Count = count;
			innerResultOids.Count = count;
		}
		/// <summary>
		/// Int16 form of the pointer merge. Comparisons promote both values to int, which keeps the
		/// signed 16-bit order, so -3 sorts before 2.
		/// </summary>
		private static void InnerJoin(Column outerVals, Column innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids, Int16* outerValsPtr, Int16* innerValsPtr) {
			long p1 = 0;
			long p2 = 0;
			long count = 0;

			Int16 u1 = 0;
			long u2 = -1;
			bool isp = false;

			long* outerOidsPtr = (long*)outerOids.PtrRead;
			long* innerOidsPtr = (long*)innerOids.PtrRead;
			long* outerResultOidsPtr = (long*)outerResultOids.PtrRead;
			long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

			while (p1 < outerVals.Count && p2 < innerVals.Count) {
				Int16 outerValue = outerValsPtr[p1];
				if (isp) {
					isp = false;
					// Same rewind test as the Int64 form: u2 != -1 means a match start was
					// recorded since the last clear.
					if (u1 == outerValue && u2 != -1) {
						p2 = u2;
						u2 = -1;
					}
				}
				u1 = outerValue;
				Int16 innerValue = innerValsPtr[p2];
				if (outerValue == innerValue) {
					outerResultOidsPtr[count] = outerOidsPtr[p1];
					innerResultOidsPtr[count] = innerOidsPtr[p2];
					count++;
					if (u2 == -1)
						u2 = p2;
					if (p2 == (innerVals.Count - 1)) {
						p1++;
						isp = true;
					} else {
						p2++;
						isp = false;
					}
				} else if (outerValue < innerValue) {
					p1++;
					isp = true;
				} else {
					p2++;
					isp = false;
				}
			}
			outerResultOids.Count = count;
			innerResultOids.Count = count;
		}
		/// <summary>
		/// Byte form of the pointer merge, in which values compare as unsigned numbers from 0 to
		/// 255.
		/// </summary>
		private static void InnerJoin(Column outerVals, Column innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids, byte* outerValsPtr, byte* innerValsPtr) {
			long p1 = 0;
			long p2 = 0;
			long count = 0;

			byte u1 = 0;
			long u2 = -1;
			bool isp = false;

			long* outerOidsPtr = (long*)outerOids.PtrRead;
			long* innerOidsPtr = (long*)innerOids.PtrRead;
			long* outerResultOidsPtr = (long*)outerResultOids.PtrRead;
			long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

			while (p1 < outerVals.Count && p2 < innerVals.Count) {
				byte outerValue = outerValsPtr[p1];
				if (isp) {
					isp = false;
					// Rewind for a repeated byte key, restoring p2 to the first inner match of
					// that key.
					if (u1 == outerValue && u2 != -1) {
						p2 = u2;
						u2 = -1;
					}
				}
				u1 = outerValue;
				byte innerValue = innerValsPtr[p2];
				if (outerValue == innerValue) {
					outerResultOidsPtr[count] = outerOidsPtr[p1];
					innerResultOidsPtr[count] = innerOidsPtr[p2];
					count++;
					if (u2 == -1)
						u2 = p2;
					if (p2 == (innerVals.Count - 1)) {
						p1++;
						isp = true;
					} else {
						p2++;
						isp = false;
					}
				} else if (outerValue < innerValue) {
					p1++;
					isp = true;
				} else {
					p2++;
					isp = false;
				}
			}
			outerResultOids.Count = count;
			innerResultOids.Count = count;
		}
		/// <summary>
		/// Char form of the pointer merge. Chars compare by UTF-16 code unit, so 'Z' (90) sorts
		/// before 'a' (97), and the index order has to agree for every pair to be found.
		/// </summary>
		private static void InnerJoin(Column outerVals, Column innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids, Char* outerValsPtr, Char* innerValsPtr) {
			long p1 = 0;
			long p2 = 0;
			long count = 0;

			// Like the other u1 seeds, this is never read before the first assignment.
			Char u1 = '\0';
			long u2 = -1;
			bool isp = false;

			long* outerOidsPtr = (long*)outerOids.PtrRead;
			long* innerOidsPtr = (long*)innerOids.PtrRead;
			long* outerResultOidsPtr = (long*)outerResultOids.PtrRead;
			long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

			while (p1 < outerVals.Count && p2 < innerVals.Count) {
				Char outerValue = (Char)outerValsPtr[p1];
				if (isp) {
					isp = false;
					if (u1 == outerValue && u2 != -1) {
						p2 = u2;
						u2 = -1;
					}
				}
				u1 = outerValue;
				Char innerValue = (Char)innerValsPtr[p2];
				if (outerValue == innerValue) {
					outerResultOidsPtr[count] = outerOidsPtr[p1];
					innerResultOidsPtr[count] = innerOidsPtr[p2];
					count++;
					if (u2 == -1)
						u2 = p2;
					if (p2 == (innerVals.Count - 1)) {
						p1++;
						isp = true;
					} else {
						p2++;
						isp = false;
					}
				} else if (outerValue < innerValue) {
					p1++;
					isp = true;
				} else {
					p2++;
					isp = false;
				}
			}
			outerResultOids.Count = count;
			innerResultOids.Count = count;
		}
		/// <summary>
		/// Double form of the pointer merge. NaN neither equals nor is less than any value, so a
		/// NaN on either side falls to the last branch and advances p2, while 0.0 and -0.0 compare
		/// equal and match.
		/// </summary>
		private static void InnerJoin(Column outerVals, Column innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids, Double* outerValsPtr, Double* innerValsPtr) {
			long p1 = 0;
			long p2 = 0;
			long count = 0;

			Double u1 = 0;
			long u2 = -1;
			bool isp = false;

			long* outerOidsPtr = (long*)outerOids.PtrRead;
			long* innerOidsPtr = (long*)innerOids.PtrRead;
			long* outerResultOidsPtr = (long*)outerResultOids.PtrRead;
			long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

			while (p1 < outerVals.Count && p2 < innerVals.Count) {
				Double outerValue = outerValsPtr[p1];
				if (isp) {
					isp = false;
					if (u1 == outerValue && u2 != -1) {
						p2 = u2;
						u2 = -1;
					}
				}
				// The value is recorded before comparing, so the next step can detect a repeated
				// outer key.
				u1 = outerValue;
				Double innerValue = innerValsPtr[p2];
				if (outerValue == innerValue) {
					outerResultOidsPtr[count] = outerOidsPtr[p1];
					innerResultOidsPtr[count] = innerOidsPtr[p2];
					count++;
					if (u2 == -1)
						u2 = p2;
					if (p2 == (innerVals.Count - 1)) {
						p1++;
						isp = true;
					} else {
						p2++;
						isp = false;
					}
				} else if (outerValue < innerValue) {
					p1++;
					isp = true;
				} else {
					p2++;
					isp = false;
				}
			}
			outerResultOids.Count = count;
			innerResultOids.Count = count;
		}
		/// <summary>
		/// Single form of the pointer merge, with the same NaN and signed-zero behaviour as the
		/// Double form.
		/// </summary>
		private static void InnerJoin(Column outerVals, Column innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids, Single* outerValsPtr, Single* innerValsPtr) {
			long p1 = 0;
			long p2 = 0;
			long count = 0;

			Single u1 = 0;
			long u2 = -1;
			bool isp = false;

			long* outerOidsPtr = (long*)outerOids.PtrRead;
			long* innerOidsPtr = (long*)innerOids.PtrRead;
			long* outerResultOidsPtr = (long*)outerResultOids.PtrRead;
			long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

			while (p1 < outerVals.Count && p2 < innerVals.Count) {
				Single outerValue = outerValsPtr[p1];
				if (isp) {
					isp = false;
					if (u1 == outerValue && u2 != -1) {
						p2 = u2;
						u2 = -1;
					}
				}
				u1 = outerValue;
				Single innerValue = innerValsPtr[p2];
				// A match records the row ids at the current positions of both index Oids columns.
				if (outerValue == innerValue) {
					outerResultOidsPtr[count] = outerOidsPtr[p1];
					innerResultOidsPtr[count] = innerOidsPtr[p2];
					count++;
					if (u2 == -1)
						u2 = p2;
					if (p2 == (innerVals.Count - 1)) {
						p1++;
						isp = true;
					} else {
						p2++;
						isp = false;
					}
				} else if (outerValue < innerValue) {
					p1++;
					isp = true;
				} else {
					p2++;
					isp = false;
				}
			}
			outerResultOids.Count = count;
			innerResultOids.Count = count;
		}
		/// <summary>
		/// Decimal form of the pointer merge. Decimal equality ignores scale, so 1.0m matches
		/// 1.00m.
		/// </summary>
		private static void InnerJoin(Column outerVals, Column innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids, Decimal* outerValsPtr, Decimal* innerValsPtr) {
			long p1 = 0;
			long p2 = 0;
			long count = 0;

			Decimal u1 = 0;
			long u2 = -1;
			bool isp = false;

			long* outerOidsPtr = (long*)outerOids.PtrRead;
			long* innerOidsPtr = (long*)innerOids.PtrRead;
			long* outerResultOidsPtr = (long*)outerResultOids.PtrRead;
			long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

			while (p1 < outerVals.Count && p2 < innerVals.Count) {
				Decimal outerValue = outerValsPtr[p1];
				if (isp) {
					isp = false;
					if (u1 == outerValue && u2 != -1) {
						p2 = u2;
						u2 = -1;
					}
				}
				u1 = outerValue;
				Decimal innerValue = innerValsPtr[p2];
				if (outerValue == innerValue) {
					outerResultOidsPtr[count] = outerOidsPtr[p1];
					innerResultOidsPtr[count] = innerOidsPtr[p2];
					count++;
					if (u2 == -1)
						u2 = p2;
					// As in the other forms, a match on the final inner position moves the outer
					// side.
					if (p2 == (innerVals.Count - 1)) {
						p1++;
						isp = true;
					} else {
						p2++;
						isp = false;
					}
				} else if (outerValue < innerValue) {
					p1++;
					isp = true;
				} else {
					p2++;
					isp = false;
				}
			}
			outerResultOids.Count = count;
			innerResultOids.Count = count;
		}
		/// <summary>
		/// Composite-key form of the pointer merge. Each step loads the outer row's keys into a new
		/// any array and compares them with u1 to decide on a rewind. It then compares them with
		/// the inner row column by column: the first unequal column sets comp to 1 or -1, and later
		/// columns are not looked at. Advance and rewind follow the single-column rules.
		/// </summary>
		private static void InnerJoin(MultiColumn outerVals, MultiColumn innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids) {
			long p1 = 0;
			long p2 = 0;
			long count = 0;

			bool isp = false;
			long u2 = -1;

			// n comes from the outer MultiColumn. The inner one is indexed with the same
			// positions, so it needs at least n key columns of matching types.
			int n = outerVals.Columns.Length;
			any[] u1 = new any[n];
			Type[] types = new Type[n];
			for (int i = 0; i < n; i++) {
				var type = outerVals.Columns[i].DisplayType;
				// bool, DateTime and Guid columns are compared by their storage Type, and the
				// others by DisplayType. A text column therefore keeps String and is compared
				// through its Source further down, while its storage is read as Int64.
				types[i] = (type == typeof(bool) || type == typeof(DateTime) || type == typeof(Guid)) ?
					outerVals.Columns[i].Type : type;
			}
			// Base pointers per key column, cast to the element type at each read.
			byte*[] outerValsPtr = new byte*[n];
			byte*[] innerValsPtr = new byte*[n];

			long* outerOidsPtr = (long*)outerOids.PtrRead;
			long* innerOidsPtr = (long*)innerOids.PtrRead;
			long* outerResultOidsPtr = (long*)outerResultOids.PtrRead;
			long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

			for (int i = 0; i < n; i++) {
				outerValsPtr[i] = outerVals.Columns[i].PtrRead;
				innerValsPtr[i] = innerVals.Columns[i].PtrRead;
			}

			while (p1 < outerVals.Count && p2 < innerVals.Count) {
				// A new array is created on each step, so u1 still refers to the previous row's
				// keys while this one is filled.
				any[] outerValue = new any[n];
				for (int i = 0; i < n; i++) {
					if (types[i] == typeof(Int64)) {
						outerValue[i].longValue = ((Int64*)outerValsPtr[i])[p1];
					} else
					if (types[i] == typeof(Int32)) {
						outerValue[i].intValue = ((Int32*)outerValsPtr[i])[p1];
					} else
					if (types[i] == typeof(Int16)) {
						outerValue[i].shortValue = ((Int16*)outerValsPtr[i])[p1];
					} else
					if (types[i] == typeof(Byte)) {
						outerValue[i].byteValue = ((Byte*)outerValsPtr[i])[p1];
					} else
					if (types[i] == typeof(Char)) {
						outerValue[i].charValue = ((Char*)outerValsPtr[i])[p1];
					} else
					if (types[i] == typeof(Double)) {
						outerValue[i].doubleValue = ((Double*)outerValsPtr[i])[p1];
					} else
					if (types[i] == typeof(Single)) {
						outerValue[i].floatValue = ((Single*)outerValsPtr[i])[p1];
					} else
					if (types[i] == typeof(Decimal)) {
						outerValue[i].decimalValue = ((Decimal*)outerValsPtr[i])[p1];
					} else
					if (types[i] == typeof(String)) {
						outerValue[i].longValue = ((Int64*)outerValsPtr[i])[p1];
					}
				}
				// Rewind test: every key column has to equal the previous outer row's key. String
				// keys compare as fetched text, so two different stored Int64 values with the same
				// text count as equal.
				if (isp) {
					isp = false;
					// Without a recorded match start there is nothing to rewind to, so no columns
					// are compared.
					if (u2 != -1) {
						bool equal = true;
						for (int i = 0; i < n; i++) {
							if (types[i] == typeof(Int64)) {
								if (outerValue[i].longValue != u1[i].longValue) {
									equal = false;
									break;
								}
							} else
							if (types[i] == typeof(Int32)) {
								if (outerValue[i].intValue != u1[i].intValue) {
									equal = false;
									break;
								}
							} else
							if (types[i] == typeof(Int16)) {
								if (outerValue[i].shortValue != u1[i].shortValue) {
									equal = false;
									break;
								}
							} else
							if (types[i] == typeof(Byte)) {
								if (outerValue[i].byteValue != u1[i].byteValue) {
									equal = false;
									break;
								}
							} else
							if (types[i] == typeof(Char)) {
								if (outerValue[i].charValue != u1[i].charValue) {
									equal = false;
									break;
								}
							} else
							if (types[i] == typeof(Double)) {
								if (outerValue[i].doubleValue != u1[i].doubleValue) {
									equal = false;
									break;
								}
							} else
							if (types[i] == typeof(Single)) {
								if (outerValue[i].floatValue != u1[i].floatValue) {
									equal = false;
									break;
								}
							} else
							if (types[i] == typeof(Decimal)) {
								if (outerValue[i].decimalValue != u1[i].decimalValue) {
									equal = false;
									break;
								}
							} else
							if (types[i] == typeof(String)) {
								string str1;
								// Source.Read both returns the text and sets the out argument; the
								// returned value is what is kept.
								str1 = outerVals.Columns[i].Source.Read(outerValue[i].longValue, out str1);
								string str2;
								str2 = outerVals.Columns[i].Source.Read(u1[i].longValue, out str2);
								if (str1 != str2) {
									equal = false;
									break;
								}
							}
						}
						if (equal) {
							p2 = u2;
							u2 = -1;
						}
					}
				}
				// The current keys become the previous row's keys for the next step.
				u1 = outerValue;
				// comp stays 0 when every column is equal. A column whose resolved type is none of
				// those tested is skipped and does not change comp.
				int comp = 0;
				// Lexicographic order: outer keys (1, 7) against inner keys (1, 9) pass the first
				// column, then 7 < 9 sets comp to -1 and p1 advances.
				for (int i = 0; i < n; i++) {
					if (types[i] == typeof(Int64)) {
						Int64 innerValue = ((Int64*)innerValsPtr[i])[p2];
						Int64 outer = outerValue[i].longValue;
						if (outer == innerValue)
							continue;
						if (outer > innerValue) {
							comp = 1;
							break;
						}
						comp = -1;
						break;
					}
					if (types[i] == typeof(Int32)) {
						Int32 innerValue = ((Int32*)innerValsPtr[i])[p2];
						Int32 outer = outerValue[i].intValue;
						if (outer == innerValue)
							continue;
						if (outer > innerValue) {
							comp = 1;
							break;
						}
						comp = -1;
						break;
					}
					if (types[i] == typeof(Int16)) {
						Int16 innerValue = ((Int16*)innerValsPtr[i])[p2];
						Int16 outer = outerValue[i].shortValue;
						if (outer == innerValue)
							continue;
						if (outer > innerValue) {
							comp = 1;
							break;
						}
						comp = -1;
						break;
					}
					if (types[i] == typeof(Byte)) {
						Byte innerValue = ((Byte*)innerValsPtr[i])[p2];
						Byte outer = outerValue[i].byteValue;
						if (outer == innerValue)
							continue;
						if (outer > innerValue) {
							comp = 1;
							break;
						}
						comp = -1;
						break;
					}
					if (types[i] == typeof(Char)) {
						Char innerValue = ((Char*)innerValsPtr[i])[p2];
						Char outer = outerValue[i].charValue;
						if (outer == innerValue)
							continue;
						if (outer > innerValue) {
							comp = 1;
							break;
						}
						comp = -1;
						break;
					}
					if (types[i] == typeof(Double)) {
						Double innerValue = ((Double*)innerValsPtr[i])[p2];
						Double outer = outerValue[i].doubleValue;
						if (outer == innerValue)
							continue;
						if (outer > innerValue) {
							comp = 1;
							break;
						}
						comp = -1;
						break;
					}
					if (types[i] == typeof(Single)) {
						Single innerValue = ((Single*)innerValsPtr[i])[p2];
						Single outer = outerValue[i].floatValue;
						if (outer == innerValue)
							continue;
						if (outer > innerValue) {
							comp = 1;
							break;
						}
						comp = -1;
						break;
					}
					if (types[i] == typeof(Decimal)) {
						Decimal innerValue = ((Decimal*)innerValsPtr[i])[p2];
						Decimal outer = outerValue[i].decimalValue;
						if (outer == innerValue)
							continue;
						if (outer > innerValue) {
							comp = 1;
							break;
						}
						comp = -1;
						break;
					}
					if (types[i] == typeof(String)) {
						string str1;
						str1 = outerVals.Columns[i].Source.Read(outerValue[i].longValue, out str1);
						var innerValue = ((Int64*)innerValsPtr[i])[p2];
						string str2;
						str2 = innerVals.Columns[i].Source.Read(innerValue, out str2);
						// String.Compare uses the current culture's ordering, and a nonzero result
						// ends the loop with its value in comp.
						comp = String.Compare(str1, str2);
						if (comp != 0)
							break;
					}
				}
				// Same advance rules as the single-column merge, including moving p1 at the last
				// inner row.
				if (comp == 0) {
					outerResultOidsPtr[count] = outerOidsPtr[p1];
					innerResultOidsPtr[count] = innerOidsPtr[p2];
					count++;
					if (u2 == -1)
						u2 = p2;
					if (p2 == (innerVals.Count - 1)) {
						p1++;
						isp = true;
					} else {
						p2++;
						isp = false;
					}
				} else if (comp == -1) {
					// The outer keys sort before the inner row's keys, so the outer side moves and
					// a rewind may follow.
					p1++;
					isp = true;
				} else {
					p2++;
					isp = false;
				}
			}
			// Both result counts become the number of pairs written.
			outerResultOids.Count = count;
			innerResultOids.Count = count;
		}
		#endregion

		#region OuterJoin
		/// <summary>
		/// Same type selection as the inner-join dispatcher, but without outer Oids. A null outer
		/// Values column or an unlisted Type writes nothing and leaves the result count unchanged.
		/// </summary>
		private static void OuterJoin(Column outerVals, Column innerVals, Column innerOids, Column innerResultOids) {
			if (outerVals == null)
				return;

			if (outerVals.DisplayType == typeof(string)) {
				OuterJoin(outerVals, innerVals, innerOids, innerResultOids,
					new String[BlockLength], new String[BlockLength]);
			} else if (outerVals.Type == typeof(System.Int64)) {
				OuterJoin(outerVals, innerVals, innerOids, innerResultOids,
					(long*)outerVals.PtrRead, (long*)innerVals.PtrRead);
			} else if (outerVals.Type == typeof(System.Int32)) {
				OuterJoin(outerVals, innerVals, innerOids, innerResultOids,
					(int*)outerVals.PtrRead, (int*)innerVals.PtrRead);
			} else if (outerVals.Type == typeof(System.Int16)) {
				OuterJoin(outerVals, innerVals, innerOids, innerResultOids,
					(short*)outerVals.PtrRead, (short*)innerVals.PtrRead);
			} else if (outerVals.Type == typeof(System.Byte)) {
				OuterJoin(outerVals, innerVals, innerOids, innerResultOids,
					outerVals.PtrRead, innerVals.PtrRead);
			} else if (outerVals.Type == typeof(System.Char)) {
				OuterJoin(outerVals, innerVals, innerOids, innerResultOids,
					(char*)outerVals.PtrRead, (char*)innerVals.PtrRead);
			} else if (outerVals.Type == typeof(System.Double)) {
				OuterJoin(outerVals, innerVals, innerOids, innerResultOids,
					(double*)outerVals.PtrRead, (double*)innerVals.PtrRead);
			} else if (outerVals.Type == typeof(System.Single)) {
				OuterJoin(outerVals, innerVals, innerOids, innerResultOids,
					(float*)outerVals.PtrRead, (float*)innerVals.PtrRead);
			} else if (outerVals.Type == typeof(System.Decimal)) {
				OuterJoin(outerVals, innerVals, innerOids, innerResultOids,
					(decimal*)outerVals.PtrRead, (decimal*)innerVals.PtrRead);
			}
		}
		/// <summary>
		/// Left merge over raw pointers. count is both the outer position and the result position,
		/// so entry k belongs to the k-th outer value. Equal values take the inner row id at p2 and
		/// advance only the outer side, so equal outer values all get the same inner row; of
		/// several equal inner values, the first in index order is used. A smaller outer value gets
		/// -1, and a smaller inner value is skipped.
		/// </summary>
		private static void OuterJoin(Column outerVals, Column innerVals, Column innerOids, Column innerResultOids, long* outerValsPtr, long* innerValsPtr) {
			long count = 0;
			long p2 = 0;

			long* innerOidsPtr = (long*)innerOids.PtrRead;
			long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

			for(; count < outerVals.Count && p2 < innerVals.Count; ) {
				var outerValue = outerValsPtr[count];
				var innerValue = innerValsPtr[p2];
				if (outerValue == innerValue) {
					innerResultOidsPtr[count++] = innerOidsPtr[p2];
					continue;
				}
				// Once the inner value is larger, no remaining inner value can equal this outer
				// value.
				if (outerValue < innerValue) {
					innerResultOidsPtr[count++] = -1;
					continue;
				}
				p2++;
			}
			// When the inner side runs out first, the remaining outer values get -1; with an empty
			// inner column every entry is -1.
			for (; count < outerVals.Count; ) {
				innerResultOidsPtr[count++] = -1;
			}
			// The result always holds exactly one entry per outer value.
			innerResultOids.Count = outerVals.Count;
		}
		/// <summary>
		/// Int32 left merge. Trace with outer [2,3,3,7] and inner [3,5] holding row ids [40,41]:
		/// the entries are -1, 40 and 40. Then 5 is skipped and the inner side is exhausted, so 7
		/// gets -1 from the trailing loop.
		/// </summary>
		private static void OuterJoin(Column outerVals, Column innerVals, Column innerOids, Column innerResultOids, Int32* outerValsPtr, Int32* innerValsPtr) {
			long count = 0;
			long p2 = 0;

			long* innerOidsPtr = (long*)innerOids.PtrRead;
			long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

			for (; count < outerVals.Count && p2 < innerVals.Count; ) {
				Int32 outerValue = outerValsPtr[count];
				Int32 innerValue = innerValsPtr[p2];
				if (outerValue == innerValue) {
					innerResultOidsPtr[count++] = innerOidsPtr[p2];
					continue;
				}
				if (outerValue < innerValue) {
					innerResultOidsPtr[count++] = -1;
					continue;
				}
				p2++;
			}
			for (; count < outerVals.Count; ) {
				innerResultOidsPtr[count++] = -1;
			}
			innerResultOids.Count = outerVals.Count;
		}
		/// <summary>
		/// Int16 left merge, with the same steps as the Int64 form and signed comparison.
		/// </summary>
		private static void OuterJoin(Column outerVals, Column innerVals, Column innerOids, Column innerResultOids, Int16* outerValsPtr, Int16* innerValsPtr) {
			long count = 0;
			long p2 = 0;

			long* innerOidsPtr = (long*)innerOids.PtrRead;
			long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

			for (; count < outerVals.Count && p2 < innerVals.Count; ) {
				Int16 outerValue = outerValsPtr[count];
				Int16 innerValue = innerValsPtr[p2];
				if (outerValue == innerValue) {
					innerResultOidsPtr[count++] = innerOidsPtr[p2];
					continue;
				}
				if (outerValue < innerValue) {
					innerResultOidsPtr[count++] = -1;
					continue;
				}
				p2++;
			}
			for (; count < outerVals.Count; ) {
				innerResultOidsPtr[count++] = -1;
			}
			innerResultOids.Count = outerVals.Count;
		}
		/// <summary>
		/// Byte left merge, in which values compare as unsigned numbers.
		/// </summary>
		private static void OuterJoin(Column outerVals, Column innerVals, Column innerOids, Column innerResultOids, byte* outerValsPtr, byte* innerValsPtr) {
			long count = 0;
			long p2 = 0;

			long* innerOidsPtr = (long*)innerOids.PtrRead;
			long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

			for (; count < outerVals.Count && p2 < innerVals.Count; ) {
				byte outerValue = outerValsPtr[count];
				byte innerValue = innerValsPtr[p2];
				if (outerValue == innerValue) {
					innerResultOidsPtr[count++] = innerOidsPtr[p2];
					continue;
				}
				if (outerValue < innerValue) {
					innerResultOidsPtr[count++] = -1;
					continue;
				}
				p2++;
			}
			for (; count < outerVals.Count; ) {
				innerResultOidsPtr[count++] = -1;
			}
			innerResultOids.Count = outerVals.Count;
		}
		/// <summary>
		/// Char left merge, in which values compare by UTF-16 code unit.
		/// </summary>
		private static void OuterJoin(Column outerVals, Column innerVals, Column innerOids, Column innerResultOids, Char* outerValsPtr, Char* innerValsPtr) {
			long count = 0;
			long p2 = 0;

			long* innerOidsPtr = (long*)innerOids.PtrRead;
			long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

			for (; count < outerVals.Count && p2 < innerVals.Count; ) {
				Char outerValue = (Char)outerValsPtr[count];
				Char innerValue = (Char)innerValsPtr[p2];
				if (outerValue == innerValue) {
					innerResultOidsPtr[count++] = innerOidsPtr[p2];
					continue;
				}
				if (outerValue < innerValue) {
					innerResultOidsPtr[count++] = -1;
					continue;
				}
				p2++;
			}
			for (; count < outerVals.Count; ) {
				innerResultOidsPtr[count++] = -1;
			}
			innerResultOids.Count = outerVals.Count;
		}
		/// <summary>
		/// Double left merge, in which 0.0 and -0.0 compare equal and match.
		/// </summary>
		private static void OuterJoin(Column outerVals, Column innerVals, Column innerOids, Column innerResultOids, Double* outerValsPtr, Double* innerValsPtr) {
			long count = 0;
			long p2 = 0;

			long* innerOidsPtr = (long*)innerOids.PtrRead;
			long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

			for (; count < outerVals.Count && p2 < innerVals.Count; ) {
				Double outerValue = outerValsPtr[count];
				Double innerValue = innerValsPtr[p2];
				if (outerValue == innerValue) {
					innerResultOidsPtr[count++] = innerOidsPtr[p2];
					continue;
				}
				if (outerValue < innerValue) {
					innerResultOidsPtr[count++] = -1;
					continue;
				}
				p2++;
			}
			for (; count < outerVals.Count; ) {
				innerResultOidsPtr[count++] = -1;
			}
			innerResultOids.Count = outerVals.Count;
		}
		/// <summary>
		/// Single left merge with the same comparison rules as the Double form.
		/// </summary>
		private static void OuterJoin(Column outerVals, Column innerVals, Column innerOids, Column innerResultOids, Single* outerValsPtr, Single* innerValsPtr) {
			long count = 0;
			long p2 = 0;

			long* innerOidsPtr = (long*)innerOids.PtrRead;
			long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

			for (; count < outerVals.Count && p2 < innerVals.Count; ) {
				Single outerValue = outerValsPtr[count];
				Single innerValue = innerValsPtr[p2];
				if (outerValue == innerValue) {
					innerResultOidsPtr[count++] = innerOidsPtr[p2];
					continue;
				}
				if (outerValue < innerValue) {
					innerResultOidsPtr[count++] = -1;
					continue;
				}
				p2++;
			}
			for (; count < outerVals.Count; ) {
				innerResultOidsPtr[count++] = -1;
			}
			innerResultOids.Count = outerVals.Count;
		}
		/// <summary>
		/// Decimal left merge, in which values of different scale but equal value match.
		/// </summary>
		private static void OuterJoin(Column outerVals, Column innerVals, Column innerOids, Column innerResultOids, Decimal* outerValsPtr, Decimal* innerValsPtr) {
			long count = 0;
			long p2 = 0;

			long* innerOidsPtr = (long*)innerOids.PtrRead;
			long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

			for (; count < outerVals.Count && p2 < innerVals.Count; ) {
				Decimal outerValue = outerValsPtr[count];
				Decimal innerValue = innerValsPtr[p2];
				if (outerValue == innerValue) {
					innerResultOidsPtr[count++] = innerOidsPtr[p2];
					continue;
				}
				if (outerValue < innerValue) {
					innerResultOidsPtr[count++] = -1;
					continue;
				}
				p2++;
			}
			for (; count < outerVals.Count; ) {
				innerResultOidsPtr[count++] = -1;
			}
			innerResultOids.Count = outerVals.Count;
		}
		/// <summary>
		/// Composite-key left merge. It rereads each key through the pointers on every comparison
		/// and orders rows column by column, as the composite inner merge does, then applies the
		/// single-column left-merge steps. No previous-row keys are kept, because p2 never moves
		/// back.
		/// </summary>
		private static void OuterJoin(MultiColumn outerVals, MultiColumn innerVals, Column innerOids, Column innerResultOids) {
			long count = 0;
			long p2 = 0;

			int n = outerVals.Columns.Length;
			Type[] types = new Type[n];
			for (int i = 0; i < n; i++) {
				// Same type resolution as the composite inner merge: bool, DateTime and Guid
				// columns use their storage Type.
				var type = outerVals.Columns[i].DisplayType;
				types[i] = (type == typeof(bool) || type == typeof(DateTime) || type == typeof(Guid)) ?
					outerVals.Columns[i].Type : type;
			}
			byte*[] outerValsPtr = new byte*[n];
			byte*[] innerValsPtr = new byte*[n];

			long* innerOidsPtr = (long*)innerOids.PtrRead;
			long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

			for (int i = 0; i < n; i++) {
				outerValsPtr[i] = outerVals.Columns[i].PtrRead;
				innerValsPtr[i] = innerVals.Columns[i].PtrRead;
			}

			for (; count < outerVals.Count && p2 < innerVals.Count; ) {
				int comp = 0;
				for (int i = 0; i < n; i++) {
					if (types[i] == typeof(Int64)) {
						Int64 outerValue = ((Int64*)outerValsPtr[i])[count];
						Int64 innerValue = ((Int64*)innerValsPtr[i])[p2];
						if (outerValue == innerValue)
							continue;
						if (outerValue > innerValue) {
							comp = 1;
							break;
						}
						comp = -1;
						break;
					}
					if (types[i] == typeof(Int32)) {
						Int32 outerValue = ((Int32*)outerValsPtr[i])[count];
						Int32 innerValue = ((Int32*)innerValsPtr[i])[p2];
						if (outerValue == innerValue)
							continue;
						if (outerValue > innerValue) {
							comp = 1;
							break;
						}
						comp = -1;
						break;
					}
					if (types[i] == typeof(Int16)) {
						Int16 outerValue = ((Int16*)outerValsPtr[i])[count];
						Int16 innerValue = ((Int16*)innerValsPtr[i])[p2];
						if (outerValue == innerValue)
							continue;
						if (outerValue > innerValue) {
							comp = 1;
							break;
						}
						comp = -1;
						break;
					}
					if (types[i] == typeof(Byte)) {
						Byte outerValue = ((Byte*)outerValsPtr[i])[count];
						Byte innerValue = ((Byte*)innerValsPtr[i])[p2];
						if (outerValue == innerValue)
							continue;
						if (outerValue > innerValue) {
							comp = 1;
							break;
						}
						comp = -1;
						break;
					}
					if (types[i] == typeof(Char)) {
						Char outerValue = ((Char*)outerValsPtr[i])[count];
						Char innerValue = ((Char*)innerValsPtr[i])[p2];
						if (outerValue == innerValue)
							continue;
						if (outerValue > innerValue) {
							comp = 1;
							break;
						}
						comp = -1;
						break;
					}
					if (types[i] == typeof(Double)) {
						Double outerValue = ((Double*)outerValsPtr[i])[count];
						Double innerValue = ((Double*)innerValsPtr[i])[p2];
						if (outerValue == innerValue)
							continue;
						if (outerValue > innerValue) {
							comp = 1;
							break;
						}
						comp = -1;
						break;
					}
					if (types[i] == typeof(Single)) {
						Single outerValue = ((Single*)outerValsPtr[i])[count];
						Single innerValue = ((Single*)innerValsPtr[i])[p2];
						if (outerValue == innerValue)
							continue;
						if (outerValue > innerValue) {
							comp = 1;
							break;
						}
						comp = -1;
						break;
					}
					if (types[i] == typeof(Decimal)) {
						Decimal outerValue = ((Decimal*)outerValsPtr[i])[count];
						Decimal innerValue = ((Decimal*)innerValsPtr[i])[p2];
						if (outerValue == innerValue)
							continue;
						if (outerValue > innerValue) {
							comp = 1;
							break;
						}
						comp = -1;
						break;
					}
					// Text keys are resolved through each side's own Source, so the stored Int64
					// values may differ between the two columns while the texts match.
					if (types[i] == typeof(String)) {
						var outerRowIndex = ((Int64*)outerValsPtr[i])[count];
						var innerRowIndex = ((Int64*)innerValsPtr[i])[p2];
						string str1;
						str1 = outerVals.Columns[i].Source.Read(outerRowIndex, out str1);
						string str2;
						str2 = innerVals.Columns[i].Source.Read(innerRowIndex, out str2);
						comp = String.Compare(str1, str2);
						if (comp != 0)
							break;
					}
				}
				// On a match the outer row takes the inner row id and only count advances.
				if (comp == 0) {
					innerResultOidsPtr[count++] = innerOidsPtr[p2];
					continue;
				}
				if (comp == -1) {
					innerResultOidsPtr[count++] = -1;
					continue;
				}
				p2++;
			}
			// Outer values left after the inner side is exhausted get -1, and the count is set to
			// the outer count.
			for (; count < outerVals.Count; ) {
				innerResultOidsPtr[count++] = -1;
			}
			innerResultOids.Count = outerVals.Count;
		}
		#endregion

		#region array helpers

		/// <summary>
		/// Block-buffered form of the inner merge, in which ReadArray copies values from the
		/// columns BlockLength at a time. p1 and p2 are column positions, i1 and i2 the same
		/// positions inside the loaded value blocks, and j1 and j2 positions inside the row-id
		/// buffers, which are filled only from the first match in a block onward. Pairs collect in
		/// two result buffers that WriteArray flushes every BlockLength pairs and once at the end.
		/// </summary>
		private static void InnerJoin(Column outerVals, Column innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids, Int64[] outerValsBuf, Int64[] innerValsBuf) {
			long p1 = 0;
			long p2 = 0;
			long count = 0;

			long u1 = 0;
			long u2 = -1;
			bool isp = false;

			// Four row-id buffers of BlockLength Int64 values are allocated per call, 3,200,000
			// bytes together.
			Int64[] outerOidsBuf = new Int64[BlockLength];
			Int64[] innerOidsBuf = new Int64[BlockLength];
			Int64[] outerResultOidsBuf = new Int64[BlockLength];
			Int64[] innerResultOidsBuf = new Int64[BlockLength];

			// blockEnd1 is one past the last outer position loaded. Starting at 0 forces a load on
			// the first pass.
			long blockEnd1 = 0;
			int blockLength1 = 0;
			int i1 = 0;
			int j1 = 0;
			// Set once the outer row ids for the rest of the current block have been read into
			// outerOidsBuf.
			bool isReadBlock1 = false;

			// The inner block also keeps its start, because a rewind can move p2 back before it.
			long blockBegin2 = 0;
			long blockEnd2 = 0;
			int blockLength2 = 0;
			int i2 = 0;
			int j2 = 0;
			bool isReadBlock2 = false;

			// Number of pairs waiting in the result buffers; count is the column position where
			// they will be written.
			int j = 0;

			while (p1 < outerVals.Count && p2 < innerVals.Count) {
				// When the outer block is used up, the next one loads from p1 and its row ids are
				// marked unread.
				if (p1 >= blockEnd1) {
					// The last block may be short: 250,000 outer values load as 100,000, 100,000
					// and 50,000.
					blockLength1 = (int)Math.Min(BlockLength, outerVals.Count - p1);
					outerVals.ReadArray(p1, outerValsBuf, blockLength1);
					blockEnd1 = p1 + blockLength1;
					i1 = 0;
					j1 = 0;
					isReadBlock1 = false;
				}

				// The inner block reloads when p2 has left it in either direction. A reload after
				// a rewind starts at the rewound p2.
				if (p2 >= blockEnd2 || p2 < blockBegin2) {
					blockLength2 = (int)Math.Min(BlockLength, innerVals.Count - p2);
					innerVals.ReadArray(p2, innerValsBuf, blockLength2);
					blockBegin2 = p2;
					blockEnd2 = p2 + blockLength2;
					i2 = 0;
					j2 = 0;
					isReadBlock2 = false;
				}

				// Runs until either loaded block is used up. Control then returns to the while
				// loop, which reloads whichever block p1 or p2 has left.
				for (; i1 < blockLength1 && i2 < blockLength2; ) {
					Int64 outerValue = outerValsBuf[i1];
					if (isp) {
						isp = false;
						// Same rewind rule as the pointer merge, in block coordinates. When u2
						// lies inside the loaded inner block, i2 jumps to it and j2 moves by the
						// same amount. When u2 lies before the block, the loop breaks so the block
						// is reloaded from u2.
						if (u1 == outerValue && u2 != -1) {
							p2 = u2;
							u2 = -1;

							long diff = p2 - blockBegin2;
							if (diff < 0)
								break;
							// j2 - i2 is the fixed offset between the value block and the row-id
							// buffer, because both advance together, and keeping it puts j2 on the
							// same inner value's row id. If the ids were read when i2 was 40, the
							// offset is -40, and a rewind to i2 = 45 gives j2 = 5.
							j2 = (int)diff + (j2 - i2);
							i2 = (int)diff;
							// Restarts the step at the rewound inner position. Since u1 already
							// equals this outer value, isp stays false.
							continue;
						}
					}
					u1 = outerValue;
					Int64 innerValue = innerValsBuf[i2];
					if (outerValue == innerValue) {
						// First match in this outer block: the outer row ids are read from p1 to
						// the block end, so j1 = 0 lines up with i1.
						if (!isReadBlock1) {
							isReadBlock1 = true;
							j1 = 0;
							// Reads blockLength1 - i1 ids, the rest of the block; at i1 = 30 in a
							// block of 100,000 that is 99,970.
							outerOids.ReadArray(p1, outerOidsBuf, blockLength1 - i1);
						}
						// Inner row ids are read the same way, from p2 to the end of the loaded
						// inner block, and reset when that block reloads.
						if (!isReadBlock2) {
							isReadBlock2 = true;
							j2 = 0;
							innerOids.ReadArray(p2, innerOidsBuf, blockLength2 - i2);
						}

						outerResultOidsBuf[j] = outerOidsBuf[j1];
						innerResultOidsBuf[j] = innerOidsBuf[j2];
						// A full buffer of 100,000 pairs is written at count, and the buffer index
						// restarts at 0.
						if (++j == BlockLength) {
							outerResultOids.WriteArray(count, outerResultOidsBuf, j);
							innerResultOids.WriteArray(count, innerResultOidsBuf, j);
							count += j;
							j = 0;
						}

						if (u2 == -1)
							u2 = p2;

						// At the last element of the inner column the outer side moves instead,
						// as in the pointer merge.
						if (p2 == (innerVals.Count - 1)) {
							// The block, id-buffer and column counters move together, so all three
							// positions stay aligned.
							i1++;
							j1++;
							p1++;
							isp = true;
						} else {
							i2++;
							j2++;
							p2++;
							isp = false;
						}
						continue;
					}
					if (outerValue < innerValue) {
						i1++;
						j1++;
						p1++;
						isp = true;
					} else {
						i2++;
						j2++;
						p2++;
						isp = false;
					}
				}
			}
			// Flushes the remaining j pairs. With no match at all this writes zero elements at
			// position 0.
			outerResultOids.WriteArray(count, outerResultOidsBuf, j);
			innerResultOids.WriteArray(count, innerResultOidsBuf, j);
		}

		/// <summary>
		/// Int32 form of the block merge, with the same buffers, counters and rewind handling as
		/// the Int64 form.
		/// </summary>
		private static void InnerJoin(Column outerVals, Column innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids, Int32[] outerValsBuf, Int32[] innerValsBuf) {
			long p1 = 0;
			long p2 = 0;
			long count = 0;

			Int32 u1 = 0;
			long u2 = -1;
			bool isp = false;

			Int64[] outerOidsBuf = new Int64[BlockLength];
			Int64[] innerOidsBuf = new Int64[BlockLength];
			Int64[] outerResultOidsBuf = new Int64[BlockLength];
			Int64[] innerResultOidsBuf = new Int64[BlockLength];

			long blockEnd1 = 0;
			int blockLength1 = 0;
			int i1 = 0;
			int j1 = 0;
			bool isReadBlock1 = false;

			long blockBegin2 = 0;
			long blockEnd2 = 0;
			int blockLength2 = 0;
			int i2 = 0;
			int j2 = 0;
			bool isReadBlock2 = false;

			int j = 0;

			while (p1 < outerVals.Count && p2 < innerVals.Count) {
				if (p1 >= blockEnd1) {
					blockLength1 = (int)Math.Min(BlockLength, outerVals.Count - p1);
					outerVals.ReadArray(p1, outerValsBuf, blockLength1);
					blockEnd1 = p1 + blockLength1;
					i1 = 0;
					j1 = 0;
					isReadBlock1 = false;
				}

				if (p2 >= blockEnd2 || p2 < blockBegin2) {
					blockLength2 = (int)Math.Min(BlockLength, innerVals.Count - p2);
					innerVals.ReadArray(p2, innerValsBuf, blockLength2);
					blockBegin2 = p2;
					blockEnd2 = p2 + blockLength2;
					i2 = 0;
					j2 = 0;
					isReadBlock2 = false;
				}

				for (; i1 < blockLength1 && i2 < blockLength2; ) {
					Int32 outerValue = outerValsBuf[i1];
					if (isp) {
						isp = false;
						if (u1 == outerValue && u2 != -1) {
							p2 = u2;
							u2 = -1;

							long diff = p2 - blockBegin2;
							if (diff < 0)
								break;
							j2 = (int)diff + (j2 - i2);
							i2 = (int)diff;
							continue;
						}
					}
					u1 = outerValue;
					Int32 innerValue = innerValsBuf[i2];
					if (outerValue == innerValue) {
						if (!isReadBlock1) {
							isReadBlock1 = true;
							j1 = 0;
							outerOids.ReadArray(p1, outerOidsBuf, blockLength1 - i1);
						}
						if (!isReadBlock2) {
							isReadBlock2 = true;
							j2 = 0;
							innerOids.ReadArray(p2, innerOidsBuf, blockLength2 - i2);
						}

						outerResultOidsBuf[j] = outerOidsBuf[j1];
						innerResultOidsBuf[j] = innerOidsBuf[j2];
						if (++j == BlockLength) {
							outerResultOids.WriteArray(count, outerResultOidsBuf, j);
							innerResultOids.WriteArray(count, innerResultOidsBuf, j);
							count += j;
							j = 0;
						}

						if (u2 == -1)
							u2 = p2;

						// Here the outer side moves on a match at the last element of the loaded
						// inner block, not only at the end of the inner column. A following equal
						// outer value then rewinds to u2.
						if (i2 == (blockLength2 - 1)) {
							i1++;
							j1++;
							p1++;
							isp = true;
						} else {
							i2++;
							j2++;
							p2++;
							isp = false;
						}
						continue;
					}
					if (outerValue < innerValue) {
						i1++;
						j1++;
						p1++;
						isp = true;
					} else {
						i2++;
						j2++;
						p2++;
						isp = false;
					}
				}
			}
			outerResultOids.WriteArray(count, outerResultOidsBuf, j);
			innerResultOids.WriteArray(count, innerResultOidsBuf, j);
		}

		/// <summary>
		/// Int16 form of the block merge. Values are copied into short buffers and compared as
		/// signed numbers.
		/// </summary>
		private static void InnerJoin(Column outerVals, Column innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids, Int16[] outerValsBuf, Int16[] innerValsBuf) {
			long p1 = 0;
			long p2 = 0;
			long count = 0;

			Int16 u1 = 0;
			long u2 = -1;
			bool isp = false;

			Int64[] outerOidsBuf = new Int64[BlockLength];
			Int64[] innerOidsBuf = new Int64[BlockLength];
			Int64[] outerResultOidsBuf = new Int64[BlockLength];
			Int64[] innerResultOidsBuf = new Int64[BlockLength];

			long blockEnd1 = 0;
			int blockLength1 = 0;
			int i1 = 0;
			int j1 = 0;
			bool isReadBlock1 = false;

			long blockBegin2 = 0;
			long blockEnd2 = 0;
			int blockLength2 = 0;
			int i2 = 0;
			int j2 = 0;
			bool isReadBlock2 = false;

			int j = 0;

			while (p1 < outerVals.Count && p2 < innerVals.Count) {
				if (p1 >= blockEnd1) {
					blockLength1 = (int)Math.Min(BlockLength, outerVals.Count - p1);
					outerVals.ReadArray(p1, outerValsBuf, blockLength1);
					blockEnd1 = p1 + blockLength1;
					i1 = 0;
					j1 = 0;
					isReadBlock1 = false;
				}

				if (p2 >= blockEnd2 || p2 < blockBegin2) {
					blockLength2 = (int)Math.Min(BlockLength, innerVals.Count - p2);
					innerVals.ReadArray(p2, innerValsBuf, blockLength2);
					blockBegin2 = p2;
					blockEnd2 = p2 + blockLength2;
					i2 = 0;
					j2 = 0;
					isReadBlock2 = false;
				}

				for (; i1 < blockLength1 && i2 < blockLength2; ) {
					Int16 outerValue = outerValsBuf[i1];
					if (isp) {
						isp = false;
						if (u1 == outerValue && u2 != -1) {
							p2 = u2;
							u2 = -1;

							long diff = p2 - blockBegin2;
							if (diff < 0)
								break;
							j2 = (int)diff + (j2 - i2);
							i2 = (int)diff;
							continue;
						}
					}
					u1 = outerValue;
					Int16 innerValue = innerValsBuf[i2];
					if (outerValue == innerValue) {
						if (!isReadBlock1) {
							isReadBlock1 = true;
							j1 = 0;
							outerOids.ReadArray(p1, outerOidsBuf, blockLength1 - i1);
						}
						if (!isReadBlock2) {
							isReadBlock2 = true;
							j2 = 0;
							innerOids.ReadArray(p2, innerOidsBuf, blockLength2 - i2);
						}

						outerResultOidsBuf[j] = outerOidsBuf[j1];
						innerResultOidsBuf[j] = innerOidsBuf[j2];
						if (++j == BlockLength) {
							outerResultOids.WriteArray(count, outerResultOidsBuf, j);
							innerResultOids.WriteArray(count, innerResultOidsBuf, j);
							count += j;
							j = 0;
						}

						if (u2 == -1)
							u2 = p2;

						// Matches on the last element of the loaded inner block move the outer
						// side, as in the Int32 form.
						if (i2 == (blockLength2 - 1)) {
							i1++;
							j1++;
							p1++;
							isp = true;
						} else {
							i2++;
							j2++;
							p2++;
							isp = false;
						}
						continue;
					}
					if (outerValue < innerValue) {
						i1++;
						j1++;
						p1++;
						isp = true;
					} else {
						i2++;
						j2++;
						p2++;
						isp = false;
					}
				}
			}
			outerResultOids.WriteArray(count, outerResultOidsBuf, j);
			innerResultOids.WriteArray(count, innerResultOidsBuf, j);
		}

		/// <summary>
		/// Byte form of the block merge, in which values compare as unsigned numbers.
		/// </summary>
		private static void InnerJoin(Column outerVals, Column innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids, Byte[] outerValsBuf, Byte[] innerValsBuf) {

			long p1 = 0;
			long p2 = 0;
			long count = 0;

			Byte u1 = 0;
			long u2 = -1;
			bool isp = false;

			Int64[] outerOidsBuf = new Int64[BlockLength];
			Int64[] innerOidsBuf = new Int64[BlockLength];
			Int64[] outerResultOidsBuf = new Int64[BlockLength];
			Int64[] innerResultOidsBuf = new Int64[BlockLength];

			long blockEnd1 = 0;
			int blockLength1 = 0;
			int i1 = 0;
			int j1 = 0;
			bool isReadBlock1 = false;

			long blockBegin2 = 0;
			long blockEnd2 = 0;
			int blockLength2 = 0;
			int i2 = 0;
			int j2 = 0;
			bool isReadBlock2 = false;

			int j = 0;

			while (p1 < outerVals.Count && p2 < innerVals.Count) {
				if (p1 >= blockEnd1) {
					blockLength1 = (int)Math.Min(BlockLength, outerVals.Count - p1);
					outerVals.ReadArray(p1, outerValsBuf, blockLength1);
					blockEnd1 = p1 + blockLength1;
					i1 = 0;
					j1 = 0;
					isReadBlock1 = false;
				}

				if (p2 >= blockEnd2 || p2 < blockBegin2) {
					blockLength2 = (int)Math.Min(BlockLength, innerVals.Count - p2);
					innerVals.ReadArray(p2, innerValsBuf, blockLength2);
					blockBegin2 = p2;
					blockEnd2 = p2 + blockLength2;
					i2 = 0;
					j2 = 0;
					isReadBlock2 = false;
				}

				for (; i1 < blockLength1 && i2 < blockLength2; ) {
					Byte outerValue = outerValsBuf[i1];
					if (isp) {
						isp = false;
						if (u1 == outerValue && u2 != -1) {
							p2 = u2;
							u2 = -1;

							long diff = p2 - blockBegin2;
							if (diff < 0)
								break;
							j2 = (int)diff + (j2 - i2);
							i2 = (int)diff;
							continue;
						}
					}
					u1 = outerValue;
					Byte innerValue = innerValsBuf[i2];
					if (outerValue == innerValue) {
						if (!isReadBlock1) {
							isReadBlock1 = true;
							j1 = 0;
							// The ids from here to the end of the outer block are read at once, so
							// later matches in this block need no further reads.
							outerOids.ReadArray(p1, outerOidsBuf, blockLength1 - i1);
						}
						if (!isReadBlock2) {
							isReadBlock2 = true;
							j2 = 0;
							innerOids.ReadArray(p2, innerOidsBuf, blockLength2 - i2);
						}

						outerResultOidsBuf[j] = outerOidsBuf[j1];
						innerResultOidsBuf[j] = innerOidsBuf[j2];
						if (++j == BlockLength) {
							outerResultOids.WriteArray(count, outerResultOidsBuf, j);
							innerResultOids.WriteArray(count, innerResultOidsBuf, j);
							count += j;
							j = 0;
						}

						if (u2 == -1)
							u2 = p2;

						if (i2 == (blockLength2 - 1)) {
							i1++;
							j1++;
							p1++;
							isp = true;
						} else {
							i2++;
							j2++;
							p2++;
							isp = false;
						}
						continue;
					}
					if (outerValue < innerValue) {
						i1++;
						j1++;
						p1++;
						isp = true;
					} else {
						i2++;
						j2++;
						p2++;
						isp = false;
					}
				}
			}
			outerResultOids.WriteArray(count, outerResultOidsBuf, j);
			innerResultOids.WriteArray(count, innerResultOidsBuf, j);
		}

		/// <summary>
		/// Char form of the block merge, in which values compare by UTF-16 code unit.
		/// </summary>
		private static void InnerJoin(Column outerVals, Column innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids, Char[] outerValsBuf, Char[] innerValsBuf) {
			long p1 = 0;
			long p2 = 0;
			long count = 0;

			Char u1 = '\0';
			long u2 = -1;
			bool isp = false;

			Int64[] outerOidsBuf = new Int64[BlockLength];
			Int64[] innerOidsBuf = new Int64[BlockLength];
			Int64[] outerResultOidsBuf = new Int64[BlockLength];
			Int64[] innerResultOidsBuf = new Int64[BlockLength];

			long blockEnd1 = 0;
			int blockLength1 = 0;
			int i1 = 0;
			int j1 = 0;
			bool isReadBlock1 = false;

			long blockBegin2 = 0;
			long blockEnd2 = 0;
			int blockLength2 = 0;
			int i2 = 0;
			int j2 = 0;
			bool isReadBlock2 = false;

			int j = 0;

			while (p1 < outerVals.Count && p2 < innerVals.Count) {
				if (p1 >= blockEnd1) {
					blockLength1 = (int)Math.Min(BlockLength, outerVals.Count - p1);
					outerVals.ReadArray(p1, outerValsBuf, blockLength1);
					blockEnd1 = p1 + blockLength1;
					i1 = 0;
					j1 = 0;
					isReadBlock1 = false;
				}

				if (p2 >= blockEnd2 || p2 < blockBegin2) {
					blockLength2 = (int)Math.Min(BlockLength, innerVals.Count - p2);
					innerVals.ReadArray(p2, innerValsBuf, blockLength2);
					blockBegin2 = p2;
					blockEnd2 = p2 + blockLength2;
					i2 = 0;
					j2 = 0;
					isReadBlock2 = false;
				}

				for (; i1 < blockLength1 && i2 < blockLength2; ) {
					Char outerValue = outerValsBuf[i1];
					if (isp) {
						isp = false;
						if (u1 == outerValue && u2 != -1) {
							p2 = u2;
							u2 = -1;

							long diff = p2 - blockBegin2;
							if (diff < 0)
								break;
							j2 = (int)diff + (j2 - i2);
							i2 = (int)diff;
							continue;
						}
					}
					u1 = outerValue;
					Char innerValue = innerValsBuf[i2];
					if (outerValue == innerValue) {
						if (!isReadBlock1) {
							isReadBlock1 = true;
							j1 = 0;
							outerOids.ReadArray(p1, outerOidsBuf, blockLength1 - i1);
						}
						if (!isReadBlock2) {
							isReadBlock2 = true;
							j2 = 0;
							innerOids.ReadArray(p2, innerOidsBuf, blockLength2 - i2);
						}

						outerResultOidsBuf[j] = outerOidsBuf[j1];
						innerResultOidsBuf[j] = innerOidsBuf[j2];
						// Results are flushed in runs of exactly BlockLength pairs, so count is
						// always a multiple of 100,000 until the final flush.
						if (++j == BlockLength) {
							outerResultOids.WriteArray(count, outerResultOidsBuf, j);
							innerResultOids.WriteArray(count, innerResultOidsBuf, j);
							count += j;
							j = 0;
						}

						if (u2 == -1)
							u2 = p2;

						if (i2 == (blockLength2 - 1)) {
							i1++;
							j1++;
							p1++;
							isp = true;
						} else {
							i2++;
							j2++;
							p2++;
							isp = false;
						}
						continue;
					}
					if (outerValue < innerValue) {
						i1++;
						j1++;
						p1++;
						isp = true;
					} else {
						i2++;
						j2++;
						p2++;
						isp = false;
					}
				}
			}
			outerResultOids.WriteArray(count, outerResultOidsBuf, j);
			innerResultOids.WriteArray(count, innerResultOidsBuf, j);
		}

		/// <summary>
		/// Double form of the block merge. A NaN on either side takes the last branch and advances
		/// the inner side, and 0.0 matches -0.0.
		/// </summary>
		private static void InnerJoin(Column outerVals, Column innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids, Double[] outerValsBuf, Double[] innerValsBuf) {
			long p1 = 0;
			long p2 = 0;
			long count = 0;

			Double u1 = 0;
			long u2 = -1;
			bool isp = false;

			Int64[] outerOidsBuf = new Int64[BlockLength];
			Int64[] innerOidsBuf = new Int64[BlockLength];
			Int64[] outerResultOidsBuf = new Int64[BlockLength];
			Int64[] innerResultOidsBuf = new Int64[BlockLength];

			long blockEnd1 = 0;
			int blockLength1 = 0;
			int i1 = 0;
			int j1 = 0;
			bool isReadBlock1 = false;

			long blockBegin2 = 0;
			long blockEnd2 = 0;
			int blockLength2 = 0;
			int i2 = 0;
			int j2 = 0;
			bool isReadBlock2 = false;

			int j = 0;

			while (p1 < outerVals.Count && p2 < innerVals.Count) {
				if (p1 >= blockEnd1) {
					blockLength1 = (int)Math.Min(BlockLength, outerVals.Count - p1);
					outerVals.ReadArray(p1, outerValsBuf, blockLength1);
					blockEnd1 = p1 + blockLength1;
					i1 = 0;
					j1 = 0;
					isReadBlock1 = false;
				}

				if (p2 >= blockEnd2 || p2 < blockBegin2) {
					blockLength2 = (int)Math.Min(BlockLength, innerVals.Count - p2);
					innerVals.ReadArray(p2, innerValsBuf, blockLength2);
					blockBegin2 = p2;
					blockEnd2 = p2 + blockLength2;
					i2 = 0;
					j2 = 0;
					isReadBlock2 = false;
				}

				for (; i1 < blockLength1 && i2 < blockLength2; ) {
					Double outerValue = outerValsBuf[i1];
					if (isp) {
						isp = false;
						if (u1 == outerValue && u2 != -1) {
							p2 = u2;
							u2 = -1;

							long diff = p2 - blockBegin2;
							if (diff < 0)
								break;
							// The same offset formula as the Int64 form keeps j2 on the row id of
							// the rewound inner value.
							j2 = (int)diff + (j2 - i2);
							i2 = (int)diff;
							continue;
						}
					}
					u1 = outerValue;
					Double innerValue = innerValsBuf[i2];
					if (outerValue == innerValue) {
						if (!isReadBlock1) {
							isReadBlock1 = true;
							j1 = 0;
							outerOids.ReadArray(p1, outerOidsBuf, blockLength1 - i1);
						}
						if (!isReadBlock2) {
							isReadBlock2 = true;
							j2 = 0;
							innerOids.ReadArray(p2, innerOidsBuf, blockLength2 - i2);
						}

						outerResultOidsBuf[j] = outerOidsBuf[j1];
						innerResultOidsBuf[j] = innerOidsBuf[j2];
						if (++j == BlockLength) {
							outerResultOids.WriteArray(count, outerResultOidsBuf, j);
							innerResultOids.WriteArray(count, innerResultOidsBuf, j);
							count += j;
							j = 0;
						}

						if (u2 == -1)
							u2 = p2;

						if (i2 == (blockLength2 - 1)) {
							i1++;
							j1++;
							p1++;
							isp = true;
						} else {
							i2++;
							j2++;
							p2++;
							isp = false;
						}
						continue;
					}
					if (outerValue < innerValue) {
						i1++;
						j1++;
						p1++;
						isp = true;
					} else {
						i2++;
						j2++;
						p2++;
						isp = false;
					}
				}
			}
			outerResultOids.WriteArray(count, outerResultOidsBuf, j);
			innerResultOids.WriteArray(count, innerResultOidsBuf, j);
		}

		/// <summary>
		/// Single form of the block merge, with the same comparison rules as the Double form.
		/// </summary>
		private static void InnerJoin(Column outerVals, Column innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids, Single[] outerValsBuf, Single[] innerValsBuf) {
			long p1 = 0;
			long p2 = 0;
			long count = 0;

			Single u1 = 0;
			long u2 = -1;
			bool isp = false;

			Int64[] outerOidsBuf = new Int64[BlockLength];
			Int64[] innerOidsBuf = new Int64[BlockLength];
			Int64[] outerResultOidsBuf = new Int64[BlockLength];
			Int64[] innerResultOidsBuf = new Int64[BlockLength];

			long blockEnd1 = 0;
			int blockLength1 = 0;
			int i1 = 0;
			int j1 = 0;
			bool isReadBlock1 = false;

			long blockBegin2 = 0;
			long blockEnd2 = 0;
			int blockLength2 = 0;
			int i2 = 0;
			int j2 = 0;
			bool isReadBlock2 = false;

			int j = 0;

			while (p1 < outerVals.Count && p2 < innerVals.Count) {
				if (p1 >= blockEnd1) {
					blockLength1 = (int)Math.Min(BlockLength, outerVals.Count - p1);
					outerVals.ReadArray(p1, outerValsBuf, blockLength1);
					blockEnd1 = p1 + blockLength1;
					i1 = 0;
					j1 = 0;
					isReadBlock1 = false;
				}

				if (p2 >= blockEnd2 || p2 < blockBegin2) {
					blockLength2 = (int)Math.Min(BlockLength, innerVals.Count - p2);
					innerVals.ReadArray(p2, innerValsBuf, blockLength2);
					blockBegin2 = p2;
					blockEnd2 = p2 + blockLength2;
					i2 = 0;
					j2 = 0;
					isReadBlock2 = false;
				}

				for (; i1 < blockLength1 && i2 < blockLength2; ) {
					Single outerValue = outerValsBuf[i1];
					if (isp) {
						isp = false;
						if (u1 == outerValue && u2 != -1) {
							p2 = u2;
							u2 = -1;

							long diff = p2 - blockBegin2;
							if (diff < 0)
								break;
							// Rewinding inside the loaded block keeps the inner row ids already
							// read, so no ReadArray is needed.
							j2 = (int)diff + (j2 - i2);
							i2 = (int)diff;
							continue;
						}
					}
					u1 = outerValue;
					Single innerValue = innerValsBuf[i2];
					if (outerValue == innerValue) {
						if (!isReadBlock1) {
							isReadBlock1 = true;
							j1 = 0;
							outerOids.ReadArray(p1, outerOidsBuf, blockLength1 - i1);
						}
						if (!isReadBlock2) {
							isReadBlock2 = true;
							j2 = 0;
							innerOids.ReadArray(p2, innerOidsBuf, blockLength2 - i2);
						}

						outerResultOidsBuf[j] = outerOidsBuf[j1];
						innerResultOidsBuf[j] = innerOidsBuf[j2];
						if (++j == BlockLength) {
							outerResultOids.WriteArray(count, outerResultOidsBuf, j);
							innerResultOids.WriteArray(count, innerResultOidsBuf, j);
							count += j;
							j = 0;
						}

						if (u2 == -1)
							u2 = p2;

						if (i2 == (blockLength2 - 1)) {
							i1++;
							j1++;
							p1++;
							isp = true;
						} else {
							i2++;
							j2++;
							p2++;
							isp = false;
						}
						continue;
					}
					if (outerValue < innerValue) {
						i1++;
						j1++;
						p1++;
						isp = true;
					} else {
						i2++;
						j2++;
						p2++;
						isp = false;
					}
				}
			}
			outerResultOids.WriteArray(count, outerResultOidsBuf, j);
			innerResultOids.WriteArray(count, innerResultOidsBuf, j);
		}

		/// <summary>
		/// Decimal form of the block merge, in which values of different scale but equal value
		/// match.
		/// </summary>
		private static void InnerJoin(Column outerVals, Column innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids, Decimal[] outerValsBuf, Decimal[] innerValsBuf) {
			long p1 = 0;
			long p2 = 0;
			long count = 0;

			Decimal u1 = 0;
			long u2 = -1;
			bool isp = false;

			Int64[] outerOidsBuf = new Int64[BlockLength];
			Int64[] innerOidsBuf = new Int64[BlockLength];
			Int64[] outerResultOidsBuf = new Int64[BlockLength];
			Int64[] innerResultOidsBuf = new Int64[BlockLength];

			long blockEnd1 = 0;
			int blockLength1 = 0;
			int i1 = 0;
			int j1 = 0;
			bool isReadBlock1 = false;

			long blockBegin2 = 0;
			long blockEnd2 = 0;
			int blockLength2 = 0;
			int i2 = 0;
			int j2 = 0;
			bool isReadBlock2 = false;

			int j = 0;

			while (p1 < outerVals.Count && p2 < innerVals.Count) {
				if (p1 >= blockEnd1) {
					blockLength1 = (int)Math.Min(BlockLength, outerVals.Count - p1);
					outerVals.ReadArray(p1, outerValsBuf, blockLength1);
					blockEnd1 = p1 + blockLength1;
					i1 = 0;
					j1 = 0;
					isReadBlock1 = false;
				}

				if (p2 >= blockEnd2 || p2 < blockBegin2) {
					blockLength2 = (int)Math.Min(BlockLength, innerVals.Count - p2);
					innerVals.ReadArray(p2, innerValsBuf, blockLength2);
					blockBegin2 = p2;
					blockEnd2 = p2 + blockLength2;
					i2 = 0;
					j2 = 0;
					isReadBlock2 = false;
				}

				for (; i1 < blockLength1 && i2 < blockLength2; ) {
					Decimal outerValue = outerValsBuf[i1];
					if (isp) {
						isp = false;
						if (u1 == outerValue && u2 != -1) {
							p2 = u2;
							u2 = -1;

							long diff = p2 - blockBegin2;
							if (diff < 0)
								break;
							j2 = (int)diff + (j2 - i2);
							i2 = (int)diff;
							continue;
						}
					}
					u1 = outerValue;
					Decimal innerValue = innerValsBuf[i2];
					if (outerValue == innerValue) {
						if (!isReadBlock1) {
							isReadBlock1 = true;
							j1 = 0;
							outerOids.ReadArray(p1, outerOidsBuf, blockLength1 - i1);
						}
						if (!isReadBlock2) {
							isReadBlock2 = true;
							j2 = 0;
							innerOids.ReadArray(p2, innerOidsBuf, blockLength2 - i2);
						}

						outerResultOidsBuf[j] = outerOidsBuf[j1];
						innerResultOidsBuf[j] = innerOidsBuf[j2];
						// The result buffers are shared by all blocks, and j is not reset when
						// value blocks reload.
						if (++j == BlockLength) {
							outerResultOids.WriteArray(count, outerResultOidsBuf, j);
							innerResultOids.WriteArray(count, innerResultOidsBuf, j);
							count += j;
							j = 0;
						}

						if (u2 == -1)
							u2 = p2;

						if (i2 == (blockLength2 - 1)) {
							i1++;
							j1++;
							p1++;
							isp = true;
						} else {
							i2++;
							j2++;
							p2++;
							isp = false;
						}
						continue;
					}
					if (outerValue < innerValue) {
						i1++;
						j1++;
						p1++;
						isp = true;
					} else {
						i2++;
						j2++;
						p2++;
						isp = false;
					}
				}
			}
			outerResultOids.WriteArray(count, outerResultOidsBuf, j);
			innerResultOids.WriteArray(count, innerResultOidsBuf, j);
		}

		/// <summary>
		/// String form of the block merge, and the one the dispatcher calls for columns whose
		/// DisplayType is string. ReadArray fills its value buffers with text. Ordering and
		/// equality both use String.Compare, so every pair is found only when the index order
		/// follows the same comparison.
		/// </summary>
		private static void InnerJoin(Column outerVals, Column innerVals, Column outerOids, Column innerOids, Column outerResultOids, Column innerResultOids, String[] outerValsBuf, String[] innerValsBuf) {
			long p1 = 0;
			long p2 = 0;
			long count = 0;

			// u1 is null until the first step, but it is not compared before it is set, because
			// isp starts false.
			String u1 = null;
			long u2 = -1;
			bool isp = false;

			Int64[] outerOidsBuf = new Int64[BlockLength];
			Int64[] innerOidsBuf = new Int64[BlockLength];
			Int64[] outerResultOidsBuf = new Int64[BlockLength];
			Int64[] innerResultOidsBuf = new Int64[BlockLength];

			long blockEnd1 = 0;
			int blockLength1 = 0;
			int i1 = 0;
			int j1 = 0;
			bool isReadBlock1 = false;

			long blockBegin2 = 0;
			long blockEnd2 = 0;
			int blockLength2 = 0;
			int i2 = 0;
			int j2 = 0;
			bool isReadBlock2 = false;

			int j = 0;

			while (p1 < outerVals.Count && p2 < innerVals.Count) {
				if (p1 >= blockEnd1) {
					blockLength1 = (int)Math.Min(BlockLength, outerVals.Count - p1);
					outerVals.ReadArray(p1, outerValsBuf, blockLength1);
					blockEnd1 = p1 + blockLength1;
					i1 = 0;
					j1 = 0;
					isReadBlock1 = false;
				}

				if (p2 >= blockEnd2 || p2 < blockBegin2) {
					blockLength2 = (int)Math.Min(BlockLength, innerVals.Count - p2);
					innerVals.ReadArray(p2, innerValsBuf, blockLength2);
					blockBegin2 = p2;
					blockEnd2 = p2 + blockLength2;
					i2 = 0;
					j2 = 0;
					isReadBlock2 = false;
				}

				for (; i1 < blockLength1 && i2 < blockLength2; ) {
					String outerValue = outerValsBuf[i1];
					if (isp) {
						isp = false;
						// A repeated outer string is detected with String.Compare, so strings the
						// current culture ranks as equal count as a repeat.
						if (String.Compare(u1, outerValue) == 0 && u2 != -1) {
							p2 = u2;
							u2 = -1;

							long diff = p2 - blockBegin2;
							if (diff < 0)
								break;
							j2 = (int)diff + (j2 - i2);
							i2 = (int)diff;
							continue;
						}
					}
					u1 = outerValue;
					String innerValue = innerValsBuf[i2];
					if (String.Compare(outerValue, innerValue) == 0) {
						if (!isReadBlock1) {
							isReadBlock1 = true;
							j1 = 0;
							outerOids.ReadArray(p1, outerOidsBuf, blockLength1 - i1);
						}
						if (!isReadBlock2) {
							isReadBlock2 = true;
							j2 = 0;
							innerOids.ReadArray(p2, innerOidsBuf, blockLength2 - i2);
						}

						outerResultOidsBuf[j] = outerOidsBuf[j1];
						innerResultOidsBuf[j] = innerOidsBuf[j2];
						if (++j == BlockLength) {
							outerResultOids.WriteArray(count, outerResultOidsBuf, j);
							innerResultOids.WriteArray(count, innerResultOidsBuf, j);
							count += j;
							j = 0;
						}

						if (u2 == -1)
							u2 = p2;

						// As in the Int64 block merge, the outer side takes over only at the last
						// element of the whole inner column.
						if (p2 == (innerVals.Count - 1)) {
							i1++;
							j1++;
							p1++;
							isp = true;
						} else {
							i2++;
							j2++;
							p2++;
							isp = false;
						}
						continue;
					}
					// String.Compare runs a second time here for the order; a negative result
					// advances the outer side.
					if (String.Compare(outerValue, innerValue) < 0) {
						i1++;
						j1++;
						p1++;
						isp = true;
					} else {
						i2++;
						j2++;
						p2++;
						isp = false;
					}
				}
			}
			outerResultOids.WriteArray(count, outerResultOidsBuf, j);
			innerResultOids.WriteArray(count, innerResultOidsBuf, j);
		}

		/// <summary>
		/// Block-buffered left merge. count1 and count2 are column positions, and i is the position
		/// both in the outer block and in resultBuf, so resultBuf holds the results of the loaded
		/// outer block. i2 is the inner block position and j the matching position in innerOidsBuf.
		/// Each outer block's results are written at begin when the next block loads, and after the
		/// merge the remaining outer values are written as -1.
		/// </summary>
		private static void OuterJoin(Column outerVals, Column innerVals, Column innerOids, Column innerResultOids, Int64[] outerValsBuf, Int64[] innerValsBuf) {
			Int64[] innerOidsBuf = new Int64[BlockLength];
			Int64[] resultBuf = new Int64[BlockLength];

			long count1 = 0;
			long begin = 0;
			long count2 = 0;
			int i = 0;
			int j = 0;

			long blockEnd1 = 0;
			int blockLength1 = 0;

			long blockEnd2 = 0;
			int blockLength2 = 0;
			bool isReadBlock2 = false;

			int i2 = 0;

			while (count1 < outerVals.Count && count2 < innerVals.Count) {
				if (count1 >= blockEnd1) {
					// Writes the previous block's results at its start. On the first pass
					// blockLength1 is 0, so nothing is written.
					innerResultOids.WriteArray(begin, resultBuf, blockLength1);

					blockLength1 = (int)Math.Min(BlockLength, outerVals.Count - count1);
					outerVals.ReadArray(count1, outerValsBuf, blockLength1);

					blockEnd1 = count1 + blockLength1;
					begin = count1;

					i = 0;
				}

				// When the inner block is used up, the next one loads and its row ids are marked
				// unread. The inner position never moves back here, so no check for a position
				// before the block is needed.
				if (count2 >= blockEnd2) {
					blockLength2 = (int)Math.Min(BlockLength, innerVals.Count - count2);
					innerVals.ReadArray(count2, innerValsBuf, blockLength2);

					blockEnd2 = count2 + blockLength2;

					i2 = 0;
					j = 0;

					isReadBlock2 = false;
				}

				for (; i < blockLength1 && i2 < blockLength2; ) {
					Int64 outerValue = outerValsBuf[i];
					Int64 innerValue = innerValsBuf[i2];
					if (outerValue == innerValue) {
						if (!isReadBlock2) {
							isReadBlock2 = true;
							j = 0;
							// Row ids are read from the current inner position to the block end,
							// so j = 0 lines up with i2 at this moment; j then advances with i2.
							innerOids.ReadArray(count2, innerOidsBuf, blockLength2 - i2);
						}

						// Equal values keep the inner position, so the next outer value is
						// compared with the same inner row.
						resultBuf[i] = innerOidsBuf[j];
						i++;
						count1++;
						continue;
					}
					if (outerValue < innerValue) {
						// An outer value below the current inner value has no match, and its slot
						// gets -1.
						resultBuf[i] = -1;
						i++;
						count1++;
						continue;
					}
					i2++;
					j++;
					count2++;
				}
			}
			// Writes the current block's entries at begin, at most blockLength1 of them.
			innerResultOids.WriteArray(begin, resultBuf, Math.Min(blockLength1, i + 1));
			// Outer values left after the inner side is exhausted are written as -1 in blocks.
			// With 250,000 outer values and an empty inner column this writes 100,000, 100,000 and
			// 50,000 entries.
			while (count1 < outerVals.Count) {
				i = 0;
				int blockSize = (int)Math.Min(BlockLength, outerVals.Count - count1);
				while (i < blockSize)
					resultBuf[i++] = -1;
				innerResultOids.WriteArray(count1, resultBuf, blockSize);
				count1 += blockSize;
			}
		}

		/// <summary>
		/// Int32 form of the buffered left merge, with the same blocks, offsets and trailing -1
		/// fill as the Int64 form.
		/// </summary>
		private static void OuterJoin(Column outerVals, Column innerVals, Column innerOids, Column innerResultOids, Int32[] outerValsBuf, Int32[] innerValsBuf) {
			Int64[] innerOidsBuf = new Int64[BlockLength];
			Int64[] resultBuf = new Int64[BlockLength];

			long count1 = 0;
			long begin = 0;
			long count2 = 0;
			int i = 0;
			int j = 0;

			long blockEnd1 = 0;
			int blockLength1 = 0;

			long blockEnd2 = 0;
			int blockLength2 = 0;
			bool isReadBlock2 = false;

			int i2 = 0;

			while (count1 < outerVals.Count && count2 < innerVals.Count) {
				if (count1 >= blockEnd1) {
					innerResultOids.WriteArray(begin, resultBuf, blockLength1);

					blockLength1 = (int)Math.Min(BlockLength, outerVals.Count - count1);
					outerVals.ReadArray(count1, outerValsBuf, blockLength1);

					blockEnd1 = count1 + blockLength1;
					begin = count1;

					i = 0;
				}

				if (count2 >= blockEnd2) {
					blockLength2 = (int)Math.Min(BlockLength, innerVals.Count - count2);
					innerVals.ReadArray(count2, innerValsBuf, blockLength2);

					blockEnd2 = count2 + blockLength2;

					i2 = 0;
					j = 0;

					isReadBlock2 = false;
				}

				for (; i < blockLength1 && i2 < blockLength2; ) {
					Int32 outerValue = outerValsBuf[i];
					Int32 innerValue = innerValsBuf[i2];
					if (outerValue == innerValue) {
						if (!isReadBlock2) {
							isReadBlock2 = true;
							j = 0;
							// The ids are read starting at count2, which is the column position of
							// i2 at this moment.
							innerOids.ReadArray(count2, innerOidsBuf, blockLength2 - i2);
						}

						resultBuf[i] = innerOidsBuf[j];
						i++;
						count1++;
						continue;
					}
					if (outerValue < innerValue) {
						resultBuf[i] = -1;
						i++;
						count1++;
						continue;
					}
					i2++;
					j++;
					count2++;
				}
			}
			innerResultOids.WriteArray(begin, resultBuf, Math.Min(blockLength1, i + 1));
			while (count1 < outerVals.Count) {
				i = 0;
				int blockSize = (int)Math.Min(BlockLength, outerVals.Count - count1);
				while (i < blockSize)
					resultBuf[i++] = -1;
				innerResultOids.WriteArray(count1, resultBuf, blockSize);
				count1 += blockSize;
			}
		}

		/// <summary>
		/// Int16 form of the buffered left merge, with signed comparison.
		/// </summary>
		private static void OuterJoin(Column outerVals, Column innerVals, Column innerOids, Column innerResultOids, Int16[] outerValsBuf, Int16[] innerValsBuf) {
			Int64[] innerOidsBuf = new Int64[BlockLength];
			Int64[] resultBuf = new Int64[BlockLength];

			long count1 = 0;
			long begin = 0;
			long count2 = 0;
			int i = 0;
			int j = 0;

			long blockEnd1 = 0;
			int blockLength1 = 0;

			long blockEnd2 = 0;
			int blockLength2 = 0;
			bool isReadBlock2 = false;

			int i2 = 0;

			while (count1 < outerVals.Count && count2 < innerVals.Count) {
				if (count1 >= blockEnd1) {
					innerResultOids.WriteArray(begin, resultBuf, blockLength1);

					blockLength1 = (int)Math.Min(BlockLength, outerVals.Count - count1);
					outerVals.ReadArray(count1, outerValsBuf, blockLength1);

					blockEnd1 = count1 + blockLength1;
					begin = count1;

					i = 0;
				}

				if (count2 >= blockEnd2) {
					blockLength2 = (int)Math.Min(BlockLength, innerVals.Count - count2);
					innerVals.ReadArray(count2, innerValsBuf, blockLength2);

					blockEnd2 = count2 + blockLength2;

					i2 = 0;
					j = 0;

					isReadBlock2 = false;
				}

				for (; i < blockLength1 && i2 < blockLength2; ) {
					Int16 outerValue = outerValsBuf[i];
					Int16 innerValue = innerValsBuf[i2];
					if (outerValue == innerValue) {
						if (!isReadBlock2) {
							isReadBlock2 = true;
							j = 0;
							innerOids.ReadArray(count2, innerOidsBuf, blockLength2 - i2);
						}

						// j points at the row id of the inner value at i2, because both have
						// advanced together since the ids were read.
						resultBuf[i] = innerOidsBuf[j];
						i++;
						count1++;
						continue;
					}
					if (outerValue < innerValue) {
						resultBuf[i] = -1;
						i++;
						count1++;
						continue;
					}
					i2++;
					j++;
					count2++;
				}
			}
			innerResultOids.WriteArray(begin, resultBuf, Math.Min(blockLength1, i + 1));
			while (count1 < outerVals.Count) {
				i = 0;
				int blockSize = (int)Math.Min(BlockLength, outerVals.Count - count1);
				while (i < blockSize)
					resultBuf[i++] = -1;
				innerResultOids.WriteArray(count1, resultBuf, blockSize);
				count1 += blockSize;
			}
		}

		/// <summary>
		/// Byte form of the buffered left merge, with unsigned comparison.
		/// </summary>
		private static void OuterJoin(Column outerVals, Column innerVals, Column innerOids, Column innerResultOids, Byte[] outerValsBuf, Byte[] innerValsBuf) {
			Int64[] innerOidsBuf = new Int64[BlockLength];
			Int64[] resultBuf = new Int64[BlockLength];

			long count1 = 0;
			long begin = 0;
			long count2 = 0;
			int i = 0;
			int j = 0;

			long blockEnd1 = 0;
			int blockLength1 = 0;

			long blockEnd2 = 0;
			int blockLength2 = 0;
			bool isReadBlock2 = false;

			int i2 = 0;

			while (count1 < outerVals.Count && count2 < innerVals.Count) {
				if (count1 >= blockEnd1) {
					innerResultOids.WriteArray(begin, resultBuf, blockLength1);

					blockLength1 = (int)Math.Min(BlockLength, outerVals.Count - count1);
					outerVals.ReadArray(count1, outerValsBuf, blockLength1);

					blockEnd1 = count1 + blockLength1;
					begin = count1;

					i = 0;
				}

				if (count2 >= blockEnd2) {
					blockLength2 = (int)Math.Min(BlockLength, innerVals.Count - count2);
					innerVals.ReadArray(count2, innerValsBuf, blockLength2);

					blockEnd2 = count2 + blockLength2;

					i2 = 0;
					j = 0;

					isReadBlock2 = false;
				}

				for (; i < blockLength1 && i2 < blockLength2; ) {
					Byte outerValue = outerValsBuf[i];
					Byte innerValue = innerValsBuf[i2];
					if (outerValue == innerValue) {
						if (!isReadBlock2) {
							isReadBlock2 = true;
							j = 0;
							innerOids.ReadArray(count2, innerOidsBuf, blockLength2 - i2);
						}

						resultBuf[i] = innerOidsBuf[j];
						i++;
						count1++;
						continue;
					}
					// Outer bytes below the current inner byte get -1, because later inner values
					// are never smaller.
					if (outerValue < innerValue) {
						resultBuf[i] = -1;
						i++;
						count1++;
						continue;
					}
					i2++;
					j++;
					count2++;
				}
			}
			innerResultOids.WriteArray(begin, resultBuf, Math.Min(blockLength1, i + 1));
			while (count1 < outerVals.Count) {
				i = 0;
				int blockSize = (int)Math.Min(BlockLength, outerVals.Count - count1);
				while (i < blockSize)
					resultBuf[i++] = -1;
				innerResultOids.WriteArray(count1, resultBuf, blockSize);
				count1 += blockSize;
			}
		}

		/// <summary>
		/// Char form of the buffered left merge, with comparison by UTF-16 code unit.
		/// </summary>
		private static void OuterJoin(Column outerVals, Column innerVals, Column innerOids, Column innerResultOids, Char[] outerValsBuf, Char[] innerValsBuf) {
			Int64[] innerOidsBuf = new Int64[BlockLength];
			Int64[] resultBuf = new Int64[BlockLength];

			long count1 = 0;
			long begin = 0;
			long count2 = 0;
			int i = 0;
			int j = 0;

			long blockEnd1 = 0;
			int blockLength1 = 0;

			long blockEnd2 = 0;
			int blockLength2 = 0;
			bool isReadBlock2 = false;

			int i2 = 0;

			while (count1 < outerVals.Count && count2 < innerVals.Count) {
				if (count1 >= blockEnd1) {
					innerResultOids.WriteArray(begin, resultBuf, blockLength1);

					blockLength1 = (int)Math.Min(BlockLength, outerVals.Count - count1);
					outerVals.ReadArray(count1, outerValsBuf, blockLength1);

					blockEnd1 = count1 + blockLength1;
					begin = count1;

					i = 0;
				}

				if (count2 >= blockEnd2) {
					blockLength2 = (int)Math.Min(BlockLength, innerVals.Count - count2);
					innerVals.ReadArray(count2, innerValsBuf, blockLength2);

					blockEnd2 = count2 + blockLength2;

					i2 = 0;
					j = 0;

					isReadBlock2 = false;
				}

				for (; i < blockLength1 && i2 < blockLength2; ) {
					Char outerValue = outerValsBuf[i];
					Char innerValue = innerValsBuf[i2];
					if (outerValue == innerValue) {
						if (!isReadBlock2) {
							isReadBlock2 = true;
							j = 0;
							innerOids.ReadArray(count2, innerOidsBuf, blockLength2 - i2);
						}

						resultBuf[i] = innerOidsBuf[j];
						i++;
						count1++;
						continue;
					}
					if (outerValue < innerValue) {
						resultBuf[i] = -1;
						i++;
						count1++;
						continue;
					}
					i2++;
					j++;
					count2++;
				}
			}
			// This flush covers the block the loop stopped in, since the earlier writes happened
			// only when a new outer block loaded.
			innerResultOids.WriteArray(begin, resultBuf, Math.Min(blockLength1, i + 1));
			while (count1 < outerVals.Count) {
				i = 0;
				int blockSize = (int)Math.Min(BlockLength, outerVals.Count - count1);
				while (i < blockSize)
					resultBuf[i++] = -1;
				innerResultOids.WriteArray(count1, resultBuf, blockSize);
				count1 += blockSize;
			}
		}

		/// <summary>
		/// Double form of the buffered left merge, in which 0.0 and -0.0 compare equal and match.
		/// </summary>
		private static void OuterJoin(Column outerVals, Column innerVals, Column innerOids, Column innerResultOids, Double[] outerValsBuf, Double[] innerValsBuf) {
			Int64[] innerOidsBuf = new Int64[BlockLength];
			Int64[] resultBuf = new Int64[BlockLength];

			long count1 = 0;
			long begin = 0;
			long count2 = 0;
			int i = 0;
			int j = 0;

			long blockEnd1 = 0;
			int blockLength1 = 0;

			long blockEnd2 = 0;
			int blockLength2 = 0;
			bool isReadBlock2 = false;

			int i2 = 0;

			while (count1 < outerVals.Count && count2 < innerVals.Count) {
				if (count1 >= blockEnd1) {
					innerResultOids.WriteArray(begin, resultBuf, blockLength1);

					blockLength1 = (int)Math.Min(BlockLength, outerVals.Count - count1);
					outerVals.ReadArray(count1, outerValsBuf, blockLength1);

					blockEnd1 = count1 + blockLength1;
					begin = count1;

					i = 0;
				}

				if (count2 >= blockEnd2) {
					blockLength2 = (int)Math.Min(BlockLength, innerVals.Count - count2);
					innerVals.ReadArray(count2, innerValsBuf, blockLength2);

					blockEnd2 = count2 + blockLength2;

					i2 = 0;
					j = 0;

					isReadBlock2 = false;
				}

				for (; i < blockLength1 && i2 < blockLength2; ) {
					Double outerValue = outerValsBuf[i];
					Double innerValue = innerValsBuf[i2];
					if (outerValue == innerValue) {
						if (!isReadBlock2) {
							isReadBlock2 = true;
							j = 0;
							innerOids.ReadArray(count2, innerOidsBuf, blockLength2 - i2);
						}

						resultBuf[i] = innerOidsBuf[j];
						i++;
						count1++;
						continue;
					}
					if (outerValue < innerValue) {
						resultBuf[i] = -1;
						i++;
						count1++;
						continue;
					}
					// Skipping an inner value moves i2, j and count2 together.
					i2++;
					j++;
					count2++;
				}
			}
			innerResultOids.WriteArray(begin, resultBuf, Math.Min(blockLength1, i + 1));
			while (count1 < outerVals.Count) {
				i = 0;
				int blockSize = (int)Math.Min(BlockLength, outerVals.Count - count1);
				while (i < blockSize)
					resultBuf[i++] = -1;
				innerResultOids.WriteArray(count1, resultBuf, blockSize);
				count1 += blockSize;
			}
		}

		/// <summary>
		/// Single form of the buffered left merge, with the same comparison rules as the Double
		/// form.
		/// </summary>
		private static void OuterJoin(Column outerVals, Column innerVals, Column innerOids, Column innerResultOids, Single[] outerValsBuf, Single[] innerValsBuf) {
			Int64[] innerOidsBuf = new Int64[BlockLength];
			Int64[] resultBuf = new Int64[BlockLength];

			long count1 = 0;
			long begin = 0;
			long count2 = 0;
			int i = 0;
			int j = 0;

			long blockEnd1 = 0;
			int blockLength1 = 0;

			long blockEnd2 = 0;
			int blockLength2 = 0;
			bool isReadBlock2 = false;

			int i2 = 0;

			while (count1 < outerVals.Count && count2 < innerVals.Count) {
				if (count1 >= blockEnd1) {
					innerResultOids.WriteArray(begin, resultBuf, blockLength1);

					blockLength1 = (int)Math.Min(BlockLength, outerVals.Count - count1);
					outerVals.ReadArray(count1, outerValsBuf, blockLength1);

					blockEnd1 = count1 + blockLength1;
					begin = count1;

					i = 0;
				}

				if (count2 >= blockEnd2) {
					blockLength2 = (int)Math.Min(BlockLength, innerVals.Count - count2);
					innerVals.ReadArray(count2, innerValsBuf, blockLength2);

					blockEnd2 = count2 + blockLength2;

					i2 = 0;
					j = 0;

					isReadBlock2 = false;
				}

				for (; i < blockLength1 && i2 < blockLength2; ) {
					Single outerValue = outerValsBuf[i];
					Single innerValue = innerValsBuf[i2];
					if (outerValue == innerValue) {
						if (!isReadBlock2) {
							isReadBlock2 = true;
							j = 0;
							innerOids.ReadArray(count2, innerOidsBuf, blockLength2 - i2);
						}

						resultBuf[i] = innerOidsBuf[j];
						i++;
						count1++;
						continue;
					}
					if (outerValue < innerValue) {
						resultBuf[i] = -1;
						i++;
						count1++;
						continue;
					}
					i2++;
					j++;
					count2++;
				}
			}
			// Writes at begin, the column position of the first value in the current outer block.
			innerResultOids.WriteArray(begin, resultBuf, Math.Min(blockLength1, i + 1));
			while (count1 < outerVals.Count) {
				i = 0;
				int blockSize = (int)Math.Min(BlockLength, outerVals.Count - count1);
				while (i < blockSize)
					resultBuf[i++] = -1;
				innerResultOids.WriteArray(count1, resultBuf, blockSize);
				count1 += blockSize;
			}
		}

		/// <summary>
		/// Decimal form of the buffered left merge, in which values of different scale but equal
		/// value match.
		/// </summary>
		private static void OuterJoin(Column outerVals, Column innerVals, Column innerOids, Column innerResultOids, Decimal[] outerValsBuf, Decimal[] innerValsBuf) {
			Int64[] innerOidsBuf = new Int64[BlockLength];
			Int64[] resultBuf = new Int64[BlockLength];

			long count1 = 0;
			long begin = 0;
			long count2 = 0;
			int i = 0;
			int j = 0;

			long blockEnd1 = 0;
			int blockLength1 = 0;

			long blockEnd2 = 0;
			int blockLength2 = 0;
			bool isReadBlock2 = false;

			int i2 = 0;

			while (count1 < outerVals.Count && count2 < innerVals.Count) {
				if (count1 >= blockEnd1) {
					innerResultOids.WriteArray(begin, resultBuf, blockLength1);

					blockLength1 = (int)Math.Min(BlockLength, outerVals.Count - count1);
					outerVals.ReadArray(count1, outerValsBuf, blockLength1);

					blockEnd1 = count1 + blockLength1;
					begin = count1;

					i = 0;
				}

				if (count2 >= blockEnd2) {
					blockLength2 = (int)Math.Min(BlockLength, innerVals.Count - count2);
					innerVals.ReadArray(count2, innerValsBuf, blockLength2);

					blockEnd2 = count2 + blockLength2;

					i2 = 0;
					j = 0;

					isReadBlock2 = false;
				}

				for (; i < blockLength1 && i2 < blockLength2; ) {
					Decimal outerValue = outerValsBuf[i];
					Decimal innerValue = innerValsBuf[i2];
					if (outerValue == innerValue) {
						if (!isReadBlock2) {
							isReadBlock2 = true;
							j = 0;
							innerOids.ReadArray(count2, innerOidsBuf, blockLength2 - i2);
						}

						resultBuf[i] = innerOidsBuf[j];
						i++;
						count1++;
						continue;
					}
					if (outerValue < innerValue) {
						resultBuf[i] = -1;
						i++;
						count1++;
						continue;
					}
					i2++;
					j++;
					count2++;
				}
			}
			innerResultOids.WriteArray(begin, resultBuf, Math.Min(blockLength1, i + 1));
			// Each trailing block fills resultBuf with -1 from index 0 before writing, so no stale
			// row ids from the merge are written.
			while (count1 < outerVals.Count) {
				i = 0;
				int blockSize = (int)Math.Min(BlockLength, outerVals.Count - count1);
				while (i < blockSize)
					resultBuf[i++] = -1;
				innerResultOids.WriteArray(count1, resultBuf, blockSize);
				count1 += blockSize;
			}
		}

		/// <summary>
		/// String form of the buffered left merge, and the one the dispatcher calls for columns
		/// whose DisplayType is string. Text from ReadArray is ordered and matched with
		/// String.Compare under the current culture.
		/// </summary>
		private static void OuterJoin(Column outerVals, Column innerVals, Column innerOids, Column innerResultOids, String[] outerValsBuf, String[] innerValsBuf) {
			Int64[] innerOidsBuf = new Int64[BlockLength];
			Int64[] resultBuf = new Int64[BlockLength];

			long count1 = 0;
			long begin = 0;
			long count2 = 0;
			int i = 0;
			int j = 0;

			long blockEnd1 = 0;
			int blockLength1 = 0;

			long blockEnd2 = 0;
			int blockLength2 = 0;
			bool isReadBlock2 = false;

			int i2 = 0;

			while (count1 < outerVals.Count && count2 < innerVals.Count) {
				if (count1 >= blockEnd1) {
					innerResultOids.WriteArray(begin, resultBuf, blockLength1);

					blockLength1 = (int)Math.Min(BlockLength, outerVals.Count - count1);
					outerVals.ReadArray(count1, outerValsBuf, blockLength1);

					blockEnd1 = count1 + blockLength1;
					begin = count1;

					i = 0;
				}

				if (count2 >= blockEnd2) {
					blockLength2 = (int)Math.Min(BlockLength, innerVals.Count - count2);
					innerVals.ReadArray(count2, innerValsBuf, blockLength2);

					blockEnd2 = count2 + blockLength2;

					i2 = 0;
					j = 0;

					isReadBlock2 = false;
				}

				for (; i < blockLength1 && i2 < blockLength2; ) {
					String outerValue = outerValsBuf[i];
					String innerValue = innerValsBuf[i2];
					// An equal string takes the inner row id at j, and the inner position stays,
					// so repeated outer strings share that id.
					if (String.Compare(outerValue, innerValue) == 0) {
						if (!isReadBlock2) {
							isReadBlock2 = true;
							j = 0;
							innerOids.ReadArray(count2, innerOidsBuf, blockLength2 - i2);
						}

						resultBuf[i] = innerOidsBuf[j];
						i++;
						count1++;
						continue;
					}
					// A negative comparison means the outer string sorts first and can no longer
					// match, so it gets -1.
					if (String.Compare(outerValue, innerValue) < 0) {
						resultBuf[i] = -1;
						i++;
						count1++;
						continue;
					}
					i2++;
					j++;
					count2++;
				}
			}
			// Final flush of the current outer block, followed by -1 blocks for every outer value
			// the merge did not reach.
			innerResultOids.WriteArray(begin, resultBuf, Math.Min(blockLength1, i + 1));
			while (count1 < outerVals.Count) {
				i = 0;
				int blockSize = (int)Math.Min(BlockLength, outerVals.Count - count1);
				while (i < blockSize)
					resultBuf[i++] = -1;
				innerResultOids.WriteArray(count1, resultBuf, blockSize);
				count1 += blockSize;
			}
		}

		#endregion
	}
}
