#if (MAUI)
namespace C1.DataEngine
#elif (NETFX_CORE || WINDOWS_UWP || UWP)
namespace C1.DataEngine.UWP
#elif (SILVERLIGHT)
namespace C1.DataEngine.Silverlight
#elif (ASPNETCORE)
namespace C1.DataEngine.AspNetCore
#else
namespace C1.DataEngine
#endif
{
#pragma warning disable 1591
	using System.Reflection;

	// SubtractBinary source file
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
	[SmartAssembly.Attributes.DoNotObfuscateType]
#endif
	internal partial class SubtractBinary : BinaryOperation
	{
#if REPEATED_MEMBER
		internal override void Op(int[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				char nullValue1 = b1 ? _columns[1].NullValue.charValue : '\0';
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (byte)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(int[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				char nullValue1 = b1 ? _columns[1].NullValue.charValue : '\0';
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (char)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(int[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				char nullValue1 = b1 ? _columns[1].NullValue.charValue : '\0';
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (double)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(int[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				char nullValue1 = b1 ? _columns[1].NullValue.charValue : '\0';
				float nullResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (float)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(int[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				char nullValue1 = b1 ? _columns[1].NullValue.charValue : '\0';
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(int[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				double nullValue1 = b1 ? _columns[1].NullValue.doubleValue : (double)0;
				long nullResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (long)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(int[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				double nullValue1 = b1 ? _columns[1].NullValue.doubleValue : (double)0;
				int nullResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (int)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(int[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				double nullValue1 = b1 ? _columns[1].NullValue.doubleValue : (double)0;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (short)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(int[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				double nullValue1 = b1 ? _columns[1].NullValue.doubleValue : (double)0;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(int[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				double nullValue1 = b1 ? _columns[1].NullValue.doubleValue : (double)0;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (byte)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(int[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				double nullValue1 = b1 ? _columns[1].NullValue.doubleValue : (double)0;
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (char)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(int[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				double nullValue1 = b1 ? _columns[1].NullValue.doubleValue : (double)0;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (double)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(int[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				double nullValue1 = b1 ? _columns[1].NullValue.doubleValue : (double)0;
				float nullResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (float)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] - col2[i]);
			}
		}
#endif

		internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				double nullValue1 = b1 ? _columns[1].NullValue.doubleValue : (double)0;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
			}
		}

		internal override void Op(int[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				float nullValue1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				long nullResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (long)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}

		internal override void Op(int[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				float nullValue1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				int nullResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (int)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}

		internal override void Op(int[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				float nullValue1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (short)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}

		internal override void Op(int[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				float nullValue1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

		internal override void Op(int[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				float nullValue1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (byte)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		internal override void Op(int[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				float nullValue1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (char)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] - col2[i]);
			}
		}

		internal override void Op(int[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				float nullValue1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (double)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)(col1[i] - col2[i]);
			}
		}

		internal override void Op(int[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				float nullValue1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				float nullResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (float)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] - col2[i]);
			}
		}

		internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				float nullValue1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
			}
		}

		internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				decimal nullValue1 = b1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				long nullResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (long)(col1[i] - (int)col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] - (int)col2[i]);
			}
		}

		internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				decimal nullValue1 = b1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				int nullResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (int)(col1[i] - (int)col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] - (int)col2[i]);
			}
		}

		internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				decimal nullValue1 = b1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (short)(col1[i] - (int)col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] - (int)col2[i]);
			}
		}

		internal override void Op(int[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				decimal nullValue1 = b1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (sbyte)(col1[i] - (int)col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] - (int)col2[i]);
			}
		}

		internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				decimal nullValue1 = b1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (byte)(col1[i] - (int)col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] - (int)col2[i]);
			}
		}

		internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				decimal nullValue1 = b1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (char)(col1[i] - (int)col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] - (int)col2[i]);
			}
		}

		internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				decimal nullValue1 = b1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (double)(col1[i] - (int)col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)(col1[i] - (int)col2[i]);
			}
		}

		internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				decimal nullValue1 = b1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				float nullResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (float)(col1[i] - (int)col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] - (int)col2[i]);
			}
		}

		internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				int nullValue0 = b0 ? _columns[0].NullValue.intValue : 0;
				decimal nullValue1 = b1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = col1[i] - col2[i];
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] - col2[i];
			}
		}

		internal override void Op(short[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				short nullValue0 = b0 ? _columns[0].NullValue.shortValue : (short)0;
				long nullValue1 = b1 ? _columns[1].NullValue.longValue : (long)0;
				long nullResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (long)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}

		internal override void Op(short[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				short nullValue0 = b0 ? _columns[0].NullValue.shortValue : (short)0;
				long nullValue1 = b1 ? _columns[1].NullValue.longValue : (long)0;
				int nullResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (int)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}

		internal override void Op(short[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				short nullValue0 = b0 ? _columns[0].NullValue.shortValue : (short)0;
				long nullValue1 = b1 ? _columns[1].NullValue.longValue : (long)0;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (short)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}

		internal override void Op(short[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				short nullValue0 = b0 ? _columns[0].NullValue.shortValue : (short)0;
				long nullValue1 = b1 ? _columns[1].NullValue.longValue : (long)0;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

		internal override void Op(short[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				short nullValue0 = b0 ? _columns[0].NullValue.shortValue : (short)0;
				long nullValue1 = b1 ? _columns[1].NullValue.longValue : (long)0;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (byte)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		internal override void Op(short[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				short nullValue0 = b0 ? _columns[0].NullValue.shortValue : (short)0;
				long nullValue1 = b1 ? _columns[1].NullValue.longValue : (long)0;
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (char)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] - col2[i]);
			}
		}

		internal override void Op(short[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				short nullValue0 = b0 ? _columns[0].NullValue.shortValue : (short)0;
				long nullValue1 = b1 ? _columns[1].NullValue.longValue : (long)0;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (double)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)(col1[i] - col2[i]);
			}
		}

		internal override void Op(short[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				short nullValue0 = b0 ? _columns[0].NullValue.shortValue : (short)0;
				long nullValue1 = b1 ? _columns[1].NullValue.longValue : (long)0;
				float nullResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (float)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] - col2[i]);
			}
		}

		internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				short nullValue0 = b0 ? _columns[0].NullValue.shortValue : (short)0;
				long nullValue1 = b1 ? _columns[1].NullValue.longValue : (long)0;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
			}
		}

		internal override void Op(short[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				short nullValue0 = b0 ? _columns[0].NullValue.shortValue : (short)0;
				int nullValue1 = b1 ? _columns[1].NullValue.intValue : 0;
				long nullResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (long)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}

		internal override void Op(short[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				short nullValue0 = b0 ? _columns[0].NullValue.shortValue : (short)0;
				int nullValue1 = b1 ? _columns[1].NullValue.intValue : 0;
				int nullResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (int)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}

		internal override void Op(short[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				short nullValue0 = b0 ? _columns[0].NullValue.shortValue : (short)0;
				int nullValue1 = b1 ? _columns[1].NullValue.intValue : 0;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ( ((b0 && nullValue0 == col1[i])) || ((b1 && nullValue1 == col2[i])))
						res[i] = nullResult;
					else
						res[i] = (short)(col1[i] - col2[i]);
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}
	}
	// end of SubtractBinary source file

#pragma warning restore 1591
}
