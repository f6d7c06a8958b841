/*
 * Pairs an sbyte first operand column with a long, int, short or sbyte second operand column and
 * fills a result column of a chosen numeric or char type, with one process overload for each type
 * combination. Every process overload runs the same loop: read up to 100000 values of each operand
 * into buffers supplied by the caller, pass that block to the matching virtual Op overload, then
 * write the block to _resultColumn at the same offset. An operand is read by position, shifted by
 * _range.StartPosition when its length differs from _range.Length, or through _filterOids when
 * filtering is on and its length differs from the filter count. The loop checks _cancelled before
 * each block. The Op bodies here are empty, so derived classes supply the per-element work.
 */
using System;

namespace C1.DataEngine
{
	internal partial class BinaryOperation : BaseOperation
	{

				/// <summary>
				/// Builds the char result for an sbyte and a long operand one block at a time.
				/// col1, col2 and res are reused scratch buffers. Each must hold at least
				/// min(_resLength, 100000) elements, because every block is read into and written
				/// from their leading entries.
				/// </summary>
				private void process(sbyte[] col1, long[] col2, char[] res)
				{
						// A non-null _filterOids means only the rows it lists take part. It also
						// forces both positional shifts below to zero.
						bool filter = _filterOids != null;
						// A positional read starts at 0 when filtering, or when column 0 already
						// holds exactly _range.Length values. Otherwise it starts at
						// _range.StartPosition. Example: Count 1000, StartPosition 200 and Length
						// 300 give shift1 = 200, so result row 0 comes from column row 200.
						bool direct1 = filter || _columns[0].Count == _range.Length;
						bool direct2 = filter || _columns[1].Count == _range.Length;
						// True with no filter, or when column 0 holds as many values as
						// _filterOids; in both cases the column is read by position. The !filter
						// short-circuit means _filterOids.Count is never read while _filterOids is
						// null. Example: 50 oids over a 1000-row column gives false, so the values
						// are fetched by oid.
						bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
						bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
						// direct1 is always true while filtering, so a filtered column that is
						// read by position always starts at row 0.
						long shift1 = direct1 ? 0 : _range.StartPosition;
						long shift2 = direct2 ? 0 : _range.StartPosition;
						// i is the result row where the current block starts. It is a long so that
						// result rows beyond int range can be addressed, while each block's count
						// stays an int.
						long i = 0;
						// Cancellation is checked only between blocks, so a block that has started
						// is still computed and written. Rows written by earlier blocks stay in
						// place when the loop stops. With _resLength at 0 or below, the loop never
						// runs and nothing is written.
						while (i < _resLength && !_cancelled)
						{
								// Blocks are capped at 100000 rows, so the cast to int cannot
								// overflow. Example: _resLength 250000 gives blocks of 100000,
								// 100000 and 50000, starting at i = 0, 100000 and 200000.
								int count = (int)Math.Min(_resLength - i, 100000);
								if (filterDirect1)
								{
									// Copies count consecutive values, starting at column row
									// shift1 + i, into col1[0..count-1].
									_columns[0].ReadArray(shift1 + i, col1, count);
								}
								else
								{
									// Fetches the values named by filter entries i through i +
									// count - 1 into col1, so col1[k] belongs to the k-th selected
									// row of this block.
									_columns[0].ReadArray(_filterOids, i, col1, count);
								}
								if (filterDirect2)
								{
									// Column 1 gets its own shift, so it can start at 0 while
									// column 0 starts at _range.StartPosition, or the other way
									// round.
									_columns[1].ReadArray(shift2 + i, col2, count);
								}
								else
								{
									_columns[1].ReadArray(_filterOids, i, col2, count);
								}
								// Both buffers are fully loaded before Op runs, so Op sees aligned
								// pairs: col1[k] and col2[k] belong to the same result row i + k.
								Op(col1, col2, res, (int)count);
								// The write offset is i, never shifted by _range.StartPosition, so
								// result row k lines up with the k-th row of the range or filter.
								// Only count entries are written, so stale buffer tail entries
								// from a longer earlier block never reach the column.
								_resultColumn.WriteArray(i, res, count);
								i += count;
						}
				}

				/// <summary>
				/// Per-block hook for sbyte with long giving char. This body does nothing, so an
				/// override must fill res[0..count-1]; without one, whatever the buffer already
				/// held is written out.
				/// </summary>
				internal virtual void Op(sbyte[] col1, long[] col2, char[] res, int count) { }

				/// <summary>
				/// Same block loop as the char variant, with double results. res must hold at least
				/// min(_resLength, 100000) doubles.
				/// </summary>
				private void process(sbyte[] col1, long[] col2, double[] res)
				{
					bool filter = _filterOids != null;
					bool direct1 = filter || _columns[0].Count == _range.Length;
					bool direct2 = filter || _columns[1].Count == _range.Length;
					// Column 0 can take the filter path while column 1 stays positional. Example:
					// with 40 oids, a column 0 of 40 values is read by position from 0, while a
					// 1000-value column 1 is read through the oids.
					bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
					bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
					long shift1 = direct1 ? 0 : _range.StartPosition;
					long shift2 = direct2 ? 0 : _range.StartPosition;
					long i = 0;
					while (i < _resLength && !_cancelled)
					{
						// On the last block count is just the remainder. Example: _resLength
						// 100001 gives a second block of 1.
						int count = (int)Math.Min(_resLength - i, 100000);
						if (filterDirect1)
						{
							_columns[0].ReadArray(shift1 + i, col1, count);
						}
						else
						{
							_columns[0].ReadArray(_filterOids, i, col1, count);
						}
						if (filterDirect2)
						{
							_columns[1].ReadArray(shift2 + i, col2, count);
						}
						else
						{
							_columns[1].ReadArray(_filterOids, i, col2, count);
						}
						// The count argument tells Op how many leading entries are valid this
						// block; entries beyond it hold data from the previous block.
						Op(col1, col2, res, (int)count);
						_resultColumn.WriteArray(i, res, count);
						i += count;
					}
				}

