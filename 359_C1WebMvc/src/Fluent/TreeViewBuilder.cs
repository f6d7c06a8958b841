using System;
using System.Collections.Generic;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Contains a fluent API to set <see cref="TreeView"/> properties.
	/// </summary>
	public class TreeViewBuilder : ControlBuilder<TreeView, TreeViewBuilder>
	{
		/// <summary>
		/// Sets the <see cref="TreeView.ChildItemsPath" /> property.
		/// </summary>
		/// <param name="value">Contains values to the <see cref="TreeView.ChildItemsPath" />.</param>
		/// <returns>The current object.</returns>
		public TreeViewBuilder ChildItemsPath(params string[] value)
		{
			// Because of params, ChildItemsPath("a", "b") stores a two-element array. Calling it
			// with no arguments stores an empty array, not null.
			Object.ChildItemsPath = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="TreeView.DisplayMemberPath" /> property.
		/// </summary>
		/// <param name="value">Contains values to the <see cref="TreeView.DisplayMemberPath" />.</param>
		/// <returns>The current object.</returns>
		public TreeViewBuilder DisplayMemberPath(params string[] value)
		{
			// The params array is stored as it arrives, so calling with no arguments gives an
			// empty array, and repeat calls replace the earlier value.
			Object.DisplayMemberPath = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="TreeView.ImageMemberPath" /> property.
		/// </summary>
		/// <param name="value">Contains values to the <see cref="TreeView.ImageMemberPath" />.</param>
		/// <returns>The current object.</returns>
		public TreeViewBuilder ImageMemberPath(params string[] value)
		{
			// Same params handling as DisplayMemberPath. The last call wins, and calling with no
			// arguments stores an empty array.
			Object.ImageMemberPath = value;
			return this;
		}

	    /// <summary>
	    /// Sets the <see cref="TreeView.Source" /> property.
	    /// </summary>
	    /// <param name="data">
	    /// Contains values to the <see cref="TreeView.Source" />.
	    /// </param>
	    /// <param name="lazyLoadActionUrl">
	    /// Contains values to the <see cref="TreeView.LazyLoadActionUrl" />.
	    /// </param>
	    /// <returns>The current object.</returns>
	    public TreeViewBuilder Bind(System.Collections.Generic.IEnumerable<object> data, string lazyLoadActionUrl = null)
	    {
	        // This overload sets Source but never touches LoadActionUrl. If the other Bind
	        // overload was called earlier, the value it set for LoadActionUrl stays in place.
	        Object.Source = data;
	        // LazyLoadActionUrl is always overwritten. Leaving the argument out resets it to null,
	        // even if an earlier Bind set it.
	        Object.LazyLoadActionUrl = lazyLoadActionUrl;
	        return this;
	    }

        /// <summary>
        /// Sets the <see cref="TreeView.LoadActionUrl" /> property.
        /// </summary>
        /// <param name="loadActionUrl">
        /// Contains values to the <see cref="TreeView.LoadActionUrl" />.
        /// </param>
        /// <param name="lazyLoadActionUrl">
        /// Contains values to the <see cref="TreeView.LazyLoadActionUrl" />.
        /// </param>
        /// <returns></returns>
        public TreeViewBuilder Bind(string loadActionUrl, string lazyLoadActionUrl = null)
	    {
	        // This overload sets only LoadActionUrl and leaves any Source assigned by the other
	        // Bind overload as it was.
	        Object.LoadActionUrl = loadActionUrl;
	        // Leaving the argument out clears LazyLoadActionUrl to null, so the last Bind call
	        // decides this value.
	        Object.LazyLoadActionUrl = lazyLoadActionUrl;
	        return this;
	    }
        /// <summary>
        /// Sets the <see cref="TreeView.CheckedMemberPath" /> property.
        /// </summary>
        /// <param name="value">Contains values to the <see cref="TreeView.CheckedMemberPath" />.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder CheckedMemberPath(params string[] value)
        {
            // The params array is stored directly, and calling with no arguments stores an empty
            // array.
            Object.CheckedMemberPath = value;
            return this;
        }

        /// <summary>
        /// Create a <see cref="TreeViewBuilder" /> instance.
        /// </summary>
        /// <param name="component"><see cref="TreeView" /> object that current object manages.</param>
        /// <returns>A <see cref="TreeViewBuilder" /> object.</returns>
        public TreeViewBuilder(TreeView component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="TreeView.IsContentHtml" /> property.
        /// </summary>
        /// <param name="value">Indicates whether the content of tree items is provided by Html instead of plain text.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder IsContentHtml(bool value)
        {
            // When true, item content is treated as HTML instead of plain text, so the data bound
            // to the tree must be suitable for use as markup.
            Object.IsContentHtml = value;
            return this;
        }
        /// <summary>
		/// Sets the <see cref="TreeView.ShowCheckboxes" /> property.
		/// </summary>
		/// <param name="value">Indicates whether check boxes appear next to the node items.</param>
		/// <returns>The current object.</returns>
		public TreeViewBuilder ShowCheckboxes(bool value)
		{
			// Only the visibility flag is stored. CheckedMemberPath and CheckOnClick are set
			// separately and are not changed here.
			Object.ShowCheckboxes = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="TreeView.AutoCollapse" /> property.
		/// </summary>
		/// <param name="value">Indicates whether auto collapse is desired.</param>
		/// <returns>The current object.</returns>
		public TreeViewBuilder AutoCollapse(bool value)
		{
			Object.AutoCollapse = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="TreeView.IsAnimated" /> property.
		/// </summary>
		/// <param name="value">Indicates whether the expanding and collapsing of nodes is animated.</param>
		/// <returns>The current object.</returns>
		public TreeViewBuilder IsAnimated(bool value)
		{
			Object.IsAnimated = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="TreeView.IsReadOnly" /> property.
		/// </summary>
		/// <param name="value">Indicates whether control is read-only.</param>
		/// <returns>The current object.</returns>
		public TreeViewBuilder IsReadOnly(bool value)
		{
			Object.IsReadOnly = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="TreeView.AllowDragging" /> property.
		/// </summary>
		/// <param name="value">Indicates whether users can drag nodes around the tree.</param>
		/// <returns>The current object.</returns>
		public TreeViewBuilder AllowDragging(bool value)
		{
			Object.AllowDragging = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="TreeView.ExpandOnClick" /> property.
		/// </summary>
		/// <param name="value">Value indicates whether true to expand the nodes on click.</param>
		/// <returns>The current object.</returns>
		public TreeViewBuilder ExpandOnClick(bool value)
		{
			// ExpandOnClick and CollapseOnClick are separate flags. Setting one leaves the other
			// as it was.
			Object.ExpandOnClick = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="TreeView.CollapseOnClick" /> property.
		/// </summary>
		/// <param name="value">Value indicates whether true to collapse the nodes on click.</param>
		/// <returns>The current object.</returns>
		public TreeViewBuilder CollapseOnClick(bool value)
		{
			Object.CollapseOnClick = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="TreeView.LazyLoadFunction" /> property.
		/// </summary>
		/// <param name="value">Value of client-side lazy load function.</param>
		/// <returns>The current object.</returns>
		public TreeViewBuilder LazyLoadFunction(string value)
		{
			// This holds the name of a client-side function, stored as given. It is independent of
			// LazyLoadActionUrl, which Bind sets.
			Object.LazyLoadFunction = value;
			return this;
		}
        /// <summary>
		/// Sets the <see cref="TreeView.OnClientItemsSourceChanged" /> property.
		/// </summary>
		/// <param name="value">A string value contains a client-side function called when the TreeView is loaded.</param>
		/// <returns>The current object.</returns>
		public TreeViewBuilder OnClientItemsSourceChanged(string value)
		{
			// This and every OnClient* setter below store a client-side function name as given,
			// with no checking. Calling one again replaces the earlier name, and passing null
			// clears it.
			Object.OnClientItemsSourceChanged = value;
			return this;
		}
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientLoadingItems" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called when each item in the data source is generating.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientLoadingItems(string value)
        {
            Object.OnClientLoadingItems = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientLoadedItems" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called after the generation process is completed.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientLoadedItems(string value)
        {
            Object.OnClientLoadedItems = value;
            return this;
        }
        /// <summary>
		/// Sets the <see cref="TreeView.OnClientItemClicked" /> property.
		/// </summary>
		/// <param name="value">A string value contains a client-side function called when the item is clicked.</param>
		/// <returns>The current object.</returns>
		public TreeViewBuilder OnClientItemClicked(string value)
		{
			Object.OnClientItemClicked = value;
			return this;
		}
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientSelectedItemChanged" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called when a select item is changed.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientSelectedItemChanged(string value)
        {
            Object.OnClientSelectedItemChanged = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientCheckedItemsChanged" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called when a checked item is changed.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientCheckedItemsChanged(string value)
        {
            Object.OnClientCheckedItemsChanged = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientIsCollapsedChanging" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called before collapsed or expanded state of the corresponding node changes.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientIsCollapsedChanging(string value)
        {
            Object.OnClientIsCollapsedChanging = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientIsCollapsedChanged" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called after collapsed or expanded state of the corresponding node changes.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientIsCollapsedChanged(string value)
        {
            Object.OnClientIsCollapsedChanged = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientIsCheckedChanging" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called before checked or unchecked state of the corresponding node changes.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientIsCheckedChanging(string value)
        {
            Object.OnClientIsCheckedChanging = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientIsCheckedChanged" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called after checked or unchecked state of the corresponding node changes.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientIsCheckedChanged(string value)
        {
            Object.OnClientIsCheckedChanged = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientFormatItem" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called when an item is generated.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientFormatItem(string value)
        {
            Object.OnClientFormatItem = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientDragStart" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called after drag start.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientDragStart(string value)
        {
            Object.OnClientDragStart = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientDragOver" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called after drag over.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientDragOver(string value)
        {
            Object.OnClientDragOver = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientDrop" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called after drop.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientDrop(string value)
        {
            Object.OnClientDrop = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientDragEnd" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called after drag end.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientDragEnd(string value)
        {
            Object.OnClientDragEnd = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientNodeEditStarting" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called when editing is starting.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientNodeEditStarting(string value)
        {
            Object.OnClientNodeEditStarting = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientNodeEditStarted" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called when editing has started.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientNodeEditStarted(string value)
        {
            Object.OnClientNodeEditStarted = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientNodeEditEnding" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called when editing is ending.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientNodeEditEnding(string value)
        {
            Object.OnClientNodeEditEnding = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientNodeEditEnded" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called when editing has ended.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientNodeEditEnded(string value)
        {
            Object.OnClientNodeEditEnded = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientReponseTextParsing" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called after the raw response has been retrieved, but before any parsing occurs.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientReponseTextParsing(string value)
        {
            // The member name is spelled "Reponse" in the property it sets. Renaming the method
            // alone would break the match with that property.
            Object.OnClientReponseTextParsing = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.OnClientRequestDataStringifying" /> property.
        /// </summary>
        /// <param name="value">A string value contains a client-side function called after the request is triggered, but before being stringified.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder OnClientRequestDataStringifying(string value)
        {
            Object.OnClientRequestDataStringifying = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.ExpandOnLoad" /> property.
        /// </summary>
        /// <param name="value">Value indicates whether true to expand nodes whose expanded is equal to true when loaded from remote.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder ExpandOnLoad(bool value)
        {
            // Stored as a flag only. Per the XML doc, it takes effect for nodes loaded from remote
            // data.
            Object.ExpandOnLoad = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.CheckOnClick" /> property.
        /// </summary>
        /// <param name="value">Value indicates whether true to check nodes by mouse click.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder CheckOnClick(bool value)
        {
            Object.CheckOnClick = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="TreeView.CollapseWhenDisabled" /> property.
        /// </summary>
        /// <param name="value">Value indicates whether true to collapse nodes if they are disabled.</param>
        /// <returns>The current object.</returns>
        public TreeViewBuilder CollapseWhenDisabled(bool value)
        {
            // Stored as a flag only. It is independent of IsReadOnly and of the disabled state of
            // any node.
            Object.CollapseWhenDisabled = value;
            return this;
        }
    }
}
