using System;
using System.ComponentModel;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Declares methods to set properties of <see cref="ComboBoxBase{Object}"/>.
	/// </summary>
	public abstract class ComboBoxBaseBuilder<T, TControl, TBuilder> : DropDownBuilder<T, TControl, TBuilder>
		where TControl : ComboBoxBase<T>
		where TBuilder : ComboBoxBaseBuilder<T, TControl, TBuilder>
	{
		/// <summary>
		/// Create a <see cref="ComboBoxBaseBuilder{T}" /> instance.
		/// </summary>
		/// <param name="component"><see cref="ComboBoxBase{Object}" /> object that current object manages.</param>
		/// <returns>A <see cref="ComboBoxBaseBuilder{T}" /> object.</returns>
		protected ComboBoxBaseBuilder(TControl component) : base(component)
		{
		}

        /// <summary>
        /// Sets the <see cref="DisplayMemberPath"/> property.
        /// </summary>
        /// <param name="value">A path to a property on the source object to serve as the visual representation of the object.</param>
        /// <returns>The current <see cref="TBuilder"/> object.</returns>
        public TBuilder DisplayMemberPath(string value)
		{
			// This member is not virtual, unlike SelectedValuePath.
			Object.DisplayMemberPath = value; return this as TBuilder;
		}
		/// <summary>
		/// Sets the <see cref="SelectedValuePath"/> property.
		/// </summary>
		/// <param name="value">A path to the value on the source object to serve as the value of the <see cref="ComboBoxBase.SelectedValue"/>.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder SelectedValuePath(string value)
		{
			Object.SelectedValuePath = value; return this as TBuilder;
		}
		/// <summary>
		/// Sets the <see cref="IsContentHtml"/> property.
		/// </summary>
		/// <param name="value">Display Html Content</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder IsContentHtml(bool value)
		{
			Object.IsContentHtml = value; return this as TBuilder;
		}
		/// <summary>
		/// Sets the <see cref="ItemFormatter"/> property.
		/// </summary>
		/// <param name="value">Change item contents after items created.</param>
		/// <returns>T</returns>
		public TBuilder ItemFormatter(string value)
		{
			Object.ItemFormatter = value; return this as TBuilder;
		}
		/// <summary>
		/// Sets the <see cref="SelectedIndex"/> property.
		/// </summary>
		/// <param name="value">The index of the selected item.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder SelectedIndex(int value)
		{
			// SelectedIndex, SelectedItem and SelectedValue are separate properties, and setting
			// one does not clear the others. If more than one is set, the order they are applied
			// in is decided later.
			Object.SelectedIndex = value; return this as TBuilder;
		}
		/// <summary>
		/// Sets the <see cref="SelectedItem"/> property.
		/// </summary>
		/// <param name="value">The selected item.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder SelectedItem(T value)
		{
			// Typed as T, so the item must match the control's item type.
			Object.SelectedItem = value; return this as TBuilder;
		}
		/// <summary>
		/// Sets the <see cref="SelectedValue"/> property.
		/// </summary>
		/// <param name="value">A value on the source object to get its <see cref="DisplayMemberPath"/> property which displays on the control part.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder SelectedValue(object value)
		{
			Object.SelectedValue = value; return this as TBuilder;
		}
		/// <summary>
		/// Sets the <see cref="IsEditable"/> property.
		/// </summary>
		/// <param name="value">value whether the user can enter custom data.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder IsEditable(bool value)
		{
			Object.IsEditable = value; return this as TBuilder;
		}
		/// <summary>
		/// Sets the <see cref="MaxDropDownHeight"/> property.
		/// </summary>
		/// <param name="value">Gets or sets the drop-down height as css attribute.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public TBuilder MaxDropDownHeight(double value)
		{
			// A double with no unit conversion or range check.
			Object.MaxDropDownHeight = value; return this as TBuilder;
		}
		/// <summary>
		/// Sets the <see cref="MaxDropDownWidth"/> property.
		/// </summary>
		/// <param name="value">Gets or sets the drop-down width as css attribute.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public TBuilder MaxDropDownWidth(double value)
		{
			Object.MaxDropDownWidth = value; return this as TBuilder;
		}
		/// <summary>
		/// Sets the <see cref="ItemTemplateId"/> property.
		/// </summary>
		/// <param name="value">ElementId of TemplateBuilder.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public TBuilder ItemTemplateId(string value)
		{
			// This points to a template element by id. ItemTemplateContent is a separate property
			// and neither setter clears the other.
			Object.ItemTemplateId = value; return this as TBuilder;
		}
		/// <summary>
		/// Sets the <see cref="OnClientSelectedIndexChanged"/> property.
		/// </summary>
		/// <param name="value">A string value contains a client-side function called when selected index is changed.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder OnClientSelectedIndexChanged(string value)
		{
			Object.OnClientSelectedIndexChanged = value; return this as TBuilder;
		}
		/// <summary>
		/// Sets the <see cref="ItemTemplateContent"/> property.
		/// </summary>
		/// <param name="value">Render content for each item.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public TBuilder ItemTemplateContent(string value)
		{
			Object.ItemTemplateContent = value; return this as TBuilder;
		}

        /// <summary>
        /// Sets the <see cref="HeaderPath"/> property.
        /// </summary>
        /// <param name="value">
        /// Header path of combo box.
        /// </param>
        /// <returns>
        /// A <see cref="T:C1.Web.Mvc.Fluent.ComboBoxBaseBuilder`3" /> object.
        /// </returns>
        public virtual TBuilder HeaderPath(string value)
	    {
	        Object.HeaderPath = value;
	        return this as TBuilder;
	    }

        /// <summary>
        /// Sets the <see cref="DropDown{T}.IsRequired"/> property.
        /// </summary>
        /// <param name="value">Indicates whether a value is required.</param>
        /// <returns>The current <see cref="TBuilder"/> object.</returns>
        public override TBuilder IsRequired(bool value)
        {
            ((DropDown<T>)Object).IsRequired = value;
            // The cast targets the IsRequired declared on DropDown<T>, so the value is stored on
            // that member, even if ComboBoxBase declares its own member of the same name.
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="DropDown{T}.Required"/> property.
        /// This method is deprecated. Use <see cref="IsRequired"/> property instead of it.
        /// </summary>
        /// <param name="value">Indicates whether a value is required.</param>
        /// <returns>The current <see cref="TBuilder"/> object.</returns>
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
	    [EditorBrowsable(EditorBrowsableState.Never)]
        public TBuilder Required(bool value)
        {
            // This sets the separate Required property and does not touch IsRequired. Marked
            // obsolete and hidden from the editor, but still working.
            Object.Required = value;
            return this as TBuilder;
        }

        /// <summary>
		/// Sets the <see cref="OnClientFormatItem" /> property.
		/// </summary>
		/// <param name="value">A string value contains a client-side function called when an item is formatted.</param>
		/// <returns>The current object.</returns>
		public TBuilder OnClientFormatItem(string value)
		{
			Object.OnClientFormatItem = value; return this as TBuilder;
		}
		/// <summary>
		/// Sets the <see cref="OnClientItemsSourceChanged" /> property.
		/// </summary>
		/// <param name="value">A string value contains a client-side function called when the source of the <see cref="ComboBoxBase{Object}" /> control is changed.</param>
		/// <returns>The current object.</returns>
		public TBuilder OnClientItemsSourceChanged(string value)
		{
			Object.OnClientItemsSourceChanged = value; return this as TBuilder;
		}
        /// <summary>
        /// Sets the <see cref="ShowGroups"/> property.
        /// </summary>
        /// <param name="value">Show Groups or not.</param>
        /// <returns>The current <see cref="TBuilder"/> object.</returns>
        public virtual TBuilder ShowGroups(bool value)
        {
            Object.ShowGroups = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="CaseSensitiveSearch"/> property.
        /// </summary>
        /// <param name="value">Case Sensitive Search is applied or not.</param>
        /// <returns>The current <see cref="TBuilder"/> object.</returns>
        public TBuilder CaseSensitiveSearch(bool value)
        {
            Object.CaseSensitiveSearch = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="HandleWheel"/> property.
        /// </summary>
        /// <param name="value">Mouse wheel is handle or not.</param>
        /// <returns>The current <see cref="TBuilder"/> object.</returns>
        public TBuilder HandleWheel(bool value)
        {
            Object.HandleWheel = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="VirtualizationThreshold"/> property.
        /// </summary>
        /// <param name="value">Gets or sets minimum number of items for virtualization</param>
        /// <returns>The current <see cref="TBuilder"/> object.</returns>
        public TBuilder VirtualizationThreshold(int value)
        {
            // The threshold is stored without checking for zero or negative values.
            Object.VirtualizationThreshold = value;
            return this as TBuilder;
        }
    }
}
