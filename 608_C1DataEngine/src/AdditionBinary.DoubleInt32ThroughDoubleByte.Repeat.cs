/*
 * Adds a double column to an integer-typed column element by element and writes each sum,
 * converted to a chosen result type, into a result array. Each Op overload handles one pairing of
 * second-operand type (int, short, sbyte or byte) with one result element type, and every overload
 * has the same shape. When _allowNull is set, it reads each input column's null marker and the
 * result column's null marker once. It then walks the arrays and writes the result marker wherever
 * either input holds its marker. The sum is computed in double and then cast, and each loop stops
 * early once _cancelled turns true, leaving later slots of res as they were.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
		/// <summary>
		/// Binary addition operation; the overloads below cover the case where the first operand is
		/// a double column. They read _columns[0] as the descriptor of col1, _columns[1] as that of
		/// col2 and _resultColumn as that of res, so callers must pass the arrays in that same
		/// order.
		/// </summary>
		[Obfuscation(Exclude=true, ApplyToMembers=true)]
		[DoNotObfuscateType]
		internal class AdditionBinary : BinaryOperation
		{
			#region Double Type

			/// <summary>
			/// Adds col1 and col2 into int results for indices 0 through count - 1. All three
			/// arrays must hold at least count elements, or indexing throws
			/// IndexOutOfRangeException. A count of zero or less runs no iteration and leaves res
			/// untouched.
			/// </summary>
			internal override void Op(double[] col1, int[] col2, int[] res, int count)
			{
				// When the operation-wide null flag is off, no element is tested against a null
				// marker, so a value that happens to equal a column's marker is summed like any
				// other.
				if(_allowNull)
				{
					// Per-column flags and markers are read once before the loop rather than on
					// every element.
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					// The 0 fallback is never compared, because a false allowNull1 short-circuits
					// the test before nullValue1 is used. Because == is used, a NaN marker would
					// match no element.
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
					// The result marker is read through the field that matches res's element type,
					// here intValue.
					int resultNullValue = _resultColumn.NullValue.intValue;
					// _cancelled is rechecked before every element. Once it turns true, the loop
					// exits and slots from i onward keep whatever res held before the call.
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						// Either input being null makes the output null. For example, col1 = {1.5,
						// nullValue1} and col2 = {2, 7} give res = {3, resultNullValue}.
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// The int element is widened to double, the sum is taken in double, then
						// the cast truncates toward zero: 2.9 + 4 = 6.9 becomes 6, and -2.9 + 1 =
						// -1.9 becomes -1.
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
				else
				{
					// Same arithmetic as the null-aware branch, with no marker checks;
					// cancellation is still honoured per element.
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// Same steps as the int-result overload, but the sum is narrowed to short and null
			/// slots take the result column's shortValue.
			/// </summary>
			internal override void Op(double[] col1, int[] col2, short[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
					short resultNullValue = _resultColumn.NullValue.shortValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// Example: 100.5 + 200 = 300.5 truncates to 300, which fits in short.
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// sbyte-result variant: a null in either input becomes the sbyteValue marker, and
			/// other sums are truncated to sbyte.
			/// </summary>
			internal override void Op(double[] col1, int[] col2, sbyte[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
					sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// Example: 1.5 + 2 = 3.5 gives 3, and -0.5 + -3 = -3.5 gives -3, since
						// truncation goes toward zero.
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// byte-result variant of the same element-wise addition, with null slots filled from
			/// the result column's byteValue.
			/// </summary>
			internal override void Op(double[] col1, int[] col2, byte[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
					byte resultNullValue = _resultColumn.NullValue.byteValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// Example: 0.9 + 3 = 3.9 stores 3.
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// char-result variant: the numeric sum is truncated and stored as a UTF-16 code unit,
			/// and nulls take charValue.
			/// </summary>
			internal override void Op(double[] col1, int[] col2, char[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
					char resultNullValue = _resultColumn.NullValue.charValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// Example: 60.0 + 5 = 65 stores code unit 65, which is 'A'.
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// double-result variant. The cast changes nothing because the sum is already double,
			/// so no truncation happens.
			/// </summary>
			internal override void Op(double[] col1, int[] col2, double[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
					double resultNullValue = _resultColumn.NullValue.doubleValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// Example: 0.25 + 3 = 3.25 is stored unchanged.
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// float-result variant. The double sum is rounded to the nearest float, so large or
			/// finely fractional sums may lose digits.
			/// </summary>
			internal override void Op(double[] col1, int[] col2, float[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
					float resultNullValue = _resultColumn.NullValue.floatValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// Example: 1.5 + 2 = 3.5 is exact in float, while a sum of 16777217.0
						// cannot be held exactly and is stored as 16777216.
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// decimal-result variant, with null slots getting the result column's decimalValue.
			/// </summary>
			internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
					decimal resultNullValue = _resultColumn.NullValue.decimalValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// The double sum is converted to decimal, so 1.25 + 2 gives 3.25m. By
						// language rules, this conversion throws OverflowException for NaN,
						// infinity or magnitudes beyond decimal's range, which ends the loop at
						// that element.
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
				else
				{
					// Without null handling, a NaN or infinite col1 value reaches the decimal
					// conversion directly.
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// First of the short second-operand overloads: the same null-aware loop, with col2's
			/// marker read as shortValue and the result produced as long.
			/// </summary>
			internal override void Op(double[] col1, short[] col2, long[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					// As with the double fallback, this zero is never compared when allowNull2 is
					// false.
					short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
					long resultNullValue = _resultColumn.NullValue.longValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						// short elements and the short marker are both promoted to int for ==, so
						// the comparison is exact.
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// Example: 10.7 + (-3) = 7.7 truncates to 7L.
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// int-result version for a short second operand; nulls in either column map to the
			/// result column's intValue.
			/// </summary>
			internal override void Op(double[] col1, short[] col2, int[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
					int resultNullValue = _resultColumn.NullValue.intValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// Example: -2.5 + 5 = 2.5 becomes 2.
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// short-result version. col2 values are converted to double for the addition, and the
			/// sum is truncated back to short.
			/// </summary>
			internal override void Op(double[] col1, short[] col2, short[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
					short resultNullValue = _resultColumn.NullValue.shortValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// Example: 0.75 + 1000 = 1000.75 stores 1000.
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// sbyte-result version with a short second operand; the result null marker is read as
			/// sbyteValue.
			/// </summary>
			internal override void Op(double[] col1, short[] col2, sbyte[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
					sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// byte-result version with a short second operand; null slots receive byteValue.
			/// </summary>
			internal override void Op(double[] col1, short[] col2, byte[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
					byte resultNullValue = _resultColumn.NullValue.byteValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// Example: 0.5 + 200 = 200.5 stores 200.
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// char-result version; each non-null sum is truncated to a UTF-16 code unit.
			/// </summary>
			internal override void Op(double[] col1, short[] col2, char[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
					char resultNullValue = _resultColumn.NullValue.charValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// double-result version; sums are stored without truncation, so 0.5 + 7 = 7.5 is kept
			/// as 7.5.
			/// </summary>
			internal override void Op(double[] col1, short[] col2, double[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
					double resultNullValue = _resultColumn.NullValue.doubleValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// float-result version; the double sum is rounded to float on store.
			/// </summary>
			internal override void Op(double[] col1, short[] col2, float[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
					float resultNullValue = _resultColumn.NullValue.floatValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// decimal-result version. The same decimal conversion limits apply, so a NaN or
			/// infinite col1 value that is not a null marker throws here.
			/// </summary>
			internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
					decimal resultNullValue = _resultColumn.NullValue.decimalValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
				else
				{
					// Only cancellation can end this loop before count elements are written.
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// First of the sbyte second-operand overloads, here producing long; col2's marker is
			/// read as sbyteValue.
			/// </summary>
			internal override void Op(double[] col1, sbyte[] col2, long[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
					long resultNullValue = _resultColumn.NullValue.longValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// Example: 3.99 + (-4) = -0.01 truncates toward zero to 0.
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// int-result version for an sbyte second operand; null handling reads intValue for the
			/// result marker.
			/// </summary>
			internal override void Op(double[] col1, sbyte[] col2, int[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
					int resultNullValue = _resultColumn.NullValue.intValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// short-result version for an sbyte second operand.
			/// </summary>
			internal override void Op(double[] col1, sbyte[] col2, short[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
					short resultNullValue = _resultColumn.NullValue.shortValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// sbyte-result version for an sbyte second operand; both the col2 marker and the
			/// result marker are sbyte values.
			/// </summary>
			internal override void Op(double[] col1, sbyte[] col2, sbyte[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
					sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// Example: 1.2 + (-100) = -98.8 stores -98.
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// byte-result version for an sbyte second operand; null slots get byteValue.
			/// </summary>
			internal override void Op(double[] col1, sbyte[] col2, byte[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
					byte resultNullValue = _resultColumn.NullValue.byteValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// char-result version for an sbyte second operand; non-null sums are truncated to a
			/// code unit.
			/// </summary>
			internal override void Op(double[] col1, sbyte[] col2, char[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
					char resultNullValue = _resultColumn.NullValue.charValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// double-result version for an sbyte second operand; sums keep their fractional part.
			/// </summary>
			internal override void Op(double[] col1, sbyte[] col2, double[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
					double resultNullValue = _resultColumn.NullValue.doubleValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// Example: 0.5 + (-2) = -1.5 is stored as -1.5.
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// float-result version for an sbyte second operand; each sum is rounded to float.
			/// </summary>
			internal override void Op(double[] col1, sbyte[] col2, float[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
					float resultNullValue = _resultColumn.NullValue.floatValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// decimal-result version for an sbyte second operand; the conversion throws on NaN,
			/// infinity or out-of-range sums.
			/// </summary>
			internal override void Op(double[] col1, sbyte[] col2, decimal[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
					decimal resultNullValue = _resultColumn.NullValue.decimalValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// First of the byte second-operand overloads, producing long; col2's marker is read as
			/// byteValue and compared after promotion to int.
			/// </summary>
			internal override void Op(double[] col1, byte[] col2, long[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
					long resultNullValue = _resultColumn.NullValue.longValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// Example: 0.5 from col1 plus 255 from col2 gives 255.5, stored as 255L.
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// int-result version for a byte second operand; nulls take the result column's
			/// intValue.
			/// </summary>
			internal override void Op(double[] col1, byte[] col2, int[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
					int resultNullValue = _resultColumn.NullValue.intValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// short-result version for a byte second operand.
			/// </summary>
			internal override void Op(double[] col1, byte[] col2, short[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
					short resultNullValue = _resultColumn.NullValue.shortValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// Example: 2.25 + 200 = 202.25 stores 202.
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// sbyte-result version for a byte second operand; null slots get sbyteValue.
			/// </summary>
			internal override void Op(double[] col1, byte[] col2, sbyte[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
					sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// byte-result version for a byte second operand; both the col2 marker and the result
			/// marker are byte values.
			/// </summary>
			internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
					byte resultNullValue = _resultColumn.NullValue.byteValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// Example: 250.0 + 5 = 255 stores 255.
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// char-result version for a byte second operand; each non-null sum is truncated to a
			/// UTF-16 code unit.
			/// </summary>
			internal override void Op(double[] col1, byte[] col2, char[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
					char resultNullValue = _resultColumn.NullValue.charValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// double-result version for a byte second operand; no truncation is applied.
			/// </summary>
			internal override void Op(double[] col1, byte[] col2, double[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
					double resultNullValue = _resultColumn.NullValue.doubleValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// Example: 1.75 + 3 = 4.75 is stored as 4.75.
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// float-result version for a byte second operand; each double sum is rounded to the
			/// nearest float.
			/// </summary>
			internal override void Op(double[] col1, byte[] col2, float[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
					float resultNullValue = _resultColumn.NullValue.floatValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}

			/// <summary>
			/// decimal-result version for a byte second operand; null slots get decimalValue, and
			/// other sums go through the double-to-decimal conversion.
			/// </summary>
			internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
			{
				if(_allowNull)
				{
					bool allowNull1 = _columns[0].AllowNull;
					bool allowNull2 = _columns[1].AllowNull;
					double nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
					byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
					decimal resultNullValue = _resultColumn.NullValue.decimalValue;
					for(int i = 0 ; (i < count) && !_cancelled ; i++)
					{
						if((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = resultNullValue;
							continue;
						}
						// Example: 0.5 + 10 = 10.5 stores 10.5m; a NaN or infinite col1 value that
						// is not a null marker throws OverflowException here.
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
				else
				{
					for(int i=0 ; i<count && !_cancelled; i++)
					{
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}

			#endregion				
		}
}
