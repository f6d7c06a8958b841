namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for HeaderTemplateCell.
  /// </summary>
  public class HeaderTemplateCellBuilder
		: BaseBuilder<HeaderTemplateCell,HeaderTemplateCellBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the HeaderTemplateCellBuilder class.
		/// </summary>
    /// <param name="obj">Underlying HeaderTemplateCell object.</param>
    public HeaderTemplateCellBuilder(HeaderTemplateCell obj) : base(obj)
    {
    }

  }
}
