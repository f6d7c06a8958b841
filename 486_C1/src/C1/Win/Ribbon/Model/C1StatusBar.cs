// Written from its callers (compiled by 486_C1 and, under C1RIBBON, by the older ribbon 111_C1WinC1Ribbon): the status bar stood in no part. It holds the items of its left and right panes,
// lays them out from either edge, paints them and clicks the item under the mouse. Like the assembly's other
// controls it checks its licence first (C1.Util.Licensing.ProviderInfo).
using System;
#if C1RIBBON
using C1.Win.C1Ribbon.Design;
#else
using C1.Win.Ribbon.Design;
#endif
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

#if C1RIBBON
namespace C1.Win.C1Ribbon
#else
namespace C1.Win.Ribbon
#endif
{
	/// <summary>A status bar with a left and a right pane of ribbon items.</summary>
	[ToolboxItem(true)]
	[LicenseProvider(typeof(LicenseProvider))]
#if !C1RIBBON
	[Designer(typeof(C1StatusBarDesigner))]
#endif
#if C1RIBBON
	public partial class C1StatusBar : Control, IRibbonControl, IRibbonItem, ISupportInitialize
#else
	public partial class C1StatusBar : StatusBarBase, IRibbonControl, IRibbonItem, ISupportInitialize
#endif
	{
		private RibbonItemCollection _leftPaneItems;
		private RibbonItemCollection _rightPaneItems;
		private readonly List<XRibbonElement> _elements = new List<XRibbonElement>();
		private int _initCount;

		public C1StatusBar()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1StatusBar), this);
			InitializeStatusBar();
		}

		/// <summary>What the constructor does once the licence check has passed.</summary>
		private void InitializeStatusBar()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
				| ControlStyles.UserPaint, true);
			_leftPaneItems = new RibbonItemCollection(this, ItemListType.Items);
			_rightPaneItems = new RibbonItemCollection(this, ItemListType.RightPaneItems);
			Dock = DockStyle.Bottom;
			Height = 23;
		}

		/// <summary>Gets the items of the left pane, laid out from the left edge.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonItemCollection LeftPaneItems
		{
			get { return _leftPaneItems; }
		}

		/// <summary>Gets the items of the right pane, laid out from the right edge.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonItemCollection RightPaneItems
		{
			get { return _rightPaneItems; }
		}

		internal bool Initializing
		{
			get { return _initCount > 0; }
		}

		bool IRibbonControl.Initializing
		{
			get { return Initializing; }
		}

		internal void UpdateState(bool layout, bool repaint)
		{
			if (Initializing)
				return;
			if (layout)
				PerformItemLayout();
			if (repaint)
				Invalidate();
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
			return listType == ItemListType.Items ? _leftPaneItems : listType == ItemListType.RightPaneItems ? _rightPaneItems : null;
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

#if !C1RIBBON
		/// <summary>Occurs when an item has been made from XML on the design surface (a pasted one).</summary>
		public event EventHandler<ItemDeserializedEventArgs> ItemDeserialized;

		internal void OnItemDeserialized(ItemDeserializedEventArgs e)
		{
			if (ItemDeserialized != null)
				ItemDeserialized(this, e);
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
#endif

#if !C1RIBBON
		private Control _previousFocus;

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

#endif
		public void BeginInit()
		{
			_initCount++;
		}

		public void EndInit()
		{
			if (_initCount > 0 && --_initCount == 0)
				UpdateState(true, true);
		}

		/// <summary>The status bar's root element, which holds the two panes and their items.</summary>
		internal XStatusBar XStatusBar
		{
			get
			{
				if (_xStatusBar == null)
					_xStatusBar = new XStatusBar(this);
				return _xStatusBar;
			}
		}

#if !C1RIBBON
		#region what its designer (C1StatusBarDesigner) calls

		/// <summary>Lays the panes out again for the present width (the designer's floaties are placed after it).</summary>
		internal void UpdateViewAreaWidth()
		{
			if (!Initializing && IsHandleCreated)
				PerformItemLayout();
		}

		/// <summary>Saves the items of both panes to an XML file.</summary>
		public void Save(string fileName)
		{
			System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
			settings.Indent = true;
			using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(fileName, settings))
			{
				writer.WriteStartElement("statusBar");
				foreach (KeyValuePair<string, RibbonItemCollection> pane in Panes())
				{
					writer.WriteStartElement(pane.Key);
					foreach (RibbonItem item in pane.Value)
						item.Save(writer);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Replaces the panes' items with those of an XML file; false (and the items unchanged) if the file holds
		/// no status bar.
		/// </summary>
		public bool Load(string fileName)
		{
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			try
			{
				doc.Load(fileName);
			}
			catch (System.Xml.XmlException)
			{
				return false;
			}
			catch (System.IO.IOException)
			{
				return false;
			}
			System.Xml.XmlNode node = doc.DocumentElement;
			if (node == null || node.Name != "statusBar")
				return false;
			BeginInit();
			try
			{
				foreach (KeyValuePair<string, RibbonItemCollection> pane in Panes())
				{
					pane.Value.Clear();
					System.Xml.XmlNode list = node.SelectSingleNode(pane.Key);
					if (list == null)
						continue;
					foreach (System.Xml.XmlNode child in list.ChildNodes)
					{
						// the panes hold no references to other items (only the ribbon's QAT does): no name table
						RibbonItem item = RibbonItemCollectionBase.CreateItem(child, null);
						if (item != null)
							pane.Value.Add(item);
					}
				}
			}
			finally
			{
				EndInit();
			}
			return true;
		}

		private IEnumerable<KeyValuePair<string, RibbonItemCollection>> Panes()
		{
			yield return new KeyValuePair<string, RibbonItemCollection>("leftPaneItems", _leftPaneItems);
			yield return new KeyValuePair<string, RibbonItemCollection>("rightPaneItems", _rightPaneItems);
		}

		#endregion
#endif

		private XStatusBar _xStatusBar;

		/// <summary>Places the left pane's items from the left edge and the right pane's from the right edge.</summary>
		internal void PerformItemLayout()
		{
			_elements.Clear();
			using (Graphics g = CreateGraphics())
				XStatusBar.LayoutPanes(g, Font, new Rectangle(Point.Empty, ClientSize), _leftPaneItems, _rightPaneItems);
			foreach (Element pane in new Element[] { XStatusBar.LeftPaneArea, XStatusBar.RightPaneArea })
				foreach (XRibbonElement el in pane.Children)
					_elements.Add(el);
		}

		/// <summary>The element under a point of the client area, found through the element tree, or null.</summary>
		internal XRibbonElement HitTest(Point pt)
		{
			return XStatusBar.HitTest(pt) as XRibbonElement;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			UpdateState(true, true);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateState(true, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.Clear(SystemColors.Control);
			e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, Width, 0);
			foreach (XRibbonElement el in _elements)
				el.Paint(e.Graphics, Font, false);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			XRibbonElement el = e.Button == MouseButtons.Left ? HitTest(e.Location) : null;
			if (el != null)
				el.OnClick();
		}
	}
}
