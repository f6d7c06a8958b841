#nullable enable
#pragma warning disable CS0419

#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
  /// <summary>
  /// Class <c>CustomScriptContext</c> implements a context that can be used to extend script functionality.
  /// </summary>
  internal class CustomScriptContext : ReportScriptContextBase
  {
    #region Fields
    /// <summary>
    /// Report context that is asked whenever the custom context has no answer.
    /// </summary>
    private ReportScriptContext _reportScriptContext;
    /// <summary>
    /// May be null; GetObjectByName checks before using it.
    /// </summary>
    private IReportScriptContext _context;
    #endregion

    #region Constructors

    /// <summary>
    /// Creates an instance of the <see cref="CustomScriptContext"/>.
    /// </summary>
    /// <param name="reportScriptContext">Report script context.</param>
    /// <param name="context">Custom context implementation.</param>
    public CustomScriptContext(ReportScriptContext reportScriptContext, IReportScriptContext context) : base()
    {
      _reportScriptContext = reportScriptContext;
      _context = context;
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Gets a value in the context by name.
    /// </summary>
    /// <param name="name">Name to find.</param>
    /// <returns>The value found.</returns>
    public override object? GetObjectByName(string name)
    {
      // The custom context wins only when it defines the name and returns a non-null value; a null
      // from it falls back to the report context.
      if (_context != null && _context.IsNameDefined(name))
      {
        var value = _context.GetObjectByName(name);
        if (value != null)
          return value;
      }
      return _reportScriptContext.GetObjectByName(name);
    }

    /// <summary>
    /// Gets the report for which script is executing.
    /// </summary>
    public override BraneLia Report
    {
      get
      {
        return _reportScriptContext.Report;
      }
    }
    #endregion Public methods
  }
}
