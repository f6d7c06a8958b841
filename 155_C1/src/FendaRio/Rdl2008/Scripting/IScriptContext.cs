/*
 * Gives expression code the report, its named collections (globals, user, fields, parameters,
 * report items, data sources, data sets, variables) and page counters, and computes aggregates on
 * request.
 */
namespace C1.FendaRio.Rdl2008.Scripting
{
	internal interface IScriptContext
	{
		FendaRioReport Report { get; }
		GlobalsBase Globals { get; }
		UserBase User { get; }
		FieldsBase Fields { get; }
		ParametersBase Parameters { get; }
		ReportItemsBase ReportItems { get; }
		DataSourcesBase DataSources { get; }
		DataSetsBase DataSets { get; }
		VariablesBase Variables { get; }

		int GetPageNumber();
		int GetTotalPages();

		/// <summary>
		/// The aggregate calculators take the scope as a name string; CalculateLevel returns an
		/// int, CalculateInScope a bool, and the rest return object.
		/// </summary>
		object CalculateDataAggregate(DataAggregateHostBase aggregate, string scope, AggregateRecursive recursive);
		object CalculateCountRows(string scope, AggregateRecursive recursive);
		object CalculateFirst(ExpressionAggregateHostBase aggregate, string scope);
		object CalculateLast(ExpressionAggregateHostBase aggregate, string scope);
		object CalculatePrevious(PreviousHostBase aggregate, string previousScope);
		object CalculateRunningValue(RunningValueHostBase aggregate, string function, string scope);
		object CalculateRowNumber(string scope);
		int CalculateLevel(string scope);
		bool CalculateInScope(string scope);
	}
}
