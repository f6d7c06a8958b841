/*
 * A drop-down button for a menu item: it runs the base activation, then calls CloseThis on its
 * owner's MenuPopupForm.
 */
namespace C1.Win.GaldaZo
{
	internal class DropDownItemActivator : DropDownButtonElement
	{
		internal DropDownItemActivator(DropDownItemElement2 owner) : base(owner)
		{
		}

		internal DropDownItemElement2 Owner
		{
			get
			{
				return (DropDownItemElement2)this.controller;
			}
		}

		internal override void TriggerActivate()
		{
			base.TriggerActivate();
			this.Owner.Flag256.CloseThis();
		}
	}
}
