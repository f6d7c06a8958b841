using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Fluent builder for an items-bound list box with checkboxes. It has its own list-level
    /// setters because it does not derive from the combo box builder.
    /// </summary>
    public class MultiSelectListBoxBuilder<T> : ItemsBoundControlBuilder<T, MultiSelectListBox<T>, MultiSelectListBoxBuilder<T>>
    {
        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.DisplayMemberPath" /> property of the <see cref="MultiSelectListBox{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelectListBox{T}.DisplayMemberPath"/> to set.</param>
        public MultiSelectListBoxBuilder<T> DisplayMemberPath(string value)
        {
            Object.DisplayMemberPath = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.CheckedMemberPath" /> property of the <see cref="MultiSelectListBox{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelectListBox{T}.CheckedMemberPath"/> to set.</param>
        public MultiSelectListBoxBuilder<T> CheckedMemberPath(string value)
        {
            Object.CheckedMemberPath = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.IsContentHtml" /> property of the <see cref="MultiSelectListBox{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelectListBox{T}.IsContentHtml"/> to set.</param>
        public MultiSelectListBoxBuilder<T> IsContentHtml(bool value)
        {
            // When IsContentHtml is true, item text is handled as HTML rather than plain text.
            // Content that comes from users should be considered before this is turned on.
            Object.IsContentHtml = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.ShowGroups" /> property of the <see cref="MultiSelectListBox{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelectListBox{T}.ShowGroups"/> to set.</param>
        public MultiSelectListBoxBuilder<T> ShowGroups(bool value)
        {
            Object.ShowGroups = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.SelectAllLabel" /> property of the <see cref="MultiSelectListBox{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelectListBox{T}.SelectAllLabel"/> to set.</param>
        public MultiSelectListBoxBuilder<T> SelectAllLabel(string value)
        {
            Object.SelectAllLabel = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.ShowSelectAllCheckbox" /> property of the <see cref="MultiSelectListBox{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelectListBox{T}.ShowSelectAllCheckbox"/> to set.</param>
        public MultiSelectListBoxBuilder<T> ShowSelectAllCheckbox(bool value)
        {
            Object.ShowSelectAllCheckbox = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.ShowFilterInput" /> property of the <see cref="MultiSelectListBox{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelectListBox{T}.ShowFilterInput"/> to set.</param>
        public MultiSelectListBoxBuilder<T> ShowFilterInput(bool value)
        {
            Object.ShowFilterInput = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.FilterInputPlaceholder" /> property of the <see cref="MultiSelectListBox{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelectListBox{T}.FilterInputPlaceholder"/> to set.</param>
        public MultiSelectListBoxBuilder<T> FilterInputPlaceholder(string value)
        {
            Object.FilterInputPlaceholder = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.CheckOnFilter" /> property of the <see cref="MultiSelectListBox{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelectListBox{T}.CheckOnFilter"/> to set.</param>
        public MultiSelectListBoxBuilder<T> CheckOnFilter(bool value)
        {
            Object.CheckOnFilter = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelectListBox{T}.OnClientCheckedItemsChanged" /> property of the <see cref="MultiSelectListBox{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelectListBox{T}.OnClientCheckedItemsChanged"/> to set.</param>
        public MultiSelectListBoxBuilder<T> OnClientCheckedItemsChanged(string value)
        {
            // Client event handlers are passed as strings and stored unchanged. The name is not
            // validated on the server.
            Object.OnClientCheckedItemsChanged = value;
            return this;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="MultiSelectListBoxBuilder{T}"/> class.
        /// </summary>
        /// <param name="component">The <see cref="MultiSelectListBox{T}"/> object you want to build.</param>
        public MultiSelectListBoxBuilder(MultiSelectListBox<T> component) : base(component)
        {
        }
    }
}
