namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for ColumnFilter.
  /// </summary>
  public class ColumnFilterBuilder
		: BaseBuilder<ColumnFilter,ColumnFilterBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the ColumnFilterBuilder class.
		/// </summary>
    /// <param name="obj">Underlying ColumnFilter object.</param>
    public ColumnFilterBuilder(ColumnFilter obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "ColumnFilter.Column"/> and returns self instance.
    /// </summary>
    public ColumnFilterBuilder Column(string value)
    {
      Object.Column = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ColumnFilter.FilterType"/> and returns self instance.
    /// </summary>
    public ColumnFilterBuilder FilterType(FilterType? value)
    {
      // The filter type is nullable, so passing null clears any explicit choice.
      Object.FilterType = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ColumnFilter.ValueFilter"/> and returns self instance.
    /// </summary>
    public ColumnFilterBuilder ValueFilter(System.Action<ValueFilterBuilder> build)
    {
      // The callback edits the filter's existing value-filter object in place rather than creating
      // a new one.
      build(new ValueFilterBuilder(Object.ValueFilter));
      return this;
    }
  }
}
