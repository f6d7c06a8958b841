// Written from its callers: what the ribbon's design hub (ServiceHolder, SelectionBehavior, the glyphs, floatie
// owners and floatie forms) names and no part holds: the control the hub works on (RibbonControlBase, the common
// base of the ribbon and the status bar, where the hub names C1.Framework's XView: the written ribbon lays its
// element tree out itself), the element kinds it tells apart (XRibbonButton, XRibbonMenu, XRibbonSplitButton,
// XRibbonGallery, XRibbonCheckBox, XRibbonGroupButton, the drop-down pane, IRibbonElement, the contextual tab
// group's header), the ribbon's tab row as it selects in it (XRibbon), the glyph that takes the designer's mouse
// over the ribbon for SelectionBehavior (SelectionGlyph), the floaties' test of the application's activation, and
// the members the hub calls on the model under other names (RibbonDesignNames).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using C1.Framework;

namespace C1.Win.Ribbon
{
	/// <summary>The control the design hub works on: a ribbon or a status bar over its element tree.</summary>
	public abstract class RibbonControlBase : Control
	{
		// the components its designers (C1RibbonDesigner, C1StatusBarDesigner) carry with the control
		private System.Windows.Forms.ImageList _smallImageList;
		private System.Windows.Forms.ImageList _largeImageList;
		private C1.Win.SuperTooltip.C1SuperTooltipBase _superTooltip;

		/// <summary>The image list of small images linked to the control.</summary>
		[DefaultValue(null)]
		public System.Windows.Forms.ImageList SmallImageList
		{
			get { return _smallImageList; }
			set { _smallImageList = value; }
		}

		/// <summary>The image list of large images linked to the control.</summary>
		[DefaultValue(null)]
		public System.Windows.Forms.ImageList LargeImageList
		{
			get { return _largeImageList; }
			set { _largeImageList = value; }
		}

		/// <summary>The tooltip component linked to the control.</summary>
		[DefaultValue(null)]
		public C1.Win.SuperTooltip.C1SuperTooltipBase SuperTooltip
		{
			get { return _superTooltip; }
			set { _superTooltip = value; }
		}

		/// <summary>The bounds of one of the control's elements in its client coordinates.</summary>
		internal Rectangle GetBounds(Element element)
		{
			return element == null ? Rectangle.Empty : XRibbonElement.ToClient(element);
		}

		/// <summary>The item element under <paramref name="pt"/> (client coordinates), or null.</summary>
		internal Element HitTest(Point pt)
		{
			C1Ribbon ribbon = this as C1Ribbon;
			if (ribbon != null)
				return ribbon.HitTest(pt);
			C1StatusBar bar = this as C1StatusBar;
			return bar == null ? null : bar.HitTest(pt);
		}
	}

	/// <summary>An element whose view stands for a ribbon item.</summary>
	internal interface IRibbonElement
	{
		IRibbonItem RibbonItem { get; }
	}

	/// <summary>The element of a button.</summary>
	internal class XRibbonButton : GroupElement
	{
		internal XRibbonButton(IRibbonItem item) : base(item)
		{
		}

		/// <summary>Shows the caption on one line while it is edited in place: the written layout never wraps a caption.</summary>
		internal void UnwrapText()
		{
		}

		/// <summary>Lays the caption out again once the in-place edit ends: as it never wraps, it stands as it was.</summary>
		internal void RewrapText()
		{
		}
	}

	/// <summary>The element of a menu.</summary>
	internal class XRibbonMenu : XRibbonDropDownBase
	{
		internal XRibbonMenu(IRibbonItem item) : base(item)
		{
		}

		/// <summary>Shows the caption on one line while it is edited in place: the written layout never wraps a caption.</summary>
		internal void UnwrapText()
		{
		}

		/// <summary>Lays the caption out again once the in-place edit ends: as it never wraps, it stands as it was.</summary>
		internal void RewrapText()
		{
		}
	}

	/// <summary>The element of a split button.</summary>
	internal class XRibbonSplitButton : XRibbonDropDownBase
	{
		internal XRibbonSplitButton(IRibbonItem item) : base(item)
		{
		}

		/// <summary>Shows the caption on one line while it is edited in place: the written layout never wraps a caption.</summary>
		internal void UnwrapText()
		{
		}

		/// <summary>Lays the caption out again once the in-place edit ends: as it never wraps, it stands as it was.</summary>
		internal void RewrapText()
		{
		}
	}

	/// <summary>The element of a gallery.</summary>
	internal class XRibbonGallery : XRibbonDropDownBase
	{
		internal XRibbonGallery(IRibbonItem item) : base(item)
		{
		}

