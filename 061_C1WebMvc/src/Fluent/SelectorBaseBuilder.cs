using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder for the <see cref="SelectorBase{T}"/> control.
    /// </summary>
    /// <typeparam name="T">Specifies the type of data bound to the <see cref="SelectorBase{T}"/>.</typeparam>
    /// <typeparam name="TControl">Specifies the type of instance to be created by this builder.</typeparam>
    /// <typeparam name="TBuilder">Specifies the type of this builder.</typeparam>
    public abstract class SelectorBaseBuilder<T, TControl, TBuilder>
        : ExtenderBuilder<TControl, TBuilder>
        where TBuilder : SelectorBaseBuilder<T, TControl, TBuilder>
        where TControl : SelectorBase<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectorBaseBuilder{T, TControl, TBuilder}"/> class.
        /// </summary>
        /// <param name="extender"><see cref="SelectorBase<T>"/> extender.</param>
        public SelectorBaseBuilder(TControl extender) : base(extender)
        {
        }

        /// <summary>
        /// Column for in Flexgrid.
        /// </summary>
        public TBuilder Column(string value)
        {
            // The value is stored as given; null or an empty string is not rejected here.
            Object.Column = value;
            // Returning this as TBuilder keeps the chain typed as the derived builder, so calls
            // after this one still see BooleanCheckerBuilder or SelectorBuilder members.
            return this as TBuilder;
        }

        /// <summary>
        /// Show or hide the select all option.
        /// </summary>
        public virtual TBuilder ShowCheckAll(bool value)
        {
            Object.ShowCheckAll = value;
            return this as TBuilder;
        }

        /// <summary>
        /// OnClientColumnChanging.
        /// </summary>
        public virtual TBuilder OnClientColumnChanging(string value)
        {
            // The OnClient values are stored as plain strings with no checking in this builder; a
            // wrong name is not caught here.
            Object.OnClientColumnChanging = value;
            return this as TBuilder;
        }

        /// <summary>
        /// OnClientColumnChanged.
        /// </summary>
        public virtual TBuilder OnClientColumnChanged(string value)
        {
            Object.OnClientColumnChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// OnClientItemChecked.
        /// </summary>
        public virtual TBuilder OnClientItemChecked(string value)
        {
            Object.OnClientItemChecked = value;
            return this as TBuilder;
        }
    }
}
