using System;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using JsonNet = C1.JsonNet;
using System.Collections.Generic;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a control that allows the user to make multiple selections from a list.
    /// </summary>
    /// <typeparam name="T">Type to bind.</typeparam>
    public class MultiSelectListBox<T> : ItemsBoundControl<T>
    {
        /// <summary>
        /// These fields have private accessors but no public property in this class.
        /// </summary>
        IList<int> _checkedIndexes;
        IEnumerable<object> _checkedValues;

        /// <summary>
        /// Creates new instance of <see cref="MultiSelectListBox{T}" /> class
        /// </summary>
        public MultiSelectListBox() : base()
        {
            // Runs after the ItemsBoundControl constructor.
            Initialize();
        }

        private void Initialize()
        {
            // Both values match their DefaultValue attributes.
            this.ShowFilterInput = false;
            this.CheckOnFilter = true;

            // Runs last, so server reading is disabled after the defaults have been applied.
            this.CustomInitialize();
        }
        #region ** options
        /// <summary>
        /// Gets or sets a property path or index to use when returning the "displayed" value of each item.
        /// </summary>
        [C1Ignore]
        public string DisplayMemberPath { get; set; }

        /// <summary>
        /// Gets or sets a property path or index to use when determining the "checked" state of each item.
        /// </summary>
        [C1Ignore]
        public string CheckedMemberPath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether content is HTML (rather than plain text).
        /// </summary>
        [C1Ignore]
        public bool IsContentHtml { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the records are grouped by the 'groups' property.
        /// </summary>
        [C1Ignore]
        public bool ShowGroups { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the label of the 'Select All' checkbox.
        /// </summary>
        public string SelectAllLabel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show a 'Select All' checkbox at the top of the drop-down.
        /// </summary>
        public bool ShowSelectAllCheckbox { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show an input element for the user to type into in order to filter the items in the control.
        /// </summary>
        [C1Ignore, DefaultValue(false)]
        public bool ShowFilterInput { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the placeholder of the input element.
        /// </summary>
        [C1Ignore]
        public string FilterInputPlaceholder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to check items that are manually selected while filtering.
        /// </summary>
        [C1Ignore, DefaultValue(true)]
        public bool CheckOnFilter { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to execute when the 'checkedItemsChanged' event occurs. (C# code equivalent: 'CheckedItemsChanged'.)
        /// </summary>
        [C1Ignore]
        public string OnClientCheckedItemsChanged { get; set; }
        #endregion //** options

        private void CustomInitialize()
        {
            // Server reading is turned off, as in ListBox.
            DisableServerRead();
        }

        private IList<int> _GetCheckedIndexes()
        {
            // Returns a lazily created empty list when none is stored.
            return this._checkedIndexes ?? (this._checkedIndexes = new List<int>());
        }

        private void _SetCheckedIndexes(IList<int> value)
        {
            this._checkedIndexes = value;
        }

        private IEnumerable<object> _GetCheckedValues()
        {
            // Returns a lazily created empty List<object> when none is stored.
            return this._checkedValues ?? (this._checkedValues = new List<object>());
        }

        private void _SetCheckedValues(IEnumerable<object> value)
        {
            this._checkedValues = value;
        }
    }
}
