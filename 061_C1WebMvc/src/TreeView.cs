using System.Collections.Generic;
using System.ComponentModel;
using System.Web.Mvc;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;
using C1.Web.Mvc.Localization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the TreeView control.
    /// </summary>
    [Scripts(typeof(Nav))]
    public class TreeView : Control
    {
        /// <summary>
        /// Only one of _source and _loadActionUrl is in effect: each setter clears the other.
        /// </summary>
        IEnumerable<object> _source;
        string _loadActionUrl;

        public TreeView(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        #region Ctors

        /// <summary>
        /// These values must agree with the DefaultValue(true) attributes on the properties set
        /// here.
        /// </summary>
        void Initialize()
        {
            AutoCollapse = true;
            IsAnimated = true;
            IsReadOnly = true;
            ExpandOnClick = true;
            ExpandOnLoad = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the array of data items to show in the treeview.
        /// </summary>
        [Json("ItemsSource"), JsonConverter(typeof(ItemsSourceConverter))]
        public IEnumerable<object> Source 
        {
            // Serialized to the client under the name "ItemsSource". Unlike the list controls,
            // this can be null, because it is not created lazily.
            get { return _GetSource(); }
            set { _SetSource(value); }
        }

        /// <summary>
        /// Gets or sets the name of the property used to generate child nodes.
        /// </summary>
        public string[] ChildItemsPath { get; set; }

        /// <summary>
        /// Gets or sets the name of the property used as the display value for a node.
        /// </summary>
        /// <value>
        /// The name of the display property.
        /// </value>
        public string[] DisplayMemberPath { get; set; }

        /// <summary>
        /// Gets or sets the name of the property used as the path to the inmage for a node.
        /// </summary>
        /// <value>
        /// The name of the banding property.
        /// </value>
        public string[] ImageMemberPath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the items are HTML.
        /// </summary>
        public bool IsContentHtml { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to display check box for items in the list.
        /// </summary>
        public bool ShowCheckboxes { get; set; }

        /// <summary>
        /// Gets or sets a value that determines whether to collapse nodes at the
        /// current node level when one of them is expanded.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoCollapse { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use animation when expanding or
        /// collapsing nodes.
        /// </summary>
        [DefaultValue(true)]
        public bool IsAnimated { get; set; }

        /// <summary>
        /// Gets or sets whether users can edit the nodes of the TreeView.
        /// </summary>
        [DefaultValue(true)]
        public bool IsReadOnly { get; set; }
        /// <summary>
        /// Gets or sets a value that indicates whether to allow drag and drop for tree nodes.
        /// </summary>
        public bool AllowDragging { get; set; }

        /// <summary>
        /// Gets or sets a value that determines whether to expand sub-items when a root item is clicked.
        /// </summary>
        [DefaultValue(true)]
        public bool ExpandOnClick { get; set; }

        /// <summary>
        /// Gets or sets the function used to determine additional child items to load for an item,
        /// when the user lazily expands the item.
        /// </summary>
        [JsonConverter(typeof(FunctionConverter))]
        public string LazyLoadFunction { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.ItemsSourceChanged"/> event.
        /// </summary>
        public string OnClientItemsSourceChanged { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.LoadingItems"/> event.
        /// </summary>
        public string OnClientLoadingItems { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.LoadedItems"/> event.
        /// </summary>
        public string OnClientLoadedItems { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.ItemClicked"/> event.
        /// </summary>
        public string OnClientItemClicked { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.SelectedItemChanged "/> event.
        /// </summary>
        public string OnClientSelectedItemChanged { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.CheckedItemsChanged"/> event.
        /// </summary>
        public string OnClientCheckedItemsChanged { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.IsCollapsedChanging"/> event.
        /// </summary>
        public string OnClientIsCollapsedChanging { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.IsCollapsedChanged"/> event.
        /// </summary>
        public string OnClientIsCollapsedChanged { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.IsCheckedChanging"/> event.
        /// </summary>
        public string OnClientIsCheckedChanging { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.IsCheckedChanged"/> event.
        /// </summary>
        public string OnClientIsCheckedChanged { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.FormatItem"/> event.
        /// </summary>
        public string OnClientFormatItem { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.DragStart"/> event.
        /// </summary>
        public string OnClientDragStart { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.DragOver"/> event.
        /// </summary>
        public string OnClientDragOver { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.Drop"/> event.
        /// </summary>
        public string OnClientDrop { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.DragEnd"/> event.
        /// </summary>
        public string OnClientDragEnd { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.NodeEditStarting"/> event.
        /// </summary>
        public string OnClientNodeEditStarting { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.NodeEditStarted"/> event.
        /// </summary>
        public string OnClientNodeEditStarted { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.NodeEditEnding"/> event.
        /// </summary>
        public string OnClientNodeEditEnding { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.NodeEditEnded"/> event.
        /// </summary>
        public string OnClientNodeEditEnded { get; set; }

        /// <summary>
        /// Gets data url for lazy load through ajax request.
        /// </summary>
        /// <value>Data url for lazy load through ajax request.</value>
        public string LazyLoadActionUrl { get; set; }

        /// <summary>
        /// Gets data url for loading through ajax request.
        /// </summary>
        /// <value>Data url for loading through ajax request.</value>
        public string LoadActionUrl
        {
            // Assigning a load URL drops any Source given inline, so the last one assigned wins.
            get { return _GetLoadActionUrl(); }
            set { _SetLoadActionUrl(value); }
        }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.ReponseTextParsing"/> event.
        /// </summary>
        public string OnClientReponseTextParsing { get; set; }

        /// <summary>
        /// Gets or sets a callback function for the <see cref="C1.Web.Mvc.TreeViewEvents.RequestDataStringifying"/> event.
        /// </summary>
        public string OnClientRequestDataStringifying { get; set; }

        /// <summary>
        /// Gets or set a value that determines whether to expand sub-items when the tree is initialized.
        /// </summary>
        [DefaultValue(true)]
        public bool ExpandOnLoad { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to check items when user clicked its check box or its text.
        /// </summary>
        public bool CheckOnClick { get; set; }

        /// <summary>
        /// Gets or sets a string containing the name of the property of the data objects that should be used
        /// as source for displaying the CheckBox.Checked value.
        /// </summary>
        public string[] CheckedMemberPath { get; set; }
        #endregion

        #region Implementation

        private IEnumerable<object> _GetSource()
        {
            return _source;
        }

        void _SetSource(IEnumerable<object> value)
        {
            // Setting inline data drops the load URL, so the two never reach the client together.
            _source = value;
            _loadActionUrl = null;
        }

        private string _GetLoadActionUrl()
        {
            return _loadActionUrl;
        }

        void _SetLoadActionUrl(string value)
        {
            // The order of the two assignments does not matter, since each setter writes only its
            // own field and clears the other.
            _loadActionUrl = value;
            _source = null;
        }

        internal override string ClientSubModule
        {
            // Must match the Nav bundle named in the Scripts attribute.
            get { return "nav."; }
        }
        #endregion
    }
}
