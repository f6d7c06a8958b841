#pragma warning disable 1591

namespace C1.DataEngine
{
	using SmartAssembly.Attributes;
#region Generated C#

[DoNotObfuscateType()]
[global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class DivBinary : C1.DataEngine.BinaryOperation
	{






		//operation row by row
		internal override void Op(float[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				sbyte col2an = cola2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
			
				int resn = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				sbyte col2an = cola2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
			
				short resn = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				sbyte col2an = cola2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
			
				sbyte resn = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				sbyte col2an = cola2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
			
				byte resn = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				sbyte col2an = cola2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
			
				char resn = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				sbyte col2an = cola2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
			
				double resn = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = col1[i] / col2[i];
				}
			}
		}
		internal override void Op(float[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				sbyte col2an = cola2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
			
				float resn = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				sbyte col2an = cola2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
			
				decimal resn = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (decimal)(float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (decimal)(float)(col1[i] / col2[i]);
				}
			}
		}

		internal override void Op(float[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				byte col2an = cola2 ? _columns[1].NullValue.byteValue : (byte)0;
			
				long resn = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				byte col2an = cola2 ? _columns[1].NullValue.byteValue : (byte)0;
			
				int resn = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				byte col2an = cola2 ? _columns[1].NullValue.byteValue : (byte)0;
			
				short resn = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				byte col2an = cola2 ? _columns[1].NullValue.byteValue : (byte)0;
			
				sbyte resn = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				byte col2an = cola2 ? _columns[1].NullValue.byteValue : (byte)0;
			
				byte resn = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				byte col2an = cola2 ? _columns[1].NullValue.byteValue : (byte)0;
			
				char resn = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				byte col2an = cola2 ? _columns[1].NullValue.byteValue : (byte)0;
			
				double resn = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = col1[i] / col2[i];
				}
			}
		}
		internal override void Op(float[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				byte col2an = cola2 ? _columns[1].NullValue.byteValue : (byte)0;
			
				float resn = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				byte col2an = cola2 ? _columns[1].NullValue.byteValue : (byte)0;
			
				decimal resn = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (decimal)(float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (decimal)(float)(col1[i] / col2[i]);
				}
			}
		}

		internal override void Op(float[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				char col2an = cola2 ? _columns[1].NullValue.charValue : (char)0;
			
				long resn = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				char col2an = cola2 ? _columns[1].NullValue.charValue : (char)0;
			
				int resn = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				char col2an = cola2 ? _columns[1].NullValue.charValue : (char)0;
			
				short resn = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				char col2an = cola2 ? _columns[1].NullValue.charValue : (char)0;
			
				sbyte resn = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				char col2an = cola2 ? _columns[1].NullValue.charValue : (char)0;
			
				byte resn = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				char col2an = cola2 ? _columns[1].NullValue.charValue : (char)0;
			
				char resn = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				char col2an = cola2 ? _columns[1].NullValue.charValue : (char)0;
			
				double resn = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = col1[i] / col2[i];
				}
			}
		}
		internal override void Op(float[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				char col2an = cola2 ? _columns[1].NullValue.charValue : (char)0;
			
				float resn = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				char col2an = cola2 ? _columns[1].NullValue.charValue : (char)0;
			
				decimal resn = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (decimal)(float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (decimal)(float)(col1[i] / col2[i]);
				}
			}
		}

		internal override void Op(float[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				double col2an = cola2 ? _columns[1].NullValue.doubleValue : 0;
			
				long resn = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				double col2an = cola2 ? _columns[1].NullValue.doubleValue : 0;
			
				int resn = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				double col2an = cola2 ? _columns[1].NullValue.doubleValue : 0;
			
				short resn = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				double col2an = cola2 ? _columns[1].NullValue.doubleValue : 0;
			
				sbyte resn = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				double col2an = cola2 ? _columns[1].NullValue.doubleValue : 0;
			
				byte resn = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				double col2an = cola2 ? _columns[1].NullValue.doubleValue : 0;
			
				char resn = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				double col2an = cola2 ? _columns[1].NullValue.doubleValue : 0;
			
				double resn = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (double)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				double col2an = cola2 ? _columns[1].NullValue.doubleValue : 0;
			
				float resn = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				double col2an = cola2 ? _columns[1].NullValue.doubleValue : 0;
			
				decimal resn = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (decimal)(double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (decimal)(double)(col1[i] / col2[i]);
				}
			}
		}

		internal override void Op(float[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				float col2an = cola2 ? _columns[1].NullValue.floatValue : 0;
			
				long resn = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				float col2an = cola2 ? _columns[1].NullValue.floatValue : 0;
			
				int resn = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				float col2an = cola2 ? _columns[1].NullValue.floatValue : 0;
			
				short resn = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				float col2an = cola2 ? _columns[1].NullValue.floatValue : 0;
			
				sbyte resn = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				float col2an = cola2 ? _columns[1].NullValue.floatValue : 0;
			
				byte resn = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				float col2an = cola2 ? _columns[1].NullValue.floatValue : 0;
			
				char resn = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
		internal override void Op(float[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				float col2an = cola2 ? _columns[1].NullValue.floatValue : 0;
			
				double resn = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = col1[i] / col2[i];
				}
			}
		}
		internal override void Op(float[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool cola1 = _columns[0].AllowNull;
				bool cola2 = _columns[1].AllowNull;
				float col1an = cola1 ? _columns[0].NullValue.floatValue : 0;
				float col2an = cola2 ? _columns[1].NullValue.floatValue : 0;
			
				float resn = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((cola1 && col1an == col1[i]) || (cola2 && col2an == col2[i]))
					{
						res[i] = resn;
						continue;
					}
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
				res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}
	}
#endregion Generated C#
}
#pragma warning restore 1591
