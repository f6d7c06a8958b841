using System;
using System.Linq;
namespace C1.DataEngine
{
	[global::System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class MultiplyBinary : BinaryOperation
	{
		internal override void Op(double[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				char _v1;
				long _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.charValue : default(char);
				_v = _resultColumn.NullValue.longValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Int64)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Int64)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				char _v1;
				int _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.charValue : default(char);
				_v = _resultColumn.NullValue.intValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Int32)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Int32)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				char _v1;
				short _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.charValue : default(char);
				_v = _resultColumn.NullValue.shortValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Int16)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Int16)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				char _v1;
				sbyte _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.charValue : default(char);
				_v = _resultColumn.NullValue.sbyteValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.SByte)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.SByte)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				char _v1;
				byte _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.charValue : default(char);
				_v = _resultColumn.NullValue.byteValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Byte)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Byte)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				char _v1;
				char _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.charValue : default(char);
				_v = _resultColumn.NullValue.charValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Char)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Char)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				char _v1;
				double _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.charValue : default(char);
				_v = _resultColumn.NullValue.doubleValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Double)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Double)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				char _v1;
				float _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.charValue : default(char);
				_v = _resultColumn.NullValue.floatValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Single)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Single)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				char _v1;
				decimal _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.charValue : default(char);
				_v = _resultColumn.NullValue.decimalValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Decimal)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Decimal)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				double _v1;
				long _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.doubleValue : 0;
				_v = _resultColumn.NullValue.longValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Int64)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Int64)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				double _v1;
				int _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.doubleValue : 0;
				_v = _resultColumn.NullValue.intValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Int32)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Int32)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				double _v1;
				short _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.doubleValue : 0;
				_v = _resultColumn.NullValue.shortValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Int16)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Int16)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				double _v1;
				sbyte _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.doubleValue : 0;
				_v = _resultColumn.NullValue.sbyteValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.SByte)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.SByte)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				double _v1;
				byte _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.doubleValue : 0;
				_v = _resultColumn.NullValue.byteValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Byte)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Byte)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				double _v1;
				char _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.doubleValue : 0;
				_v = _resultColumn.NullValue.charValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Char)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Char)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				double _v1;
				double _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.doubleValue : 0;
				_v = _resultColumn.NullValue.doubleValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Double)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Double)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				double _v1;
				float _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.doubleValue : 0;
				_v = _resultColumn.NullValue.floatValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Single)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Single)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				double _v1;
				decimal _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.doubleValue : 0;
				_v = _resultColumn.NullValue.decimalValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Decimal)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Decimal)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				float _v1;
				long _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.floatValue : 0;
				_v = _resultColumn.NullValue.longValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Int64)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Int64)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				float _v1;
				int _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.floatValue : 0;
				_v = _resultColumn.NullValue.intValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Int32)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Int32)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				float _v1;
				short _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.floatValue : 0;
				_v = _resultColumn.NullValue.shortValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Int16)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Int16)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				float _v1;
				sbyte _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.floatValue : 0;
				_v = _resultColumn.NullValue.sbyteValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.SByte)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.SByte)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				float _v1;
				byte _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.floatValue : 0;
				_v = _resultColumn.NullValue.byteValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Byte)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Byte)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				float _v1;
				char _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.floatValue : 0;
				_v = _resultColumn.NullValue.charValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Char)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Char)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				float _v1;
				double _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.floatValue : 0;
				_v = _resultColumn.NullValue.doubleValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Double)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Double)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				float _v1;
				float _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.floatValue : 0;
				_v = _resultColumn.NullValue.floatValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Single)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Single)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				float _v1;
				decimal _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.floatValue : 0;
				_v = _resultColumn.NullValue.decimalValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Decimal)(col1[_i] * col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Decimal)(col1[_i] * col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				decimal _v1;
				long _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				_v = _resultColumn.NullValue.longValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Int64)(col1[_i] * (double)col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Int64)(col1[_i] * (double)col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				decimal _v1;
				int _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				_v = _resultColumn.NullValue.intValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Int32)(col1[_i] * (double)col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Int32)(col1[_i] * (double)col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				decimal _v1;
				short _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				_v = _resultColumn.NullValue.shortValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Int16)(col1[_i] * (double)col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Int16)(col1[_i] * (double)col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				decimal _v1;
				sbyte _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				_v = _resultColumn.NullValue.sbyteValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.SByte)(col1[_i] * (double)col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.SByte)(col1[_i] * (double)col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				decimal _v1;
				byte _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				_v = _resultColumn.NullValue.byteValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Byte)(col1[_i] * (double)col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Byte)(col1[_i] * (double)col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				decimal _v1;
				char _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				_v = _resultColumn.NullValue.charValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Char)(col1[_i] * (double)col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Char)(col1[_i] * (double)col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				decimal _v1;
				double _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				_v = _resultColumn.NullValue.doubleValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Double)(col1[_i] * (double)col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Double)(col1[_i] * (double)col2[_i]);
				}
			}
		}
		internal override void Op(double[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool _a0 = _columns[0].AllowNull;
				bool _a1 = _columns[1].AllowNull;
				double _v0;
				decimal _v1;
				float _v;
				_v0 = _a0 ? _columns[0].NullValue.doubleValue : 0;
				_v1 = _a1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				_v = _resultColumn.NullValue.floatValue;
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					if (_a0 && _v0 == col1[_i] || _a1 && _v1 == col2[_i])
					{
						res[_i] = _v;
					}
					else
					{
						res[_i] = (System.Single)(col1[_i] * (double)col2[_i]);
					}
				}
			}
			else
			{
				for (int _i = 0; _i < count; _i++)
				{
					if (_cancelled)
					{
						break;
					}
					res[_i] = (System.Single)(col1[_i] * (double)col2[_i]);
				}
			}
		}
	}
}
