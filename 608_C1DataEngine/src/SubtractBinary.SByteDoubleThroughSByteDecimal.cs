#if WINRT
using System.Reflection;
#else
using System.Reflection;
#endif

namespace C1.DataEngine
{
	/// <summary>
	/// Represents an arithmetic subtraction of two values.
	/// </summary>
#if REPEATED_MEMBER
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
#endif
#if !WINRT
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
#endif
	internal partial class SubtractBinary : BinaryOperation
	{
		#region op methods
		#region sbyte[]
		internal override void Op(sbyte[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				double null2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
				double resNull = _resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] - col2[i];
		}

		internal override void Op(sbyte[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				double null2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
				float resNull = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] - col2[i]);
		}

		internal override void Op(sbyte[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				double null2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
				decimal resNull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] - col2[i]);
		}

		internal override void Op(sbyte[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float null2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				long resNull = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] - col2[i]);
		}

		internal override void Op(sbyte[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float null2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				int resNull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] - col2[i]);
		}

		internal override void Op(sbyte[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float null2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				short resNull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] - col2[i]);
		}

		internal override void Op(sbyte[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float null2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				sbyte resNull = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] - col2[i]);
		}

		internal override void Op(sbyte[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float null2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				byte resNull = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] - col2[i]);
		}

		internal override void Op(sbyte[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float null2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				char resNull = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] - col2[i]);
		}

		internal override void Op(sbyte[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float null2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				double resNull = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] - col2[i];
		}

		internal override void Op(sbyte[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float null2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				float resNull = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] - col2[i]);
		}

		internal override void Op(sbyte[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float null2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				decimal resNull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] - col2[i]);
		}

		internal override void Op(sbyte[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal null2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0M;
				long resNull = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] - col2[i]);
		}

		internal override void Op(sbyte[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal null2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0M;
				int resNull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (int)(long)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(long)(col1[i] - col2[i]);
		}

		internal override void Op(sbyte[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal null2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0M;
				short resNull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (short)(long)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(long)(col1[i] - col2[i]);
		}

		internal override void Op(sbyte[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal null2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0M;
				sbyte resNull = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (sbyte)(long)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(long)(col1[i] - col2[i]);
		}

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal null2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0M;
				byte resNull = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (byte)(long)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(long)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal null2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0M;
				char resNull = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (char)(long)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(long)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal null2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0M;
				double resNull = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (double)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal null2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0M;
				float resNull = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal null2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0M;
				decimal resNull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] - col2[i]);
		}
#endif
		#endregion

		#region byte[]
#if REPEATED_MEMBER
		internal override void Op(byte[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				long null2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				long resNull = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				long null2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				int resNull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (int)(col1[i] - (long)col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] - (long)col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				long null2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				short resNull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (short)(col1[i] - (long)col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] - (long)col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				long null2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				sbyte resNull = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (sbyte)(col1[i] - (long)col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] - (long)col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				long null2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				byte resNull = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (byte)(col1[i] - (long)col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] - (long)col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				long null2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				char resNull = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (char)(col1[i] - (long)col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] - (long)col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				long null2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				double resNull = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (double)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				long null2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				float resNull = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				long null2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				decimal resNull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				int null2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				long resNull = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				int null2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				int resNull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				int null2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				short resNull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				int null2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				sbyte resNull = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				int null2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				byte resNull = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				int null2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				char resNull = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				int null2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				double resNull = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (double)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				int null2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				float resNull = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				int null2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				decimal resNull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				short null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				long resNull = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				short null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				int resNull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] - col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(byte[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte null1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				short null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				short resNull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (null1 == col1[i])) || ((allowNull2 && (null2 == col2[i]))))
						res[i] = resNull;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] - col2[i]);
		}
#endif
		#endregion
		#endregion
	}
}
