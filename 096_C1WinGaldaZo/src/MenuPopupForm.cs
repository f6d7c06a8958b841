/*
 * Popup window for a split button's drop-down menu that keeps one highlighted item and moves it by
 * mouse and keyboard. A nested XView turns mouse moves into highlight changes, but skips moves
 * that arrive shortly after a drop-down. The form rebuilds a list of visible, enabled items on
 * each drop-down and clears it on close-up; arrow, Home and End navigation walks that list. Enter,
 * Escape, Left and Right click the highlighted item, open a submenu or close the menu.
 */
namespace C1.Win.GaldaZo
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;

	using C1.Framework;

	internal class MenuPopupForm : BasePopupForm
	{
		private class MenuPopupXView : XView
		{
			private MenuPopupForm _form;

			internal MenuPopupXView(MenuPopupForm form)
			{
				_form = form;
			}

			protected override void OnMouseDown(MouseEventArgs e)
			{
				// Mouse events that arrive after disposal are dropped.
				if (IsDisposed) return;
				base.OnMouseDown(e);
				// prevent popup from being closed when splitter element is pressed
				this.CapturedElement = null;
			}

			protected override void OnMouseUp(MouseEventArgs e)
			{
				if (IsDisposed) return;
				base.OnMouseUp(e);
			}
		
			protected override void OnMouseMove(MouseEventArgs e)
			{
				if (IsDisposed) return;
				// DateTime ticks are 100 ns each, so 1,000,000 ticks is 0.1 s. A move 50 ms after
				// the last UpdateDropDownTick is ignored; a move at 150 ms is processed.
				if (DateTime.UtcNow.Ticks > MenuPopupForm.DropDownTick + 1000000)
				{
					// InternalHotChange is raised only around the base handler, so hot-state
					// changes made inside it are flagged as internal.
					_form.InternalHotChange = true;
					base.OnMouseMove(e);
					_form.InternalHotChange = false;
					Element mouseTarget = this.HoveredElement;
					
					// Buttons and submenu drop-down elements map back to their owning
					// XInputElement; hovering anything else clears the highlight.
					XInputElement item = null;
					if (mouseTarget is InputButtonElement)
					{
						item = ((InputButtonElement)mouseTarget).Owner;
					}
					else if (mouseTarget is InputMenuElement)
					{
						item = ((InputMenuElement)mouseTarget).Owner;
					}

					if (item != null)
					{
						_form.SetHighlighted(item, true);
						XInputElement.UpdateHoveredElement(item);
					}
					else
						_form.SetHighlighted(null, true);
				}
			}
		}

		private XInputElement _highlightedItem;
		private IDropDownController _xinputOwner;
		/// <summary>
		/// Visible, enabled items in Items order; rebuilt only in OnDroppedDown and emptied on
		/// close-up.
		/// </summary>
		private List<XInputElement> _visibleItems = new List<XInputElement>();

		/// <summary>
		/// Static, so one timestamp is shared by every MenuPopupForm.
		/// </summary>
		private static long _dropDownTick;

		public MenuPopupForm(IDropDownController ownerMenu) : base(ownerMenu)
		{
			_xinputOwner = ownerMenu;
			
			this.AlwaysPostChanges = true;
			this.Focusable = true;
			this.NoPostOnEnter = true;
			this.NoCancelOnEscape = true;
		}

		internal IDropDownController XInputMenu
		{
			get { return _xinputOwner; }
		}

		/// <summary>
		/// Returns null for any XInputElement that is neither an XInputButton nor an XInputMenu.
		/// </summary>
		private InputBaseButtonElement ElementFromXInput(XInputElement xInput)
		{
			InputBaseButtonElement element = null;
			if (xInput is XInputButton)
			{
				element = ((XInputButton)xInput).ButtonElement;
			}
			else if (xInput is XInputMenu)
			{
				element = ((XInputMenu)xInput).DropDownElement;
			}
			
			return element;
		}

		/// <summary>
		/// Highlighting a new item first un-highlights the previous one through a recursive call,
		/// which also clears _highlightedItem. Passing null with highlight true therefore clears
		/// the current item and resets the hovered element.
		/// </summary>
		internal void SetHighlighted(XInputElement item, bool highlight)
		{
			if (highlight)
			{
				if (item == _highlightedItem)
					return;

				// An item that is a drop-down and still open stays highlighted, which keeps the
				// parent of an open submenu lit.
				if (_highlightedItem != null)
								if (!(_highlightedItem is XInputDropDown) || !((XInputDropDown)_highlightedItem).DroppedDown)
									SetHighlighted(_highlightedItem, false);
			}

			if (item != null)
			{
				Element element = ElementFromXInput(item);
				// The flag is saved and restored rather than reset to false, so the recursive
				// un-highlight leaves the caller's value intact.
				bool prevHotChange = this.InternalHotChange;
				this.InternalHotChange = true;
				if (highlight)
				{
					if(element!=null)
						element.IsHot = true;
					_highlightedItem = item;
				}
				else
				{
					if (element != null)
					{
						element.IsPressed = false;
						element.IsHot = false;
					}
					// The field is cleared only if this item is the current highlight.
					if (item == _highlightedItem)
						_highlightedItem = null;
				}
				this.InternalHotChange = prevHotChange;
			}
			else
				XInputElement.UpdateHoveredElement(null);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
		}

		protected override Image PopupBackground
		{
			get { 
				return _xinputOwner.SplitButton.Theme.MenuPopupBackground; 
			}
		}

		internal override XView CreateXView()
		{
			return new MenuPopupXView(this);
		}

		protected override void OnDroppedDown()
		{
			base.OnDroppedDown();

			// The item list is rebuilt on each drop-down, so items shown or enabled while the menu
			// is open are not reachable by keyboard until it drops down again.
			_visibleItems.Clear();

			DropDownItemCollection items = _xinputOwner.Items;
			for (int i = 0; i < items.Count; i++)
			{
				XInputElement xInput = items[i].XInputElement;
				if (xInput.Visible && xInput.Enabled)
					_visibleItems.Add(xInput);
			}

			SetHighlighted(null, true);
		}

		protected override void OnCloseUp()
		{
			base.OnCloseUp();
			SetHighlighted(null, true);
			_visibleItems.Clear();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// Close dropped popup when any editor popup is visible since Alt+Down will show other editor's popup while it should be closed at first 
			if ((!e.Handled && e.Modifiers == Keys.Alt && e.KeyCode == Keys.Down) ||
				(e.Modifiers == Keys.None && e.KeyCode == Keys.F4))
			{
				// F4 with no modifiers closes the popups even when an earlier handler already
				// handled the key.
				base.CloseAllPopups();
				e.Handled = true;
			}

			if (e.Modifiers != Keys.None)
				return;  // not for us!

			switch (e.KeyCode)
			{
				case Keys.Up:
					HighlightPrev();
					break;
				case Keys.Down:
					HighlightNext();
					break;
				case Keys.Home:
					FirstItem();
					break;
				case Keys.End:
					LastItem();
					break;
				case Keys.Right:
					// Right opens a submenu only for an XInputMenu; for other items it returns
					// without marking the key handled.
					if (_highlightedItem is XInputMenu)
					{
						((XInputMenu)_highlightedItem).DropDownElement.PerformClick();
						e.Handled = true;
					}
					return;
				case Keys.Left:
					DropMenuUp();
					e.Handled = true;
					break;
				default:
					return;
			}
			e.Handled = true;
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			if (e.Handled) return;

			char key = e.KeyChar;

			// KeyChar is compared with Keys.Enter (13) and Keys.Escape (27), which equal the
			// carriage-return and escape characters.
			switch ((int)key)
			{
				case (int)Keys.Enter:
					// With no highlighted item, or one that is neither a button nor a menu, the
					// element is null and Enter closes the menu instead.
					InputBaseButtonElement element = ElementFromXInput(_highlightedItem);
					if (element != null)
					{
						element.PerformClick();
					}
					else
						DropMenuUp();
					e.Handled = true;
					break;
				case (int)Keys.Escape:
					DropMenuUp();
					e.Handled = true;
					break;
			}
		}
		
		private void DropMenuUp()
		{
			// StayHotOnCloseUp is raised only for the duration of the close.
			XInputMenu.StayHotOnCloseUp = true;
			XInputMenu.DroppedDown = false;
			XInputMenu.StayHotOnCloseUp = false;
		}

		private void HighlightPrev()
		{
			if (_visibleItems.Count > 0)
			{
				int index = 0;
				if (_highlightedItem != null)
				{
					// Wraps backwards. With three items, index 0 goes to 2 and index 2 goes to 1;
					// an item not in the list (-1) goes to 0, as does no highlight at all.
					index = _visibleItems.IndexOf(_highlightedItem);
					if (index > 0)
						index--;
					else if (index == 0)
						index = _visibleItems.Count - 1;
					else
						index = 0;
				}
				SetHighlighted(_visibleItems[index], true);
				XInputElement.UpdateHoveredElement(null);
			}
		}

		private void HighlightNext()
		{
			if (_visibleItems.Count > 0)
			{
				int index = 0;
				if (_highlightedItem != null)
				{
					// Wraps forwards. With three items, index 2 goes back to 0, and -1 also goes
					// to 0.
					index = _visibleItems.IndexOf(_highlightedItem);
					if (index >= 0 && index < _visibleItems.Count - 1)
						index++;
					else
						index = 0;
				}
				SetHighlighted(_visibleItems[index], true);
				XInputElement.UpdateHoveredElement(null);
			}
		}

		internal void FirstItem()
		{
			if (_visibleItems.Count > 0)
			{
				SetHighlighted(_visibleItems[0], true);
				XInputElement.UpdateHoveredElement(null);
			}
		}

		private void LastItem()
		{
			if (_visibleItems.Count > 0)
			{
				SetHighlighted(_visibleItems[_visibleItems.Count - 1], true);
				XInputElement.UpdateHoveredElement(null);
			}
		}

		internal static long DropDownTick
		{
			get { return MenuPopupForm._dropDownTick; }
		}

		/// <summary>
		/// Stores the current UTC tick count; OnMouseMove measures its 100 ms quiet period from
		/// this value.
		/// </summary>
		internal static void UpdateDropDownTick()
		{
			MenuPopupForm._dropDownTick = DateTime.UtcNow.Ticks;
		}
	}
}
