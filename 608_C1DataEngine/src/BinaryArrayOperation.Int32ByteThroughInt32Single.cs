/*
 * Runs an element-wise binary operation between an int column and a second column of byte, char,
 * double or float values, writing a third column of a chosen element type. Each Process method
 * follows the same path: it decides, once per call, how to address each of the two inputs in
 * `_baseDatas`, then walks the `_count` output positions in chunks of at most 100000. For each
 * chunk it reads both inputs into caller-supplied buffers, passes them to the matching `Combine`
 * overload, and writes the result to `_thisTarget` at the same position. The `Combine` overloads
 * here have empty bodies, so the arithmetic comes from whatever overrides them. The `_cancelled`
 * flag is checked between chunks.
 */
using System;

namespace C1.DataEngine
{
  internal partial class BinaryArrayOperation : OperationBase
  {
    #region ** op

    /// <summary>
    /// Produces short results from an int left input and a byte right input. The three arrays are
    /// reused for every chunk, so only their first `sz` entries hold live data on a given pass. The
    /// caller sizes them for at most 100000 elements.
    /// </summary>
    private void ProcessIntByteShort(int[] realData, byte[] group, short[] mapped)
    {
      // With no `_map`, both inputs are read by plain position. With a `_map`, each input may be
      // read through it; the choice depends on the checks below.
      bool hasMap = this._map != null;
      // Chooses where reads of the left input start. It starts at 0 when a map exists or when the
      // input's Count equals `_this.Length`. Otherwise it starts at `_this.StartPosition`.
      // Example: Count 1000, Length 200, StartPosition 800, no map, so the first chunk reads left
      // items 800 onward.
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      // Applies the same start-position rule to the right input, independently of the left. One
      // input can be a full-length column read from 0 while the other is read from
      // `_this.StartPosition`.
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      // `notMap0` is true without a map, and also when the left input's Count equals `_map.Count`.
      // In that second case the input is read directly by position, and the offset is 0 because
      // `hasMap` forced it.
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      // Makes the same decision for the right input. This lets one input go through `_map` while
      // the other is read directly by position in the same run.
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      // Cancellation is tested only here, before each chunk starts. A chunk already being read,
      // combined or written runs to completion. Chunks written before cancellation stay in
      // `_thisTarget`, and the rest are left untouched.
      while (index < _count && !_cancelled)
      {
        // Chunk size is the remaining count capped at 100000, so the int cast cannot overflow.
        // Example: `_count` 250000 gives chunks of 100000, 100000 and 50000. `_count` 0 skips the
        // loop, and nothing is read or written.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          // Direct read: `sz` items of the left input starting at `index + offset0` go into
          // `realData`.
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          // Mapped read: `_map` and the output position `index` are passed instead of an absolute
          // start position. The overload decides how they select the `sz` items.
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          // The right input follows its own direct/mapped choice, using `offset1`.
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          // Right input read through `_map` for the same `index` range as the left input. This
          // keeps both buffers aligned element by element for `Combine`.
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// Overridable kernel for int plus byte to short. It is expected to fill `result[0..count)`
    /// from `left[i]` and `right[i]`. The body here is empty, so without an override the written
    /// chunk holds whatever `mapped` already contained.
    /// </summary>
    internal virtual void Combine(int[] left, byte[] right, short[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// Same chunked read, combine and write loop as the short variant, with sbyte output. Buffers
    /// are shared across chunks and must hold up to 100000 elements.
    /// </summary>
    private void ProcessIntByteSByte(int[] realData, byte[] group, sbyte[] mapped)
    {
      bool hasMap = this._map != null;
      // Example of the start-position rule: Count 500 equals `_this.Length` 500, so reading starts
      // at 0 even when StartPosition is nonzero.
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      // `_count`, not `_this.Length`, bounds the output. Output positions run from 0 to `_count -
      // 1` regardless of the input offsets.
      while (index < _count && !_cancelled)
      {
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// sbyte-result kernel for int and byte inputs. Any narrowing rules belong to the override,
    /// since this body does nothing.
    /// </summary>
    internal virtual void Combine(int[] left, byte[] right, sbyte[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and byte inputs with byte output. The structure matches the other Process methods; only
    /// the buffer element types differ.
    /// </summary>
    private void ProcessIntByteByte(int[] realData, byte[] group, byte[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // Example: `_count` 100000 gives exactly one chunk of 100000, and `index` then equals
        // `_count`, ending the loop.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// byte-result kernel. It is called once per chunk, with `count` no larger than 100000.
    /// </summary>
    internal virtual void Combine(int[] left, byte[] right, byte[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and byte inputs with char output. Each chunk is read, combined, then written, strictly
    /// in that order.
    /// </summary>
    private void ProcessIntByteChar(int[] realData, byte[] group, char[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // `_count - index` stays positive inside the loop, so `sz` is at least 1 on every pass.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// char-result kernel. Whatever the override stores in `result[i]` becomes output element
    /// `index + i`.
    /// </summary>
    internal virtual void Combine(int[] left, byte[] right, char[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and byte inputs with double output. The two inputs can use different addressing, decided
    /// once before the loop.
    /// </summary>
    private void ProcessIntByteDouble(int[] realData, byte[] group, double[] mapped)
    {
      bool hasMap = this._map != null;
      // Example with a map present: the offset is 0 whatever the counts are. Whether a direct read
      // happens then depends only on `notMap0`.
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// double-result kernel. Only the first `count` entries of each array are meaningful on a call.
    /// </summary>
    internal virtual void Combine(int[] left, byte[] right, double[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and byte inputs with float output, following the shared pattern.
    /// </summary>
    private void ProcessIntByteFloat(int[] realData, byte[] group, float[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // Example: `_count` 300001 takes four passes of 100000, 100000, 100000 and 1.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// float-result kernel. It is empty here and filled in by an override.
    /// </summary>
    internal virtual void Combine(int[] left, byte[] right, float[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and byte inputs with decimal output. This is the last of the byte-right variants.
    /// </summary>
    private void ProcessIntByteDecimal(int[] realData, byte[] group, decimal[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // The chunk cap also bounds the size of each `ReadArray` and `WriteArray` call.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// decimal-result kernel for int and byte inputs.
    /// </summary>
    internal virtual void Combine(int[] left, byte[] right, decimal[] result, int count) { }
    #endregion

    #region ** op

    /// <summary>
    /// First variant whose right input is char. It produces long results with the same chunking,
    /// addressing and cancellation behaviour.
    /// </summary>
    private void ProcessIntCharLong(int[] realData, char[] group, long[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // Example: `_count` 150000 gives chunks of 100000 then 50000. On the second pass only the
        // first 50000 buffer entries are refreshed.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// long-result kernel for int and char inputs, empty in this class.
    /// </summary>
    internal virtual void Combine(int[] left, char[] right, long[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and char inputs with int output.
    /// </summary>
    private void ProcessIntCharInt(int[] realData, char[] group, int[] mapped)
    {
      bool hasMap = this._map != null;
      // Left and right start positions are computed separately. Inputs whose Count differs from
      // `_this.Length` begin at `_this.StartPosition`.
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// int-result kernel for int and char inputs.
    /// </summary>
    internal virtual void Combine(int[] left, char[] right, int[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and char inputs with short output.
    /// </summary>
    private void ProcessIntCharShort(int[] realData, char[] group, short[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // `Math.Min` on longs keeps the arithmetic in 64 bits before the cast.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// short-result kernel for int and char inputs.
    /// </summary>
    internal virtual void Combine(int[] left, char[] right, short[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and char inputs with sbyte output.
    /// </summary>
    private void ProcessIntCharSByte(int[] realData, char[] group, sbyte[] mapped)
    {
      bool hasMap = this._map != null;
      // Example: Count 50, Length 20, StartPosition 30, no map. Left reads start at 30 and cover
      // items 30 to 49 when `_count` is 20.
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// sbyte-result kernel for int and char inputs.
    /// </summary>
    internal virtual void Combine(int[] left, char[] right, sbyte[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and char inputs with byte output.
    /// </summary>
    private void ProcessIntCharByte(int[] realData, char[] group, byte[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // A `_count` below 100000 makes a single chunk covering everything.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// byte-result kernel for int and char inputs.
    /// </summary>
    internal virtual void Combine(int[] left, char[] right, byte[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and char inputs with char output.
    /// </summary>
    private void ProcessIntCharChar(int[] realData, char[] group, char[] mapped)
    {
      bool hasMap = this._map != null;
      // Example with a map: the left offset is forced to 0. If the left Count matches
      // `_map.Count`, positions 0.. are read directly; otherwise the mapped overload is used.
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// char-result kernel for int and char inputs.
    /// </summary>
    internal virtual void Combine(int[] left, char[] right, char[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and char inputs with double output.
    /// </summary>
    private void ProcessIntCharDouble(int[] realData, char[] group, double[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // Chunking keeps the three buffers to at most 100000 elements however large `_count` is.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// double-result kernel for int and char inputs.
    /// </summary>
    internal virtual void Combine(int[] left, char[] right, double[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and char inputs with float output.
    /// </summary>
    private void ProcessIntCharFloat(int[] realData, char[] group, float[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // `sz` is recomputed every pass, so only the final chunk can be short.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// float-result kernel for int and char inputs.
    /// </summary>
    internal virtual void Combine(int[] left, char[] right, float[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and char inputs with decimal output.
    /// </summary>
    private void ProcessIntCharDecimal(int[] realData, char[] group, decimal[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // Example: `_count` 200000 gives two full chunks. The loop exits once `index` reaches
        // 200000.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// decimal-result kernel for int and char inputs.
    /// </summary>
    internal virtual void Combine(int[] left, char[] right, decimal[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// First variant whose right input is double. It produces long results through the same loop.
    /// </summary>
    private void ProcessIntDoubleLong(int[] realData, double[] group, long[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // Positions advance by `sz` after each write, so chunks never overlap or skip.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// long-result kernel for int and double inputs. Any rounding or truncation is decided by the
    /// override.
    /// </summary>
    internal virtual void Combine(int[] left, double[] right, long[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and double inputs with int output.
    /// </summary>
    private void ProcessIntDoubleInt(int[] realData, double[] group, int[] mapped)
    {
      bool hasMap = this._map != null;
      // Reads of the left input start at 0 when its Count equals `_this.Length`, even without a
      // map.
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// int-result kernel for int and double inputs.
    /// </summary>
    internal virtual void Combine(int[] left, double[] right, int[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and double inputs with short output.
    /// </summary>
    private void ProcessIntDoubleShort(int[] realData, double[] group, short[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // Example: `_count` 1 gives one chunk of size 1.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// short-result kernel for int and double inputs.
    /// </summary>
    internal virtual void Combine(int[] left, double[] right, short[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and double inputs with sbyte output.
    /// </summary>
    private void ProcessIntDoubleSByte(int[] realData, double[] group, sbyte[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // The remaining count is capped before the cast, so `sz` cannot exceed the buffer length
        // the caller planned for.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// sbyte-result kernel for int and double inputs.
    /// </summary>
    internal virtual void Combine(int[] left, double[] right, sbyte[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and double inputs with byte output.
    /// </summary>
    private void ProcessIntDoubleByte(int[] realData, double[] group, byte[] mapped)
    {
      bool hasMap = this._map != null;
      // Example: Count 10, Length 4, StartPosition 6, no map, so left reads start at 6.
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// byte-result kernel for int and double inputs.
    /// </summary>
    internal virtual void Combine(int[] left, double[] right, byte[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and double inputs with char output.
    /// </summary>
    private void ProcessIntDoubleChar(int[] realData, double[] group, char[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // A cancellation raised mid-chunk takes effect only after this chunk is written.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// char-result kernel for int and double inputs.
    /// </summary>
    internal virtual void Combine(int[] left, double[] right, char[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and double inputs with double output.
    /// </summary>
    private void ProcessIntDoubleDouble(int[] realData, double[] group, double[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // Example: `_count` 400000 gives four passes of 100000.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// double-result kernel for int and double inputs.
    /// </summary>
    internal virtual void Combine(int[] left, double[] right, double[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and double inputs with float output.
    /// </summary>
    private void ProcessIntDoubleFloat(int[] realData, double[] group, float[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // `index` is a long, so output positions beyond the int range are handled by the loop
        // counter.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// float-result kernel for int and double inputs.
    /// </summary>
    internal virtual void Combine(int[] left, double[] right, float[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and double inputs with decimal output.
    /// </summary>
    private void ProcessIntDoubleDecimal(int[] realData, double[] group, decimal[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // Each pass reads both inputs before `Combine` sees either buffer.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// decimal-result kernel for int and double inputs.
    /// </summary>
    internal virtual void Combine(int[] left, double[] right, decimal[] result, int count) { }
    #endregion

    #region ** op

    /// <summary>
    /// First variant whose right input is float. It produces long results.
    /// </summary>
    private void ProcessIntFloatLong(int[] realData, float[] group, long[] mapped)
    {
      bool hasMap = this._map != null;
      // A map present forces the offset to 0, so mapped and direct reads both use positions
      // relative to `index`.
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// long-result kernel for int and float inputs.
    /// </summary>
    internal virtual void Combine(int[] left, float[] right, long[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and float inputs with int output.
    /// </summary>
    private void ProcessIntFloatInt(int[] realData, float[] group, int[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // Example: `_count` 99999 gives a single chunk of 99999.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// int-result kernel for int and float inputs.
    /// </summary>
    internal virtual void Combine(int[] left, float[] right, int[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and float inputs with short output.
    /// </summary>
    private void ProcessIntFloatShort(int[] realData, float[] group, short[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // The last partial chunk refreshes only its first `sz` buffer entries. Older values beyond
        // that are left in place and not passed on as `count`.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// short-result kernel for int and float inputs.
    /// </summary>
    internal virtual void Combine(int[] left, float[] right, short[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and float inputs with sbyte output.
    /// </summary>
    private void ProcessIntFloatSByte(int[] realData, float[] group, sbyte[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // Example: `_count` 100001 gives chunks of 100000 and 1.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// sbyte-result kernel for int and float inputs.
    /// </summary>
    internal virtual void Combine(int[] left, float[] right, sbyte[] result, int count) { }

    #endregion

    #region ** op

    /// <summary>
    /// int and float inputs with byte output. This is the final variant, with the same read,
    /// combine and write order.
    /// </summary>
    private void ProcessIntFloatByte(int[] realData, float[] group, byte[] mapped)
    {
      bool hasMap = this._map != null;
      long offset0 = hasMap || this._baseDatas[0].Count == this._this.Length ? 0 : this._this.StartPosition;
      long offset1 = hasMap || this._baseDatas[1].Count == this._this.Length ? 0 : this._this.StartPosition;
      bool notMap0 = !hasMap || this._baseDatas[0].Count == this._map.Count;
      bool notMap1 = !hasMap || this._baseDatas[1].Count == this._map.Count;

      // op
      long index = 0;
      while (index < _count && !_cancelled)
      {
        // `_count` and `_cancelled` are fields, so the same instance must not run two Process
        // calls at once without sharing their state.
        int sz = (int)Math.Min(_count - index, 100000L);

        // read
        if (notMap0)
        {
          _baseDatas[0].ReadArray(index + offset0, realData, sz); // [0, count)
        }
        else
        {
          _baseDatas[0].ReadArray(_map, index, realData, sz);     // [0, count)
        }

        // read
        if (notMap1)
        {
          _baseDatas[1].ReadArray(index + offset1, group, sz); // [0, count)
        }
        else
        {
          _baseDatas[1].ReadArray(_map, index, group, sz);     // [0, count)
        }

        // map
        Combine(realData, group, mapped, sz);

        // write
        _thisTarget.WriteArray(index, mapped, sz); // [0, count)

        // next
        index += sz;
      }
    }

    /// <summary>
    /// byte-result kernel for int and float inputs. It does nothing here and is supplied by an
    /// override.
    /// </summary>
    internal virtual void Combine(int[] left, float[] right, byte[] result, int count) { }

    #endregion
  }
}
