/*
 * Exposes a combo control to accessibility clients as three children in fixed order: the content
 * control, a drop-down button and the drop-down control. Focus and selection are both found by
 * checking which of the content or drop-down controls holds focus.
 */
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.ComponentModel.Design;
using System.Resources;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design.Serialization;
using System.Runtime.Remoting.Messaging;
using C1.Util.Localization;
using C1.Win.C1List.Internal;

namespace C1.Win.C1List
{
    class ComboAccessibleObject : System.Windows.Forms.Control.ControlAccessibleObject
    {
        public ComboAccessibleObject(C1Combo owner) : base(owner)
        { 
            
        }

        internal C1Combo OwnerCombo
        {
            // Null if the owner is not a C1Combo, and the members below use it unchecked.
            get { return this.Owner as C1Combo; }
        }

        public override int GetChildCount()
        {
           // Must match the indexes GetChild handles, 0 to 2.
           return 3;
        }

        public override System.Windows.Forms.AccessibleObject GetChild(int index)
        {
            switch (index)
            {
                case 0:
                    return OwnerCombo.ContentControl.AccessibilityObject;
                case 1:
                    // Each call builds a new button object.
                    return new ButtonAccessibleObject(this);
                case 2:
                    return OwnerCombo.DropDownControl.AccessibilityObject;
                default:
                    return null;
            }
        }

        public override System.Windows.Forms.AccessibleObject GetFocused()
        {
            if (OwnerCombo.ContentControl.Focused)
                return OwnerCombo.ContentControl.AccessibilityObject;
            else if (OwnerCombo.DropDownControl.Focused)
                return OwnerCombo.DropDownControl.AccessibilityObject;
            // Null when neither control has focus.
            return null;
        }

        public override AccessibleObject GetSelected()
        {
            return GetFocused();
        }
    }
}
