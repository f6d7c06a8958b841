namespace C1.Web.Mvc.Fluent
{
    using System.Collections.Generic;


    /// <summary>
    /// Represents the base class for controls builders.
    /// </summary>
    /// <typeparam name="TControl">Type of the control to configure.</typeparam>
    /// <typeparam name="TBuilder">Type of the builder.</typeparam>
    public abstract class ControlBuilder<TControl, TBuilder> : ComponentBuilder<TControl, TBuilder>
        where TControl : Control
        where TBuilder : ControlBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Sets a css class for an html container of the control.
        /// </summary>
        /// <param name="value">Css class name.</param>
        /// <returns>The builder.</returns>
        public TBuilder CssClass(string value)
        {
            this.Object.CssClass = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the width of an html container.
        /// </summary>
        /// <param name="value">The width.</param>
        /// <returns>The builder.</returns>
        public TBuilder Width(string value)
        {
            this.Object.Width = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Control.Height"/>.
        /// </summary>
        /// <param name="value">The height.</param>
        /// <returns>The builder.</returns>
        public TBuilder Height(string value)
        {
          this.Object.Height = value;
          return this as TBuilder;
        }
       
        /// <summary>
        /// Sets the browser's focus.
        /// </summary>
        /// <param name="value">The client callback to call when control is focused.</param>
        /// <returns>The builder.</returns>
        public TBuilder OnClientGotFocus(string value)
        {
            this.Object.OnClientGotFocus = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the loss of the browser's focus.
        /// </summary>
        /// <param name="value">The client callback to raise when control has lost the focus.</param>
        /// <returns>The builder.</returns>
        public TBuilder OnClientLostFocus(string value)
        {
            this.Object.OnClientLostFocus = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the HtmlAttribute.Disabled. Specifies whether content of this control should be disabled.
        /// </summary>
        /// <param name="value">Control disabled.</param>
        /// <returns>Builder object.</returns>
        public TBuilder IsDisabled(bool value)
        {
            this.Object.IsDisabled = value;
            return this as TBuilder;
        }
        ///<hide/>
        [System.Obsolete("Deprecated: use IsDisabled instead to avoid confusion with 'disabled' HTML attribute.")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public TBuilder Disabled(bool value)
        {
            this.Object.Disabled = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the name of client callback that raises when control is refreshed.
        /// </summary>
        /// <param name="value">The name of client callback that raises when control is refreshed.</param>
        /// <returns>The builder.</returns>
        public TBuilder OnClientRefreshed(string value)
        {
            this.Object.OnClientRefreshed = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the name of client callback that raises when control is refreshing.
        /// </summary>
        /// <param name="value">The name of client callback that raises when control is refreshing.</param>
        /// <returns>The builder.</returns>
        public TBuilder OnClientRefreshing(string value)
        {
            this.Object.OnClientRefreshing = value;
            return this as TBuilder;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ControlBuilder{TControl,TBuilder}"/> class.
        /// </summary>
        /// <param name="control">The control.</param>
        protected ControlBuilder(TControl control)
            : base(control)
        {
        }

        /// <summary>
        /// Adds html attribute to html content of the control.
        /// </summary>
        /// <param name="key">Name of html attribute.</param>
        /// <param name="value">Value of html attribute.</param>
        /// <returns>The builder.</returns>
        public TBuilder HtmlAttribute(string key, string value)
        {
            // The indexer overwrites any earlier value for the same key.
            this.Object.HtmlAttributes[key] = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Adds html attributes to html content of the control.
        /// </summary>
        /// <param name="attributes">The collection of names and values of html attributes.</param>
        /// <returns>The builder.</returns>
        public TBuilder HtmlAttributes(object attributes)
        {
            // AnonymousObjectToHtmlAttributes turns underscores in property names into hyphens, so
            // data_id becomes data-id.
            return this.HtmlAttributes((IDictionary<string, object>)System.Web.Mvc.HtmlHelper.AnonymousObjectToHtmlAttributes(attributes));
        }

        /// <summary>
        /// Adds html attributes to html content of the control.
        /// </summary>
        /// <param name="attributes">The collection of names and values of html attributes.</param>
        /// <returns>The builder.</returns>
        public TBuilder HtmlAttributes(IDictionary<string, object> attributes)
        {
            // A null dictionary throws here.
            foreach (var attribute in attributes)
            {
                // Later keys overwrite earlier ones, and each value other than null is converted with ToString.
                this.Object.HtmlAttributes[attribute.Key] = attribute.Value == null ? null : attribute.Value.ToString();
            }

            return this as TBuilder;
        }

        /// <summary>
        /// Adds css style to html content of the control.
        /// </summary>
        /// <param name="key">Name of css style.</param>
        /// <param name="value">Value of css style.</param>
        /// <returns>The builder.</returns>
        public TBuilder CssStyle(string key, string value)
        {
            // An existing style with the same key is replaced.
            this.Object.CssStyles[key] = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Adds css styles to html content of the control.
        /// </summary>
        /// <param name="styles">The collection of names and values of css styles.</param>
        /// <returns>The builder.</returns>
        public TBuilder CssStyles(IDictionary<string, string> styles)
        {
            foreach (var style in styles)
            {
                // Later entries overwrite styles set earlier.
                this.Object.CssStyles[style.Key] = style.Value;
            }

            return this as TBuilder;
        }

        /// <summary>
        /// Adds declaritive template binding.
        /// </summary>
        public TBuilder TemplateBind(string propertyName, string boundName)
        {
            // This uses Add rather than the indexer; whether a repeated propertyName is allowed
            // depends on the TemplateBindings collection.
            this.Object.TemplateBindings.Add(propertyName, boundName);
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the width of the control.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <returns>The control builder.</returns>
        public TBuilder Width(int width)
        {
            // An integer width becomes pixels, so 200 becomes "200px".
            return this.Width(width + "px");
        }

        /// <summary>
        /// Sets the height of the control.
        /// </summary>
        /// <param name="height">The height.</param>
        /// <returns>The control builder.</returns>
        public TBuilder Height(int height)
        {
            // An integer height becomes pixels, so 50 becomes "50px".
            return this.Height(height + "px");
        }

        /// <summary>
        /// Make control render inside of <![CDATA[<t></t>]]> tag.
        /// </summary>
        /// <returns>The control builder.</returns>
        public TBuilder ToTemplate()
        {
            // This is one-way: the builder offers no call to clear IsTemplate.
            this.Object.IsTemplate = true;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets id for a control on the view. This id could be used as control variable on client side.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The control builder.</returns>
        public virtual TBuilder Id(string id)
        {
            // The id is stored as given.
            this.Object.Id = id;
            return this as TBuilder;
        }
    }
}
