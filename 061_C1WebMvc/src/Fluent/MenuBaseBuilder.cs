using System;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends <see cref="MenuBase{T}"/> and allows to set its members.
    /// </summary>
    /// <typeparam name="T">Type of item in the listbox.</typeparam>
    /// <typeparam name="TControl">Type of <see cref="MenuBase{T}"/>.</typeparam>
    /// <typeparam name="TBuilder">Type of builder.</typeparam>
    public abstract class MenuBaseBuilder<T, TControl, TBuilder> : ComboBoxBaseBuilder<T, TControl, TBuilder>
        where TControl : MenuBase<T>
        where TBuilder : MenuBaseBuilder<T, TControl, TBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MenuBaseBuilder{T, TControl, TBuilder}"/> class.
        /// </summary>
        /// <param name="component">The component to be extended.</param>
        protected MenuBaseBuilder(TControl component) : base(component)
        {
        }

        /// <summary>
        /// <para>Sets the <see cref="MenuBase{T}.Header"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder Header(string value)
        {
            // Members here apply to every menu builder; the cast returns the concrete menu
            // builder, so chained calls keep its members.
            Object.Header = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Defines a child command for the <see cref="MenuBase{T}.Command"/> property.</para>
        /// </summary>
        /// <param name="build">
        /// <para>Builder for a child element <see cref="MenuCommand"/>.</para>
        /// </param>
        /// <returns>Current builder.</returns>
        public TBuilder Command(Action<MenuCommandBuilder> build) {
            // The builder wraps the menu's existing Command object, and build runs at once; a null
            // build throws NullReferenceException.
            build(new MenuCommandBuilder(Object.Command));
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="MenuBase{T}.CommandPath"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder CommandPath(string value)
        {
            // CommandPath and CommandParameterPath are item property names stored as strings,
            // separate from the Command set above; this builder does not reconcile them.
            Object.CommandPath = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="MenuBase{T}.CommandParameterPath"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder CommandParameterPath(string value)
        {
            Object.CommandParameterPath = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="MenuBase{T}.OnClientItemClicked"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value that specifies the name of a JavaScript function that's called when the selected item changes.</para>
        /// </param>
        public TBuilder OnClientItemClicked(string value)
        {
            Object.OnClientItemClicked = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="MenuBase{T}.Owner"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder Owner(string value)
        {
            // Owner is a string stored as given; nothing here checks that it matches an element.
            Object.Owner = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="MenuBase{T}.IsButton"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder IsButton(bool value)
        {
            // IsButton, OpenOnHover and CloseOnLeave are independent flags; each call writes only
            // its own.
            Object.IsButton = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="MenuBase{T}.OpenOnHover"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder OpenOnHover(bool value)
        {
            Object.OpenOnHover = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="MenuBase{T}.SubItemsPath"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder SubItemsPath(string value)
        {
            // SubItemsPath is stored as a property name; nothing here checks it against T.
            Object.SubItemsPath = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="MenuBase{T}.CloseOnLeave"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder CloseOnLeave(bool value)
        {
            Object.CloseOnLeave = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="MenuBase{T}.HeaderPath"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value that specifies HeaderPath property of menu.</para>
        /// </param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override TBuilder HeaderPath(string value)
        {
            // The override adds only EditorBrowsable Never, hiding this member from IntelliSense
            // on menu builders; its behavior is exactly the base implementation.
            return base.HeaderPath(value);
        }

        /// <summary>
        /// <para>Sets the <see cref="MenuBase{T}.AutoExpandSelection"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override TBuilder AutoExpandSelection(bool value)
        {
            // As with HeaderPath, the member is hidden from IntelliSense, and its behavior is
            // unchanged from the base.
            return base.AutoExpandSelection(value);
        }

    }
}
