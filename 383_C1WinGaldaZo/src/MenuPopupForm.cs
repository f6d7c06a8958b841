/*
 * Runs a drop-down menu popup: it tracks one highlighted item, moves that highlight by mouse and
 * keyboard, and hands the hovered item to a MenuTimer. On drop-down it copies the visible, enabled
 * items into _items, which the arrow, Home and End handlers index into and which close-up empties.
 * SetHighlighted is where items' button elements are turned hot or cold, with InternalHotChange
 * set around those changes. Passing null to UpdateHoveredElement gives the timer a null transition
 * and disposes it.
 */
namespace C1.Win.GaldaZo
{
	using System;
	using System.Collections.Generic;
	using C1.Framework;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Win.GaldaZo.Enums;


	internal partial class MenuPopupForm : BasePopupForm
	{
		private XInputElement _highlightedItem;
		private IDropDownController _menu;

		/// <summary>
		/// Shared by all menu popups; mouse moves are ignored until 1,000,000 ticks (100 ms) after
		/// the last UpdateDropDownTick call.
		/// </summary>
		private static long _dropDownTick;

		internal static long DropDownTick
		{
			get
			{
				return MenuPopupForm._dropDownTick;
			}
		}
		internal static void UpdateDropDownTick()
		{
			MenuPopupForm._dropDownTick = DateTime.UtcNow.Ticks;
		}

		private List<XInputElement> _items = new List<XInputElement>();

		public MenuPopupForm(IDropDownController ownerMenu)
			: base(ownerMenu)
		{
			_menu = ownerMenu;
			AlwaysPostChanges = true;
			Focusable = true;
			NoPostOnEnter = true;
			NoCancelOnEscape = true;
		}

		internal IDropDownController XInputMenu
		{
			get
			{
				return _menu;
			}
		}

		/// <summary>
		/// Only buttons and sub-menus have a button element; other items give null, which callers
		/// treat as nothing to make hot or click.
		/// </summary>
		private InputBaseButtonElement GetButtonElement(XInputElement item)
		{
			InputBaseButtonElement ele = null;
			if (item is XInputButton)
				ele = ((XInputButton)item).ButtonElement;
			else if (item is XInputMenu)
				ele = ((XInputMenu)item).DropDownElement;
			return ele;
		}

		internal void SetHighlighted(XInputElement item, bool highlight)
		{
			if (highlight)
			{
				if (item == _highlightedItem)
					return;
				if (_highlightedItem != null)
				{
					// A previous item whose drop-down is still open keeps its hot state, so a
					// parent item stays lit while its sub-menu is shown.
					if (!(_highlightedItem is XInputDropDown) || !((XInputDropDown)_highlightedItem).DroppedDown)
						SetHighlighted(_highlightedItem, false);
				}
			}

			if (item != null)
			{
				C1.Framework.Element ele = GetButtonElement(item);
				//internal hot change
				bool oldChangingHotState = this.InternalHotChange;
				// The prior flag value is restored instead of false, so the nested un-highlight
				// call does not reset an outer caller's setting.
				this.InternalHotChange = true;
				if (highlight)
				{
					if (ele != null)
						ele.IsHot = true;
					_highlightedItem = item;
				}
				else
				{
					if (ele != null)
					{
						ele.IsPressed = false;
						ele.IsHot = false;
					}
					if (item == _highlightedItem)
						_highlightedItem = null;
				}
				this.InternalHotChange = oldChangingHotState;
			}
			else
			{
				// A null item with highlight true has already cleared the current highlight above;
				// here hover tracking stops too, which is how OnDroppedDown and OnCloseUp reset
				// the popup.
				UpdateHoveredElement(null);
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
		}

		protected override Image PopupBackground
		{
			get
			{
				return _menu.SplitButton.Theme.MenuPopupBackground;
			}
		}

		internal override XView CreateXView()
		{
			return new MenuPopupXView(this);
		}

		private class MenuPopupXView : XView
		{
			private MenuPopupForm _form;

			internal MenuPopupXView(MenuPopupForm form)
			{
				_form = form;
			}

			protected override void OnMouseDown(MouseEventArgs e)
			{
				if (!this.IsDisposed)
				{
					base.OnMouseDown(e);
					this.CapturedElement = null;
				}
			}

			protected override void OnMouseUp(MouseEventArgs e)
			{
				if (!this.IsDisposed)
				{
					base.OnMouseUp(e);
				}
			}

			protected override void OnMouseMove(MouseEventArgs e)
			{
				if (this.IsDisposed)
					return;
				// Within 100 ms of the drop-down tick, mouse movement changes neither the hover
				// nor the highlight.
				if (DateTime.UtcNow.Ticks > MenuPopupForm.DropDownTick + 1000000)
				{
					_form.InternalHotChange = true;
					base.OnMouseMove(e);
					_form.InternalHotChange = false;
					// The hovered element's owning item becomes the highlight and goes to the menu
					// timer; hovering anything else clears the highlight.
					C1.Framework.Element ele = this.HoveredElement;
					XInputElement item = null;
					if (ele is InputButtonElement)
						item = ((InputButtonElement)ele).Owner;
					else if (ele is InputMenuElement)
						item = ((InputMenuElement)ele).Owner;

					if (item != null)
					{
						_form.SetHighlighted(item, true);
						_form.UpdateHoveredElement(item);
					}
					else
					{
						_form.SetHighlighted(null, true);
					}
				}
			}
		}

		protected override void OnDroppedDown()
		{
			base.OnDroppedDown();

			_items.Clear();
			DropDownItemCollection items = _menu.Items;
			for (int i = 0; i < items.Count; i++)
			{
				XInputElement it = items[i].XInputElement;
				if (it.Visible && it.Enabled)
					_items.Add(it);
			}

			SetHighlighted(null, true);
		}

		protected override void OnCloseUp()
		{
			base.OnCloseUp();
			SetHighlighted(null, true);

			_items.Clear();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// Because && binds tighter than ||, Alt+Down closes only when not yet handled, while
			// plain F4 closes all popups either way.
			if (!e.Handled && e.Modifiers == Keys.Alt && e.KeyCode == Keys.Down ||
				e.Modifiers == Keys.None && e.KeyCode == Keys.F4)
			{
				CloseAllPopups();
				e.Handled = true;
			}

			if (e.Modifiers == Keys.None)
			{
				switch (e.KeyCode)
				{
					case Keys.Up:
						PreviousItem();
						break;
					case Keys.Down:
						NextItem();
						break;
					case Keys.Home:
						FirstItem();
						break;
					case Keys.End:
						LastItem();
						break;
					case Keys.Right:
						if (_highlightedItem is XInputMenu)
						{
							((XInputMenu)_highlightedItem).DropDownElement.PerformClick();
							e.Handled = true;
						}
						// Right and Left return before the shared Handled assignment; Right is
						// marked handled only when it opens a sub-menu.
						return;
					case Keys.Left:
						ReturnToParentMenu();
						e.Handled = true;
						return;
					default:
						return;
				}
				e.Handled = true;
			}
		}
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			if (!e.Handled)
			{
				switch ((int)e.KeyChar)
				{
					case (int)Keys.Enter:
						// Enter clicks the highlighted button or sub-menu; with nothing clickable
						// highlighted it closes this popup back to its parent.
						InputBaseButtonElement btn = GetButtonElement(_highlightedItem);
						if (btn != null)
							btn.PerformClick();
						else
							ReturnToParentMenu();
						e.Handled = true;
						return;
					case (int)Keys.Escape:
						ReturnToParentMenu();
						e.Handled = true;
						return;
				}
			}
		}

