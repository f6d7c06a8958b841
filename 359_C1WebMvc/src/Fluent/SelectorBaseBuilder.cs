using System;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a base builder class for <see cref="SelectorBase&lt;T&gt;"/>.
    /// </summary>
    public abstract class SelectorBaseBuilder<T, TControl, TBuilder> : ExtenderBuilder<TControl, TBuilder>
        where TBuilder : SelectorBaseBuilder<T, TControl, TBuilder>
        where TControl : SelectorBase<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectorBaseBuilder&lt;T,TControl,TBuilder&gt;"/> class.
        /// </summary>
        /// <param name="extender">The object to be configured.</param>
        public SelectorBaseBuilder(TControl extender)
            : base(extender)
        {
        }

        /// <summary>
        /// Sets the <see cref="SelectorBase&lt;T&gt;.Column"/> property
        /// that gets the column that users can check or un-check.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder Column(string value)
        {
            // The column name is stored as given. Nothing here checks it against the grid's
            // columns.
            this.Object.Column = value;
            // The as cast gives null if the concrete builder is not itself a TBuilder. Derived
            // builders must pass their own type as TBuilder.
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="SelectorBase&lt;T&gt;.ShowCheckAll"/> property
        /// that gets or sets a value indicating whether to display a check-all box wthin the column header.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public virtual TBuilder ShowCheckAll(bool value)
        {
            // Virtual, like the client-event setters below, so derived selector builders can
            // override them.
            this.Object.ShowCheckAll = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="SelectorBase&lt;T&gt;.OnClientColumnChanging"/> property
        /// that gets or sets the name of the JavaScript function executed before the Column changes.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public virtual TBuilder OnClientColumnChanging(string value)
        {
            // Only the function name is stored, as a string.
            this.Object.OnClientColumnChanging = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="SelectorBase&lt;T&gt;.OnClientColumnChanged"/> property
        /// that gets or sets the name of the client-side function that runs when the <see cref="SelectorBase&lt;T&gt;.Column"/> value has changed.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public virtual TBuilder OnClientColumnChanged(string value)
        {
            this.Object.OnClientColumnChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="SelectorBase&lt;T&gt;.OnClientItemChecked"/> property
        /// that gets or sets the name of the client-side function called when items are checked or unchecked.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public virtual TBuilder OnClientItemChecked(string value)
        {
            this.Object.OnClientItemChecked = value;
            return this as TBuilder;
        }
    }
}
