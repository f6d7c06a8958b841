/*
 * A dialog that lets a user pick a help topic for one UI element and choose which events show it.
 * Before it loads, the caller sets DynamicHelp, UIElement, ItemType and Url, because the Load
 * handler ButtonCustomizer reads them. With those values it fills a contents tree and a context-ID
 * list from the provider and finds or creates the MapItem being edited. Tab switches carry the
 * chosen topic between the two views through _currentTopic, and a timer applies the selection
 * after the switch. The OK handler writes the chosen URL and triggers back into the MapItem and
 * stores it, while ListViewItemComparer orders the list columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;


using C1.Win.C1DynamicHelp.Const;
using C1.Util.Localization;

using SmartAssembly.Attributes;

namespace C1.Win.C1DynamicHelp.Design
{
	[DoNotObfuscateType]
	class HelpTopicSelectorForm : Form
	{
        /// <summary>
        /// Provider whose help source, resolver and topic map the dialog reads and writes; it must
        /// be set before Load.
        /// </summary>
        C1DynamicHelp _provider;
		Component _component;
		/// <summary>
		/// The element being mapped; it can be any object, not only a Component, which is why both
		/// type tests and the resolver are applied to it.
		/// </summary>
		object _className;
		/// <summary>
		/// URL passed in through Url; it is copied into a new MapItem and replaced on OK by the
		/// chosen topic's URL or by "#" plus its ID.
		/// </summary>
		string _help;
		/// <summary>
		/// Topic picked in the tab being left, used to find the same topic after a tab switch; the
		/// context-ID lookup in ButtonCustomizer also sets it.
		/// </summary>
		HelpTopic _currentTopic;
		/// <summary>
		/// Pending TreeNode or ListViewItem that timer_Tick selects and focuses, then clears.
		/// </summary>
		object _itemToSelect;
		/// <summary>
		/// True when the element counts as top-level; it switches the Events box between the
		/// trigger checkboxes and the default-topic checkbox.
		/// </summary>
		bool _isForm;
        MapItemType _itemType;

		#region Constructor

		internal HelpTopicSelectorForm()
		{
			this.InitializeComponent();
			LocalizedText.LocalizeNamedControl(this, components);
			// Default name source: ProjectLocator returns the containing project's file name, or
			// an empty string when no containing project is found.
			NameProvider += new ComponentNameProvider(GetWindowNameHelp);
		}
		
		#endregion Constructor

		#region Public & Protected

		
        /// <summary>
        /// Invoked as a plain delegate, so with several handlers only the last one's return value
        /// reaches Source.ProjectPath.
        /// </summary>
        internal event ComponentNameProvider NameProvider;

		private string GetWindowNameHelp(Component component)
		{
			return new ProjectLocator().GetProjectFileName(component);
		}
		


		internal C1DynamicHelp DynamicHelp
		{
            get {
                return _provider;
            }
			set {
                _provider = value;
            }
		}

		internal string Url 
		{
			get {
                return _help;
            }
			set { 
                _help = value; 
            }
		}

        internal object UIElement 
        { 
            get { 
                return _className; 
            } 
            set {
            _className = value;
            } 
        }

        internal MapItemType ItemType
        {
            get { return _itemType; }
            set { _itemType = value; }
        }

        #endregion

		#region eventhandlers

		/// <summary>
		/// Load handler; setup happens here rather than in the constructor because it needs the
		/// properties that are set after construction.
		/// </summary>
		void ButtonCustomizer(object sender, EventArgs e)
        {
			// Without a help source there are no topics to list, so the dialog reports the
			// provider's name and closes itself before touching anything else.
			if (String.IsNullOrEmpty(_provider.HelpSource))
			{
				MessageBox.Show(string.Format(UiStrings.HelpSourceEmptyMessage, _provider.Name), UiStrings.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.Close();
				return;
			}
			// Only Components get a project path and a site name; other elements take their name
			// from the resolver.
			_component = _className as Component;
		    if (_component != null)
                _provider.Source.ProjectPath = NameProvider != null ? NameProvider(_component) : null;
            // A static mapping of a Form is top-level outright; anything else is top-level when
            // the resolver reports no parent.
            if (_itemType == MapItemType.Static && _component is Form)
				_isForm=true;
			else 
				_isForm = _provider.Source.Resolver.GetUIElementInfo(_className).Parent==null;
			this.Font = SystemInformation.MenuFont;
			string txt = String.Empty;
			if (_component!=null && _component.Site!=null) 
				txt = _component.Site.Name;
			else if (_className != null)
				txt = _provider.Source.Resolver.GetUIElementInfo(_className).Name;
		    this._componentName.Text = txt;
			this._componentName.Font = new Font(_componentName.Font, FontStyle.Bold);
			this._current.Font = this._componentName.Font;
			
			// fill Table of content treeview
			this.FillHelpTopic();
		    string url="";
		    // An existing mapping is edited only if its ItemType matches; otherwise a new MapItem
		    // is prepared with the passed Url and default checkbox states, and it is stored only
		    // when OK is clicked.
		    _provider.Source.TopicMap.TryGetValue(_className, out _mi);
		    if (_mi==null || _mi.ItemType!=this.ItemType)
            {
                _mi = new MapItem();
                _mi.UIElement = _className;
                _mi.Url = _help;
                _mi.IsTopLevelControl = _isForm;
                SetConfiguration();
            }
            else
            {
                // Each checkbox shows one flag bit, so a trigger of Enter | MouseEnter checks both
                // boxes and None checks neither.
                _gotFocus.Checked = (_mi.HelpTopicTrigger & HelpTopicTrigger.Enter) == HelpTopicTrigger.Enter;
                _mouseHover.Checked = (_mi.HelpTopicTrigger & HelpTopicTrigger.MouseEnter) == HelpTopicTrigger.MouseEnter;
                _showDefaultTopic.Checked = _mi.ShowDefaultTopicFirst;
                _defaultEvents.Checked = _mi.UseDefaultTrigger;
            }
            // Trigger choices apply only to child elements, and the default-topic option applies
            // only to top-level ones.
            this._eventsPanel.Visible = !_isForm;
            this._showDefaultTopic.Visible = _isForm;
			// if the control has an assigned topic, select it
            url = _mi.Url;
		    if (!String.IsNullOrEmpty(url))
            {
				// A '#' URL names a context ID: for "#42" the parse yields 42 and the ID map is
				// looked up. If the ID is found, the list item with that topic's URL is queued for
				// selection on the Context IDs tab.
				if (url.StartsWith("#"))
				{
					try 
					{ 
						// Text after '#' that is not an integer throws; the empty catch leaves the
						// context-ID view untouched, and the tree search below still runs.
						int id = Int32.Parse(url.Substring(1));
						Dictionary<int, HelpTopic> map = _provider.Source.Provider.GetCtxtIdMap();
						_currentTopic = null;
						if (map.TryGetValue(id, out _currentTopic)) 
						{
							_current.Text = _currentTopic.Title;
							ListViewItem lvi = this.Search(_listViewCtxtIds.Items, _currentTopic.Url);
							if (lvi != null)
							{
								_itemToSelect = lvi;
								_timer.Enabled = true;
								_tabControl.SelectedIndex = 1;
							}
						}
					}
					catch {}
				}
				// Runs for every non-empty URL; a matching tree node overwrites the current-topic
				// label and the tree selection.
				TreeNode n = this.Search(_tree.Nodes, url);
				if (n != null)
				{
					_current.Text = n.Text;
					_tree.SelectedNode = n;
					n.EnsureVisible();
				}
			}
		}
		/// <summary>
		///     create the structure to show for the "Help Topics" tab.
		/// </summary>
		void FillHelpTopic() 
		{
			// TOC treeview
			this._tree.BeginUpdate();
			// Cleared and refilled inside BeginUpdate/EndUpdate so the tree repaints once; it is
			// then fully expanded, which is why parent nodes start with the open-book icon.
			_tree.Nodes.Clear();
			foreach (HelpTopic ht in _provider.Provider.GetTopics()) 
			{
				TreeNode tn = CreateHelpTopicNode(ht);
				_tree.Nodes.Add(tn);
			}
			this._tree.EndUpdate();
			_tree.ExpandAll();
			if (_tree.Nodes.Count>0)
                _tree.Nodes[0].EnsureVisible();

			// context ids list
			this._listViewCtxtIds.BeginUpdate();
            // One row per context ID with columns for ID, title and URL; the HelpTopic goes into
            // Tag so the list Search and UpdateSelectedHelpTopic can recover it.
            Dictionary<int, HelpTopic> map = _provider.Source.Provider.GetCtxtIdMap();
            foreach (KeyValuePair<int, HelpTopic> kvp in map) 
			{
				ListViewItem lvi = new ListViewItem(
					new string[3] { kvp.Key.ToString(), kvp.Value.Title, kvp.Value.Url } );
                lvi.Tag = kvp.Value;
				_listViewCtxtIds.Items.Add(lvi);
			}
			// The list starts ordered by the ID column, which the comparer sorts numerically.
			_listViewCtxtIds.ListViewItemSorter = new ListViewItemComparer(0);
			this._listViewCtxtIds.EndUpdate();
		}

		/// <summary>
		/// Builds the subtree recursively: a topic with null SubTopics becomes a leaf with the page
		/// icon, and any other topic becomes a book with one child per subtopic.
		/// </summary>
		TreeNode CreateHelpTopicNode(HelpTopic ht)
		{
			TreeNode tn = new TreeNode(ht.Title);
			tn.Tag = ht;
			tn.ToolTipText = ht.Url;
			if (ht.SubTopics == null) 
			{
				tn.ImageKey = tn.SelectedImageKey = "Topic.png";
			}
			else 
			{
				tn.ImageKey = tn.SelectedImageKey = "BookOpen.png";
				foreach (HelpTopic subht in ht.SubTopics) 
				{
					TreeNode subTn = CreateHelpTopicNode(subht);
					tn.Nodes.Add(subTn);
				}
			}
			return tn;
		}

		/// <summary>
		/// Depth-first, checking each node before its children, so the first node in display order
		/// whose topic URL matches wins; returns null when none does.
		/// </summary>
		TreeNode Search(TreeNodeCollection tnCollection, string searchedUrl) 
		{
			foreach (TreeNode tn in tnCollection) 
			{
				HelpTopic topic = tn.Tag as HelpTopic;
				if (topic != null && topic.Url==searchedUrl) 
                    return tn; 
				TreeNode found = Search(tn.Nodes, searchedUrl);
				if (found!=null) return found;
			}
			return null;
		}

		/// <summary>
		/// Linear scan of the flat list; returns the first item whose tagged topic has the given
		/// URL, or null.
		/// </summary>
		ListViewItem Search(ListView.ListViewItemCollection items, string searchedUrl) 
		{
			foreach (ListViewItem item in items) 
			{
                HelpTopic topic = item.Tag as HelpTopic;
				if (topic != null && topic.Url==searchedUrl) return item;
			}
			return null;
		}


		/// <summary>
		/// This method return the HelpTopic assigned as Tag in the selected item
		/// (TreeNode or ListViewItem)
		/// </summary>
		void UpdateSelectedHelpTopic() 
		{
			// Index 0 is the contents tree and index 1 the context-ID list; with nothing selected,
			// _currentTopic stays null.
			_currentTopic = null;
			switch (_tabControl.SelectedIndex) 
			{
			case 0:
				if (_tree.SelectedNode != null)
					_currentTopic = _tree.SelectedNode.Tag as HelpTopic;
				break;
			case 1:
				if (_listViewCtxtIds.SelectedItems.Count>0) 
				    _currentTopic = _listViewCtxtIds.SelectedItems[0].Tag as HelpTopic;
				break;
			}
		}
		
		/// <summary>
		/// OK button handler; it does nothing when no topic is selected in the visible tab.
		/// </summary>
		void previewButton_Click(object sender, EventArgs e)
		{
			UpdateSelectedHelpTopic();
			if (_currentTopic!=null) 
			{
				_help = _currentTopic.Url;
				// On the Context IDs tab, a topic with a real ID is stored as "#" plus the ID, so
				// ID 42 gives "#42", which ButtonCustomizer parses back; -1 means no ID, so the
				// plain URL is kept.
				if (_tabControl.SelectedIndex==1 && _currentTopic.ContextID!=-1)
					_help = "#" + _currentTopic.ContextID;
                _mi.Url = _help;
                _mi.ShowDefaultTopicFirst = _showDefaultTopic.Checked;
                _mi.UseDefaultTrigger = _defaultEvents.Checked;
                // Reset before OR-ing in the checked flags, so a box unticked in this session
                // clears the bit that was stored before.
                _mi.HelpTopicTrigger = HelpTopicTrigger.None;
		        if (this._gotFocus.Checked)
                    _mi.HelpTopicTrigger |= HelpTopicTrigger.Enter;
                if (_mouseHover.Checked) 
                    _mi.HelpTopicTrigger |= HelpTopicTrigger.MouseEnter;

                _mi.ItemType = ItemType;
                // Static mappings go through the provider's SetHelpTopicInternal; other kinds are
                // written straight into TopicMap under the element.
                if (ItemType == MapItemType.Static)
                    _provider.SetHelpTopicInternal(_mi.UIElement, _mi);
                else
                    _provider.TopicMap[_mi.UIElement] = _mi;
			}
		}

		void treeView1_AfterCollapse(object sender, TreeViewEventArgs e)
		{
			e.Node.ImageKey = e.Node.SelectedImageKey = "BookClosed.png";
		}

		void treeView1_AfterExpand(object sender, TreeViewEventArgs e)
		{
			e.Node.ImageKey = e.Node.SelectedImageKey = "BookOpen.png";
		}

		void contextIdsView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Set the ListViewItemSorter property to a new ListViewItemComparer 
			// object. Setting this property immediately sorts the 
			// ListView using the ListViewItemComparer object.
			_listViewCtxtIds.ListViewItemSorter = new ListViewItemComparer(e.Column);
		}
		
		void tabControl_Deselected(object sender, TabControlEventArgs e)
		{
			// Deselected fires before Selected, so the topic chosen in the tab being left is
			// captured for tabControl_Selected to look up.
			UpdateSelectedHelpTopic();
		}

		void tabControl_Selected(object sender, TabControlEventArgs e)
		{
			// With no captured topic, the newly shown tab keeps its own selection.
			if (_currentTopic==null) 
				return;
			int i = _tabControl.SelectedIndex;
			switch (i) 
			{
				case 0:
					TreeNode item = Search(_tree.Nodes, _currentTopic.Url);
					if (item!=null)
					{
						_timer.Enabled = true;
						_itemToSelect = item;
					}
					break;
				case 1:
					ListViewItem lvi = Search(_listViewCtxtIds.Items, _currentTopic.Url);
					if (lvi!=null)
					{
						_timer.Enabled = true;
						_itemToSelect = lvi;
					}
					break;
			}
		}

		/// <summary>
		/// The Selected handler only queues the target; this tick applies selection, scrolling and
		/// focus after the tab switch has finished.
		/// </summary>
		void timer_Tick(object sender, System.EventArgs e)
		{
			// Disabled first so the queued item is handled once per arming.
			_timer.Enabled = false;
            ListViewItem lvi = _itemToSelect as ListViewItem;
            TreeNode node = _itemToSelect as TreeNode;
            _itemToSelect = null;
            if (lvi != null)
			{
                lvi.Selected = true;
                lvi.EnsureVisible();
                _listViewCtxtIds.Focus();
            } 
            else if (node != null)
            {
                _tree.SelectedNode = node;
                node.EnsureVisible();
                _tree.Focus();
            }
        }
		#endregion

		internal delegate string ComponentNameProvider(Component component);
		

        /// <summary>
        /// The trigger checkboxes can be edited only while default triggers are off; the designer
        /// starts them disabled to match the initially checked box.
        /// </summary>
        void _defaultEvents_CheckedChanged(object sender, EventArgs e)
        {
			_gotFocus.Enabled = _mouseHover.Enabled = !_defaultEvents.Checked;
		}

		void C1DynamicHelpForm_Checked(object sender, EventArgs e)
		{
		}

        #region Don't use defaults
        /// <summary>
        /// Defaults for a new mapping: text boxes get focus, buttons and tool strip buttons get
        /// mouse hover, any other Control gets focus, and a non-Control element gets both. A
        /// top-level element instead gets show-default-topic-first.
        /// </summary>
        private void SetConfiguration()
        {
            if (!_isForm)
            {
                // Order matters: TextBoxBase and ButtonBase derive from Control, so they are
                // tested before the general Control case.
                if (_className is TextBoxBase)
                {
                    _gotFocus.Checked = true;
                    return;
                }
                if (_className is ButtonBase)
                {
                    _mouseHover.Checked = true;
                    return;
                }
                if (_className is ToolStripButton)
                {
                    _mouseHover.Checked = true;
                    return;
                }
                if (_className is Control)
                {
                    _gotFocus.Checked = true;
                    return;
                }
                _gotFocus.Checked = true;
                _mouseHover.Checked = true;
                return;
            }
            _showDefaultTopic.Checked = true;
        }
		#endregion

        #region vs
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and wiring: Load runs ButtonCustomizer, OK runs previewButton_Click, and both
        /// buttons carry a DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpTopicSelectorForm));
            this._btnOK = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this._tree = new System.Windows.Forms.TreeView();
            this._imageList = new System.Windows.Forms.ImageList(this.components);
            this._tabControl = new System.Windows.Forms.TabControl();
            this._tabPageTOC = new System.Windows.Forms.TabPage();
            this._tabPageCtxtId = new System.Windows.Forms.TabPage();
            this._listViewCtxtIds = new System.Windows.Forms.ListView();
            this._columnID = new System.Windows.Forms.ColumnHeader();
            this._columnTopic = new System.Windows.Forms.ColumnHeader();
            this._columnUrl = new System.Windows.Forms.ColumnHeader();
            this._timer = new System.Windows.Forms.Timer(this.components);
            this._eventsPanel = new System.Windows.Forms.Panel();
			this._defaultEvents = new System.Windows.Forms.CheckBox();
            this._events = new System.Windows.Forms.Label();
            this._gotFocus = new System.Windows.Forms.CheckBox();
            this._mouseHover = new System.Windows.Forms.CheckBox();
            this._showDefaultTopic = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this._label = new System.Windows.Forms.Label();
            this._componentName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this._current = new System.Windows.Forms.Label();
            this._tabControl.SuspendLayout();
            this._tabPageTOC.SuspendLayout();
            this._tabPageCtxtId.SuspendLayout();
            this._eventsPanel.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // _btnOK
            // 
            this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOK.Location = new System.Drawing.Point(365, 410);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new System.Drawing.Size(75, 23);
            this._btnOK.TabIndex = 4;
            this._btnOK.Text = "&OK";
            this._btnOK.UseVisualStyleBackColor = true;
            this._btnOK.Click += new System.EventHandler(this.previewButton_Click);
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(446, 410);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(75, 23);
            this._btnCancel.TabIndex = 5;
            this._btnCancel.Text = "&Cancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            // 
            // _tree
            // 
            this._tree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tree.HideSelection = false;
            this._tree.ImageIndex = 0;
            this._tree.ImageList = this._imageList;
            this._tree.Location = new System.Drawing.Point(0, 0);
            this._tree.Name = "_tree";
            this._tree.SelectedImageIndex = 0;
            this._tree.ShowLines = false;
            this._tree.ShowNodeToolTips = true;
            this._tree.ShowPlusMinus = false;
            this._tree.ShowRootLines = false;
            this._tree.Size = new System.Drawing.Size(505, 296);
            this._tree.TabIndex = 2;
            this._tree.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCollapse);
            this._tree.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterExpand);
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.TransparentColor = System.Drawing.Color.Transparent;
            this._imageList.Images.SetKeyName(0, "BookClosed.png");
            this._imageList.Images.SetKeyName(1, "BookOpen.png");
            this._imageList.Images.SetKeyName(2, "Topic.png");
            // 
            // _tabControl
            // 
            this._tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tabControl.Controls.Add(this._tabPageTOC);
            this._tabControl.Controls.Add(this._tabPageCtxtId);
            this._tabControl.Location = new System.Drawing.Point(8, 60);
            this._tabControl.Name = "_tabControl";
            this._tabControl.SelectedIndex = 0;
            this._tabControl.Size = new System.Drawing.Size(513, 322);
            this._tabControl.TabIndex = 1;
            this._tabControl.TabStop = false;
            this._tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Selected);
            this._tabControl.Deselected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Deselected);
            // 
            // _tabPageTOC
            // 
            this._tabPageTOC.Controls.Add(this._tree);
            this._tabPageTOC.Location = new System.Drawing.Point(4, 22);
            this._tabPageTOC.Name = "_tabPageTOC";
            this._tabPageTOC.Size = new System.Drawing.Size(505, 296);
            this._tabPageTOC.TabIndex = 0;
            this._tabPageTOC.Text = "Table of Contents";
            this._tabPageTOC.UseVisualStyleBackColor = true;
            // 
            // _tabPageCtxtId
            // 
            this._tabPageCtxtId.Controls.Add(this._listViewCtxtIds);
            this._tabPageCtxtId.Location = new System.Drawing.Point(4, 22);
            this._tabPageCtxtId.Name = "_tabPageCtxtId";
            this._tabPageCtxtId.Size = new System.Drawing.Size(505, 296);
            this._tabPageCtxtId.TabIndex = 1;
            this._tabPageCtxtId.Text = "Context IDs";
            this._tabPageCtxtId.UseVisualStyleBackColor = true;
            // 
            // _listViewCtxtIds
            // 
            this._listViewCtxtIds.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._listViewCtxtIds.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._columnID,
            this._columnTopic,
            this._columnUrl});
            this._listViewCtxtIds.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listViewCtxtIds.FullRowSelect = true;
            this._listViewCtxtIds.GridLines = true;
            this._listViewCtxtIds.HideSelection = false;
            this._listViewCtxtIds.Location = new System.Drawing.Point(0, 0);
            this._listViewCtxtIds.MultiSelect = false;
            this._listViewCtxtIds.Name = "_listViewCtxtIds";
            this._listViewCtxtIds.Size = new System.Drawing.Size(505, 296);
            this._listViewCtxtIds.TabIndex = 0;
            this._listViewCtxtIds.UseCompatibleStateImageBehavior = false;
            this._listViewCtxtIds.View = System.Windows.Forms.View.Details;
            this._listViewCtxtIds.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.contextIdsView_ColumnClick);
            // 
            // _columnID
            // 
            this._columnID.Text = "Context ID";
            this._columnID.Width = 68;
            // 
            // _columnTopic
            // 
            this._columnTopic.Text = "Topic";
            this._columnTopic.Width = 220;
            // 
            // _columnUrl
            // 
            this._columnUrl.Text = "URL";
            this._columnUrl.Width = 195;
            // 
            // _timer
            // 
            this._timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // _eventsPanel
            // 
			this._eventsPanel.Controls.Add(this._defaultEvents);
            this._eventsPanel.Controls.Add(this._events);
            this._eventsPanel.Controls.Add(this._gotFocus);
            this._eventsPanel.Controls.Add(this._mouseHover);
            this._eventsPanel.Location = new System.Drawing.Point(3, 12);
            this._eventsPanel.Name = "_eventsPanel";
            this._eventsPanel.Size = new System.Drawing.Size(275, 43);
            this._eventsPanel.TabIndex = 10;
			this._eventsPanel.Visible = false;
			// 
            // _defaultEvents
			// 
			this._defaultEvents.AutoSize = true;
			this._defaultEvents.Checked = true;
			this._defaultEvents.CheckState = System.Windows.Forms.CheckState.Checked;
			this._defaultEvents.Location = new System.Drawing.Point(6, 5);
			this._defaultEvents.Name = "_defaultEvents";
			this._defaultEvents.Size = new System.Drawing.Size(115, 17);
			this._defaultEvents.TabIndex = 9;
			this._defaultEvents.Text = "Use &default events";
			this._defaultEvents.UseVisualStyleBackColor = true;
			this._defaultEvents.CheckedChanged += new System.EventHandler(this._defaultEvents_CheckedChanged);
			// 
            // _events
            // 
            this._events.AutoSize = true;
            this._events.Location = new System.Drawing.Point(3, 25);
            this._events.Name = "_events";
            this._events.Size = new System.Drawing.Size(87, 13);
            this._events.TabIndex = 8;
            this._events.Text = "Show on events:";
            // 
            // _gotFocus
            // 
            this._gotFocus.AutoSize = true;
			this._gotFocus.Enabled = false;
            this._gotFocus.Location = new System.Drawing.Point(98, 24);
            this._gotFocus.Name = "_gotFocus";
            this._gotFocus.Size = new System.Drawing.Size(72, 17);
            this._gotFocus.TabIndex = 0;
            this._gotFocus.Text = "Got &focus";
            this._gotFocus.UseVisualStyleBackColor = true;
			this._gotFocus.Click += new System.EventHandler(this.C1DynamicHelpForm_Checked);
            // 
            // _mouseHover
            // 
            this._mouseHover.AutoSize = true;
			this._mouseHover.Enabled = false;
            this._mouseHover.Location = new System.Drawing.Point(170, 24);
            this._mouseHover.Name = "_mouseHover";
            this._mouseHover.Size = new System.Drawing.Size(88, 17);
            this._mouseHover.TabIndex = 1;
            this._mouseHover.Text = "&Mouse hover";
            this._mouseHover.UseVisualStyleBackColor = true;
			this._mouseHover.Click += new System.EventHandler(this.C1DynamicHelpForm_Checked);
            // 
            // _showDefaultTopic
            // 
            this._showDefaultTopic.AutoSize = true;
            this._showDefaultTopic.Checked = true;
            this._showDefaultTopic.CheckState = System.Windows.Forms.CheckState.Checked;
            this._showDefaultTopic.Location = new System.Drawing.Point(9, 16);
            this._showDefaultTopic.Name = "_showDefaultTopic";
            this._showDefaultTopic.Size = new System.Drawing.Size(232, 17);
            this._showDefaultTopic.TabIndex = 10;
            this._showDefaultTopic.Text = "&Always show default topic first on form open";
            this._showDefaultTopic.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this._showDefaultTopic);
            this.groupBox2.Controls.Add(this._eventsPanel);
            this.groupBox2.Location = new System.Drawing.Point(238, 7);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(283, 62);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "&Events";
            // 
            // _label
            // 
            this._label.AutoSize = true;
            this._label.Location = new System.Drawing.Point(18, 19);
            this._label.Name = "_label";
            this._label.Size = new System.Drawing.Size(74, 13);
            this._label.TabIndex = 15;
            this._label.Text = "Help Topic for";
            // 
            // _componentName
            // 
            this._componentName.AutoSize = true;
            this._componentName.Location = new System.Drawing.Point(90, 19);
            this._componentName.Name = "_componentName";
            this._componentName.Size = new System.Drawing.Size(0, 13);
            this._componentName.TabIndex = 16;
            // 
            // label1
            // 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 389);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 18;
            this.label1.Text = "Current topic:";
            // 
            // _current
            // 
			this._current.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._current.AutoSize = true;
            this._current.Location = new System.Drawing.Point(84, 389);
            this._current.Name = "_current";
            this._current.Size = new System.Drawing.Size(0, 13);
            this._current.TabIndex = 17;
            // 
            // HelpTopicSelectorForm
            // 
            this.AcceptButton = this._btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(533, 445);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._current);
            this.Controls.Add(this._label);
            this.Controls.Add(this._componentName);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this._tabControl);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(541, 280);
            this.Name = "C1DynamicHelpWizard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Help Topic";
			this.Load += new System.EventHandler(this.ButtonCustomizer);
            this._tabControl.ResumeLayout(false);
            this._tabPageTOC.ResumeLayout(false);
            this._tabPageCtxtId.ResumeLayout(false);
            this._eventsPanel.ResumeLayout(false);
            this._eventsPanel.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button _btnOK;
        private System.Windows.Forms.Button _btnCancel;
        private System.Windows.Forms.TreeView _tree;
        private System.Windows.Forms.ImageList _imageList;
        private System.Windows.Forms.TabControl _tabControl;
        private System.Windows.Forms.TabPage _tabPageTOC;
        private System.Windows.Forms.TabPage _tabPageCtxtId;
        private System.Windows.Forms.ListView _listViewCtxtIds;
        private System.Windows.Forms.ColumnHeader _columnID;
        private System.Windows.Forms.ColumnHeader _columnTopic;
        private System.Windows.Forms.ColumnHeader _columnUrl;
        private System.Windows.Forms.Timer _timer;
        private System.Windows.Forms.Panel _eventsPanel;
		private System.Windows.Forms.CheckBox _defaultEvents;
        private System.Windows.Forms.Label _events;
        private System.Windows.Forms.CheckBox _gotFocus;
        private System.Windows.Forms.CheckBox _mouseHover;
        private System.Windows.Forms.CheckBox _showDefaultTopic;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label _label;
        private System.Windows.Forms.Label _componentName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label _current;

        /// <summary>
        /// Mapping under edit: it is found or created in ButtonCustomizer and written back in
        /// previewButton_Click, so OK relies on Load having run.
        /// </summary>
        MapItem _mi;

		#endregion
	}

	#region comparer
	
	// compare for the ctxtId list
	internal class ListViewItemComparer : System.Collections.IComparer
	{
		/// <summary>
		/// Index of the subitem column to compare.
		/// </summary>
		private int _col;
		public ListViewItemComparer(int column)
		{
			_col = column;
		}

		#region IComparer Members

		/// <summary>
		/// Column 0 compares as integers, so "9" against "10" gives -1, where text comparison would
		/// put "10" first. If either value fails to parse, the empty catch falls through to
		/// culture-sensitive String.Compare, as it does for every other column.
		/// </summary>
		public int Compare(object x, object y)
		{
            string second = ((ListViewItem)x).SubItems[_col].Text;
            string third = ((ListViewItem)y).SubItems[_col].Text;
			if (_col == 0) //context id; sort ascendentand don't matter language...
			{
				try 
				{ 
					int i = Int32.Parse(second);
					int j = Int32.Parse(third); 
					if (i > j) 
						return 1; 
					if (i < j) 
						return -1; 
					return 0;
				}
				catch {}
			}
            return String.Compare(second, third);
        }
		#endregion
	}

	#endregion
}
