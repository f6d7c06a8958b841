/*
 * Acts as the clickable arrow of a drop-down controller. A left-button press toggles the owner's
 * popup. Pressed and hot changes are copied to the owner's RootElement and reported through its
 * callbacks, while hover and mouse-up events do nothing.
 */
using System;
using System.Windows.Forms;
using C1.Win;
using C1.Framework;

namespace C1.Win.GaldaZo
{
	internal class DropDownButtonElement : ActivatablePanel
	{
		protected DropDownControllerBase owner;

		internal DropDownButtonElement(DropDownControllerBase dropDownController)
		{
			owner = dropDownController;
		}

		#region Overrides

		public override void OnMouseEnter(EventArgs a)
		{
			base.OnMouseEnter(a);
		}

		public override void OnMouseLeave(EventArgs a)
		{
			// Hot state is cleared only when the owner is not both hot-styled and open, and is not
			// focused, so a hot-styled owner with its popup open keeps the arrow hot.
			if (!owner.IsHotStyled || !owner.DroppedDown)
			{
				if (!owner.Focused)
					IsHot = false;
			}
		}

		public override void OnMouseEnterHover(EventArgs a)
		{
		}

		public override void OnMouseLeaveHover(EventArgs a)
		{
		}

		public override void OnMouseDown(System.Windows.Forms.MouseEventArgs a)
		{
			if (a.Button == MouseButtons.Left)
			{
				ActivateItem();
			}
		}

		public override void OnMouseUp(System.Windows.Forms.MouseEventArgs a)
		{
		}

		protected override void ActivateItem()
		{
			owner.ClickDropDown();
			// ClickDropDown toggles the popup, so the item's click is raised only when this press
			// opened it, not when it closed it.
			if (owner.DroppedDown)
			{
				owner.DropDownItem.RaiseClick(true);
			}
		}

		protected override void OnStateChanged(C1.Framework.Element.ElementFlags a)
		{
			// Because == binds tighter than ^, this is true when the pressed bit in the incoming
			// flags differs from the current IsPressed value.
			if (IsPressed ^ (a & C1.Framework.Element.ElementFlags.Pressed) == C1.Framework.Element.ElementFlags.Pressed)
			{
				owner.RootElement.IsPressed = IsPressed;
				owner.OnPressedStateChanged();
			}
			if (IsHot ^ (a & C1.Framework.Element.ElementFlags.HotTracked) == C1.Framework.Element.ElementFlags.HotTracked)
			{
				owner.RootElement.IsHot = IsHot;
				owner.OnHotChanged();
			}

		}
		#endregion
	}
}
