using SmartAssembly.Attributes;
using System;
using System.Windows.Forms;
using System.Linq.Expressions;
#if CLIENT35
#else
using System.Runtime.CompilerServices;
#endif

namespace C1.DataEngine
{
	[DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class ModBinary : BinaryOperation
	{
        internal override void Op(char[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                char nv1 = cn1 ? _columns[0].NullValue.charValue : (char)0;
                float nv2 = cn2 ? _columns[1].NullValue.floatValue : (float)0;
				Int64 nvres = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (Int64) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (Int64) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(char[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                char nv1 = cn1 ? _columns[0].NullValue.charValue : (char)0;
                float nv2 = cn2 ? _columns[1].NullValue.floatValue : (float)0;
				int nvres = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (int) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(char[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                char nv1 = cn1 ? _columns[0].NullValue.charValue : (char)0;
                float nv2 = cn2 ? _columns[1].NullValue.floatValue : (float)0;
				Int16 nvres = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (short) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(char[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                char nv1 = cn1 ? _columns[0].NullValue.charValue : (char)0;
                float nv2 = cn2 ? _columns[1].NullValue.floatValue : (float)0;
				sbyte nvres = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (sbyte) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(char[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                char nv1 = cn1 ? _columns[0].NullValue.charValue : (char)0;
                float nv2 = cn2 ? _columns[1].NullValue.floatValue : (float)0;
				byte nvres = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (byte) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(char[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                char nv1 = cn1 ? _columns[0].NullValue.charValue : (char)0;
                float nv2 = cn2 ? _columns[1].NullValue.floatValue : (float)0;
				char nvres = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (char) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(char[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                char nv1 = cn1 ? _columns[0].NullValue.charValue : (char)0;
                float nv2 = cn2 ? _columns[1].NullValue.floatValue : (float)0;
				Double nvres = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
        internal override void Op(char[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                char nv1 = cn1 ? _columns[0].NullValue.charValue : (char)0;
                float nv2 = cn2 ? _columns[1].NullValue.floatValue : (float)0;
				float nvres = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (float) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                char nv1 = cn1 ? _columns[0].NullValue.charValue : (char)0;
                float nv2 = cn2 ? _columns[1].NullValue.floatValue : (float)0;
				decimal nvres = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (decimal) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                char nv1 = cn1 ? _columns[0].NullValue.charValue : (char)0;
                decimal nv2 = cn2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				Int64 nvres = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (Int64) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (Int64) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                char nv1 = cn1 ? _columns[0].NullValue.charValue : (char)0;
                decimal nv2 = cn2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				int nvres = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = col1[i] % (char)col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % (char)col2[i];
				}
			}
		}
        internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                char nv1 = cn1 ? _columns[0].NullValue.charValue : (char)0;
                decimal nv2 = cn2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				Int16 nvres = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (short) (col1[i] % (char)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short) (col1[i] % (char)col2[i]);
				}
			}
		}
        internal override void Op(char[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                char nv1 = cn1 ? _columns[0].NullValue.charValue : (char)0;
                decimal nv2 = cn2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				sbyte nvres = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (sbyte) (col1[i] % (char)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte) (col1[i] % (char)col2[i]);
				}
			}
		}
        internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                char nv1 = cn1 ? _columns[0].NullValue.charValue : (char)0;
                decimal nv2 = cn2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				byte nvres = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (byte) (col1[i] % (char)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte) (col1[i] % (char)col2[i]);
				}
			}
		}
        internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                char nv1 = cn1 ? _columns[0].NullValue.charValue : (char)0;
                decimal nv2 = cn2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				char nvres = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (char) (col1[i] % (char)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char) (col1[i] % (char)col2[i]);
				}
			}
		}
        internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                char nv1 = cn1 ? _columns[0].NullValue.charValue : (char)0;
                decimal nv2 = cn2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				Double nvres = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = col1[i] % (char)col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % (char)col2[i];
				}
			}
		}
        internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                char nv1 = cn1 ? _columns[0].NullValue.charValue : (char)0;
                decimal nv2 = cn2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				float nvres = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = col1[i] % (char)col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % (char)col2[i];
				}
			}
		}
        internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                char nv1 = cn1 ? _columns[0].NullValue.charValue : (char)0;
                decimal nv2 = cn2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				decimal nvres = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (decimal) (col1[i] % (char)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal) (col1[i] % (char)col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                Int64 nv2 = cn2 ? _columns[1].NullValue.longValue : (Int64)0;
				Int64 nvres = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (Int64) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (Int64) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                Int64 nv2 = cn2 ? _columns[1].NullValue.longValue : (Int64)0;
				int nvres = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (int) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                Int64 nv2 = cn2 ? _columns[1].NullValue.longValue : (Int64)0;
				Int16 nvres = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (short) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                Int64 nv2 = cn2 ? _columns[1].NullValue.longValue : (Int64)0;
				sbyte nvres = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (sbyte) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                Int64 nv2 = cn2 ? _columns[1].NullValue.longValue : (Int64)0;
				byte nvres = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (byte) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                Int64 nv2 = cn2 ? _columns[1].NullValue.longValue : (Int64)0;
				char nvres = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (char) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                Int64 nv2 = cn2 ? _columns[1].NullValue.longValue : (Int64)0;
				Double nvres = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (Double) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (Double) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                Int64 nv2 = cn2 ? _columns[1].NullValue.longValue : (Int64)0;
				float nvres = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (float) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                Int64 nv2 = cn2 ? _columns[1].NullValue.longValue : (Int64)0;
				decimal nvres = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (decimal) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                int nv2 = cn2 ? _columns[1].NullValue.intValue : (int)0;
				Int64 nvres = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (Int64) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (Int64) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                int nv2 = cn2 ? _columns[1].NullValue.intValue : (int)0;
				int nvres = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (int) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                int nv2 = cn2 ? _columns[1].NullValue.intValue : (int)0;
				Int16 nvres = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (short) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                int nv2 = cn2 ? _columns[1].NullValue.intValue : (int)0;
				sbyte nvres = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (sbyte) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                int nv2 = cn2 ? _columns[1].NullValue.intValue : (int)0;
				byte nvres = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (byte) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                int nv2 = cn2 ? _columns[1].NullValue.intValue : (int)0;
				char nvres = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (char) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                int nv2 = cn2 ? _columns[1].NullValue.intValue : (int)0;
				Double nvres = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (Double) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (Double) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                int nv2 = cn2 ? _columns[1].NullValue.intValue : (int)0;
				float nvres = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (float) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                int nv2 = cn2 ? _columns[1].NullValue.intValue : (int)0;
				decimal nvres = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (decimal) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                Int16 nv2 = cn2 ? _columns[1].NullValue.shortValue : (Int16)0;
				Int64 nvres = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (Int64) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (Int64) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                Int16 nv2 = cn2 ? _columns[1].NullValue.shortValue : (Int16)0;
				int nvres = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (int) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                Int16 nv2 = cn2 ? _columns[1].NullValue.shortValue : (Int16)0;
				Int16 nvres = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (short) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                Int16 nv2 = cn2 ? _columns[1].NullValue.shortValue : (Int16)0;
				sbyte nvres = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (sbyte) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                Int16 nv2 = cn2 ? _columns[1].NullValue.shortValue : (Int16)0;
				byte nvres = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (byte) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                Int16 nv2 = cn2 ? _columns[1].NullValue.shortValue : (Int16)0;
				char nvres = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (char) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char) (col1[i] % col2[i]);
				}
			}
		}
        internal override void Op(double[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool cn1 = _columns[0].AllowNull;
				bool cn2 = _columns[1].AllowNull;
                double nv1 = cn1 ? _columns[0].NullValue.doubleValue : (double)0;
                Int16 nv2 = cn2 ? _columns[1].NullValue.shortValue : (Int16)0;
				Double nvres = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((cn1 && nv1 == col1[i]) || (cn2 && nv2 == col2[i]))
					{
						res[i] = nvres;
					}
					else
					{
						res[i] = (Double) (col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (Double) (col1[i] % col2[i]);
				}
			}
		}
	}
}
