// Written from its callers: the ribbon control stood in no part. It holds the application menu, the tabs
// (plain and contextual), the quick access toolbar and the items only that toolbar shows; it lays them out
// in three rows (toolbar, tab headers, the selected tab's groups), paints them, selects a tab or clicks an
// item under the mouse, can be minimized to its tab row, and saves its items to and loads them from XML.
// Like the assembly's other controls it checks its licence first (C1.Util.Licensing.ProviderInfo).
using System;
using C1.Win.Ribbon.Design;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;

namespace C1.Win.Ribbon
{
	/// <summary>The ribbon: tabs of grouped commands under a quick access toolbar.</summary>
	[ToolboxItem(true)]
	[LicenseProvider(typeof(LicenseProvider))]
	public class C1Ribbon : KeyTipRibbon, IRibbonControl, IRibbonItem, ISupportInitialize, ISupportDeserialization
	{
		private const int RowHeight = 24;
		private const int GroupsHeight = 76;
		private const int CaptionHeight = 16;
		private const int ScrollButtonWidth = 12;

		private RibbonTabCollection _tabs;
		private RibbonContextualTabGroupCollection _contextualTabGroups;
		private RibbonItemCollection _qatItemsHolder;
		private RibbonQat _qat;
		private RibbonApplicationMenu _applicationMenu;
		private RibbonTab _selectedTab;
		private bool _minimized;
		private int _initCount;
		private Dictionary<string, RibbonItem> _loaded;
		private XRibbonElement _hot;
		/// <summary>The selected tab's content area of the last layout (null when the groups are not shown).</summary>
		private XTabContentArea _content;

		/// <summary>Occurs when another tab is selected.</summary>
		public event EventHandler SelectedTabChanged;

		/// <summary>Occurs when <see cref="Minimized"/> changes.</summary>
		public event EventHandler MinimizedChanged;

