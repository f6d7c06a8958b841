/*
 * Subtracts a second column from a float column element by element, with Op overloads for sbyte,
 * byte, char, double and float second columns and various result types, converting each difference
 * to the result array's element type. All overloads share the same inherited state. _allowNull
 * picks between a marker-aware loop and a plain loop. _columns[0] and _columns[1] give each
 * operand's null marker, and _resultColumn gives the marker written for null rows. _cancelled is
 * polled per row so the work can stop midway. Callers must pass arrays of at least count elements,
 * and only indexes 0 to count-1 are touched.
 */
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class SubtractBinary : BinaryOperation
	{
		/// <summary>
		/// Float minus sbyte promotes the sbyte to float, so the subtraction runs in float and only
		/// then converts to decimal; e.g. 1.5f - (sbyte)-2 gives 3.5f and then 3.5m. The decimal
		/// conversion throws OverflowException when the difference is NaN, infinite or beyond
		/// decimal range.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, decimal[] res, int count)
		{
			// _allowNull is checked once per call; when it is false no marker comparison runs, so
			// an input equal to its column's marker is subtracted like any other number.
			if (_allowNull)
			{
				// The flags and markers are copied into locals before the loop, so the loop works
				// with the values read at this point.
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				// When ok1 is false this 0 is never compared, because the ok1 && test in the loop
				// short-circuits before nv1 is used.
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				// This result-column marker is written into res for any row where either operand
				// holds its own column's marker.
				var nv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++) 
				{
					// Breaking on cancellation leaves res[i] through res[count-1] unchanged, so a
					// cancelled call yields a partly filled result.
					if (_cancelled) break;
					// && binds tighter than ||, so a marker on either side makes the row null;
					// e.g. with nv2 = -1 and col2[i] = -1 the row gets nv whatever col1[i] holds.
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				// Same subtraction without marker checks; cancellation sits in the loop condition,
				// so the loop stops before the next row is written.
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Float minus byte yields a float, which the long cast truncates toward zero: 2.5f -
		/// (byte)3 is -0.5f and stores 0, while 10.9f - (byte)1 is 9.9f and stores 9.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.byteValue : (byte)0;
				var nv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					// A marker match on either operand takes priority, so no subtraction is done
					// for that row.
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Each row stores the float difference truncated to int, e.g. 7.75f - (byte)2 gives 5.75f
		/// and stores 5; null rows get the result column's int marker instead.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.byteValue : (byte)0;
				var nv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Short result, truncated toward zero: -3.2f - (byte)4 gives -7.2f and stores -7.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.byteValue : (byte)0;
				var nv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Sbyte result: 100.6f - (byte)100 gives about 0.6f, which truncates to 0.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.byteValue : (byte)0;
				var nv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Byte result: 200.9f - (byte)50 gives 150.9f and stores 150.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.byteValue : (byte)0;
				var nv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Char result: the truncated difference becomes a UTF-16 code unit, e.g. 70.5f - (byte)5
		/// gives 65.5f and stores 'A' (65).
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.byteValue : (byte)0;
				// The marker is read from the NullValue field that matches res's element type,
				// here charValue, just as each overload reads the field matching its own arrays.
				var nv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// No cast is needed because the float difference widens to double, but it keeps float
		/// precision: 0.1f - (byte)0 stores about 0.100000001490116 rather than 0.1.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.byteValue : (byte)0;
				var nv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Float result: the (float) cast changes nothing, because float minus byte is already
		/// float.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.byteValue : (byte)0;
				var nv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Decimal result from a float difference, e.g. 3.25f - (byte)1 gives 2.25m; a NaN or
		/// infinite float makes the conversion throw, which ends the call with only the earlier
		/// rows written.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.byteValue : (byte)0;
				var nv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// The char operand converts to float by its code value, so 100f - 'A' (65) gives 35f and
		/// stores 35L.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				// The char marker is compared with col2[i] by code value; (char)0 goes unused when
				// ok2 is false.
				var nv2 = ok2 ? _columns[1].NullValue.charValue : (char)0;
				var nv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Int result: 100.5f - 'a' (97) gives 3.5f and stores 3.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.charValue : (char)0;
				var nv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Short result: 0f - 'B' (66) gives -66f and stores -66.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.charValue : (char)0;
				var nv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Sbyte result: 70.9f - 'A' (65) gives about 5.9f and stores 5.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.charValue : (char)0;
				var nv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Byte result: 300f - 'd' (100) gives 200f and stores 200.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.charValue : (char)0;
				var nv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Char result, shifting by a float: 98.2f - 'A' (65) gives about 33.2f and stores '!'
		/// (33).
		/// </summary>
		internal override void Op(float[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.charValue : (char)0;
				var nv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Double result: the float difference widens without a cast, e.g. 65.5f - 'A' stores 0.5.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.charValue : (char)0;
				var nv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Float result: float minus char is already float, so the cast leaves the value as
		/// computed.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.charValue : (char)0;
				var nv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Decimal result: 66.75f - 'A' (65) gives 1.75f and then 1.75m; NaN, infinite or too-large
		/// differences make the conversion throw OverflowException.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.charValue : (char)0;
				var nv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Against a double operand, col1[i] widens to double and the subtraction runs in double;
		/// 5.5f - 2.25 gives 3.25 and stores 3L.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				// nv2 is compared with col2[i] as a double, while nv1 stays a float compared with
				// col1[i] as a float.
				var nv2 = ok2 ? _columns[1].NullValue.doubleValue : (double)0;
				var nv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Int result: the double difference truncates toward zero, e.g. 1f - 3.9 gives -2.9 and
		/// stores -2.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.doubleValue : (double)0;
				var nv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Short result: 1000.5f - 0.25 gives 1000.25 and stores 1000.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.doubleValue : (double)0;
				var nv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Sbyte result: -5f - 0.5 gives -5.5 and stores -5.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.doubleValue : (double)0;
				var nv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Byte result: 255f - 0.1 gives 254.9 and stores 254.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.doubleValue : (double)0;
				var nv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Char result: 97.5f - 0.5 gives 97.0 and stores 'a'.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.doubleValue : (double)0;
				var nv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// The (double) cast changes nothing, since float minus double is already double; 0.1f -
		/// 0.0 stores the widened float, about 0.100000001490116.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.doubleValue : (double)0;
				var nv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (double)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Float result: the double difference is rounded to the nearest float, so 1f - 1e-10 gives
		/// 0.9999999999 and stores 1f.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.doubleValue : (double)0;
				var nv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Decimal from a double difference keeps at most 15 significant digits and throws
		/// OverflowException for NaN, infinity or values beyond decimal range.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.doubleValue : (double)0;
				var nv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// With both operands float, both markers are floats and the subtraction stays in float
		/// before truncating: 9.5f - 0.25f gives 9.25f and stores 9.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				// When ok2 is false this float 0 is never compared, because the short-circuit
				// skips it.
				var nv2 = ok2 ? _columns[1].NullValue.floatValue : 0;
				var nv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Int result: 2.5f - 5f gives -2.5f and stores -2.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.floatValue : 0;
				var nv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Short result: 32.75f - 0.5f gives 32.25f and stores 32.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.floatValue : 0;
				var nv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Sbyte result: 12f - 0.5f gives 11.5f and stores 11.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.floatValue : 0;
				var nv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Byte result: 20.5f - 0.5f gives 20f and stores 20.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.floatValue : 0;
				var nv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Char result: 66.6f - 1f gives about 65.6f and stores 'A' (65).
		/// </summary>
		internal override void Op(float[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.floatValue : 0;
				var nv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Double result: the float difference widens without a cast, e.g. 1.5f - 0.25f stores
		/// exactly 1.25.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.floatValue : 0;
				var nv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Float result: the cast is a no-op, since float minus float is float; null rows take the
		/// result column's float marker.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool ok1 = _columns[0].AllowNull;
				bool ok2 = _columns[1].AllowNull;
				var nv1 = ok1 ? _columns[0].NullValue.floatValue : 0;
				var nv2 = ok2 ? _columns[1].NullValue.floatValue : 0;
				var nv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++) 
				{
					if (_cancelled) break;
					if (ok1 && nv1 == col1[i] || ok2 && nv2 == col2[i]) res[i] = nv;
					else res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] - col2[i]);
			}
		}
	}
}
