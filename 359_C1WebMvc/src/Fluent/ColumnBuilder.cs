namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for Column.
  /// </summary>
  public class ColumnBuilder
		: ColumnBaseBuilder<Column,ColumnBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the ColumnBuilder class.
		/// </summary>
    /// <param name="obj">Underlying Column object.</param>
    public ColumnBuilder(Column obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "Column.AllowDragging"/> and returns self instance.
    /// </summary>
    public override ColumnBuilder AllowDragging(bool value)
    {
      // This override changes only the return type to ColumnBuilder, which keeps chained calls
      // typed to the concrete builder.
      Object.AllowDragging = value;
      return this;
    }
  }
}
