using System.Collections.Generic;
using System.Web.Mvc;
using System.ComponentModel;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Check-list drop-down builder. Selection comes from CheckedIndexes and CheckedValues, and the
    /// single-value combo members are hidden and marked C1Ignore.
    /// </summary>
    public class MultiSelect<T> : ComboBoxBase<T>
    {
        IList<int> _checkedIndexes;
        IEnumerable<object> _checkedValues;

        /// <summary>
        /// Creates one of the <see cref="MultiSelect{T}"/> controls.
        /// </summary>
        /// <param name="helper">The System.Web.Mvc.HtmlHelper object to use.</param>
        /// <param name="selector">The HTML element to bind to.
        /// The selector can be the element id or the html element itself.</param>
        public MultiSelect(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        #region Ctors

        private void Initialize()
        {
            // These three values must stay in step with the DefaultValue attributes on
            // MaxHeaderItems, ShowFilterInput and CheckOnFilter.
            MaxHeaderItems = 2;
            ShowFilterInput = false;
            CheckOnFilter = true;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the collection of indices of the checked items in the list.
        /// </summary>
        public IList<int> CheckedIndexes
        {
			get
			{
				// Never null; the backing list is created on first read.
				return _GetCheckedIndexes();
			}
			set
			{
				_SetCheckedIndexes(value);
			}
        }

        /// <summary>
        /// A string containing the name of the property of the data objects that should be used
        /// as data source for displaying the <c>CheckBox.Checked</c> value.
        /// </summary>
        public string CheckedMemberPath { get; set; }

        /// <summary>
        /// Gets or sets a formatting string that uses the C# syntax to define the format of the header contents.
        /// </summary>
        public string HeaderFormat { get; set; }

        /// <summary>
        /// Gets or sets a callback function that formats the header.
        /// </summary>
        [JsonConverter(typeof(FunctionConverter))]
        public string HeaderFormatter { get; set; }

        /// <summary>
        /// The maximum number of items to display on the header. If more items are selected then the header will show the <see cref="MaxHeaderItems"/> followed by a label
        /// showing how many additional items are selected. The default value is 2.
        /// </summary>
        [DefaultValue(2)]
        public int MaxHeaderItems { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.FlexGridEvents.CheckedItemsChanged"/> event.
        /// </summary>
        /// <value>
        /// The call back function name.
        /// </value>
        public string OnClientCheckedItemsChanged { get; set; }

        /// <summary>
        /// Gets the collection of values of the checked items in the list.
        /// </summary>
        public IEnumerable<object> CheckedValues
        {
			get
			{
				// Never null; an empty List<object> is created on first read.
				return _GetCheckedValues();
			}
			set
			{
				_SetCheckedValues(value);
			}
        }
        #endregion       

        #region Hidden Public Properties

        /// <summary>
        /// Gets a value indicating whether to update the inner selected item reference if the selected item is no longer in the ListView.Items collection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), C1Ignore]
        public override bool AutoExpandSelection { get; set; }

        /// <summary>
        /// A string containing the name of the property of the data objects that should be used as data source for the Text.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), C1Ignore]
        public override string HeaderPath { get; set; }

        /// <summary>
        /// Always false on <see cref="MultiSelect{T}"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), C1Ignore]
        public override bool IsRequired { get; set; }

        /// <summary>
        /// Always false on <see cref="MultiSelect{T}"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), C1Ignore]
        public override bool IsEditable { get; set; }

        /// <summary>
        /// Read only
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), C1Ignore]
        public override int SelectedIndex { get; set; }

        /// <summary>
        /// Read only
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), C1Ignore]
        public override T SelectedItem { get; set; }

        /// <summary>
        /// Read only
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), C1Ignore]
        public override object SelectedValue { get; set; }

        /// <summary>
        /// Always null on <see cref="MultiSelect{T}"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), C1Ignore]
        public override string OnClientTextChanged { get; set; }

        /// <summary>
        /// Read only
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), C1Ignore]
        public override string Text { get; set; }

        /// <summary>
        /// Gets or sets the label text for the "Select All" option inside the dropdown panel.
        /// </summary>
        public string SelectAllLabel { get; set; }

        /// <summary>
        /// Gets or sets the visibility of the check box for the "Select All" option inside the dropdown panel.
        /// </summary>
        public bool ShowSelectAllCheckbox { get; set; }

        /// <summary>
        /// Gets or sets the visibility of the filter input inside the dropdown panel. Default value is false.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowFilterInput { get; set; }

        /// <summary>
        /// Gets or sets whether the items in the list are checked based on their content match with filter text. Default value is true.
        /// </summary>
        [DefaultValue(true)]
        public bool CheckOnFilter { get; set; }

        /// <summary>
        /// Gets or sets the placeholder text of filter input inside the dropdown panel.
        /// </summary>
        public string FilterInputPlaceholder { get; set; }

        /// <summary>
        /// Set the Name attribute
        /// </summary>
        [Ignore]
        public string Name
        {
            get
            {
                // Name is kept in the "wj-name" HTML attribute, not in a field, and [Ignore]
                // leaves it out of the serialized options.
                return HtmlAttributes["wj-name"];
            }
            set
            {
                // Assigning null stores null under the key rather than removing the attribute.
                HtmlAttributes["wj-name"] = value;
            }
        }
        #endregion

        #region Implementation
        IList<int> _GetCheckedIndexes()
        {
            // Lazy creation, so a null assigned through the setter becomes a new empty list on the
            // next read.
            if (_checkedIndexes == null)
            {
                _checkedIndexes = new List<int>();
            }
            return _checkedIndexes;
        }

        void _SetCheckedIndexes(IList<int> value)
        {
            _checkedIndexes = value;
        }

        IEnumerable<object> _GetCheckedValues()
        {
            // Same lazy pattern as the checked indexes: the caller can add values without
            // assigning a collection first.
            if (_checkedValues == null)
            {
                _checkedValues = new List<object>();
            }
            return _checkedValues;
        }

        void _SetCheckedValues(IEnumerable<object> value)
        {
            _checkedValues = value;
        }
        #endregion
    }
}
