using System;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
	/// <summary>
	/// Internal facade over the generated resource class. Every getter reads the resource on each
	/// access and caches nothing here, so callers always get whatever the resource class returns at
	/// the moment of the call.
	/// </summary>
	internal static class DevStrings
	{
		/// <summary>
		/// Message text used when a custom field instance cannot be created.
		/// </summary>
		public static String FailedToCreateCustomField
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.FailedToCreateCustomField; }
		}

		/// <summary>
		/// Message text used when the assembly holding a custom field cannot be loaded.
		/// </summary>
		public static String FailedToLoadCustomFieldAssembly
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.FailedToLoadCustomFieldAssembly; }
		}

		/// <summary>
		/// Message text used when a subreport cannot be rendered.
		/// </summary>
		public static String SubreportCanNotRender
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.SubreportCanNotRender; }
		}

		/// <summary>
		/// Message text used when a parameter passed to a subreport has no match.
		/// </summary>
		public static String SubreportParameterNotFound
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.SubreportParameterNotFound; }
		}

		/// <summary>
		/// The DataSource group starts here. Each name maps one to one onto the resource member of
		/// the same name, so renaming a property here does not rename the resource key.
		/// </summary>
		public static String DataSourceCanNotOpen
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.DataSourceCanNotOpen; }
		}

		public static String DataSourceNotFound
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.DataSourceNotFound; }
		}

		/// <summary>
		/// Message text used when the ADO.NET provider named by a data source is not registered.
		/// </summary>
		public static String DataSourceAdoNetProviderNotRegistered
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.DataSourceAdoNetProviderNotRegistered; }
		}

		/// <summary>
		/// Message text used when a multi-value parameter is given to a stored procedure.
		/// </summary>
		public static String DataSourceCanNotUseMultiValueParameterInStoredProcedure
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.DataSourceCanNotUseMultiValueParameterInStoredProcedure; }
		}

		public static String DataSourceInvalidCalculatedFieldExpression
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.DataSourceInvalidCalculatedFieldExpression; }
		}

		public static String DataSourceInvalidFilterExpression
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.DataSourceInvalidFilterExpression; }
		}

		public static String DataSourceSortExpressionInvalid
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.DataSourceSortExpressionInvalid; }
		}

		public static String DataSourceGroupingError
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.DataSourceGroupingError; }
		}

		public static String DataSourceGroupExpressionInvalid
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.DataSourceGroupExpressionInvalid; }
		}

		public static String DataSourceGroupSortExpressionInvalid
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.DataSourceGroupSortExpressionInvalid; }
		}

		public static String DataSourceGroupFilterExpressionInvalid
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.DataSourceGroupFilterExpressionInvalid; }
		}

		/// <summary>
		/// Message text used when a field with the same name already exists in a data source.
		/// </summary>
		public static String DataSourceFieldAlreadyExists
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.DataSourceFieldAlreadyExists; }
		}

		public static String DataSourceObjectCannotUsed
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.DataSourceObjectCannotUsed; }
		}
		
		/// <summary>
		/// The three IListSource texts are separate resources. Callers may combine them, so keep
		/// all three if any one is used.
		/// </summary>
		public static String DataSourceIListSourceCannotUsed1
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.DataSourceIListSourceCannotUsed1; }
		}

		public static String DataSourceIListSourceCannotUsed2
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.DataSourceIListSourceCannotUsed2; }
		}

		public static String DataSourceIListSourceCannotUsed3
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.DataSourceIListSourceCannotUsed3; }
		}

		#region Rendering

		/// <summary>
		/// The rendering group starts here. These texts describe layout and definition errors found
		/// while a report is built or rendered.
		/// </summary>
		public static String SubSectionRenderHeightNotCalculated
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.SubSectionRenderHeightNotCalculated; }
			
		}

		public static String SectionHeightCanNotBeSet
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.SectionHeightCanNotBeSet; }
		}

		/// <summary>
		/// General text for a rejected value, shared by more than one check.
		/// </summary>
		public static String InvalidValue
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.InvalidValue; }
		}

		public static String LabelOffsetCannotBeNegative
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.LabelOffsetCannotBeNegative; }
		}

		public static String InvalidColumnCount
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.InvalidColumnCount; }
		}

		public static String ReportNotFound
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ReportNotFound; }
		}

		public static String NoReportDefinitions
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.NoReportDefinitions; }
		}

		public static String InvalidReportDefinition
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.InvalidReportDefinition; }
		}

		/// <summary>
		/// Message text used when the report is busy and cannot take the requested operation.
		/// </summary>
		public static String Busy
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.Busy; }
		}

		public static String MarginsCannotBeNegative
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.MarginsCannotBeNegative; }
		}

		/// <summary>
		/// Message text used when building the list of allowed values for a parameter throws an
		/// exception.
		/// </summary>
		public static String ExceptionWhileBuildingListOfAllowedValues
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ExceptionWhileBuildingListOfAllowedValues; }
		}

		public static String SubSectionCollectionCanNotBeEmpty
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.SubSectionCollectionCanNotBeEmpty; }
		}

		public static String IndexOutOfRange
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.IndexOutOfRange; }
		}

		public static String ItemNotFound
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ItemNotFound; }
		}

		public static String InvalidFieldDimensions
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.InvalidFieldDimensions; }
		}

		/// <summary>
		/// Message text used when a paragraph item already belongs to another paragraph field. An
		/// item has only one parent.
		/// </summary>
		public static String ParagraphItemAlreadyHasParentParagraphField
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ParagraphItemAlreadyHasParentParagraphField; }
		}

		/// <summary>
		/// Message text used when a subsection already belongs to another section. A subsection has
		/// only one parent.
		/// </summary>
		public static String SubSectionAlreadyHasParentSection
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.SubSectionAlreadyHasParentSection; }
		}

		public static String FieldNotFound
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.FieldNotFound; }
		}

		public static String InvalidPictureHolderParameter
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.InvalidPictureHolderParameter; }
		}


		#endregion

		#region ScriptEngine

		/// <summary>
		/// The ScriptEngine group starts here. It holds the parser and evaluator error texts.
		/// </summary>
		public static String ScriptEngineInvalidGroupIdentifierUsedInGroupPageValue
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidGroupIdentifierUsedInGroupPageValue; }
		}

		public static String ScriptEngineGroupNotFoundForGroupPageValue
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineGroupNotFoundForGroupPageValue; }
		}

		public static String ScriptEngineInvalidUsingOfGroupPageValue
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidUsingOfGroupPageValue; }
		}

		/// <summary>
		/// Message text used when a named data scope cannot be resolved during evaluation.
		/// </summary>
		public static String ScriptEngineDataScopeNotFound
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineDataScopeNotFound; }
		}

		public static String ScriptEngineNotGroupDataScope
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineNotGroupDataScope; }
		}

		/// <summary>
		/// The InvalidValueNot* texts report a value whose type does not match the one expected:
		/// bool, number, date/time or color.
		/// </summary>
		public static String ScriptEngineInvalidValueNotBool
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidValueNotBool; }
		}

		public static String ScriptEngineInvalidValueNotNumber
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidValueNotNumber; }
		}

		public static String ScriptEngineInvalidValueNotDateTime
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidValueNotDateTime; }
		}

		public static String ScriptEngineInvalidValueNotColor
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidValueNotColor; }
		}

		/// <summary>
		/// Keep the member name exactly as written, because it must match the resource key.
		/// </summary>
		public static String ScriptEnginelvalueExpected
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEnginelvalueExpected; }
		}

		/// <summary>
		/// The *Expected texts are parser errors raised when a required keyword or token is missing
		/// at the current position.
		/// </summary>
		public static String ScriptEngineEqualExpected
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineEqualExpected; }
		}

		public static String ScriptEngineThenExpected
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineThenExpected; }
		}

		public static String ScriptEngineEndIfExpected
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineEndIfExpected; }
		}

		public static String ScriptEngineWendExpected
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineWendExpected; }
		}

		public static String ScriptEngineAssignmentAfterForExpected
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineAssignmentAfterForExpected; }
		}

		public static String ScriptEngineToExpected
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineToExpected; }
		}

		public static String ScriptEngineNextExpected
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineNextExpected; }
		}

		public static String ScriptEngineNameOfSubExpected
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineNameOfSubExpected; }
		}

		public static String ScriptEngineEndSubExpected
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineEndSubExpected; }
		}

		public static String ScriptEngineNameOfFunctionExpected
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineNameOfFunctionExpected; }
		}

		public static String ScriptEngineEndFunctionExpected
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineEndFunctionExpected; }
		}

		/// <summary>
		/// There are separate texts for scripts with a name and without one, so the error message
		/// can say which script failed.
		/// </summary>
		public static String ScriptEngineUnnamedScriptFailedToExecute
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineUnnamedScriptFailedToExecute; }
		}

		public static String ScriptEngineScriptFailedToExecute
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineScriptFailedToExecute; }
		}

		/// <summary>
		/// The error-position texts are pieces that callers add to a main message. They are not
		/// complete messages on their own.
		/// </summary>
		public static String ScriptEngineErrorPos
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineErrorPos; }
		}

		public static String ScriptEngineNearErrorPos
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineNearErrorPos; }
		}

		public static String ScriptEngineUnbalancedParenthesis
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineUnbalancedParenthesis; }
		}

		public static String ScriptEngineExpressionExpected
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineExpressionExpected; }
		}

		public static String ScriptEngineInvalidConstantDeclaration
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidConstantDeclaration; }
		}

		public static String ScriptEngineSyntaxError
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineSyntaxError; }
		}

		public static String ScriptEngineVariableNotInitialized
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineVariableNotInitialized; }
		}

		public static String ScriptEngineCannotAssignNewValueToConstant
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineCannotAssignNewValueToConstant; }
		}

		public static String ScriptEngineCannotAssignValueViaIScriptValue
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineCannotAssignValueViaIScriptValue; }
		}

		public static String ScriptEngineUnexpectedEndOfExpression
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineUnexpectedEndOfExpression; }
		}

		public static String ScriptEngineExceptionParseExpression
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionParseExpression; }
		}

		public static String ScriptEngineExceptionEvaluateExpression
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionEvaluateExpression; }
		}

		public static String ScriptEngineExceptionExpression
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionExpression; }
		}

		/// <summary>
		/// Message text used when a call has fewer arguments than it requires.
		/// </summary>
		public static String ScriptEngineExceptionMissingParameters
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionMissingParameters; }
		}

		/// <summary>
		/// Message text used when a call has more arguments than it accepts.
		/// </summary>
		public static String ScriptEngineExceptionTooManyParameters
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionTooManyParameters; }
		}

		public static String ScriptEngineExceptionInvalidHEXNumber
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionInvalidHEXNumber; }
		}

		public static String ScriptEngineExceptionMatchQuote
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionMatchQuote; }
		}

		public static String ScriptEngineExceptionMatchDateDelimiter
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionMatchDateDelimiter; }
		}

		public static String ScriptEngineExceptionBadExpression
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionBadExpression; }
		}

		public static String ScriptEngineExceptionBadToken
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionBadToken; }
		}

		public static String ScriptEngineExceptionPropertyMethodNotFound
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionPropertyMethodNotFound; }
		}

		/// <summary>
		/// Message text used when script execution is stopped as an infinite loop.
		/// </summary>
		public static String ScriptEngineExceptionInfiniteLoop
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionInfiniteLoop; }
		}

		public static String ScriptEngineExceptionNonEmptyStringExpected
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionNonEmptyStringExpected; }
		}

		#endregion

		#region Chart field

		/// <summary>
		/// The chart field group starts here. It holds errors for grouping and evaluating chart
		/// data.
		/// </summary>
		public static String ChartFieldEvaluateExpressionFailed
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ChartFieldEvaluateExpressionFailed; }
		}

		public static String ChartFieldGroupingFailed
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ChartFieldGroupingFailed; }
		}

		public static String ChartFieldCanNotRenderMetafile
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ChartFieldEmptyCategoryGroupExpression; }
		}

		public static String ChartFieldEmptyCategoryGroupExpression
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ChartFieldEmptyCategoryGroupExpression; }
		}

		public static String ChartFieldEmptySeriesGroupExpression
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ChartFieldEmptySeriesGroupExpression; }
		}

		public static String ChartFieldNoSeriesValues
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ChartFieldNoSeriesValues; }
		}

		public static String ChartFieldLessSeriesDataValueLength
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ChartFieldLessSeriesDataValueLength; }
		}

		public static String ChartFieldEmptySeriesDataValueExpression
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ChartFieldEmptySeriesDataValueExpression; }
		}

		public static String ChartFieldExceptionItemNotBelong
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ChartFieldExceptionItemNotBelong; }
		}

		/// <summary>
		/// Message text used when alarm zone names in a chart field are not unique.
		/// </summary>
		public static String ChartFieldExceptionAlarmZonesUniqueName
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ChartFieldExceptionAlarmZonesUniqueName; }
		}

		public static String ChartFieldExceptionPositiveValues
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ChartFieldExceptionPositiveValues; }
		}

		#endregion

		#region Exceptions

		/// <summary>
		/// The Exceptions group starts here. It holds argument and type check texts for
		/// collections.
		/// </summary>
		public static String ExceptionCapacityNonNegative
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ExceptionCapacityNonNegative; }
		}

		public static String ExceptionIndexNonNegative
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ExceptionIndexNonNegative; }
		}

		public static String ExceptionKeyType
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ExceptionKeyType; }
		}

		public static String ExceptionValueType
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.ExceptionValueType; }
		}

		#endregion

		#region FlexChart

		/// <summary>
		/// The FlexChart group starts here. It holds errors for chart rendering and series
		/// expressions.
		/// </summary>
		public static String FlexChartCanNotRender
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.FlexChartCanNotRender; }
		}

		public static String FlexChartSeriesYExpressionsNotSpecified
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.FlexChartSeriesYExpressionsNotSpecified; }
		}

		public static String FlexChartSeriesDataSourceNotFound
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.FlexChartSeriesDataSourceNotFound; }
		}
		
		public static string FlexChartDataSourceNotFound
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.FlexChartSeriesDataSourceNotFound; }
		}
		
		public static String FlexChartFieldInvalidDataLabelExpression
		{
		  get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.FlexChartFieldInvalidDataLabelExpression; }
		}

		public static String FlexChartFieldInvalidSeriesXExpression
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.FlexChartFieldInvalidSeriesXExpression; }
		}

		public static String FlexChartFieldInvalidSeriesYExpression
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.FlexChartFieldInvalidSeriesYExpression; }
		}

		#endregion

		#region XmlLink

		/// <summary>
		/// The XmlLink group starts here. It holds errors for opening XML files and finding tables
		/// in them.
		/// </summary>
		public static String XmlLinkCanNotOpenFile
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.XmlLinkCanNotOpenFile; }
		}

		public static String XmlLinkTableNotFound
		{
			get { return C1.Silverlight.FlexReport.Resources.C1_FlexReport_DevStrings.XmlLinkTableNotFound; }
		}

		#endregion

	}
}
