using System;
using System.Text;
using System.Collections.Generic;

using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.ReportAppServer.Controllers;

/// <summary>
/// Abstract base class for filter clause builders.
/// Define BuildFormula method which aggregates a filter clause.
/// </summary>
internal abstract class FilterFormatter
{
	private ReportSourceBase _reportData;

	/// <summary>
	/// Build a filter clause from the filters on the specific report.
	/// </summary>
	/// <param name="filter">The ISCRFilter instance from which the filter clause will be build.</param>
	/// <returns>A filter clause.</returns>
	public string BuildFormula(ISCRFilter filter)
	{
		// With no structured items the filter exists only as free-edited text, so that text is
		// returned with its field references reformatted and no prefix is written.
		if (filter.FilterItems.Count == 0)
		{
			return _reportData.FormatFieldReferences(filter.FreeEditingText);
		}

		var sb = new StringBuilder();
		AppendPrefix(sb);

		// Items are written in their stored order, so operators and clauses interleave exactly as
		// the source filter lists them; an item of any other kind adds nothing.
		foreach (ISCRFilterItem filterItem in filter.FilterItems)
		{
			ISCROperatorFilterItem operatorFilterItem = (filterItem as ISCROperatorFilterItem);
			if (operatorFilterItem != null)
			{
				AppendOperator(sb, operatorFilterItem);
				continue;
			}

			ISCRFieldRangeFilterItem fieldRangeFilterItem = (filterItem as ISCRFieldRangeFilterItem);
			if (fieldRangeFilterItem != null)
			{
				WriteFieldRangeFilterItemToBuilder(sb, fieldRangeFilterItem);
				continue;
			}
		}

		return sb.ToString();
	}

	/// <summary>
	/// These operations have no format of their own here, so their clauses are taken from the
	/// item's computed text instead of a format string.
	/// </summary>
	static private bool NotSupportedOperation(CrSelectionOperationEnum operation)
	{
		return (operation == CrSelectionOperationEnum.crAnyValue ||
			operation == CrSelectionOperationEnum.crIEqual ||
			operation == CrSelectionOperationEnum.crIsNullNoArg ||
			operation == CrSelectionOperationEnum.crNotIsNullNoArg);
	}

	/// <summary>
	/// These operations compare against both ends of a range and use the placeholders {1} and {2}
	/// in their format strings.
	/// </summary>
	static private bool NeedExpandRangeField(CrSelectionOperationEnum operation)
	{
		return (operation == CrSelectionOperationEnum.crGreaterOrLessThan ||
			operation == CrSelectionOperationEnum.crBetween ||
			operation == CrSelectionOperationEnum.crNotGreaterOrLessThan ||
			operation == CrSelectionOperationEnum.crNotBetween);
	}

	/// <summary>
	/// Create an instance.
	/// </summary>
	/// <param name="reportData">The report source.</param>
	public FilterFormatter(ReportSourceBase reportData)
	{
		_reportData = reportData;
	}

	/// <summary>
	/// Append filter clause prefix to the StringBuilder.
	/// </summary>
	/// <param name="sb"></param>
	protected abstract void AppendPrefix(StringBuilder sb);

	/// <summary>
	/// Write an operator filter item to the StringBuilder.
	/// </summary>
	/// <param name="sb"></param>
	/// <param name="operatorFilterItem"></param>
	protected abstract void AppendOperator(StringBuilder sb, ISCROperatorFilterItem operatorFilterItem);

	/// <summary>
	/// Append a filter clause to the StringBuilder.
	/// </summary>
	/// <param name="sb"></param>
	/// <param name="filterClause"></param>
	protected abstract void AppendClause(StringBuilder sb, string filterClause);

	/// <summary>
	/// Convert a field range operation to an format string.
	/// </summary>
	/// <param name="fieldRangeFilterItem"></param>
	/// <returns></returns>
	protected abstract string GetRangeFormat(ISCRFieldRangeFilterItem fieldRangeFilterItem);

	/// <summary>
	/// Quote a text value.
	/// </summary>
	/// <param name="text"></param>
	/// <returns></returns>
	protected abstract string QuoteValue(string text);

	/// <summary>
	/// Wrap a date or time value with hash marks.
	/// </summary>
	/// <param name="text"></param>
	/// <returns></returns>
	protected abstract string WrapWithHash(string text);

	/// <summary>
	/// Write a field range filter item to the StringBuilder.
	/// </summary>
	/// <param name="sb"></param>
	/// <param name="fieldRangeFilterItem"></param>
	private void WriteFieldRangeFilterItemToBuilder(StringBuilder sb, ISCRFieldRangeFilterItem fieldRangeFilterItem)
	{
		// An unsupported operation still yields a clause, built from the translated text the item
		// computes for itself.
		if (NotSupportedOperation(fieldRangeFilterItem.Operation))
		{
			AppendClause(sb, _reportData.TranslateFormula(fieldRangeFilterItem.ComputeText()));
			return;
		}

		ISCRField field = fieldRangeFilterItem.RangeField;
		string formatString = GetRangeFormat(fieldRangeFilterItem);
		string fieldFormula = _reportData.TranslateFormula(field.FormulaForm);
		// Only string fields get quoted and only date, datetime and time fields get hash marks;
		// numbers and other types pass through unchanged.
		bool isText = (field.Type == CrFieldValueTypeEnum.crFieldValueTypeStringField);
		bool isDateTime = ((field.Type == CrFieldValueTypeEnum.crFieldValueTypeDateField)
			|| (field.Type == CrFieldValueTypeEnum.crFieldValueTypeDateTimeField)
			|| (field.Type == CrFieldValueTypeEnum.crFieldValueTypeTimeField));
		var rangeValues = new List<string>();

		// A null value list leaves rangeValues empty, so a list format receives an empty {1}.
		if (fieldRangeFilterItem.Values != null)
		{
			foreach (ISCRValue value in fieldRangeFilterItem.Values)
			{
				string valueString = _reportData.TranslateFormula(value.ComputeText());
				if (isText)
				{
					valueString = this.QuoteValue(valueString);
				}
				else if (isDateTime)
				{
					valueString = this.WrapWithHash(valueString);
				}
				rangeValues.Add(valueString);
			}
		}

		string text;
		if (NeedExpandRangeField(fieldRangeFilterItem.Operation))
		{
			// A range with fewer than two values writes nothing at all, not even the joiner, so
			// the operator items around it stay in the output unchanged.
			if (rangeValues.Count < 2)
			{
				return;
			}
			text = string.Format(formatString, fieldFormula, rangeValues[0], rangeValues[1]);
		}
		else
		{
			// Single and multiple values share one path: with values 'A' and 'B' the text in {1}
			// becomes "'A', 'B'", which the list formats wrap in brackets.
			string valueClause = string.Join(", ", rangeValues);
			text = string.Format(formatString, fieldFormula, valueClause);
		}
		AppendClause(sb, text);
	}
}
