/*
 * Three aggregations are built on the result step of VarP. Var scales the base result by n/(n-1),
 * Std takes the square root of Var's result, and StdP takes the square root of VarP's result. Each
 * class overrides ResultAccumulator for nine element types, from long through decimal, and every
 * override follows the same pattern. When nulls are allowed and every row of the current group is
 * null, the override returns the result column's null value instead of computing anything.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	#region AggrMethod
	#region VarP
	/// <summary>
	/// Variance Operation Class
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal partial class Var : VarP
	{
		/// <summary>
		/// Both constructors pass their arguments straight to VarP and differ from it only in the
		/// operation name they store in _name.
		/// </summary>
		public Var(ColumnImpl column, IColumn groupBy, string resultColumn)
			: base(column, groupBy, resultColumn)
		{
			_name = "Var";
		}
		public Var()
			: base()
		{
			_name = "Var";
		}

		/// <summary>
		/// Relies on _curGroupLen and _curGroupNullsCount describing the group whose result is
		/// being produced.
		/// </summary>
		internal override long ResultAccumulator(long acc)
		{
			long n = _curGroupLen;
			if (_allowNull)
			{
				// A group made only of nulls yields the result column's null value rather than 0.
				if (_curGroupNullsCount == _curGroupLen)
					return _resultColumn.NullValue.longValue;
				// Nulls are excluded from the count, e.g. 5 rows with 2 nulls give n = 3.
				n = _curGroupLen - _curGroupNullsCount;
			}
			// Multiplying before dividing keeps integer precision: a base result of 5 with n = 3
			// gives 15 / 2 = 7, where dividing first would give 2 * 3 = 6. Groups with one value
			// or none return 0, which also avoids dividing by n - 1 = 0.
			return n > 1 ? (base.ResultAccumulator(acc) * n / (n - 1)) : 0;
		}
		internal override int ResultAccumulator(int acc)
		{
			long n = _curGroupLen;
			if (_allowNull)
			{
				if (_curGroupNullsCount == _curGroupLen)
					return _resultColumn.NullValue.intValue;
				n = _curGroupLen - _curGroupNullsCount;
			}
			// The product is computed in long because n is long, then cast back to int; the short,
			// sbyte, byte and char overloads below follow the same pattern.
			return n > 1 ? (int)(base.ResultAccumulator(acc) * n / (n - 1)) : 0;
		}
		internal override short ResultAccumulator(short acc)
		{
			long n = _curGroupLen;
			if (_allowNull)
			{
				if (_curGroupNullsCount == _curGroupLen)
					return _resultColumn.NullValue.shortValue;
				n = _curGroupLen - _curGroupNullsCount;
			}
			return n > 1 ? (short)(base.ResultAccumulator(acc) * n / (n - 1)) : (short)0;
		}
		internal override sbyte ResultAccumulator(sbyte acc)
		{
			long n = _curGroupLen;
			if (_allowNull)
			{
				if (_curGroupNullsCount == _curGroupLen)
					return _resultColumn.NullValue.sbyteValue;
				n = _curGroupLen - _curGroupNullsCount;
			}
			return n > 1 ? (sbyte)(base.ResultAccumulator(acc) * n / (n - 1)) : (sbyte)0;
		}
		internal override byte ResultAccumulator(byte acc)
		{
			long n = _curGroupLen;
			if (_allowNull)
			{
				if (_curGroupNullsCount == _curGroupLen)
					return _resultColumn.NullValue.byteValue;
				n = _curGroupLen - _curGroupNullsCount;
			}
			return n > 1 ? (byte)(base.ResultAccumulator(acc) * n / (n - 1)) : (byte)0;
		}
		internal override char ResultAccumulator(char acc)
		{
			long n = _curGroupLen;
			if (_allowNull)
			{
				if (_curGroupNullsCount == _curGroupLen)
					return _resultColumn.NullValue.charValue;
				n = _curGroupLen - _curGroupNullsCount;
			}
			return n > 1 ? (char)(base.ResultAccumulator(acc) * n / (n - 1)) : (char)0;
		}
		internal override double ResultAccumulator(double acc)
		{
			long n = _curGroupLen;
			if (_allowNull)
			{
				if (_curGroupNullsCount == _curGroupLen)
					return _resultColumn.NullValue.doubleValue;
				n = _curGroupLen - _curGroupNullsCount;
			}
			// For double, float and decimal the division is not truncated, e.g. a base result of
			// 2.5 with n = 3 gives 7.5 / 2 = 3.75.
			return n > 1 ? (base.ResultAccumulator(acc) * n / (n - 1)) : 0d;
		}
		internal override float ResultAccumulator(float acc)
		{
			long n = _curGroupLen;
			if (_allowNull)
			{
				if (_curGroupNullsCount == _curGroupLen)
					return _resultColumn.NullValue.floatValue;
				n = _curGroupLen - _curGroupNullsCount;
			}
			return n > 1 ? (base.ResultAccumulator(acc) * n / (n - 1)) : 0f;
		}
		internal override decimal ResultAccumulator(decimal acc)
		{
			long n = _curGroupLen;
			if (_allowNull)
			{
				if (_curGroupNullsCount == _curGroupLen)
					return _resultColumn.NullValue.decimalValue;
				n = _curGroupLen - _curGroupNullsCount;
			}
			return n > 1 ? (base.ResultAccumulator(acc) * n / (n - 1)) : decimal.Zero;
		}
	}
	#endregion
	#region Std
	/// <summary>
	/// standard deviation operation Class
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal partial class Std : Var
	{
		public Std(ColumnImpl column, IColumn groupBy, string resultColumn)
			: base(column, groupBy, resultColumn)
		{
			_name = "Std";
		}
		public Std()
			: base()
		{
			_name = "Std";
		}

		/// <summary>
		/// Std derives from Var, so its result is the square root of the n/(n-1)-scaled value
		/// rather than of VarP's result.
		/// </summary>
		internal override long ResultAccumulator(long acc)
		{
			// Checked before calling the base so the square root is never taken of the null value
			// that Var returns for an all-null group.
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.longValue;
			// Math.Sqrt works in double and the cast truncates, e.g. a variance of 10 gives 3.16,
			// stored as 3.
			return (long)Math.Sqrt(base.ResultAccumulator(acc));
		}
		internal override int ResultAccumulator(int acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.intValue;
			return (int)Math.Sqrt(base.ResultAccumulator(acc));
		}
		internal override short ResultAccumulator(short acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.shortValue;
			return (short)Math.Sqrt(base.ResultAccumulator(acc));
		}
		internal override sbyte ResultAccumulator(sbyte acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.sbyteValue;
			return (sbyte)Math.Sqrt(base.ResultAccumulator(acc));
		}
		internal override byte ResultAccumulator(byte acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.byteValue;
			return (byte)Math.Sqrt(base.ResultAccumulator(acc));
		}
		internal override char ResultAccumulator(char acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.charValue;
			// char converts implicitly to double for Math.Sqrt, and the root is cast back to a
			// char code.
			return (char)Math.Sqrt(base.ResultAccumulator(acc));
		}
		internal override double ResultAccumulator(double acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.doubleValue;
			return (double)Math.Sqrt(base.ResultAccumulator(acc));
		}
		internal override float ResultAccumulator(float acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.floatValue;
			return (float)Math.Sqrt(base.ResultAccumulator(acc));
		}
		internal override decimal ResultAccumulator(decimal acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.decimalValue;
			// Math.Sqrt has no decimal overload, so the value goes through double and back,
			// limiting the result to double precision.
			return (decimal)Math.Sqrt((double)base.ResultAccumulator(acc));
		}
	}
	#endregion
	#region StdP
	/// <summary>
	/// population standard deviation operation Class
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal partial class StdP : VarP
	{
		public StdP(ColumnImpl column, IColumn groupBy, string resultColumn)
			: base(column, groupBy, resultColumn)
		{
			_name = "StdP";
		}
		public StdP()
			: base()
		{
			_name = "StdP";
		}
		/// <summary>
		/// StdP derives from VarP directly, skipping Var's n/(n-1) scaling, so a base result of 4
		/// gives 2 whatever the group size.
		/// </summary>
		internal override long ResultAccumulator(long acc)
		{
			// Same all-null guard as in Std, so the null value is returned as it is rather than
			// passed to Math.Sqrt.
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.longValue;
			return (long)Math.Sqrt(base.ResultAccumulator(acc));
		}
		internal override int ResultAccumulator(int acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.intValue;
			return (int)Math.Sqrt(base.ResultAccumulator(acc));
		}
		internal override short ResultAccumulator(short acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.shortValue;
			return (short)Math.Sqrt(base.ResultAccumulator(acc));
		}
		internal override sbyte ResultAccumulator(sbyte acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.sbyteValue;
			return (sbyte)Math.Sqrt(base.ResultAccumulator(acc));
		}
		internal override byte ResultAccumulator(byte acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.byteValue;
			return (byte)Math.Sqrt(base.ResultAccumulator(acc));
		}
		internal override char ResultAccumulator(char acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.charValue;
			return (char)Math.Sqrt(base.ResultAccumulator(acc));
		}
		internal override double ResultAccumulator(double acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.doubleValue;
			return (double)Math.Sqrt(base.ResultAccumulator(acc));
		}
		internal override float ResultAccumulator(float acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.floatValue;
			return (float)Math.Sqrt(base.ResultAccumulator(acc));
		}
		internal override decimal ResultAccumulator(decimal acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.decimalValue;
			// As in Std, decimal goes through double to take the square root.
			return (decimal)Math.Sqrt((double)base.ResultAccumulator(acc));
		}
	}
	#endregion
	#endregion
}
