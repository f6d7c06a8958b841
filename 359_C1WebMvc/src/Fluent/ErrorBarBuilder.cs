using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for ErrorBar.
  /// </summary>
  public class ErrorBarBuilder<T>
		: ExtraSeriesBuilder<T,ErrorBar<T>,ErrorBarBuilder<T>>
  	
  {
		/// <summary>
		/// Initializes an instance of the ErrorBarBuilder class.
		/// </summary>
    /// <param name="obj">Underlying ErrorBar object.</param>
    public ErrorBarBuilder(ErrorBar<T> obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "ErrorBar.Direction"/> and returns self instance.
    /// </summary>
    public ErrorBarBuilder<T> Direction(ErrorBarDirection value)
    {
      // Direction, amount and value are stored independently; what Value means depends on the
      // ErrorAmount setting.
      Object.Direction = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ErrorBar.ErrorAmount"/> and returns self instance.
    /// </summary>
    public ErrorBarBuilder<T> ErrorAmount(ErrorAmount value)
    {
      Object.ErrorAmount = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ErrorBar.ErrorBarStyle"/> and returns self instance.
    /// </summary>
    public ErrorBarBuilder<T> ErrorBarStyle(System.Action<SVGStyleBuilder> build)
    {
      // The callback edits the error bar's existing style object in place.
      build(new SVGStyleBuilder(Object.ErrorBarStyle));
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ErrorBar.Value"/> and returns self instance.
    /// </summary>
    public ErrorBarBuilder<T> Value(object value)
    {
      Object.Value = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ErrorBar.EndStyle"/> and returns self instance.
    /// </summary>
    public ErrorBarBuilder<T> EndStyle(ErrorBarEndStyle value)
    {
      Object.EndStyle = value;
      return this;
    }
  }
}