		/// <summary>Shows the caption on one line while it is edited in place: the written layout never wraps a caption.</summary>
		internal void UnwrapText()
		{
		}

		/// <summary>Lays the caption out again once the in-place edit ends: as it never wraps, it stands as it was.</summary>
		internal void RewrapText()
		{
		}
	}

	/// <summary>The element of a quick access toolbar button that drops a whole group down.</summary>
	internal class XRibbonGroupButton : XRibbonDropDownBase
	{
		internal XRibbonGroupButton(IRibbonItem item) : base(item)
		{
		}

		/// <summary>The element of the group the button drops down.</summary>
		internal XRibbonElement Group
		{
			get { return ((RibbonQatGroupButton)Item).InnerGroup.XRibbonElement; }
		}
	}

	/// <summary>The element of the quick access toolbar.</summary>
	internal class XRibbonQat : GroupElement
	{
		internal XRibbonQat(IRibbonItem item) : base(item)
		{
		}
	}

	/// <summary>The pane a drop-down shows its items in.</summary>
	internal class XRibbonDropDownPane : BasePanel
	{
		private readonly XRibbonDropDownBase _owner;

		internal XRibbonDropDownPane(XRibbonDropDownBase owner)
		{
			_owner = owner;
			Visible = false;
		}

		/// <summary>The element whose drop-down this is.</summary>
		internal XRibbonDropDownBase OwnerDropDown
		{
			get { return _owner; }
		}
	}

	/// <summary>The element of a check box: the box, then the text.</summary>
	internal class XRibbonCheckBox : GroupElement
	{
		private readonly CheckButtonElement _checkButton = new CheckButtonElement();

		internal XRibbonCheckBox(IRibbonItem item) : base(item)
		{
			_checkButton.HitTestable = false;
			Children.Add(_checkButton);
		}

		/// <summary>The check box part.</summary>
		internal CheckButtonElement CheckButton
		{
			get { return _checkButton; }
		}

		protected override void OnBoundsChanged(Rectangle oldValue, Rectangle newValue)
		{
			base.OnBoundsChanged(oldValue, newValue);
			_checkButton.Bounds = new Rectangle(Point.Empty, newValue.Size);
		}
	}

	/// <summary>The ribbon's row of tabs as the designers select in it.</summary>
	internal class XRibbon
	{
		private readonly C1Ribbon _ribbon;

		internal XRibbon(C1Ribbon ribbon)
		{
			_ribbon = ribbon;
		}

		/// <summary>The element of the selected tab, or null.</summary>
		internal XRibbonTab SelectedTab
		{
			get { return _ribbon.SelectedTab == null ? null : _ribbon.SelectedTab.XRibbonElement as XRibbonTab; }
		}

		/// <summary>Selects the tab of <paramref name="tab"/> in place of <paramref name="oldTab"/>.</summary>
		internal void SelectTab(XRibbonTab tab, XRibbonTab oldTab)
		{
			if (tab != oldTab)
				_ribbon.SelectedTab = (RibbonTab)tab.Item;
		}
	}

	/// <summary>The members the design hub calls on the model under other names.</summary>
	internal static class RibbonDesignNames
	{
		extension(IRibbonItem item)
		{
			/// <summary>The item's view element.</summary>
			internal XRibbonElement ThisElement
			{
				get { return item.XRibbonElement; }
			}
		}

		extension(RibbonItem item)
		{
			/// <summary>The item, group, tab or tool bar that holds the item.</summary>
			internal IRibbonItem ItemOwner
			{
				get { return item.Owner; }
			}

			/// <summary>The tab the item (a group) stands on, or null.</summary>
			internal RibbonTab TabDirect
			{
				get { return item.Owner as RibbonTab; }
			}

			/// <summary>The elements that show the item: its own and those of its copies on the quick access toolbar.</summary>
			internal SharedElements SharedItem
			{
				get { return new SharedElements(item); }
			}
		}

		extension(RibbonItem)
		{
			/// <summary>Makes the item an XML node describes (a pasted one) for the control.</summary>
			internal static RibbonItem Create(System.Xml.XmlNode node, IRibbonControl rc)
			{
				return RibbonItemCollectionBase.CreateItem(node, rc as ISupportDeserialization);
			}
		}

		extension(RibbonItem item)
		{
			/// <summary>Loads the item from an XML node for the control.</summary>
			internal void Load(System.Xml.XmlNode node, IRibbonControl rc)
			{
				item.Load(node, rc as ISupportDeserialization);
			}
		}

