using C1.JsonNet;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// AutoComplete control of multiple type, that extends C1.Web.Mvc.AutoCompleteBase&lt;T&gt; class.
    /// </summary>
    /// <typeparam name="T">The type of the data items.</typeparam>
    public class MultiAutoComplete<T> : AutoCompleteBase<T>
    {
        /// <summary>
        /// This stays null until first read or set. A null value means an empty list.
        /// </summary>
        private IList<int> _selectedIndexes;
        private IEnumerable<object> _selectedValues;
        /// <summary>
        /// Gets or sets the maximum number of items that can be selected at once.
        /// </summary>
        public int? MaxSelectedItems { get; set; }

        /// <summary>
        /// Gets or sets a value indicating which of the item's data properties contains the selection state.
        /// </summary>
        public string SelectedMemberPath { get; set; }

        /// <summary>
        /// Gets or sets the function to invoke after the value of the SelectedItems (and corresponding
        /// <see cref="SelectedIndexes" />) property has changed.
        /// </summary>
        public string OnClientSelectedItemsChanged { get; set; }

        /// <summary>
        /// Gets or sets a list containing the indexes of all items that are currently selected.
        /// </summary>
        public IList<int> SelectedIndexes
        {
            // Never returns null. The first read creates and stores an empty list.
            get { return _GetSelectedIndexes(); }
            // Null is accepted here. The next read replaces it with a new empty list.
            set { _SetSelectedIndexes(value); }
        }

        /// <summary>
        /// Gets or sets a list containing the values of all items that are currently selected.
        /// </summary>
        public IEnumerable<object> SelectedValues
        {
            get { return _GetSelectedValues(); }
            set { _SetSelectedValues(value); }
        }

        #region Inherited properties

        /// <summary>
        /// Gets or sets a string value indicating whether to show a drop-down button.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never), C1Ignore]
        [DefaultValue(false)]
        public override bool ShowDropDownButton
        {
            // An auto-property with its own storage, so it no longer reads or writes the base
            // ShowDropDownButton.
            get;
            set;
        }
        #endregion


        private IList<int> _GetSelectedIndexes()
        {
            // Creates the list lazily, so that it exists once only after the first access.
            return _selectedIndexes ?? (_selectedIndexes = new List<int>());
        }

        private void _SetSelectedIndexes(IList<int> value)
        {
            _selectedIndexes = value;
        }

        private IEnumerable<object> _GetSelectedValues()
        {
            // This returns the caller's own sequence if one was set. Only null is replaced with a
            // new list.
            return _selectedValues ?? (_selectedValues = new List<object>());
        }

        private void _SetSelectedValues(IEnumerable<object> value)
        {
            _selectedValues = value;
        }

        #region Obsoleted

        /// <summary>
        /// Single-selection members are hidden here. Selection goes through SelectedIndexes and
        /// SelectedValues.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never), Ignore]
        public override int SelectedIndex { get; set; }
        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public override T SelectedItem { get; set; }
        /// <summary>
        /// Gets or sets the value of the selected item in the list or sets the item with the
        /// given value to be selected.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never), Ignore]
        public override object SelectedValue { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiAutoComplete{T}"/> class.
        /// </summary>
        /// <param name="helper">HtmlHelper object used to get MVC context</param>
        /// <param name="selector">jQuery selector string, DOM element, or jQuery object to be used as the host element.</param>
        public MultiAutoComplete(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Must match DefaultValue(false) on the override. It writes to that separate
            // auto-property.
            ShowDropDownButton = false;
        }
        #endregion
    }
}
