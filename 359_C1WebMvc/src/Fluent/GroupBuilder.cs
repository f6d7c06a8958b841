namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for Group.
  /// </summary>
  /// <typeparam name="TControl">The type of the underlying control.</typeparam>
  /// <typeparam name="TBuilder">The type of the builder.</typeparam>
  public abstract class GroupBuilder<TControl,TBuilder>
		: BaseBuilder<TControl,TBuilder>
    where TControl : Group
    where TBuilder : GroupBuilder<TControl,TBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the GroupBuilder class.
		/// </summary>
    /// <param name="obj">Underlying Group object.</param>
    protected GroupBuilder(TControl obj) : base(obj)
    {
    }

  }
}
