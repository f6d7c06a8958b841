// Written from its callers (as the newer ribbon of 486_C1 has it): the older ribbon control stood in no part. It
// holds the application menu, the tabs (plain and contextual), the quick access toolbar and the items only that
// toolbar shows; it lays them out in three rows (toolbar, tab headers, the selected tab's groups), paints them,
// selects a tab or clicks an item under the mouse, can be minimized to its tab row, and saves its items to and
// loads them from XML. Like the assembly's other controls it checks its licence first
// (C1.Util.Licensing.ProviderInfo).
using System;
using C1.Win.C1Ribbon.Design;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.C1Ribbon
{
	/// <summary>The ribbon: tabs of grouped commands under a quick access toolbar.</summary>
	[ToolboxItem(true)]
	[LicenseProvider(typeof(LicenseProvider))]
	public partial class C1Ribbon : Control, IRibbonControl, IRibbonItem, ISupportInitialize, ISupportDeserialization, RibbonQatHost
	{
		private const int RowHeight = 24;
		private const int GroupsHeight = 76;
		private const int CaptionHeight = 16;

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
		/// <summary>The group captions of the last layout, with their places.</summary>
		private readonly List<KeyValuePair<RibbonGroup, Rectangle>> _groupCaptions = new List<KeyValuePair<RibbonGroup, Rectangle>>();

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

		private QatTracker _qatTracker;

		/// <summary>The record of the quick access toolbar's entries selected on a design surface.</summary>
		QatTracker RibbonQatHost.GetQatTracker()
		{
			if (_qatTracker == null)
				_qatTracker = new QatTracker();
			return _qatTracker;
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

		/// <summary>The elements of the last layout, in painting order.</summary>
		private readonly List<XRibbonElement> _elements = new List<XRibbonElement>();

		/// <summary>Places the toolbar's items, the tab headers and the selected tab's groups and items.</summary>
		internal void PerformItemLayout()
		{
			foreach (XRibbonElement e in _elements)
				e.Bounds = Rectangle.Empty;
			_elements.Clear();
			_groupCaptions.Clear();
			using (Graphics g = CreateGraphics())
			{
				// the application menu button and the quick access toolbar
				int x = 2;
				x = Place(g, _applicationMenu, x, 0, RowHeight);
				foreach (RibbonItem item in _qat.Items)
					if (item.Visible)
						x = Place(g, item, x, 0, RowHeight);
				// the tab headers (unless hidden), then the top tool bar
				x = 2;
				if (!_hideTabHeaderRow)
					foreach (RibbonTab tab in VisibleTabs)
						x = Place(g, tab, x, RowHeight, RowHeight);
				if (_topToolBar != null && _topToolBar.Visible)
					foreach (RibbonItem item in _topToolBar.Items)
						if (item.Visible)
							x = Place(g, item, x, RowHeight, RowHeight);
				if (_minimized || _selectedTab == null)
					return;
				// the groups: their items in a column that wraps, the caption below
				x = 2;
				int top = 2 * RowHeight;
				foreach (RibbonGroup group in _selectedTab.Groups)
				{
					if (!group.Visible)
						continue;
					int left = x, y = top + 2, colWidth = 0, right = x;
					foreach (RibbonItem item in group.Items)
					{
						if (!item.Visible)
							continue;
						Size s = item.XRibbonElement.Measure(g, Font);
						if (y + s.Height > top + GroupsHeight && y > top + 2)
						{
							x += colWidth + 2;
							y = top + 2;
							colWidth = 0;
						}
						Place(item, new Rectangle(x, y, s.Width, s.Height));
						y += s.Height;
						colWidth = Math.Max(colWidth, s.Width);
						right = Math.Max(right, x + s.Width);
					}
					int captionWidth = TextRenderer.MeasureText(g, group.Text, Font).Width + 8;
					right = Math.Max(right, left + captionWidth);
					_groupCaptions.Add(new KeyValuePair<RibbonGroup, Rectangle>(group,
						new Rectangle(left, top + GroupsHeight, right - left, CaptionHeight)));
					x = right + 6;
				}
			}
		}

		private int Place(Graphics g, RibbonItem item, int x, int y, int height)
		{
			Size s = item.XRibbonElement.Measure(g, Font);
			Place(item, new Rectangle(x, y, s.Width, height));
			return x + s.Width + 2;
		}

		private void Place(RibbonItem item, Rectangle r)
		{
			item.XRibbonElement.Bounds = r;
			_elements.Add(item.XRibbonElement);
		}

		/// <summary>The element under a point of the client area, or null.</summary>
		internal XRibbonElement HitTest(Point pt)
		{
			for (int i = _elements.Count - 1; i >= 0; i--)
				if (_elements[i].Bounds.Contains(pt))
					return _elements[i];
			return null;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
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
				el.Paint(g, Font, el.Item == _selectedTab);
			foreach (KeyValuePair<RibbonGroup, Rectangle> c in _groupCaptions)
			{
				TextRenderer.DrawText(g, c.Key.Text, Font, c.Value, SystemColors.GrayText,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
				g.DrawLine(SystemPens.ControlDark, c.Value.Right + 2, 2 * RowHeight + 2, c.Value.Right + 2, c.Value.Bottom - 2);
			}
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
				return;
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
