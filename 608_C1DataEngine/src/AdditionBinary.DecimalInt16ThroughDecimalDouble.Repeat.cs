using System;
using System.Reflection;
using C1.DataEngine.Core;
using System.Diagnostics.CodeAnalysis;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Performs addition operation between two columns.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class AdditionBinary : BinaryOperation
	{
		#region Operation dispatcher methods
#if PORTABLE
		public void Op(Decimal[] col1, Int16[] col2, Single[] res, int count)
#else
		internal override void Op(Decimal[] col1, Int16[] col2, Single[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Int16 nullCol2 = allowNullCol2 ? _columns[1].NullValue.shortValue : (Int16)0;
				Single nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Int16)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Int16)col1[i] + col2[i];
				}
			}
		}

#if PORTABLE
		public void Op(Decimal[] col1, Int16[] col2, Decimal[] res, int count)
#else
		internal override void Op(Decimal[] col1, Int16[] col2, Decimal[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Int16 nullCol2 = allowNullCol2 ? _columns[1].NullValue.shortValue : (Int16)0;
				Decimal nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Decimal)((Int16)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Decimal)((Int16)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, SByte[] col2, Int64[] res, int count)
#else
		internal override void Op(Decimal[] col1, SByte[] col2, Int64[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				SByte nullCol2 = allowNullCol2 ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Int64 nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (SByte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (SByte)col1[i] + col2[i];
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, SByte[] col2, Int32[] res, int count)
#else
		internal override void Op(Decimal[] col1, SByte[] col2, Int32[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				SByte nullCol2 = allowNullCol2 ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Int32 nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (SByte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (SByte)col1[i] + col2[i];
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, SByte[] col2, Int16[] res, int count)
#else
		internal override void Op(Decimal[] col1, SByte[] col2, Int16[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				SByte nullCol2 = allowNullCol2 ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Int16 nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Int16)((SByte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Int16)((SByte)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, SByte[] col2, SByte[] res, int count)
#else
		internal override void Op(Decimal[] col1, SByte[] col2, SByte[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				SByte nullCol2 = allowNullCol2 ? _columns[1].NullValue.sbyteValue : (SByte)0;
				SByte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (SByte)((SByte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (SByte)((SByte)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, SByte[] col2, Byte[] res, int count)
#else
		internal override void Op(Decimal[] col1, SByte[] col2, Byte[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				SByte nullCol2 = allowNullCol2 ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Byte)((SByte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Byte)((SByte)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, SByte[] col2, Char[] res, int count)
#else
		internal override void Op(Decimal[] col1, SByte[] col2, Char[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				SByte nullCol2 = allowNullCol2 ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Char nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Char)((SByte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Char)((SByte)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, SByte[] col2, Double[] res, int count)
#else
		internal override void Op(Decimal[] col1, SByte[] col2, Double[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				SByte nullCol2 = allowNullCol2 ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Double nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (SByte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (SByte)col1[i] + col2[i];
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, SByte[] col2, Single[] res, int count)
#else
		internal override void Op(Decimal[] col1, SByte[] col2, Single[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				SByte nullCol2 = allowNullCol2 ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Single nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (SByte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (SByte)col1[i] + col2[i];
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, SByte[] col2, Decimal[] res, int count)
#else
		internal override void Op(Decimal[] col1, SByte[] col2, Decimal[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				SByte nullCol2 = allowNullCol2 ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Decimal nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Decimal)((SByte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Decimal)((SByte)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Byte[] col2, Int64[] res, int count)
#else
		internal override void Op(Decimal[] col1, Byte[] col2, Int64[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Byte nullCol2 = allowNullCol2 ? _columns[1].NullValue.byteValue : (Byte)0;
				Int64 nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Byte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Byte)col1[i] + col2[i];
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Byte[] col2, Int32[] res, int count)
#else
		internal override void Op(Decimal[] col1, Byte[] col2, Int32[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Byte nullCol2 = allowNullCol2 ? _columns[1].NullValue.byteValue : (Byte)0;
				Int32 nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Byte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Byte)col1[i] + col2[i];
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Byte[] col2, Int16[] res, int count)
#else
		internal override void Op(Decimal[] col1, Byte[] col2, Int16[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Byte nullCol2 = allowNullCol2 ? _columns[1].NullValue.byteValue : (Byte)0;
				Int16 nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Int16)((Byte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Int16)((Byte)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Byte[] col2, SByte[] res, int count)
#else
		internal override void Op(Decimal[] col1, Byte[] col2, SByte[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Byte nullCol2 = allowNullCol2 ? _columns[1].NullValue.byteValue : (Byte)0;
				SByte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (SByte)((Byte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (SByte)((Byte)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Byte[] col2, Byte[] res, int count)
#else
		internal override void Op(Decimal[] col1, Byte[] col2, Byte[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Byte nullCol2 = allowNullCol2 ? _columns[1].NullValue.byteValue : (Byte)0;
				Byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Byte)((Byte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Byte)((Byte)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Byte[] col2, Char[] res, int count)
#else
		internal override void Op(Decimal[] col1, Byte[] col2, Char[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Byte nullCol2 = allowNullCol2 ? _columns[1].NullValue.byteValue : (Byte)0;
				Char nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Char)((Byte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Char)((Byte)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Byte[] col2, Double[] res, int count)
#else
		internal override void Op(Decimal[] col1, Byte[] col2, Double[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Byte nullCol2 = allowNullCol2 ? _columns[1].NullValue.byteValue : (Byte)0;
				Double nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Byte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Byte)col1[i] + col2[i];
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Byte[] col2, Single[] res, int count)
#else
		internal override void Op(Decimal[] col1, Byte[] col2, Single[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Byte nullCol2 = allowNullCol2 ? _columns[1].NullValue.byteValue : (Byte)0;
				Single nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Byte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Byte)col1[i] + col2[i];
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Byte[] col2, Decimal[] res, int count)
#else
		internal override void Op(Decimal[] col1, Byte[] col2, Decimal[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Byte nullCol2 = allowNullCol2 ? _columns[1].NullValue.byteValue : (Byte)0;
				Decimal nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Decimal)((Byte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Decimal)((Byte)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Char[] col2, Int64[] res, int count)
#else
		internal override void Op(Decimal[] col1, Char[] col2, Int64[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Char nullCol2 = allowNullCol2 ? _columns[1].NullValue.charValue : Char.MinValue;
				Int64 nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Char)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Char)col1[i] + col2[i];
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Char[] col2, Int32[] res, int count)
#else
		internal override void Op(Decimal[] col1, Char[] col2, Int32[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Char nullCol2 = allowNullCol2 ? _columns[1].NullValue.charValue : Char.MinValue;
				Int32 nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Char)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Char)col1[i] + col2[i];
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Char[] col2, Int16[] res, int count)
#else
		internal override void Op(Decimal[] col1, Char[] col2, Int16[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Char nullCol2 = allowNullCol2 ? _columns[1].NullValue.charValue : Char.MinValue;
				Int16 nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Int16)((Char)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Int16)((Char)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Char[] col2, SByte[] res, int count)
#else
		internal override void Op(Decimal[] col1, Char[] col2, SByte[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Char nullCol2 = allowNullCol2 ? _columns[1].NullValue.charValue : Char.MinValue;
				SByte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (SByte)((Char)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (SByte)((Char)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Char[] col2, Byte[] res, int count)
#else
		internal override void Op(Decimal[] col1, Char[] col2, Byte[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Char nullCol2 = allowNullCol2 ? _columns[1].NullValue.charValue : Char.MinValue;
				Byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Byte)((Char)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Byte)((Char)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Char[] col2, Char[] res, int count)
#else
		internal override void Op(Decimal[] col1, Char[] col2, Char[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Char nullCol2 = allowNullCol2 ? _columns[1].NullValue.charValue : Char.MinValue;
				Char nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Char)((Char)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Char)((Char)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Char[] col2, Double[] res, int count)
#else
		internal override void Op(Decimal[] col1, Char[] col2, Double[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Char nullCol2 = allowNullCol2 ? _columns[1].NullValue.charValue : Char.MinValue;
				Double nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Char)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Char)col1[i] + col2[i];
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Char[] col2, Single[] res, int count)
#else
		internal override void Op(Decimal[] col1, Char[] col2, Single[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Char nullCol2 = allowNullCol2 ? _columns[1].NullValue.charValue : Char.MinValue;
				Single nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Char)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Char)col1[i] + col2[i];
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Char[] col2, Decimal[] res, int count)
#else
		internal override void Op(Decimal[] col1, Char[] col2, Decimal[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Char nullCol2 = allowNullCol2 ? _columns[1].NullValue.charValue : Char.MinValue;
				Decimal nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Decimal)((Char)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Decimal)((Char)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Double[] col2, Int64[] res, int count)
#else
		internal override void Op(Decimal[] col1, Double[] col2, Int64[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Double nullCol2 = allowNullCol2 ? _columns[1].NullValue.doubleValue : 0.0;
				Int64 nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Int64)((Double)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Int64)((Double)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Double[] col2, Int32[] res, int count)
#else
		internal override void Op(Decimal[] col1, Double[] col2, Int32[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Double nullCol2 = allowNullCol2 ? _columns[1].NullValue.doubleValue : 0.0;
				Int32 nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Int32)((Double)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Int32)((Double)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Double[] col2, Int16[] res, int count)
#else
		internal override void Op(Decimal[] col1, Double[] col2, Int16[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Double nullCol2 = allowNullCol2 ? _columns[1].NullValue.doubleValue : 0.0;
				Int16 nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Int16)((Double)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Int16)((Double)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Double[] col2, SByte[] res, int count)
#else
		internal override void Op(Decimal[] col1, Double[] col2, SByte[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Double nullCol2 = allowNullCol2 ? _columns[1].NullValue.doubleValue : 0.0;
				SByte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (SByte)((Double)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (SByte)((Double)col1[i] + col2[i]);
				}
			}
		}
#if PORTABLE
		public void Op(Decimal[] col1, Double[] col2, Byte[] res, int count)
#else
		internal override void Op(Decimal[] col1, Double[] col2, Byte[] res, int count)
#endif
		{
			if (_allowNull)
			{
				bool allowNullCol1 = _columns[0].AllowNull;
				bool allowNullCol2 = _columns[1].AllowNull;
				Decimal nullCol1 = allowNullCol1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
				Double nullCol2 = allowNullCol2 ? _columns[1].NullValue.doubleValue : 0.0;
				Byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNullCol1 && nullCol1 == col1[i]) || (allowNullCol2 && nullCol2 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (Byte)((Double)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (Byte)((Double)col1[i] + col2[i]);
				}
			}
		}
		#endregion
	}
}
