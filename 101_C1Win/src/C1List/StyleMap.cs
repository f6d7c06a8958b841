/*
 * Defines conditions that pick a Style for a cell. A plain condition matches only when the cell's
 * status flag equals its own exactly; the regex variant also accepts any shared flag bit or
 * AllCells, then requires the cell text to match its pattern. The matched condition's style comes
 * back through the out parameter, and isEqual compares conditions by flag, kind and, for regexes,
 * pattern text ignoring case.
 */
using System.Globalization;

using C1.Win.C1List;
using System.Text.RegularExpressions;
using C1.Win.C1List.Design;
using C1.Win.C1List.Functions;

namespace C1.Win.C1List
{
	internal enum CellCondEnum
	{
		CCOND_STATUS,
		CCOND_REGEX,
	}

	internal class cellCond
	{
		internal SellaRexFlag				status;
		internal Style						style;

		internal cellCond(SellaRexFlag qcds, Style parent)
		{
			this.style = parent;
			this.status = qcds;
		}

		internal cellCond(cellCond other)
		{
			this.status = other.status;
			this.style = other.style;
		}

		virtual internal CellCondEnum getType()
		{
			return CellCondEnum.CCOND_STATUS;
		}

		virtual internal bool match(out Style result, SellaRexFlag qcds, string text)
		{
			result = null;
			if(this.status == qcds)
			{
				result = this.style;
				return true;
			}
			return false;
		}

		virtual internal bool isEqual(cellCond other)
		{
			if(this.status == other.status && this.getType() == other.getType())
				return true;
			else
				return false;
		}
	}

	internal class cellCondRegex : cellCond
	{
		internal string				expr_text;
		private Regex						expr = null;

		internal cellCondRegex(SellaRexFlag qcds, Style parent, string reg) : base(qcds, parent)
		{
			this.set(reg);
		}

		internal override CellCondEnum getType()
		{
			return CellCondEnum.CCOND_REGEX;
		}

		/// <summary>
		/// An empty pattern leaves expr null, so match never succeeds for that condition.
		/// </summary>
		private void set(string reg)
		{
			if(reg.Length > 0)
			{
				expr = new Regex(reg, RegexOptions.Compiled);
				expr_text = (string)reg.Clone();
			}
			else
				expr_text = string.Empty;
		}

		internal override bool match(out Style result, SellaRexFlag qcds, string text)
		{
			result = null;
			if(text.Length == 0 || expr == null)
				return false;
			// match any style for any cell.
			if(this.status == qcds || (this.status & qcds) != 0 || SellaRexFlag.AllCells == this.status)
			{
				Match m = expr.Match(text);
				if(m.Success)
				{
					result = this.style;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Two regex conditions with an empty pattern are never equal; the cast holds because the
		/// base check has already confirmed both are CCOND_REGEX.
		/// </summary>
		internal override bool  isEqual(cellCond other)
		{
			if(!base.isEqual(other))
				return false;
			else
			{
				string	a = ((cellCondRegex)other).expr_text;
				if(a.Length > 0 && expr_text.Length > 0)
					return string.Compare(a, this.expr_text, true, CultureInfo.InvariantCulture) == 0;
			}
			return false;
		}
	}
}
