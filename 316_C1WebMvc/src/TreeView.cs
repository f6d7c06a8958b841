using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using jsonObj = C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// C1 TreeView extension.
    /// </summary>
    public class TreeView : Control
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeView"/> class.
        /// </summary>
        public TreeView()
        {
            // Five flags start true. IsReadOnly is among them, so a new tree is not editable
            // unless the markup changes it.
            Initialize();
        }

        private void Initialize()
        {
            AutoCollapse = true;
            IsAnimated = true;
            IsReadOnly = true;
            ExpandOnClick = true;
            ExpandOnLoad = true;
        }

        #region Properties
        /// <summary>
        /// Gets or sets an IEnumerable object that represents the source object of a data-bound TreeView to populate the list with. 
        /// </summary>
        [C1Ignore, jsonObj.Json("ItemsSource")]
        public IEnumerable<object> Source
        {
            get
            {
                // Source and LoadActionUrl are mutually exclusive: setting either one clears the
                // other.
                return _GetSource();
            }
            set
            {
                _SetSource(value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the between property path sections to a child collections. 
        /// </summary>
        [C1Ignore]
        public string[] ChildItemsPath { get; set; }

        /// <summary>
        /// Gets or sets the name of the property path to display. 
        /// </summary>
        [C1Ignore]
        public string[] DisplayMemberPath { get; set; }

        /// <summary>
        /// Gets or sets the name of the property path to take the node Image value from. 
        /// </summary>
        [C1Ignore]
        public string[] ImageMemberPath { get; set; }

        /// <summary>
        /// Gets or sets whether the DisplayMemberPath value should be used as HTML.
        /// </summary>
        [C1Ignore]
        public bool IsContentHtml { get; set; }

        /// <summary>
        /// Gets or sets whether nodes with UseContentAsHtml display a CheckBox.
        /// </summary>
        [C1Ignore]
        public bool ShowCheckboxes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether nodes auto collapse their children nodes when another nodes is expanded.
        /// </summary>
        [C1Ignore, DefaultValue(true)]
        public bool AutoCollapse { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the TreeView control expands and collapses nodes use animations.
        /// </summary>
        [C1Ignore, DefaultValue(true)]
        public bool IsAnimated { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the tree is editable.
        /// </summary>
        [C1Ignore, DefaultValue(true)]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user can drag nodes.
        /// </summary>
        [C1Ignore]
        public bool AllowDragging { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user can expand and collapse nodes by clicking on them.
        /// </summary>
        [C1Ignore, DefaultValue(true)]
        public bool ExpandOnClick { get; set; }

        /// <summary>
        /// Gets or sets a client-side function that may be used to replace the population callback available for nodes. 
        /// </summary>
        [C1Ignore]
        public string LazyLoadFunction { get; set; }
        #endregion

        #region Events

        /// <summary>
        /// Gets or sets the client side event handler that is called when ItemsSource is changed.
        /// </summary>
        [C1Ignore]
        public string OnClientItemsSourceChanged { get; set; }

        /// <summary>
        /// Gets or sets the client side event handler that is called when populating child nodes.
        /// </summary>
        [C1Ignore]
        public string OnClientLoadingItems { get; set; }

        /// <summary>
        /// Gets or sets the client side event handler that is called after child nodes have been populated.
        /// </summary>
        [C1Ignore]
        public string OnClientLoadedItems { get; set; }

        /// <summary>
        /// Gets or sets the client side event handler that is called when a node is clicked.
        /// </summary>
        [C1Ignore]
        public string OnClientItemClicked { get; set; }

        /// <summary>
        /// Gets or sets the client side event handler that is called after SelectedItem has changed.
        /// </summary>
        [C1Ignore]
        public string OnClientSelectedItemChanged { get; set; }

        /// <summary>
        /// Gets or sets the client side event handler that is called after the Checked items have changed.
        /// </summary>
        [C1Ignore]
        public string OnClientCheckedItemsChanged { get; set; }

        /// <summary>
        /// Gets or sets the client side event handler that is called before Collapsed is changed.
        /// </summary>
        [C1Ignore]
        public string OnClientIsCollapsedChanging { get; set; }

        /// <summary>
        /// Gets or sets the client side event handler that is called after Collapsed has changed.
        /// </summary>
        [C1Ignore]
        public string OnClientIsCollapsedChanged { get; set; }

        /// <summary>
        /// Gets or sets the client side event handler that is called before Checked is changed.
        /// </summary>
        [C1Ignore]
        public string OnClientIsCheckedChanging { get; set; }

        /// <summary>
        /// Gets or sets the client side event handler that is called after Checked has changed.
        /// </summary>
        [C1Ignore]
        public string OnClientIsCheckedChanged { get; set; }

        /// <summary>
        /// Gets or sets the client side event handler that is called for each item just before it is displayed.
        /// </summary>
        [C1Ignore]
        public string OnClientFormatItem { get; set; }

        /// <summary>
        /// Gets or sets the client side event handler that is called when a node is starting being dragged.
        /// </summary>
        [C1Ignore]
        public string OnClientDragStart { get; set; }

        /// <summary>
        /// Gets or sets the client side event handler that is called when a node is being dragged over this TreeView.
        /// </summary>
        [C1Ignore]
        public string OnClientDragOver { get; set; }

        /// <summary>
        /// Gets or sets the client side event handler that is called when a node is dropped on this TreeView.
        /// </summary>
        [C1Ignore]
        public string OnClientDrop { get; set; }

        /// <summary>
        /// Gets or sets the client side event handler that is called when a node is dropped on a node (after OnClientDrop).
        /// </summary>
        [C1Ignore]
        public string OnClientDragEnd { get; set; }

        /// <summary>
        /// Gets or sets the client side event handler that is called on node starting be edit.
        /// </summary>
        [C1Ignore]
        public string OnClientNodeEditStarting { get; set; }

        /// <summary>
        /// Gets or sets the client side event handler that is called on node started be edit.
        /// </summary>
        [C1Ignore]
        public string OnClientNodeEditStarted { get; set; }

        /// <summary>
        /// Gets or sets the client side event handler that is called on node ending be edit.
        /// </summary>
        [C1Ignore]
        public string OnClientNodeEditEnding { get; set; }

        /// <summary>
        /// Gets or sets the client side event handler that is called on node ended be edit.
        /// </summary>
        [C1Ignore]
        public string OnClientNodeEditEnded { get; set; }
        #endregion

        #region LazyLoad & ShortCut

        /// <summary>
        /// Gets or sets the client function that called on the node expanded, LazyLoadFunction will be replaced by this property.
        /// </summary>
        [C1Ignore]
        public string LazyLoadActionUrl { get; set; }

        /// <summary>
        /// Gets or sets the url that called automatically when node is expanded first time. Will disable client method assigned. Source will set this property to empty.
        /// </summary>
        [C1Ignore]
        public string LoadActionUrl
        {
            get
            {
                return
                _GetLoadActionUrl();
            }
            set
            {
                // Assigning any URL, even null, clears Source. The last of the two properties
                // assigned wins.
                _SetLoadActionUrl(value);
            }
        }
        /// <summary>
        /// Gets or sets the client side event handler that is called before the respone is parsed into data items.
        /// </summary>
        [C1Ignore]
        public string OnClientReponseTextParsing { get; set; }

        /// <summary>
        /// Gets or sets the eclient side event handler that is called before the request data is converted to a JSON string.
        /// </summary>
        [C1Ignore]
        public string OnClientRequestDataStringifying { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the first child node is expanded when the source is initialized.
        /// </summary>
        [C1Ignore, DefaultValue(true)]
        public bool ExpandOnLoad { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the node check box is checked when a node is clicked.
        /// </summary>
        [C1Ignore]
        public bool CheckOnClick { get; set; }

        /// <summary>
        /// Gets or sets the name of the property path to take the node checkbox value from.
        /// </summary>
        [C1Ignore]
        public string[] CheckedMemberPath { get; set; }
        #endregion

        #region Ignored

        private IEnumerable<object> _source;

        private IEnumerable<object> _GetSource()
        {
            return _source;
        }

        private void _SetSource(IEnumerable<object> value)
        {
            // Assigning Source, even to null, discards LoadActionUrl.
            _source = value;
            // Make Source & LoadActionUrl exclusive.
            _loadActionUrl = null;
        }

        private string _loadActionUrl;

        private string _GetLoadActionUrl() {
            return _loadActionUrl;
        }

        private void _SetLoadActionUrl(string value) {
            _loadActionUrl = value;
            // Make Source & LoadActionUrl exclusive.
            _source = null;
        }
        #endregion
    }
}
