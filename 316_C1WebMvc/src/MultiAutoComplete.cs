using System;
using C1.Web.Mvc.Serialization;
using System.Collections.Generic;
using JsonNet = C1.JsonNet;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The <see cref="MultiAutoComplete{T}" /> control extends the <see cref="AutoComplete{T}"/> control
    /// by allowing the user to select multiple items from the dropdown list.
    /// </summary>
    /// <typeparam name="T">Type to bind.</typeparam>
    public class MultiAutoComplete<T> : AutoCompleteBase<T>, ISupportUpdater
    {
        /// <summary>
        /// The selection is held as indexes and values. Both collections are lazily created and are
        /// independent of each other.
        /// </summary>
        IList<int> _selectedIndexes;
        IEnumerable<object> _selectedValues;

        /// <summary>
        /// Creates new instance of <see cref="MultiAutoComplete{T}" /> class
        /// </summary>
        public MultiAutoComplete() : base()
        {
            // Runs after the AutoCompleteBase constructor, so the drop-down button is off for this
            // control.
            Initialize();
        }
        private void Initialize()
        {
            // False matches DefaultValue(false) on the overriding ShowDropDownButton.
            this.ShowDropDownButton = false;
        }
        /// <summary>
        /// Gets or sets the maximum number of items that can be selected.
        /// </summary>
        public int? MaxSelectedItems { get; set; }

        /// <summary>
        /// Gets or sets a property name or an index indicating whether the item is selected.
        /// </summary>
        public string SelectedMemberPath { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to execute when the <c>selectedItemsChanged</c> event occurs. (C# code equivalent: <c>SelectedItemsChanged</c>)
        /// </summary>
        /// <remarks>For example: <c>OnClientSelectedItemsChanged="onClientSelectedItemsChanged"</c> calls the onClientSelectedItemsChanged JavaScript function.</remarks>
        [C1Ignore]
        public string OnClientSelectedItemsChanged { get; set; }

        /// <summary>
        /// Gets or sets an <see cref="IList"/> that contains the selected indices.
        /// </summary>
        [C1Ignore]
        public IList<int> SelectedIndexes
        {
            // Never null on read. An empty list is created and kept if none exists.
            get { return this._GetSelectedIndexes(); }
            set { this._SetSelectedIndexes(value); }
        }

        /// <summary>
        /// Gets or sets an <see cref="IEnumerable"/> object that contains the values of the selected items.
        /// </summary>
        [C1Ignore]
        public IEnumerable<object> SelectedValues
        {
            get { return this._GetSelectedValues(); }
            set { this._SetSelectedValues(value); }
        }

        /// <summary>
        /// Gets a value indicating whether to show the drop-down button.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never), DefaultValue(false)]
        public override bool ShowDropDownButton { get; set; }

        private IList<int> _GetSelectedIndexes()
        {
            // Same lazy pattern as SelectedValues. Assigning null resets it to an empty list on
            // the next read.
            return this._selectedIndexes ?? (this._selectedIndexes = new List<int>());
        }

        private void _SetSelectedIndexes(IList<int> value)
        {
            this._selectedIndexes = value;
        }

        private IEnumerable<object> _GetSelectedValues()
        {
            return this._selectedValues ?? (this._selectedValues = new List<object>());
        }

        private void _SetSelectedValues(IEnumerable<object> value)
        {
            this._selectedValues = value;
        }


        /// <summary>
        /// Gets or sets the index of the selected item in the control.
        /// </summary>
        [JsonNet.Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override int SelectedIndex { get; set; }

        /// <summary>
        /// Gets or sets the selected item in a flat list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override T SelectedItem { get; set; }

        /// <summary>
        /// Gets or sets the value of the selected item, obtained using the <see cref="SelectedValuePath" /> property.
        /// </summary>
        [JsonNet.Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override object SelectedValue { get; set; }

        /// <summary>
        /// Parsed component control which is familiar with <see cref="C1.Web.Mvc.Master"/>
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting { get; set; }
    }
}