				/// <summary>
				/// Per-block hook for sbyte with long giving double. It is empty here and is meant
				/// to be overridden.
				/// </summary>
				internal virtual void Op(sbyte[] col1, long[] col2, double[] res, int count) { }

				/// <summary>
				/// Block loop for an sbyte and a long operand with float results. Its reads, shifts
				/// and cancellation checks match the overloads above.
				/// </summary>
				private void process(sbyte[] col1, long[] col2, float[] res)
				{
					bool filter = _filterOids != null;
					bool direct1 = filter || _columns[0].Count == _range.Length;
					bool direct2 = filter || _columns[1].Count == _range.Length;
					bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
					bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
					// A shift is nonzero only when there is no filter and the column's length
					// differs from _range.Length.
					long shift1 = direct1 ? 0 : _range.StartPosition;
					long shift2 = direct2 ? 0 : _range.StartPosition;
					long i = 0;
					while (i < _resLength && !_cancelled)
					{
						int count = (int)Math.Min(_resLength - i, 100000);
						if (filterDirect1)
						{
							_columns[0].ReadArray(shift1 + i, col1, count);
						}
						else
						{
							_columns[0].ReadArray(_filterOids, i, col1, count);
						}
						if (filterDirect2)
						{
							_columns[1].ReadArray(shift2 + i, col2, count);
						}
						else
						{
							_columns[1].ReadArray(_filterOids, i, col2, count);
						}
						Op(col1, col2, res, (int)count);
						// Each block is written before i advances, so a stop at the next
						// cancellation check leaves exactly the completed blocks in the result.
						_resultColumn.WriteArray(i, res, count);
						i += count;
					}
				}

				/// <summary>
				/// Empty hook for sbyte with long giving float. Derived operations override it to
				/// compute each res[k].
				/// </summary>
				internal virtual void Op(sbyte[] col1, long[] col2, float[] res, int count) { }

				/// <summary>
				/// Block loop producing decimal results from sbyte and long operands. The res
				/// buffer is sized by the caller like the others.
				/// </summary>
				private void process(sbyte[] col1, long[] col2, decimal[] res)
				{
					bool filter = _filterOids != null;
					bool direct1 = filter || _columns[0].Count == _range.Length;
					bool direct2 = filter || _columns[1].Count == _range.Length;
					// With a filter, a column matching _filterOids.Count is taken to hold exactly
					// the selected values, in order, so it is read by position.
					bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
					bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
					long shift1 = direct1 ? 0 : _range.StartPosition;
					long shift2 = direct2 ? 0 : _range.StartPosition;
					long i = 0;
					while (i < _resLength && !_cancelled)
					{
						int count = (int)Math.Min(_resLength - i, 100000);
						if (filterDirect1)
						{
							_columns[0].ReadArray(shift1 + i, col1, count);
						}
						else
						{
							_columns[0].ReadArray(_filterOids, i, col1, count);
						}
						if (filterDirect2)
						{
							_columns[1].ReadArray(shift2 + i, col2, count);
						}
						else
						{
							_columns[1].ReadArray(_filterOids, i, col2, count);
						}
						// Op runs once per block, never per row, so an override can loop over the
						// block in one pass.
						Op(col1, col2, res, (int)count);
						_resultColumn.WriteArray(i, res, count);
						i += count;
					}
				}

				/// <summary>
				/// Empty decimal hook for sbyte with long. It is called once for each block of up
				/// to 100000 rows.
				/// </summary>
				internal virtual void Op(sbyte[] col1, long[] col2, decimal[] res, int count) { }

				/// <summary>
				/// First of the overloads with an int second operand. This one writes long results,
				/// using the same block and offset rules.
				/// </summary>
				private void process(sbyte[] col1, int[] col2, long[] res)
				{
					bool filter = _filterOids != null;
					bool direct1 = filter || _columns[0].Count == _range.Length;
					bool direct2 = filter || _columns[1].Count == _range.Length;
					// Without a filter this is always true, so the oid-based read below runs only
					// when filtering.
					bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
					bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
					long shift1 = direct1 ? 0 : _range.StartPosition;
					long shift2 = direct2 ? 0 : _range.StartPosition;
					long i = 0;
					while (i < _resLength && !_cancelled)
					{
						// Math.Min works on longs here, so a very large remaining length is
						// clamped before the cast.
						int count = (int)Math.Min(_resLength - i, 100000);
						if (filterDirect1)
						{
							_columns[0].ReadArray(shift1 + i, col1, count);
						}
						else
						{
							_columns[0].ReadArray(_filterOids, i, col1, count);
						}
						if (filterDirect2)
						{
							_columns[1].ReadArray(shift2 + i, col2, count);
						}
						else
						{
							_columns[1].ReadArray(_filterOids, i, col2, count);
						}
						// col2 now holds int values, while col1 still holds the sbyte operand for
						// the same rows.
						Op(col1, col2, res, (int)count);
						_resultColumn.WriteArray(i, res, count);
						i += count;
					}
				}

				/// <summary>
				/// Empty hook for sbyte with int giving long; an override fills res for the first
				/// count rows.
				/// </summary>
				internal virtual void Op(sbyte[] col1, int[] col2, long[] res, int count) { }

				/// <summary>
				/// sbyte with int giving int results. The block loop is unchanged, only the buffer
				/// element types differ.
				/// </summary>
				private void process(sbyte[] col1, int[] col2, int[] res)
				{
						bool filter = _filterOids != null;
						bool direct1 = filter || _columns[0].Count == _range.Length;
						bool direct2 = filter || _columns[1].Count == _range.Length;
						bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
						bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
						// Column 0's shift depends only on column 0's own Count, so two operands
						// of different lengths are aligned independently.
						long shift1 = direct1 ? 0 : _range.StartPosition;
						long shift2 = direct2 ? 0 : _range.StartPosition;
						long i = 0;
						while (i < _resLength && !_cancelled)
						{
								int count = (int)Math.Min(_resLength - i, 100000);
								if (filterDirect1)
								{
									_columns[0].ReadArray(shift1 + i, col1, count);
								}
								else
								{
									_columns[0].ReadArray(_filterOids, i, col1, count);
								}
								if (filterDirect2)
								{
									_columns[1].ReadArray(shift2 + i, col2, count);
								}
								else
								{
									_columns[1].ReadArray(_filterOids, i, col2, count);
								}
								// An override sees the sbyte and int values of one block at
								// matching indexes.
								Op(col1, col2, res, (int)count);
								_resultColumn.WriteArray(i, res, count);
								i += count;
						}
				}

