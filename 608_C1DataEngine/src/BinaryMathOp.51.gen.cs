/*
 * Runs a per-row binary operation over two input columns, with one method for each combination of
 * left, right and result element types; the left side is always double. Each Apply method first
 * decides, for each input, whether to read it positionally or through the row filter. A positional
 * read is shifted by the range start when the input holds more rows than the range. The method
 * then walks RowCount rows in blocks of at most 100000: it reads the left block, reads the right
 * block, hands both to the Combine overload that matches the three array types, and writes the
 * result block to Output at the same row position. The Combine overloads here are empty virtual
 * methods. Cancelled is checked only between blocks.
 */
using System;

internal partial class BinaryArrayOperation : OperationBase {
/// <summary>
/// Reads double values from Inputs[0] and int values from Inputs[1] and writes decimal results. The
/// three arrays are reused for every block, so each block overwrites the previous one. They are
/// passed a count of up to min(RowCount, 100000).
/// </summary>
void ApplyDoubleIntDecimal(double[] left, int[] right, decimal[] result)
{
// With no row filter, both reads below are positional. A non-null filter sets both offsets to 0
// and can send reads through the filter.
var filtered = this.RowFilter != null;
// An input whose Count equals Range.Length is read from 0, and a longer one from
// Range.StartPosition. Example: with StartPosition 500 and Length 1000, an input of Count 5000
// gets offset 500, so block row 0 reads input row 500. An input of Count 1000 gets offset 0. When
// filtered, the offset is always 0.
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
// The !filtered test comes first, so RowFilter.Count is evaluated only when the filter is
// non-null. With a filter, an input whose Count equals the filter's Count is read positionally;
// otherwise it is read through the filter. Example: with filter Count 300, an input of Count 300
// is read directly, while one of Count 5000 goes through the filter.
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
// i counts result rows, not input rows. Cancelled is checked only before a block starts, so a
// block already under way is still combined and written. A RowCount of 0 or less runs no block.
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
// Blocks are at most 100000 rows, so the int cast cannot overflow. Example: RowCount 250000 gives
// blocks of 100000, 100000 and 50000, starting at i = 0, 100000 and 200000.
var count = (int)Math.Min(this.RowCount - i, 100000);
// The direct read adds the offset to i. The filtered read is passed the filter and the unshifted
// i.
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
// Both input blocks are filled before Combine runs, so element k of left, right and result all
// belong to result row i + k.
Combine(left, right, result, count);
// The write position is i with no offset, so Output is laid out by result row starting at 0,
// whatever the range start or filter.
this.Output.WriteArray(i, result, count);
i += count;
}}
/// <summary>
/// This is the double/int/decimal overload, and the base body does nothing. Unless it is
/// overridden, the block written is whatever result already held. Only the first count elements
/// belong to the current block.
/// </summary>
internal virtual void Combine(double[] left, int[] right, decimal[] result, int count) {}
/// <summary>
/// Runs the same block walk for double and short into long. Each input decides on its own: with
/// Range start 500 and length 1000, a left input of Count 1000 is read from 0, while a right input
/// of Count 4000 is read from 500.
/// </summary>
void ApplyDoubleShortLong(double[] left, short[] right, long[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
// With a filter of Count 300, a left input of Count 300 reads positionally while a right input of
// Count 5000 reads through the filter. One block can therefore mix both read paths.
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
/// <summary>
/// Overload resolution picks this member from the three static array types. An override in a
/// derived type is then reached through virtual dispatch.
/// </summary>
internal virtual void Combine(double[] left, short[] right, long[] result, int count) {}
/// <summary>
/// Handles double and short into int. RowCount 100001 gives a full block of 100000 and a final
/// block of 1, and both are written to Output.
/// </summary>
void ApplyDoubleShortInt(double[] left, short[] right, int[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
// On the final block, count is smaller than the arrays, so elements past count still hold the
// previous block's values. Only the first count elements are read, passed on and written.
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
/// <summary>
/// Runs once per block, so for RowCount 1000000 it is called ten times with count 100000 each.
/// </summary>
internal virtual void Combine(double[] left, short[] right, int[] result, int count) {}
/// <summary>
/// Handles double and short into short. The read modes and offsets are settled before the loop, so
/// every block of one call uses the same mode for each input.
/// </summary>
void ApplyDoubleShortShort(double[] left, short[] right, short[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
// Example with 300000 rows: if Cancelled becomes true while the second of three blocks runs, that
// block finishes and rows 0 to 199999 are written. The third block never starts.
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, short[] right, short[] result, int count) {}
/// <summary>
/// Handles double and short into sbyte. A RowCount of exactly 100000 makes one block at i = 0, and
/// the loop ends when i reaches 100000.
/// </summary>
void ApplyDoubleShortSByte(double[] left, short[] right, sbyte[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
// i grows only at the end of the body, after the write, so the next block starts right after the
// rows just written.
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, short[] right, sbyte[] result, int count) {}
/// <summary>
/// Handles double and short into byte. Without a filter, both inputs read positionally whatever
/// their Counts, and only the range offset can differ between them.
/// </summary>
void ApplyDoubleShortByte(double[] left, short[] right, byte[] result)
{
var filtered = this.RowFilter != null;
// A Range.StartPosition of 0 gives offset 0 on both branches, so the Count comparison matters only
// for a range that starts later.
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, short[] right, byte[] result, int count) {}
/// <summary>
/// Handles double and short into char. If Cancelled is already true on entry, the loop test fails
/// at once and nothing is read or written.
/// </summary>
void ApplyDoubleShortChar(double[] left, short[] right, char[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
// Under a filter the offsets above are 0, so an input longer than the range is never shifted. It
// is read either positionally from i or through the filter.
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
/// <summary>
/// This overload differs from the others only by its char result array. The call in the loop binds
/// here because result is declared char[].
/// </summary>
internal virtual void Combine(double[] left, short[] right, char[] result, int count) {}
/// <summary>
/// Handles double and short into double. The number of blocks is RowCount divided by 100000,
/// rounded up: 450000 rows give five blocks, the last of 50000.
/// </summary>
void ApplyDoubleShortDouble(double[] left, short[] right, double[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
// RowCount is read again on every pass, both in the loop test and here, to size the block.
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, short[] right, double[] result, int count) {}
/// <summary>
/// Handles double and short into float. An input whose Count equals both Range.Length and the
/// filter's Count is read positionally from i with offset 0.
/// </summary>
void ApplyDoubleShortFloat(double[] left, short[] right, float[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
// The direct read starts at i + offset. With offset 500, the block at i = 100000 reads input rows
// 100500 to 200499.
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, short[] right, float[] result, int count) {}
/// <summary>
/// Handles double and short into decimal. The left and right reads both return before Combine runs,
/// so Combine never sees one side from a different block.
/// </summary>
void ApplyDoubleShortDecimal(double[] left, short[] right, decimal[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, short[] right, decimal[] result, int count) {}
/// <summary>
/// Handles double and sbyte into long. Example: RowCount 120000 with a left offset of 40 reads left
/// rows 40 to 100039 in the first block and 100040 to 120039 in the second.
/// </summary>
void ApplyDoubleSByteLong(double[] left, sbyte[] right, long[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
/// <summary>
/// The value written to Output for row i + k is whatever result[k] holds after this returns.
/// </summary>
internal virtual void Combine(double[] left, sbyte[] right, long[] result, int count) {}
/// <summary>
/// Handles double and sbyte into int. A RowCount of 1 gives one block of one element at i = 0.
/// </summary>
void ApplyDoubleSByteInt(double[] left, sbyte[] right, int[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, sbyte[] right, int[] result, int count) {}
/// <summary>
/// Handles double and sbyte into short. With no filter and both input Counts equal to Range.Length,
/// both offsets are 0 and every read is a plain positional read from i.
/// </summary>
void ApplyDoubleSByteShort(double[] left, sbyte[] right, short[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, sbyte[] right, short[] result, int count) {}
/// <summary>
/// Handles double and sbyte into sbyte. The loop variable is long, so row positions past the int
/// range can be addressed, while each block length stays within int.
/// </summary>
void ApplyDoubleSByteSByte(double[] left, sbyte[] right, sbyte[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, sbyte[] right, sbyte[] result, int count) {}
/// <summary>
/// Handles double and sbyte into byte. Example: with Range start 7, length 10 and input Count 17,
/// the Count differs from the length, so the offset is 7 and block row 0 reads input row 7.
/// </summary>
void ApplyDoubleSByteByte(double[] left, sbyte[] right, byte[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, sbyte[] right, byte[] result, int count) {}
/// <summary>
/// Handles double and sbyte into char. The filter's Count is read twice, once for each input, and
/// only when a filter is set.
/// </summary>
void ApplyDoubleSByteChar(double[] left, sbyte[] right, char[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, sbyte[] right, char[] result, int count) {}
/// <summary>
/// Handles double and sbyte into double. With a filter set and a right input whose Count equals the
/// filter's Count, the right side reads from rows 0, 100000 and so on, exactly like the result
/// rows.
/// </summary>
void ApplyDoubleSByteDouble(double[] left, sbyte[] right, double[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, sbyte[] right, double[] result, int count) {}
/// <summary>
/// Handles double and sbyte into float. Each block makes four calls in fixed order: left read,
/// right read, Combine, write.
/// </summary>
void ApplyDoubleSByteFloat(double[] left, sbyte[] right, float[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, sbyte[] right, float[] result, int count) {}
/// <summary>
/// Handles double and sbyte into decimal. For 2500000 rows there are 25 passes, and each one checks
/// Cancelled first.
/// </summary>
void ApplyDoubleSByteDecimal(double[] left, sbyte[] right, decimal[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, sbyte[] right, decimal[] result, int count) {}
/// <summary>
/// Handles double and byte into long. Range start 1000, length 50, left Count 50 and right Count
/// 2000 give offsets 0 and 1000, so block row 3 reads left row 3 and right row 1003.
/// </summary>
void ApplyDoubleByteLong(double[] left, byte[] right, long[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, byte[] right, long[] result, int count) {}
/// <summary>
/// Handles double and byte into int. A filter whose Count matches neither input's Count sends both
/// sides through the filter.
/// </summary>
void ApplyDoubleByteInt(double[] left, byte[] right, int[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, byte[] right, int[] result, int count) {}
/// <summary>
/// Handles double and byte into short. A RowCount of 200000 gives exactly two full blocks and no
/// short final block.
/// </summary>
void ApplyDoubleByteShort(double[] left, byte[] right, short[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, byte[] right, short[] result, int count) {}
/// <summary>
/// Handles double and byte into sbyte. Only the first min(RowCount, 100000) elements of each array
/// are used; for RowCount 30000, that is 30000.
/// </summary>
void ApplyDoubleByteSByte(double[] left, byte[] right, sbyte[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, byte[] right, sbyte[] result, int count) {}
void ApplyDoubleByteByte(double[] left, byte[] right, byte[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
// With RowCount 99999, the single block is 99999 rows and the loop ends after one pass.
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, byte[] right, byte[] result, int count) {}
/// <summary>
/// Handles double and byte into char. A range start of 250 still gives offset 0 when a filter is
/// set, whatever the Counts are.
/// </summary>
void ApplyDoubleByteChar(double[] left, byte[] right, char[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, byte[] right, char[] result, int count) {}
/// <summary>
/// Handles double and byte into double. Example with no filter, RowCount 20, Range start 10 and
/// length 20: a left input of Count 20 reads rows 0 to 19, a right input of Count 30 reads rows 10
/// to 29, and Output receives rows 0 to 19.
/// </summary>
void ApplyDoubleByteDouble(double[] left, byte[] right, double[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, byte[] right, double[] result, int count) {}
/// <summary>
/// Handles double and byte into float. Both direct-read flags are true without a filter, so the
/// filter-taking ReadArray call is reached only when RowFilter is non-null.
/// </summary>
void ApplyDoubleByteFloat(double[] left, byte[] right, float[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, byte[] right, float[] result, int count) {}
/// <summary>
/// Handles double and byte into decimal. A full block of 100000 decimal results goes to Output in
/// one WriteArray call.
/// </summary>
void ApplyDoubleByteDecimal(double[] left, byte[] right, decimal[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, byte[] right, decimal[] result, int count) {}
/// <summary>
/// Handles double and char into long. Result row 150000 falls in the second block at k = 50000, and
/// with a right offset of 20 it comes from right input row 150020.
/// </summary>
void ApplyDoubleCharLong(double[] left, char[] right, long[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
i += count;
}}
internal virtual void Combine(double[] left, char[] right, long[] result, int count) {}
/// <summary>
/// Handles double and char into int with the same block loop. With RowCount 300000 and a filter
/// whose Count matches neither input, each of the three passes reads 100000 filtered rows per side.
/// </summary>
void ApplyDoubleCharInt(double[] left, char[] right, int[] result)
{
var filtered = this.RowFilter != null;
var leftOffset = filtered || Inputs[0].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var rightOffset = filtered || Inputs[1].Count == this.Range.Length ? 0 : this.Range.StartPosition;
var leftDirect = !filtered || Inputs[0].Count == this.RowFilter.Count;
var rightDirect = !filtered || Inputs[1].Count == this.RowFilter.Count;
for (long i = 0; i < this.RowCount && !this.Cancelled; ) {
var count = (int)Math.Min(this.RowCount - i, 100000);
if(leftDirect) Inputs[0].ReadArray(i + leftOffset, left, count); else Inputs[0].ReadArray(this.RowFilter, i, left, count);
if(rightDirect) Inputs[1].ReadArray(i + rightOffset, right, count); else Inputs[1].ReadArray(this.RowFilter, i, right, count);
Combine(left, right, result, count);
this.Output.WriteArray(i, result, count);
// Adding count rather than 100000 keeps i exact after the short last block, so the loop test then
// stops.
i += count;
}}
}
