/*
 * Presents the combo to accessibility clients as three fixed children (content control, drop-down
 * button, drop-down control), reporting focus and selection through whichever inner control holds
 * focus.
 */
using System.Windows.Forms;

namespace C1.Win.C1List
{
	#region AccessibleObject

	internal class ComboAccessibleObject : Control.ControlAccessibleObject
	{
		public ComboAccessibleObject(C1Combo control) : base(control)
		{
		}

		internal C1Combo OwnerCombo
		{
			get
			{
				return Owner as C1Combo;
			}
		}
		public override int GetChildCount()
		{
			return 3;
		}
		public override AccessibleObject GetChild(int index)
		{
			switch (index)
			{
				case 0: 
					return OwnerCombo.ContentControl.AccessibilityObject;
				case 1:
					// A new button object is built on every call, so repeated queries never return
					// the same instance.
					return new DropDownButtonAccessibleObject(this);
				case 2:
					return OwnerCombo.DropDownControl.AccessibilityObject;
			}
			// Any index outside 0–2 yields null.
			return null;
		}
		public override AccessibleObject GetFocused()
		{
			if (OwnerCombo.ContentControl.Focused)
				return OwnerCombo.ContentControl.AccessibilityObject;
			if (OwnerCombo.DropDownControl.Focused)
				return OwnerCombo.DropDownControl.AccessibilityObject;
			return null;
		}
		public override AccessibleObject GetSelected()
		{
			return GetFocused();
		}

	}

	#endregion
}
