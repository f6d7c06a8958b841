using System.Collections.Generic;
using System.Web.Mvc;
using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Check-list box builder that renders inline, without a drop-down. The Input bundle provides
    /// its client module.
    /// </summary>
    [Scripts(typeof(Input))]
    public class MultiSelectListBox<T> : ItemsBoundControl<T>
    {
        IList<int> _checkedIndexes;
        IEnumerable<object> _checkedValues;

        /// <summary>
        /// Creates one of the <see cref="MultiSelectListBox{T}"/> controls.
        /// </summary>
        /// <param name="helper">The System.Web.Mvc.HtmlHelper object to use.</param>
        /// <param name="selector">The HTML element to bind to.
        /// The selector can be the element id or the html element itself.</param>
        public MultiSelectListBox(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        #region Ctors
        private void Initialize()
        {
            // These defaults match the DefaultValue attributes on ShowFilterInput and
            // CheckOnFilter.
            ShowFilterInput = false;
            CheckOnFilter = true;
            // Run last, after the defaults above; it turns off server reads in the same way as
            // ListBox.
            CustomInitialize();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// A string containing the name of the property of the data objects that should be used
        /// as source for displaying the values.
        /// </summary>
        public string DisplayMemberPath { get; set; }

        /// <summary>
        /// A string containing the name of the property of the data objects that should be used
        /// as data source for displaying the <c>CheckBox.Checked</c> value.
        /// </summary>
        public string CheckedMemberPath { get; set; }

        /// <summary>
        /// true if the ListBox should render the items in the list as HTML; otherwise, false. The default is false.
        /// </summary>
        public bool IsContentHtml { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether items in the list should be grouped
        /// using the groups defined in the source collection view's <c>GroupDescriptions</c>.
        /// </summary>
        public bool ShowGroups { get; set; }

        /// <summary>
        /// Gets or sets the label text for the "Select All" option.
        /// </summary>
        public string SelectAllLabel { get; set; }

        /// <summary>
        /// Gets or sets the visibility of the check box for the "Select All" option.
        /// </summary>
        public bool ShowSelectAllCheckbox { get; set; }

        /// <summary>
        /// Gets or sets the visibility of the filter input inside the dropdown panel. Default value is false.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowFilterInput { get; set; }

        /// <summary>
        /// Gets or sets the placeholder text of filter input inside the dropdown panel.
        /// </summary>
        public string FilterInputPlaceholder { get; set; }

        /// <summary>
        /// Gets or sets whether the items in the list are checked based on their content match with filter text. Default value is true.
        /// </summary>
        [DefaultValue(true)]
        public bool CheckOnFilter { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.FlexGridEvents.CheckedItemsChanged"/> event.
        /// </summary>
        /// <value>
        /// The call back function name.
        /// </value>
        public string OnClientCheckedItemsChanged { get; set; }
        #endregion

        #region Implementation
        void CustomInitialize()
        {
            DisableServerRead();
        }

        IList<int> _GetCheckedIndexes()
        {
            // Never null once read; the first read creates an empty list.
            return _checkedIndexes ?? (_checkedIndexes = new List<int>());
        }

        void _SetCheckedIndexes(IList<int> value)
        {
            _checkedIndexes = value;
        }

        IEnumerable<object> _GetCheckedValues()
        {
            // Never null once read; the first read creates an empty List<object>.
            return _checkedValues ?? (_checkedValues = new List<object>());
        }

        void _SetCheckedValues(IEnumerable<object> value)
        {
            _checkedValues = value;
        }

        internal override string ClientSubModule
        {
            // Created under the "input." client namespace, the same as ListBox.
            get { return "input."; }
        }
        #endregion
    }
}
