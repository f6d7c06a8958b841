/*
 * Fluent configuration for a MultiAutoComplete control that selects several items. The
 * single-selection setters inherited from AutoCompleteBaseBuilder are overridden and hidden, and
 * several of them return the builder without touching the control. Selection is set instead
 * through SelectedIndexes, SelectedValues and SelectedMemberPath.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Web.Mvc.Fluent
{
    public class MultiAutoCompleteBuilder<T> : AutoCompleteBaseBuilder<T, MultiAutoComplete<T>, MultiAutoCompleteBuilder<T>>
    {
        /// <summary>
        /// Calling SelectedIndexes() with no arguments passes an empty array.
        /// </summary>
        public MultiAutoCompleteBuilder<T> SelectedIndexes(params int[] value)
        {
            Object.SelectedIndexes = value;
            return this;
        }

        /// <summary>
        /// This and the three overrides below return at once, so any value passed to them is
        /// discarded and the control is left as it was.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiAutoCompleteBuilder<T> SelectedIndex(int value) { return this; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiAutoCompleteBuilder<T> SelectedItem(T value) { return this; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiAutoCompleteBuilder<T> SelectedValue(object value) { return this; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiAutoCompleteBuilder<T> OnClientSelectedIndexChanged(string value) { return this; }

        public MultiAutoCompleteBuilder(MultiAutoComplete<T> component) : base(component) { }

        /// <summary>
        /// Takes a nullable int, so null can be stored as well as a number; no range check is made
        /// here.
        /// </summary>
        public MultiAutoCompleteBuilder<T> MaxSelectedItems(int? value)
        {
            Object.MaxSelectedItems = value;
            return this;
        }

        public MultiAutoCompleteBuilder<T> SelectedMemberPath(string value)
        {
            Object.SelectedMemberPath = value;
            return this;
        }

        public MultiAutoCompleteBuilder<T> OnClientSelectedItemsChanged(string value)
        {
            Object.OnClientSelectedItemsChanged = value;
            return this;
        }

        public MultiAutoCompleteBuilder<T> SelectedValues(IEnumerable<object> value)
        {
            Object.SelectedValues = value;
            return this;
        }

        /// <summary>
        /// Hidden from IntelliSense, but unlike the selection overrides above it still writes the
        /// value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiAutoCompleteBuilder<T> ShowDropDownButton(bool value)
        {
            Object.ShowDropDownButton = value;
            return this;
        }

    }
}
