/*
 * Turns the total built up by the Sum base into an average by dividing it by _curGroupLen. There
 * is one ResultAccumulator overload per numeric type, and each returns 0 when _curGroupLen is zero
 * or negative.
 */
using System;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	[DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class Avg : Sum
	{
		//ctor
		public Avg(Column column, Column groupBy, Column resultColumn) : base(column, groupBy, resultColumn)
		{
			// Each constructor passes its arguments to Sum unchanged and only replaces the name
			// with "Avg".
			this._name = "Avg";
		}
		public Avg(Column column, MultiColumn groupBy, Column resultColumn) : base(column, groupBy, resultColumn)
		{
			this._name = "Avg";
		}
		public Avg(string column, string resultColumn) : base(column, resultColumn)
		{
			this._name = "Avg";
		}

		public override Type GetResultDisplayType() 
		{
			// Decimal columns keep a decimal result; every other display type, integer ones
			// included, reports double.
			if (this._column.DisplayType == typeof(decimal)) 
			{
				return typeof(decimal);
			}
			return typeof(double);
		}

		internal override long ResultAccumulator(long acc)
		{
			if (this._curGroupLen <= 0) return 0;
			// Integer division truncates here: acc 7 with _curGroupLen 2 gives 3.
			return acc / this._curGroupLen;
		}

		internal override int ResultAccumulator(int acc)
		{
			return (int)(this._curGroupLen > 0 ? acc / this._curGroupLen : 0);
		}

		internal override short ResultAccumulator(short acc)
		{
			return (short)(this._curGroupLen > 0 ? acc / this._curGroupLen : 0);
		}

		internal override byte ResultAccumulator(byte acc)
		{
			return (byte)(this._curGroupLen > 0 ? acc / this._curGroupLen : 0);
		}
		
		internal override char ResultAccumulator(char acc)
		{
			return (char)(this._curGroupLen > 0 ? acc / this._curGroupLen : 0);
		}

		internal override double ResultAccumulator(double acc)
		{
			// Floating division keeps the fraction: 7.0 over 2 gives 3.5.
			return (double)(this._curGroupLen > 0 ? acc / this._curGroupLen : 0);
		}

		internal override float ResultAccumulator(float acc)
		{
			return (float)(this._curGroupLen > 0 ? acc / this._curGroupLen : 0);
		}

		internal override decimal ResultAccumulator(decimal acc)
		{
			if (this._curGroupLen <= 0) return (decimal)0;
			return acc / this._curGroupLen;
		}
	}
}
