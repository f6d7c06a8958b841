/*
 * Adds two columns element by element into a result column. There is one Op overload for each
 * combination of left type (sbyte or byte), right type and result array type, and each overrides a
 * BinaryOperation member. Each overload reads the inherited _allowNull flag, the operand
 * descriptors _columns[0] and _columns[1], and _resultColumn to choose between a null-aware loop
 * and a plain loop. In the null-aware loop, a row whose left or right value equals its column's
 * null sentinel gets the result column's sentinel instead of a sum. Otherwise the operands follow
 * C# promotion, are added, and are cast to the result element type, which decides truncation,
 * rounding or wrapping.
 */
using Microsoft.AnalysisServices.AdomdClient;

namespace C1.DataEngine
{
	/// <summary>
	/// Besides its arguments, each overload below uses only the inherited _allowNull, _columns and
	/// _resultColumn fields. Overload resolution on the three array element types selects which
	/// body runs, and only indexes 0 to count-1 are read or written.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// The sbyte widens to double, the sum is taken in double, and the cast truncates toward
		/// zero. So -3 + 1.5 = -1.5 stores -1, and 10 + 2.9 = 12.9 stores 12.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, sbyte[] res, int count)
		{
			// When _allowNull is false, every row gets a sum and no sentinel is compared.
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				// Each column's flag and sentinel are read once before the loop. A column that
				// disallows nulls gets 0 as its sentinel, which is never compared because && stops
				// on the false flag.
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; double nullvalue2 = nullcheck2 ? _columns[1].NullValue.doubleValue : 0;
				// The result sentinel is read through the member that matches the res element
				// type; each overload reads its own matching member.
				sbyte resnullvalue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					// A row counts as null if either operand equals its own column's sentinel. The
					// continue keeps the sentinel out of the addition and the cast.
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				// The plain loop writes exactly count rows. An array shorter than count throws
				// IndexOutOfRangeException, and a count of zero or less writes nothing.
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The double sum is truncated toward zero into byte, so 10 + 2.9 stores 12.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; double nullvalue2 = nullcheck2 ? _columns[1].NullValue.doubleValue : 0;
				byte resnullvalue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The double sum is truncated to a UTF-16 code unit, so 65 + 0.5 = 65.5 stores code 65.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; double nullvalue2 = nullcheck2 ? _columns[1].NullValue.doubleValue : 0;
				char resnullvalue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// No narrowing takes place: the widened sbyte plus the double is already double, so the
		/// cast changes nothing.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; double nullvalue2 = nullcheck2 ? _columns[1].NullValue.doubleValue : 0;
				double resnullvalue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (double)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (double)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The sum is computed in double and then rounded once to the nearest float.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; double nullvalue2 = nullcheck2 ? _columns[1].NullValue.doubleValue : 0;
				float resnullvalue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (float)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The double sum is converted to decimal. That conversion throws OverflowException for
		/// NaN, infinity or a value beyond decimal range, which stops the loop with the earlier
		/// rows already written.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; double nullvalue2 = nullcheck2 ? _columns[1].NullValue.doubleValue : 0;
				decimal resnullvalue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					// Null rows are skipped before the conversion, so a sentinel value in col2
					// never reaches the decimal cast.
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The sbyte widens to float, the sum is formed as float, and the cast truncates toward
		/// zero. So -5 + 2.7f = -2.3 stores -2.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; float nullvalue2 = nullcheck2 ? _columns[1].NullValue.floatValue : 0;
				long resnullvalue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (long)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// This works like the long overload, but the float sum is truncated into int. For example,
		/// 5 + 2.7f = 7.7 stores 7.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; float nullvalue2 = nullcheck2 ? _columns[1].NullValue.floatValue : 0;
				int resnullvalue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The float sum is truncated toward zero into short, so 100 + 0.9f stores 100.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; float nullvalue2 = nullcheck2 ? _columns[1].NullValue.floatValue : 0;
				short resnullvalue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The float sum is truncated toward zero into sbyte, so -10 + 0.5f = -9.5 stores -9.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; float nullvalue2 = nullcheck2 ? _columns[1].NullValue.floatValue : 0;
				sbyte resnullvalue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The float sum is truncated toward zero into byte, so 10 + 2.9f stores 12.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; float nullvalue2 = nullcheck2 ? _columns[1].NullValue.floatValue : 0;
				byte resnullvalue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The float sum is truncated to a UTF-16 code unit, so 65 + 1.5f = 66.5 stores code 66.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; float nullvalue2 = nullcheck2 ? _columns[1].NullValue.floatValue : 0;
				char resnullvalue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Both operands are added as float, and the implicit widening to double happens only after
		/// the addition. The stored value therefore comes from a float-typed sum.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; float nullvalue2 = nullcheck2 ? _columns[1].NullValue.floatValue : 0;
				double resnullvalue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					// There is no explicit cast here, because float widens to double implicitly.
					res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// The sum is already float, so the cast changes nothing.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; float nullvalue2 = nullcheck2 ? _columns[1].NullValue.floatValue : 0;
				float resnullvalue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (float)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The float sum is converted to decimal. That conversion throws OverflowException for NaN,
		/// infinity or a value beyond decimal range.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; float nullvalue2 = nullcheck2 ? _columns[1].NullValue.floatValue : 0;
				decimal resnullvalue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Here (sbyte)col2[i] drops the decimal's fraction and throws OverflowException outside
		/// -128..127. The two sbytes are then added as int and widened to long, so 3 + 2.9m stores
		/// 5, while 300m throws instead of wrapping.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; decimal nullvalue2 = nullcheck2 ? _columns[1].NullValue.decimalValue : 0;
				long resnullvalue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// The full decimal is compared with the sentinel before any cast, so a
					// sentinel outside sbyte range is caught here and never reaches the throwing
					// conversion.
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (long)(col1[i] + (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] + (sbyte)col2[i]);
			}
		}

		/// <summary>
		/// The decimal is first cut to sbyte as in the long overload, and the int sum is stored as
		/// is. For example, -3 + -1.5m stores -4.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; decimal nullvalue2 = nullcheck2 ? _columns[1].NullValue.decimalValue : 0;
				int resnullvalue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (int)(col1[i] + (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] + (sbyte)col2[i]);
			}
		}

		/// <summary>
		/// The int sum of the two sbytes always fits in short, because it stays within -256..254.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; decimal nullvalue2 = nullcheck2 ? _columns[1].NullValue.decimalValue : 0;
				short resnullvalue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (short)(col1[i] + (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] + (sbyte)col2[i]);
			}
		}

		/// <summary>
		/// The int sum of two sbytes can leave sbyte range. In the default unchecked context the
		/// low 8 bits are kept, so 100 + 100m = 200 stores -56.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; decimal nullvalue2 = nullcheck2 ? _columns[1].NullValue.decimalValue : 0;
				sbyte resnullvalue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (sbyte)(col1[i] + (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] + (sbyte)col2[i]);
			}
		}

		/// <summary>
		/// A negative int sum wraps in the default unchecked context, so -1 + 0m = -1 stores 255.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; decimal nullvalue2 = nullcheck2 ? _columns[1].NullValue.decimalValue : 0;
				byte resnullvalue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (byte)(col1[i] + (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] + (sbyte)col2[i]);
			}
		}

		/// <summary>
		/// The int sum is converted to a UTF-16 code unit, and a negative sum wraps in the default
		/// unchecked context. For example, -1 + 0m stores code 65535.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; decimal nullvalue2 = nullcheck2 ? _columns[1].NullValue.decimalValue : 0;
				char resnullvalue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (char)(col1[i] + (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] + (sbyte)col2[i]);
			}
		}

		/// <summary>
		/// Unlike the integer-result overloads, this one does not cast the decimal to sbyte. The
		/// sbyte widens to decimal, so the fraction takes part in the sum.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; decimal nullvalue2 = nullcheck2 ? _columns[1].NullValue.decimalValue : 0;
				double resnullvalue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					// The sum is computed in decimal and then converted to double. For example,
					// 3 + 2.75m stores 5.75.
					res[i] = (double)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (double)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Here (sbyte)col2[i] throws OverflowException for a decimal outside -128..127. The int
		/// sum is then converted implicitly to float.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; decimal nullvalue2 = nullcheck2 ? _columns[1].NullValue.decimalValue : 0;
				float resnullvalue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					// The fraction of the decimal is lost before the addition. For example,
					// -1 + 0.5m stores -1f, because 0.5m becomes 0.
					res[i] = col1[i] + (sbyte)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] + (sbyte)col2[i];
			}
		}

		/// <summary>
		/// Decimal addition throws OverflowException if the sum exceeds decimal range, for example
		/// when col2 holds decimal.MaxValue and col1 holds 1.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				sbyte nullvalue1 = nullcheck1 ? _columns[0].NullValue.sbyteValue : 0; decimal nullvalue2 = nullcheck2 ? _columns[1].NullValue.decimalValue : 0;
				decimal resnullvalue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					// The sum is computed in decimal, so 1 + 2.5m stores 3.5m, and a value such
					// as 300m is added in full.
					res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// The byte widens to long, and the long sum is stored directly, so the cast changes
		/// nothing.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				byte nullvalue1 = nullcheck1 ? _columns[0].NullValue.byteValue : 0; long nullvalue2 = nullcheck2 ? _columns[1].NullValue.longValue : 0;
				long resnullvalue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (long)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The long sum is narrowed to int. In the default unchecked context the low 32 bits are
		/// kept, so 1 + 4294967296 stores 1.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				byte nullvalue1 = nullcheck1 ? _columns[0].NullValue.byteValue : 0; long nullvalue2 = nullcheck2 ? _columns[1].NullValue.longValue : 0;
				int resnullvalue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The low 16 bits of the long sum are kept in the default unchecked context, so 200 +
		/// 65400 = 65600 stores 64.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				byte nullvalue1 = nullcheck1 ? _columns[0].NullValue.byteValue : 0; long nullvalue2 = nullcheck2 ? _columns[1].NullValue.longValue : 0;
				short resnullvalue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The low 8 bits are read as signed in the default unchecked context, so 200 + 0 = 200
		/// stores -56.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				byte nullvalue1 = nullcheck1 ? _columns[0].NullValue.byteValue : 0; long nullvalue2 = nullcheck2 ? _columns[1].NullValue.longValue : 0;
				sbyte resnullvalue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The low 8 bits are kept in the default unchecked context, so 200 + 100 = 300 stores 44.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				byte nullvalue1 = nullcheck1 ? _columns[0].NullValue.byteValue : 0; long nullvalue2 = nullcheck2 ? _columns[1].NullValue.longValue : 0;
				byte resnullvalue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The low 16 bits become the code unit in the default unchecked context, so 65 + 65536
		/// stores code 65.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				byte nullvalue1 = nullcheck1 ? _columns[0].NullValue.byteValue : 0; long nullvalue2 = nullcheck2 ? _columns[1].NullValue.longValue : 0;
				char resnullvalue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The long sum converts implicitly to double and is exact only up to 2^53 in magnitude. So
		/// 1 + 9007199254740992 stores 9007199254740992.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				byte nullvalue1 = nullcheck1 ? _columns[0].NullValue.byteValue : 0; long nullvalue2 = nullcheck2 ? _columns[1].NullValue.longValue : 0;
				double resnullvalue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// The long sum converts implicitly to float and is exact only up to 2^24 in magnitude. So
		/// 1 + 16777216 stores 16777216f.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				byte nullvalue1 = nullcheck1 ? _columns[0].NullValue.byteValue : 0; long nullvalue2 = nullcheck2 ? _columns[1].NullValue.longValue : 0;
				float resnullvalue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// Every long value fits in decimal, so this conversion is exact and cannot throw.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				byte nullvalue1 = nullcheck1 ? _columns[0].NullValue.byteValue : 0; long nullvalue2 = nullcheck2 ? _columns[1].NullValue.longValue : 0;
				decimal resnullvalue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Both operands promote only to int, so the sum is formed in int and widened to long
		/// afterwards.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				byte nullvalue1 = nullcheck1 ? _columns[0].NullValue.byteValue : 0; int nullvalue2 = nullcheck2 ? _columns[1].NullValue.intValue : 0;
				long resnullvalue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					// Any int overflow happens before the widening. In the default unchecked
					// context, 255 + 2147483647 stores -2147483394, not 2147483902.
					res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// The byte promotes to int, and the int sum is stored as is. In the default unchecked
		/// context, 255 + 2147483647 wraps to -2147483394.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				byte nullvalue1 = nullcheck1 ? _columns[0].NullValue.byteValue : 0; int nullvalue2 = nullcheck2 ? _columns[1].NullValue.intValue : 0;
				int resnullvalue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// The low 16 bits of the int sum are kept in the default unchecked context, so 44 + 65536
		/// stores 44.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				byte nullvalue1 = nullcheck1 ? _columns[0].NullValue.byteValue : 0; int nullvalue2 = nullcheck2 ? _columns[1].NullValue.intValue : 0;
				short resnullvalue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The low 8 bits are read as signed in the default unchecked context, so 0 + 128 stores
		/// -128.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				byte nullvalue1 = nullcheck1 ? _columns[0].NullValue.byteValue : 0; int nullvalue2 = nullcheck2 ? _columns[1].NullValue.intValue : 0;
				sbyte resnullvalue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The low 8 bits are kept in the default unchecked context, so 255 + 1 = 256 stores 0.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				byte nullvalue1 = nullcheck1 ? _columns[0].NullValue.byteValue : 0; int nullvalue2 = nullcheck2 ? _columns[1].NullValue.intValue : 0;
				byte resnullvalue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The low 16 bits of the int sum become the code unit, so 0 + -1 stores code 65535 in the
		/// default unchecked context.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				byte nullvalue1 = nullcheck1 ? _columns[0].NullValue.byteValue : 0; int nullvalue2 = nullcheck2 ? _columns[1].NullValue.intValue : 0;
				char resnullvalue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Every int converts to double exactly, so the only change to the sum is any int wrap that
		/// happened earlier.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				byte nullvalue1 = nullcheck1 ? _columns[0].NullValue.byteValue : 0; int nullvalue2 = nullcheck2 ? _columns[1].NullValue.intValue : 0;
				double resnullvalue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// The int sum converts implicitly to float and is exact only up to 2^24 in magnitude. So 1
		/// + 16777216 stores 16777216f.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nullcheck1 = _columns[0].AllowNull;
				bool nullcheck2 = _columns[1].AllowNull;
				byte nullvalue1 = nullcheck1 ? _columns[0].NullValue.byteValue : 0; int nullvalue2 = nullcheck2 ? _columns[1].NullValue.intValue : 0;
				float resnullvalue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((nullcheck1 && nullvalue1 == col1[i]) || (nullcheck2 && nullvalue2 == col2[i])) { res[i] = resnullvalue; continue; }
					res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] + col2[i];
			}
		}
	}
}
