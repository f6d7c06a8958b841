// Written from its callers: the facade the report engine's messages come from (Strings.Name), over the
// generated resource classes of this part; the Localization alias some files use names the same class.
#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    using R = C1.Silverlight.FlexReport.Resources;

    /// <summary>The report engine's messages, read from the resource classes on each access.</summary>
    internal class Strings
    {
        protected Strings()
        {
        }

        public static string Busy { get { return R.C1_FlexReport_DevStrings.Busy; } }
        public static string DataSourceCanNotOpen { get { return R.C1_FlexReport_DevStrings.DataSourceCanNotOpen; } }
        public static string DataSourceFieldAlreadyExists { get { return R.C1_FlexReport_DevStrings.DataSourceFieldAlreadyExists; } }
        public static string DataSourceGroupExpressionInvalid { get { return R.C1_FlexReport_DevStrings.DataSourceGroupExpressionInvalid; } }
        public static string DataSourceGroupFilterExpressionInvalid { get { return R.C1_FlexReport_DevStrings.DataSourceGroupFilterExpressionInvalid; } }
        public static string DataSourceGroupSortExpressionInvalid { get { return R.C1_FlexReport_DevStrings.DataSourceGroupSortExpressionInvalid; } }
        public static string DataSourceGroupingError { get { return R.C1_FlexReport_DevStrings.DataSourceGroupingError; } }
        public static string DataSourceInvalidCalculatedFieldExpression { get { return R.C1_FlexReport_DevStrings.DataSourceInvalidCalculatedFieldExpression; } }
        public static string DataSourceInvalidFilterExpression { get { return R.C1_FlexReport_DevStrings.DataSourceInvalidFilterExpression; } }
        public static string DataSourceNotFound { get { return R.C1_FlexReport_DevStrings.DataSourceNotFound; } }
        public static string DataSourceObjectCannotUsed { get { return R.C1_FlexReport_DevStrings.DataSourceObjectCannotUsed; } }
        public static string DataSourceSortExpressionInvalid { get { return R.C1_FlexReport_DevStrings.DataSourceSortExpressionInvalid; } }
        public static string ExceptionWhileBuildingListOfAllowedValues { get { return R.C1_FlexReport_DevStrings.ExceptionWhileBuildingListOfAllowedValues; } }
        public static string FieldNotFound { get { return R.C1_FlexReport_DevStrings.FieldNotFound; } }
        public static string FlexChartCanNotRender { get { return R.C1_FlexReport_DevStrings.FlexChartCanNotRender; } }
        public static string FlexChartFieldInvalidDataLabelExpression { get { return R.C1_FlexReport_DevStrings.FlexChartFieldInvalidDataLabelExpression; } }
        public static string FlexChartFieldInvalidSeriesXExpression { get { return R.C1_FlexReport_DevStrings.FlexChartFieldInvalidSeriesXExpression; } }
        public static string FlexChartFieldInvalidSeriesYExpression { get { return R.C1_FlexReport_DevStrings.FlexChartFieldInvalidSeriesYExpression; } }
        public static string FlexChartSeriesDataSourceNotFound { get { return R.C1_FlexReport_DevStrings.FlexChartSeriesDataSourceNotFound; } }
        public static string FlexChartSeriesYExpressionsNotSpecified { get { return R.C1_FlexReport_DevStrings.FlexChartSeriesYExpressionsNotSpecified; } }
        public static string IndexOutOfRange { get { return R.C1_FlexReport_DevStrings.IndexOutOfRange; } }
        public static string InvalidFieldDimensions { get { return R.C1_FlexReport_DevStrings.InvalidFieldDimensions; } }
        public static string InvalidPictureHolderParameter { get { return R.C1_FlexReport_DevStrings.InvalidPictureHolderParameter; } }
        public static string InvalidReportParameters { get { return R.C1_FlexReport_Strings.InvalidReportParameters; } }
        public static string InvalidValueForReportParameter { get { return R.C1_FlexReport_Strings.InvalidValueForReportParameter; } }
        public static string MarginsCannotBeNegative { get { return R.C1_FlexReport_DevStrings.MarginsCannotBeNegative; } }
        public static string ParagraphItemAlreadyHasParentParagraphField { get { return R.C1_FlexReport_DevStrings.ParagraphItemAlreadyHasParentParagraphField; } }
        public static string ScriptEngineAssignmentAfterForExpected { get { return R.C1_FlexReport_DevStrings.ScriptEngineAssignmentAfterForExpected; } }
        public static string ScriptEngineCannotAssignNewValueToConstant { get { return R.C1_FlexReport_DevStrings.ScriptEngineCannotAssignNewValueToConstant; } }
        public static string ScriptEngineCannotAssignValueViaIScriptValue { get { return R.C1_FlexReport_DevStrings.ScriptEngineCannotAssignValueViaIScriptValue; } }
        public static string ScriptEngineDataScopeNotFound { get { return R.C1_FlexReport_DevStrings.ScriptEngineDataScopeNotFound; } }
        public static string ScriptEngineEndFunctionExpected { get { return R.C1_FlexReport_DevStrings.ScriptEngineEndFunctionExpected; } }
        public static string ScriptEngineEndIfExpected { get { return R.C1_FlexReport_DevStrings.ScriptEngineEndIfExpected; } }
        public static string ScriptEngineEndSubExpected { get { return R.C1_FlexReport_DevStrings.ScriptEngineEndSubExpected; } }
        public static string ScriptEngineErrorPos { get { return R.C1_FlexReport_DevStrings.ScriptEngineErrorPos; } }
        public static string ScriptEngineExceptionBadExpression { get { return R.C1_FlexReport_DevStrings.ScriptEngineExceptionBadExpression; } }
        public static string ScriptEngineExceptionBadToken { get { return R.C1_FlexReport_DevStrings.ScriptEngineExceptionBadToken; } }
        public static string ScriptEngineExceptionEvaluateExpression { get { return R.C1_FlexReport_DevStrings.ScriptEngineExceptionEvaluateExpression; } }
        public static string ScriptEngineExceptionExpression { get { return R.C1_FlexReport_DevStrings.ScriptEngineExceptionExpression; } }
        public static string ScriptEngineExceptionInfiniteLoop { get { return R.C1_FlexReport_DevStrings.ScriptEngineExceptionInfiniteLoop; } }
        public static string ScriptEngineExceptionInvalidHEXNumber { get { return R.C1_FlexReport_DevStrings.ScriptEngineExceptionInvalidHEXNumber; } }
        public static string ScriptEngineExceptionMatchDateDelimiter { get { return R.C1_FlexReport_DevStrings.ScriptEngineExceptionMatchDateDelimiter; } }
        public static string ScriptEngineExceptionMatchQuote { get { return R.C1_FlexReport_DevStrings.ScriptEngineExceptionMatchQuote; } }
        public static string ScriptEngineExceptionMissingParameters { get { return R.C1_FlexReport_DevStrings.ScriptEngineExceptionMissingParameters; } }
        public static string ScriptEngineExceptionNonEmptyStringExpected { get { return R.C1_FlexReport_DevStrings.ScriptEngineExceptionNonEmptyStringExpected; } }
        public static string ScriptEngineExceptionParseExpression { get { return R.C1_FlexReport_DevStrings.ScriptEngineExceptionParseExpression; } }
        public static string ScriptEngineExceptionPropertyMethodNotFound { get { return R.C1_FlexReport_DevStrings.ScriptEngineExceptionPropertyMethodNotFound; } }
        public static string ScriptEngineExceptionTooManyParameters { get { return R.C1_FlexReport_DevStrings.ScriptEngineExceptionTooManyParameters; } }
        public static string ScriptEngineExpressionExpected { get { return R.C1_FlexReport_DevStrings.ScriptEngineExpressionExpected; } }
        public static string ScriptEngineGroupNotFoundForGroupPageValue { get { return R.C1_FlexReport_DevStrings.ScriptEngineGroupNotFoundForGroupPageValue; } }
        public static string ScriptEngineInvalidConstantDeclaration { get { return R.C1_FlexReport_DevStrings.ScriptEngineInvalidConstantDeclaration; } }
        public static string ScriptEngineInvalidGroupIdentifierUsedInGroupPageValue { get { return R.C1_FlexReport_DevStrings.ScriptEngineInvalidGroupIdentifierUsedInGroupPageValue; } }
        public static string ScriptEngineInvalidUsingOfGroupPageValue { get { return R.C1_FlexReport_DevStrings.ScriptEngineInvalidUsingOfGroupPageValue; } }
        public static string ScriptEngineInvalidValueNotBool { get { return R.C1_FlexReport_DevStrings.ScriptEngineInvalidValueNotBool; } }
        public static string ScriptEngineInvalidValueNotColor { get { return R.C1_FlexReport_DevStrings.ScriptEngineInvalidValueNotColor; } }
        public static string ScriptEngineInvalidValueNotDateTime { get { return R.C1_FlexReport_DevStrings.ScriptEngineInvalidValueNotDateTime; } }
        public static string ScriptEngineInvalidValueNotNumber { get { return R.C1_FlexReport_DevStrings.ScriptEngineInvalidValueNotNumber; } }
        public static string ScriptEngineNameOfFunctionExpected { get { return R.C1_FlexReport_DevStrings.ScriptEngineNameOfFunctionExpected; } }
        public static string ScriptEngineNameOfSubExpected { get { return R.C1_FlexReport_DevStrings.ScriptEngineNameOfSubExpected; } }
        public static string ScriptEngineNearErrorPos { get { return R.C1_FlexReport_DevStrings.ScriptEngineNearErrorPos; } }
        public static string ScriptEngineNextExpected { get { return R.C1_FlexReport_DevStrings.ScriptEngineNextExpected; } }
        public static string ScriptEngineNotGroupDataScope { get { return R.C1_FlexReport_DevStrings.ScriptEngineNotGroupDataScope; } }
        public static string ScriptEngineScriptFailedToExecute { get { return R.C1_FlexReport_DevStrings.ScriptEngineScriptFailedToExecute; } }
        public static string ScriptEngineSyntaxError { get { return R.C1_FlexReport_DevStrings.ScriptEngineSyntaxError; } }
        public static string ScriptEngineThenExpected { get { return R.C1_FlexReport_DevStrings.ScriptEngineThenExpected; } }
        public static string ScriptEngineToExpected { get { return R.C1_FlexReport_DevStrings.ScriptEngineToExpected; } }
        public static string ScriptEngineUnbalancedParenthesis { get { return R.C1_FlexReport_DevStrings.ScriptEngineUnbalancedParenthesis; } }
        public static string ScriptEngineUnexpectedEndOfExpression { get { return R.C1_FlexReport_DevStrings.ScriptEngineUnexpectedEndOfExpression; } }
        public static string ScriptEngineUnnamedScriptFailedToExecute { get { return R.C1_FlexReport_DevStrings.ScriptEngineUnnamedScriptFailedToExecute; } }
        public static string ScriptEngineVariableNotInitialized { get { return R.C1_FlexReport_DevStrings.ScriptEngineVariableNotInitialized; } }
        public static string ScriptEngineWendExpected { get { return R.C1_FlexReport_DevStrings.ScriptEngineWendExpected; } }
        public static string ScriptEnginelvalueExpected { get { return R.C1_FlexReport_DevStrings.ScriptEnginelvalueExpected; } }
        public static string SectionHeightCanNotBeSet { get { return R.C1_FlexReport_DevStrings.SectionHeightCanNotBeSet; } }
        public static string SubreportCanNotRender { get { return R.C1_FlexReport_DevStrings.SubreportCanNotRender; } }
        public static string SubreportParameterNotFound { get { return R.C1_FlexReport_DevStrings.SubreportParameterNotFound; } }
        public static string UnsupportedFieldType { get { return R.C1_FlexReport_Strings.UnsupportedFieldType; } }

        // Messages the resource classes do not hold.
        public static string CollectionIsReadOnly { get { return "The collection is read-only."; } }
        public static string DuplicateName { get { return "An object named '{0}' already exists in the collection."; } }
        public static string ItemAlreadyHasOwner { get { return "The item already belongs to a collection."; } }
        public static string Null { get { return "(null)"; } }
        public static string ReportNotFound { get { return "The report '{0}' was not found in the definition."; } }
        public static string InvalidValue { get { return "The value {0} is not valid for {1}."; } }

        public static string GetNoneInBrackets() { return "(" + R.C1_FlexReport_Strings.None + ")"; }
        public static string GetPictureInBrackets() { return "(" + R.C1_FlexReport_Strings.Picture + ")"; }
    }
}

#if !WINFORMS // the Windows Forms report's files name C1.Win.Localization as Localization
namespace C1.Xaml.FlexReport.Localization
{
    /// <summary>The same messages under the Localization namespace.</summary>
    internal class Strings : C1.Xaml.FlexReport.Strings
    {
    }
}
#endif