				/// <summary>
				/// Empty hook for sbyte and int giving int.
				/// </summary>
				internal virtual void Op(sbyte[] col1, int[] col2, int[] res, int count) { }

				/// <summary>
				/// sbyte with int giving short results, processed in blocks of up to 100000 rows.
				/// </summary>
				private void process(sbyte[] col1, int[] col2, short[] res)
				{
						bool filter = _filterOids != null;
						bool direct1 = filter || _columns[0].Count == _range.Length;
						bool direct2 = filter || _columns[1].Count == _range.Length;
						bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
						bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
						long shift1 = direct1 ? 0 : _range.StartPosition;
						long shift2 = direct2 ? 0 : _range.StartPosition;
						long i = 0;
						while (i < _resLength && !_cancelled)
						{
								// Example: _resLength 5 gives a single block of 5, so the buffers
								// need only 5 elements.
								int count = (int)Math.Min(_resLength - i, 100000);
								if (filterDirect1)
								{
									_columns[0].ReadArray(shift1 + i, col1, count);
								}
								else
								{
									_columns[0].ReadArray(_filterOids, i, col1, count);
								}
								if (filterDirect2)
								{
									_columns[1].ReadArray(shift2 + i, col2, count);
								}
								else
								{
									_columns[1].ReadArray(_filterOids, i, col2, count);
								}
								// Results here are shorts, and what they hold is up to the
								// override.
								Op(col1, col2, res, (int)count);
								_resultColumn.WriteArray(i, res, count);
								i += count;
						}
				}

				/// <summary>
				/// Empty hook for sbyte with int giving short.
				/// </summary>
				internal virtual void Op(sbyte[] col1, int[] col2, short[] res, int count) { }

				/// <summary>
				/// sbyte with int giving sbyte results. res may have the same element type as col1
				/// but is a separate buffer argument.
				/// </summary>
				private void process(sbyte[] col1, int[] col2, sbyte[] res)
				{
						bool filter = _filterOids != null;
						bool direct1 = filter || _columns[0].Count == _range.Length;
						bool direct2 = filter || _columns[1].Count == _range.Length;
						bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
						bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
						long shift1 = direct1 ? 0 : _range.StartPosition;
						long shift2 = direct2 ? 0 : _range.StartPosition;
						long i = 0;
						while (i < _resLength && !_cancelled)
						{
								// A _resLength of exactly 100000 finishes in one block; 100001
								// needs two.
								int count = (int)Math.Min(_resLength - i, 100000);
								if (filterDirect1)
								{
									_columns[0].ReadArray(shift1 + i, col1, count);
								}
								else
								{
									_columns[0].ReadArray(_filterOids, i, col1, count);
								}
								if (filterDirect2)
								{
									_columns[1].ReadArray(shift2 + i, col2, count);
								}
								else
								{
									_columns[1].ReadArray(_filterOids, i, col2, count);
								}
								// Reads for both operands finish before Op, so Op always works on
								// a complete block.
								Op(col1, col2, res, (int)count);
								_resultColumn.WriteArray(i, res, count);
								i += count;
						}
				}

				/// <summary>
				/// Empty hook for sbyte with int giving sbyte.
				/// </summary>
				internal virtual void Op(sbyte[] col1, int[] col2, sbyte[] res, int count) { }

				/// <summary>
				/// sbyte with int giving byte results.
				/// </summary>
				private void process(sbyte[] col1, int[] col2, byte[] res)
				{
						bool filter = _filterOids != null;
						bool direct1 = filter || _columns[0].Count == _range.Length;
						bool direct2 = filter || _columns[1].Count == _range.Length;
						// When filtering and this column's Count equals _filterOids.Count, the
						// read below is positional from row 0, not by oid.
						bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
						bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
						long shift1 = direct1 ? 0 : _range.StartPosition;
						long shift2 = direct2 ? 0 : _range.StartPosition;
						long i = 0;
						while (i < _resLength && !_cancelled)
						{
								int count = (int)Math.Min(_resLength - i, 100000);
								if (filterDirect1)
								{
									_columns[0].ReadArray(shift1 + i, col1, count);
								}
								else
								{
									_columns[0].ReadArray(_filterOids, i, col1, count);
								}
								if (filterDirect2)
								{
									_columns[1].ReadArray(shift2 + i, col2, count);
								}
								else
								{
									_columns[1].ReadArray(_filterOids, i, col2, count);
								}
								// Op gets the same count used for the reads, so valid entries line
								// up across all three buffers.
								Op(col1, col2, res, (int)count);
								_resultColumn.WriteArray(i, res, count);
								i += count;
						}
				}

				/// <summary>
				/// Empty hook for sbyte with int giving byte.
				/// </summary>
				internal virtual void Op(sbyte[] col1, int[] col2, byte[] res, int count) { }

				/// <summary>
				/// sbyte with int giving char results.
				/// </summary>
				private void process(sbyte[] col1, int[] col2, char[] res)
				{
						bool filter = _filterOids != null;
						bool direct1 = filter || _columns[0].Count == _range.Length;
						bool direct2 = filter || _columns[1].Count == _range.Length;
						bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
						bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
						long shift1 = direct1 ? 0 : _range.StartPosition;
						long shift2 = direct2 ? 0 : _range.StartPosition;
						long i = 0;
						while (i < _resLength && !_cancelled)
						{
								int count = (int)Math.Min(_resLength - i, 100000);
								if (filterDirect1)
								{
									// With no filter and column 0 longer or shorter than the
									// range, this reads from _range.StartPosition + i.
									_columns[0].ReadArray(shift1 + i, col1, count);
								}
								else
								{
									_columns[0].ReadArray(_filterOids, i, col1, count);
								}
								if (filterDirect2)
								{
									_columns[1].ReadArray(shift2 + i, col2, count);
								}
								else
								{
									_columns[1].ReadArray(_filterOids, i, col2, count);
								}
								// Each block's char results go straight to the write below;
								// nothing carries over between blocks except the reused buffer
								// memory.
								Op(col1, col2, res, (int)count);
								_resultColumn.WriteArray(i, res, count);
								i += count;
						}
				}

