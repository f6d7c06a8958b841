using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for a checkable, filterable list box bound to items of type T.
    /// </summary>
    public class MultiSelectListBoxBuilder<T> : ItemsBoundControlBuilder<T, MultiSelectListBox<T>, MultiSelectListBoxBuilder<T>>
    {
        /// <summary>
        /// Creates one <see cref="MultiSelectListBoxBuilder{T}"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public MultiSelectListBoxBuilder(MultiSelectListBox<T> component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.DisplayMemberPath"/> property value.
        /// </summary>
        public MultiSelectListBoxBuilder<T> DisplayMemberPath(string value)
        {
            // DisplayMemberPath and CheckedMemberPath are member path strings; nothing here checks
            // them against T.
            Object.DisplayMemberPath = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.CheckedMemberPath"/> property value.
        /// </summary>
        public MultiSelectListBoxBuilder<T> CheckedMemberPath(string value)
        {
            Object.CheckedMemberPath = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.IsContentHtml"/> property value.
        /// </summary>
        public MultiSelectListBoxBuilder<T> IsContentHtml(bool value)
        {
            // Whether item text is treated as HTML is left to the control; the builder only stores
            // the flag.
            Object.IsContentHtml = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.ShowGroups"/> property value.
        /// </summary>
        public MultiSelectListBoxBuilder<T> ShowGroups(bool value)
        {
            Object.ShowGroups = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.SelectAllLabel"/> property value.
        /// </summary>
        public MultiSelectListBoxBuilder<T> SelectAllLabel(string value)
        {
            Object.SelectAllLabel = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.ShowSelectAllCheckbox"/> property value.
        /// </summary>
        public MultiSelectListBoxBuilder<T> ShowSelectAllCheckbox(bool value)
        {
            // ShowSelectAllCheckbox and SelectAllLabel are set independently.
            Object.ShowSelectAllCheckbox = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.ShowFilterInput"/> property value.
        /// </summary>
        public MultiSelectListBoxBuilder<T> ShowFilterInput(bool value)
        {
            Object.ShowFilterInput = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.FilterInputPlaceholder"/> property value.
        /// </summary>
        public MultiSelectListBoxBuilder<T> FilterInputPlaceholder(string value)
        {
            Object.FilterInputPlaceholder = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.CheckOnFilter"/> property value.
        /// </summary>
        public MultiSelectListBoxBuilder<T> CheckOnFilter(bool value)
        {
            // Stored independently of ShowFilterInput.
            Object.CheckOnFilter = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.SelectedIndex"/> property value.
        /// </summary>
        public MultiSelectListBoxBuilder<T> SelectedIndex(int value)
        {
            // Stored without checking against the item count; negative values pass through.
            Object.SelectedIndex = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.OnClientCheckedItemsChanged"/> property value.
        /// </summary>
        public MultiSelectListBoxBuilder<T> OnClientCheckedItemsChanged(string value)
        {
            Object.OnClientCheckedItemsChanged = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.Delay"/> property value.
        /// </summary>
        public MultiSelectListBoxBuilder<T> Delay(int value)
        {
            Object.Delay = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.CaseSensitiveSearch"/> property value.
        /// </summary>
        public MultiSelectListBoxBuilder<T> CaseSensitiveSearch(bool value)
        {
            Object.CaseSensitiveSearch = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.VirtualizationThreshold"/> property value.
        /// </summary>
        public MultiSelectListBoxBuilder<T> VirtualizationThreshold(int value)
        {
            // Stored as an int without validation; what zero or negative values mean is up to the
            // control.
            Object.VirtualizationThreshold = value;
            return this;
        }
    }
}
