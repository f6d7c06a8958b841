/*
 * Exposes the combo to accessibility clients as three fixed children: the content control, a
 * drop-down button and the drop-down control. Focus and selection come from whichever of the two
 * controls has focus.
 */
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace C1.Win.C1List
{
	internal class C1ComboAccessibleObject : System.Windows.Forms.Control.ControlAccessibleObject
	{
		public C1ComboAccessibleObject(C1Combo combo) : base(combo) 
		{
		}

		internal C1Combo GetCombo()
		{
			return Owner as C1Combo;
		}
		//
		// Methods
		//
		public override int GetChildCount()
		{
			return 3;
		}

		public override AccessibleObject GetChild(int index)
		{
			// Index 1 builds a new button object on every call, and indexes outside 0 to 2 return
			// null.
			switch (index)
			{
				case 0:
					return GetCombo().ContentControl.AccessibilityObject;
				case 1:
					return new DropDownButtonAccessibleObject(this);
				case 2:
					return GetCombo().DropDownControl.AccessibilityObject;
			}
			return null;
		}

		public override AccessibleObject GetFocused()
		{
			if (GetCombo().ContentControl.Focused)
			{
				return GetCombo().ContentControl.AccessibilityObject;
			}
			if (GetCombo().DropDownControl.Focused)
			{
				return GetCombo().DropDownControl.AccessibilityObject;
			}
			return null;
		}

		public override AccessibleObject GetSelected()
		{
			// Selection mirrors focus, so it is null whenever neither the content control nor the
			// drop-down control is focused.
			return GetFocused();
		}
	}
}
