/*
 * Presents a C1Combo to accessibility clients as three children (the text area, an ab object and
 * the popup list), reporting whichever of the text area or popup list has focus as both focused
 * and selected.
 */
using System.Windows.Forms;

namespace C1.Win.C1List
{
	/// <summary>
	/// This class implements the Combo accessibility object.
	/// </summary>
	internal class ComboAccessibleObject : System.Windows.Forms.Control.ControlAccessibleObject
	{
		public ComboAccessibleObject(C1Combo owner) : base(owner)
		{
		}

		internal C1Combo OwnerCombo()
		{
			return Owner as C1Combo;
		}

        public override int GetChildCount()
        {
            // Must match the indices 0 to 2 that GetChild handles.
            return 3;
        }

		public override System.Windows.Forms.AccessibleObject GetChild(int index)
		{
			switch(index)
			{
				case 0: // text area
					return OwnerCombo().ContentControl.AccessibilityObject;
				case 1:
					// A new ab is built on every call.
					return new ab(this);
				case 2: // popup list
					return OwnerCombo().DropDownControl.AccessibilityObject;
				default:
					return null;
			}
		}
		
        public override System.Windows.Forms.AccessibleObject GetFocused()
		{
			if(OwnerCombo().ContentControl.Focused)
				return OwnerCombo().ContentControl.AccessibilityObject;
			if(OwnerCombo().DropDownControl.Focused)
				return OwnerCombo().DropDownControl.AccessibilityObject;
			// Null when neither control has focus.
			return null;
		}


		public override System.Windows.Forms.AccessibleObject GetSelected()
		{
			return GetFocused();
		}
	}
}