		extension(IRibbonControl rc)
		{
			/// <summary>Lays the items out again and repaints them.</summary>
			internal void Update(bool layout, bool repaint)
			{
				rc.UpdateState(layout, repaint);
			}
		}

		extension(RibbonTab tab)
		{
			internal XRibbonTab XRibbonTab
			{
				get { return (XRibbonTab)tab.XRibbonElement; }
			}
		}

		extension(RibbonGroup group)
		{
			internal XRibbonGroup XRibbonGroup
			{
				get { return (XRibbonGroup)group.XRibbonElement; }
			}
		}

		extension(RibbonButton button)
		{
			internal XRibbonButton XRibbonButton
			{
				get { return (XRibbonButton)button.XRibbonElement; }
			}
		}

		extension(RibbonMenu menu)
		{
			internal XRibbonMenu XRibbonMenu
			{
				get { return (XRibbonMenu)menu.XRibbonElement; }
			}
		}

		extension(RibbonSplitButton button)
		{
			internal XRibbonSplitButton XRibbonSplitButton
			{
				get { return (XRibbonSplitButton)button.XRibbonElement; }
			}
		}

		extension(RibbonGallery gallery)
		{
			internal XRibbonGallery XRibbonGallery
			{
				get { return (XRibbonGallery)gallery.XRibbonElement; }
			}
		}

		extension(RibbonQat qat)
		{
			/// <summary>The written ribbon always shows the quick access toolbar above its tabs.</summary>
			internal bool BelowRibbon
			{
				get { return false; }
			}
		}

		extension(XRibbonGroup group)
		{
			/// <summary>The element of the tab the group stands on, or null.</summary>
			internal XRibbonTab ParentTab
			{
				get
				{
					RibbonTab tab = ((RibbonGroup)group.Item).Tab;
					return tab == null ? null : tab.XRibbonTab;
				}
			}
		}

		extension(XRibbonElement element)
		{
			/// <summary>The element of the tab whose group holds the element's item, or null.</summary>
			internal XRibbonTab Tab
			{
				get
				{
					IRibbonItem item = element.RibbonItem;
					while (item is RibbonItem && !(item is RibbonGroup))
						item = ((RibbonItem)item).Owner;
					return item is RibbonGroup ? ((RibbonGroup)item).XRibbonGroup.ParentTab : null;
				}
			}

			/// <summary>The tab the element stands on, or null.</summary>
			internal XRibbonTab XRibbonTab
			{
				get
				{
					for (Element e = element; e != null; e = e.Parent)
						if (e is XRibbonTab)
							return (XRibbonTab)e;
					return null;
				}
			}

			/// <summary>The drop-down form the element shows in: none, the written ribbon lays every element out in itself.</summary>
			internal Form HostDropDownForm
			{
				get { return null; }
			}

			/// <summary>Where the item's text shows, in the view's client coordinates: the element's place.</summary>
			internal Rectangle GetTextRect(RibbonControlBase view)
			{
				return view.GetBounds(element);
			}

			/// <summary>Where the item's label shows (left of its box), in the view's client coordinates; empty without a label.</summary>
			internal Rectangle GetLabelRect(RibbonControlBase view)
			{
				Rectangle r = view.GetBounds(element);
				PropertyDescriptor pd = element.Item == null ? null : TypeDescriptor.GetProperties(element.Item)["Label"];
				string label = pd == null ? null : pd.GetValue(element.Item) as string;
				if (string.IsNullOrEmpty(label))
					return Rectangle.Empty;
				r.Width = Math.Min(r.Width, TextRenderer.MeasureText(label, element.GetLabelFont()).Width);
				return r;
			}

			internal Font GetTextFont()
			{
				return RibbonUtil.GetFont(element.RibbonItem);
			}

			internal Font GetLabelFont()
			{
				return RibbonUtil.GetFont(element.RibbonItem);
			}

			/// <summary>True if <paramref name="dropped"/>'s item may be dropped into this element's item: one of the kinds its list takes.</summary>
			internal bool CanAcceptDrop(XRibbonElement dropped)
			{
				IRibbonItem owner = element.RibbonItem;
				if (owner == null || dropped == null || dropped.Item == null || owner.GetItems(ItemListType.Items) == null)
					return false;
				Type[] kinds = owner.GetEditorNewItemTypes(ItemListType.Items);
				return kinds != null && Array.IndexOf(kinds, dropped.Item.GetType()) >= 0;
			}
		}

