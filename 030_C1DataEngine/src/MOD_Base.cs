/*
 * Var, Std and StdP each change only the final step of a VarP aggregate by overriding
 * ResultAccumulator for every numeric type. Var rescales the base result by n/(n-1), where n is
 * _curGroupLen, the length of the group being finished. Std takes the square root of Var's result,
 * and StdP takes the square root of VarP's result. Each constructor passes its arguments to the
 * base and then sets _name to the aggregate's label.
 */
using System;

#region annotations
using SmartAssembly.Attributes;
#endregion

namespace C1.DataEngine
{
	/// <summary>
	/// Returns 0 instead of the rescaled base value when the current group has one row or none,
	/// which also keeps n-1 from being zero.
	/// </summary>
	[DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class Var
		: VarP
	{
		public Var(Metadata.Column column, Metadata.Column groupBy, Metadata.Column resultColumn)
			: base(column, groupBy, resultColumn)
		{
			_name = "Var";
		}
		public Var(Metadata.Column column, MultiColumn groupBy, Metadata.Column resultColumn)
			: base(column, groupBy, resultColumn)
		{
			_name = "Var";
		}
		public Var(string column, string resultColumn)
			: base(column, resultColumn)
		{
			_name = "Var";
		}

		internal override long ResultAccumulator(long acc)
		{
			// A group of one or no rows gives 0; this guard comes before the n-1 division.
			if (_curGroupLen <= 1)
				return 0;
			// The multiplication runs before the division so integer types lose less to
			// truncation. For example, a base of 7 with n = 3 gives 7*3/2 = 21/2 = 10.
			return base.ResultAccumulator(acc) * _curGroupLen / (_curGroupLen - 1);
		}

		internal override int ResultAccumulator(int acc)
		{
			return (int)(_curGroupLen > 1 ? base.ResultAccumulator(acc) * _curGroupLen / (_curGroupLen - 1) : 0);
		}

		internal override short ResultAccumulator(short acc)
		{
			return (short)(_curGroupLen > 1 ? base.ResultAccumulator(acc) * _curGroupLen / (_curGroupLen - 1) : 0);
		}

		internal override byte ResultAccumulator(byte acc)
		{
			// The byte and char results are widened to long before the multiply and divide, then
			// narrowed back by the outer cast.
			return (byte)(_curGroupLen > 1 ? (long)base.ResultAccumulator(acc) * _curGroupLen / (_curGroupLen - 1) : 0);
		}

		internal override char ResultAccumulator(char acc)
		{
			return (char)(_curGroupLen > 1 ? (long)base.ResultAccumulator(acc) * _curGroupLen / (_curGroupLen - 1) : 0);
		}

		internal override double ResultAccumulator(double acc)
		{
			// For double, a base of 3.0 with n = 4 gives 3.0*4/3 = 4.0.
			return (double)(_curGroupLen > 1 ? base.ResultAccumulator(acc) * _curGroupLen / (_curGroupLen - 1) : 0.0);
		}

		internal override float ResultAccumulator(float acc)
		{
			return (float)(_curGroupLen > 1 ? base.ResultAccumulator(acc) * _curGroupLen / (_curGroupLen - 1) : 0.0f);
		}

		internal override decimal ResultAccumulator(decimal acc)
		{
			if (_curGroupLen <= 1)
				return new decimal(0);
			// _curGroupLen is cast to decimal, so the multiply and divide use decimal arithmetic.
			return base.ResultAccumulator(acc) * (decimal)_curGroupLen / (_curGroupLen - 1);
		}
	}

	/// <summary>
	/// Takes the square root of Var's rescaled value, so groups of one row or fewer give 0.
	/// </summary>
	[DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class Std
		: Var
	{
		public Std(Metadata.Column column, Metadata.Column groupBy, Metadata.Column resultColumn)
			: base(column, groupBy, resultColumn)
		{
			_name = "Std";
		}
		public Std(Metadata.Column column, MultiColumn groupBy, Metadata.Column resultColumn)
			: base(column, groupBy, resultColumn)
		{
			_name = "Std";
		}
		public Std(string column, string resultColumn)
			: base(column, resultColumn)
		{
			_name = "Std";
		}

		internal override long ResultAccumulator(long acc)
		{
			// Math.Sqrt works in double, and the cast truncates toward zero. For example, a Var
			// result of 10 gives sqrt(10) ≈ 3.16, which becomes 3.
			return (long)Math.Sqrt(base.ResultAccumulator(acc));
		}

		internal override int ResultAccumulator(int acc)
		{
			return (int)Math.Sqrt(base.ResultAccumulator(acc));
		}

		internal override short ResultAccumulator(short acc)
		{
			return (short)Math.Sqrt(base.ResultAccumulator(acc));
		}

		internal override byte ResultAccumulator(byte acc)
		{
			return (byte)Math.Sqrt(base.ResultAccumulator(acc));
		}

		internal override char ResultAccumulator(char acc)
		{
			return (char)Math.Sqrt(base.ResultAccumulator(acc));
		}

		internal override double ResultAccumulator(double acc)
		{
			return (double)Math.Sqrt(base.ResultAccumulator(acc));
		}

		internal override float ResultAccumulator(float acc)
		{
			return (float)Math.Sqrt(base.ResultAccumulator(acc));
		}

		internal override decimal ResultAccumulator(decimal acc)
		{
			// The decimal value goes through double for Math.Sqrt, so the result has only double
			// precision.
			return (decimal)(double)(Math.Sqrt((double)(double)base.ResultAccumulator(acc)));
		}
	}

	/// <summary>
	/// Square-roots the VarP result directly, without Var's n/(n-1) rescaling or its single-row
	/// guard.
	/// </summary>
	[DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class StdP
		: VarP
	{
		public StdP(Metadata.Column column, Metadata.Column groupBy, Metadata.Column resultColumn)
			: base(column, groupBy, resultColumn)
		{
			_name = "StdP";
		}
		public StdP(Metadata.Column column, MultiColumn groupBy, Metadata.Column resultColumn)
			: base(column, groupBy, resultColumn)
		{
			_name = "StdP";
		}
		public StdP(string column, string resultColumn)
			: base(column, resultColumn)
		{
			_name = "StdP";
		}

		internal override long ResultAccumulator(long acc)
		{
			// Like Std, this truncates toward zero for integer types. For example, a VarP result
			// of 8 becomes 2.
			return (long)Math.Sqrt(base.ResultAccumulator(acc));
		}

		internal override int ResultAccumulator(int acc)
		{
			return (int)Math.Sqrt(base.ResultAccumulator(acc));
		}

		internal override short ResultAccumulator(short acc)
		{
			return (short)Math.Sqrt(base.ResultAccumulator(acc));
		}

		internal override byte ResultAccumulator(byte acc)
		{
			return (byte)Math.Sqrt(base.ResultAccumulator(acc));
		}

		internal override char ResultAccumulator(char acc)
		{
			return (char)Math.Sqrt(base.ResultAccumulator(acc));
		}

		internal override double ResultAccumulator(double acc)
		{
			return (double)Math.Sqrt(base.ResultAccumulator(acc));
		}

		internal override float ResultAccumulator(float acc)
		{
			return (float)Math.Sqrt(base.ResultAccumulator(acc));
		}

		internal override decimal ResultAccumulator(decimal acc)
		{
			return (decimal)(double)(Math.Sqrt((double)(double)base.ResultAccumulator(acc)));
		}
	}
}