		private void ReturnToParentMenu()
		{
			// StayHotOnCloseUp is true only while DroppedDown is cleared, so the owner stays hot
			// for this one close-up.
			this._menu.StayHotOnCloseUp = true;
			this._menu.DroppedDown = false;
			this._menu.StayHotOnCloseUp = false;
		}

		private void PreviousItem()
		{
			if (_items.Count > 0)
			{
				int index = 0;
				if (_highlightedItem != null)
				{
					// IndexOf gives -1 for an item not in the list, which resets to 0; index 0
					// wraps to the last item, e.g. with three items 0 becomes 2.
					index = _items.IndexOf(_highlightedItem);
					if (index > 0)
						index--;
					else if (index == 0)
						index = _items.Count - 1;
					else
						index = 0;
				}

				SetHighlighted(_items[index], true);
				UpdateHoveredElement(null);
				ScrollIntoView(index);
			}
		}

		private void ScrollIntoView(int index)
		{
			((XInputDropDownPane)_items[index].GetParentOfType(typeof(XInputDropDownPane))).ScrollIntoView(_items[index]);
		}

		private void NextItem()
		{
			if (_items.Count > 0)
			{
				int index = 0;
				if (_highlightedItem != null)
				{
					index = _items.IndexOf(_highlightedItem);
					// Moving past the last item, or from an item not in the list, wraps to index
					// 0.
					if (index >= 0 && index < _items.Count - 1)
						index++;
					else
						index = 0;
				}

				SetHighlighted(_items[index], true);
				UpdateHoveredElement(null);
				ScrollIntoView(index);
			}
		}

		internal void FirstItem()
		{
			if (_items.Count > 0)
			{

				SetHighlighted(_items[0], true);
				UpdateHoveredElement(null);
				ScrollIntoView(0);
			}
		}

		private void LastItem()
		{
			if (_items.Count > 0)
			{
				SetHighlighted(_items[_items.Count - 1], true);
				UpdateHoveredElement(null);
				ScrollIntoView(_items.Count - 1);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && MenuTimer != null)
			{
				this.MenuTimer.Transition(null);
				this.MenuTimer.Dispose();
				this.MenuTimer = null;
			}
			base.Dispose(disposing);
		}

		MenuTimer MenuTimer
		{
			get;
			set;
		}

		private void UpdateHoveredElement(XInputElement hoveredElement)
		{
			if (hoveredElement == null)
			{
				if (this.MenuTimer != null)
				{
					this.MenuTimer.Transition(hoveredElement);

					this.MenuTimer.Dispose();
					this.MenuTimer = null;
				}
			}
			else
			{
				// The timer is created on the first hovered item and reused until a null hover
				// disposes it.
				if (this.MenuTimer == null)
				{
					this.MenuTimer = new MenuTimer();
				}
				this.MenuTimer.Transition(hoveredElement);
			}
		}
	}
}
