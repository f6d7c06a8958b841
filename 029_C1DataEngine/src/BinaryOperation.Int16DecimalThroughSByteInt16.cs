/*
 * Runs a binary operation over two input columns in chunks and writes each chunk to a result
 * column. There is one private process overload for each combination of input and result element
 * types: short with decimal, and sbyte with long, int or short. Each overload is paired with a
 * virtual Op hook of the same signature. Each process overload first decides, for each input
 * column, a start offset and whether to read rows sequentially or through the _filterOids list. It
 * then loops over up to 100000 rows at a time: it reads both columns into the caller's buffers,
 * calls Op, and writes res to _resultColumn at the same result position. All overloads depend on
 * inherited state (_columns[0], _columns[1], _filterOids, _range, _resLength, _resultColumn) being
 * set before they run. The Op bodies here are empty, so the values written come from whatever Op
 * override is in effect.
 */
using System;
namespace C1.DataEngine {
  internal class BinaryOperation : BaseOperation {
    /// <summary>
    /// Produces _resLength result rows from the short column _columns[0] and the decimal column
    /// _columns[1] and writes double results to _resultColumn. col1, col2 and res are scratch
    /// buffers supplied by the caller and passed again on every pass.
    /// </summary>
    private void process(short[] col1, decimal[] col2, double[] res) {
      // A non-null _filterOids means rows are selected by oid instead of being taken as a
      // contiguous range.
      bool flag1 = this._filterOids != null;
      // Start offset for the first column. With no filter, a column whose Count differs from
      // _range.Length is read from _range.StartPosition; a column as long as the range is read
      // from 0. Example: Count 10000, range start 500 and range length 2000 give num1 = 500, so
      // result row 0 comes from column row 500. With a filter, the offset is always 0.
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      // The same offset rule applies to the second column, decided independently, so one input may
      // be shifted while the other is not.
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      // True when the first column can be read sequentially. That is always the case without a
      // filter, and the short-circuit keeps _filterOids.Count from being evaluated while it is
      // null. With a filter, it is true only when Count equals the oid count. Example: 300 oids
      // and Count 300 read straight from position 0, while Count 10000 takes the oid-based read.
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      // The second column's read mode is chosen independently of the first.
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      // startPosition counts result rows, not source rows. When _resLength is 0 or less the loop
      // never runs, so nothing is read or written.
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	// The chunk size is the remaining row count capped at 100000, so the cast to int cannot lose
	// data. Example: _resLength 250000 gives passes of 100000, 100000 and 50000 rows.
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	// Sequential reads add the column's offset to the result position. The other branch passes the
	// oid list together with the unshifted result position.
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	// Both buffers are filled before Op runs. res is written out immediately afterwards, so
	// whatever Op leaves in its first length entries becomes the result for this pass.
	this.Op(col1, col2, res, length);
	// The write position has no range offset, so the result column is filled densely from row 0
	// wherever the inputs were read.
	this._resultColumn.WriteArray(startPosition, res, length);
	// Because the last chunk is trimmed to the remainder, startPosition lands exactly on
	// _resLength and the loop ends.
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Per-pass hook for short and decimal inputs with a double result. This empty body leaves res
    /// as it was, so process writes its prior contents.
    /// </summary>
    internal virtual void Op(short[] col1, decimal[] col2, double[] res, int count) {

    }

    /// <summary>
    /// Same chunked flow as the double-result overload, except that the buffer passed to Op and to
    /// WriteArray is a float array.
    /// </summary>
    private void process(short[] col1, decimal[] col2, float[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	// With _resLength exactly 100000, a single pass of 100000 rows runs; startPosition then equals
	// _resLength and the loop stops.
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Float-result hook for short and decimal inputs. The empty body leaves res untouched.
    /// </summary>
    internal virtual void Op(short[] col1, decimal[] col2, float[] res, int count) {

    }

    /// <summary>
    /// Decimal-result overload for short and decimal inputs. Offsets and read modes are fixed
    /// before the loop, so they reflect the columns and filter as they are when the call begins.
    /// </summary>
    private void process(short[] col1, decimal[] col2, decimal[] res) {
      bool flag1 = this._filterOids != null;
      // When the range starts at row 0, num2 is 0 under either branch, so a longer second column
      // is read from its first row.
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Hook with a decimal result buffer, called once per pass by the decimal-result process
    /// overload.
    /// </summary>
    internal virtual void Op(short[] col1, decimal[] col2, decimal[] res, int count) {

    }

    /// <summary>
    /// First of the overloads for sbyte and long inputs. col1 and col2 fix the element types read
    /// from the two columns, and res fixes the type written.
    /// </summary>
    private void process(sbyte[] col1, long[] col2, long[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      // With a filter set and the first column's Count equal to the oid count, sequential reads
      // start at startPosition itself, because num1 is 0 whenever a filter exists.
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Hook for sbyte and long inputs that produces long results.
    /// </summary>
    internal virtual void Op(sbyte[] col1, long[] col2, long[] res, int count) {

    }

    /// <summary>
    /// Int-result overload. res is narrower than the long input, and process performs no conversion
    /// itself; values reach res only through Op.
    /// </summary>
    private void process(sbyte[] col1, long[] col2, int[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	// Example: _resLength 100001 gives one full pass of 100000 rows and a final pass of 1 row.
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Int-result hook for sbyte and long inputs. The body is empty here.
    /// </summary>
    internal virtual void Op(sbyte[] col1, long[] col2, int[] res, int count) {

    }

    /// <summary>
    /// Short-result overload for the sbyte and long inputs.
    /// </summary>
    private void process(sbyte[] col1, long[] col2, short[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      // Each pass reads both columns for the same span of result rows, even when one column uses
      // sequential reads and the other oid-based reads, so entry i of col1 and col2 belong to the
      // same result row.
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Short-result hook for sbyte and long inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, long[] col2, short[] res, int count) {

    }

    /// <summary>
    /// Sbyte-result overload. The flow is identical to its neighbours; only the buffer types and
    /// the Op overload differ.
    /// </summary>
    private void process(sbyte[] col1, long[] col2, sbyte[] res) {
      bool flag1 = this._filterOids != null;
      // Example: no filter, _range.StartPosition 40, _range.Length 60 and a first column Count of
      // 60. The counts match, so num1 is 0 and reads begin at column row 0.
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Sbyte-result hook for sbyte and long inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, long[] col2, sbyte[] res, int count) {

    }

    /// <summary>
    /// Byte-result overload for sbyte and long inputs.
    /// </summary>
    private void process(sbyte[] col1, long[] col2, byte[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	// Writes happen pass by pass. If a later ReadArray or Op call throws, the chunks written
	// before it are already in the result column.
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Byte-result hook for sbyte and long inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, long[] col2, byte[] res, int count) {

    }

    /// <summary>
    /// Char-result overload. The result column receives whatever char values Op places in res.
    /// </summary>
    private void process(sbyte[] col1, long[] col2, char[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Char-result hook for sbyte and long inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, long[] col2, char[] res, int count) {

    }

    /// <summary>
    /// Double-result overload for sbyte and long inputs.
    /// </summary>
    private void process(sbyte[] col1, long[] col2, double[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	// Example: _resLength 350000 runs four passes starting at result rows 0, 100000, 200000 and
	// 300000; the last pass has 50000 rows.
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Double-result hook for sbyte and long inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, long[] col2, double[] res, int count) {

    }

    /// <summary>
    /// Float-result overload for sbyte and long inputs.
    /// </summary>
    private void process(sbyte[] col1, long[] col2, float[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	// Op is never called with a count of 0, because a pass runs only while rows remain, so length
	// is at least 1.
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Float-result hook for sbyte and long inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, long[] col2, float[] res, int count) {

    }

    /// <summary>
    /// Decimal-result overload, the last of the sbyte and long group.
    /// </summary>
    private void process(sbyte[] col1, long[] col2, decimal[] res) {
      bool flag1 = this._filterOids != null;
      // With a filter set, this offset is 0 even when the column is longer than the range. Row
      // selection then comes from the oid list, or from the column already matching the oid count.
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Decimal-result hook for sbyte and long inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, long[] col2, decimal[] res, int count) {

    }

    /// <summary>
    /// First of the overloads for sbyte and int inputs, producing long results.
    /// </summary>
    private void process(sbyte[] col1, int[] col2, long[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      // With a filter whose count does not match the column, such as 300 oids against a 10000-row
      // column, this column is read through the oid-based ReadArray.
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Long-result hook for sbyte and int inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, int[] col2, long[] res, int count) {

    }

    /// <summary>
    /// Int-result overload for sbyte and int inputs.
    /// </summary>
    private void process(sbyte[] col1, int[] col2, int[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	// The cap limits each Op call to at most 100000 rows, however large _resLength is.
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Int-result hook for sbyte and int inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, int[] col2, int[] res, int count) {

    }

    /// <summary>
    /// Short-result overload for sbyte and int inputs.
    /// </summary>
    private void process(sbyte[] col1, int[] col2, short[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	// Each pass writes a span that starts where the previous one ended, so no result row is
	// written twice within one call.
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Short-result hook for sbyte and int inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, int[] col2, short[] res, int count) {

    }

    /// <summary>
    /// Sbyte-result overload for sbyte and int inputs.
    /// </summary>
    private void process(sbyte[] col1, int[] col2, sbyte[] res) {
      bool flag1 = this._filterOids != null;
      // Example: no filter, range start 1000, range length 500 and a first column Count of 5000.
      // The counts differ, so num1 is 1000 and result row 0 maps to column row 1000.
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Sbyte-result hook for sbyte and int inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, int[] col2, sbyte[] res, int count) {

    }

    /// <summary>
    /// Byte-result overload for sbyte and int inputs.
    /// </summary>
    private void process(sbyte[] col1, int[] col2, byte[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	// The remaining row count is computed as a long, so a _resLength above int.MaxValue is still
	// split into int-sized passes.
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Byte-result hook for sbyte and int inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, int[] col2, byte[] res, int count) {

    }

    /// <summary>
    /// Char-result overload for sbyte and int inputs.
    /// </summary>
    private void process(sbyte[] col1, int[] col2, char[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	// The read mode chosen before the loop holds for every pass; a column never switches between
	// sequential and oid-based reads partway through a call.
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Char-result hook for sbyte and int inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, int[] col2, char[] res, int count) {

    }

    /// <summary>
    /// Double-result overload for sbyte and int inputs.
    /// </summary>
    private void process(sbyte[] col1, int[] col2, double[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	// Op receives only the current pass's buffers and count. The pass's start position is not
	// passed to it.
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Double-result hook for sbyte and int inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, int[] col2, double[] res, int count) {

    }

    /// <summary>
    /// Float-result overload for sbyte and int inputs.
    /// </summary>
    private void process(sbyte[] col1, int[] col2, float[] res) {
      bool flag1 = this._filterOids != null;
      // If Count equals _range.Length, the column is read from 0 as though it already held only
      // the range's rows.
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Float-result hook for sbyte and int inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, int[] col2, float[] res, int count) {

    }

    /// <summary>
    /// Decimal-result overload, the last of the sbyte and int group.
    /// </summary>
    private void process(sbyte[] col1, int[] col2, decimal[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	// Example: _resLength 1 gives one pass of a single row, written at result row 0.
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Decimal-result hook for sbyte and int inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, int[] col2, decimal[] res, int count) {

    }

    /// <summary>
    /// First of the overloads for sbyte and short inputs, producing long results.
    /// </summary>
    private void process(sbyte[] col1, short[] col2, long[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      // Because this is computed separately from the first column's flag, a filter can send the
      // first column through oids while the second column, whose Count equals the oid count, is
      // read sequentially.
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Long-result hook for sbyte and short inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, short[] col2, long[] res, int count) {

    }

    /// <summary>
    /// Int-result overload for sbyte and short inputs.
    /// </summary>
    private void process(sbyte[] col1, short[] col2, int[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	// The counter is a long, so it can run past int.MaxValue even though each pass length is an
	// int.
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Int-result hook for sbyte and short inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, short[] col2, int[] res, int count) {

    }

    /// <summary>
    /// Short-result overload for sbyte and short inputs.
    /// </summary>
    private void process(sbyte[] col1, short[] col2, short[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	// The write uses the same length as the reads, so entries in res beyond length, left over from
	// a longer earlier pass, are not written.
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Short-result hook for sbyte and short inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, short[] col2, short[] res, int count) {

    }

    /// <summary>
    /// Sbyte-result overload for sbyte and short inputs.
    /// </summary>
    private void process(sbyte[] col1, short[] col2, sbyte[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	// Example: _resLength 200000 gives exactly two full passes with no short final pass.
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Sbyte-result hook for sbyte and short inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, short[] col2, sbyte[] res, int count) {

    }

    /// <summary>
    /// Byte-result overload for sbyte and short inputs.
    /// </summary>
    private void process(sbyte[] col1, short[] col2, byte[] res) {
      bool flag1 = this._filterOids != null;
      // Without a filter and with a column longer than the range, reads are shifted by the range
      // start; the result rows are still numbered from 0.
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Byte-result hook for sbyte and short inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, short[] col2, byte[] res, int count) {

    }

    /// <summary>
    /// Char-result overload for sbyte and short inputs.
    /// </summary>
    private void process(sbyte[] col1, short[] col2, char[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	// The order is fixed: both reads, then Op, then the write. Moving the write before Op would
	// store the previous pass's res contents.
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Char-result hook for sbyte and short inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, short[] col2, char[] res, int count) {

    }

    /// <summary>
    /// Double-result overload for sbyte and short inputs.
    /// </summary>
    private void process(sbyte[] col1, short[] col2, double[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      // When there is no filter this is true whatever the column's Count, so only the offset from
      // num2 decides where reading starts.
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Double-result hook for sbyte and short inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, short[] col2, double[] res, int count) {

    }

    /// <summary>
    /// Float-result overload for sbyte and short inputs.
    /// </summary>
    private void process(sbyte[] col1, short[] col2, float[] res) {
      bool flag1 = this._filterOids != null;
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	// Example: _resLength 150000 gives passes of 100000 and 50000 rows, and the second write
	// starts at result row 100000.
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Float-result hook for sbyte and short inputs.
    /// </summary>
    internal virtual void Op(sbyte[] col1, short[] col2, float[] res, int count) {

    }

    /// <summary>
    /// Decimal-result overload, the last of the sbyte and short group. It follows the same read, Op
    /// and write sequence as every other overload in this class.
    /// </summary>
    private void process(sbyte[] col1, short[] col2, decimal[] res) {
      bool flag1 = this._filterOids != null;
      // With a filter this is 0. Without one, a first column Count that differs from _range.Length
      // shifts reads by _range.StartPosition.
      long num1 = !flag1 && this._columns[0].Count != this._range.Length ? this._range.StartPosition : 0L;
      long num2 = !flag1 && this._columns[1].Count != this._range.Length ? this._range.StartPosition : 0L;
      bool flag2 = !flag1 || this._columns[0].Count == this._filterOids.Count;
      bool flag3 = !flag1 || this._columns[1].Count == this._filterOids.Count;
      for (long startPosition = 0;
	  startPosition < this._resLength; ) {
	int length = (int) Math.Min(this._resLength - startPosition, 100000L);
	if (flag2)
	  this._columns[0].ReadArray(startPosition + num1, col1, length);
	else
	  this._columns[0].ReadArray(this._filterOids, startPosition, col1, length);
	if (flag3)
	  this._columns[1].ReadArray(startPosition + num2, col2, length);
	else
	  this._columns[1].ReadArray(this._filterOids, startPosition, col2, length);
	this.Op(col1, col2, res, length);
	this._resultColumn.WriteArray(startPosition, res, length);
	startPosition += (long) length;
      }
    }

    /// <summary>
    /// Decimal-result hook for sbyte and short inputs. As with the other hooks here, the body is
    /// empty.
    /// </summary>
    internal virtual void Op(sbyte[] col1, short[] col2, decimal[] res, int count) {

    }
  }
}
