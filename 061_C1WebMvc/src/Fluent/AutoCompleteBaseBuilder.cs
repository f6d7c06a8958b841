namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents the builder for <see cref="AutoCompleteBase{T}"/> control.
    /// </summary>
    /// <typeparam name="T">Type of controls objects.</typeparam>
    /// <typeparam name="TControl">Type of the control to build.</typeparam>
    /// <typeparam name="TBuilder">Type of the builder.</typeparam>
    public abstract class AutoCompleteBaseBuilder<T, TControl, TBuilder> : ComboBoxBaseBuilder<T, TControl, TBuilder>
          where TControl : AutoCompleteBase<T>
          where TBuilder : AutoCompleteBaseBuilder<T, TControl, TBuilder>
    {    
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompleteBaseBuilder{T,TControl,TBuilder}"/> class.
        /// </summary>
        /// <param name="component">The extender.</param>
        protected AutoCompleteBaseBuilder(TControl component)
          : base(component)
        {
        }

        /// <summary>
        /// Sets the minimum number of characters a user must type before a search is performed.
        /// </summary>
        /// <param name="value">Minimum number of characters.</param>
        /// <returns>The builder.</returns>
        public virtual TBuilder MinLength(int value)
        {
            // The value is stored without validation, so zero or negative values reach the control
            // as given.
            this.Object.MinLength = value;
            // "as TBuilder" cannot yield null here, because the constraint makes every instance a
            // TBuilder.
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the maximum number of suggestions that will be displayed in the dropdown.
        /// </summary>
        /// <param name="value">Maximum number of suggestions.</param>
        /// <returns>The builder.</returns>
        public virtual TBuilder MaxItems(int value)
        {
            // The value is not range-checked.
            this.Object.MaxItems = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the time delay after the last keystroke before the text box is searched.
        /// </summary>
        /// <param name="value">The delay time.</param>
        /// <returns>The builder.</returns>
        public virtual TBuilder Delay(int value)
        {
            // The value is stored without conversion, so its unit is whatever the control expects.
            this.Object.Delay = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the css class to use to highlight the matching part of the suggestions.
        /// </summary>
        /// <param name="value">Css class name.</param>
        /// <returns>The builder.</returns>
        public virtual TBuilder CssMatch(string value)
        {
            this.Object.CssMatch = value;
            return this as TBuilder;
        }

        /// <summary>
        /// The client function used to populate the control with suggestion items.
        /// </summary>
        /// <param name="value">ItemsSourceFunction will be called when control needs the data.</param>
        /// <returns>The builder.</returns>
        public virtual TBuilder ItemsSourceFunction(string value)
        {
            // This is the name of a client function, stored as a string.
            this.Object.ItemsSourceFunction = value;
            return this as TBuilder;
        }

        /// <summary>
        /// The server action used to populate the control with suggestion items.
        /// </summary>
        /// <param name="value">If this property is set to "Clients" then this action will be called when control needs the data.</param>
        /// <returns>The builder.</returns>
        public virtual TBuilder ItemsSourceAction(string value)
        {
            // This is an action name or URL string, and it is not resolved here.
            this.Object.ItemsSourceAction = value;
            return this as TBuilder;
        }

        /// <summary>
        /// The path to the property of the items in the ItemsSource array that will be used to suggest items.
        /// </summary>
        /// <param name="value">The member path.</param>
        /// <returns>The builder.</returns>
        public virtual TBuilder SearchMemberPath(string value)
        {
            this.Object.SearchMemberPath = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets html name of control.
        /// </summary>
        /// <param name="value">The name.</param>
        /// <returns>The builder.</returns>
        public TBuilder Name(string value)
        {
            // Name is declared without virtual, so derived builders cannot override it.
            this.Object.Name = value;
            return this as TBuilder;
        }
    }
}
