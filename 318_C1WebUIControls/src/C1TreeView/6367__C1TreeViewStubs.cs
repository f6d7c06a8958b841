#pragma warning disable 1591

namespace C1.Web.UI.Controls.C1TreeView
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Security.Permissions;
	using System.Web;
	using System.Web.UI;
    using System.Web.UI.Design;
    using System.Web.UI.Design.WebControls;
	using C1.Web.UI;
	using C1.Web.UI.Collections;
	using C1.Web.UI.Controls;
	using C1.Web.UI.Localization;
    using System.Drawing.Design;

	/// <summary>
	/// An entity that identifies fields, which are used to identify the Text, 
	/// NodeImageUrl, NavigateUrl, Value, and Node Type properties of 
	/// sublevels of the tree view.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
	public class C1TreeViewNodeBinding : IStateManager, System.ICloneable, IDataSourceViewSchemaAccessor
	{
		private bool _isTrackingViewState = false;
		private StateBag _viewState = null;

		public C1TreeViewNodeBinding()
		{
		}

		/// <summary>
		/// Initializes a new instance of the C1TreeViewNodeBinding class.
		/// </summary>
		/// <param name="dataMember">
		/// Value for <see cref="DataMember"/> property
		/// </param>
		public C1TreeViewNodeBinding(string dataMember)
		{
			this.DataMember = dataMember;
		}

		#region ** ICloneable

		/// <summary>
		/// Values are copied through the public getters and setters into the clone's own new bag.
		/// An unset source property is therefore stored explicitly on the clone: an unset Depth
		/// becomes a stored -1. If only Value is set on the source, Text is stored with that value.
		/// IsEmpty on the clone then returns false for every property copied here.
		/// </summary>
		public object Clone()
		{
			C1TreeViewNodeBinding n = new C1TreeViewNodeBinding();
			n.DataMember = this.DataMember; 
			n.Depth = this.Depth;
			n.Text = this.Text;
			n.TextField = this.TextField;
			n.Value = this.Value;
			n.ValueField = this.ValueField;
			n.FormatString = this.FormatString;
			n.NavigateUrl = this.NavigateUrl;
			n.NavigateUrlField = this.NavigateUrlField;
			n.ImageUrl = this.ImageUrl;
			n.ImageUrlField = this.ImageUrlField;
			n.CollapsedImageUrl = this.CollapsedImageUrl;
			n.CollapsedImageUrlField = this.CollapsedImageUrlField;
			n.ExpandedImageUrl = this.ExpandedImageUrl;
			n.ExpandedImageUrlField = this.ExpandedImageUrlField;
			n.Expanded = this.Expanded;
			n.ExpandedField = this.ExpandedField;
			n.Enabled = this.Enabled;
			n.EnabledField = this.EnabledField;
			return n;
		}		

		#endregion

		/// <summary>
		/// Gets or sets the name of the data member to bind to the TreeView
		/// control or to a single node in the TreeView control.
		/// </summary>
		[C1Description("C1TreeViewNodeBinding.DataMember")]
		[C1Category("Category.Data")]
		[DefaultValue("")]
		public string DataMember
		{
			get
			{
                if (ViewState["DataMember"] == null)
					return string.Empty;
                return (string)ViewState["DataMember"];
			}
			set
			{
				ViewState["DataMember"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the depth of the first bound level of a hierarchical tree view node.
		/// </summary>
		[C1Description("C1TreeViewNodeBinding.Depth")]
		[C1Category("Category.Data")]
		[DefaultValue((int)-1)]
		[TypeConverter(typeof(TreeNodeBindingDepthConverter))]
		public int Depth
		{
			get
			{
                // Depth reads -1 when unset. This is the same as the DefaultValue attribute, so
                // the designer does not persist it.
                if (ViewState["Depth"] == null)
					return -1;
                return (int)ViewState["Depth"];
			}
			set
			{
				ViewState["Depth"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the parent class format string to render the node text of the
		/// TreeView control.
		/// </summary>
        [C1Description("C1TreeViewNodeBinding.FormatString")]
        [C1Category("Category.Databindings")]
		[DefaultValue("")]
        [Localizable(true)]
		public string FormatString
		{
			get
			{
                if (ViewState["FormatString"] == null)
					return string.Empty;
                return (string)ViewState["FormatString"];
			}
			set
			{
				ViewState["FormatString"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the image to display next to a TreeView node when the node
		/// has no child nodes.
		/// </summary>
        [C1Description("C1TreeViewNodeBinding.ImageUrl")]
        [C1Category("Category.DefaultProperties")]
		[DefaultValue("")]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        [UrlProperty]
		public string ImageUrl
		{
			get
			{
				if (ViewState["ImageUrl"] == null)
					return string.Empty;
				return (string)ViewState["ImageUrl"];
			}
			set
			{
				ViewState["ImageUrl"] = value;
			}
		}


		/// <summary>
		/// Specifies the field for the binding object to get the value for the selected image URL data field for a node in the TreeView control.
		/// </summary>
        [C1Description("C1TreeViewNodeBinding.ImageUrlField")]
        [C1Category("Category.Databindings")]
        [DefaultValue("")]
        [TypeConverter(typeof(DataSourceViewSchemaConverter))]
		public string ImageUrlField
		{
			get
			{
				if (ViewState["ImageUrlField"] == null)
					return string.Empty;
				return (string)ViewState["ImageUrlField"];
			}
			set
			{
				ViewState["ImageUrlField"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the path to a user-defined image that is displayed when the node is collapsed.
		/// </summary>
        [C1Description("C1TreeViewNodeBinding.CollapsedImageUrl")]
		[C1Category("Category.DefaultProperties")]
		[DefaultValue((string)"")]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        [UrlProperty]
        public string CollapsedImageUrl
		{
			get
			{
				if (ViewState["CollapsedImageUrl"] == null)
					return string.Empty;
				return (string)ViewState["CollapsedImageUrl"];
			}
			set
			{
				ViewState["CollapsedImageUrl"] = value;
			}
		}

		/// <summary>
		/// Specifies the field for the binding object to get the value for the selected image URL data field for a node in the TreeView control.
		/// </summary>
        [C1Description("C1TreeViewNodeBinding.CollapsedImageUrlField")]
        [C1Category("Category.Databindings")]
        [DefaultValue("")]
        [TypeConverter(typeof(DataSourceViewSchemaConverter))]
		public string CollapsedImageUrlField
		{
			get
			{
				if (ViewState["CollapsedImageUrlField"] == null)
					return string.Empty;
				return (string)ViewState["CollapsedImageUrlField"];
			}
			set
			{
				ViewState["CollapsedImageUrlField"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the image that is displayed when a node is expanded. 
		/// </summary>
		[C1Description("C1TreeViewNodeBinding.ExpandedImageUrl")]
        [C1Category("Category.DefaultProperties")]
		[DefaultValue("")]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        [UrlProperty]
		public string ExpandedImageUrl
		{
			get
			{
				if (ViewState["ExpandedImageUrl"] == null)
					return string.Empty;
				return (string)ViewState["ExpandedImageUrl"];
			}
			set
			{
				ViewState["ExpandedImageUrl"] = value;
			}
		}

		/// <summary>
		/// Specifies the field for the binding object to get the value for the selected image URL data field for a node in the TreeView control.
		/// </summary>
        [C1Description("C1TreeViewNodeBinding.ExpandedImageUrlField")]
        [C1Category("Category.Databindings")]
        [DefaultValue("")]
        [TypeConverter(typeof(DataSourceViewSchemaConverter))]
		public string ExpandedImageUrlField
		{
			get
			{
				if (ViewState["ExpandedImageUrlField"] == null)
					return string.Empty;
				return (string)ViewState["ExpandedImageUrlField"];
			}
			set
			{
				ViewState["ExpandedImageUrlField"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the URL to link to when the tree node is selected.
		/// </summary> 
        [C1Description("C1TreeViewNodeBinding.NavigateUrl")]
        [C1Category("Category.DefaultProperties")]
		[DefaultValue("")]
        [UrlProperty]
        [Editor(typeof(UrlEditor), typeof(UITypeEditor))]
		public string NavigateUrl
		{
			get
			{
				if (ViewState["NavigateUrl"] == null)
					return string.Empty;
				return (string)ViewState["NavigateUrl"];
			}
			set
			{
				ViewState["NavigateUrl"] = value;
			}
		}

		/// <summary>
		/// Specifies the field for the binding object to get the value for the selected navigation URL data field for a node in the TreeView control.
		/// </summary>
        [C1Description("C1TreeViewNodeBinding.NavigateUrlField")]
        [C1Category("Category.Databindings")]
        [DefaultValue("")]
        [TypeConverter(typeof(DataSourceViewSchemaConverter))]
		public string NavigateUrlField
		{
			get
			{
				if (ViewState["NavigateUrlField"] == null)
					return string.Empty;
				return (string)ViewState["NavigateUrlField"];
			}
			set
			{
				ViewState["NavigateUrlField"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data binding to a property of the underlying data item that determines the text displayed for nodes created by the data binding.
		/// </summary>
        [C1Description("C1TreeViewNodeBinding.Text")]
        [C1Category("Category.DefaultProperties")]
        [DefaultValue("")]
        [Localizable(true)]
		public string Text
		{
			// Text and Value fall back on each other when unset. With only Value = "a" stored,
			// Text reads "a". With neither stored, both read empty.
			get
			{
				if (ViewState["Text"] == null)
				{
                    if (ViewState["Value"] == null)
                        return string.Empty;
                    return (string)ViewState["Value"];
				}
                return (string)ViewState["Text"];
			}
			set
			{
				ViewState["Text"] = value;
			}
		}

		/// <summary>
		/// Specifies the field for the binding object to get the value for the selected text data field for a node in the TreeView control.
		/// </summary>
        [C1Description("C1TreeViewNodeBinding.TextField")]
        [C1Category("Category.Databindings")]
        [DefaultValue("")]
        [TypeConverter(typeof(DataSourceViewSchemaConverter))]
		public string TextField
		{
			get
			{
				if (ViewState["TextField"] == null)
					return string.Empty;
				return (string)ViewState["TextField"];
			}
			set
			{
				ViewState["TextField"] = value;
			}
		}
               
		/// <summary>
		/// Gets or sets the data binding to a property of the underlying data item that determines the value associated to the node created by the data binding.
		/// </summary>
        [C1Description("C1TreeViewNodeBinding.Value")]
        [C1Category("Category.DefaultProperties")]
        [DefaultValue("")]
        [Localizable(true)]
		public string Value
		{
			// This mirrors the Text getter. With only Text = "b" stored, Value reads "b", so a
			// binding that gives just one of the two still yields both.
			get
			{
				if (ViewState["Value"] == null)
				{
                    if (ViewState["Text"] == null)
                        return string.Empty;
                    return (string)ViewState["Text"];
				}
                return (string)ViewState["Value"];
			}
			set
			{
				ViewState["Value"] = value;
			}
		}

		/// <summary>
		/// Specifies the field for the binding object to get the value for the selected value data field for a node in the TreeView control.
		/// </summary>
        [C1Description("C1TreeViewNodeBinding.ValueField")]
        [C1Category("Category.Databindings")]
        [DefaultValue("")]
        [TypeConverter(typeof(DataSourceViewSchemaConverter))]
		public string ValueField
		{
			get
			{
				if (ViewState["ValueField"] == null)
					return string.Empty;
				return (string)ViewState["ValueField"];
			}
			set
			{
				ViewState["ValueField"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the tree node is expanded, 
		/// showing any child nodes, or is collapsed with its child nodes hidden.
		/// </summary>
        [C1Description("C1TreeViewNodeBinding.Expanded")]
        [C1Category("Category.DefaultProperties")]
        [DefaultValue(false)]
		public bool Expanded
		{
			get
			{
				object o = ViewState["Expanded"];
                // An unset Expanded reads false.
                return o != null && ((bool)o);
			}
			set
			{
				ViewState["Expanded"] = value;
			}
		}

		/// <summary>
		/// Specifies the field for the binding object to determine if a node in the TreeView control is expanded.
		/// </summary>
        [C1Description("C1TreeViewNodeBinding.ExpandedField")]
        [C1Category("Category.Databindings")]
        [DefaultValue("")]
        [TypeConverter(typeof(DataSourceViewSchemaConverter))]
		public string ExpandedField
		{
			get
			{
				object o = ViewState["ExpandedField"];
				if (o != null)
					return (string)o;
				return string.Empty;
			}
			set
			{
				ViewState["ExpandedField"] = value;
			}
		}


		/// <summary>
		/// Specifies whether a node is enabled or disabled.
		/// </summary>
        [C1Description("C1TreeViewNodeBinding.Enabled")]
        [C1Category("Category.DefaultProperties")]
        [DefaultValue(true)]
		public bool Enabled
		{
			get
			{
				object o = ViewState["Enabled"];
                // An unset Enabled reads true, the opposite default to Expanded.
                return o == null || ((bool)o);
			}
			set
			{
				ViewState["Enabled"] = value;
			}
		}

		/// <summary>
		/// Specifies the binding field that is associated with enabling the node.
		/// </summary>
        [C1Description("C1TreeViewNodeBinding.EnabledField")]
        [C1Category("Category.Databindings")]
        [DefaultValue("")]
		[TypeConverter(typeof(DataSourceViewSchemaConverter))]
		public string EnabledField
		{
			get
			{
				object o = ViewState["EnabledField"];
				if (o != null)
					return (string)o;
				return string.Empty;
			}
			set
			{
				ViewState["EnabledField"] = value;
			}
		}

		/// <summary>
		/// The designer schema is kept in the same bag as the other properties, so it is saved and
		/// cloned the same way. Clone does not copy it.
		/// </summary>
		object IDataSourceViewSchemaAccessor.DataSourceViewSchema
		{
			get
			{
				return ViewState["IDataSourceViewSchemaAccessor.DataSourceViewSchema"];
			}
			set
			{
				ViewState["IDataSourceViewSchemaAccessor.DataSourceViewSchema"] = value;
			}
		}

        /// <summary>
        /// The designer lists a binding by its DataMember. A binding with no DataMember shows a
        /// localized placeholder.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(this.DataMember))
                return this.DataMember;
            return C1Localizer.GetString("C1TreeViewNodeBinding.EmptyBinding");
        }

        #region IStateManager Members

        /// <summary>
        /// A null state means nothing was saved. Skipping it also avoids creating a bag just to
        /// load nothing.
        /// </summary>
        void IStateManager.LoadViewState(object state)
        {
            if (state != null)
                ((IStateManager)this.ViewState).LoadViewState(state);
        }

        /// <summary>
        /// This reads the field, not the ViewState property, so that saving a binding that was
        /// never touched returns null instead of creating an empty bag.
        /// </summary>
        object IStateManager.SaveViewState()
        {
            if (_viewState != null)
                return ((IStateManager)_viewState).SaveViewState();
            return null;
        }

        /// <summary>
        /// The flag is kept even when no bag exists yet, so that the ViewState getter can start
        /// tracking on a bag it creates later.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            _isTrackingViewState = true;
            if (_viewState != null)
                ((IStateManager)_viewState).TrackViewState();
        }

        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return _isTrackingViewState;
            }
        }

        /// <summary>
        /// The bag is created on first access. If TrackViewState already ran, the new bag must
        /// start tracking too, or values set later would not be marked dirty and would be lost on
        /// postback.
        /// </summary>
        StateBag ViewState
        {
            get 
            {
                if (_viewState == null)
                {
                    _viewState = new StateBag();
                    if (_isTrackingViewState)
                        ((IStateManager)_viewState).TrackViewState();
                }
                return _viewState;
            }
        }

        #endregion

        /// <summary>
        /// This tells an unset property apart from one set to its default. The getters cannot show
        /// this because they return the default in both cases.
        /// </summary>
        internal bool IsEmpty(string propName)
        {
            return (ViewState[propName] == null);
        }

        /// <summary>
        /// Every entry is marked dirty, so the whole bag is saved with view state and not only the
        /// values changed since tracking began.
        /// </summary>
        internal void SetDirty()
        {
            this.ViewState.SetDirty(true);
        }
	}
    
    public class C1TreeViewNodeCollection : C1ObservableItemCollection<IC1TreeViewNodeCollectionOwner, C1TreeViewNode>
	{
        public C1TreeViewNodeCollection(IC1TreeViewNodeCollectionOwner owner)
            : base(owner)
        {
        }

        /// <summary>
        /// This sets Checked on every node in the subtree, not only on direct children.
        /// </summary>
        public void CheckNodes(bool check)
        {
            foreach (C1TreeViewNode node in this)
            {
                node.Checked = check;
                node.Nodes.CheckNodes(check);
            }
        }

        /// <summary>
        /// The checked and selected lists are updated before Owner is set and the node is inserted.
        /// This ordering makes a refused node leave the collection unchanged.
        /// </summary>
        public void Add(C1TreeViewNode node)
        {
            AddSelectCheckNodes(node);
			node.Owner = this.Owner;
			this.InsertItem(this.Count, node);
		}

		public void Insert(int index, C1TreeViewNode node)
		{
            AddSelectCheckNodes(node);
			node.Owner = this.Owner;
			base.InsertItem(index, node);
		}        

        /// <summary>
        /// Owner must be a C1TreeView or a C1TreeViewNode. For a node owner, the result is that
        /// node's TreeView, which may be null. Callers treat null as "not in a tree yet".
        /// </summary>
        private C1TreeView GetParentTreeView()
        {
            C1TreeView treeView;
            if (this.Owner is C1TreeView)
            {
                treeView = this.Owner as C1TreeView;
            }
            else
            {
                treeView = (this.Owner as C1TreeViewNode).TreeView;
            }
            return treeView;
        }

        /// <summary>
        /// The tree's CheckedNodes and SelectedNodes lists are updated here. The work is skipped
        /// when the added node itself is neither checked nor selected, or when no tree can be
        /// reached yet.
        /// </summary>
        private void AddSelectCheckNodes(C1TreeViewNode node)
        {
            if (!node.Checked && !node.Selected)
                return;

            C1TreeView treeView = GetParentTreeView();
            if(treeView == null)
                return;
            AddSelectCheckNodes(node, treeView);
        }

        /// <summary>
        /// This walks the whole subtree. The Contains checks keep a node from being listed twice
        /// when it is added again or reached twice.
        /// </summary>
        private void AddSelectCheckNodes(C1TreeViewNode node, C1TreeView treeView)
        {
            if (node.Checked)
            {
                // A checked node is refused unless the tree shows check boxes. Because Add and
                // Insert call this first, the exception leaves Owner unchanged and the node not
                // inserted.
                if (!treeView.ShowCheckBoxes)
                    throw new System.Exception(C1Localizer.GetString("C1TreeViewNodeCollection.CannotSetChecked"));
                if (!treeView.CheckedNodes.Contains(node))
                { 
                    treeView.CheckedNodes.Add(node);
                }        
            }
            if (node.Selected && !treeView.SelectedNodes.Contains(node))
            {
                treeView.SelectedNodes.Add(node);
            }
            if (node.Nodes.Count > 0)
            {
                foreach (C1TreeViewNode n in node.Nodes)
                {
                    AddSelectCheckNodes(n, treeView);
                }
            }        
        }

        /// <summary>
        /// The node is taken out of the tree's checked and selected lists while the collection's
        /// owner still leads to the tree. Only after that is it detached and removed.
        /// </summary>
        public void Remove(C1TreeViewNode node)
        {
            RemoveSelectCheckNodes(node);
            node.Owner = null;
            this.RemoveItem(this.IndexOf(node));
		}

        private void RemoveSelectCheckNodes(C1TreeViewNode node)
        {
            if (!node.Checked && !node.Selected)
                return;

            C1TreeView treeView = GetParentTreeView();
            if (treeView == null)
                return;
            RemoveSelectCheckNodes(node, treeView);
        }

        /// <summary>
        /// As with adding, the whole subtree is walked, so checked or selected descendants leave
        /// the tree's lists along with their ancestor.
        /// </summary>
        private void RemoveSelectCheckNodes(C1TreeViewNode node, C1TreeView treeView)
        {
            if (node.Checked && treeView.CheckedNodes.Contains(node))
            {
                treeView.CheckedNodes.Remove(node);
            }
            if (node.Selected && treeView.SelectedNodes.Contains(node))
            {
                treeView.SelectedNodes.Remove(node);
            }
            if (node.Nodes.Count > 0)
            {
                foreach (C1TreeViewNode n in node.Nodes)
                {
                    RemoveSelectCheckNodes(n, treeView);
                }
            }    
        }

        /// <summary>
        /// Only direct children are searched, not deeper levels. The first match wins. The
        /// comparison is an ordinal string equality, so a null value matches a node whose Value is
        /// null.
        /// </summary>
        public C1TreeViewNode FindNodeByValue(string value)
        {
            foreach (C1TreeViewNode node in this)
            {
                if (node.Value == value)
                    return node;
            }
            return null;
        }

        /// <summary>
        /// As with FindNodeByValue, only direct children are searched, the first match is returned,
        /// and the comparison is ordinal and case-sensitive.
        /// </summary>
        public C1TreeViewNode FindNodeByText(string text)
        {
            foreach (C1TreeViewNode node in this)
            {
                if (node.Text == text)
                    return node;
            }
            return null;
        }

        /// <summary>
        /// Only direct children are tested. Matching is left to each node's IsSearchedUrl, which is
        /// given the page.
        /// </summary>
        internal C1TreeViewNode FindNodeByNavigateUrl(string searchedUrl, System.Web.UI.Page page)
        {
            foreach (C1TreeViewNode node in this)
            {
                if (node.IsSearchedUrl(searchedUrl, page))
                    return node;
            }
            return null;
        } 

        /// <summary>
        /// Only direct children are searched, by ID. Null is returned when nothing matches.
        /// </summary>
        public C1TreeViewNode FindNode(string id)
        {
            foreach (C1TreeViewNode node in this)
            {
                if (node.ID == id)
                    return node;
            }
            return null;
        }
	}

    public class C1TreeViewSerializer : C1BaseSerializer<C1TreeView, C1TreeViewNode, IC1TreeViewNodeCollectionOwner>
    {
        public C1TreeViewSerializer(object obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Items are added through C1TreeViewNodeCollection.Add rather than a plain list insert, so
        /// deserialized nodes get their Owner set and are entered in the tree's checked and
        /// selected lists. Other collection types fall through to the base.
        /// </summary>
        protected override bool OnAddItem(object collection, object item)
        {
            if (collection is C1TreeViewNodeCollection)
            {
                ((C1TreeViewNodeCollection)collection).Add((C1TreeViewNode)item);
                return true;
            }
            return base.OnAddItem(collection, item);
        }

        /// <summary>
        /// Node collections are cleared through their own Clear. Other collection types fall
        /// through to the base.
        /// </summary>
        protected override bool OnClearItems(object collection)
        {
            if (collection is C1TreeViewNodeCollection)
            {
                ((C1TreeViewNodeCollection)collection).Clear();
                return true;
            }
            return base.OnClearItems(collection);
        }
    }

    /// <summary>
    /// Provides data for the C1TreeView.SelectedNodeChanged event.
    /// </summary>
    public class C1TreeViewEventArgs : System.EventArgs
    {
        private C1TreeViewNode _node;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TreeViewEventArgs"/> class.
        /// </summary>
        /// <param name="node">A <see cref="C1TreeViewNode"/> that occurred the event</param>
        public C1TreeViewEventArgs(C1TreeViewNode node)
        {
            _node = node;
        }

        /// <summary>
        /// Gets the tree node that fired the event.
        /// </summary>
        public C1TreeViewNode Node
        {
            get
            {
                return _node;
            }
        }
    }

    /// <summary>
    /// Provides data for the C1TreeView.NodeDropped event.
    /// </summary>
    public class C1TreeViewNodeDroppedEventArgs : C1TreeViewEventArgs
    {
        /// <summary>
        /// Both flags are fixed at construction and exposed read-only, so handlers can read them
        /// but not change them.
        /// </summary>
        private bool _handled;
        private bool _copyUsed;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TreeViewNodeDroppedEventArgs"/> class.
        /// </summary>
        /// <param name="node">A <see cref="C1TreeViewNode"/> that fired the <see cref="C1TreeView.NodeDropped"/> event.</param>
        /// <param name="handled">Indicate whether the application handles the Dragdrop event by setting the Handled property to 'true' or 'false'.</param>
        /// <param name="copyUsed">
        /// Indicate whether the client-side copy key (defaults to CTRL key) has been pressed 
        /// during the dragdrop operation. When the copy key is pressed the item is copied 
        /// from one position to another, otherwise the item is moved.
        /// </param>
        public C1TreeViewNodeDroppedEventArgs(C1TreeViewNode node, bool handled, bool copyUsed)
            : base(node)
        {
            _handled = handled;
            _copyUsed = copyUsed;
        }

        /// <summary>
        /// Gets whether the application handled the Dragdrop event
        /// </summary>
        public bool Handled
        {
            get
            {
                return _handled;
            }
        }

        /// <summary>
        /// Gets whether the client-side copy key has been pressed during the dragdrop operation.
        /// </summary>
        public bool CopyUsed
        {
            get
            {
                return _copyUsed;
            }
        }
    }

   
}
