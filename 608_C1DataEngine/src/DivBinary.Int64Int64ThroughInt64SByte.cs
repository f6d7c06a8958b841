using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
	[DoNotObfuscateType]
#endif
	internal partial class DivBinary : BinaryOperation
	{
		/// <summary>
		/// Both constructors set the same _name, so an instance reports "DivBinary" however it was
		/// built.
		/// </summary>
		public DivBinary(ColumnImpl column1, ColumnImpl column2, string resultColumn) : base(column1, column2, resultColumn)
		{
			_name = "DivBinary";
		}

		/// <summary>
		/// The columns come from the base parameterless constructor. The null-aware branch of every
		/// Op reads _columns[0], _columns[1] and _resultColumn, so these must be set before such a
		/// call.
		/// </summary>
		public DivBinary() : base()
		{
			_name = "DivBinary";
		}

		/// <summary>
		/// Writes res[0..count-1], so all three arrays must hold at least count elements or the
		/// loop throws IndexOutOfRangeException. A zero divisor in a row not treated as missing
		/// throws DivideByZeroException, and long.MinValue / -1 throws OverflowException. Nothing
		/// here catches either, so rows written before the failing one stay written.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, long[] res, int count)
		{
			// When _allowNull is false, no row is treated as missing, and a marker value in either
			// input is divided like ordinary data.
			if (_allowNull)
			{
				// Each input is checked against its own marker only if that column allows missing
				// values. A row is missing when either input matches, so one nullable column is
				// enough to blank a row.
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				// The 0L default is never compared, because f1 && ... short-circuits first. That
				// way a genuine zero in a column without markers is not mistaken for missing.
				// Markers are read once here rather than per row.
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.longValue : 0L;
				// The result marker is written for any row where either input holds its marker. It
				// is read with the result's own type, longValue here, matching the element type of
				// res.
				var n = _resultColumn.NullValue.longValue;

				// _cancelled is tested before each row; once it is set, rows from i onward keep
				// whatever res already held. Because && binds tighter than ||, the row test reads
				// (f1 && marker1) || (f2 && marker2). A row caught by it never reaches the
				// division, so a divisor marker of 0 never divides by zero.
				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (long)col1[i] / col2[i];
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (long)col1[i] / col2[i];
		}

		/// <summary>
		/// The long quotient is narrowed to int only after dividing. In the default unchecked
		/// context the cast keeps the low 32 bits: 6000000000 / 2 = 3000000000, which is stored as
		/// -1294967296.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.longValue : 0L;
				var n = _resultColumn.NullValue.intValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (int)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
		}

		/// <summary>
		/// Narrowing to short keeps the low 16 bits when unchecked: 100000 / 2 = 50000, which is
		/// stored as -15536.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.longValue : 0L;
				var n = _resultColumn.NullValue.shortValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (short)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
		}

		/// <summary>
		/// Narrowing to sbyte keeps the low 8 bits when unchecked: 400 / 2 = 200, which is stored
		/// as -56.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.longValue : 0L;
				var n = _resultColumn.NullValue.sbyteValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
		}

		/// <summary>
		/// Narrowing to byte keeps the low 8 bits when unchecked, so negative quotients wrap too.
		/// For example, -10 / 10 = -1 is stored as 255, and 600 / 2 = 300 is stored as 44.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.longValue : 0L;
				var n = _resultColumn.NullValue.byteValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (byte)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
		}

		internal override void Op(long[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.longValue : 0L;
				var n = _resultColumn.NullValue.charValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (char)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
		}

		/// <summary>
		/// There is no cast here, yet the division is still whole-number: 7 / 2 stores 3.0, not
		/// 3.5. Converting long to double is exact only up to 2^53 in magnitude; larger quotients
		/// round to the nearest double.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.longValue : 0L;
				var n = _resultColumn.NullValue.doubleValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = col1[i] / col2[i];
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] / col2[i];
		}

		/// <summary>
		/// This uses the same whole-number division. Converting long to float is exact only up to
		/// 2^24 in magnitude, so 16777217 / 1 is stored as 16777216.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.longValue : 0L;
				var n = _resultColumn.NullValue.floatValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = col1[i] / col2[i];
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] / col2[i];
		}

		/// <summary>
		/// Every long fits in decimal exactly, so the stored value is the truncated quotient with
		/// no further rounding. For example, 10 / 4 stores 2, not 2.5.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.longValue : 0L;
				var n = _resultColumn.NullValue.decimalValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
		}

		/// <summary>
		/// An int divisor is promoted to long for the division, so the quotient is always computed
		/// in 64 bits. Any narrowing to the result type happens afterwards.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.intValue : 0;
				var n = _resultColumn.NullValue.longValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (long)col1[i] / col2[i];
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (long)col1[i] / col2[i];
		}

		/// <summary>
		/// A divisor of magnitude 1 leaves the dividend unchanged, so the int result wraps exactly
		/// as in the long-divisor overloads: 6000000000 / 1 is stored as 1705032704.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.intValue : 0;
				var n = _resultColumn.NullValue.intValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (int)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
		}

		internal override void Op(long[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.intValue : 0;
				var n = _resultColumn.NullValue.shortValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (short)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
		}

		internal override void Op(long[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.intValue : 0;
				var n = _resultColumn.NullValue.sbyteValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
		}

		internal override void Op(long[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.intValue : 0;
				var n = _resultColumn.NullValue.byteValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (byte)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
		}

		internal override void Op(long[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.intValue : 0;
				var n = _resultColumn.NullValue.charValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (char)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
		}

		internal override void Op(long[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.intValue : 0;
				var n = _resultColumn.NullValue.doubleValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = col1[i] / col2[i];
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] / col2[i];
		}

		internal override void Op(long[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.intValue : 0;
				var n = _resultColumn.NullValue.floatValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = col1[i] / col2[i];
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] / col2[i];
		}

		internal override void Op(long[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.intValue : 0;
				var n = _resultColumn.NullValue.decimalValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
		}

		/// <summary>
		/// A short divisor is promoted to long as well. Its marker is read as shortValue so the
		/// per-row comparison stays in the divisor's own type.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.shortValue : (short)0;
				var n = _resultColumn.NullValue.longValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (long)col1[i] / col2[i];
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (long)col1[i] / col2[i];
		}

		internal override void Op(long[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.shortValue : (short)0;
				var n = _resultColumn.NullValue.intValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (int)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
		}

		internal override void Op(long[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.shortValue : (short)0;
				var n = _resultColumn.NullValue.shortValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (short)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
		}

		internal override void Op(long[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.shortValue : (short)0;
				var n = _resultColumn.NullValue.sbyteValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
		}

		internal override void Op(long[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.shortValue : (short)0;
				var n = _resultColumn.NullValue.byteValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (byte)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
		}

		internal override void Op(long[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.shortValue : (short)0;
				var n = _resultColumn.NullValue.charValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (char)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
		}

		internal override void Op(long[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.shortValue : (short)0;
				var n = _resultColumn.NullValue.doubleValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = col1[i] / col2[i];
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] / col2[i];
		}

		internal override void Op(long[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.shortValue : (short)0;
				var n = _resultColumn.NullValue.floatValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = col1[i] / col2[i];
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] / col2[i];
		}

		internal override void Op(long[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.shortValue : (short)0;
				var n = _resultColumn.NullValue.decimalValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
		}

		/// <summary>
		/// An sbyte divisor can still be -1, so long.MinValue / -1 throws OverflowException here
		/// just as it does with wider divisors.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				var n = _resultColumn.NullValue.longValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (long)col1[i] / col2[i];
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (long)col1[i] / col2[i];
		}

		internal override void Op(long[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				var n = _resultColumn.NullValue.intValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (int)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
		}

		internal override void Op(long[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				var n = _resultColumn.NullValue.shortValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (short)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
		}

		internal override void Op(long[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				var n = _resultColumn.NullValue.sbyteValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
		}

		internal override void Op(long[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				var n = _resultColumn.NullValue.byteValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (byte)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
		}

		internal override void Op(long[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				var n = _resultColumn.NullValue.charValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (char)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
		}

		internal override void Op(long[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				var n = _resultColumn.NullValue.doubleValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = col1[i] / col2[i];
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] / col2[i];
		}

		internal override void Op(long[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				var n = _resultColumn.NullValue.floatValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = col1[i] / col2[i];
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] / col2[i];
		}

		internal override void Op(long[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				var n = _resultColumn.NullValue.decimalValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
		}

		/// <summary>
		/// A byte divisor is never negative, so the quotient is zero or has the dividend's sign.
		/// Only a divisor of 0 can throw, since no divisor here can be -1.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(long[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				// A divisor marker of 0 turns every zero in col2 into a missing row, so none of
				// those rows reach the division.
				var n2 = f2 ? _columns[1].NullValue.byteValue : (byte)0;
				var n = _resultColumn.NullValue.longValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (long)col1[i] / (long)col2[i];
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (long)col1[i] / (long)col2[i];
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(long[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.byteValue : (byte)0;
				var n = _resultColumn.NullValue.intValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (int)(col1[i] / (long)col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / (long)col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(long[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.byteValue : (byte)0;
				var n = _resultColumn.NullValue.shortValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (short)(col1[i] / (long)col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / (long)col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(long[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.byteValue : (byte)0;
				var n = _resultColumn.NullValue.sbyteValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (sbyte)(col1[i] / (long)col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] / (long)col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(long[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.byteValue : (byte)0;
				var n = _resultColumn.NullValue.byteValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (byte)(col1[i] / (long)col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] / (long)col2[i]);
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(long[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.byteValue : (byte)0;
				var n = _resultColumn.NullValue.charValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = (char)(col1[i] / (long)col2[i]);
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] / (long)col2[i]);
		}
#endif

		/// <summary>
		/// The byte divisor is widened to long and the quotient is truncated before conversion. For
		/// example, 1000 / 3 stores 333.0.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(long[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var f1 = _columns[0].AllowNull; var f2 = _columns[1].AllowNull;
				var n1 = f1 ? _columns[0].NullValue.longValue : 0L;
				var n2 = f2 ? _columns[1].NullValue.byteValue : (byte)0;
				var n = _resultColumn.NullValue.doubleValue;

				for (var i = 0; i < count && !_cancelled; i++)
					if (f1 && n1 == col1[i] || f2 && n2 == col2[i])
						res[i] = n;
					else
						res[i] = col1[i] / (long)col2[i];
			}
			else
				for (var i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] / (long)col2[i];
		}
#endif
	}
}
