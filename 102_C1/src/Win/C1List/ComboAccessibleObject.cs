/*
 * Exposes the combo to accessibility clients as three children: the content control, a list object
 * and the drop-down control. Focus and selection are both answered by whichever of the two real
 * controls holds focus.
 */
namespace C1.Win.C1List
{
	using System.Windows.Forms;

	class ComboAccessibleObject : System.Windows.Forms.Control.ControlAccessibleObject
	{
		public ComboAccessibleObject(C1Combo owner) : base(owner)
		{
		}

		internal C1Combo OwnerCombo
		{
			get {return Owner as C1Combo;}
		}

		public override int GetChildCount()
		{
			return 3;
		}

		public override AccessibleObject GetChild(int index)
		{
			switch(index)
			{
				case 0:
					return OwnerCombo.ContentControl.AccessibilityObject;
				case 1:
					// A new list object is built on every call, so repeated calls return distinct
					// instances.
					return new ListAccessibleObject(this);
				case 2:
					return OwnerCombo.DropDownControl.AccessibilityObject;
				default:
					return null;
			}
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
}
