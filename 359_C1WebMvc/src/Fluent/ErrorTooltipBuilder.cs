using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for ErrorTooltip.
  /// </summary>
  public class ErrorTooltipBuilder
		: TooltipBaseBuilder<ErrorTooltip,ErrorTooltipBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the ErrorTooltipBuilder class.
		/// </summary>
    /// <param name="obj">Underlying ErrorTooltip object.</param>
    public ErrorTooltipBuilder(ErrorTooltip obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "ErrorTooltip.IsContentHtml"/> and returns self instance.
    /// </summary>
    public ErrorTooltipBuilder IsContentHtml(bool value)
    {
      // This flag decides whether tooltip content is treated as HTML; the content itself is not
      // sanitised here.
      Object.IsContentHtml = value;
      return this;
    }
  }
}
