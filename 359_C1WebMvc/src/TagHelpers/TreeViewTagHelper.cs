using System;
using System.Collections.Generic;
using System.Linq;
using C1.Web.Mvc.TagHelpers;
using C1.Web.Mvc;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Collections;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Html;

namespace C1.Web.Mvc.TagHelpers {
    /// <summary>
    /// Tag helper for the c1-tree-view element. Each attribute is forwarded straight to the wrapped
    /// TreeView (TObject), so the tag helper keeps no copy of its own except for the
    /// comma-separated member paths further down.
    /// </summary>
    [HtmlTargetElement("c1-tree-view")]
    public class TreeViewTagHelper : ControlTagHelper<TreeView>
    {
        /// <summary>
        /// Gets or sets the source data items.
        /// </summary>
        public IEnumerable<object> Source
        {
            get
            {
                // Getter and setter both go through TObject, so a value set here is visible to any
                // code that reads the control afterwards, and nothing is cached in the tag helper.
                return TObject.Source;
            }
            set
            {
                TObject.Source = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the nodes should be rendered as HTML content.
        /// </summary>
        public bool IsContentHtml {
            get
            {
                return TObject.IsContentHtml;
            }
            set
            {
                TObject.IsContentHtml = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the nodes show check boxes.
        /// </summary>
        public bool ShowCheckboxes
        {
            get
            {
                return TObject.ShowCheckboxes;
            }
            set
            {
                TObject.ShowCheckboxes = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether sibling nodes are automatically collapsed.
        /// </summary>
        public bool AutoCollapse
        {
            get
            {
                return TObject.AutoCollapse;
            }
            set
            {
                TObject.AutoCollapse = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether nodes are animated when they are expanded or collapsed.
        /// </summary>
        public bool IsAnimated
        {
            get
            {
                return TObject.IsAnimated;
            }
            set
            {
                TObject.IsAnimated = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the control is in read-only mode.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return TObject.IsReadOnly;
            }
            set
            {
                TObject.IsReadOnly = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether users should be able to rearrange the nodes by dragging them.
        /// </summary>
        public bool AllowDragging
        {
            get
            {
                return TObject.AllowDragging;
            }
            set
            {
                TObject.AllowDragging = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether expansion and collapsing of a node is done when the node is clicked.
        /// </summary>
        public bool ExpandOnClick
        {
            get
            {
                return TObject.ExpandOnClick;
            }
            set
            {
                TObject.ExpandOnClick = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether collapsing of a node should be triggered by the click event.
        /// </summary>
        public bool CollapseOnClick
        {
            get
            {
                return TObject.CollapseOnClick;
            }
            set
            {
                TObject.CollapseOnClick = value;
            }
        }
        /// <summary>
        ///  Gets or sets the name of the client-side JS function to invoke for 
        ///  lazy loading (e.g. "loadData").
        /// </summary>
        /// <remarks>
        /// See the client-side LazyLoadFunction property reference for a description 
        /// of how to write the "loadData" JS function.
        /// </remarks>
        public string LazyLoadFunction
        {
            get
            {
                return TObject.LazyLoadFunction;
            }
            set
            {
                TObject.LazyLoadFunction = value;
            }
        }
        /// <summary>
        /// Represents the callback to invoke when the ItemsSource collection has changed.
        /// </summary>
        public string ItemsSourceChanged
        {
            get
            {
                // Callback attributes hold the name of a client-side function as a string; the
                // server passes the name along and never checks that the function exists.
                return TObject.OnClientItemsSourceChanged;
            }
            set
            {
                TObject.OnClientItemsSourceChanged = value;
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke before expanding a node and loading its child items.
        /// </summary>
        /// <remarks>
        /// If this call handles the expanding operation by itself then it should 
        /// to call preventDefault on the event object passed as the first parameter to the callback.
        /// </remarks>
        public string LoadingItems
        {
            get
            {
                // Per the remarks above, the client callback can cancel the built-in
                // expand-and-load by calling preventDefault on its event argument.
                return TObject.OnClientLoadingItems;
            }
            set
            {
                TObject.OnClientLoadingItems = value;
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke after expanding a node and receiving its child items from the server.
        /// </summary>
        public string LoadedItems
        {
            get
            {
                return TObject.OnClientLoadedItems;
            }
            set
            {
                TObject.OnClientLoadedItems = value;
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke when the user clicks an item.
        /// </summary>
        public string ItemClicked
        {
            get
            {
                return TObject.OnClientItemClicked;
            }
            set
            {
                TObject.OnClientItemClicked = value;
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke when the selected node has changed.
        /// </summary>
        ///<remarks>
        /// Selected node means that the node is clicked.
        ///</remarks>
        public string SelectedItemChanged
        {
            get
            {
                return TObject.OnClientSelectedItemChanged;
            }
            set
            {
                TObject.OnClientSelectedItemChanged = value;
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke after a checkbox in the tree is checked.
        /// </summary>
        public string CheckedItemsChanged
        {
            get
            {
                return TObject.OnClientCheckedItemsChanged;
            }
            set
            {
                TObject.OnClientCheckedItemsChanged = value;
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke before expanding/collapsing a node.
        /// </summary>
        public string IsCollapsedChanging
        {
            get
            {
                return TObject.OnClientIsCollapsedChanging;
            }
            set
            {
                TObject.OnClientIsCollapsedChanging = value;
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke when a node is expanded/collapsed.
        /// </summary>
        public string IsCollapsedChanged
        {
            get
            {
                return TObject.OnClientIsCollapsedChanged;
            }
            set
            {
                TObject.OnClientIsCollapsedChanged = value;
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke before checking a node.
        /// </summary>
        public string IsCheckedChanging
        {
            get
            {
                return TObject.OnClientIsCheckedChanging;
            }
            set
            {
                TObject.OnClientIsCheckedChanging = value;
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke when a node is checked.
        /// </summary>
        public string IsCheckedChanged
        {
            get
            {
                return TObject.OnClientIsCheckedChanged;
            }
            set
            {
                TObject.OnClientIsCheckedChanged = value;
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke before creating and binding each item to the UI.
        /// </summary>
        public string FormatItem
        {
            get
            {
                return TObject.OnClientFormatItem;
            }
            set
            {
                TObject.OnClientFormatItem = value;
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke before the drag-and-drop operation begins.
        /// </summary>
        public string DragStart
        {
            get
            {
                return TObject.OnClientDragStart;
            }
            set
            {
                TObject.OnClientDragStart = value;
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke when the user drags an item over another item.
        /// </summary>
        public string DragOver
        {
            get
            {
                return TObject.OnClientDragOver;
            }
            set
            {
                TObject.OnClientDragOver = value;
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke when the user drops an item onto another item.
        /// </summary>
        public string Drop
        {
            get
            {
                return TObject.OnClientDrop;
            }
            set
            {
                TObject.OnClientDrop = value;
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke when the item dragging ends.
        /// </summary>
        public string DragEnd
        {
            get
            {
                return TObject.OnClientDragEnd;
            }
            set
            {
                TObject.OnClientDragEnd = value;
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke before entering a edit mode. (AllowEditing is true.)
        /// </summary>
        public string NodeEditStarting
        {
            get
            {
                return TObject.OnClientNodeEditStarting;
            }
            set
            {
                TObject.OnClientNodeEditStarting = value;
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke after entering a edit mode. (AllowEditing is true.)
        /// </summary>
        public string NodeEditStarted
        {
            get
            {
                return TObject.OnClientNodeEditStarted;
            }
            set
            {
                TObject.OnClientNodeEditStarted = value;
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke before ending a edit mode. (AllowEditing is true.)
        /// </summary>
        public string NodeEditEnding
        {
            get
            {
                return TObject.OnClientNodeEditEnding;
            }
            set
            {
                TObject.OnClientNodeEditEnding = value;
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke after ending a edit mode. (AllowEditing is true.)
        /// </summary>
        public string NodeEditEnded
        {
            get
            {
                return TObject.OnClientNodeEditEnded;
            }
            set
            {
                TObject.OnClientNodeEditEnded = value;
            }
        }
        /// <summary>
        /// <para>
        /// Gets or sets the action URL from which to retrieve data for LazyLoadFunction function.
        /// The HTTP method is GET, action parameters are path: string, offset: int, count: int.
        ///</para>
        /// <para>
        /// For example, example setting value "/Home/Read" will generates request as following:
        ///</para>
        /// <code>GET /Home/Read?path=/B/EF&amp;offset=0&amp;count=10 HTTP/1.1</code>
        /// <para>
        /// The offset means start from the first child node, count means how many child nodes to return.
        ///</para>
        /// <para>
        /// Response data is a JSON containing an array of 'items' as well as the 'total' count, for example:
        ///</para>
        /// <code>{"items":[{"value":0,"text":"First"},{"value":1,"text":"Second"},{"value":2,"text":"Third"}],"total":3}</code>
        /// <para>
        /// Please note the first letter in the 'items' and 'total' are lowercases. They are exactly the same as the definitions
        /// of javascript variable LazyLoadFunction.
        ///</para>
        /// <para>
        ///( Handling the LazyLoadFunction event by client function and set it to the ItemsSource property in the callback is the same as
        /// using this property. )
        ///</para>
        /// </summary>
        /// <seealso cref="LoadActionUrl"/>
        public string LazyLoadActionUrl
        {
            get
            {
                // Requests sent to this URL carry path, offset and count. For example offset=0 and
                // count=10 asks for the first ten children of the node at that path, and the reply
                // is expected as {"items":[...],"total":n} with lowercase keys.
                return TObject.LazyLoadActionUrl;
            }
            set
            {
                TObject.LazyLoadActionUrl = value;
            }
        }
        /// <summary>
        /// Gets or sets the action URL from which to retrieve data in the JSON format.
        /// The HTTP method is GET, action parameters are path: string.
        /// For example, if set value "/Home/Load" will generates request as following:
        /// <code>GET /Home/Load?path=/B/EF HTTP/1.1</code>
        /// Response data is a JSON containing an array of 'items', for example:
        /// <code>[{"value":0,"text":"First"},{"value":1,"text":"Second"},{"value":2,"text":"Third"}]</code>
        /// If the data to the TreeView is loaded with the LoadActionUrl property, the user will be able to drag and drop expanded
        /// nodes between different levels client-side, but the drop operation will be canceled and the changes
        /// won't be sent to the server (unlike with the AjaxDragDrop property). The LazyLoadActionUrl property only supports subnodes 
        /// that can be loaded from the server side and filter them on the basis of a specific node path, passed to the server within the request. 
        /// Unlike LazyLoadActionUrl, LoadActionUrl is designed as more general.
        /// </summary>
        public string LoadActionUrl
        {
            get
            {
                // Unlike LazyLoadActionUrl, requests here carry only path with no offset or count,
                // and the reply is a bare JSON array of items.
                return TObject.LoadActionUrl;
            }
            set
            {
                TObject.LoadActionUrl = value;
            }
        }
        /// <summary>
        /// Represents the callback to invoke before parsing the response data on LazyLoadFunction is called.
        /// </summary>
        public string ReponseTextParsing
        {
            get
            {
                // The name keeps the spelling "Reponse" because it must match the
                // OnClientReponseTextParsing member on TreeView; correcting only one side breaks
                // the binding.
                return TObject.OnClientReponseTextParsing;
            }
            set
            {
                TObject.OnClientReponseTextParsing = value;
            }
        }
        /// <summary>
        /// Represents the callback to invoke for stringifying the request data on LazyLoadFunction is called.
        /// </summary>
        public string RequestDataStringifying
        {
            get
            {
                return TObject.OnClientRequestDataStringifying;
            }
            set
            {
                TObject.OnClientRequestDataStringifying = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the TreeView is expanded when the page is loaded.
        ///</summary>
        ///<remarks>
        /// If the LazyLoadFunction or LazyLoadActionUrl is set, this alose support the lazy loading.
        ///</remarks>
        public bool ExpandOnLoad
        {
            get
            {
                return TObject.ExpandOnLoad;
            }
            set
            {
                TObject.ExpandOnLoad = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the TreeView should set the checkboxes of a
        /// node when the user clicks the node or the node's label.
        /// </summary>
        public bool CheckOnClick
        {
            get
            {
                return TObject.CheckOnClick;
            }
            set
            {
                TObject.CheckOnClick = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to collapse a disabled node or not.
        /// Only the disabled and expanded node will be the end-user to collapse if this value is set `false`. 
        /// </summary>
        public bool CollapseWhenDisabled
        {
            get
            {
                return TObject.CollapseWhenDisabled;
            }
            set
            {
                TObject.CollapseWhenDisabled = value;
            }
        }

        /// <summary>
        /// The raw attribute text is kept in the tag helper so the getter returns exactly what was
        /// written, while TObject receives the split array.
        /// </summary>
        private string _childItemsPath;
        /// <summary>
        /// Gets or sets the path of a child collection.
        /// </summary>
        public string ChildItemsPath
        {
            get
            {
                return _childItemsPath;
            }
            set
            {
                // The raw text is stored first, so the getter echoes null or "" even though
                // TObject is left unchanged in that case.
                _childItemsPath = value;
                // Null or empty input is ignored rather than clearing TObject.ChildItemsPath, so
                // any earlier value on the control stays in place.
                if (string.IsNullOrEmpty(_childItemsPath))
                {
                    return;
                }
                // The attribute is split on commas into one path per tree level, e.g.
                // "Items,Children" gives ["Items","Children"]. Parts are not trimmed, so "Items,
                // Children" keeps a leading space in the second name.
                TObject.ChildItemsPath = value.Split(',');
            }
        }

        private string _displayMemberPath;
        /// <summary>
        /// Gets or sets the path of a text member.
        /// </summary>
        public string DisplayMemberPath
        {
            get
            {
                return _displayMemberPath;
            }
            set
            {
                _displayMemberPath = value;
                // Same rule as ChildItemsPath: empty input leaves TObject untouched and only the
                // raw string is remembered.
                if (string.IsNullOrEmpty(_displayMemberPath))
                {
                    return;
                }
                // One display member per level, split on commas without trimming.
                TObject.DisplayMemberPath = value.Split(',');
            }
        }

        private string _imageMemberPath;
        /// <summary>
        /// Gets or sets the path of an image source member.
        /// </summary>
        public string ImageMemberPath
        {
            get
            {
                return _imageMemberPath;
            }
            set
            {
                _imageMemberPath = value;
                // Same empty-input rule as the other member paths.
                if (string.IsNullOrEmpty(_imageMemberPath))
                {
                    return;
                }
                // One image member per level, split on commas without trimming.
                TObject.ImageMemberPath = value.Split(',');
            }
        }

        private string _checkedMemberPath;
        /// <summary>
        /// Gets or sets the member path name of a boolean member indicating whether the node is checked or not.
        /// </summary>
        public string CheckedMemberPath
        {
            get
            {
                return _checkedMemberPath;
            }
            set
            {
                _checkedMemberPath = value;
                // Same empty-input rule as the other member paths.
                if (string.IsNullOrEmpty(_checkedMemberPath))
                {
                    return;
                }
                // One checked member per level, split on commas without trimming.
                TObject.CheckedMemberPath = value.Split(',');
            }
        }
    }
}