				/// <summary>
				/// Empty hook for sbyte with int giving char.
				/// </summary>
				internal virtual void Op(sbyte[] col1, int[] col2, char[] res, int count) { }

				/// <summary>
				/// sbyte with int giving double results.
				/// </summary>
				private void process(sbyte[] col1, int[] col2, double[] res)
				{
					bool filter = _filterOids != null;
					bool direct1 = filter || _columns[0].Count == _range.Length;
					bool direct2 = filter || _columns[1].Count == _range.Length;
					bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
					bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
					long shift1 = direct1 ? 0 : _range.StartPosition;
					long shift2 = direct2 ? 0 : _range.StartPosition;
					long i = 0;
					while (i < _resLength && !_cancelled)
					{
						// The chunk size bounds the buffer memory to 100000 elements per operand,
						// however long the result.
						int count = (int)Math.Min(_resLength - i, 100000);
						if (filterDirect1)
						{
							_columns[0].ReadArray(shift1 + i, col1, count);
						}
						else
						{
							_columns[0].ReadArray(_filterOids, i, col1, count);
						}
						if (filterDirect2)
						{
							_columns[1].ReadArray(shift2 + i, col2, count);
						}
						else
						{
							_columns[1].ReadArray(_filterOids, i, col2, count);
						}
						Op(col1, col2, res, (int)count);
						_resultColumn.WriteArray(i, res, count);
						i += count;
					}
				}

				/// <summary>
				/// Empty hook for sbyte with int giving double.
				/// </summary>
				internal virtual void Op(sbyte[] col1, int[] col2, double[] res, int count) { }

				/// <summary>
				/// sbyte with int giving float results.
				/// </summary>
				private void process(sbyte[] col1, int[] col2, float[] res)
				{
					bool filter = _filterOids != null;
					bool direct1 = filter || _columns[0].Count == _range.Length;
					bool direct2 = filter || _columns[1].Count == _range.Length;
					bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
					bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
					long shift1 = direct1 ? 0 : _range.StartPosition;
					long shift2 = direct2 ? 0 : _range.StartPosition;
					long i = 0;
					while (i < _resLength && !_cancelled)
					{
						int count = (int)Math.Min(_resLength - i, 100000);
						if (filterDirect1)
						{
							_columns[0].ReadArray(shift1 + i, col1, count);
						}
						else
						{
							_columns[0].ReadArray(_filterOids, i, col1, count);
						}
						if (filterDirect2)
						{
							_columns[1].ReadArray(shift2 + i, col2, count);
						}
						else
						{
							_columns[1].ReadArray(_filterOids, i, col2, count);
						}
						// Float results are written at offset i, like every other overload.
						Op(col1, col2, res, (int)count);
						_resultColumn.WriteArray(i, res, count);
						i += count;
					}
				}

				/// <summary>
				/// Empty hook for sbyte with int giving float.
				/// </summary>
				internal virtual void Op(sbyte[] col1, int[] col2, float[] res, int count) { }

				/// <summary>
				/// sbyte with int giving decimal results.
				/// </summary>
				private void process(sbyte[] col1, int[] col2, decimal[] res)
				{
						bool filter = _filterOids != null;
						bool direct1 = filter || _columns[0].Count == _range.Length;
						bool direct2 = filter || _columns[1].Count == _range.Length;
						bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
						bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
						long shift1 = direct1 ? 0 : _range.StartPosition;
						long shift2 = direct2 ? 0 : _range.StartPosition;
						long i = 0;
						while (i < _resLength && !_cancelled)
						{
								// Example: with _cancelled already set on entry, no block runs and
								// the result column is left untouched.
								int count = (int)Math.Min(_resLength - i, 100000);
								if (filterDirect1)
								{
									_columns[0].ReadArray(shift1 + i, col1, count);
								}
								else
								{
									_columns[0].ReadArray(_filterOids, i, col1, count);
								}
								if (filterDirect2)
								{
									_columns[1].ReadArray(shift2 + i, col2, count);
								}
								else
								{
									_columns[1].ReadArray(_filterOids, i, col2, count);
								}
								Op(col1, col2, res, (int)count);
								_resultColumn.WriteArray(i, res, count);
								i += count;
						}
				}

				/// <summary>
				/// Empty hook for sbyte with int giving decimal.
				/// </summary>
				internal virtual void Op(sbyte[] col1, int[] col2, decimal[] res, int count) { }

				/// <summary>
				/// First overload with a short second operand; this one writes long results.
				/// </summary>
				private void process(sbyte[] col1, short[] col2, long[] res)
				{
					bool filter = _filterOids != null;
					bool direct1 = filter || _columns[0].Count == _range.Length;
					bool direct2 = filter || _columns[1].Count == _range.Length;
					bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
					bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
					// shift1 and shift2 are computed once before the loop, so changes to _range
					// during the loop are not picked up.
					long shift1 = direct1 ? 0 : _range.StartPosition;
					long shift2 = direct2 ? 0 : _range.StartPosition;
					long i = 0;
					while (i < _resLength && !_cancelled)
					{
						int count = (int)Math.Min(_resLength - i, 100000);
						if (filterDirect1)
						{
							_columns[0].ReadArray(shift1 + i, col1, count);
						}
						else
						{
							_columns[0].ReadArray(_filterOids, i, col1, count);
						}
						if (filterDirect2)
						{
							_columns[1].ReadArray(shift2 + i, col2, count);
						}
						else
						{
							_columns[1].ReadArray(_filterOids, i, col2, count);
						}
						// col2 holds shorts here, read from the second column.
						Op(col1, col2, res, (int)count);
						_resultColumn.WriteArray(i, res, count);
						i += count;
					}
				}

