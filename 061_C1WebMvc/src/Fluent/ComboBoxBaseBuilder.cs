namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents the builder for <see cref="ComboBoxBase{T}"/> control.
    /// </summary>
    /// <typeparam name="T">Type of controls objects.</typeparam>
    /// <typeparam name="TControl">Type of the control to build.</typeparam>
    /// <typeparam name="TBuilder">Type of the builder.</typeparam>
    public abstract class ComboBoxBaseBuilder<T, TControl, TBuilder> : DropDownBuilder<T, TControl, TBuilder>
          where TControl : ComboBoxBase<T>
          where TBuilder : ComboBoxBaseBuilder<T, TControl, TBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxBaseBuilder{T,TControl,TBuilder}"/> class.
        /// </summary>
        /// <param name="component">The extender.</param>
        protected ComboBoxBaseBuilder(TControl component)
          : base(component)
        {
        }

        /// <summary>
        /// Sets the path to a property to display.
        /// </summary>
        /// <param name="value">The display member path.</param>
        /// <returns>The builder.</returns>
        public TBuilder DisplayMemberPath(string value)
        {
            // DisplayMemberPath is declared without virtual, unlike SelectedValuePath.
            this.Object.DisplayMemberPath = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets a path for the property used to get the value of selected item.
        /// </summary>
        /// <param name="value">The selected value path.</param>
        /// <returns>The builder.</returns>
        public virtual TBuilder SelectedValuePath(string value)
        {
            this.Object.SelectedValuePath = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets whether render items content as an HTML.
        /// </summary>
        /// <param name="value">Set it to true for rendering content as html.</param>
        /// <returns>The builder.</returns>
        public virtual TBuilder IsContentHtml(bool value)
        {
            this.Object.IsContentHtml = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the client function to call when drop down items are displayed.
        /// </summary>
        /// <param name="value">Function to call when content is formatting.</param>
        /// <returns>The builder.</returns>
        public TBuilder ItemFormatter(string value)
        {
            this.Object.ItemFormatter = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the currently selected item index.
        /// </summary>
        /// <param name="value">The index of the selected item.</param>
        /// <returns>The builder.</returns>
        public virtual TBuilder SelectedIndex(int value)
        {
            // The index is stored without a range check; how it relates to SelectedItem and
            // SelectedValue is left to the control.
            this.Object.SelectedIndex = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the selected item.
        /// </summary>
        /// <param name="value">The selected item.</param>
        /// <returns>The builder.</returns>
        public virtual TBuilder SelectedItem(T value)
        {
            // The item is stored by reference when T is a reference type.
            this.Object.SelectedItem = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of selected item.
        /// </summary>
        /// <param name="value">The value of selected item.</param>
        /// <returns>The builder.</returns>
        public virtual TBuilder SelectedValue(object value)
        {
            // The value is boxed to object, and its type is not checked against the items.
            this.Object.SelectedValue = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets whether control is editable.
        /// </summary>
        /// <param name="value">If set to true, the control becomes editable.</param>
        /// <returns>The builder.</returns>
        public virtual TBuilder IsEditable(bool value)
        {
            this.Object.IsEditable = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets a height for the drop-down part of the control.
        /// </summary>
        /// <param name="value">MaxDropDownHeight value.</param>
        /// <returns>The builder.</returns>
        public TBuilder MaxDropDownHeight(double value)
        {
            // The value is a double and is not validated.
            this.Object.MaxDropDownHeight = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the maximum width of the drop-down portion of the control (in pixels).
        /// </summary>
        /// <param name="value">The maximum width of the drop-down portion of the control.</param>
        /// <returns>The builder.</returns>
        public TBuilder MaxDropDownWidth(double value)
        {
            this.Object.MaxDropDownWidth = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the id of custom item template.
        /// </summary>
        /// <param name="value">Template id.</param>
        /// <returns>The builder.</returns>
        public TBuilder ItemTemplateId(string value)
        {
            // This sets the template id; ItemTemplateContent sets the inline template text
            // separately.
            this.Object.ItemTemplateId = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets OnClientSelectedIndexChanged client callback.
        /// </summary>
        /// <param name="value">Client callback name.</param>
        /// <returns>The builder.</returns>
        public virtual TBuilder OnClientSelectedIndexChanged(string value)
        {
            this.Object.OnClientSelectedIndexChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the content of custom item template.
        /// </summary>
        /// <param name="value">The content of item template.</param>
        /// <returns>The builder.</returns>
        public TBuilder ItemTemplateContent(string value)
        {
            // The markup string is stored as given.
            this.Object.ItemTemplateContent = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the path to a property to display in drop down list.
        /// </summary>
        /// <param name="value">The header path member.</param>
        /// <returns>The builder.</returns>
        public virtual TBuilder HeaderPath(string value)
        {
            this.Object.HeaderPath = value;
            return this as TBuilder;
        }
        /// <summary>
        /// Sets a value indicating whether the user should be required to make a selection in the control.
        /// </summary>
        public override TBuilder IsRequired(bool value)
        {
            ((DropDown<T>)this.Object).IsRequired = value;
            // The cast makes the assignment go to the DropDown<T> member, even if ComboBoxBase<T>
            // declares its own IsRequired.
            return this as TBuilder;
        }

        ///<hide/>
        [System.Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public TBuilder Required(bool value)
        {
            // This is kept only for old callers; it sets Required rather than IsRequired.
            this.Object.Required = value;
            return this as TBuilder;
        }


        /// Sets OnClientFormatItem client callback.
        public TBuilder OnClientFormatItem(string value)
        {   
            this.Object.OnClientFormatItem = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets OnClientItemsSourceChanged callback.
        /// </summary>
        /// <returns>The builder.</returns>
        public TBuilder OnClientItemsSourceChanged(string value)
        {
            this.Object.OnClientItemsSourceChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets a value indicating whether the control will arrange the items list in groups.
        /// </summary>
        /// <param name="value">Set it to true for items groups.</param>
        /// <returns>The builder.</returns>
        public virtual TBuilder ShowGroups(bool value)
        {
            this.Object.ShowGroups = value;
            return this as TBuilder;
        }
        /// <summary>
        /// Sets whether the search is case - sensitive.
        /// </summary>
        /// <param name="value">Set it to true for case-sensitive search.</param>
        /// <returns>The builder.</returns>
        public TBuilder CaseSensitiveSearch(bool value)
        {
            // Case sensitivity is stored as a flag.
            this.Object.CaseSensitiveSearch = value;
            return this as TBuilder;
        }
}
}
