namespace C1.FenleVel
{
  using System;
  using System.Reflection;
  using C1.Win.Localization;

  /// <summary>
  /// A class containing static strings to be used by C1PrintDocument.
  /// </summary>
  public static class TalleRenStrings
  {
    /// <summary>
    /// Failed to create custom field, {0} - field name, {1} - assembly name.
    /// </summary>
    public static string FailedToCreateCustomField
    {
      // {0} is the field name and {1} the assembly; the second sentence follows a CRLF break.
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Failed to create custom field '{0}' from assembly '{1}'.\r\nPlease make sure the assembly and its dependencies are available."); }
    }

    /// <summary>
    /// "(Picture)" PictureBox value.
    /// </summary>
    public static string Picture
    {
      // Shown in place of a picture's value, so translations should keep it short.
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(Picture)"); }
    }

    /// <summary>
    /// PictureHolder class is internal, externally it must be passed as a object.
    /// </summary>
    public static string InvalidPictureHolderParameter
    {
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid parameter for PictureHolder constructor."); }
    }

    /// <summary>
    /// Label offset cannot be negative.
    /// </summary>
    public static string LabelOffsetCannotBeNegative
    {
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Label offset cannot be negative."); }
    }

    /// <summary>
    /// Disposed filter.
    /// </summary>
    public static string FilterDisposed
    {
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "This filter has been disposed of and cannot be re-utilized."); }
    }

    /// <summary>
    /// Cannot render into a stream (like PDF into memory).
    /// </summary>
    public static string CannotRenderIntoStreams
    {
      // {0} is the export format name.
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot render format '{0}' into streams (use RenderToFile instead)."); }
    }

    /// <summary>
    /// Report was not found in the resource.
    /// </summary>
    public static string ReportNotFound
    {
      // {0} is the report name and {1} the file or resource searched.
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Report '{0}' not found in '{1}'."); }
    }

    /// <summary>
    /// The component is already rendering the report.
    /// </summary>
    public static string Busy
    {
      // The same text as FendaRioReportStrings.Busy, but looked up under this class's own property,
      // so the two can be translated apart.
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The component is busy rendering a report."); }
    }

    /// <summary>
    /// Group index changed.
    /// </summary>
    public static string InvalidNewIndexForGroup
    {
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid new index for group."); }
    }

    /// <summary>
    /// Group index changed.
    /// </summary>
    public static string InvalidCurrentIndexForGroup
    {
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid current index for group."); }
    }

    /// <summary>
    /// Margins cannot be negative.
    /// </summary>
    public static string MarginsCannotBeNegative
    {
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Margins cannot be negative."); }
    }

    /// <summary>
    /// Fields dimensions cannot be negative.
    /// </summary>
    public static string InvalidFieldDimensions
    {
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Field position and dimensions must be positive."); }
    }

    /// <summary>
    /// The resource file does not contain any reports.
    /// </summary>
    public static string NoReportDefinitions
    {
      // {0} is the file name.
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "File '{0}' does not contain any report definitions."); }
    }

    /// <summary>
    /// (none)
    /// </summary>
    public static string None
    {
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(none)"); }
    }

    /// <summary>
    /// TalleRenDataSource errors.
    /// </summary>
    public static class DataSource
    {
      /// <summary>
      /// Cannot change data source while rendering.
      /// </summary>
      public static string CannotChangeSataSource
      {
        get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot change data source while rendering."); }
      }

      /// <summary>
      /// A typical problem could be a misformed filter string.
      /// </summary>
      public static string DataSortingFilteringFailed
      {
        // {0} is the report name and {1} the error details; the blank line keeps the details apart
        // from the advice.
        get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Data sorting/filtering failed for report '{0}'.\r\nPlease check the DataSource.Filter property (and the Text property in subreport fields).\r\n\r\nError details: {1}."); }
      }

      /// <summary>
      /// The object specified as a DataSource - is not recordset (IDbConnection or IEnumerable or null).
      /// </summary>
      public static string ObjectCannotUsed
      {
        // The same text as the RDL data source message, but under its own lookup key.
        get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Object '{0}' cannot be used as a report data source."); }
      }
    }

    /// <summary>
    /// TalleRenHtmlFilter errors.
    /// </summary>
    public static class HtmlFilter
    {
      /// <summary>
      /// Failed to create images directory for HTML reports with images, {0} - the given directory name.
      /// </summary>
      public static string FailedToCreateImagesDirectory
      {
        // {0} is the directory that could not be created.
        get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Failed to create directory '{0}' for report images."); }
      }

      /// <summary>
      /// The HtmlFilter constructor (without file name) was called but the report has pictures and the PicturesDir property is empty.
      /// </summary>
      public static string DirectoryRequired
      {
        get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Reports with images require a directory, use the HtmlFilter constructor that takes a file name as a parameter."); }
      }
    }

    /// <summary>
    /// DataSourceError strings.
    /// </summary>
    public static class DataSourceError
    {
      /// <summary>
      /// ConnectionString or RecordSource - error message when component cannot open DataSource.
      /// </summary>
      public static string ConnectionStringOrRecordSource
      {
        get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot open data source, please check ConnectionString and RecordSource properties."); }
      }

      /// <summary>
      /// ITypedList - error message when component cannot open DataSource.
      /// </summary>
      public static string ITypedListNotImplemented
      {
        get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot open data source, DataObject doesn't implement ITypedList interface."); }
      }
      /// <summary>
      /// RecordSource with no data - error message when component cannot open DataSource.
      /// </summary>
      public static string NoData
      {
        get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot open data source, DataObject doesn't contain data for the selected RecordSource."); }
      }
      /// <summary>
      /// Cannot open data source - unknown error.
      /// </summary>
      public static string CannotOpenDataSource
      {
        get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot open data source."); }
      }
    }
  }
}
