/*
 * Presents a C1Combo to accessibility clients as three children: its content control, a middle
 * part wrapping this object, and its drop-down control. Focus and selection both report whichever
 * of content or drop-down is focused.
 */
using System.Windows.Forms;
using System.Drawing.Design;


namespace C1.Win.C1List
{
	internal class ComboAccessibleObject : Control.ControlAccessibleObject
	{
        public ComboAccessibleObject( C1Combo owner ) : base( owner )
		{
		}

		/// <summary>
		/// Uses an as-cast, so yields null when the owner is not a C1Combo.
		/// </summary>
		internal C1Combo GetOwnerCombo()
		{
			return this.Owner as C1Combo;
		}

        public override int GetChildCount()
		{
			return 3;
		}

        public override System.Windows.Forms.AccessibleObject GetChild(int index)
		{
            switch (index)
			{
				case 0:
					return this.GetOwnerCombo().ContentControl.AccessibilityObject;
				case 1:
					// A new wrapper is built on every call.
					return new ComboMiddleAccessibleObject(this);
				case 2:
					return this.GetOwnerCombo().DropDownControl.AccessibilityObject;
				default:
					return null;
			}
		}

        public override System.Windows.Forms.AccessibleObject GetFocused()
		{
            // Content is checked first, so it wins if both report focus; null when neither does.
            if (this.GetOwnerCombo().ContentControl.Focused)
			{
				return this.GetOwnerCombo().ContentControl.AccessibilityObject;
			}
			if (this.GetOwnerCombo().DropDownControl.Focused)
			{
				return this.GetOwnerCombo().DropDownControl.AccessibilityObject;
			}
			return null;
		}

        public override System.Windows.Forms.AccessibleObject GetSelected()
		{
            // Selection is reported as the focused child.
            return this.GetFocused();
		}
	}
}