				/// <summary>
				/// Empty hook for sbyte with short giving long.
				/// </summary>
				internal virtual void Op(sbyte[] col1, short[] col2, long[] res, int count) { }

				/// <summary>
				/// sbyte with short giving int results.
				/// </summary>
				private void process(sbyte[] col1, short[] col2, int[] res)
				{
					bool filter = _filterOids != null;
					bool direct1 = filter || _columns[0].Count == _range.Length;
					bool direct2 = filter || _columns[1].Count == _range.Length;
					bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
					bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
					long shift1 = direct1 ? 0 : _range.StartPosition;
					long shift2 = direct2 ? 0 : _range.StartPosition;
					long i = 0;
					while (i < _resLength && !_cancelled)
					{
						int count = (int)Math.Min(_resLength - i, 100000);
						if (filterDirect1)
						{
							_columns[0].ReadArray(shift1 + i, col1, count);
						}
						else
						{
							_columns[0].ReadArray(_filterOids, i, col1, count);
						}
						if (filterDirect2)
						{
							_columns[1].ReadArray(shift2 + i, col2, count);
						}
						else
						{
							// With filtering on and column 1 not matching the filter count, its
							// values are gathered by oid for entries i through i + count - 1.
							_columns[1].ReadArray(_filterOids, i, col2, count);
						}
						Op(col1, col2, res, (int)count);
						_resultColumn.WriteArray(i, res, count);
						i += count;
					}
				}

				/// <summary>
				/// Empty hook for sbyte with short giving int.
				/// </summary>
				internal virtual void Op(sbyte[] col1, short[] col2, int[] res, int count) { }

				/// <summary>
				/// sbyte with short giving short results.
				/// </summary>
				private void process(sbyte[] col1, short[] col2, short[] res)
				{
						bool filter = _filterOids != null;
						bool direct1 = filter || _columns[0].Count == _range.Length;
						bool direct2 = filter || _columns[1].Count == _range.Length;
						bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
						bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
						long shift1 = direct1 ? 0 : _range.StartPosition;
						long shift2 = direct2 ? 0 : _range.StartPosition;
						long i = 0;
						while (i < _resLength && !_cancelled)
						{
								int count = (int)Math.Min(_resLength - i, 100000);
								if (filterDirect1)
								{
									_columns[0].ReadArray(shift1 + i, col1, count);
								}
								else
								{
									_columns[0].ReadArray(_filterOids, i, col1, count);
								}
								if (filterDirect2)
								{
									_columns[1].ReadArray(shift2 + i, col2, count);
								}
								else
								{
									_columns[1].ReadArray(_filterOids, i, col2, count);
								}
								// The result block has the same index layout as the operand
								// blocks.
								Op(col1, col2, res, (int)count);
								_resultColumn.WriteArray(i, res, count);
								i += count;
						}
				}

				/// <summary>
				/// Empty hook for sbyte with short giving short.
				/// </summary>
				internal virtual void Op(sbyte[] col1, short[] col2, short[] res, int count) { }

				/// <summary>
				/// sbyte with short giving sbyte results.
				/// </summary>
				private void process(sbyte[] col1, short[] col2, sbyte[] res)
				{
						bool filter = _filterOids != null;
						bool direct1 = filter || _columns[0].Count == _range.Length;
						bool direct2 = filter || _columns[1].Count == _range.Length;
						bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
						bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
						long shift1 = direct1 ? 0 : _range.StartPosition;
						long shift2 = direct2 ? 0 : _range.StartPosition;
						long i = 0;
						while (i < _resLength && !_cancelled)
						{
								// Each pass takes at most 100000 rows, and i grows by exactly the
								// rows processed.
								int count = (int)Math.Min(_resLength - i, 100000);
								if (filterDirect1)
								{
									_columns[0].ReadArray(shift1 + i, col1, count);
								}
								else
								{
									_columns[0].ReadArray(_filterOids, i, col1, count);
								}
								if (filterDirect2)
								{
									_columns[1].ReadArray(shift2 + i, col2, count);
								}
								else
								{
									_columns[1].ReadArray(_filterOids, i, col2, count);
								}
								Op(col1, col2, res, (int)count);
								_resultColumn.WriteArray(i, res, count);
								i += count;
						}
				}

				/// <summary>
				/// Empty hook for sbyte with short giving sbyte.
				/// </summary>
				internal virtual void Op(sbyte[] col1, short[] col2, sbyte[] res, int count) { }

				/// <summary>
				/// sbyte with short giving byte results.
				/// </summary>
				private void process(sbyte[] col1, short[] col2, byte[] res)
				{
						bool filter = _filterOids != null;
						bool direct1 = filter || _columns[0].Count == _range.Length;
						bool direct2 = filter || _columns[1].Count == _range.Length;
						bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
						bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
						long shift1 = direct1 ? 0 : _range.StartPosition;
						long shift2 = direct2 ? 0 : _range.StartPosition;
						long i = 0;
						while (i < _resLength && !_cancelled)
						{
								int count = (int)Math.Min(_resLength - i, 100000);
								if (filterDirect1)
								{
									_columns[0].ReadArray(shift1 + i, col1, count);
								}
								else
								{
									_columns[0].ReadArray(_filterOids, i, col1, count);
								}
								if (filterDirect2)
								{
									_columns[1].ReadArray(shift2 + i, col2, count);
								}
								else
								{
									_columns[1].ReadArray(_filterOids, i, col2, count);
								}
								// An override of the byte variant fills res[0..count-1] with
								// bytes.
								Op(col1, col2, res, (int)count);
								_resultColumn.WriteArray(i, res, count);
								i += count;
						}
				}

				/// <summary>
				/// Empty hook for sbyte with short giving byte.
				/// </summary>
				internal virtual void Op(sbyte[] col1, short[] col2, byte[] res, int count) { }

