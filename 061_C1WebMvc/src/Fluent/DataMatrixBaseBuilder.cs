namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents the builder for <see cref="DataMatrixBase"/> control.
    /// </summary>
    /// <typeparam name="TControl">Type of the control to build.</typeparam>
    /// <typeparam name="TBuilder">Type of the builder.</typeparam>
    public abstract class DataMatrixBaseBuilder<TControl, TBuilder> : BarcodeBaseBuilder<TControl, TBuilder>
          where TControl : DataMatrixBase
          where TBuilder : DataMatrixBaseBuilder<TControl, TBuilder>
    {
      /// <summary>
      /// Initializes a new instance of the <see cref="DataMatrixBaseBuilder{TControl, TBuilder}" /> class.
      /// </summary>
      /// <param name="component">The component.</param>
      protected DataMatrixBaseBuilder(TControl component)
        : base(component)
      {
      }
    }
}