		public C1Ribbon()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Ribbon), this);
			InitializeRibbon();
		}

		/// <summary>What the constructor does once the licence check has passed.</summary>
		private void InitializeRibbon()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
				| ControlStyles.UserPaint, true);
			_tabs = new RibbonTabCollection(this);
			_contextualTabGroups = new RibbonContextualTabGroupCollection(this);
			_qatItemsHolder = new RibbonItemCollection(this, ItemListType.ExtraItems);
			_qat = new RibbonQat(this);
			_applicationMenu = new RibbonApplicationMenu();
			_applicationMenu._owner = this;
			Dock = DockStyle.Top;
			Height = PreferredHeight;
		}

		#region object model

		/// <summary>Gets the ribbon's tabs.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonTabCollection Tabs
		{
			get { return _tabs; }
		}

		/// <summary>Gets the ribbon's contextual tab groups.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonContextualTabGroupCollection ContextualTabGroups
		{
			get { return _contextualTabGroups; }
		}

		/// <summary>Gets the items that stand only on the quick access toolbar.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonItemCollection QatItemsHolder
		{
			get { return _qatItemsHolder; }
		}

		/// <summary>Gets the quick access toolbar.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonQat Qat
		{
			get { return _qat; }
		}

		/// <summary>Gets the application menu.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonApplicationMenu ApplicationMenu
		{
			get { return _applicationMenu; }
		}

		/// <summary>The tool bar right of the tab headers.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonTopToolBar TopToolBar
		{
			get { return OwnedItem(ref _topToolBar); }
		}

		/// <summary>The tool bar of the ribbon's configuration commands.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonConfigToolBar ConfigToolBar
		{
			get { return OwnedItem(ref _configToolBar); }
		}

		/// <summary>The tool bar at the bottom of the application menu.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonBottomToolBar BottomToolBar
		{
			get { return OwnedItem(ref _bottomToolBar); }
		}

		#region what its designer (C1RibbonDesigner) calls

		private RibbonItemCollection _contextMenuItems;

		/// <summary>The items of the ribbon's context menu.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonItemCollection ContextMenuItems
		{
			get
			{
				if (_contextMenuItems == null)
					_contextMenuItems = new RibbonItemCollection(this, ItemListType.ExtraItems);
				return _contextMenuItems;
			}
		}

		/// <summary>The component that holds the quick access toolbar's items (the designer carries it).</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonQat QatHolder => Qat;

		/// <summary>The component that holds the application menu's items.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonApplicationMenu ApplicationMenuHolder => ApplicationMenu;

		/// <summary>The component that holds the top tool bar's items.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonTopToolBar TopToolBarHolder => TopToolBar;

		/// <summary>The component that holds the application menu's bottom tool bar items.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonBottomToolBar BottomToolBarHolder => BottomToolBar;

		/// <summary>The component that holds the configuration tool bar's items.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonConfigToolBar ConfigToolBarHolder => ConfigToolBar;

		/// <summary>A new ribbon on a design surface: the tool bars it holds are made, owned by the ribbon.</summary>
		internal void InitializeDefaultElements()
		{
			OwnedItem(ref _topToolBar);
			OwnedItem(ref _configToolBar);
			OwnedItem(ref _bottomToolBar);
		}

		/// <summary>A new ribbon on a design surface: its rows are laid out again with what it holds.</summary>
		internal void InitializeDefaultItems()
		{
			UpdateState(true, true);
		}

		#endregion

		private RibbonTopToolBar _topToolBar;
		private RibbonConfigToolBar _configToolBar;
		private RibbonBottomToolBar _bottomToolBar;
		private XRibbon _xRibbon;

		private T OwnedItem<T>(ref T item) where T : RibbonItem, new()
		{
			if (item == null)
			{
				item = new T();
				item._owner = this;
			}
			return item;
		}

		/// <summary>The ribbon's tab row as the designers select in it.</summary>
		internal XRibbon XRibbon
		{
			get
			{
				if (_xRibbon == null)
					_xRibbon = new XRibbon(this);
				return _xRibbon;
			}
		}

		/// <summary>Gets or sets the selected tab; null or a tab of this ribbon.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonTab SelectedTab
		{
			get { return _selectedTab; }
			set
			{
				if (value == _selectedTab)
					return;
				if (value != null && value.Ribbon != this)
					throw new ArgumentException("The tab is not on this ribbon.", "value");
				_selectedTab = value;
				UpdateState(true, true);
				EventHandler h = SelectedTabChanged;
				if (h != null)
					h(this, EventArgs.Empty);
			}
		}

		/// <summary>Gets or sets whether the ribbon shows only its tab headers.</summary>
		[DefaultValue(false)]
		public bool Minimized
		{
			get { return _minimized; }
			set
			{
				if (_minimized == value)
					return;
				_minimized = value;
				Height = PreferredHeight;
				UpdateState(true, true);
				EventHandler h = MinimizedChanged;
				if (h != null)
					h(this, EventArgs.Empty);
			}
		}

		/// <summary>The height the ribbon needs: the toolbar and tab rows, and the groups unless minimized.</summary>
		internal int PreferredHeight
		{
			get { return 2 * RowHeight + (_minimized ? 0 : GroupsHeight + CaptionHeight); }
		}

		/// <summary>The tabs that the ribbon shows: its own, then those of its visible contextual groups.</summary>
		internal List<RibbonTab> VisibleTabs
		{
			get
			{
				List<RibbonTab> list = new List<RibbonTab>();
				foreach (RibbonTab tab in _tabs)
					if (tab.Visible)
						list.Add(tab);
				foreach (RibbonContextualTabGroup g in _contextualTabGroups)
					if (g.Visible)
						foreach (RibbonTab tab in g.Tabs)
							if (tab.Visible)
								list.Add(tab);
				return list;
			}
		}

		/// <summary>Selects the first visible tab other than <paramref name="except"/> (or none if there is none).</summary>
		internal void SelectFirstVisibleTab(RibbonTab except)
		{
			foreach (RibbonTab tab in VisibleTabs)
				if (tab != except)
				{
					SelectedTab = tab;
					return;
				}
			SelectedTab = null;
		}

		#endregion

		#region IRibbonControl, IRibbonItem, ISupportInitialize

		/// <summary>True between BeginInit and EndInit.</summary>
		internal bool Initializing
		{
			get { return _initCount > 0; }
		}

		bool IRibbonControl.Initializing
		{
			get { return Initializing; }
		}

		/// <summary>Lays the items out again if <paramref name="layout"/>; repaints if <paramref name="repaint"/>.</summary>
		internal void UpdateState(bool layout, bool repaint)
		{
			if (Initializing)
				return;
			// The selected tab must be one the ribbon still shows.
			List<RibbonTab> visible = VisibleTabs;
			if (_selectedTab != null && !visible.Contains(_selectedTab))
				_selectedTab = null;
			if (_selectedTab == null && visible.Count > 0)
				_selectedTab = visible[0];
			if (layout)
				PerformItemLayout();
			if (repaint)
				Invalidate();
		}

		internal void UpdateState(bool layout)
		{
			UpdateState(layout, true);
		}

		/// <summary>Lets the designer, if any, rebuild its glyphs over the items.</summary>
		internal void ResetGlyphs()
		{
			IRibbonClientDesigner designer = ClientDesigner;
			if (designer != null)
				designer.ResetGlyphsIfNotHovered();
		}

		void IRibbonControl.UpdateState(bool layout, bool repaint)
		{
			UpdateState(layout, repaint);
		}

		IRibbonItem IRibbonItem.Owner
		{
			get { return null; }
		}

		RibbonItemCollectionBase IRibbonItem.GetItems(ItemListType listType)
		{
			return listType == ItemListType.Items ? (RibbonItemCollectionBase)_tabs
				: listType == ItemListType.ExtraItems ? _qatItemsHolder : null;
		}

		XRibbonElement IRibbonItem.XRibbonElement
		{
			get { return null; }
		}

		string IRibbonItem.GetEditorCaption(ItemListType listType)
		{
			return null;
		}

		Type[] IRibbonItem.GetEditorNewItemTypes(ItemListType listType)
		{
			return ((IRibbonItem)this).GetItems(listType) == null ? null : RibbonItemCollectionBase.CommandItemTypes;
		}

		/// <summary>The control's designer, when the control stands on a design surface.</summary>
		internal IRibbonClientDesigner ClientDesigner
		{
			get
			{
				IDesignerHost host = Site == null ? null : (IDesignerHost)Site.GetService(typeof(IDesignerHost));
				return host == null ? null : host.GetDesigner(this) as IRibbonClientDesigner;
			}
		}

		IRibbonClientDesigner IRibbonControl.ClientDesigner
		{
			get { return ClientDesigner; }
		}

		private Control _previousFocus;
		private bool _hideTabHeaderRow;
		private RibbonAppearance _appearance;

		bool IRibbonControl.DesignMode
		{
			get { return DesignMode; }
		}

		bool IRibbonControl.Selectable
		{
			get { return CanSelect; }
		}

		Control IRibbonControl.PreviousFocus
		{
			get { return _previousFocus; }
			set { _previousFocus = value; }
		}

		string IRibbonItem.TextLabel
		{
			get { return Text; }
		}

		IRibbonControl IRibbonItem.RibbonControl
		{
			get { return this; }
		}

		bool IRibbonItem.SupportTabIndex
		{
			get { return true; }
		}

		/// <summary>Gets or sets whether the tab header row is hidden (the selected tab's groups still show).</summary>
		[DefaultValue(false)]
		public bool HideTabHeaderRow
		{
			get { return _hideTabHeaderRow; }
			set
			{
				if (_hideTabHeaderRow == value)
					return;
				_hideTabHeaderRow = value;
				UpdateState(true, true);
			}
		}

		/// <summary>The parts of the caption row that the ribbon form reports to the system.</summary>
		internal RibbonAppearance p_b
		{
			get
			{
				if (_appearance == null)
					_appearance = new RibbonAppearance();
				return _appearance;
			}
		}


		/// <summary>
		/// The mouse wheel over the tab row: selects the next (<paramref name="next"/>) or the previous visible tab;
		/// <paramref name="wrap"/>: past the last comes the first (and the other way).
		/// </summary>
		internal void m_bg(bool next, bool wrap)
		{
			List<RibbonTab> tabs = VisibleTabs;
			if (tabs.Count == 0)
				return;
			int i = _selectedTab == null ? -1 : tabs.IndexOf(_selectedTab);
			i += next ? 1 : -1;
			if (i < 0)
				i = wrap ? tabs.Count - 1 : 0;
			else if (i >= tabs.Count)
				i = wrap ? 0 : tabs.Count - 1;
			SelectedTab = tabs[i];
		}

		/// <summary>F10 while the key tips show: hides them (true: the ribbon used the key).</summary>
		internal bool m_bh()
		{
			if (!p_ac.Shown)
				return false;
			p_ac.m_v();
			return true;
		}

		/// <summary>A command key while the key tips show: Escape hides them (true: the ribbon used the key).</summary>
		internal bool m_bi(ref Message msg, Keys keyData)
		{
			if (p_ac.Shown && keyData == Keys.Escape)
				return true;
			return false;
		}

		public void BeginInit()
		{
			_initCount++;
		}

		public void EndInit()
		{
			if (_initCount > 0 && --_initCount == 0)
				UpdateState(true, true);
		}

		#endregion

		#region XML

		/// <summary>Saves the ribbon's items to an XML file.</summary>
		public void Save(string fileName)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter writer = XmlWriter.Create(fileName, settings))
				Save(writer);
		}

		/// <summary>Writes the ribbon's items as one XML element.</summary>
		public void Save(XmlWriter writer)
		{
			writer.WriteStartElement("ribbon");
			XmlUtilWrite(writer, "minimized", _minimized);
			_applicationMenu.Save(writer);
			writer.WriteStartElement("tabs");
			foreach (RibbonTab tab in _tabs)
				tab.Save(writer);
			writer.WriteEndElement();
			writer.WriteStartElement("contextualTabGroups");
			foreach (RibbonContextualTabGroup g in _contextualTabGroups)
				g.Save(writer);
			writer.WriteEndElement();
			writer.WriteStartElement("qatItemsHolder");
			foreach (RibbonItem item in _qatItemsHolder)
				item.Save(writer);
			writer.WriteEndElement();
			_qat.Save(writer);
			writer.WriteEndElement();
		}

		private static void XmlUtilWrite(XmlWriter writer, string name, bool value)
		{
			C1.Framework.XmlUtil.Write(writer, name, value, false);
		}

		/// <summary>
		/// Replaces the ribbon's items with those of an XML file; false (and the items unchanged) if the file
		/// holds no ribbon.
		/// </summary>
		public bool Load(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			try
			{
				doc.Load(fileName);
			}
			catch (XmlException)
			{
				return false;
			}
			catch (IOException)
			{
				return false;
			}
			return Load(doc.DocumentElement);
		}

		/// <summary>Replaces the ribbon's items with those of a "ribbon" XML element; false if it is none.</summary>
		internal bool Load(XmlNode node)
		{
			if (node == null || node.Name != "ribbon")
				return false;
			BeginInit();
			_loaded = new Dictionary<string, RibbonItem>();
			try
			{
				_selectedTab = null;
				_minimized = C1.Framework.XmlUtil.Read(node, "minimized", false);
				Height = PreferredHeight;
				RibbonApplicationMenu menu = new RibbonApplicationMenu();
				XmlNode n = node.SelectSingleNode("applicationMenu");
				if (n != null)
					menu.Load(n, this);
				_applicationMenu = menu;
				menu._owner = this;
				LoadList(node.SelectSingleNode("tabs"), _tabs);
				LoadList(node.SelectSingleNode("contextualTabGroups"), _contextualTabGroups);
				LoadList(node.SelectSingleNode("qatItemsHolder"), _qatItemsHolder);
				n = node.SelectSingleNode("qat");
				if (n != null)
					_qat.Load(n, this);
				else
				{
					_qat.Items.Clear();
					_qat.MenuItems.Clear();
				}
			}
			finally
			{
				_loaded = null;
				EndInit();
			}
			return true;
		}

		private void LoadList(XmlNode list, RibbonItemCollectionBase items)
		{
			items.Clear();
			if (list == null)
				return;
			foreach (XmlNode child in list.ChildNodes)
			{
				RibbonItem item = RibbonItemCollectionBase.CreateItem(child, this);
				if (item != null)
					items.Add(item);
			}
		}

		void ISupportDeserialization.RegisterItem(RibbonItem item)
		{
			if (_loaded != null && item.Name.Length > 0)
				_loaded[item.Name] = item;
		}

		RibbonItem ISupportDeserialization.FindItem(string name)
		{
			RibbonItem item;
			return _loaded != null && _loaded.TryGetValue(name, out item) ? item : null;
		}

		#endregion

		#region layout, painting, mouse

		/// <summary>The elements of the last layout that paint and take clicks, in painting order.</summary>
		private readonly List<XRibbonElement> _elements = new List<XRibbonElement>();

		/// <summary>
		/// The root of the element tree: the toolbar's items and the tab headers at their places in the client area,
		/// and the selected tab's content area, whose page holds the group elements, which hold their items.
		/// </summary>
		private readonly BasePanel _root = new BasePanel();

		/// <summary>The root of the element tree.</summary>
		internal Element RootElement
		{
			get { return _root; }
		}

		/// <summary>Occurs when an item has been made from XML on the design surface (a pasted one).</summary>
		public event EventHandler<ItemDeserializedEventArgs> ItemDeserialized;

		internal void OnItemDeserialized(ItemDeserializedEventArgs e)
		{
			if (ItemDeserialized != null)
				ItemDeserialized(this, e);
		}

		/// <summary>Places the toolbar's items, the tab headers and the selected tab's groups and items.</summary>
		internal void PerformItemLayout()
		{
			foreach (XRibbonElement e in _elements)
				e.Bounds = Rectangle.Empty;
			_elements.Clear();
			_content = null;
			foreach (Element e in _root.Children)
			{
				// the previous content area lets go of its groups, and they of their items
				XTabContentArea area = e as XTabContentArea;
				if (area == null)
					continue;
				foreach (Element group in area.ContentPanel.Children)
					group.Children.Clear();
				area.ContentPanel.Children.Clear();
			}
			_root.Children.Clear();
			_root.Bounds = new Rectangle(Point.Empty, ClientSize);
			using (Graphics g = CreateGraphics())
			{
				// the application menu button and the quick access toolbar
				int x = 2;
				x = Place(g, _applicationMenu, x, 0, RowHeight);
				foreach (RibbonItem item in _qat.Items)
					if (item.Visible)
						x = Place(g, item, x, 0, RowHeight);
				// the tab headers (unless their row is hidden)
				x = 2;
				if (!_hideTabHeaderRow)
					foreach (RibbonTab tab in VisibleTabs)
						x = Place(g, tab, x, RowHeight, RowHeight);
				if (_minimized || _selectedTab == null)
					return;
				// the groups, side by side in the tab's content area (which scrolls them if they are wider)
				XTabContentArea content = ((XRibbonTab)_selectedTab.XRibbonElement).ContentArea;
				content.Orientation = Orientation.Horizontal;
				content.ButtonSize = ScrollButtonWidth;
				content.ScrollStep = RowHeight;
				foreach (RibbonGroup group in _selectedTab.Groups)
				{
					if (!group.Visible)
						continue;
					XRibbonGroup xg = (XRibbonGroup)group.XRibbonElement;
					xg.ItemsHeight = GroupsHeight;
					xg.CaptionHeight = CaptionHeight;
					xg.ItemFont = Font;
					content.ContentPanel.Children.Add(xg);
				}
				_root.Children.Add(content);
				// a fixed size (not sized to the groups): the area shows its scroll buttons when the groups are wider
				content.Location = new Point(2, 2 * RowHeight);
				content.Width = Math.Max(0, ClientSize.Width - 4);
				content.Height = GroupsHeight + CaptionHeight;
				content.ButtonPrevious.Height = content.ButtonNext.Height = content.Height;
				content.SetDirty();
				content.Layout(g);
				foreach (XRibbonGroup xg in content.ContentPanel.Children)
					foreach (Element child in xg.Children)
					{
						XRibbonElement el = child as XRibbonElement;
						if (el != null)
							_elements.Add(el);
					}
				_content = content;
			}
		}

		private int Place(Graphics g, RibbonItem item, int x, int y, int height)
		{
			XRibbonElement el = item.XRibbonElement;
			Size s = el.Measure(g, Font);
			_root.Children.Add(el);
			el.Bounds = new Rectangle(x, y, s.Width, height);
			_elements.Add(el);
			return x + s.Width + 2;
		}

		/// <summary>The element under a point of the client area, found through the element tree, or null.</summary>
		internal XRibbonElement HitTest(Point pt)
		{
			for (Element e = _root.HitTest(pt); e != null; e = e.Parent)
			{
				XRibbonElement el = e as XRibbonElement;
				if (el != null)
					return _elements.Contains(el) ? el : null;
			}
			return null;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			UpdateState(true, true);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (IsHandleCreated)
				UpdateState(true, true);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			UpdateState(true, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.Clear(SystemColors.Control);
			if (!_minimized && _selectedTab != null)
			{
				Rectangle r = new Rectangle(0, 2 * RowHeight, Width - 1, GroupsHeight + CaptionHeight - 1);
				g.DrawRectangle(SystemPens.ControlDark, r);
			}
			foreach (XRibbonElement el in _elements)
				if (el.Parent == _root)
					el.Paint(g, Font, el.Item == _selectedTab);
			if (_content == null)
				return;
			// the groups, clipped to the part of the content area that the scroll buttons leave
			Element view = _content.ContentPanel.Parent;
			g.SetClip(XRibbonElement.ToClient(view));
			foreach (XRibbonElement el in _elements)
				if (el.Parent != _root)
					el.Paint(g, Font, false);
			foreach (XRibbonGroup xg in _content.ContentPanel.Children)
			{
				Rectangle c = XRibbonElement.ToClient(xg.LabelElement);
				TextRenderer.DrawText(g, xg.Item.Text, Font, c, SystemColors.GrayText,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
				g.DrawLine(SystemPens.ControlDark, c.Right - 1, 2 * RowHeight + 2, c.Right - 1, c.Bottom - 2);
			}
			g.ResetClip();
			PaintScrollButton(g, _content.ButtonPrevious, ScrollButton.Left);
			PaintScrollButton(g, _content.ButtonNext, ScrollButton.Right);
		}

		private static void PaintScrollButton(Graphics g, Element button, ScrollButton kind)
		{
			if (button.Visible)
				ControlPaint.DrawScrollButton(g, XRibbonElement.ToClient(button), kind,
					button.IsEnabled ? System.Windows.Forms.ButtonState.Normal : System.Windows.Forms.ButtonState.Inactive);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			XRibbonElement hot = HitTest(e.Location);
			if (hot != _hot)
			{
				if (_hot != null)
					_hot.Hot = false;
				_hot = hot;
				if (hot != null)
					hot.Hot = true;
				Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (_hot != null)
			{
				_hot.Hot = false;
				_hot = null;
				Invalidate();
			}
		}

		/// <summary>A click on a tab header selects the tab (a double click minimizes or restores); on an item clicks it.</summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (e.Button != MouseButtons.Left)
				return;
			XRibbonElement el = HitTest(e.Location);
			if (el == null)
			{
				// the content area's scroll buttons move the groups
				ButtonElement button = _root.HitTest(e.Location) as ButtonElement;
				if (button != null && button.IsEnabled)
				{
					button.PerformClick();
					UpdateState(true, true);
				}
				return;
			}
			RibbonTab tab = el.Item as RibbonTab;
			if (tab != null)
				SelectedTab = tab;
			else
				el.OnClick();
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			XRibbonElement el = HitTest(e.Location);
			if (el != null && el.Item is RibbonTab)
				Minimized = !Minimized;
		}

		#endregion
	}
}