				/// <summary>
				/// sbyte with short giving char results.
				/// </summary>
				private void process(sbyte[] col1, short[] col2, char[] res)
				{
						bool filter = _filterOids != null;
						bool direct1 = filter || _columns[0].Count == _range.Length;
						bool direct2 = filter || _columns[1].Count == _range.Length;
						bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
						bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
						// Example: no filter, column 0 with exactly _range.Length values and
						// column 1 longer give shift1 = 0 and shift2 = _range.StartPosition.
						long shift1 = direct1 ? 0 : _range.StartPosition;
						long shift2 = direct2 ? 0 : _range.StartPosition;
						long i = 0;
						while (i < _resLength && !_cancelled)
						{
								int count = (int)Math.Min(_resLength - i, 100000);
								if (filterDirect1)
								{
									_columns[0].ReadArray(shift1 + i, col1, count);
								}
								else
								{
									_columns[0].ReadArray(_filterOids, i, col1, count);
								}
								if (filterDirect2)
								{
									_columns[1].ReadArray(shift2 + i, col2, count);
								}
								else
								{
									_columns[1].ReadArray(_filterOids, i, col2, count);
								}
								Op(col1, col2, res, (int)count);
								_resultColumn.WriteArray(i, res, count);
								i += count;
						}
				}

				/// <summary>
				/// Empty hook for sbyte with short giving char.
				/// </summary>
				internal virtual void Op(sbyte[] col1, short[] col2, char[] res, int count) { }

				/// <summary>
				/// sbyte with short giving double results.
				/// </summary>
				private void process(sbyte[] col1, short[] col2, double[] res)
				{
					bool filter = _filterOids != null;
					bool direct1 = filter || _columns[0].Count == _range.Length;
					bool direct2 = filter || _columns[1].Count == _range.Length;
					bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
					bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
					long shift1 = direct1 ? 0 : _range.StartPosition;
					long shift2 = direct2 ? 0 : _range.StartPosition;
					long i = 0;
					while (i < _resLength && !_cancelled)
					{
						int count = (int)Math.Min(_resLength - i, 100000);
						if (filterDirect1)
						{
							_columns[0].ReadArray(shift1 + i, col1, count);
						}
						else
						{
							_columns[0].ReadArray(_filterOids, i, col1, count);
						}
						if (filterDirect2)
						{
							_columns[1].ReadArray(shift2 + i, col2, count);
						}
						else
						{
							_columns[1].ReadArray(_filterOids, i, col2, count);
						}
						Op(col1, col2, res, (int)count);
						// The write covers result rows i through i + count - 1.
						_resultColumn.WriteArray(i, res, count);
						i += count;
					}
				}

				/// <summary>
				/// Empty hook for sbyte with short giving double.
				/// </summary>
				internal virtual void Op(sbyte[] col1, short[] col2, double[] res, int count) { }

				/// <summary>
				/// sbyte with short giving float results.
				/// </summary>
				private void process(sbyte[] col1, short[] col2, float[] res)
				{
					bool filter = _filterOids != null;
					bool direct1 = filter || _columns[0].Count == _range.Length;
					bool direct2 = filter || _columns[1].Count == _range.Length;
					bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
					bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
					long shift1 = direct1 ? 0 : _range.StartPosition;
					long shift2 = direct2 ? 0 : _range.StartPosition;
					long i = 0;
					while (i < _resLength && !_cancelled)
					{
						int count = (int)Math.Min(_resLength - i, 100000);
						if (filterDirect1)
						{
							_columns[0].ReadArray(shift1 + i, col1, count);
						}
						else
						{
							_columns[0].ReadArray(_filterOids, i, col1, count);
						}
						if (filterDirect2)
						{
							_columns[1].ReadArray(shift2 + i, col2, count);
						}
						else
						{
							_columns[1].ReadArray(_filterOids, i, col2, count);
						}
						Op(col1, col2, res, (int)count);
						_resultColumn.WriteArray(i, res, count);
						i += count;
					}
				}

				/// <summary>
				/// Empty hook for sbyte with short giving float.
				/// </summary>
				internal virtual void Op(sbyte[] col1, short[] col2, float[] res, int count) { }

				/// <summary>
				/// sbyte with short giving decimal results.
				/// </summary>
				private void process(sbyte[] col1, short[] col2, decimal[] res)
				{
					bool filter = _filterOids != null;
					bool direct1 = filter || _columns[0].Count == _range.Length;
					bool direct2 = filter || _columns[1].Count == _range.Length;
					bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
					bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
					long shift1 = direct1 ? 0 : _range.StartPosition;
					long shift2 = direct2 ? 0 : _range.StartPosition;
					long i = 0;
					while (i < _resLength && !_cancelled)
					{
						int count = (int)Math.Min(_resLength - i, 100000);
						if (filterDirect1)
						{
							_columns[0].ReadArray(shift1 + i, col1, count);
						}
						else
						{
							_columns[0].ReadArray(_filterOids, i, col1, count);
						}
						if (filterDirect2)
						{
							_columns[1].ReadArray(shift2 + i, col2, count);
						}
						else
						{
							_columns[1].ReadArray(_filterOids, i, col2, count);
						}
						Op(col1, col2, res, (int)count);
						_resultColumn.WriteArray(i, res, count);
						i += count;
					}
				}

				/// <summary>
				/// Empty hook for sbyte with short giving decimal.
				/// </summary>
				internal virtual void Op(sbyte[] col1, short[] col2, decimal[] res, int count) { }

