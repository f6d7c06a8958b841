namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for SortDescription.
  /// </summary>
  public class SortDescriptionBuilder
		: BaseBuilder<SortDescription,SortDescriptionBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the SortDescriptionBuilder class.
		/// </summary>
    /// <param name="obj">Underlying SortDescription object.</param>
    public SortDescriptionBuilder(SortDescription obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "SortDescription.Ascending"/> and returns self instance.
    /// </summary>
    public SortDescriptionBuilder Ascending(bool value)
    {
      // Ascending and Property are independent; a sort with no property name is not rejected here.
      Object.Ascending = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "SortDescription.Property"/> and returns self instance.
    /// </summary>
    public SortDescriptionBuilder Property(string value)
    {
      Object.Property = value;
      return this;
    }
  }
}
