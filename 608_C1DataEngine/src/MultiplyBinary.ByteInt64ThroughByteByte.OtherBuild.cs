/*
 * Multiplies a byte column element by element with a second column of long, int, short, sbyte or
 * byte values, and writes each product into a result array of another numeric or char type. Every
 * Op overload has the same shape. When the operation's AllowNull is set, it reads each input
 * column's null flag and sentinel from _map[0] and _map[1], and the output sentinel from _ot. It
 * then writes that output sentinel wherever either input holds its own sentinel; otherwise it
 * multiplies every pair directly. The product is computed in the type C# picks for the two
 * operands (int or long) and only then widened, converted or truncated to the result element type,
 * so overflow and truncation follow from that pairing.
 */
namespace C1.DataEngine
{
    /// <summary>
    ///  Represents the binary function.
    /// </summary>
    internal class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// C# promotes byte times long to long, so the product is formed in long. The byte cast
        /// then keeps only its low 8 bits when arithmetic is unchecked: 200 × 3 = 600 is stored as
        /// 600 − 512 = 88, and 1 × -1 gives 255.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, byte[] res, int count)
        {
            // AllowNull is read once per call, so the choice between the sentinel-checking loop
            // and the plain loop is made before any row is touched rather than per row.
            if (AllowNull)
            {
                // Each input column carries its own null flag in _map. Index 0 describes col1 and
                // index 1 describes col2, so the entries must line up with the argument order.
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                // When a column does not allow nulls, its sentinel is set to 0. That placeholder
                // is never compared, because the nf0 or nf1 test in the loop short-circuits first,
                // so a genuine zero in such a column is multiplied normally.
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int64Value : 0;
                // The output sentinel is fetched once from _ot, outside the loop, and copied
                // unchanged into every null row.
                var nn = _ot.NullValue.ByteValue;
                // The loop stops at count or as soon as _cancel turns true, checked before each
                // row; rows from the cancelled index onward keep whatever res held before the
                // call. A count of zero or less writes nothing, and col1, col2 and res each need
                // at least count elements or indexing throws.
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    // Nulls are detected by value, so any element equal to its column's sentinel
                    // counts as null, even if it was meant as data. Either side being null is
                    // enough; the sentinel is written in place of the product, so a sentinel never
                    // enters the multiplication.
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = (byte)(col1[ri] * col2[ri]);
                }
            }
            else
            {
                // Without AllowNull every pair is multiplied, including values that happen to
                // equal a column's sentinel.
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = (byte)(col1[ri] * col2[ri]);
                }
            }
        }

        /// <summary>
        /// The long product becomes a UTF-16 code unit by keeping its low 16 bits: 200 × 3 = 600
        /// yields the char with code 600, and 1 × -1 wraps to 65,535.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, char[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int64Value : 0;
                var nn = _ot.NullValue.CharValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = (char)(col1[ri] * col2[ri]);
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = (char)(col1[ri] * col2[ri]);
                }
            }
        }

        /// <summary>
        /// The product is formed as a long and only then converted. It stays exact while it fits
        /// both in long and in double's 53-bit significand; beyond 2^53 the conversion rounds.
        /// Under unchecked arithmetic a long overflow such as 2 × long.MaxValue has already wrapped
        /// to -2 before conversion.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, double[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int64Value : 0;
                var nn = _ot.NullValue.DoubleValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = col1[ri] * col2[ri];
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = col1[ri] * col2[ri];
                }
            }
        }

        /// <summary>
        /// The long product converts to float, which keeps 24 significant bits, so large products
        /// lose their low digits: 1 × 16,777,217 is stored as 16,777,216.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, float[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int64Value : 0;
                var nn = _ot.NullValue.SingleValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = col1[ri] * col2[ri];
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = col1[ri] * col2[ri];
                }
            }
        }

        /// <summary>
        /// Although the result is decimal, the multiplication itself still happens in long and is
        /// widened afterward. The wider decimal range therefore does not apply to a product that
        /// overflows long.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, decimal[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int64Value : 0;
                var nn = _ot.NullValue.DecimalValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = col1[ri] * col2[ri];
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = col1[ri] * col2[ri];
                }
            }
        }

        /// <summary>
        /// Byte times int is evaluated as int, so the product can overflow before it is widened to
        /// long. Under unchecked arithmetic, 2 × 2,000,000,000 wraps to -294,967,296, and that
        /// wrapped value is what gets stored.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, long[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                // The col2 sentinel is read through Int32Value to match the int column, so nfv1 is
                // an int and the comparison with col2[ri] is done in int.
                var nfv1 = nf1 ? _map[1].NullValue.Int32Value : 0;
                // This is the output's own Int64 sentinel, independent of both input sentinels, so
                // a null row from either column comes out as the result column's null marker.
                var nn = _ot.NullValue.Int64Value;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = (col1[ri] * col2[ri]);
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = (col1[ri] * col2[ri]);
                }
            }
        }

        /// <summary>
        /// The product and the result are both int, so no conversion occurs. Unless overflow
        /// checking is enabled for the build, an overflowing product wraps rather than saturating.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, int[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int32Value : 0;
                var nn = _ot.NullValue.Int32Value;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = (col1[ri] * col2[ri]);
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = (col1[ri] * col2[ri]);
                }
            }
        }


        /// <summary>
        /// The int product is cut to its low 16 bits: 255 × 200 = 51,000 becomes 51,000 − 65,536 =
        /// -14,536.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, short[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int32Value : 0;
                var nn = _ot.NullValue.Int16Value;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = (short)(col1[ri] * col2[ri]);
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = (short)(col1[ri] * col2[ri]);
                }
            }
        }

        /// <summary>
        /// Only the low 8 bits survive, read as signed: 2 × 100 = 200 is stored as -56.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, sbyte[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int32Value : 0;
                var nn = _ot.NullValue.SByteValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = (sbyte)(col1[ri] * col2[ri]);
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = (sbyte)(col1[ri] * col2[ri]);
                }
            }
        }

        /// <summary>
        /// 2 × 200 = 400 keeps its low 8 bits and is stored as 144, and a negative product such as
        /// 1 × -1 becomes 255.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, byte[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int32Value : 0;
                var nn = _ot.NullValue.ByteValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = (byte)(col1[ri] * col2[ri]);
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = (byte)(col1[ri] * col2[ri]);
                }
            }
        }

        /// <summary>
        /// A negative product wraps into the upper char range: 3 × -1 = -3 becomes the char with
        /// code 65,533.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, char[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int32Value : 0;
                var nn = _ot.NullValue.CharValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = (char)(col1[ri] * col2[ri]);
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = (char)(col1[ri] * col2[ri]);
                }
            }
        }

        /// <summary>
        /// Every int converts to double exactly, so the stored value equals the int product. Any
        /// overflow has already wrapped inside the int multiplication before conversion.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, double[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int32Value : 0;
                var nn = _ot.NullValue.DoubleValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = col1[ri] * col2[ri];
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = col1[ri] * col2[ri];
                }
            }
        }

        /// <summary>
        /// Int products larger than 2^24 in magnitude can round when stored as float: 1 ×
        /// 33,554,435 becomes 33,554,436.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, float[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int32Value : 0;
                var nn = _ot.NullValue.SingleValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = col1[ri] * col2[ri];
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = col1[ri] * col2[ri];
                }
            }
        }

        /// <summary>
        /// The int product widens to decimal without loss, so the decimal result equals whatever
        /// the int multiplication produced.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int32Value : 0;
                var nn = _ot.NullValue.DecimalValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = col1[ri] * col2[ri];
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = col1[ri] * col2[ri];
                }
            }
        }
        /// <summary>
        /// Byte times short is evaluated in int. Its range runs from -8,355,840 (255 × -32,768) to
        /// 8,355,585 (255 × 32,767), which cannot overflow int, so the long result is always the
        /// exact product.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, long[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int16Value : (short)0;
                var nn = _ot.NullValue.Int64Value;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = (col1[ri] * col2[ri]);
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = (col1[ri] * col2[ri]);
                }
            }
        }

        /// <summary>
        /// Within that same -8,355,840 to 8,355,585 range, the int result is exact for every input
        /// pair.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, int[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int16Value : (short)0;
                var nn = _ot.NullValue.Int32Value;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = (col1[ri] * col2[ri]);
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = (col1[ri] * col2[ri]);
                }
            }
        }


        /// <summary>
        /// The product can leave the short range: 2 × 20,000 = 40,000 is stored as 40,000 − 65,536
        /// = -25,536.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, short[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int16Value : (short)0;
                var nn = _ot.NullValue.Int16Value;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = (short)(col1[ri] * col2[ri]);
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = (short)(col1[ri] * col2[ri]);
                }
            }
        }

        /// <summary>
        /// 10 × -20 = -200 keeps its low 8 bits as a signed value and is stored as 56.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, sbyte[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int16Value : (short)0;
                var nn = _ot.NullValue.SByteValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = (sbyte)(col1[ri] * col2[ri]);
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = (sbyte)(col1[ri] * col2[ri]);
                }
            }
        }

        /// <summary>
        /// Negative products wrap into the byte range: 3 × -2 = -6 is stored as 250.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int16Value : (short)0;
                var nn = _ot.NullValue.ByteValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = (byte)(col1[ri] * col2[ri]);
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = (byte)(col1[ri] * col2[ri]);
                }
            }
        }

        /// <summary>
        /// Products above 65,535 wrap: 100 × 700 = 70,000 becomes the char with code 4,464.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, char[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int16Value : (short)0;
                var nn = _ot.NullValue.CharValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = (char)(col1[ri] * col2[ri]);
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = (char)(col1[ri] * col2[ri]);
                }
            }
        }

        /// <summary>
        /// For byte times short the int product always fits double exactly, so no rounding occurs.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, double[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int16Value : (short)0;
                var nn = _ot.NullValue.DoubleValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = col1[ri] * col2[ri];
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = col1[ri] * col2[ri];
                }
            }
        }

        /// <summary>
        /// Every product lies within ±8,355,840, below 2^24, so float represents each one exactly.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, float[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int16Value : (short)0;
                var nn = _ot.NullValue.SingleValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = col1[ri] * col2[ri];
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = col1[ri] * col2[ri];
                }
            }
        }

        /// <summary>
        /// The decimal result is always exact, since the int product cannot overflow for byte times
        /// short.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.Int16Value : (short)0;
                var nn = _ot.NullValue.DecimalValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = col1[ri] * col2[ri];
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = col1[ri] * col2[ri];
                }
            }
        }

        /// <summary>
        /// Byte times sbyte is evaluated in int, with a range of -32,640 (255 × -128) to 32,385
        /// (255 × 127), so widening to long is exact.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, long[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                // nfv1 keeps the sbyte type, and the comparison with col2[ri] happens after both
                // are promoted to int. A negative sentinel such as -1 therefore matches stored -1
                // values by their signed value.
                var nfv1 = nf1 ? _map[1].NullValue.SByteValue : (sbyte)0;
                var nn = _ot.NullValue.Int64Value;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = col1[ri] * col2[ri];
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = col1[ri] * col2[ri];
                }
            }
        }


        /// <summary>
        /// The int result holds every product in the -32,640 to 32,385 range without overflow.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, int[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.SByteValue : (sbyte)0;
                var nn = _ot.NullValue.Int32Value;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = col1[ri] * col2[ri];
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = col1[ri] * col2[ri];
                }
            }
        }


        /// <summary>
        /// That same range fits inside short's -32,768 to 32,767, so the short cast never changes a
        /// product here.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, short[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.SByteValue : (sbyte)0;
                var nn = _ot.NullValue.Int16Value;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = (short)(col1[ri] * col2[ri]);
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = (short)(col1[ri] * col2[ri]);
                }
            }
        }

        /// <summary>
        /// The sbyte cast keeps the low 8 bits as signed: 255 × -1 = -255 is stored as 1, and 12 ×
        /// 12 = 144 as -112.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.SByteValue : (sbyte)0;
                var nn = _ot.NullValue.SByteValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = (sbyte)(col1[ri] * col2[ri]);
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = (sbyte)(col1[ri] * col2[ri]);
                }
            }
        }

        /// <summary>
        /// Only products from 0 through 255 survive unchanged: 16 × 16 = 256 becomes 0, and 1 × -1
        /// becomes 255.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.SByteValue : (sbyte)0;
                var nn = _ot.NullValue.ByteValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = (byte)(col1[ri] * col2[ri]);
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = (byte)(col1[ri] * col2[ri]);
                }
            }
        }

        /// <summary>
        /// Negative products map into the top of the char range: 255 × -1 = -255 becomes the char
        /// with code 65,281.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, char[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.SByteValue : (sbyte)0;
                var nn = _ot.NullValue.CharValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = (char)(col1[ri] * col2[ri]);
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = (char)(col1[ri] * col2[ri]);
                }
            }
        }

        /// <summary>
        /// Products within ±32,640 convert to double exactly.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, double[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.SByteValue : (sbyte)0;
                var nn = _ot.NullValue.DoubleValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = col1[ri] * col2[ri];
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = col1[ri] * col2[ri];
                }
            }
        }

        /// <summary>
        /// The float result is exact as well, as the product magnitude stays far below 2^24.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, float[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.SByteValue : (sbyte)0;
                var nn = _ot.NullValue.SingleValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = col1[ri] * col2[ri];
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = col1[ri] * col2[ri];
                }
            }
        }

        /// <summary>
        /// The decimal result equals the int product exactly.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                var nfv1 = nf1 ? _map[1].NullValue.SByteValue : (sbyte)0;
                var nn = _ot.NullValue.DecimalValue;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = col1[ri] * col2[ri];
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = col1[ri] * col2[ri];
                }
            }
        }
        /// <summary>
        /// Both operands promote to int. The largest product, 255 × 255 = 65,025, fits with room to
        /// spare, so the long result is exact.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
        {
            if (AllowNull)
            {
                var nf0 = _map[0].AllowNull;
                var nf1 = _map[1].AllowNull;
                var nfv0 = nf0 ? _map[0].NullValue.ByteValue : 0;
                // Each byte column keeps its own sentinel, so col1 and col2 may mark nulls with
                // different byte values. A col2 element counts as null only when it equals the
                // sentinel from _map[1].
                var nfv1 = nf1 ? _map[1].NullValue.ByteValue : (byte)0;
                var nn = _ot.NullValue.Int64Value;
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    if ((nf0 && nfv0 == col1[ri]) || (nf1 && nfv1 == col2[ri]))
                        res[ri] = nn;
                    else
                        res[ri] = col1[ri] * col2[ri];
                }
            }
            else
            {
                for (var ri = 0; ri < count && !_cancel; ri++)
                {
                    res[ri] = col1[ri] * col2[ri];
                }
            }
        }
    }
}
