/*
 * Conditions that decide whether a cell gets a given Style. A cellCond matches on its SellaRexFlag
 * status alone, while cellCondRegex also requires the cell text to match a compiled regular
 * expression. getType tells the two kinds apart, so isEqual compares like with like.
 */
using System;
using System.Text.RegularExpressions;

namespace C1.Win.C1TrueDBGrid
{
	internal class cellCond {
		internal SellaRexFlag status;
		internal Style style;

		internal cellCond(SellaRexFlag qcds, Style parent) {
			style = parent;
			status = qcds;
		}
		
		internal cellCond(cellCond other) {
			status = other.status;
			style = other.style;
		}
		
		internal virtual CellCondEnum getType() {
			return CellCondEnum.CCOND_STATUS;
		}

		/// <summary>
		/// Matches when the flags are equal, share any set bit, or this condition's status is
		/// AllCells. On a match, result is the stored style; otherwise it is null.
		/// </summary>
		internal virtual bool match(out Style result, SellaRexFlag qcds, string text) {
			result = null;
 			if (status == qcds || (status & qcds) != 0 || SellaRexFlag.AllCells==status) {
				result = style;
				return true;
			}
			return false;
		}

		internal virtual bool isEqual(cellCond other) {
			if ( (status == other.status) && (getType() == other.getType()) ) {
				return true;
			}
			return false;
		}
	}

	internal class cellCondRegex: cellCond {
		private Regex expr;
		internal string expr_text;

		internal cellCondRegex(SellaRexFlag qcds, Style parent, string reg) : base(qcds, parent) {
			set(reg);
		}

		internal override CellCondEnum getType() {
			return CellCondEnum.CCOND_REGEX;
		}

		/// <summary>
		/// An empty pattern leaves expr null, so match never succeeds; an invalid pattern throws
		/// from the Regex constructor.
		/// </summary>
		private void set(string reg) {
			if (reg.Length > 0) {
				expr = new Regex(reg, System.Text.RegularExpressions.RegexOptions.Compiled);
				expr_text = (string) reg.Clone();
			}
			else
			{
				expr_text = string.Empty;
			}
		}

		internal override bool match(out Style result, SellaRexFlag qcds, string text) {
			result = null;
			if ( text.Length==0 || expr==null) return false;		// no compiled regex or empty text element
			if (status==qcds || (status&qcds)!=0 || SellaRexFlag.AllCells==status) {
				if (expr.Match(text).Success) {
					result = style;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The cast relies on base.isEqual having required the same getType. Two conditions whose
		/// patterns are both empty never compare equal; otherwise the pattern strings must compare
		/// as the same.
		/// </summary>
		internal override bool isEqual(cellCond other) {
			if (!base.isEqual(other)) return false;

			string other_txt = ((cellCondRegex) other).expr_text;
			if (other_txt.Length>0 && expr_text.Length>0)
				return other_txt.CompareTo(expr_text) == 0;
			else
				return false;
		}
	}
}
