using C1.Web.Mvc.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides a configuration-building API based on the fluent interface-design pattern.
    /// </summary>
    public class TreeViewBuilder : ControlBuilder<TreeView, TreeViewBuilder>
    {
        /// <summary>
        /// Sets the <see cref="TreeView.IsContentHtml" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.IsContentHtml" /> for building.</param>
        public TreeViewBuilder IsContentHtml(bool value)
        {
            // When IsContentHtml is true, node text is handled as HTML rather than plain text.
            Object.IsContentHtml = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.ShowCheckboxes" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.ShowCheckboxes" /> for building.</param>
        public TreeViewBuilder ShowCheckboxes(bool value)
        {
            Object.ShowCheckboxes = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.AutoCollapse" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.AutoCollapse" /> for building.</param>
        public TreeViewBuilder AutoCollapse(bool value)
        {
            Object.AutoCollapse = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.IsAnimated" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.IsAnimated" /> for building.</param>
        public TreeViewBuilder IsAnimated(bool value)
        {
            Object.IsAnimated = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.IsReadOnly" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.IsReadOnly" /> for building.</param>
        public TreeViewBuilder IsReadOnly(bool value)
        {
            Object.IsReadOnly = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.AllowDragging" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.AllowDragging" /> for building.</param>
        public TreeViewBuilder AllowDragging(bool value)
        {
            Object.AllowDragging = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.ExpandOnClick" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.ExpandOnClick" /> for building.</param>
        public TreeViewBuilder ExpandOnClick(bool value)
        {
            Object.ExpandOnClick = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.LazyLoadFunction" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.LazyLoadFunction" /> for building.</param>
        public TreeViewBuilder LazyLoadFunction(string value)
        {
            // LazyLoadFunction is a client-side function name. It is separate from
            // LazyLoadActionUrl, which the Bind overloads set.
            Object.LazyLoadFunction = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientItemsSourceChanged" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientItemsSourceChanged" /> for building.</param>
        public TreeViewBuilder OnClientItemsSourceChanged(string value)
        {
            Object.OnClientItemsSourceChanged = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientLoadingItems" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientLoadingItems" /> for building.</param>
        public TreeViewBuilder OnClientLoadingItems(string value)
        {
            Object.OnClientLoadingItems = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientLoadedItems" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientLoadedItems" /> for building.</param>
        public TreeViewBuilder OnClientLoadedItems(string value)
        {
            Object.OnClientLoadedItems = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientItemClicked" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientItemClicked" /> for building.</param>
        public TreeViewBuilder OnClientItemClicked(string value)
        {
            Object.OnClientItemClicked = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientSelectedItemChanged" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientSelectedItemChanged" /> for building.</param>
        public TreeViewBuilder OnClientSelectedItemChanged(string value)
        {
            Object.OnClientSelectedItemChanged = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientCheckedItemsChanged" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientCheckedItemsChanged" /> for building.</param>
        public TreeViewBuilder OnClientCheckedItemsChanged(string value)
        {
            Object.OnClientCheckedItemsChanged = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientIsCollapsedChanging" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientIsCollapsedChanging" /> for building.</param>
        public TreeViewBuilder OnClientIsCollapsedChanging(string value)
        {
            Object.OnClientIsCollapsedChanging = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientIsCollapsedChanged" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientIsCollapsedChanged" /> for building.</param>
        public TreeViewBuilder OnClientIsCollapsedChanged(string value)
        {
            Object.OnClientIsCollapsedChanged = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientIsCheckedChanging" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientIsCheckedChanging" /> for building.</param>
        public TreeViewBuilder OnClientIsCheckedChanging(string value)
        {
            Object.OnClientIsCheckedChanging = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientIsCheckedChanged" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientIsCheckedChanged" /> for building.</param>
        public TreeViewBuilder OnClientIsCheckedChanged(string value)
        {
            Object.OnClientIsCheckedChanged = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientFormatItem" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientFormatItem" /> for building.</param>
        public TreeViewBuilder OnClientFormatItem(string value)
        {
            Object.OnClientFormatItem = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientDragStart" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientDragStart" /> for building.</param>
        public TreeViewBuilder OnClientDragStart(string value)
        {
            Object.OnClientDragStart = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientDragOver" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientDragOver" /> for building.</param>
        public TreeViewBuilder OnClientDragOver(string value)
        {
            Object.OnClientDragOver = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientDrop" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientDrop" /> for building.</param>
        public TreeViewBuilder OnClientDrop(string value)
        {
            Object.OnClientDrop = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientDragEnd" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientDragEnd" /> for building.</param>
        public TreeViewBuilder OnClientDragEnd(string value)
        {
            Object.OnClientDragEnd = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientNodeEditStarting" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientNodeEditStarting" /> for building.</param>
        public TreeViewBuilder OnClientNodeEditStarting(string value)
        {
            Object.OnClientNodeEditStarting = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientNodeEditStarted" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientNodeEditStarted" /> for building.</param>
        public TreeViewBuilder OnClientNodeEditStarted(string value)
        {
            Object.OnClientNodeEditStarted = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientNodeEditEnding" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientNodeEditEnding" /> for building.</param>
        public TreeViewBuilder OnClientNodeEditEnding(string value)
        {
            Object.OnClientNodeEditEnding = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientNodeEditEnded" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientNodeEditEnded" /> for building.</param>
        public TreeViewBuilder OnClientNodeEditEnded(string value)
        {
            Object.OnClientNodeEditEnded = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientReponseTextParsing" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientReponseTextParsing" /> for building.</param>
        public TreeViewBuilder OnClientReponseTextParsing(string value)
        {
            // The member name is spelled "Reponse" to match the TreeView property. It must stay
            // this way, because renaming it on only one side breaks the build.
            Object.OnClientReponseTextParsing = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.OnClientRequestDataStringifying" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.OnClientRequestDataStringifying" /> for building.</param>
        public TreeViewBuilder OnClientRequestDataStringifying(string value)
        {
            Object.OnClientRequestDataStringifying = value;
            return this;
        }


        /// <summary>
        /// Sets the <see cref="TreeView.ExpandOnLoad" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The value to set the <see cref="TreeView.ExpandOnLoad" /> property of the <see cref="TreeView" /> on the HTML page.</param>
        public TreeViewBuilder ExpandOnLoad(bool value)
        {
            Object.ExpandOnLoad = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.CheckOnClick" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The value to set the <see cref="TreeView.CheckOnClick" /> property of the <see cref="TreeView" /> on the HTML page.</param>
        public TreeViewBuilder CheckOnClick(bool value)
        {
            Object.CheckOnClick = value;
            return this;
        }


        /// <summary>
        /// Sets the <see cref="TreeView.ChildItemsPath" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.ChildItemsPath" /> for building.</param>
        public TreeViewBuilder ChildItemsPath(params string[] value)
        {
            // Each entry is the path for one tree level. For example, ChildItemsPath("Children")
            // applies that path at every level, while ChildItemsPath("Items", "Sub") uses "Items"
            // at the root level and "Sub" at the level below.
            Object.ChildItemsPath = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.DisplayMemberPath" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.DisplayMemberPath" /> for building.</param>
        public TreeViewBuilder DisplayMemberPath(params string[] value)
        {
            Object.DisplayMemberPath = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.ImageMemberPath" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.ImageMemberPath" /> for building.</param>
        public TreeViewBuilder ImageMemberPath(params string[] value)
        {
            Object.ImageMemberPath = value;
            return this;
        }



        /// <summary>
        /// Sets the <see cref="TreeView.Source" /> to the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="data">A <see cref="IEnumerable{T}" /> containing the source data.</param>
        /// <param name="lazyLoadActionUrl">The URL to call when the nodes of the treeview are loaded lazily.</param>
        public TreeViewBuilder Bind(IEnumerable<object> data, string lazyLoadActionUrl = null)
        {
            // The lazy-load URL is always overwritten, so a call without it resets any earlier
            // lazy URL to null. This overload sets Source but does not clear LoadActionUrl.
            Object.Source = data;
            Object.LazyLoadActionUrl = lazyLoadActionUrl;
            return this;
        }
        /// <summary>
        /// Use a callback function on server to specify the <see cref="TreeView.Source" /> to the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="loadActionUrl">The URL to call in order to get the data source. If not specified then the current action will be called.</param>
        /// <param name="lazyLoadActionUrl">The URL to call when the nodes of the treeview are loaded lazily.</param>
        public TreeViewBuilder Bind(string loadActionUrl, string lazyLoadActionUrl = null)
        {
            // This overload sets LoadActionUrl but leaves any Source set earlier in place. If both
            // are set, the component receives both.
            Object.LoadActionUrl = loadActionUrl;
            Object.LazyLoadActionUrl = lazyLoadActionUrl;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="TreeView.CheckedMemberPath" /> property of the <see cref="TreeView" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="TreeView.CheckedMemberPath" /> property of the <see cref="TreeView" />.</param>
        public TreeViewBuilder CheckedMemberPath(params string[] value)
        {
            // Same per-level convention as the other member-path setters.
            Object.CheckedMemberPath = value;
            return this;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewBuilder" /> class.
        /// </summary>
        /// <param name="component">The object you want to build.</param>
        public TreeViewBuilder(TreeView component) : base(component)
        {
        }
    }
}
