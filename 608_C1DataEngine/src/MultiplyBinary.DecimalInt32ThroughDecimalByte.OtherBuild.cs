/*
 * Multiplies a decimal column element by element with an int, short, sbyte or byte column and
 * writes count products into a caller-supplied array of long, int, short, sbyte, byte, char,
 * double, float or decimal. Every overload has the same shape. When _nulls is set, a row whose
 * operand equals its column's NullValue sentinel (checked only for columns with AllowNull)
 * receives the result sentinel from _const.NullValue. Other rows get the product, and in most
 * overloads the decimal is first cast to the second operand's integer type. IsCancelled is polled
 * before each row, and a cancel leaves later res entries as they were.
 */
namespace C1.DataEngine {
  /// <summary>Binary implementation of the Multiply operator.</summary>
  internal class MultiplyBinary : BinaryOperation {
    /// <summary>
    /// The decimal is truncated to int and the product is formed in int arithmetic before being
    /// widened to long, so 3.99 * -2 gives -6. A decimal outside int range makes the explicit
    /// conversion throw OverflowException. In the null-aware branch a row is null if either operand
    /// matches its sentinel, and short-circuiting means the default val0 or val1 is never compared
    /// for a column without AllowNull.
    /// </summary>
    internal override void Compute (decimal[] col1, int[] col2, long[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); int val1 = nullAware1 ? _cols[1].NullValue._int : default(int); long val2 = _const.NullValue._long; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (int)col1[i] * col2[i]; } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (int)col1[i] * col2[i]; } } } 
    /// <summary>
    /// The fraction of the decimal is dropped before multiplying, so 2.9 * 3 gives 6, not 8.7. When
    /// _nulls is false, sentinel values are multiplied like ordinary numbers, because no row is
    /// checked.
    /// </summary>
    internal override void Compute (decimal[] col1, int[] col2, int[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); int val1 = nullAware1 ? _cols[1].NullValue._int : default(int); int val2 = _const.NullValue._int; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (int)col1[i] * col2[i]; } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (int)col1[i] * col2[i]; } } } 
    /// <summary>
    /// The int product is narrowed to short, keeping its low 16 bits in an unchecked context. For
    /// example, 300.5 * 300 truncates to 300 * 300 = 90000, which is stored as 24464.
    /// </summary>
    internal override void Compute (decimal[] col1, int[] col2, short[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); int val1 = nullAware1 ? _cols[1].NullValue._int : default(int); short val2 = _const.NullValue._short; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (short)((int)col1[i] * col2[i]); } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (short)((int)col1[i] * col2[i]); } } } 
    /// <summary>
    /// The int product is narrowed to sbyte, so 2.7 * 100 becomes 2 * 100 = 200 and is stored as
    /// -56 in an unchecked context.
    /// </summary>
    internal override void Compute (decimal[] col1, int[] col2, sbyte[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); int val1 = nullAware1 ? _cols[1].NullValue._int : default(int); sbyte val2 = _const.NullValue._sbyte; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (sbyte)((int)col1[i] * col2[i]); } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (sbyte)((int)col1[i] * col2[i]); } } } 
    /// <summary>
    /// The int product is narrowed to byte, so 3.9 * 100 becomes 300 and is stored as 44. Negative
    /// products wrap too: -1 is stored as 255.
    /// </summary>
    internal override void Compute (decimal[] col1, int[] col2, byte[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); int val1 = nullAware1 ? _cols[1].NullValue._int : default(int); byte val2 = _const.NullValue._byte; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (byte)((int)col1[i] * col2[i]); } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (byte)((int)col1[i] * col2[i]); } } } 
    internal override void Compute (decimal[] col1, int[] col2, char[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); int val1 = nullAware1 ? _cols[1].NullValue._int : default(int); char val2 = _const.NullValue._char; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (char)((int)col1[i] * col2[i]); } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (char)((int)col1[i] * col2[i]); } } } 
    /// <summary>
    /// The decimal is converted to double before multiplying, so its fraction is kept and the
    /// product is formed in double precision.
    /// </summary>
    internal override void Compute (decimal[] col1, int[] col2, double[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); int val1 = nullAware1 ? _cols[1].NullValue._int : default(int); double val2 = _const.NullValue._double; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (double)col1[i] * col2[i]; } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (double)col1[i] * col2[i]; } } } 
    /// <summary>
    /// Unlike the double overload above, this one truncates the decimal to int and multiplies in
    /// int before converting to float, so 2.5 * 4 gives 8, not 10.
    /// </summary>
    internal override void Compute (decimal[] col1, int[] col2, float[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); int val1 = nullAware1 ? _cols[1].NullValue._int : default(int); float val2 = _const.NullValue._float; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (int)col1[i] * col2[i]; } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (int)col1[i] * col2[i]; } } } 
    /// <summary>
    /// The product is formed in decimal, so the fraction of the first operand is kept. For example,
    /// 2.5 * 4 gives 10.
    /// </summary>
    internal override void Compute (decimal[] col1, int[] col2, decimal[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); int val1 = nullAware1 ? _cols[1].NullValue._int : default(int); decimal val2 = _const.NullValue._primValue; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = col1[i] * col2[i]; } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = col1[i] * col2[i]; } } } 
    /// <summary>
    /// The decimal is truncated to short, so it must lie within short range or the conversion
    /// throws OverflowException, even though a long result could hold the product. The two shorts
    /// are promoted to int before multiplying.
    /// </summary>
    internal override void Compute (decimal[] col1, short[] col2, long[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); short val1 = nullAware1 ? _cols[1].NullValue._short : default(short); long val2 = _const.NullValue._long; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (short)col1[i] * col2[i]; } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (short)col1[i] * col2[i]; } } } 
    /// <summary>
    /// short times short is computed in int, where it cannot overflow: the largest magnitude is
    /// 32768 * 32768.
    /// </summary>
    internal override void Compute (decimal[] col1, short[] col2, int[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); short val1 = nullAware1 ? _cols[1].NullValue._short : default(short); int val2 = _const.NullValue._int; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (short)col1[i] * col2[i]; } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (short)col1[i] * col2[i]; } } } 
    /// <summary>
    /// The int product of two shorts is narrowed back to short. For example, 200 * 200 = 40000 is
    /// stored as -25536 in an unchecked context.
    /// </summary>
    internal override void Compute (decimal[] col1, short[] col2, short[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); short val1 = nullAware1 ? _cols[1].NullValue._short : default(short); short val2 = _const.NullValue._short; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (short)((short)col1[i] * col2[i]); } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (short)((short)col1[i] * col2[i]); } } } 
    /// <summary>
    /// The product is narrowed to sbyte, so 100 * 3 = 300 is stored as 44.
    /// </summary>
    internal override void Compute (decimal[] col1, short[] col2, sbyte[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); short val1 = nullAware1 ? _cols[1].NullValue._short : default(short); sbyte val2 = _const.NullValue._sbyte; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (sbyte)((short)col1[i] * col2[i]); } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (sbyte)((short)col1[i] * col2[i]); } } } 
    /// <summary>
    /// Narrowing to byte keeps the low 8 bits, so -3 * 5 = -15 is stored as 241.
    /// </summary>
    internal override void Compute (decimal[] col1, short[] col2, byte[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); short val1 = nullAware1 ? _cols[1].NullValue._short : default(short); byte val2 = _const.NullValue._byte; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (byte)((short)col1[i] * col2[i]); } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (byte)((short)col1[i] * col2[i]); } } } 
    internal override void Compute (decimal[] col1, short[] col2, char[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); short val1 = nullAware1 ? _cols[1].NullValue._short : default(short); char val2 = _const.NullValue._char; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (char)((short)col1[i] * col2[i]); } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (char)((short)col1[i] * col2[i]); } } } 
    /// <summary>
    /// The decimal is truncated to short before the product is converted to double, so its fraction
    /// is lost here, whereas the int-operand double overload keeps it: 2.5 * 4 gives 8.
    /// </summary>
    internal override void Compute (decimal[] col1, short[] col2, double[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); short val1 = nullAware1 ? _cols[1].NullValue._short : default(short); double val2 = _const.NullValue._double; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (short)col1[i] * col2[i]; } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (short)col1[i] * col2[i]; } } } 
    /// <summary>
    /// The int product of the truncated decimal and the short is converted to float. Products up to
    /// 2^24 in magnitude are represented exactly.
    /// </summary>
    internal override void Compute (decimal[] col1, short[] col2, float[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); short val1 = nullAware1 ? _cols[1].NullValue._short : default(short); float val2 = _const.NullValue._float; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (short)col1[i] * col2[i]; } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (short)col1[i] * col2[i]; } } } 
    /// <summary>
    /// The product is formed in int from the truncated decimal and only then converted to decimal,
    /// so 2.5 * 4 gives 8. The decimal-with-int overload gives 10 for the same input.
    /// </summary>
    internal override void Compute (decimal[] col1, short[] col2, decimal[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); short val1 = nullAware1 ? _cols[1].NullValue._short : default(short); decimal val2 = _const.NullValue._primValue; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (decimal)((short)col1[i] * col2[i]); } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (decimal)((short)col1[i] * col2[i]); } } } 
    /// <summary>
    /// The decimal is truncated to sbyte, so values outside -128 to 127 after truncation make the
    /// conversion throw OverflowException, whatever the result type.
    /// </summary>
    internal override void Compute (decimal[] col1, sbyte[] col2, long[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); sbyte val1 = nullAware1 ? _cols[1].NullValue._sbyte : default(sbyte); long val2 = _const.NullValue._long; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (sbyte)col1[i] * col2[i]; } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (sbyte)col1[i] * col2[i]; } } } 
    /// <summary>
    /// Both operands are promoted to int, and the product of two sbytes lies between -16256 and
    /// 16384, so it never overflows int.
    /// </summary>
    internal override void Compute (decimal[] col1, sbyte[] col2, int[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); sbyte val1 = nullAware1 ? _cols[1].NullValue._sbyte : default(sbyte); int val2 = _const.NullValue._int; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (sbyte)col1[i] * col2[i]; } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (sbyte)col1[i] * col2[i]; } } } 
    /// <summary>
    /// Because two sbytes multiply to at most 16384 in magnitude, the narrowing to short never
    /// changes the value.
    /// </summary>
    internal override void Compute (decimal[] col1, sbyte[] col2, short[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); sbyte val1 = nullAware1 ? _cols[1].NullValue._sbyte : default(sbyte); short val2 = _const.NullValue._short; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (short)((sbyte)col1[i] * col2[i]); } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (short)((sbyte)col1[i] * col2[i]); } } } 
    /// <summary>
    /// The product is narrowed back to sbyte, so 20 * 10 = 200 is stored as -56 in an unchecked
    /// context.
    /// </summary>
    internal override void Compute (decimal[] col1, sbyte[] col2, sbyte[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); sbyte val1 = nullAware1 ? _cols[1].NullValue._sbyte : default(sbyte); sbyte val2 = _const.NullValue._sbyte; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (sbyte)((sbyte)col1[i] * col2[i]); } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (sbyte)((sbyte)col1[i] * col2[i]); } } } 
    /// <summary>
    /// Negative products wrap when narrowed to byte, so -2 * 3 = -6 is stored as 250.
    /// </summary>
    internal override void Compute (decimal[] col1, sbyte[] col2, byte[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); sbyte val1 = nullAware1 ? _cols[1].NullValue._sbyte : default(sbyte); byte val2 = _const.NullValue._byte; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (byte)((sbyte)col1[i] * col2[i]); } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (byte)((sbyte)col1[i] * col2[i]); } } } 
    internal override void Compute (decimal[] col1, sbyte[] col2, char[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); sbyte val1 = nullAware1 ? _cols[1].NullValue._sbyte : default(sbyte); char val2 = _const.NullValue._char; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (char)((sbyte)col1[i] * col2[i]); } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (char)((sbyte)col1[i] * col2[i]); } } } 
    /// <summary>
    /// The fraction of the decimal is dropped before the int product is widened to double, so 1.5 *
    /// -3 gives -3.
    /// </summary>
    internal override void Compute (decimal[] col1, sbyte[] col2, double[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); sbyte val1 = nullAware1 ? _cols[1].NullValue._sbyte : default(sbyte); double val2 = _const.NullValue._double; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (sbyte)col1[i] * col2[i]; } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (sbyte)col1[i] * col2[i]; } } } 
    /// <summary>
    /// The product is exact in float because its magnitude never exceeds 16384.
    /// </summary>
    internal override void Compute (decimal[] col1, sbyte[] col2, float[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); sbyte val1 = nullAware1 ? _cols[1].NullValue._sbyte : default(sbyte); float val2 = _const.NullValue._float; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (sbyte)col1[i] * col2[i]; } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (sbyte)col1[i] * col2[i]; } } } 
    /// <summary>
    /// The sbyte product always fits, so the conversion to decimal is exact. Only the truncation of
    /// the first operand changes the value.
    /// </summary>
    internal override void Compute (decimal[] col1, sbyte[] col2, decimal[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); sbyte val1 = nullAware1 ? _cols[1].NullValue._sbyte : default(sbyte); decimal val2 = _const.NullValue._primValue; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (decimal)((sbyte)col1[i] * col2[i]); } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (decimal)((sbyte)col1[i] * col2[i]); } } } 
    /// <summary>
    /// The decimal is truncated to byte, so after truncation it must be between 0 and 255, or
    /// OverflowException is thrown. For example, 300 throws.
    /// </summary>
    internal override void Compute (decimal[] col1, byte[] col2, long[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); byte val1 = nullAware1 ? _cols[1].NullValue._byte : default(byte); long val2 = _const.NullValue._long; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (byte)col1[i] * col2[i]; } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (byte)col1[i] * col2[i]; } } } 
    /// <summary>
    /// Two bytes multiply to at most 65025, so the int product never overflows.
    /// </summary>
    internal override void Compute (decimal[] col1, byte[] col2, int[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); byte val1 = nullAware1 ? _cols[1].NullValue._byte : default(byte); int val2 = _const.NullValue._int; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (byte)col1[i] * col2[i]; } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (byte)col1[i] * col2[i]; } } } 
    /// <summary>
    /// Byte products above 32767 wrap when narrowed to short. For example, 200 * 200 = 40000 is
    /// stored as -25536.
    /// </summary>
    internal override void Compute (decimal[] col1, byte[] col2, short[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); byte val1 = nullAware1 ? _cols[1].NullValue._byte : default(byte); short val2 = _const.NullValue._short; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (short)((byte)col1[i] * col2[i]); } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (short)((byte)col1[i] * col2[i]); } } } 
    /// <summary>
    /// The product is narrowed to sbyte, so 10 * 20 = 200 is stored as -56 in an unchecked context.
    /// </summary>
    internal override void Compute (decimal[] col1, byte[] col2, sbyte[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); byte val1 = nullAware1 ? _cols[1].NullValue._byte : default(byte); sbyte val2 = _const.NullValue._sbyte; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (sbyte)((byte)col1[i] * col2[i]); } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (sbyte)((byte)col1[i] * col2[i]); } } } 
    /// <summary>
    /// The product is narrowed to byte, keeping its low 8 bits, so 20 * 20 = 400 is stored as 144.
    /// </summary>
    internal override void Compute (decimal[] col1, byte[] col2, byte[] res, int count) { if (_nulls) { bool nullAware0 = _cols[0].AllowNull, nullAware1 = _cols[1].AllowNull; decimal val0 = nullAware0 ? _cols[0].NullValue._primValue : default(decimal); byte val1 = nullAware1 ? _cols[1].NullValue._byte : default(byte); byte val2 = _const.NullValue._byte; for (int i=0;i<count;i++) { if (IsCancelled) return; if ((nullAware0 && val0==col1[i]) || (nullAware1 && val1==col2[i])) { res[i] = val2; } else { res[i] = (byte)((byte)col1[i] * col2[i]); } } } else { for (int i = 0; i < count && !IsCancelled; i++) { res[i] = (byte)((byte)col1[i] * col2[i]); } } } 
  }
}
