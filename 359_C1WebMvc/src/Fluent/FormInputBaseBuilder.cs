namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for FormInput related control.
    /// </summary>
    /// <typeparam name="TControl">Type of component.</typeparam>
    /// <typeparam name="TBuilder">Type of components builder.</typeparam>
    public abstract class FormInputBaseBuilder<TControl, TBuilder> :
        InputBaseBuilder<TControl, TBuilder>
        where TControl : FormInputBase
        where TBuilder : FormInputBaseBuilder<TControl, TBuilder>
    {
        /// <summary>Sets the name attribute of the input control.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public TBuilder Name(string value)
        {
            // The generic constraint means this cast returns the derived builder when TBuilder is
            // the class that derives from this one.
            this.Object.Name = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormInputBaseBuilder{TControl, TBuilder}"/> class.
        /// </summary>
        /// <param name="component">Component to build.</param>
        protected FormInputBaseBuilder(TControl component)
            : base(component)
        {
        }
    }
}
