namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for AccordionPane.
  /// </summary>
  public class AccordionPaneBuilder
		: BaseBuilder<AccordionPane,AccordionPaneBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the AccordionPaneBuilder class.
		/// </summary>
    /// <param name="obj">Underlying AccordionPane object.</param>
    public AccordionPaneBuilder(AccordionPane obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "AccordionPane.Header"/> and returns self instance.
    /// </summary>
    public AccordionPaneBuilder Header(string value)
    {
      // Header and content are stored as raw strings; this builder does no encoding, so escaping
      // is up to whatever renders them.
      Object.Header = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "AccordionPane.Content"/> and returns self instance.
    /// </summary>
    public AccordionPaneBuilder Content(string value)
    {
      Object.Content = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "AccordionPane.IsDisabled"/> and returns self instance.
    /// </summary>
    public AccordionPaneBuilder IsDisabled(bool value)
    {
      // Each flag is stored independently; combining disabled, hidden and collapsed is not checked
      // here.
      Object.IsDisabled = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "AccordionPane.IsVisible"/> and returns self instance.
    /// </summary>
    public AccordionPaneBuilder IsVisible(bool value)
    {
      Object.IsVisible = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "AccordionPane.IsCollapsed"/> and returns self instance.
    /// </summary>
    public AccordionPaneBuilder IsCollapsed(bool value)
    {
      Object.IsCollapsed = value;
      return this;
    }
  }
}
