using System;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides a base class for fluent builders of the <see cref="DropDown{T}"/> class.
    /// </summary>
    /// <typeparam name="T">The type of the source data.</typeparam>
    /// <typeparam name="TControl">The type of the HTML component of the fluent builder.</typeparam>
    /// <typeparam name="TBuilder">The type of the fluent builder used to configure the component.</typeparam>
#if ASPNETCORE
    public abstract class DropDownBuilder<T, TControl, TBuilder> : C1.Web.Mvc.Fluent.ItemsBoundControlBuilder<T, TControl, TBuilder>
#else
    public abstract class DropDownBuilder<T, TControl, TBuilder> : C1.Web.Mvc.Fluent.ItemsBoundControlBuilder<T, TControl, TBuilder>
#endif
        where TControl : DropDown<T>
        where TBuilder : DropDownBuilder<T, TControl, TBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DropDownBuilder&lt;T, TControl, TBuilder&gt;"/> class.
        /// </summary>
        /// <param name="component">The HTML component to build.</param>
        protected DropDownBuilder(TControl component)
            : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="DropDown.Text"/> property.
        /// </summary>
        /// <param name="value">The text to show in the textbox.</param>
        /// <returns>Current builder.</returns>
        public virtual TBuilder Text(string value)
        {
            Object.Text = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.Placeholder"/> property.
        /// </summary>
        /// <param name="value">The text that suggests what sort of input the textbox expects. 
        /// Typically the placeholder is displayed in the textbox when the textbox is empty and does not have focus.</param>
        /// <returns>Current builder.</returns>
        public TBuilder Placeholder(string value)
        {
            Object.Placeholder = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.IsDroppedDown"/> property.
        /// </summary>
        /// <param name="value">The open state of the control.</param>
        /// <returns>Current builder.</returns>
        public TBuilder IsDroppedDown(bool value)
        {
            Object.IsDroppedDown = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.ShowDropDownButton"/> property.
        /// </summary>
        /// <param name="value">The value indicating whether to show a drop-down button next to the input control.</param>
        /// <returns>Current builder.</returns>
        public virtual TBuilder ShowDropDownButton(bool value)
        {
            Object.ShowDropDownButton = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Editor.OnClientTextChanged"/> property.
        /// </summary>
        /// <param name="value">A name of client event that occurs when the text in the editable control has changed.</param>
        /// <returns>Current builder.</returns>
        public virtual TBuilder OnClientTextChanged(string value)
        {
            Object.OnClientTextChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.OnClientIsDroppedDownChanged"/> property.
        /// </summary>
        /// <param name="value">A name of the client event that occurs after the value of IsDroppedDown has changed.</param>
        /// <returns>Current builder.</returns>
        public TBuilder OnClientIsDroppedDownChanged(string value)
        {
            Object.OnClientIsDroppedDownChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.OnClientIsDroppedDownChanging"/> property.
        /// </summary>
        /// <param name="value">A name of the client event that occurs before the value of IsDroppedDown property changes.</param>
        /// <returns>Current builder.</returns>
        public TBuilder OnClientIsDroppedDownChanging(string value)
        {
            Object.OnClientIsDroppedDownChanging = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Editor.AutoExpandSelection"/> property.
        /// </summary>
        /// <param name="value">The value indicating whether to expand the selection to the entire word or entire string 
        /// when the drop-down list is displayed.</param>
        /// <returns>Current builder.</returns>
        public virtual TBuilder AutoExpandSelection(bool value)
        {
            Object.AutoExpandSelection = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.DropDownCssClass"/> property.
        /// </summary>
        /// <param name="value">The CSS class to be added to the wijsuperpanel widget.</param>
        /// <returns>Current builder.</returns>
        public TBuilder DropDownCssClass(string value)
        {
            Object.DropDownCssClass = value;
            return this as TBuilder;
        }


        /// <summary>
        /// Sets the <see cref="Editor.IsReadOnly"/> property.
        /// </summary>
        /// <param name="value">The value indicating whether the textbox is read-only.</param>
        /// <returns>Current builder.</returns>
        public TBuilder IsReadOnly(bool value)
        {
            Object.IsReadOnly = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Editor.IsRequired"/> property.
        /// </summary>
        /// <param name="value">The value indicating whether the IsDroppedDown is required.</param>
        /// <returns>Current builder.</returns>
        public virtual TBuilder IsRequired(bool value)
        {
            Object.IsRequired = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.IsAnimated"/> property.
        /// </summary>
        /// <param name="value">The value indicating whether to show an animation when opening and closing the drop-down control.</param>
        /// <returns>Current builder.</returns>
        public TBuilder IsAnimated(bool value)
        {
            Object.IsAnimated = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Editor.InputType"/> property.
        /// </summary>
        /// <param name="value">The value of the HTML5 input type attribute to allow browsers to apply the correct input validation and representation depending on the data type.</param>
        /// <returns>Current builder.</returns>
        public TBuilder InputType(string value)
        {
            Object.InputType = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Editor.ClickAction"/> property.
        /// </summary>
        /// <param name="value">The action to perform when the mouse clicks in the editor.</param>
        /// <returns>Current builder.</returns>
        public TBuilder ClickAction(ClickAction value)
        {
            Object.ClickAction = value;
            return this as TBuilder;
        }

    }
}
