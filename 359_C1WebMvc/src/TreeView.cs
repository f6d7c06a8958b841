using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The TreeView renders a tree of hierarchical data items.
    /// </summary>
    [Scripts(typeof(Nav))]
    public class TreeView : Control
    {
        /// <summary>
        /// Source and LoadActionUrl are mutually exclusive: setting one clears the other.
        /// </summary>
        private IEnumerable<object> _source;
        private string _loadActionUrl;

        /// <summary>
        /// Client module prefix; the nav module hosts this control's client script.
        /// </summary>
        internal override string ClientSubModule
        {
            get { return "nav."; }
        }
        /// <summary>
        /// Initializes a new instance of the TreeView class with the given helper and selector.
        /// </summary>
        /// <param name="helper">
        /// <see cref="IHtmlHelper"/> object used by current <see cref="Control"/>.
        /// </param>
        /// <param name="selector">
        /// jQuery selector used to attach the control. 
        /// </param>
        public TreeView(IHtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        /// <summary>
        /// These values must stay in step with the DefaultValue attributes; IsReadOnly starts true,
        /// so editing needs an explicit false.
        /// </summary>
        private void Initialize()
        {
            AutoCollapse = true;
            IsAnimated = true;
            IsReadOnly = true;
            ExpandOnClick = true;
            ExpandOnLoad = true;
            CollapseWhenDisabled = true;
        }

        /// <summary>
        /// Gets or sets the data items to be displayed.
        /// </summary>
        [Json("ItemsSource")]
        [JsonConverter(typeof(ItemsSourceConverter))]
        public IEnumerable<object> Source
        {
            // Serialized as ItemsSource through ItemsSourceConverter, per the attributes above.
            get { return _GetSource(); }
            // Setting a source drops any LoadActionUrl, so only one way of loading root data is
            // sent to the client.
            set { _SetSource(value); }
        }

        /// <summary>
        /// Gets or sets the path to the property that holds each item's child items.
        /// </summary>
        public string[] ChildItemsPath { get; set; }

        /// <summary>
        /// Gets or sets the path to the property that is displayed for the items.
        /// </summary>
        public string[] DisplayMemberPath { get; set; }

        /// <summary>
        /// Gets or sets the path to the property of the items collection that holds
        /// the URLs of the images corresponding to the items. 
        /// </summary>
        /// <remarks>
        /// NOTE: When <see cref="ShowCheckboxes"/> is true, the presentation
        /// mode of checkboxes is not allowed.
        /// </remarks>
        public string[] ImageMemberPath { get; set;     }
        
        /// <summary>
        /// Gets or sets the value indicating whether treat displayMemberPath content as html.
        /// </summary>
        /// <remarks>
        /// default value is false.NOTE: When <see cref="ShowCheckboxes"/> is true, this property should be false.
        /// </remarks>
        public bool IsContentHtml { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether renders checkboxes for checkbox-style for each nodes.
        /// </summary>
        public bool ShowCheckboxes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether collapse the expanded node
        /// when one of its sibling nodes is expanded.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoCollapse { get; set; }
      
        /// <summary>
        /// Gets or sets a value indicating whether to animate when toggling a node.
        /// </summary>
        [DefaultValue(true)]
        public bool IsAnimated { get; set; }

        /// <summary>
        /// Gets or sets	a value indicating whether or not the user can edit the value
        /// of a node in the TreeView.
        /// </summary>
        /// <remarks>
        /// NOTE: When <see cref="ShowCheckboxes"/> is false, the user cannot edit
        /// the value of a node in the treeView.
        /// </remarks>
        [DefaultValue(true)]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the user to drag using the mouse.
        /// </summary>
        public bool AllowDragging { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether clicking on a node expands it.
        /// </summary>
        /// <remarks>
        /// This property is ignored when <see cref="CheckOnClick"/> is set to true.
        /// </remarks>
        [DefaultValue(true)]
        public bool ExpandOnClick { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether clicking on a node collapses it.
        /// </summary>
        public bool CollapseOnClick { get; set; }

        /// <summary>
        /// Gets or sets a function to be used when expanding a node and needing to
        /// load child nodes on demand.
        /// </summary>
        /// <remarks>If this property is used, the <see cref="LazyLoadActionUrl"/>
        /// is ignored.</remarks>
        [JsonConverter(typeof(C1.JsonNet.Converters.FunctionConverter))]
        public string LazyLoadFunction { get; set; }

        #region Client Side Event

        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called when the <see cref="P:C1.Web.Mvc.TreeView.Source"/> is changed.
        /// </summary>
        public string OnClientItemsSourceChanged { get; set; }


        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called when loading child items.
        /// </summary>
        public string OnClientLoadingItems { get; set; }


        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called when loaded child items.
        /// </summary>
        public string OnClientLoadedItems { get; set; }


        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called when clicking an item.
        /// </summary>
        public string OnClientItemClicked { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called when selection changes.
        /// </summary>
        /// <remarks>
        /// NOTE: selectedItem and selectedNode property will change
        /// </remarks>
        public string OnClientSelectedItemChanged { get; set; }


        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called when ShowCheckboxes option is true and  items are checked or unchecked.
        /// </summary>
        public string OnClientCheckedItemsChanged { get; set; }


        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called before TreeViewItem.IsCollapsed value change.
        /// </summary>
        /// <remarks>
        /// Check is the oldValue equals newValue to prevent the IsCollapsed change.
        /// </remarks>
        public string OnClientIsCollapsedChanging { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called after TreeViewItem.IsCollapsed value change.
        /// </summary>
        public string OnClientIsCollapsedChanged { get; set; }


        /// <summary>
        ///  Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called before check property of TreeViewItem is changed.
        /// </summary>
        /// <remarks>
        /// Check is the oldValue equals newValue to prevent the IsChecked change.
        /// </remarks>
        public string OnClientIsCheckedChanging { get; set; }


        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called after check property of TreeViewItem is changed.
        /// </summary>
        public string OnClientIsCheckedChanged { get; set; }


        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called before an item node is created.
        /// </summary>
        /// <remarks>
        /// This can be used to format an item's data before it is displayed.
        /// </remarks>
        public string OnClientFormatItem { get; set; }


        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called a drag operation begins.
        /// </summary>
        public string OnClientDragStart { get; set; }


        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called when an element is dragged over a valid drop target zone.
        /// </summary>
        public string OnClientDragOver { get; set; }


        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called when an element is dropped into a valid drop target zone.
        /// </summary>
        public string OnClientDrop { get; set; }


        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called when a drag operation ends.
        /// </summary>
        public string OnClientDragEnd { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called before a tree node enters edit mode.
        /// </summary>
        public string OnClientNodeEditStarting { get; set; }


        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called after a tree node enters edit mode.
        /// </summary>
        /// <remarks>
        /// A custom edit experience can be provided when this event is raised.
        /// </remarks>
        public string OnClientNodeEditStarted { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called before a tree node exits edit mode.
        /// </summary>
        /// <remarks>
        /// The value in the node can be validated in this event before the edit value gets
        /// applied back to the node.
        /// </remarks>
        public string OnClientNodeEditEnding { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called after a tree node exits edit mode.
        /// </summary>
        public string OnClientNodeEditEnded { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets the url to retrieve child nodes on demand. This url will be used to construct the
        /// "dataSource" in jQuery TreeView widget.
        /// </summary>
        public string LazyLoadActionUrl { get; set; }

        /// <summary>
        /// Gets or sets the url to load the root node on demand. This url will be used to pass to jQuery ajax to send a get request to retrieve data.
        /// </summary>
        public string LoadActionUrl { 
            // Null whenever Source was set after this URL.
            get { return _GetLoadActionUrl(); } 
            // Setting a URL drops any Source; the last of the two assigned wins.
            set { _SetLoadActionUrl(value); } }

        
        /// <summary>
        /// Gets or sets the ajax response text parsing function.
        /// </summary>
        public string OnClientReponseTextParsing { get; set; }
        /// <summary>
        /// Gets or sets the data stringifying function when request data to server.
        /// </summary>
        public string OnClientRequestDataStringifying { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether toggle it's state once it has been loaded.
        /// </summary>
        [DefaultValue(true)]
        public bool ExpandOnLoad { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether toggle(collapse/expande) node once a node is check,be effective if "showCheckboxes" is true.
        /// </summary>
        public bool CheckOnClick { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether prevent a node from being collapse once its checked,be effective when showCheckboxes is true and autoCollapse is true.
        /// </summary>
        [DefaultValue(true)]
        public bool CollapseWhenDisabled { get; set; }
        /// <summary>
        /// Gets or sets the path to the property that holds the checked state of each item in the collection.
        /// </summary>
        /// <remarks>
        /// This only works when <see cref="C1.Web.Mvc.TreeView.ShowCheckboxes"/> is true.
        /// </remarks>
        public string[] CheckedMemberPath { get; set; }


        #region ** private

        private IEnumerable<object> _GetSource()
        {
            return _source;
        }

        /// <summary>
        /// Clears the load URL so the client never gets both inline items and a remote root load.
        /// </summary>
        private void _SetSource(IEnumerable<object> value)
        {
            _source = value;
            _loadActionUrl = null;
        }

        private string _GetLoadActionUrl()
        {
            return _loadActionUrl;
        }

        /// <summary>
        /// Clears the source so the client never gets both a remote root load and inline items.
        /// </summary>
        private void _SetLoadActionUrl(string value)
        {
            _loadActionUrl = value;
            _source = null;
        }

        #endregion
    }
}
