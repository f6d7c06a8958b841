namespace C1.FenleVel
{
  using System;
  using System.Reflection;
  using System.Resources;
  using C1.Win.Localization;

  /// <summary>
  /// A class containing static strings to be used by FendaRioReport.
  /// </summary>
  public static class FendaRioReportStrings
  {
    /// <summary>
    /// The component is already rendering the report.
    /// </summary>
    public static string Busy
    {
      // Each getter passes its own accessor to StringsManager, so the lookup key comes from the
      // property and the literal is the fallback text; renaming the property changes which
      // localized entry is found.
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The component is busy rendering a report."); }
    }

    /// <summary>
    /// DataRegion can be used only in the report body.
    /// </summary>
    public static string DataRegionNotInBody
    {
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "DataRegion can be used only in the report body."); }
    }

    /// <summary>
    /// BreakLocation not supported by the object.
    /// </summary>
    public static string UnsupportedBreakLocation
    {
      // Placeholder {0} takes the break location and {1} the object; translations must keep both
      // indices or string.Format will throw or drop a value.
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "BreakLocation [{0}] is not supported by object [{1}]."); }
    }

    /// <summary>
    /// Parent is specified but group does not have exactly one grouping expression.
    /// </summary>
    public static string ParentCanNotBeUsed
    {
      // {0} is the group name; the message applies when the grouping expression count is zero or
      // more than one.
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Parent property specified for group [{0}] but it does not have exactly one grouping expression."); }
    }

    /// <summary>
    /// Object contains an expression.
    /// </summary>
    public static string ObjectIsExpression
    {
      // {0} names the property or value being checked, so the same text serves any object.
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "{0} contains an expression."); }
    }

    /// <summary>
    /// Object contains a constant value.
    /// </summary>
    public static string ObjectIsConstant
    {
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "{0} contains a constant."); }
    }

    /// <summary>
    /// Name cannot be empty.
    /// </summary>
    public static string EmptyName
    {
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Name cannot be empty."); }
    }

    /// <summary>
    /// Property inaccessible in current context.
    /// </summary>
    public static string PropertyInaccessible
    {
      // {0} is the property name, placed in square brackets as in the other messages here.
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Property [{0}] is inaccessible in current context."); }
    }

    /// <summary>
    /// DataSet not specified.
    /// </summary>
    public static string DataSetNotSpecified
    {
      // {0} names the item whose DataSet is missing, not the DataSet itself.
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "DataSet not specified for [{0}]."); }
    }

    /// <summary>
    /// DataSet not found.
    /// </summary>
    public static string DataSetNotFound
    {
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "DataSet [{0}] not found."); }
    }

    /// <summary>
    /// Report parameter not found.
    /// </summary>
    public static string ReportParameterNotFound
    {
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Report parameter [{0}] not found."); }
    }

    /// <summary>
    /// DataSet query references report parameters, but report parameters query references the same
    /// DataSet.
    /// </summary>
    public static string DataSetCircularReference
    {
      // {0} is the DataSet that both feeds and depends on report parameters.
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "DataSet [{0}] circular referenced by the report parameters."); }
    }

    /// <summary>
    /// One of report parameters depends on data, queried from the DataSet, that references the same
    /// report parameter.
    /// </summary>
    public static string ReportParameterCircularReference
    {
      // {0} is the report parameter caught in the cycle through datasets.
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Circular reference of report parameter [{0}] by datasets."); }
    }

    /// <summary>
    /// Chart renderer error messages.
    /// </summary>
    public static class ChartRenderer
    {
      /// <summary>
      /// Unknown axis.
      /// </summary>
      public static string UnknownAxis
      {
        // {0} is the axis name and {1} the chart area searched.
        get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Axis [{0}] not found in chart area [{1}]."); }
      }

      /// <summary>
      /// Unknown chart type.
      /// </summary>
      public static string UnknownChartType
      {
        // The chart type text is built from two parts, {0} and {1}, shown together inside one pair
        // of brackets.
        get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Unknown chart type [{0} {1}]."); }
      }

      /// <summary>
      /// Series references unknown chart area.
      /// </summary>
      public static string SeriesAreaNotFound
      {
        // {0} is the series and {1} the chart area it names.
        get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Series [{0}] references unknown chart area [{1}]."); }
      }
    }

    /// <summary>
    /// Subreport.
    /// </summary>
    public static class Subreport
    {
      /// <summary>
      /// Error text that replaces subreport, when error occurred (like ErrorInfo.ErrorMessage) in PreviewMode).
      /// </summary>
      public static string RenderSubreportErrorText
      {
        // This text has no placeholders, so it can be shown directly in place of the subreport.
        get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Error: Subreport could not be shown."); }
      }

      /// <summary>
      /// Subreport errors (Error occurred messages).
      /// </summary>
      public static class Errors
      {
        /// <summary>
        /// Report parameter not found.
        /// </summary>
        public static string ReportParameterNotFound
        {
          // {0} is the parameter name passed to the subreport.
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot initialize subreport, report parameter with name [{0}] was not found."); }
        }

        /// <summary>
        /// The report name was not specified.
        /// </summary>
        public static string ReportNameIsEmpty
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "ReportName not specified."); }
        }
        
        /// <summary>
        /// Exception when loading subreport.
        /// </summary>
        public static string ErrorLoadingSubreport
        {
          // {0} and {1} each sit on their own line between CRLF breaks; translations should keep
          // the \r\n pairs so the layout stays the same.
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Exception occurred while loading subreport:\r\n[{0}]\r\n\r\nMessage:\r\n[{1}]."); }
        }
      }
    }
    
    /// <summary>
    /// Data source class errors.
    /// </summary>
    public static class DataSource
    {
      /// <summary>
      /// Error messages (Error occurred messages). 
      /// </summary>
      public static class Errors
      {
        /// <summary>
        /// The object specified as a DataSource - is not recordset (IDbConnection or IEnumerable or null).
        /// </summary>
        public static string ObjectCannotUsed
        {
          // {0} is the object given as the data source, formatted by its string form.
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Object '{0}' cannot be used as a report data source."); }
        }
        /// <summary>
        /// Exception occurred while getting data.
        /// </summary>
        public static string GettingData
        {
          // {0} holds the underlying error text on its own line.
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Error occurred while getting data:\r\n[{0}]."); }
        }
        /// <summary>
        /// DataProvider has not been specified.
        /// </summary>
        public static string DataProviderNotSpecified
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "DataProvider is not specified for [{0}]."); }
        }
        /// <summary>
        /// Unknown data provider.
        /// </summary>
        public static string UnsupportedDataProvider
        {
          // {0} is the provider name and {1} the item that names it; the order is the reverse of
          // DataProviderNotSpecified, which has only the item.
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Unsupported [{0}] data provider specified for [{1}]."); }
        }
      }
    }

    /// <summary>
    /// DataSet class errors.
    /// </summary>
    public static class DataSet
    {
      /// <summary>
      /// Error messages (Error occurred messages). 
      /// </summary>
      public static class Errors
      {
        /// <summary>
        /// DataSource was not found.
        /// </summary>
        public static string DataSourceNotFound
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "DataSource [{0}] not found."); }
        }
      }
    }

    /// <summary>
    /// RdlReportScriptEngine class errors.
    /// </summary>
    public static class RdlReportScriptEngine
    {


      /// <summary>
      /// Error messages (Error occurred messages). 
      /// </summary>
      public static class Errors
      {
        /// <summary>
        /// CountRows aggregate function cannot be used in this context.
        /// </summary>
        public static string CountRowsCanNotBeUsed
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "CountRows aggregate functions cannot be used in this context."); }
        }

        /// <summary>
        /// Aggregates used in page header / footer can reference only one report item.
        /// </summary>
        public static string AggregateInPageHeaderFooterReferencesMoreThanOneItem
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Aggregate functions in page header / footer can reference only one ReportItem."); }
        }

        /// <summary>
        /// The data scope, specified as parameter for aggregate function used in page footer/header
        /// does not exists.
        /// </summary>
        public static string GlobalDataScopeNotFound
        {
          // {0} is the data scope name given as the aggregate argument.
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot find global data scope [{0}] used in page footer/header aggregate function."); }
        }

        /// <summary>
        /// Aggregate cannot be used within another aggregate.
        /// </summary>
        public static string AggregateCannotBeUsedWithinAnotherAggregate
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Aggregate function cannot be used within another aggregate function."); }
        }

        /// <summary>
        /// PageNumber aggregate function cannot be used in this context.
        /// </summary>
        public static string PageNumberNotAllowed
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "PageNumber cannot be used in this context."); }
        }

        /// <summary>
        /// TotalPages aggregate function cannot be used in this context.
        /// </summary>
        public static string TotalPagesNotAllowed
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "TotalPages cannot be used in this context."); }
        }

        /// <summary>
        /// The recursive aggregate (like Sume, Avg) cannot be used in this context.
        /// </summary>
        public static string RecursiveAggregateCanNotBeUsed
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Recursive aggregate functions cannot be used in this context."); }
        }

        /// <summary>
        /// When evaluating aggregate functions used within RunningValue,
        /// evaluated function in the list of recursive functions was not found.
        /// </summary>
        public static string UnknownAggregateFunctioninRunningValue
        {
          // {0} is the aggregate function name found inside RunningValue.
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Unknown aggregate function [{0}] used in RunningValue aggregate."); }
        }

        /// <summary>
        /// The RunningValue aggregate cannot be used in this context.
        /// </summary>
        public static string RunningValueCanNotBeUsed
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "RunningValue aggregate cannot be used in this context."); }
        }

        /// <summary>
        /// Data scope was not specified for aggregate function used 
        /// within Previous (PrevRecord, PrevGlobal) function.
        /// </summary>
        public static string CanNotDetermineScopeForAggregateInNested
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot determine data scope for aggregate function used within Previous."); }
        }

        /// <summary>
        /// Data scope was not specified for aggregate function and current context does not
        /// provide data scope for the function.
        /// </summary>
        public static string CurrentDataScopeNotExists
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Data scope not specified for aggregate function and current context does not provide data scope."); }
        }

        /// <summary>
        /// The Previous aggregate cannot be used in this context.
        /// </summary>
        public static string PreviousCanNotBeUsed
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Previous aggregate function cannot be used in this context."); }
        }
        /// <summary>
        /// Specified data scope was not found.
        /// </summary>
        public static string DataScopeNotFound
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot find data scope with name [{0}]."); }
        }
        /// <summary>
        /// Aggregates cannot be used in this context.
        /// </summary>
        public static string AggregateNotAllowed
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Aggregate functions cannot be used in this context."); }
        }
        /// <summary>
        /// Aggregate function cannot be called, because the arguments passed are invalid.
        /// </summary>
        public static string InvalidAggregateArguments
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid arguments for aggregate function [{0}]."); }
        }

        /// <summary>
        /// Wrong arguments count for aggregate function.
        /// </summary>
        public static string InvalidAggregateArgumentCount
        {
          // {0} is the argument count and {1} the function name, so the number comes first in the
          // format.
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid count of arguments ({0}) for aggregate function [{1}]."); }
        }

        /// <summary>
        /// Invalid aggregate expression
        /// </summary>
        public static string InvalidAggregateExpressionParensMismatch
        {
          // {0} is the full expression, printed after a line break so it can be read whole.
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid aggregate expression, parentheses mismatch:\r\n{0}."); }
        }
        /// <summary>
        /// Report item inaccessible in this context.
        /// </summary>
        public static string ReportItemInaccessible
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "ReportItem [{0}] is inaccessible in this context."); }
        }
        /// <summary>
        /// Exception while calculating expression.
        /// </summary>
        public static string CalculateExpressionError
        {
          // {0} is the expression being calculated and {1} the error text after a line break.
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Exception occurred while calculating [{0}]:\r\n{1}."); }
        }
        /// <summary>
        /// Convertion error.
        /// </summary>
        public static string ValueConvertError
        {
          // {0} is the value and {1} the target type.
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot convert [{0}] to [{1}]."); }
        }
        /// <summary>
        /// Error while creating ReportRuntime class.
        /// </summary>
        public static string CreateReportRuntime
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Exception occurred while creating ReportRuntime class:\r\n[{0}]."); }
        }
        /// <summary>
        /// Error while getting ReportRuntime class expression.
        /// </summary>
        public static string CantGetExpression
        {
          // The indices are out of order: {1} is the property and {0} its type, so callers pass
          // the type first.
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot get expression for property [{1}] of type [{0}]."); }
        }
      }
    }

    /// <summary>
    /// Serializer class errors.
    /// </summary>
    public static class Serializer
    {
      /// <summary>
      /// Error strings.
      /// </summary>
      public class Errors
      {
        /// <summary>
        /// Current serializer and document/report RDL versions do not match
        /// and serializer cannot be used.
        /// </summary>
        public static string RdlVersionsDoNotMatch
        {
          // {0} names the serializer and {1} the RDL version it does not support.
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "{0} cannot be used to process this stream, it does not support RdlVersion {1}."); }
        }

        /// <summary>
        /// DocumentDeserialize.
        /// </summary>
        public static string CannotDetermineRdlFormat
        {
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot determine RDL format."); }
        }

        /// <summary>
        /// Given namespace (received during deserialize) is not supported by any known serializer.
        /// </summary>
        public static string UnknownRdlFormat
        {
          // Unlike the other messages, this one has no trailing period, and {0} is the namespace
          // on its own line.
          get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Unknown RDL version, namespace:\r\n{0}"); }
        }
      }
    }
  }
}