				/// <summary>
				/// First overload where both operands are sbyte; this one writes long results. col1
				/// and col2 are distinct buffers, each read from its own column.
				/// </summary>
				private void process(sbyte[] col1, sbyte[] col2, long[] res)
				{
						bool filter = _filterOids != null;
						bool direct1 = filter || _columns[0].Count == _range.Length;
						bool direct2 = filter || _columns[1].Count == _range.Length;
						bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
						bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
						long shift1 = direct1 ? 0 : _range.StartPosition;
						long shift2 = direct2 ? 0 : _range.StartPosition;
						long i = 0;
						while (i < _resLength && !_cancelled)
						{
								int count = (int)Math.Min(_resLength - i, 100000);
								if (filterDirect1)
								{
									_columns[0].ReadArray(shift1 + i, col1, count);
								}
								else
								{
									_columns[0].ReadArray(_filterOids, i, col1, count);
								}
								if (filterDirect2)
								{
									_columns[1].ReadArray(shift2 + i, col2, count);
								}
								else
								{
									_columns[1].ReadArray(_filterOids, i, col2, count);
								}
								// Both sbyte blocks are ready here, taken from _columns[0] and
								// _columns[1] respectively.
								Op(col1, col2, res, (int)count);
								_resultColumn.WriteArray(i, res, count);
								i += count;
						}
				}

				/// <summary>
				/// Empty hook for sbyte with sbyte giving long.
				/// </summary>
				internal virtual void Op(sbyte[] col1, sbyte[] col2, long[] res, int count) { }

				/// <summary>
				/// sbyte with sbyte giving int results.
				/// </summary>
				private void process(sbyte[] col1, sbyte[] col2, int[] res)
				{
						bool filter = _filterOids != null;
						bool direct1 = filter || _columns[0].Count == _range.Length;
						bool direct2 = filter || _columns[1].Count == _range.Length;
						bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
						bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
						long shift1 = direct1 ? 0 : _range.StartPosition;
						long shift2 = direct2 ? 0 : _range.StartPosition;
						long i = 0;
						while (i < _resLength && !_cancelled)
						{
								int count = (int)Math.Min(_resLength - i, 100000);
								if (filterDirect1)
								{
									_columns[0].ReadArray(shift1 + i, col1, count);
								}
								else
								{
									_columns[0].ReadArray(_filterOids, i, col1, count);
								}
								if (filterDirect2)
								{
									_columns[1].ReadArray(shift2 + i, col2, count);
								}
								else
								{
									_columns[1].ReadArray(_filterOids, i, col2, count);
								}
								Op(col1, col2, res, (int)count);
								_resultColumn.WriteArray(i, res, count);
								i += count;
						}
				}

				/// <summary>
				/// Empty hook for sbyte with sbyte giving int.
				/// </summary>
				internal virtual void Op(sbyte[] col1, sbyte[] col2, int[] res, int count) { }

				/// <summary>
				/// sbyte with sbyte giving short results.
				/// </summary>
				private void process(sbyte[] col1, sbyte[] col2, short[] res)
				{
						bool filter = _filterOids != null;
						bool direct1 = filter || _columns[0].Count == _range.Length;
						bool direct2 = filter || _columns[1].Count == _range.Length;
						bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
						bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
						long shift1 = direct1 ? 0 : _range.StartPosition;
						long shift2 = direct2 ? 0 : _range.StartPosition;
						long i = 0;
						while (i < _resLength && !_cancelled)
						{
								int count = (int)Math.Min(_resLength - i, 100000);
								if (filterDirect1)
								{
									_columns[0].ReadArray(shift1 + i, col1, count);
								}
								else
								{
									_columns[0].ReadArray(_filterOids, i, col1, count);
								}
								if (filterDirect2)
								{
									_columns[1].ReadArray(shift2 + i, col2, count);
								}
								else
								{
									_columns[1].ReadArray(_filterOids, i, col2, count);
								}
								Op(col1, col2, res, (int)count);
								_resultColumn.WriteArray(i, res, count);
								i += count;
						}
				}

				/// <summary>
				/// Empty hook for sbyte with sbyte giving short.
				/// </summary>
				internal virtual void Op(sbyte[] col1, sbyte[] col2, short[] res, int count) { }

				/// <summary>
				/// All three buffers are sbyte arrays here. The caller passes separate arrays for
				/// the operands and the result.
				/// </summary>
				private void process(sbyte[] col1, sbyte[] col2, sbyte[] res)
				{
						bool filter = _filterOids != null;
						bool direct1 = filter || _columns[0].Count == _range.Length;
						bool direct2 = filter || _columns[1].Count == _range.Length;
						bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
						bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
						long shift1 = direct1 ? 0 : _range.StartPosition;
						long shift2 = direct2 ? 0 : _range.StartPosition;
						long i = 0;
						while (i < _resLength && !_cancelled)
						{
								int count = (int)Math.Min(_resLength - i, 100000);
								if (filterDirect1)
								{
									_columns[0].ReadArray(shift1 + i, col1, count);
								}
								else
								{
									_columns[0].ReadArray(_filterOids, i, col1, count);
								}
								if (filterDirect2)
								{
									_columns[1].ReadArray(shift2 + i, col2, count);
								}
								else
								{
									_columns[1].ReadArray(_filterOids, i, col2, count);
								}
								Op(col1, col2, res, (int)count);
								_resultColumn.WriteArray(i, res, count);
								i += count;
						}
				}

				/// <summary>
				/// Empty hook for sbyte with sbyte giving sbyte.
				/// </summary>
				internal virtual void Op(sbyte[] col1, sbyte[] col2, sbyte[] res, int count) { }

				/// <summary>
				/// sbyte with sbyte giving byte results.
				/// </summary>
				private void process(sbyte[] col1, sbyte[] col2, byte[] res)
				{
						bool filter = _filterOids != null;
						bool direct1 = filter || _columns[0].Count == _range.Length;
						bool direct2 = filter || _columns[1].Count == _range.Length;
						bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
						bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
						long shift1 = direct1 ? 0 : _range.StartPosition;
						long shift2 = direct2 ? 0 : _range.StartPosition;
						long i = 0;
						while (i < _resLength && !_cancelled)
						{
								int count = (int)Math.Min(_resLength - i, 100000);
								if (filterDirect1)
								{
									_columns[0].ReadArray(shift1 + i, col1, count);
								}
								else
								{
									_columns[0].ReadArray(_filterOids, i, col1, count);
								}
								if (filterDirect2)
								{
									_columns[1].ReadArray(shift2 + i, col2, count);
								}
								else
								{
									_columns[1].ReadArray(_filterOids, i, col2, count);
								}
								Op(col1, col2, res, (int)count);
								_resultColumn.WriteArray(i, res, count);
								i += count;
						}
				}