		extension(RibbonItemCollectionBase items)
		{
			/// <summary>The index of this very object in the list, or -1.</summary>
			internal int IndexOfRef(object item)
			{
				IList list = items.GetInnerList();
				for (int i = 0; i < list.Count; i++)
					if (object.ReferenceEquals(list[i], item))
						return i;
				return -1;
			}

			/// <summary>Removes this very object from the list.</summary>
			internal void RemoveRef(object item)
			{
				int i = items.IndexOfRef(item);
				if (i >= 0)
					((IList)items).RemoveAt(i);
			}

			internal void ClearAndDisposeItemsDirect()
			{
				ClearAndDispose(items);
			}

			internal void ClearAndDisposeGroups()
			{
				ClearAndDispose(items);
			}

			internal void ClearAndDisposeTabs()
			{
				ClearAndDispose(items);
			}
		}

		/// <summary>Empties the list, then disposes the items that were in it.</summary>
		private static void ClearAndDispose(RibbonItemCollectionBase items)
		{
			RibbonItem[] old = new RibbonItem[items.Count];
			items.InnerListCopyTo(old);
			((IList)items).Clear();
			foreach (RibbonItem item in old)
				item.Dispose();
		}
	}

	/// <summary>The elements that show one item: its own, then those of its copies on the quick access toolbar.</summary>
	internal class SharedElements
	{
		private readonly RibbonItem _item;

		internal SharedElements(RibbonItem item)
		{
			_item = item;
		}

		internal IEnumerable<XRibbonElement> SyncElements
		{
			get
			{
				RibbonItem original = _item.Original ?? _item;
				if (original.XRibbonElement != null)
					yield return original.XRibbonElement;
				C1Ribbon ribbon = original.RibbonControl as C1Ribbon;
				if (ribbon != null)
					foreach (RibbonItem copy in ribbon.Qat.Items)
						if (copy.Original == original && copy.XRibbonElement != null)
							yield return copy.XRibbonElement;
			}
		}
	}

	/// <summary>The header of a contextual tab group: its text over the group's tabs.</summary>
	internal class XRibbonContextualTabGroup : XRibbonElement
	{
		private readonly Element _textElement = new Element();

		internal XRibbonContextualTabGroup(RibbonContextualTabGroup group) : base(group)
		{
			Children.Add(_textElement);
		}

		/// <summary>The header's text: it fills the header.</summary>
		internal Element TextElement
		{
			get { return _textElement; }
		}

		protected override void OnBoundsChanged(Rectangle oldValue, Rectangle newValue)
		{
			base.OnBoundsChanged(oldValue, newValue);
			_textElement.Bounds = new Rectangle(Point.Empty, newValue.Size);
		}
	}
}

namespace C1.Win.Ribbon.Design
{
	/// <summary>
	/// The glyph over the whole designed control: the mouse over it goes to the selection behaviour, which marks
	/// the item it has just selected here, so that the mouse up that follows does not edit that item in place.
	/// </summary>
	internal class SelectionGlyph : Glyph
	{
		private readonly ServiceHolder _sh;
		private IRibbonItem _justSelected;

		internal SelectionGlyph(ServiceHolder sh, SelectionBehavior behavior) : base(behavior)
		{
			_sh = sh;
			_sh.SelectionGlyph = this;
		}

		/// <summary>The item the last mouse down selected, or null.</summary>
		internal IRibbonItem JustSelected
		{
			get { return _justSelected; }
			set { _justSelected = value; }
		}

		/// <summary>The control's client area in the adorner window.</summary>
		public override Rectangle Bounds
		{
			get
			{
				Control view = _sh.XView;
				return new Rectangle(_sh.BehaviorService.ControlToAdornerWindow(view), view.ClientSize);
			}
		}

		public override Cursor GetHitTest(Point p)
		{
			return Bounds.Contains(p) ? Cursors.Default : null;
		}

		public override void Paint(PaintEventArgs pe)
		{
		}
	}
}

// The in-place text form names the namespace of the icon set editor's inner controls, which stay out of the build
// (they need framework members that 266_C1 lacks); the form uses none of them.
namespace C1.Win.Ribbon.Design.Forms.InnerControls
{
}

namespace C1.Util.Design.Floaties
{
	/// <summary>What the floaties ask of the application they run in.</summary>
	internal static class Util
	{
		/// <summary>True while one of the application's forms is the active window.</summary>
		internal static bool InActiveApplication
		{
			get { return Form.ActiveForm != null; }
		}
	}
}

// Namespaces the floatie owners import and use nothing from (QatFloatieOwner, TopToolBarFloatieOwner): their types
// stand in no part of this build.
namespace C1.Util.Design.Glyphs.Ribbon
{
}

namespace C1.Framework.Design
{
}
