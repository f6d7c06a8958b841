using System;
using System.Collections.Generic;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Fluent builder for a multi-select combo box. The single-selection and text members inherited
    /// from the combo box base are overridden below and hidden from IntelliSense. They still write
    /// straight through to the component, so existing calls keep compiling and keep working.
    /// </summary>
    public class MultiSelectBuilder<T> : ComboBoxBaseBuilder<T, MultiSelect<T>, MultiSelectBuilder<T>>
    {
        /// <summary>
        /// Sets the <see cref="MultiSelect{T}.CheckedIndexes" /> property of the <see cref="MultiSelect{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelect{T}.CheckedIndexes"/> to set.</param>
        public MultiSelectBuilder<T> CheckedIndexes(IList<int> value)
        {
            // The list reference itself is stored, not a copy. Any later change the caller makes
            // to the same list is seen by the component.
            Object.CheckedIndexes = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelect{T}.CheckedMemberPath" /> property of the <see cref="MultiSelect{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelect{T}.CheckedMemberPath"/> to set.</param>
        public MultiSelectBuilder<T> CheckedMemberPath(string value)
        {
            Object.CheckedMemberPath = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelect{T}.HeaderFormat" /> property of the <see cref="MultiSelect{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelect{T}.HeaderFormat"/> to set.</param>
        public MultiSelectBuilder<T> HeaderFormat(string value)
        {
            Object.HeaderFormat = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="MultiSelect{T}.HeaderFormatter" /> property of the <see cref="MultiSelect{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelect{T}.HeaderFormatter"/> to set.</param>
        public MultiSelectBuilder<T> HeaderFormatter(string value)
        {
            Object.HeaderFormatter = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelect{T}.MaxHeaderItems" /> property of the <see cref="MultiSelect{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelect{T}.MaxHeaderItems"/> to set.</param>
        public MultiSelectBuilder<T> MaxHeaderItems(int value)
        {
            Object.MaxHeaderItems = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelect{T}.OnClientCheckedItemsChanged" /> property of the <see cref="MultiSelect{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelect{T}.OnClientCheckedItemsChanged"/> to set.</param>
        public MultiSelectBuilder<T> OnClientCheckedItemsChanged(string value)
        {
            Object.OnClientCheckedItemsChanged = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelect{T}.CheckedValues" /> property of the <see cref="MultiSelect{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelect{T}.CheckedValues"/> to set.</param>
        public MultiSelectBuilder<T> CheckedValues(IEnumerable<object> value)
        {
            // CheckedValues and CheckedIndexes are separate properties, and setting one does not
            // clear the other. If both are set, the component receives both.
            Object.CheckedValues = value;
            return this;
        }

        ///<inheritdoc/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override MultiSelectBuilder<T> AutoExpandSelection(bool value)
        {
            Object.AutoExpandSelection = value;
            return this;
        }

        ///<inheritdoc/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override MultiSelectBuilder<T> HeaderPath(string value)
        {
            Object.HeaderPath = value;
            return this;
        }

        ///<inheritdoc/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override MultiSelectBuilder<T> IsRequired(bool value)
        {
            Object.IsRequired = value;
            return this;
        }

        ///<inheritdoc/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override MultiSelectBuilder<T> IsEditable(bool value)
        {
            Object.IsEditable = value;
            return this;
        }

        ///<inheritdoc/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override MultiSelectBuilder<T> SelectedIndex(int value)
        {
            Object.SelectedIndex = value;
            return this;
        }

        ///<inheritdoc/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override MultiSelectBuilder<T> SelectedItem(T value)
        {
            Object.SelectedItem = value;
            return this;
        }

        ///<inheritdoc/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override MultiSelectBuilder<T> SelectedValue(object value)
        {
            Object.SelectedValue = value;
            return this;
        }
        ///<inheritdoc/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override MultiSelectBuilder<T> OnClientTextChanged(string value)
        {
            Object.OnClientTextChanged = value;
            return this;
        }
        ///<inheritdoc/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override MultiSelectBuilder<T> Text(string value)
        {
            Object.Text = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelect{T}.SelectAllLabel" /> property of the <see cref="MultiSelect{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelect{T}.SelectAllLabel"/> to set.</param>
        public MultiSelectBuilder<T> SelectAllLabel(string value)
        {
            Object.SelectAllLabel = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelect{T}.ShowSelectAllCheckbox" /> property of the <see cref="MultiSelect{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelect{T}.ShowSelectAllCheckbox"/> to set.</param>
        public MultiSelectBuilder<T> ShowSelectAllCheckbox(bool value)
        {
            Object.ShowSelectAllCheckbox = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelect{T}.ShowFilterInput" /> property of the <see cref="MultiSelect{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelect{T}.ShowFilterInput"/> to set.</param>
        public MultiSelectBuilder<T> ShowFilterInput(bool value)
        {
            Object.ShowFilterInput = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelect{T}.CheckOnFilter" /> property of the <see cref="MultiSelect{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelect{T}.CheckOnFilter"/> to set.</param>
        public MultiSelectBuilder<T> CheckOnFilter(bool value)
        {
            Object.CheckOnFilter = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelect{T}.FilterInputPlaceholder" /> property of the <see cref="MultiSelect{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelect{T}.FilterInputPlaceholder"/> to set.</param>
        public MultiSelectBuilder<T> FilterInputPlaceholder(string value)
        {
            Object.FilterInputPlaceholder = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelect{T}.Name" /> property of the <see cref="MultiSelect{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelect{T}.Name"/> to set.</param>
        public MultiSelectBuilder<T> Name(string value)
        {
            Object.Name = value;
            return this;
        }

        /// <summary>
        /// Sets the selected items of the <see cref="MultiSelect{T}" /> for building.
        /// </summary>
        /// <param name="value">The index for the selected items.</param>
        public MultiSelectBuilder<T> CheckedIndexes(params int[] value)
        {
            // The params overload lets a caller write CheckedIndexes(0, 2, 5). The array goes into
            // the same property as the IList overload, so whichever call runs last wins. Calling
            // it with no arguments stores an empty array, not null.
            Object.CheckedIndexes = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MultiSelect{T}.CheckedValues" /> property of the <see cref="MultiSelect{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MultiSelect{T}.CheckedValues"/> to set.</param>
        public MultiSelectBuilder<T> CheckedValues(params object[] value)
        {
            // Same as above for values. CheckedValues() with no arguments stores an empty object
            // array, which replaces any earlier value.
            Object.CheckedValues = value;
            return this;
        }


        /// <summary>
        /// Initializes a new instance of <see cref="MultiSelectBuilder{T}"/> class.
        /// </summary>
        /// <param name="component">The <see cref="MultiSelect{T}"/> object you want to build.</param>
        public MultiSelectBuilder(MultiSelect<T> component) : base(component)
        {
        }
    }
}
