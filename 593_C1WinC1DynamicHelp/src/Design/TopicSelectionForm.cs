/*
 * Lets a designer user pick the help topic for one UI element of a C1DynamicHelp component, along
 * with the events that show it. The caller sets DynamicHelp, CurrentTarget, CurrentUrl and
 * ItemType, then shows the form. Load fills a table-of-contents tree and a context-ID list from
 * the help provider, finds or creates the element's MapItem, and preselects its current topic. Tab
 * switches and a one-shot timer carry the highlighted topic between the two views. OK writes the
 * chosen URL and trigger flags into the MapItem and the component's topic map, and
 * ProjectItemLocator supplies the project file path through reflection.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using System.Collections.Generic;
using C1.Win.C1DynamicHelp.Const;

namespace C1.Win.C1DynamicHelp.Design
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class TopicSelectionForm
		: Form
	{
		internal TopicSelectionForm()
		{
			InitializeComponent();
			C1.Util.Localization.C1Localizer.Localize((Control)this, components);

			// The form resolves its own project path by default. Because the event returns a
			// value, invoking it with extra handlers attached yields only the last handler's
			// result.
			NameResolver += new FileNameResolver(ResolveProjectFileName);
		}

		internal delegate string FileNameResolver(Component component);
		internal event FileNameResolver NameResolver;

		private string ResolveProjectFileName(Component component)
		{
			return new ProjectItemLocator().GetFileName(component);
		}

		#region Private Members

		#region Private Variables

		/// <summary>
		/// Set through the DynamicHelp property before the form loads; Load dereferences it at
		/// once, so it must not be null.
		/// </summary>
		private C1DynamicHelp _helpComponent;
		private Component _component;
		/// <summary>
		/// The element being mapped, set through CurrentTarget; it may be a Component or some other
		/// UI object, and it is the key into TopicMap.
		/// </summary>
		private object _componentObj;
		/// <summary>
		/// Holds the incoming URL from CurrentUrl and, after OK, the chosen one: a topic Url, or
		/// "#" plus a context ID.
		/// </summary>
		private string _value;
		private HelpTopic _selectedHelpTopic;
		/// <summary>
		/// Holds a TreeNode or ListViewItem waiting for Timer_Tick to select; null when nothing is
		/// pending.
		/// </summary>
		private object _nodeToExpand;
		private bool _isTopLevelObject;
		private MapItemType  _itemType;
		/// <summary>
		/// Either the existing TopicMap entry for the element or a fresh one that is stored only
		/// when OK is pressed.
		/// </summary>
		private MapItem _mapItem;

		private IContainer components;
		private Button _btnOK;
		private Button _btnCancel;
		private TreeView _tree;
		private ImageList _imageList;
		private TabControl _tabControl;
		private TabPage _tabPageTOC;
		private TabPage _tabPageCtxtId;
		private ListView _listViewCtxtIds;
		private ColumnHeader _columnContextId;
		private ColumnHeader _columnTopic;
		private ColumnHeader _columnUrl;
		private Timer _timer;
		private Panel _eventsPanel;
		private Label _events;
		private CheckBox _gotFocus;
		private CheckBox _mouseHover;
		private CheckBox _defaultEvents;
		private CheckBox _showDefaultTopic;
		private GroupBox groupBox2;
		private Label _label;
		private Label _componentName;
		private Label label1;
		private Label _current;
		#endregion

		#region Event Handlers

		private void TopicSelectionForm_Load(object sender, System.EventArgs e)
		{
			// Nothing can be listed without a help source, so the form reports the error and
			// closes before touching any other state.
			if (string.IsNullOrEmpty(_helpComponent.HelpSource))
			{
				MessageBox.Show(string.Format(StringsValues.NoHelpSourceFormat, _helpComponent.Name), StringsValues.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				Close();
				return;
			}

			_component = _componentObj as Component;
			if (_component != null)
			{
				// Only real Components can be located in a project; other targets leave
				// ProjectPath unchanged.
				_helpComponent.Source.ProjectPath = (NameResolver != null ? NameResolver(_component) : null);
			}

			// A Form mapped as a Component counts as top level; any other element counts as top
			// level when its design info has no parent.
			_isTopLevelObject = (_itemType == MapItemType.Component && _component is Form) ? true : _helpComponent.Source.GeneratedDesign.GetUIElementInfo(_componentObj).Parent == null;

			Font = SystemInformation.MenuFont;

			string helpComponentName = string.Empty;
			if (_component != null && _component.Site != null)
			{
				helpComponentName = _component.Site.Name;
			}
			else if (_componentObj != null)
			{
                helpComponentName = _helpComponent.Source.GeneratedDesign.GetUIElementInfo(_componentObj).Name;
			}

			this._componentName.Text = helpComponentName;
			this._componentName.Font = new Font(this._componentName.Font, FontStyle.Bold);
			this._current.Font = this._componentName.Font;

			this.PopulateTopicTabs();

            string url = "";
			// An existing entry is reused only when its ItemType matches the requested one;
			// otherwise a new MapItem starts from CurrentUrl with type-based default triggers.
			_helpComponent.Source.TopicMap.TryGetValue(_componentObj, out _mapItem);

			if ((_mapItem == null) || (_mapItem.ItemType != _itemType))
            {
                _mapItem = new MapItem();
                _mapItem.UIElement = _componentObj;
				_mapItem.Url = _value;
				_mapItem.IsTopLevelControl = _isTopLevelObject;
				this.SetDefaultTriggers();
            }
            else
            {
				_gotFocus.Checked = (_mapItem.HelpTopicTrigger & HelpTopicTrigger.Enter) == HelpTopicTrigger.Enter;
				_mouseHover.Checked = (_mapItem.HelpTopicTrigger & HelpTopicTrigger.MouseEnter) == HelpTopicTrigger.MouseEnter;
				_showDefaultTopic.Checked = _mapItem.ShowDefaultTopicFirst;
				_defaultEvents.Checked = _mapItem.UseDefaultTrigger;
            }
			_eventsPanel.Visible = !_isTopLevelObject;
			_showDefaultTopic.Visible = _isTopLevelObject;

            // A URL such as "#42" is parsed to 42 and looked up in the context-ID map. If found,
            // the list item is selected later by the timer, and the Context IDs tab is shown.
            url = _mapItem.Url;
            if (!string.IsNullOrEmpty(url))
            {
                if (url.StartsWith("#"))
                {
                    try
                    {
                        int contextId = int.Parse(url.Substring(1));
                        Dictionary<int, HelpTopic> contextIds = _helpComponent.Source.Provider.GetCtxtIdMap();
						_selectedHelpTopic = null;
                        if (contextIds.TryGetValue(contextId, out _selectedHelpTopic))
                        {
                            _current.Text = _selectedHelpTopic.Title;

							ListViewItem item = FindListViewItem(_listViewCtxtIds.Items, _selectedHelpTopic.Url);
                            if (item != null)
                            {
                                _nodeToExpand = item;
                                _timer.Enabled = true;
                                _tabControl.SelectedIndex = 1;
                            }
                        }
                    }
                    catch { }
                }

				// The tree is searched with the stored URL unchanged, so a node is selected only
				// if some topic's Url equals it exactly.
				TreeNode node = FindTreeNode(_tree.Nodes, url);
                if (node != null)
                {
                    _current.Text = node.Text;
                    _tree.SelectedNode = node;
                    node.EnsureVisible();
                }
            }
        }

		/// <summary>
		/// The tree is rebuilt from scratch and fully expanded. The context-ID list gets one row
		/// per map entry, with the HelpTopic in Tag so selection can recover it.
		/// </summary>
		private void PopulateTopicTabs()
		{
			this._tree.BeginUpdate();
			this._tree.Nodes.Clear();
			foreach (HelpTopic topic in this._helpComponent.Provider.GetTopics())
			{
				TreeNode node = CreateTopicNode(topic);
				_tree.Nodes.Add(node);
			}
			_tree.EndUpdate();

			this._tree.ExpandAll();
			if (this._tree.Nodes.Count > 0)
			{
				this._tree.Nodes[0].EnsureVisible();
			}

			_listViewCtxtIds.BeginUpdate();
			foreach (KeyValuePair<int, HelpTopic> idTopicPair in this._helpComponent.Source.Provider.GetCtxtIdMap())
			{
				ListViewItem item = new ListViewItem(new string[] { idTopicPair.Key.ToString(), idTopicPair.Value.Title,
                    idTopicPair.Value.Url });
				item.Tag = idTopicPair.Value;
				_listViewCtxtIds.Items.Add(item);
			}
			// Column 0 holds context IDs, which the comparer orders numerically, so "9" sorts
			// before "10".
			_listViewCtxtIds.ListViewItemSorter = new ListViewItemComparer(0);
			_listViewCtxtIds.EndUpdate();
		}

		/// <summary>
		/// Recursive: a null SubTopics marks a leaf with the topic icon, while any non-null
		/// collection, even an empty one, makes an open book with children.
		/// </summary>
		private TreeNode CreateTopicNode(HelpTopic topic)
		{
			TreeNode node = new TreeNode(topic.Title);
			node.Tag = topic;
			node.ToolTipText = topic.Url;

			if (topic.SubTopics == null)
			{
				node.ImageKey = node.SelectedImageKey = "Topic.png";
			}
			else
			{
				node.ImageKey = node.SelectedImageKey = "BookOpen.png";

				foreach (HelpTopic subTopic in topic.SubTopics)
				{
					TreeNode tn = CreateTopicNode(subTopic);
					node.Nodes.Add(tn);
				}
			}

			return node;
		}

		/// <summary>
		/// Depth-first, pre-order search; the first node whose topic Url matches wins, so duplicate
		/// URLs resolve to the earliest one in tree order.
		/// </summary>
		private TreeNode FindTreeNode(TreeNodeCollection nodes, string url)
		{
			foreach (TreeNode node in nodes)
			{
				HelpTopic topic = node.Tag as HelpTopic;
				if (topic != null && topic.Url == url)
				{
					return node;
				}

				TreeNode retNode = FindTreeNode(node.Nodes, url);
				if (retNode != null)
				{
					return retNode;
				}
			}
			return null;
		}

		private ListViewItem FindListViewItem(ListView.ListViewItemCollection items, string url)
		{
			foreach (ListViewItem item in items)
			{
				HelpTopic topic = item.Tag as HelpTopic;
				if (topic != null && topic.Url == url)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Reads the topic only from the view on the tab SelectedIndex points at; with no selection
		/// there, the field stays null.
		/// </summary>
		private void SetSelectedTopic()
		{
			_selectedHelpTopic = null;

			switch (_tabControl.SelectedIndex)
			{
				case 0: //TOC
					if (_tree.SelectedNode != null)
					{
						_selectedHelpTopic = _tree.SelectedNode.Tag as HelpTopic;
					}
					break;
				case 1://Index Context ID
					{
						if (_listViewCtxtIds.SelectedItems.Count > 0)
						{
							_selectedHelpTopic = _listViewCtxtIds.SelectedItems[0].Tag as HelpTopic;
						}
					}
					break;
			}
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			SetSelectedTopic();

			if (_selectedHelpTopic == null)
			{
				// With no topic selected, nothing is written to the map.
				return;
			}

            _value = _selectedHelpTopic.Url;
            
            // A topic picked on the Context IDs tab is stored by ID rather than URL, e.g.
            // ContextID 42 gives "#42"; a ContextID of -1 keeps the URL.
            if (_tabControl.SelectedIndex == 1 && _selectedHelpTopic.ContextID != -1)
            {
                _value = "#" + _selectedHelpTopic.ContextID.ToString();
            }

			_mapItem.Url = _value;
			_mapItem.ShowDefaultTopicFirst = _showDefaultTopic.Checked;
			_mapItem.UseDefaultTrigger = _defaultEvents.Checked;
			// Triggers are rebuilt from the check boxes, so checking both gives Enter | MouseEnter
			// and checking neither gives None.
			_mapItem.HelpTopicTrigger = HelpTopicTrigger.None;
			if (_gotFocus.Checked)
			{
				_mapItem.HelpTopicTrigger |= HelpTopicTrigger.Enter; 
			}
			if (_mouseHover.Checked)
			{
				_mapItem.HelpTopicTrigger |= HelpTopicTrigger.MouseEnter;
			}

			_mapItem.ItemType = _itemType;

			// Component items go through AddItem; any other element is written straight into
			// TopicMap, replacing an existing entry for the same key.
			if (_itemType == MapItemType.Component)
			{
				_helpComponent.AddItem(this._mapItem.UIElement, _mapItem);
			}
			else
			{
				_helpComponent.TopicMap[this._mapItem.UIElement] = this._mapItem;
			}
		}

		/// <summary>
		/// The image keys must match the names given to the image list in InitializeComponent.
		/// </summary>
		private void Tree_AfterCollapse(object sender, TreeViewEventArgs e)
		{
			e.Node.ImageKey = e.Node.SelectedImageKey = "BookClosed.png";
		}

		private void Tree_AfterExpand(object sender, TreeViewEventArgs e)
		{
			e.Node.ImageKey = e.Node.SelectedImageKey = "BookOpen.png";
		}

		private void ListViewCtxtIds_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			_listViewCtxtIds.ListViewItemSorter = new ListViewItemComparer(e.Column);
		}

		/// <summary>
		/// Refreshes _selectedHelpTopic from the view SelectedIndex points at, so
		/// TabControl_Selected can look that topic up by Url in the other view.
		/// </summary>
		private void TabControl_Deselected(object sender, System.Windows.Forms.TabControlEventArgs e)
		{
			SetSelectedTopic();
		}

		private void TabControl_Selected(object sender, System.Windows.Forms.TabControlEventArgs e)
		{
			if (_selectedHelpTopic == null)
			{
				return;
			}

			// Selection is not applied here; the found node or item is parked in _nodeToExpand and
			// applied on the next timer tick.
			switch (_tabControl.SelectedIndex)
			{
				case 0: //TOC
					TreeNode node = FindTreeNode(_tree.Nodes, _selectedHelpTopic.Url);
					if (node != null)
					{
						_timer.Enabled = true;
						_nodeToExpand = node;
					}
					break;
				case 1://Index Context ID
					ListViewItem item = FindListViewItem(_listViewCtxtIds.Items, _selectedHelpTopic.Url);
					if (item != null)
					{
						_timer.Enabled = true;
						_nodeToExpand = item;
					}
					break;
			}
		}

		private void Timer_Tick(object sender, System.EventArgs e)
		{
			// The timer is used once per request: it is disabled and the pending target cleared
			// before the target is selected, scrolled into view and focused.
			_timer.Enabled = false;
			ListViewItem item = _nodeToExpand as ListViewItem;
			TreeNode node = _nodeToExpand as TreeNode;
			_nodeToExpand = null;

			if (item != null)
			{
				item.Selected = true;
				item.EnsureVisible();
				this._listViewCtxtIds.Focus();
			}
			else if (node != null)
			{
				this._tree.SelectedNode = node;
				node.EnsureVisible();
				this._tree.Focus();
			}
		}

		private void DefaultEvents_CheckedChanged(object sender, EventArgs e)
		{
			// Explicit trigger boxes can be edited only while default events are off; the designer
			// starts with defaults on and both boxes disabled.
			_gotFocus.Enabled = _mouseHover.Enabled = !_defaultEvents.Checked;
		}

		private void Trigger_Click(object sender, EventArgs e)
		{
		}

		#endregion

		#region Private Utility Methods

		/// <summary>
		/// Order matters: TextBoxBase and ButtonBase are Controls, so they are tested before the
		/// general Control case. ToolStripButton is not a Control, so it needs its own case. Any
		/// other non-control gets both triggers.
		/// </summary>
		private void SetDefaultTriggers()
		{
			if (_isTopLevelObject)
			{
				_showDefaultTopic.Checked = true;
			}
			else
			{
				if (_componentObj is TextBoxBase)
				{
					_gotFocus.Checked = true;
				}
				else if (_componentObj is ButtonBase)
				{
					_mouseHover.Checked = true;
				}
				else if (_componentObj is ToolStripButton)
				{
					_mouseHover.Checked = true;
				}
				else if (_componentObj is Control)
				{
					_gotFocus.Checked = true;
				}
				else
				{
					_gotFocus.Checked = true;
					_mouseHover.Checked = true;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Wizard Methods

        /// <summary>
        /// The four properties below must be set before the form loads; CurrentUrl is read back
        /// after OK for the chosen value.
        /// </summary>
        internal object CurrentTarget
        {
            get { return _componentObj; }
            set { _componentObj = value; }
        }

        internal C1DynamicHelp DynamicHelp
        {
            get { return _helpComponent; }
            set { _helpComponent = value; }
        }

        internal string CurrentUrl
        {
            get { return _value; }
            set { _value = value; }
        }

        internal MapItemType  ItemType
        {
            get { return _itemType; }
            set { _itemType = value; }
        }
		#endregion
        #endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Besides layout, this names the image-list keys used by CreateTopicNode and the expand
		/// and collapse handlers. It also wires the OK button, tab, tree, list and timer events.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TopicSelectionForm));
			this._btnOK = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this._tree = new System.Windows.Forms.TreeView();
			this._imageList = new System.Windows.Forms.ImageList(this.components);
			this._tabControl = new System.Windows.Forms.TabControl();
			this._tabPageTOC = new System.Windows.Forms.TabPage();
			this._tabPageCtxtId = new System.Windows.Forms.TabPage();
			this._listViewCtxtIds = new System.Windows.Forms.ListView();
			this._columnContextId = new System.Windows.Forms.ColumnHeader();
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
			this._btnOK.Click += new System.EventHandler(this.OkButton_Click);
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
			this._tree.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.Tree_AfterCollapse);
			this._tree.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.Tree_AfterExpand);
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
			this._tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.TabControl_Selected);
			this._tabControl.Deselected += new System.Windows.Forms.TabControlEventHandler(this.TabControl_Deselected);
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
			this._columnContextId,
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
			this._listViewCtxtIds.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ListViewCtxtIds_ColumnClick);
			// 
			// _columnContextId
			// 
			this._columnContextId.Text = "Context ID";
			this._columnContextId.Width = 68;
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
			this._timer.Tick += new System.EventHandler(this.Timer_Tick);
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
			this._defaultEvents.CheckedChanged += new System.EventHandler(this.DefaultEvents_CheckedChanged);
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
			this._gotFocus.Click += new System.EventHandler(this.Trigger_Click);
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
			this._mouseHover.Click += new System.EventHandler(this.Trigger_Click);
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
			// TopicSelectionForm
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
			this.Load += new System.EventHandler(this.TopicSelectionForm_Load);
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

		#endregion
	}

    /// <summary>
    /// Orders context-ID list rows by the text of one column.
    /// </summary>
    internal class ListViewItemComparer
        : System.Collections.IComparer
    {
        private int _col;
        public ListViewItemComparer(int column)
        {
            _col = column;
        }

        /// <summary>
        /// For column 0, both texts are compared as integers, so "10" is greater than "9". If
        /// either fails to parse, or for other columns, plain string comparison is used.
        /// </summary>
        public int Compare(object x, object y)
        {
			string text1 = ((ListViewItem)x).SubItems[_col].Text;
			string text2 = ((ListViewItem)y).SubItems[_col].Text;
			if (_col == 0)
			{
				try
				{
					int i1 = Int32.Parse(text1);
					int i2 = Int32.Parse(text2);
					if (i1 > i2)
					{
						return 1;
					}
					else if (i1 < i2)
					{
						return -1;
					}
					else
					{
						return 0;
					}
				}
				catch { }
			}

			return String.Compare(text1, text2);
        }
    }

    // Utility methods that uses reflection to attempt to find the owning project that
    // a component on a form is defined in
    internal class ProjectItemLocator
    {
        /// <summary>
        /// _projectItemType is the ProjectItem type found by reflection. _referencingEnvDte becomes
        /// true once the assembly has been found, even if that type was not.
        /// </summary>
        private Type _projectItemType;
        private bool _referencingEnvDte;

		/// <summary>
		/// Scans the assemblies loaded in the current domain for one named EnvDTE, ignoring case.
		/// If none is loaded, the flag stays false and the next call scans again.
		/// </summary>
		private void LoadProjectItemType()
		{
			System.Reflection.Assembly[] assembliesInCurrentDomain = System.Threading.Thread.GetDomain().GetAssemblies();
			Assembly envDteAssembly = null;
			for (int i = 0; envDteAssembly == null && i < assembliesInCurrentDomain.Length; i++)
			{
				if (String.Compare(assembliesInCurrentDomain[i].GetName().Name, "EnvDTE", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					envDteAssembly = assembliesInCurrentDomain[i];
				}
			}

			if (envDteAssembly == null)
			{
				return;
			}

			Type[] types = envDteAssembly.GetTypes();
			for (int i = 0; i < types.Length; i++)
			{
				if (types[i].Name == "ProjectItem")
				{
					this._projectItemType = types[i];
					break;
				}
			}

			this._referencingEnvDte = true;
		}

        /// <summary>
        /// Needs a sited component with a designer host. It asks the host for a ProjectItem
        /// service, then reads ContainingProject by reflection; any missing piece gives null.
        /// </summary>
        internal object FindContainingProject(Component component)
        {
            if (component == null)
            {
                return null;
            }

            ISite aSite = component.Site;
            if (aSite == null)
            {
                //Don't seem to have access in this case
                return null;
            }

            if (!_referencingEnvDte)
            {
                this.LoadProjectItemType();
            }

            IDesignerHost host = aSite.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (!_referencingEnvDte || host == null)
            {
                return null;
            }

            object projectItem = host.GetService(_projectItemType);
            if (projectItem == null)
            {
                return null;
            }

            return _projectItemType.InvokeMember("ContainingProject",
                System.Reflection.BindingFlags.GetProperty, null, projectItem, new object[] { });
        }

        /// <summary>
        /// Returns an empty string when no containing project is found. Otherwise it returns the
        /// project's FileName property, read by reflection, or null if that value is not a string.
        /// </summary>
        internal string GetFileName(Component component)
        {
            object project = this.FindContainingProject(component);
            if (project == null)
            {
                return string.Empty;
            }

            return project.GetType().InvokeMember("FileName",
                    System.Reflection.BindingFlags.GetProperty, null, project, new object[] { }) as string;
        }
    }
}
