using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for a drop-down control with no item type; the self-referencing TBuilder parameter
    /// lets every setter return the most derived builder so chained calls keep the subclass's own
    /// methods in view.
    /// </summary>
    public abstract class DropDownBuilder<TControl, TBuilder> : FormInputBaseBuilder<TControl, TBuilder>
        where TControl : DropDown
        where TBuilder : DropDownBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Creates one <see cref="DropDownBuilder{TControl, TBuilder}"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        protected DropDownBuilder(TControl component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="DropDown.Text"/> property value.
        /// </summary>
        public TBuilder Text(string value)
        {
            // Each setter stores the value on the wrapped control and returns this cast to
            // TBuilder; the generic constraint guarantees the cast succeeds for any concrete
            // subclass, so the result is never null.
            Object.Text = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.Placeholder"/> property value.
        /// </summary>
        public TBuilder Placeholder(string value)
        {
            Object.Placeholder = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.IsDroppedDown"/> property value.
        /// </summary>
        public TBuilder IsDroppedDown(bool value)
        {
            Object.IsDroppedDown = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.ShowDropDownButton"/> property value.
        /// </summary>
        public TBuilder ShowDropDownButton(bool value)
        {
            Object.ShowDropDownButton = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.OnClientTextChanged"/> property value.
        /// </summary>
        public virtual TBuilder OnClientTextChanged(string value)
        {
            // Virtual so a derived builder can change how the text-changed handler is applied
            // while still returning its own type.
            Object.OnClientTextChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.OnClientIsDroppedDownChanged"/> property value.
        /// </summary>
        public TBuilder OnClientIsDroppedDownChanged(string value)
        {
            Object.OnClientIsDroppedDownChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.OnClientIsDroppedDownChanging"/> property value.
        /// </summary>
        public TBuilder OnClientIsDroppedDownChanging(string value)
        {
            Object.OnClientIsDroppedDownChanging = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.AutoExpandSelection"/> property value.
        /// </summary>
        public TBuilder AutoExpandSelection(bool value)
        {
            Object.AutoExpandSelection = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.DropDownCssClass"/> property value.
        /// </summary>
        public TBuilder DropDownCssClass(string value)
        {
            Object.DropDownCssClass = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.IsRequired"/> property value.
        /// </summary>
        public virtual TBuilder IsRequired(bool value)
        {
            // Virtual so date inputs can redirect the flag through the DropDown base, as
            // InputDateBaseBuilder does.
            Object.IsRequired = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.IsAnimated"/> property value.
        /// </summary>
        public TBuilder IsAnimated(bool value)
        {
            Object.IsAnimated = value;
            return this as TBuilder;
        }



        /// <summary>
        /// Sets the <see cref="DropDown.IsReadOnly"/> property value.
        /// </summary>
        public TBuilder IsReadOnly(bool value)
        {
            Object.IsReadOnly = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.InputType"/> property value.
        /// </summary>
        public TBuilder InputType(string value)
        {
            Object.InputType = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown.ClickAction"/> property value.
        /// </summary>
        public TBuilder ClickAction(ClickAction value)
        {
            Object.ClickAction = value;
            return this as TBuilder;
        }
    }

    /// <summary>
    /// Item-bound counterpart of the builder above; it inherits from ItemsBoundControlBuilder
    /// rather than FormInputBaseBuilder, so the setters are repeated here instead of shared.
    /// </summary>
    public abstract class DropDownBuilder<T, TControl, TBuilder> : ItemsBoundControlBuilder<T, TControl, TBuilder>
        where TControl : DropDown<T>
        where TBuilder : DropDownBuilder<T, TControl, TBuilder>
    {
        /// <summary>
        /// Creates one <see cref="DropDownBuilder{T, TControl, TBuilder}"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        protected DropDownBuilder(TControl component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="DropDown{T}.Text"/> property value.
        /// </summary>
        public virtual TBuilder Text(string value)
        {
            // Virtual, unlike the non-generic version, so item-bound subclasses can override text
            // handling and keep returning their own builder type.
            Object.Text = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown{T}.Placeholder"/> property value.
        /// </summary>
        public TBuilder Placeholder(string value)
        {
            Object.Placeholder = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown{T}.IsDroppedDown"/> property value.
        /// </summary>
        public TBuilder IsDroppedDown(bool value)
        {
            Object.IsDroppedDown = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown{T}.ShowDropDownButton"/> property value.
        /// </summary>
        public virtual TBuilder ShowDropDownButton(bool value)
        {
            // Virtual here so item-bound subclasses can override the button setting.
            Object.ShowDropDownButton = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown{T}.OnClientTextChanged"/> property value.
        /// </summary>
        public virtual TBuilder OnClientTextChanged(string value)
        {
            Object.OnClientTextChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown{T}.OnClientIsDroppedDownChanged"/> property value.
        /// </summary>
        public TBuilder OnClientIsDroppedDownChanged(string value)
        {
            Object.OnClientIsDroppedDownChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown{T}.OnClientIsDroppedDownChanging"/> property value.
        /// </summary>
        public TBuilder OnClientIsDroppedDownChanging(string value)
        {
            Object.OnClientIsDroppedDownChanging = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown{T}.AutoExpandSelection"/> property value.
        /// </summary>
        public virtual TBuilder AutoExpandSelection(bool value)
        {
            // Virtual so a subclass can change how selection expansion is applied.
            Object.AutoExpandSelection = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown{T}.DropDownCssClass"/> property value.
        /// </summary>
        public TBuilder DropDownCssClass(string value)
        {
            Object.DropDownCssClass = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown{T}.IsReadOnly"/> property value.
        /// </summary>
        public TBuilder IsReadOnly(bool value)
        {
            Object.IsReadOnly = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown{T}.IsRequired"/> property value.
        /// </summary>
        public virtual TBuilder IsRequired(bool value)
        {
            Object.IsRequired = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown{T}.IsAnimated"/> property value.
        /// </summary>
        public TBuilder IsAnimated(bool value)
        {
            Object.IsAnimated = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown{T}.InputType"/> property value.
        /// </summary>
        public TBuilder InputType(string value)
        {
            Object.InputType = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown{T}.ClickAction"/> property value.
        /// </summary>
        public TBuilder ClickAction(ClickAction value)
        {
            Object.ClickAction = value;
            return this as TBuilder;
        }
    }
}
