/*
 * Hosts the drop-down popup of a ribbon gallery: it sizes and places the popup next to an anchor
 * rectangle, collects its focusable elements when the control is created, and moves keyboard focus
 * through them. UpdateRectsCore adds up the heights of the caption, toolbox and bottom panel, then
 * adds the gallery area and a scroll bar width if needed. It then places the popup below, above or
 * beside the anchor, kept inside the screen's working area. OnCreateControl fills _itemsList and
 * subscribes focus handlers, and OnDestroyControl removes them. Arrow keys call NextItem,
 * PreviousItem, NextRow or PreviousRow, and each of these focuses its result through the
 * CurrentElement setter. Focus can also pass to and from an IGalleryItemsPanel hosted control,
 * through its first item, last item and LastItemLostFocus event.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using C1.Framework;
using C1.Win.Accessibility;
using C1.Win.Ribbon;

internal class GalleryDropDownController : DropDownContainer
{
	private XRibbonGallery _rgallery;
	private DropDownPanel _dropDownPop;
	private bool _isSizing;
	/// <summary>
	/// Takes the popup panel from the owner and casts it to DropDownPanel, so the owner's
	/// PopupPanel must be of that type.
	/// </summary>
	public GalleryDropDownController(XRibbonGallery owner) : base(owner)
	{
		_rgallery = owner;
		_dropDownPop = (DropDownPanel)owner.PopupPanel;

		IsTabStop = true;
		ResetFocused = true;
		IsEnabledInvariant = true;
		FocusChildrenInvariant = true;
		ProcessArrowKeys = true;
	}

	private UiaItem RibbonUiaItem
	{
		get { return UiaHelper.Create(_rgallery.RibbonItem, _rgallery.RibbonItem); }
	}

	/// <summary>
	/// Backing field for CurrentElement. ClearCurrentElement resets it to null, and SelectElement
	/// writes it directly.
	/// </summary>
	private XRibbonElement _focusedElem;
	internal XRibbonElement CurrentElement
	{
		get { return _focusedElem; }
		set
		{
			// InsideFocusChanged stays true while focus is switched, so HotItemChanged ignores the
			// FocusChanged events raised by these Focus calls.
			if (value != _focusedElem)
			{
				InsideFocusChanged = true;
				// Runs before the new value is stored, because ClearCurrentElement unfocuses
				// whatever _focusedElem still holds and then nulls it.
				ClearCurrentElement();
				_focusedElem = value;

				if (_focusedElem != null)
				{
					if (_focusedElem is XRibbonGalleryItem)
					{
						// Gallery items get focus on their inner element and are scrolled into
						// view. The other types get focus on their face or button part.
						XRibbonElement.Focus((_focusedElem as XRibbonGalleryItem).InnerElem, true);
						_dropDownPop.ItemsPanel.ScrollIntoView(_focusedElem);
					}
					else if (_focusedElem is XRibbonButton)
					{
						XRibbonElement.Focus((_focusedElem as XRibbonButton).Face, true);
					}
					else if (_focusedElem is XRibbonSplitButton)
					{
						XRibbonElement.Focus((_focusedElem as XRibbonSplitButton).Button, true);
					}
					else if (_focusedElem is RibbonDropDownHost)
					{
						// Checked ahead of the XRibbonDropDownBase branch, so a drop-down host
						// also has its arrow marked hot.
						XRibbonElement.Focus((_focusedElem as XRibbonDropDownBase).Face, true);
						(_focusedElem as RibbonDropDownHost).ArrowElement.IsHot = true;
					}
					else if (_focusedElem is XRibbonDropDownBase)
					{
						XRibbonElement.Focus((_focusedElem as XRibbonDropDownBase).Face, true);
					}
				}
				InsideFocusChanged = false;
			}
		}
	}

	internal void SelectElement(XRibbonElement target)
	{
		// Nulling the field without unfocusing makes the setter's change check pass even when
		// target is already current, so the target is focused again.
		_focusedElem = null;
		CurrentElement = target;
	}

	internal bool IsSizing
	{
		get { return _isSizing; }
		set
		{
			_isSizing = value;
		}
	}

	/// <summary>
	/// Puts the content panel back to vertical scrolling at the origin and sets the panel sizes to
	/// -1 before the gallery recomputes its content rectangles. It returns false.
	/// </summary>
	protected override bool AdjustRectsCore(ref int top, ref int left, ref int width, ref int height, Rectangle rect)
	{
		ScrollBarPanel panel = _dropDownPop.ContentPanel;
		panel.ScrollBars = ScrollBars.Vertical;
		panel.ScrollablePanel.ScrollPosition = Point.Empty;
		panel.Width = -1;
		_dropDownPop.Width = -1;
		_dropDownPop.Height = -1;
		_rgallery.SetContentRects();
		return false;
	}


	protected override void UpdateRectsCore(ref int top, ref int left, ref int width, ref int height, Rectangle rect)
	{
		ScrollBarPanel panel = _dropDownPop.ContentPanel;
		// ph collects the height of every part that is not the gallery area: the caption, the
		// toolbox when it has children, and the bottom panel when there is a drop-down button.
		int ph = 0;
		if (_rgallery.Caption)
		{
			ph = _dropDownPop.CaptionBarEx.Height + _dropDownPop.CaptionPanel.Height;
		}
		if (_dropDownPop.Toolbox.HasChildren)
		{
			ph += _dropDownPop.ButtonBarEx.Height + _dropDownPop.Toolbox.Height;
		}
		if (_rgallery.DropDownButton)
		{
			ph += _dropDownPop.BottomPanel.Height;
		}

		Rectangle r = rect;
		Rectangle wrect = Screen.FromRectangle(r).WorkingArea;
		bool up = false;
		bool rtl = _rgallery.RightToLeftInternal;

		int maxHeight = LogicalToDeviceUnits(_rgallery.MaximumHeight);// max gallery area height
		int panelHeight = _rgallery.PreferredPanelHeight;// default galley area height
		int minHeight = LogicalToDeviceUnits(_rgallery.MinimumImageSize.Height);
		// The preferred gallery height never drops below one minimum image height.
		if (panelHeight < minHeight) panelHeight = minHeight;

		int dropWidth = _rgallery.DropDownWidth;
		int border = LogicalToDeviceUnits(4);

		// ControlHeight comes from a style constant less 4 logical units, unless the gallery is
		// kept expanded. Then it is the gallery height less the border and twice the padding,
		// capped at maxHeight.
		if (!_rgallery.KeepExpanded)
		{
			if (_rgallery.MediumExpanded)
			{
				_dropDownPop.ControlHeight = ph + LogicalToDeviceUnits(_rgallery.StyleSet.ConstSet[StyleConst.ExpandedMediumGalleryHeight] - 4);
			}
			else
			{
				_dropDownPop.ControlHeight = ph + LogicalToDeviceUnits(_rgallery.StyleSet.ConstSet[StyleConst.ExpandedGalleryHeight] - 4);
			}
		}
		else
		{
			int hd = _rgallery.Height - border;
			hd -= LogicalToDeviceUnits(_rgallery.StyleSet.ConstSet[StyleConst.ExpandedGalleryPadding]) * 2;
			_dropDownPop.ControlHeight = ph + Math.Min(maxHeight, hd);
		}
		// Example: ph = 30, maxHeight = 300, panelHeight = 200 gives height = 230.
		height = ph + Math.Min(maxHeight, panelHeight);

		// w and width both take the larger of the incoming width and DropDownWidth. Example: width
		// 200 and DropDownWidth 250 set both to 250. With DropDownWidth 150, both stay at 200.
		int w = dropWidth;
		if (w < width)
		{
			w = width;
		}
		else
		{
			width = w;
		}
		panel.Height = height - ph;
		panel.Width = width;

		// The border is added only after the panel has been sized, so panel sizes leave it out.
		width += border;
		height += border;

		// height - ph - border equals min(maxHeight, panelHeight), so without a drop-down button a
		// scroll bar is added only when maxHeight is below panelHeight (for example, 150 < 200).
		if (_rgallery.DropDownButton || height - ph - border < panelHeight)
		{
			if (_rgallery.ShowScroller)
			{
				panel.ForceScrollBars = false;
				// With a scroller, the width grows by the bar width plus one device pixel and the
				// content element takes the remaining width. Otherwise scroll bars are forced and
				// only the bar width is added.
				w += ((Element)panel.ScrollBarVertical).Width + LogicalToDeviceUnits(1);
				panel.ContentElement.Width = w - border;
			}
			else
			{
				panel.ForceScrollBars = true;
				w += ((Element)panel.ScrollBarVertical).Width;
			}
			panel.Width = w;
			width = w + border;
		}
		else
		{
			panel.ForceScrollBars = false;
			panel.ScrollBars = ScrollBars.None;
		}

		int LOne = LogicalToDeviceUnits(1);
		// ControlWidth is updated only while the user is not resizing.
		if (!IsSizing)
		{
			_dropDownPop.ControlWidth = w + LOne;
			IsSizing = false;
		}

		// A kept-expanded popup opens over the anchor's top edge. If it overflows the bottom, its
		// bottom is aligned with the anchor's bottom, or it is pinned to the top of the working
		// area when that would go off screen.
		if (_rgallery.KeepExpanded)
		{
			top = r.Top;
			if (top + height > wrect.Bottom)
			{
				top = r.Bottom - height;
				if (top >= wrect.Top)
				{
					up = true;
				}
				else
				{
					top = wrect.Top;
				}
			}
			if (!rtl)
			{
				left = r.X;
				if (left + width > wrect.Right)
				{
					left = wrect.Right - width;
				}
			}
			else
			{
				left = r.Right - width;
			}
		}
		else if (_rgallery.Rotated)
		{
			if (!rtl)
			{
				left = r.Right + LOne;
				if (left + width > wrect.Right)
				{
					left = r.Left - width - LOne;
				}
			}
			else
			{
				left = r.Left - width - LOne;
				if (left < wrect.Left)
				{
					left = r.Right + LOne;
				}
			}
			top = r.Top;
			if (top + height > wrect.Bottom)
			{
				top = wrect.Bottom - height;
				if (top >= wrect.Top)
				{
					up = true;
				}
				else
				{
					top = wrect.Top;
					// When even the top of the working area is not enough, the height is cut to
					// fit the working area.
					height = wrect.Bottom - top;
				}
			}
		}
		else
		{
			// Default puts the start edge of a popup at least as wide as the anchor on the
			// anchor's start edge, and otherwise lines up the end edges. Example, left to right:
			// r.X = 100, r.Width = 80, width 60 gives left = 120. Center with width 120 gives left
			// = 80.
			switch (_rgallery.DropDownAlignment)
			{
				case DropDownAlignment.Default:
					if (!rtl)
					{
						left = (width >= r.Width) ? r.X : r.Right - width;
					}
					else
					{
						left = (width >= r.Width) ? r.Right - width : r.X;
					}
					break;
				case DropDownAlignment.Left:
					left = (!rtl) ? r.X : r.Right - width;
					break;
				case DropDownAlignment.Center:
					left = r.X + (r.Width - width) / 2;
					break;
				case DropDownAlignment.Right:
					left = (!rtl) ? r.Right - width : r.X;
					break;
			}
			if (left + width > wrect.Right)
			{
				left = wrect.Right - width;
			}
			// A grouped popup opens above the anchor and is clamped to the top of the working
			// area.
			if (Grouped)
			{
				top = r.Y - height;
				up = true;
				if (top < wrect.Top)
				{
					top = wrect.Top;
				}
			}
			else
			{
				// Opens below the anchor and flips above if it fits there. If it fits neither way,
				// it stays below with its height cut off at the bottom of the working area.
				top = r.Bottom;
				if (top + height > wrect.Bottom)
				{
					top = r.Top - height;
					if (top >= wrect.Top)
					{
						up = true;
					}
					else
					{
						top = r.Bottom;
						height = wrect.Bottom - top;
					}
				}
			}
		}

		// Runs after the right-edge clamp, so a popup wider than the working area keeps its left
		// edge on screen.
		if (left < wrect.Left)
		{
			left = wrect.Left;
		}
		_dropDownPop.UpPosition = up;
	}

	internal override XView CreateRibbonElement()
	{
		return new GalleryUiaView();
	}

	/// <summary>
	/// UI Automation view that reports the RibbonGallery owning the drop-down pane.
	/// </summary>
	private class GalleryUiaView : ContainerHostView
	{
		private RibbonGallery RibbonGallery
		{
			get
			{
				return (RibbonGallery)((XRibbonDropDownPane)Element)?.RibbonItem;
			}
		}
		public override UiaItem GetUiaItem(bool forceCreate = false, UiaItem parent = null)
		{
			return UiaHelper.Create(RibbonGallery, this);
		}
	}

	IGalleryItemsPanel _iGalleryItemsPanel = null;
	/// <summary>
	/// Keyboard focus order: visible, enabled gallery items first, then tool elements, in panel
	/// order.
	/// </summary>
	List<XRibbonElement> _itemsList = new List<XRibbonElement>();
	protected override void OnCreateControl()
	{
		// When the hosted control is a gallery items panel, its LastItemLostFocus event wraps
		// focus back to the first entry of this list.
		IGalleryItemsPanel iGalleryItemsPanel = _rgallery.ControlInternal?.Control as IGalleryItemsPanel;
		if (iGalleryItemsPanel != null)
		{
			_iGalleryItemsPanel = iGalleryItemsPanel;
			_iGalleryItemsPanel.LastItemLostFocus += new EventHandler(OnLastItemLostFocus);
		}
		// Cleared first so that opening the popup again does not add duplicate entries or
		// handlers.
		_itemsList.Clear();
		foreach (Element item in _dropDownPop.ItemElements)
		{
			if (item.Visible && item.Enabled)
			{
				XRibbonGalleryItem xitem = item as XRibbonGalleryItem;
				if (xitem != null)
				{
					_itemsList.Add(xitem);
					xitem.FocusChanged += new EventHandler(HotItemChanged);
				}
			}

		}
		foreach (Element item in _dropDownPop.ToolElements)
		{
			if (item.Visible && item.Enabled)
			{
				if (item is XRibbonButton || item is XRibbonDropDownBase)
				{
					XRibbonElement xele = (XRibbonElement)item;
					_itemsList.Add(xele);
					xele.FocusChanged += new EventHandler(HotItemChanged);
				}
				else
				{
					// A toggle button container adds each of its child buttons as a separate focus
					// stop.
					ToggleButtonContainer toolbox = item as ToggleButtonContainer;
					if (toolbox != null)
					{
						foreach (XRibbonToggleButton button in toolbox.Children)
						{
							_itemsList.Add(button);
							button.FocusChanged += new EventHandler(HotItemChanged);
						}
					}
				}
			}
		}

		// The UIA children are refreshed after the list and base state are set up, so automation
		// sees the current elements.
		base.OnCreateControl();
		_dropDownPop.LostMouseDown = true;
		UiaItem pitem = RibbonUiaItem;
		pitem?.RefreshInnerItems();
	}

	protected override void OnDestroyControl()
	{
		if (_iGalleryItemsPanel != null)
		{
			// The same handlers and items that OnCreateControl hooked are unhooked here, and the
			// list is emptied so the next creation starts fresh.
			_iGalleryItemsPanel.LastItemLostFocus -= new EventHandler(OnLastItemLostFocus);
		}
		base.OnDestroyControl();
		ClearCurrentElement();

		for (int i = 0; i < _itemsList.Count; i++)
		{
			_itemsList[i].FocusChanged -= new EventHandler(HotItemChanged);
		}
		_itemsList.Clear();

		// Sets the toolbox width to -1, the same value AdjustRectsCore gives the panel sizes.
		_dropDownPop.Toolbox.Width = -1;
		UiaItem pitem = RibbonUiaItem;
		pitem?.RefreshInnerItems();
	}

	protected override void OnKeyDown(KeyEventArgs e)
	{
		// Arrow meaning is mirrored under right-to-left: Left moves forward and Right moves back.
		bool rtl = DropDownOwner.RightToLeftInternal;
		base.OnKeyDown(e);
		// Only keys the base class did not handle are processed, and none while a client command
		// is running.
		if (!e.Handled && !base.ProcessingClientCommand)
		{
			GalleryDropDownPane popup;
			switch (e.KeyCode)
			{
				case Keys.Enter:
					// An open nested drop-down or a focused text editor keeps Enter unhandled.
					// Elements that cannot be clicked fall through to Right, which opens a
					// drop-down and focuses its first gallery item.
					if (CheckItemIsDroppedDown() || CheckItemIsInTextMode())
					{
						return;
					}
					if ((CurrentElement is XRibbonGalleryItem) || (CurrentElement is XRibbonButton) || (CurrentElement is XRibbonSplitButton) || CurrentElement is RibbonDropDownHost)
					{
						CurrentElement.PerformClick();
						e.Handled = true;
						break;
					}
					goto case Keys.Right;
				// Escape first closes an open nested drop-down. Otherwise it closes this popup and
				// gives the selection back to the owner in whatever pane holds it, unless a text
				// editor has focus.
				case Keys.Escape:
					if (CheckItemIsDroppedDown())
					{
						(CurrentElement as XRibbonDropDownBase).DropDownPop.CloseUp(false);
					}
					else
					{
						if (CheckItemIsInTextMode() && CurrentElement.Focused)
						{
							return;
						}
						CloseUp(false);
						XRibbonDropDownBase item = DropDownOwner;
						if (item.OwnerPane is GalleryDropDownPane)
						{
							(item.OwnerPane as GalleryDropDownPane).SelectElement(item);
						}
						else if (item.OwnerPane is RibbonPopupHost)
						{
							(item.OwnerPane as RibbonPopupHost).SelectElement(item);
						}
						else if (item.OwnerPane is GalleryDropDownController)
						{
							(item.OwnerPane as GalleryDropDownController).SelectElement(item);
						}
					}
					e.Handled = true;
					break;
				case Keys.Left:
					if (!rtl)
					{
						if (CurrentElement is XRibbonGalleryItem)
						{
							PreviousItem();
							e.Handled = true;
							return;
						}
						else if (CheckItemIsInTextMode())
						{
							return;
						}
						else if (CheckItemIsDroppedDown())
						{
							(CurrentElement as XRibbonDropDownBase).DropDownPop.CloseSubMenu();
							e.Handled = true;
							return;
						}
						else if (GetParentPane() is DropDownContainer)
						{
							goto case Keys.Escape;
						}
					}
					else
					{
						if (CurrentElement is XRibbonGalleryItem)
						{
							NextItem();
							e.Handled = true;
							return;
						}
						else if (CheckItemIsInTextMode())
						{
							return;
						}
						else if (CurrentElement is XRibbonDropDownBase)
						{
							XRibbonDropDownBase item = (XRibbonDropDownBase)CurrentElement;
							item.ShowUp();
							popup = item.DropDownPop as GalleryDropDownPane;
							if (popup != null && popup.Visible && popup.GalleryItemsList.Count > 0)
							{
								popup.FocusedElement = popup.GalleryItemsList[0];
							}
							e.Handled = true;
							return;
						}
					}
					break;
				case Keys.Right:
					if (!rtl)
					{
						if (CurrentElement is XRibbonGalleryItem)
						{
							NextItem();
							e.Handled = true;
							return;
						}
						else if (CheckItemIsInTextMode())
						{
							return;
						}
						else if (CurrentElement is XRibbonDropDownBase)
						{
							XRibbonDropDownBase item = (XRibbonDropDownBase)CurrentElement;
							item.ShowUp();
							popup = item.DropDownPop as GalleryDropDownPane;
							if (popup != null && popup.Visible && popup.GalleryItemsList.Count > 0)
							{
								popup.FocusedElement = popup.GalleryItemsList[0];
							}
							e.Handled = true;
							return;
						}
					}
					else
					{
						if (CurrentElement is XRibbonGalleryItem)
						{
							PreviousItem();
							e.Handled = true;
							return;
						}
						else if (CheckItemIsInTextMode())
						{
							return;
						}
						else if (CheckItemIsDroppedDown())
						{
							(CurrentElement as XRibbonDropDownBase).DropDownPop.CloseSubMenu();
							e.Handled = true;
							return;
						}
						else if (GetParentPane() is DropDownContainer)
						{
							goto case Keys.Escape;
						}
					}
					break;
				case Keys.Up:
					if (CheckItemIsDroppedDown())
					{
						return;
					}
					// Alt+Up closes the popup, and plain Up moves to the row above.
					if (e.Modifiers.HasFlag(Keys.Alt))
					{
						CloseUp(false);
					}
					else if (_itemsList.Count > 0 || _iGalleryItemsPanel != null)
					{
						PreviousRow();
					}
					e.Handled = true;
					break;
				case Keys.Down:
					if (CheckItemIsDroppedDown())
					{
						return;
					}
					// Down is first offered to the pane's focused element.
					PopupPane.FocusedElement?.OnKeyDown(e);
					if (!e.Handled && _itemsList.Count > 0 || _iGalleryItemsPanel != null)
					{
						NextRow();
					}
					e.Handled = true;
					break;
			}
		}
	}

	protected override void OnKeyPress(KeyPressEventArgs e)
	{
		base.OnKeyPress(e);
		// Only characters above space are looked up as mnemonics. Current focus is cleared before
		// the matching element handles its mnemonic.
		if (!e.Handled && !base.ProcessingClientCommand && e.KeyChar > ' ')
		{
			IMnemonicElement element = Element.FindMnemonic(_dropDownPop, e.KeyChar);
			if (element != null)
			{
				ClearCurrentElement();
				e.Handled = element.HandleMnemonic();
			}
		}
	}

	protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
	{
		base.SetBoundsCore(x, y, width, height, specified);
		// Every bounds change makes the gallery lay out its items again.
		_rgallery.AdjustItems();
	}

	private void OnLastItemLostFocus(object sender, EventArgs e)
	{
		// Does nothing when the list is empty.
		if (_itemsList.Count > 0)
		{
			PopupPane.Focus();
			CurrentElement = _itemsList[0];
		}
	}

	private void HotItemChanged(object sender, EventArgs e)
	{
		// Handles only hover or mouse focus changes, not those raised by the CurrentElement
		// setter. A gallery item that turns hot is scrolled into view.
		if (!InsideFocusChanged)
		{
			XRibbonElement focusElem = (XRibbonElement)sender;
			if (focusElem.IsHot && focusElem is XRibbonGalleryItem)
			{
				_dropDownPop.ItemsPanel.ScrollIntoView(focusElem);
			}
		}
	}

	private void PreviousItem() // Left
	{
		int top = CurrentElement.Top;
		int index = _itemsList.IndexOf(CurrentElement);
		// Steps back within the row, or wraps to the last gallery item on the same row. Example:
		// items 4 to 6 share Top 40 and item 3 does not, so Left from 4 goes to 6.
		if (index > 0 && _itemsList[index - 1].Top == top)
		{
			index--;
		}
		else
		{
			while (index < _itemsList.Count - 1 &&
				_itemsList[index + 1].Top == top &&
				_itemsList[index + 1] is XRibbonGalleryItem)
			{
				index++;
			}
		}
		CurrentElement = _itemsList[index];

		// Each navigation method stamps DelayValue with the current UTC tick count.
		_dropDownPop.DelayValue = DateTime.UtcNow.Ticks;
	}
	private void NextItem() // Right
	{
		int top = CurrentElement.Top;
		int index = _itemsList.IndexOf(CurrentElement);
		// Steps forward within the row, or wraps back to the row's first item. Example: from 6,
		// with item 7 on another row, focus goes back to 4.
		if (index < _itemsList.Count - 1 &&
			_itemsList[index + 1].Top == top &&
			_itemsList[index + 1] is XRibbonGalleryItem)
		{
			index++;
		}
		else
		{
			while (index > 0 &&
				_itemsList[index - 1].Top == top)
			{
				index--;
			}
		}
		CurrentElement = _itemsList[index];

		_dropDownPop.DelayValue = DateTime.UtcNow.Ticks;
	}
	
	/// <summary>
	/// Up key. It skips the rest of the current row, then picks the item in the row above whose
	/// Left is nearest the current one. Scanning goes leftward and stops once the distance grows.
	/// With nothing focused, size starts at the last element. When the first element is focused, or
	/// the list is empty, and an items panel exists, focus passes to that panel's last item.
	/// </summary>
	private void PreviousRow() // Up
	{
		int size = _itemsList.Count - 1;
		// An empty list sets focusLastItem, so focus goes to the items panel.
		bool focusLastItem = size < 0;
		if (CurrentElement != null)
		{
			int index = _itemsList.IndexOf(CurrentElement) - 1;
			// Elements that are not gallery items just move to the previous entry in the list.
			if (CurrentElement is XRibbonGalleryItem)
			{
				int top = CurrentElement.Top;
				int left = CurrentElement.Left;
				while (index >= 0 && _itemsList[index].Top == top)
				{
					index--;
				}
				if (index >= 0)
				{
					top = _itemsList[index].Top;
					int diff = Math.Abs(_itemsList[index].Left - left);
					size = index;
					index--;
					// Example: current Left 100, and the row above has Lefts 0, 60 and 120. The
					// scan starts at 120 (distance 20), finds 60 at distance 40, stops, and picks
					// 120.
					while (index >= 0 && _itemsList[index].Top == top)
					{
						int d = Math.Abs(_itemsList[index].Left - left);
						if (d > diff) break;
						diff = d;
						size = index;
						index--;
					}
				}
			}
			else if (index >= 0)
			{
				size = index;
			}
			else
			{
				focusLastItem = true;
			}
		}
		if (focusLastItem && _iGalleryItemsPanel != null)
		{
			CurrentElement = null;
			_iGalleryItemsPanel.FocusLastItem();
		}
		else
		{
			CurrentElement = _itemsList[size];
		}

		_dropDownPop.DelayValue = DateTime.UtcNow.Ticks;
	}
	private void NextRow() // Down
	{
		int index = 0;
		int size = _itemsList.Count;
		bool focusFirstItem = false;
		if (CurrentElement != null)
		{
			int index_2 = _itemsList.IndexOf(CurrentElement) + 1;
			// On the last entry, Down does nothing and DelayValue is left unchanged.
			if (index_2 >= size) return;
			if (_itemsList[index_2] is XRibbonGalleryItem)
			{
				int top = CurrentElement.Top;
				int left = CurrentElement.Left;
				// Skips the rest of the current row. If the next entry is a tool element, index
				// lands on it directly.
				while (index_2 < size && (_itemsList[index_2].Top == top && _itemsList[index_2] is XRibbonGalleryItem))
				{
					index_2++;
				}
				if (index_2 < size)
				{
					index = index_2;
					if (_itemsList[index_2] is XRibbonGalleryItem)
					{
						top = _itemsList[index_2].Top;
						int diff = Math.Abs(_itemsList[index_2].Left - left);
						index_2++;
						// Example: current Left 100, and the next row has Lefts 0, 60 and 120. The
						// distances are 100, 40 and 20, so 120 is picked.
						while (index_2 < size && _itemsList[index_2].Top == top && _itemsList[index_2] is XRibbonGalleryItem)
						{
							int d = Math.Abs(_itemsList[index_2].Left - left);
							if (d > diff) break;
							diff = d;
							index = index_2;
							index_2++;
						}
					}
				}
			}
			else
			{
				index = index_2;
			}
		}
		else if (index == 0 && _iGalleryItemsPanel != null)
		{
			focusFirstItem = true;
			_iGalleryItemsPanel.FocusFirstItem();
		}

		if (!focusFirstItem)
		{
			CurrentElement = _itemsList[index];
		}

		_dropDownPop.DelayValue = DateTime.UtcNow.Ticks;
	}

	internal void ClearCurrentElement()
	{
		// Undoes the focus on the part that the setter or the hover state used. In DeviceMode it
		// also clears the hot state of the icon or arrow.
		if (_focusedElem != null)
		{
			if (_focusedElem is XRibbonGalleryItem)
			{
				XRibbonElement.Focus((_focusedElem as XRibbonGalleryItem).InnerElem, false);
			}
			else if (_focusedElem is XRibbonButton)
			{
				XRibbonButton xbutton = (XRibbonButton)_focusedElem;
				XRibbonElement.Focus(xbutton.Face, false);
				if (xbutton.DeviceMode) xbutton.IconElem.IsHot = false;
			}
			else if (_focusedElem is XRibbonSplitButton)
			{
				XRibbonSplitButton xsplitButton = (XRibbonSplitButton)_focusedElem;
				XRibbonElement.Focus(xsplitButton.Button, false);
				XRibbonElement.Focus(xsplitButton.Face, false);
				if (xsplitButton.DeviceMode) xsplitButton.IconElem.IsHot = false;
			}
			else if (_focusedElem is RibbonDropDownHost)
			{
				RibbonDropDownHost xhost = (RibbonDropDownHost)_focusedElem;
				XRibbonElement.Focus(xhost, false);
				XRibbonElement.Focus(xhost.Face, false);
				if (xhost.DeviceMode)
				{
					xhost.ArrowElement.IsHot = false;
					xhost.GetIconElement().IsHot = false;
				}
			}
			else if (_focusedElem is XRibbonMenu)
			{
				XRibbonMenu xmenu = (XRibbonMenu)_focusedElem;
				XRibbonElement.Focus(xmenu.Face, false);
				if (xmenu.DeviceMode) xmenu.Arrow.IsHot = false;
			}
			else if (_focusedElem is XRibbonGallery)
			{
				XRibbonGallery xgallery = (XRibbonGallery)_focusedElem;
				XRibbonElement.Focus(xgallery.Face, false);
				if (xgallery.DeviceMode) xgallery.Button.IsHot = false;
			}
		}
		_focusedElem = null;
	}

	private bool CheckItemIsDroppedDown()
	{
		RibbonDropDownHost xhost = _focusedElem as RibbonDropDownHost;
		// True only when the current element is a drop-down host whose own drop-down is open.
		return (xhost != null) && xhost.IsDroppedDown;
	}
	private bool CheckItemIsInTextMode()
	{
		RibbonDropDownHost xhost = _focusedElem as RibbonDropDownHost;
		// True only when the current host is in text mode and its hosted control has keyboard
		// focus.
		return (xhost != null) && xhost.ItemInTextMode && xhost.HostedControl.Focused;
	}
}
