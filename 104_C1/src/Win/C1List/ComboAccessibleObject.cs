/*
 * Presents a combo to accessibility clients as three children (content, list and drop-down) and
 * reports focus from whichever of the content or drop-down control holds it.
 */
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Win.C1List
{
	internal class ComboAccessibleObject : Control.ControlAccessibleObject
	{
		public ComboAccessibleObject(C1Combo owner) : base(owner)
		{
		}

		internal C1Combo OwnerCombo {
			get {
				return Owner as C1Combo;
			}
		}

		public override int GetChildCount() {
			// Must match the cases in GetChild; any index outside 0 to 2 gets null.
			return 3;
		}

		public override AccessibleObject GetChild(int index) {
			switch (index) {
				case 0:
					return OwnerCombo.ContentControl.AccessibilityObject;
				case 1:
					// A new list object is built from this object on each call.
					return new ListAccessibleObject(this);
				case 2:
					return OwnerCombo.DropDownControl.AccessibilityObject;
				default:
					return null;
			}
		}

		public override AccessibleObject GetFocused() {
			if (OwnerCombo.ContentControl.Focused) {
				return OwnerCombo.ContentControl.AccessibilityObject;
			} else if (OwnerCombo.DropDownControl.Focused) {
				return OwnerCombo.DropDownControl.AccessibilityObject;
			} else {
				return null;
			}
		}

		public override AccessibleObject GetSelected() {
			// Selection follows focus, so it is null when neither control is focused.
			return GetFocused();
		}
	}
}