				/// <summary>
				/// Empty hook for sbyte with sbyte giving byte.
				/// </summary>
				internal virtual void Op(sbyte[] col1, sbyte[] col2, byte[] res, int count) { }

				/// <summary>
				/// sbyte with sbyte giving char results.
				/// </summary>
				private void process(sbyte[] col1, sbyte[] col2, char[] res)
				{
						bool filter = _filterOids != null;
						bool direct1 = filter || _columns[0].Count == _range.Length;
						bool direct2 = filter || _columns[1].Count == _range.Length;
						bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
						bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
						long shift1 = direct1 ? 0 : _range.StartPosition;
						long shift2 = direct2 ? 0 : _range.StartPosition;
						long i = 0;
						while (i < _resLength && !_cancelled)
						{
								int count = (int)Math.Min(_resLength - i, 100000);
								if (filterDirect1)
								{
									_columns[0].ReadArray(shift1 + i, col1, count);
								}
								else
								{
									_columns[0].ReadArray(_filterOids, i, col1, count);
								}
								if (filterDirect2)
								{
									_columns[1].ReadArray(shift2 + i, col2, count);
								}
								else
								{
									_columns[1].ReadArray(_filterOids, i, col2, count);
								}
								Op(col1, col2, res, (int)count);
								_resultColumn.WriteArray(i, res, count);
								i += count;
						}
				}

				/// <summary>
				/// Empty hook for sbyte with sbyte giving char.
				/// </summary>
				internal virtual void Op(sbyte[] col1, sbyte[] col2, char[] res, int count) { }

				/// <summary>
				/// sbyte with sbyte giving double results.
				/// </summary>
				private void process(sbyte[] col1, sbyte[] col2, double[] res)
				{
					bool filter = _filterOids != null;
					bool direct1 = filter || _columns[0].Count == _range.Length;
					bool direct2 = filter || _columns[1].Count == _range.Length;
					bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
					bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
					long shift1 = direct1 ? 0 : _range.StartPosition;
					long shift2 = direct2 ? 0 : _range.StartPosition;
					long i = 0;
					while (i < _resLength && !_cancelled)
					{
						int count = (int)Math.Min(_resLength - i, 100000);
						if (filterDirect1)
						{
							_columns[0].ReadArray(shift1 + i, col1, count);
						}
						else
						{
							_columns[0].ReadArray(_filterOids, i, col1, count);
						}
						if (filterDirect2)
						{
							_columns[1].ReadArray(shift2 + i, col2, count);
						}
						else
						{
							_columns[1].ReadArray(_filterOids, i, col2, count);
						}
						Op(col1, col2, res, (int)count);
						_resultColumn.WriteArray(i, res, count);
						i += count;
					}
				}

				/// <summary>
				/// Empty hook for sbyte with sbyte giving double.
				/// </summary>
				internal virtual void Op(sbyte[] col1, sbyte[] col2, double[] res, int count) { }

				/// <summary>
				/// sbyte with sbyte giving float results.
				/// </summary>
				private void process(sbyte[] col1, sbyte[] col2, float[] res)
				{
					bool filter = _filterOids != null;
					bool direct1 = filter || _columns[0].Count == _range.Length;
					bool direct2 = filter || _columns[1].Count == _range.Length;
					bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
					bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
					long shift1 = direct1 ? 0 : _range.StartPosition;
					long shift2 = direct2 ? 0 : _range.StartPosition;
					long i = 0;
					while (i < _resLength && !_cancelled)
					{
						int count = (int)Math.Min(_resLength - i, 100000);
						if (filterDirect1)
						{
							_columns[0].ReadArray(shift1 + i, col1, count);
						}
						else
						{
							_columns[0].ReadArray(_filterOids, i, col1, count);
						}
						if (filterDirect2)
						{
							_columns[1].ReadArray(shift2 + i, col2, count);
						}
						else
						{
							_columns[1].ReadArray(_filterOids, i, col2, count);
						}
						Op(col1, col2, res, (int)count);
						_resultColumn.WriteArray(i, res, count);
						i += count;
					}
				}

				/// <summary>
				/// Empty hook for sbyte with sbyte giving float.
				/// </summary>
				internal virtual void Op(sbyte[] col1, sbyte[] col2, float[] res, int count) { }

				/// <summary>
				/// sbyte with sbyte giving decimal results. It uses the same block loop, shift and
				/// filter rules as every overload above.
				/// </summary>
				private void process(sbyte[] col1, sbyte[] col2, decimal[] res)
				{
						bool filter = _filterOids != null;
						bool direct1 = filter || _columns[0].Count == _range.Length;
						bool direct2 = filter || _columns[1].Count == _range.Length;
						bool filterDirect1 = !filter || _columns[0].Count == _filterOids.Count;
						bool filterDirect2 = !filter || _columns[1].Count == _filterOids.Count;
						long shift1 = direct1 ? 0 : _range.StartPosition;
						long shift2 = direct2 ? 0 : _range.StartPosition;
						long i = 0;
						while (i < _resLength && !_cancelled)
						{
								// Example: _resLength 300000 runs three full blocks of 100000,
								// provided _cancelled stays unset.
								int count = (int)Math.Min(_resLength - i, 100000);
								if (filterDirect1)
								{
									_columns[0].ReadArray(shift1 + i, col1, count);
								}
								else
								{
									_columns[0].ReadArray(_filterOids, i, col1, count);
								}
								if (filterDirect2)
								{
									_columns[1].ReadArray(shift2 + i, col2, count);
								}
								else
								{
									_columns[1].ReadArray(_filterOids, i, col2, count);
								}
								// The call goes to the decimal Op overload for two sbyte operands,
								// whichever class provides it.
								Op(col1, col2, res, (int)count);
								// Decimal results go to _resultColumn at offset i, the same offset
								// used for the operand blocks.
								_resultColumn.WriteArray(i, res, count);
								i += count;
						}
				}
	}
}
