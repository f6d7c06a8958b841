using System.ComponentModel;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.Rendering;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;
using System.Text.Encodings.Web;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The <see cref="ListBox{T}"/> control presents a list of values that users can scroll through
    /// and from which they can select items.
    /// <para>Values may be bound or unbound, and may contain hierarchical <b>group</b> data.</para>
    /// </summary>
    [Scripts(typeof(Input))]
    public partial class ListBox<T> : ItemsBoundControl<T>
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="ListBox{T}"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> object that is used to render the ASP.NET MVC view.
        /// For more information, see <see cref="Control.HtmlHelper"/>.</param>
        /// <param name="selector">The jQuery expression for the element to contain the control.</param>
        public ListBox(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // ListBox derives from ItemsBoundControl rather than ComboBoxBase, so none of
            // ComboBoxBase's selection bookkeeping applies. SelectedItem and SelectedIndex here
            // are independent plain properties.
            Initialize();
        }
        #endregion ctor

        #region fields
        private string _itemTemplateId;
        private string _itemTemplateContent;
        private IList<int> _checkedIndexes;
        private IEnumerable<object> _checkedValues;
        #endregion fields

        #region object model
        /// <summary>
        /// Gets or sets the binding path for the property to display.
        /// </summary>
        public string DisplayMemberPath { get; set; }

        /// <summary>
        /// Gets or sets the binding path for the selected value property.
        /// </summary>
        public string SelectedValuePath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to render items as HTML.
        /// </summary>
        public bool IsContentHtml { get; set; }

        /// <summary>
        /// Gets or sets a javascript function used to get the display text from an item.
        /// </summary>
        [JsonConverter(typeof(FunctionConverter))]
        public string ItemFormatter { get; set; }

        /// <summary>
        /// Gets or sets the index of the selected item.
        /// </summary>
        [DefaultValue(-1)]
        public int SelectedIndex { get; set; }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        public T SelectedItem { get; set; }

        /// <summary>
        /// Gets or sets the selected value.
        /// </summary>
        public object SelectedValue { get; set; }

        /// <summary>
        /// Gets or sets the maximum height of the control, in pixels.
        /// </summary>
        /// <remarks>
        /// Use the <see cref="ListBox{T}.MaxHeight"/> property instead of <see cref="Control.Width"/> and <see cref="Control.Height"/>
        /// if you want the control to resize based on its content, up to the specified maximum width and height values.
        /// <para>The actual height of the control will be stored in the server after the changes are sent to the server.</para>
        /// </remarks>
        public double MaxHeight { get; set; }

        /// <summary>
        /// Gets or sets the Id of the template to render items.
        /// </summary>
        [JsonConverter(typeof(TemplateConverter), true)]
        public string ItemTemplateId
        {
            get { return _GetItemTemplateId(); }
            set { _SetItemTemplateId(value); }
        }

        /// <summary>
        /// Gets or sets a javascript function to call when the <see cref="SelectedIndex"/> property changes.
        /// </summary>
        [Json(true, 2, "selectedIndexChanged")]
        public string OnClientSelectedIndexChanged { get; set; }

        /// <summary>
        /// Gets or sets a javascript function to call when the list of items changes.
        /// </summary>
        public string OnClientItemsChanged { get; set; }

        /// <summary>
        /// Gets or sets the binding path for the property that is set to true or false when an item is checked or unchecked, respectively.
        /// </summary>
        /// <remarks>
        /// When set, this property causes a checkbox to appear next to each item in the list.
        /// </remarks>
        public string CheckedMemberPath { get; set; }

        /// <summary>
        /// Gets or sets a javascript function to call when an item is checked or unchecked.
        /// </summary>
        public string OnClientItemChecked { get; set; }

        /// <summary>
        /// Gets or sets a string containing the content to template to use when rendering items.
        /// </summary>
        [JsonConverter(typeof(TemplateConverter))]
        public string ItemTemplateContent
        {
            get { return _GetItemTemplateContent(); }
            set { _SetItemTemplateContent(value); }
        }

        /// <summary>
        /// Gets or sets a javascript function to call when the checked items change.
        /// </summary>
        public string OnClientCheckedItemsChanged { get; set; }

        /// <summary>
        /// Gets or sets a javascript function that formats the items in the list.
        /// </summary>
        public string OnClientFormatItem { get; set; }

        /// <summary>
        /// Gets or sets a javascript function to call when the list values have been loaded.
        /// </summary>
        public string OnClientLoadedItems { get; set; }

        /// <summary>
        /// Gets or sets a javascript function to call when the list values are being loaded.
        /// </summary>
        public string OnClientLoadingItems { get; set; }

        /// <summary>
        /// Gets or sets an array with the indexes of the checked items.
        /// </summary>
        public IList<int> CheckedIndexes
        {
            // The getter never returns null: it creates an empty list on first read, so callers
            // may Add to it directly.
            get { return _GetCheckedIndexes(); }
            set { _SetCheckedIndexes(value); }
        }

        /// <summary>
        /// Gets or sets an array with the values of the checked items.
        /// </summary>
        public IEnumerable<object> CheckedValues
        {
            // As with CheckedIndexes, a null backing field turns into an empty list on read.
            // Assigning null resets it.
            get { return _GetCheckedValues(); }
            set { _SetCheckedValues(value); }
        }

        /// <summary>
        /// Gets or sets the ARIA role to set on the list element(s).
        /// </summary>
        [DefaultValue("option")]
        public string ItemRole { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show groups in listbox.
        /// </summary>
        public bool ShowGroups { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the search in the list is case sensitive.
        /// <para>The default value is false.</para>
        /// </summary>
        [DefaultValue(false)]
        public bool CaseSensitiveSearch { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the minimum number of items required to enable virtualization.
        /// <para>
        /// When the itemsSource is a CollectionViewService, defaults to -1 (virtualize only if items are loaded from the server).
        /// </para>
        /// </summary>
        [DefaultValue(int.MaxValue)]
        public int VirtualizationThreshold { get; set; }
        #endregion object model

        #region private
        private string _GetItemTemplateId()
        {
            return _itemTemplateId;
        }

        /// <summary>
        /// The template id and the template content exclude each other; whichever is assigned last
        /// wins.
        /// </summary>
        private void _SetItemTemplateId(string id)
        {
            _itemTemplateContent = null;
            _itemTemplateId = id;
        }

        private string _GetItemTemplateContent()
        {
            return _itemTemplateContent;
        }

        /// <summary>
        /// Setting the content discards any template id.
        /// </summary>
        private void _SetItemTemplateContent(string content)
        {
            _itemTemplateId = null;
            _itemTemplateContent = content;
        }
        #endregion

        #region override
        internal override string ClientSubModule
        {
            get
            {
                return "input.";
            }
        }

        /// <summary>
        /// These mirror the DefaultValue attributes, including the "option" ARIA role. Keep them
        /// aligned.
        /// </summary>
        private void Initialize()
        {
            SelectedIndex = -1;
            ItemRole = "option";
            CaseSensitiveSearch = false;
            VirtualizationThreshold = int.MaxValue;
            // CustomInitialize lives in the partial file and turns off server reads.
            CustomInitialize();
        }

        #endregion override
    }
}
