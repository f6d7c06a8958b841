using System;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
	// The panel's copy of the input editors' drop-down button element (C1.Win.GaldaZo.InputDropDownElement),
	// over the panel's XInputDropDown.
	internal class InputDropDownElement : InputBaseButtonElement
	{
		internal InputDropDownElement(XInputDropDown owner)
			: base(owner.InputComponent)
		{
			this._owner = owner;
		}

		public override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
		}

		/// <summary>
		/// In menu-item mode the item stays hot while its drop-down is open. It also stays hot
		/// whenever the owner has focus.
		/// </summary>
		public override void OnMouseLeave(EventArgs e)
		{
			if ((!this._owner.MenuItemMode || !this._owner.IsDroppedDown) && !this._owner.Focused)
			{
				base.IsHot = false;
			}
		}

		public override void OnMouseEnterHover(EventArgs e)
		{
		}

		public override void OnMouseLeaveHover(EventArgs e)
		{
		}

		/// <summary>
		/// Opens on left mouse down rather than on click. OnMouseUp is empty so that a second
		/// toggle does not happen.
		/// </summary>
		public override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				this.OnClick();
			}
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
		}

		protected override void OnClick()
		{
			this._owner.ClickDropDown();
			// Click is raised only when the toggle leaves the drop-down open, not when it closes
			// it.
			if (this._owner.IsDroppedDown)
			{
				this._owner.InputComponent.RaiseClick(true);
			}
		}

		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			// Bits 1024 and 512 of the old flags are compared as the previous pressed and hot
			// states. Only real changes are mirrored to the content element and reported to the
			// owner.
			if (base.IsPressed ^ (((int)oldFlags & 1024) == 1024))
			{
				this._owner.ContentElement.IsPressed = base.IsPressed;
				this._owner.OnPressedChanged();
			}
			if (base.IsHot ^ (((int)oldFlags & 512) == 512))
			{
				this._owner.ContentElement.IsHot = base.IsHot;
				this._owner.OnHotChanged();
			}
		}

		protected XInputDropDown _owner;
	}
}
