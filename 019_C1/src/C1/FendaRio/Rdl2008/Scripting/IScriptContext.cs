/*
 * Lists what a scripting context exposes: the report, the globals, user, fields, parameters,
 * report items, data sources, datasets and variables collections, page numbers, and aggregate
 * calculations keyed by scope name.
 */
#region Imported NameSpaces
#endregion Imported NameSpaces

namespace C1.FendaRio.Rdl2008.Scripting
{
	internal interface IScriptContext
	{
		#region Properties
		FendaRioReport Report { get; }
		GlobalsBase Globals { get; }
		UserBase User { get; }
		FieldsBase Fields { get; }
		ParametersBase Parameters { get; }
		ReportItemsBase ReportItems { get; }
		DataSourcesBase DataSources { get; }
		DataSetsBase DataSets { get; }
		VariablesBase Variables { get; }
		#endregion Properties

		#region Methods
		int GetPageNumber();
		int GetTotalPages();
		/// <summary>
		/// Each aggregate takes a scope name, and the data aggregate and row count also take an
		/// AggregateRecursive setting.
		/// </summary>
		object CalculateDataAggregate(DataAggregateHostBase aggregate, string scope, AggregateRecursive recursive);
		object CalculateCountRows(string scope, AggregateRecursive recursive);
		object CalculateFirst(ExpressionAggregateHostBase aggregate, string scope);
		object CalculateLast(ExpressionAggregateHostBase aggregate, string scope);
		object CalculatePrevious(PreviousHostBase aggregate, string previousScope);
		/// <summary>
		/// The running value receives the aggregate function as a string alongside its scope.
		/// </summary>
		object CalculateRunningValue(RunningValueHostBase aggregate, string function, string scope);
		object CalculateRowNumber(string scope);
		int CalculateLevel(string scope);
		bool CalculateInScope(string scope);
		#endregion Methods
	}
}
