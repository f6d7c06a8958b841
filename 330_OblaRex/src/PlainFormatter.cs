using System;
using System.Text;

using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.ReportAppServer.Controllers;

/// <summary>
/// This class builds a plain-text formula filter clause.
/// </summary>
internal class PlainFormatter : FilterFormatter
{
	/// <summary>
	/// Create an instance.
	/// </summary>
	/// <param name="reportData">The report source.</param>
	public PlainFormatter(ReportSourceBase reportData) : base(reportData) { }

	/// <summary>
	/// Append filter clause prefix to the StringBuilder.
	/// </summary>
	/// <param name="sb"></param>
	protected override void AppendPrefix(StringBuilder sb)
	{
	}

	/// <summary>
	/// Write an operator filter item to the StringBuilder.
	/// </summary>
	/// <param name="sb"></param>
	/// <param name="operatorFilterItem"></param>
	protected override void AppendOperator(StringBuilder sb, ISCROperatorFilterItem operatorFilterItem)
	{
		// The operator is appended with no spaces added, so any separation has to come from the
		// operator text itself.
		sb.Append(operatorFilterItem.Operator);
	}

	/// <summary>
	/// Append a filter clause to the StringBuilder.
	/// </summary>
	/// <param name="sb"></param>
	/// <param name="filterClause"></param>
	protected override void AppendClause(StringBuilder sb, string filterClause)
	{
		// Clauses are appended with no separator; the operator items between them supply the
		// joins.
		sb.Append(filterClause);
	}

	/// <summary>
	/// Convert a field range operation to an format string.
	/// </summary>
	/// <param name="fieldRangeFilterItem"></param>
	/// <returns></returns>
	protected override string GetRangeFormat(ISCRFieldRangeFilterItem fieldRangeFilterItem)
	{
		bool InRange = fieldRangeFilterItem.Inclusive;

		CrSelectionOperationEnum op = fieldRangeFilterItem.Operation;
		switch (op)
		{
			case CrSelectionOperationEnum.crEqual:
				// Unlike the concatenating variant, field and values stand in the text directly:
				// field F with values 1 and 2 in a list gives F in [1, 2].
				return "{0} = {1} ";
			case CrSelectionOperationEnum.crNotEqual:
				return "{0} <> {1}";
			case CrSelectionOperationEnum.crLessThan:
				// Inclusive turns the strict less-than and greater-than into their or-equal forms;
				// the explicit or-equal operations below ignore it.
				if (!InRange)
					return "{0} < {1}";
				else// <=
					return "{0} <= {1}";
			case CrSelectionOperationEnum.crGreaterThan:
				if (!InRange)
					return "{0} > {1}";
				else
					return "{0} >= {1}";
			case CrSelectionOperationEnum.crLessThanOrEqual:
				return "{0} <= {1}";
			case CrSelectionOperationEnum.crGreaterThanOrEqual:
				return "{0} >= {1}";
			// Range formats take the lower bound from {1} and the upper bound from {2} and name
			// the field twice.
			case CrSelectionOperationEnum.crBetween:
				if (!InRange)
					return "{0} > {1} AND {0} < {2}";
				else
					return "{0} >= {1} AND {0} <= {2}";
			case CrSelectionOperationEnum.crNotBetween:
				// With Inclusive false the excluded range is open, so values on the ends of the
				// range pass.
				if (!InRange)//i.e. out range
					return "{0} <= {1} OR {0} >= {2}";
				else
					return "{0} < {1} OR {0} > {2}";
			case CrSelectionOperationEnum.crInList:
				return "{0} in [{1}]";
			case CrSelectionOperationEnum.crNotInList:
				return "NOT ({0} in [{1}])";
			// The operations that fall through the switch end at the "{0}" format, which keeps
			// only the field.
			case CrSelectionOperationEnum.crIEqual: // Not supported !!!
				break;
			case CrSelectionOperationEnum.crGreaterOrLessThan:
				if (!InRange)
					return "{0} > {1} AND {0} < {2}";
				else
					return "{0} >= {1} AND {0} <= {2}";
			case CrSelectionOperationEnum.crNotGreaterOrLessThan:
				if (!InRange)
					return "{0} <= {1} OR {0} >= {2}";
				else
					return "{0} < {1} OR {0} > {2}";
			case CrSelectionOperationEnum.crIsTrue:
				return "{0} = TRUE";
			case CrSelectionOperationEnum.crIsFalse:
				return "{0} = FALSE";
			case CrSelectionOperationEnum.crStartsWith:
				return "{0} LIKE {1}";
			case CrSelectionOperationEnum.crDoesNotStartWith:
				return "NOT ({0} LIKE {1})";
			case CrSelectionOperationEnum.crOneOfStartsWith:
				return "{0} LIKE [{1}]";
			case CrSelectionOperationEnum.crNotOneOfStartsWith:
				return "NOT ({0} LIKE [{1}])";
			case CrSelectionOperationEnum.crLikeStartsWith:
				return "{0} STARTSWITH {1}";
			case CrSelectionOperationEnum.crNotLikeStartsWith:
				return "NOT ({0} STARTSWITH {1})";
			case CrSelectionOperationEnum.crLikeOneOfStartsWith:
				return "{0} STARTSWITH [{1}]";
			case CrSelectionOperationEnum.crNotLikeOneOfStartsWith:
				return "NOT({0} STARTSWITH [{1}])";
			case CrSelectionOperationEnum.crIsNull:
				return "{0} is Nothing";
			case CrSelectionOperationEnum.crNotIsNull:
				return "NOT ({0} is Nothing)";
			case CrSelectionOperationEnum.crIsNullNoArg: // Not supported !!!
			case CrSelectionOperationEnum.crNotIsNullNoArg: // Not supported !!!
			default:
				break;
		}
		// A format with only {0} makes string.Format ignore the supplied values, so the clause is
		// just the field.
		return "{0}";
	}

	/// <summary>
	/// Quote a text value.
	/// </summary>
	/// <param name="text"></param>
	/// <returns></returns>
	protected override string QuoteValue(string text)
	{
		// The value is wrapped in single quotes; quotes already inside it are doubled.
		return "'" + text.Replace("'", "''") + "'";
	}

	/// <summary>
	/// Wrap a date or time value with hash marks.
	/// </summary>
	/// <param name="text"></param>
	/// <returns></returns>
	protected override string WrapWithHash(string text)
	{
		// Date and time literals are written as #value#, for example #2020-01-01#.
		return "#" + text + "#";
	}
}
