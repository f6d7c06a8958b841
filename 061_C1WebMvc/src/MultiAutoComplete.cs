using System.Collections.Generic;
using System.Web.Mvc;
using System.ComponentModel;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;
using static C1.Web.Mvc.WebResources.Definitions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Multi-selection autocomplete builder: selection is carried by SelectedIndexes and
    /// SelectedValues, and the single-selection members are hidden.
    /// </summary>
    public class MultiAutoComplete<T> : AutoCompleteBase<T>
    {
        private IList<int> _selectedIndexes;
        private IEnumerable<object> _selectedValues;

        /// <summary>
        /// Creates one of the <see cref="MultiAutoComplete{T}"/> controls.
        /// </summary>
        /// <param name="helper">The System.Web.Mvc.HtmlHelper object to use.</param>
        /// <param name="selector">The HTML element to bind to.
        /// The selector can be the element id or the html element itself.</param>
        public MultiAutoComplete(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        #region Ctors

        private void Initialize()
        {
            // Turned off to match the hidden override below, which is marked C1Ignore with
            // DefaultValue(false).
            ShowDropDownButton = false;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the maximum number of items that can be selected.
        /// </summary>
        /// <value>The number of items that can be selected. 
        /// The type determines whether the multi-select allows users to select one or more items:
        /// 
        /// If the total number of items is less than the minimum number of items displayed in the drop-down list, 
        /// the multi-select expands to display all items, and the drop-down list is empty.
        /// 
        /// When a user clicks the multi-select, the drop-down list expands to show the remaining selectable items. 
        /// After the user makes a selection, the multi-select is updated with the selected item, 
        /// and the drop-down list collapses. The user can expand the drop-down list and view the list of items, 
        /// as well as the updated multi-select
        /// </value>
        public int? MaxSelectedItems { get; set; }

        /// <summary>
        /// Gets or sets a string containing the name of the property of the data objects that should be used
        /// to determine the selection status of the listbox items.
        /// </summary>
        public string SelectedMemberPath { get; set; }       

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.FlexGridEvents.SelectedItemsChanged"/> event.
        /// </summary>
        /// <value>
        /// The call back function name.
        /// </value>
        public string OnClientSelectedItemsChanged { get; set; }

        /// <summary>
        /// Gets or selects the indexes of the selected items. The default value is empty.
        /// </summary>
        public IList<int> SelectedIndexes
        {
            // Never null; an empty list is created on first read, so the default is an empty
            // selection.
            get { return _GetSelectedIndexes(); }
            set { _SetSelectedIndexes(value); }
        }

        /// <summary>
        /// Gets or selects the values of the selected items. The default value is empty.
        /// </summary>
        public IEnumerable<object> SelectedValues
        {
            get { return _GetSelectedValues(); }
            set { _SetSelectedValues(value); }
        }
        #endregion     

        #region Hide Public Properties
        /// <summary>
        /// true if the control should display a button to expose the <see cref="C1.Web.Mvc.ItemsBoundControl{T}.ItemsSource"/> to the user; otherwise, false.
        /// Always false for MultiAutoComplete.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never), DefaultValue(false)]
        public override bool ShowDropDownButton
        {
            // Auto-property that overrides the base and stores its own value, separate from the
            // base property's storage.
            get;
            set;
        }
        #endregion

        #region Implementation
        private IList<int> _GetSelectedIndexes()
        {
            // A null assigned earlier is replaced with a new empty list here, so readers never see
            // null.
            return _selectedIndexes ?? (_selectedIndexes = new List<int>());
        }

        void _SetSelectedIndexes(IList<int> value)
        {
            _selectedIndexes = value;
        }

        private IEnumerable<object> _GetSelectedValues()
        {
            // Lazily created as a List<object>; any IEnumerable assigned through the setter is
            // returned as it was given.
            return _selectedValues ?? (_selectedValues = new List<object>());
        }

        void _SetSelectedValues(IEnumerable<object> value)
        {
            _selectedValues = value;
        }

        #endregion

        #region Hidden Members
        /// <summary>
        /// Gets or selects the index of the selected item. The default value is -1. Not supported for MultiAutoComplete control.
        /// </summary>
        [Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override int SelectedIndex { get; set; }

        /// <summary>
        /// Gets or selects the selected item. The default value is null. Not supported for MultiAutoComplete control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override T SelectedItem { get; set; }

        /// <summary>
        /// Gets or sets the value of the selected item.
        /// Not supported for MultiAutoComplete control.
        /// </summary>
        [Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override object SelectedValue { get; set; }
        #endregion
    }
}
