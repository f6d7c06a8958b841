using System;
using System.Text;

using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.ReportAppServer.Controllers;

/// <summary>
/// This class builds a VB-Formula filter clause, concatenating its parts with "&amp;".
/// </summary>
internal class ConcatFormatter : FilterFormatter
{
	/// <summary>
	/// Create an instance.
	/// </summary>
	/// <param name="reportData">The report source.</param>
	public ConcatFormatter(ReportSourceBase reportData) : base(reportData) { }

	/// <summary>
	/// Append filter clause prefix to the StringBuilder.
	/// </summary>
	/// <param name="sb"></param>
	protected override void AppendPrefix(StringBuilder sb)
	{
		// The expression starts as an empty string literal so every later part can be joined with
		// a leading " & ".
		sb.Append("\"\"");
	}

	/// <summary>
	/// Write an operator filter item to the StringBuilder.
	/// </summary>
	/// <param name="sb"></param>
	/// <param name="operatorFilterItem"></param>
	protected override void AppendOperator(StringBuilder sb, ISCROperatorFilterItem operatorFilterItem)
	{
		// The operator is put inside a string literal with spaces on both sides, so with AND the
		// expression gains & " AND ".
		sb.Append(" & \" ");
		sb.Append(operatorFilterItem.Operator);
		sb.Append(" \" ");
	}

	/// <summary>
	/// Append a filter clause to the StringBuilder.
	/// </summary>
	/// <param name="sb"></param>
	/// <param name="filterClause"></param>
	protected override void AppendClause(StringBuilder sb, string filterClause)
	{
		// Each clause is itself an expression, so it is joined with " & " and not quoted again.
		sb.Append(" & ");
		sb.Append(filterClause);
	}

	/// <summary>
	/// Convert a field range operation to an format string.
	/// </summary>
	/// <param name="fieldRangeFilterItem"></param>
	/// <returns></returns>
	protected override string GetRangeFormat(ISCRFieldRangeFilterItem fieldRangeFilterItem)
	{
		// Inclusive only changes the strict comparisons and ranges; the explicit or-equal
		// operations ignore it.
		bool InRange = fieldRangeFilterItem.Inclusive;

		CrSelectionOperationEnum op = fieldRangeFilterItem.Operation;
		switch (op)
		{
			case CrSelectionOperationEnum.crEqual:
				// The field name sits inside the literal and the value is concatenated after it,
				// so for field F and value 5 the result is "F = " & 5.
				return "\"{0} = \" & {1} "; // the {1} could be a single or multiple values.
			case CrSelectionOperationEnum.crNotEqual:
				return "\"{0} <> \" & {1}";

			case CrSelectionOperationEnum.crLessThan:
				// The less-than and greater-than formats join {1} with " & ", like the equal formats.
				if (!InRange)
					return "\"{0} < \" & {1}";
				else// <=
					return "\"{0} <= \" & {1}";
			case CrSelectionOperationEnum.crGreaterThan:
				if (!InRange)
					return "\"{0} > \" & {1}";
				else
					return "\"{0} >= \" & {1}";
			case CrSelectionOperationEnum.crLessThanOrEqual:
				return "\"{0} <= \" & {1}";
			case CrSelectionOperationEnum.crGreaterThanOrEqual:
				return "\"{0} >= \" & {1}";
			// The between formats repeat {0} inside each literal, so the field text appears twice
			// in the clause.
			case CrSelectionOperationEnum.crBetween:
				if (!InRange)
					return "\"{0} > \" & {1} & \" AND {0} < \" & {2}";
				else
					return "\"{0} >= \" & {1} & \" AND {0} <= \" & {2}";
			case CrSelectionOperationEnum.crNotBetween:
				// Here Inclusive false means the excluded range is open, so the ends of the range
				// still pass the filter.
				if (!InRange)//i.e. out range
					return "\"{0} <= \" & {1} & \" OR {0} >= \" & {2}";
				else
					return "\"{0} < \" & {1} & \" OR {0} > \" & {2}";
			case CrSelectionOperationEnum.crInList:
				// List and LIKE formats keep the keyword and brackets outside the string literal.
				return "\"{0} \" in [{1}]";
			case CrSelectionOperationEnum.crNotInList:
				return "NOT (\"{0} \" in [{1}])";
			case CrSelectionOperationEnum.crIEqual: // Not supported !!!
				break;
			case CrSelectionOperationEnum.crGreaterOrLessThan:
				if (!InRange)
					return "\"{0} > \" & {1} & \" AND {0} < \" & {2}";
				else
					return "\"{0} >= \" & {1} & \" AND {0} <= \" & {2}";
			case CrSelectionOperationEnum.crNotGreaterOrLessThan:
				if (!InRange)
					return "\"{0} <= \" & {1} & \" OR {0} >= \" & {2}";
				else
					return "\"{0} < \" & {1} & \" OR {0} > \" & {2}"; 
			case CrSelectionOperationEnum.crIsTrue:
				return "\"{0} = TRUE\"";
			case CrSelectionOperationEnum.crIsFalse:
				return "\"{0} = FALSE\"";
			case CrSelectionOperationEnum.crStartsWith:
				return "\"{0} \" LIKE {1}";
			case CrSelectionOperationEnum.crDoesNotStartWith:
				return "NOT (\"{0} \" LIKE {1})";
			case CrSelectionOperationEnum.crOneOfStartsWith:
				return "\"{0} \" LIKE [{1}]";
			case CrSelectionOperationEnum.crNotOneOfStartsWith:
				return "NOT (\"{0} \" LIKE [{1}])";
			case CrSelectionOperationEnum.crLikeStartsWith:
				return "\"{0} \" STARTSWITH {1}";
			case CrSelectionOperationEnum.crNotLikeStartsWith:
				return "NOT (\"{0} \" STARTSWITH {1})";
			case CrSelectionOperationEnum.crLikeOneOfStartsWith:
				return "\"{0} \" STARTSWITH [{1}]";
			case CrSelectionOperationEnum.crNotLikeOneOfStartsWith:
				return "NOT(\"{0} \" STARTSWITH [{1}])";
			case CrSelectionOperationEnum.crIsNull:
				return "\"{0} \" is Nothing";
			case CrSelectionOperationEnum.crNotIsNull:
				return "NOT (\"{0} \" is Nothing)";
			case CrSelectionOperationEnum.crIsNullNoArg: // Not supported !!!
			case CrSelectionOperationEnum.crNotIsNullNoArg: // Not supported !!!
			default:
				break;
		}
		// Operations without a format of their own, including crIEqual, give only the field, so
		// the values are dropped from the clause.
		return "{0}";
	}

	/// <summary>
	/// Quote a text value.
	/// </summary>
	/// <param name="text"></param>
	/// <returns></returns>
	protected override string QuoteValue(string text)
	{
		// A text value is itself an expression, so the single quotes are added as literal pieces
		// around it and quotes inside it are doubled: for value v the result is
		// "'" & Replace(v, "'", "''") & "'".
		return "\"'\" & Replace(" + text + ", \"'\", \"''\") & \"'\"";
	}

	/// <summary>
	/// Wrap a date or time value with hash marks.
	/// </summary>
	/// <param name="text"></param>
	/// <returns></returns>
	protected override string WrapWithHash(string text)
	{
		// Date and time values are wrapped in literal hash marks the same way, for example "#" & d
		// & "#".
		return "\"#\" & " + text + " & \"#\"";
	}
}
