using System.Collections.Generic;
using System.Web.Mvc;
using System.ComponentModel;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Builder for the client list box; the Input script bundle is attached so the client module
    /// under "input." is present when the creation script runs.
    /// </summary>
    [Scripts(typeof(Input))]
    public class ListBox<T> : ItemsBoundControl<T>
    {
        private string _itemTemplateId;
        private string _itemTemplateContent;
        private IList<int> _checkedIndexes;
        private IEnumerable<object> _checkedValues;

        /// <summary>
        /// Creates one of the <see cref="ListBox{T}"/> controls.
        /// </summary>
        /// <param name="helper">The System.Web.Mvc.HtmlHelper object to use.</param>
        /// <param name="selector">The HTML element to bind to.
        /// The selector can be the element id or the html element itself.</param>
        public ListBox(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            // Defaults are set in the constructor so they agree with the DefaultValue attributes
            // on the properties they touch.
            Initialize();
        }

        private void Initialize()
        {
            // -1 means nothing is selected, matching the DefaultValue(-1) attribute on
            // SelectedIndex.
            SelectedIndex = -1;
            ItemRole = "option";
            CaseSensitiveSearch = false;
            // Runs after the defaults above; it turns off server reads, so the items come from the
            // data given here rather than from a server read.
            CustomInitialize();
        }

        /// <summary>
        /// A string containing the name of the property of the data objects that should be used
        /// as source for displaying the values.
        /// </summary>
        public string DisplayMemberPath { get; set; }

        /// <summary>
        /// A string containing the name of the property of the data objects that should be used
        /// as data source for the <see cref="ListBox{T}.SelectedValue"/> property.
        /// </summary>
        public string SelectedValuePath { get; set; }

        /// <summary>
        /// true if the ListBox should render the items in the list as HTML; otherwise, false. The default is false.
        /// </summary>
        public bool IsContentHtml { get; set; }

        /// <summary>
        /// Gets or sets the function used to format the text displayed for each item.
        /// </summary>
        [JsonConverter(typeof(FunctionConverter))]
        public string ItemFormatter { get; set; }

        /// <summary>
        /// Gets or selects the index of the selected item. The default value is -1.
        /// </summary>
        [DefaultValue(-1)]
        public int SelectedIndex { get; set; }

        /// <summary>
        /// Gets or selects the selected item. The default value is null.
        /// </summary>
        public T SelectedItem { get; set; }

        /// <summary>
        /// Gets or sets the selected value.
        /// </summary>
        public object SelectedValue { get; set; }


        /// <summary>
        /// Gets or sets the max height of the control in pixels
        /// </summary>
        /// <value>
        /// A double specifying the max height of the control in pixels. 
        /// The default value is the double maximum, which means that the control expands to fit as many items as possible on screen.
        /// </value>
        public double MaxHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the id of the HTML template used to define the data template for the items in the list.
        /// </summary>
        /// <value>
        /// string specifying the ID of the HTML template element to be used to render the items, or a selector that allows you to find
        /// an element by tag name, class, or attribute (for example '[my-item-template]'). If you do not provide a template, the items
        /// have to be strings, or provide a DisplayMemberPath.
        /// </value>
        [JsonConverter(typeof(Serialization.TemplateConverter), true)]
        public string ItemTemplateId
        {
            // ItemTemplateId and ItemTemplateContent exclude each other; setting either one clears
            // the other.
            get { return _GetItemTemplateId(); }
            set { _SetItemTemplateId(value); }
        }

        /// <summary>
        /// A JavaScript statement or a reference to a function called after the value of the SelectedIndex or SelectedItem properties have changed.
        /// </summary>
        [Json(true, 1, "selectedIndexChanged")]
        public string OnClientSelectedIndexChanged
        {
            get; set;
        }

        /// <summary>
        /// A JavaScript statement or a reference to a function called after the value of the <see cref="ItemsBoundControl{T}.ItemsSource"/> property has changed.
        /// </summary>
        public string OnClientItemsChanged { get; set; }

        /// <summary>
        /// A string containing the name of the property of the data objects that should be used
        /// as data source for displaying the <c>CheckBox.Checked</c> value.
        /// </summary>
        public string CheckedMemberPath { get; set; }

        /// <summary>
        /// A JavaScript statement or a reference to a function called after a check box has been checked or unchecked.
        /// </summary>
        public string OnClientItemChecked { get; set; }

        /// <summary>
        /// Gets or sets the content of the HTML template used to define the data template for the items in the list.
        /// </summary>
        /// <value>
        /// string specifying the outer HTML for an HTML template element to be used to render the items. If you do not provide a
        /// template, the items have to be strings, or provide a <see cref="DisplayMemberPath"/>.
        /// </value>
        [JsonConverter(typeof(Serialization.TemplateConverter))]
        public string ItemTemplateContent {
            get { return _GetItemTemplateContent(); }
            set { _SetItemTemplateContent(value); }
        }

        /// <summary>
        /// A JavaScript statement or a reference to a function called after the checked items in the list have changed.
        /// </summary>
        public string OnClientCheckedItemsChanged { get; set; }

        /// <summary>
        /// A JavaScript statement or a reference to a function called before an item is formatted.
        /// </summary>
        public string OnClientFormatItem { get; set; }

        /// <summary>
        /// Event triggered after loading thru ItemsSource.
        /// </summary>
        public string OnClientLoadedItems { get; set; }

        /// <summary>
        /// Event triggered before loading thru ItemsSource.
        /// </summary>
        public string OnClientLoadingItems { get; set; }

        /// <summary>
        /// Gets or sets the collection of indices of the checked items in the list.
        /// </summary>
        public IList<int> CheckedIndexes
        {
            // Never returns null: a missing list is created empty on first read, and that same
            // list is handed back each time after.
            get { return _GetCheckedIndexes(); }
            set { _SetCheckedIndexes(value); }
        }

        /// <summary>
        /// Gets or sets the collection of values of the checked items in the list.
        /// </summary>
        public IEnumerable<object> CheckedValues
        {
            // Never returns null: an empty list is made on first read. A null assigned here is
            // replaced the next time the value is read.
            get { return _GetCheckedValues(); }
            set { _SetCheckedValues(value); }
        }

        /// <summary>
        /// Gets or sets the ARIA role of the listbox items.
        /// </summary>
        [DefaultValue("option")]
        public string ItemRole { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether items in the list should be grouped
        /// using the groups defined in the source collection view's <c>GroupDescriptions</c>.
        /// </summary>
        public bool ShowGroups { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the search incorporates casing.
        /// </summary>
        [DefaultValue(false)]
        public bool CaseSensitiveSearch { get; set; }

        #region Implementation

        private string _GetItemTemplateId()
        {
            return _itemTemplateId;
        }

        void _SetItemTemplateId(string id)
        {
            // The content is cleared before the id is stored, so the last template setter called
            // decides which template the client gets.
            _itemTemplateContent = null;
            _itemTemplateId = id;
        }

        private string _GetItemTemplateContent()
        {
            return _itemTemplateContent;
        }

        void _SetItemTemplateContent(string content)
        {
            // The id is cleared so that only the inline content is sent to the client.
            _itemTemplateId = null;
            _itemTemplateContent = content;
        }

        void CustomInitialize()
        {
            DisableServerRead();
        }

        private IList<int> _GetCheckedIndexes()
        {
            // Created lazily, so callers can Add to the list without having to assign one first.
            return _checkedIndexes ?? (_checkedIndexes = new List<int>());
        }

        void _SetCheckedIndexes(IList<int> value)
        {
            _checkedIndexes = value;
        }

        IEnumerable<object> _GetCheckedValues()
        {
            return _checkedValues ?? (_checkedValues = new List<object>());
        }

        void _SetCheckedValues(IEnumerable<object> value)
        {
            _checkedValues = value;
        }

        internal override string ClientSubModule
        {
            // The prefix names the client namespace the control's script is created under.
            get { return "input."; }
        }

        #endregion
    }
}
