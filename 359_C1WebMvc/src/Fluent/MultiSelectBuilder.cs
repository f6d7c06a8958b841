/*
 * Fluent configuration for a MultiSelect control with checkable items. Checked state is set
 * through CheckedIndexes, CheckedValues or CheckedMemberPath, and the header through HeaderFormat,
 * HeaderFormatter and MaxHeaderItems. Several inherited ComboBox setters are overridden only to
 * hide them from IntelliSense; each still writes its property and returns this builder, so they
 * behave as before. Each setter stores its value as given, and a later call to the same setter
 * overwrites an earlier one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Web.Mvc.Fluent
{
    public class MultiSelectBuilder<T> : ComboBoxBaseBuilder<T, MultiSelect<T>, MultiSelectBuilder<T>>
    {
        public MultiSelectBuilder<T> Name(string value)
        {
            Object.Name = value;
            return this;
        }

        /// <summary>
        /// Calling CheckedIndexes() with no arguments passes an empty array, which replaces any
        /// indexes set earlier.
        /// </summary>
        public MultiSelectBuilder<T> CheckedIndexes(params int[] value)
        {
            Object.CheckedIndexes = value;
            return this;
        }

        /// <summary>
        /// Writes the same CheckedValues property as the IEnumerable overload below, so whichever
        /// is called last wins.
        /// </summary>
        public MultiSelectBuilder<T> CheckedValues(params object[] value)
        {
            Object.CheckedValues = value;
            return this;
        }

        public MultiSelectBuilder(MultiSelect<T> component) : base(component) { }

        /// <summary>
        /// Writes the same CheckedIndexes property as the params overload above.
        /// </summary>
        public MultiSelectBuilder<T> CheckedIndexes(IList<int> value)
        {
            Object.CheckedIndexes = value;
            return this;
        }

        public MultiSelectBuilder<T> CheckedMemberPath(string value)
        {
            Object.CheckedMemberPath = value;
            return this;
        }

        /// <summary>
        /// HeaderFormat and HeaderFormatter are separate properties, and setting one leaves the
        /// other as it was.
        /// </summary>
        public MultiSelectBuilder<T> HeaderFormat(string value)
        {
            Object.HeaderFormat = value;
            return this;
        }

        public MultiSelectBuilder<T> HeaderFormatter(string value)
        {
            Object.HeaderFormatter = value;
            return this;
        }

        /// <summary>
        /// The count is stored as given; no range check is made here.
        /// </summary>
        public MultiSelectBuilder<T> MaxHeaderItems(int value)
        {
            Object.MaxHeaderItems = value;
            return this;
        }

        public MultiSelectBuilder<T> OnClientCheckedItemsChanged(string value)
        {
            Object.OnClientCheckedItemsChanged = value;
            return this;
        }

        public MultiSelectBuilder<T> CheckedValues(IEnumerable<object> value)
        {
            Object.CheckedValues = value;
            return this;
        }

        /// <summary>
        /// Hidden from IntelliSense but still sets the value, unlike the MultiAutoCompleteBuilder
        /// overrides that discard it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiSelectBuilder<T> AutoExpandSelection(bool value) 
        {
            Object.AutoExpandSelection = value;
            return this; 
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiSelectBuilder<T> IsRequired(bool value)
        {
            Object.IsRequired = value;
            return this;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiSelectBuilder<T> IsEditable(bool value)
        {
            Object.IsEditable = value;
            return this;
        }

        /// <summary>
        /// SelectedIndex, SelectedItem and SelectedValue still write their properties even though
        /// checking is the main way to choose items here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiSelectBuilder<T> SelectedIndex(int value) 
        {
            Object.SelectedIndex = value;
            return this; 
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiSelectBuilder<T> SelectedItem(T value) 
        { 
            Object.SelectedItem = value;
            return this; 
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiSelectBuilder<T> SelectedValue(object value) 
        {
            Object.SelectedValue = value;
            return this; 
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiSelectBuilder<T> OnClientTextChanged(string value)
        {
            Object.OnClientTextChanged = value;
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiSelectBuilder<T> Text(string value)
        {
            Object.Text = value;
            return this;
        }

        /// <summary>
        /// SelectAllLabel and ShowSelectAllCheckbox are separate properties; setting the label does
        /// not turn the checkbox on.
        /// </summary>
        public MultiSelectBuilder<T> SelectAllLabel(string value)
        {
            Object.SelectAllLabel = value;
            return this;
        }

        public MultiSelectBuilder<T> ShowSelectAllCheckbox(bool value)
        {
            Object.ShowSelectAllCheckbox = value;
            return this;
        }

        /// <summary>
        /// ShowFilterInput, CheckOnFilter and FilterInputPlaceholder are each set only by their own
        /// setter.
        /// </summary>
        public MultiSelectBuilder<T> ShowFilterInput(bool value)
        {
            Object.ShowFilterInput = value;
            return this;
        }

        public MultiSelectBuilder<T> CheckOnFilter(bool value)
        {
            Object.CheckOnFilter = value;
            return this;
        }
        public MultiSelectBuilder<T> FilterInputPlaceholder(string value)
        {
            Object.FilterInputPlaceholder = value;
            return this;
        }
        /// <summary>
        /// Stored as given, with no unit conversion or range check here.
        /// </summary>
        public MultiSelectBuilder<T> Delay(int value)
        {
            Object.Delay = value;
            return this;
        }
    }
}
