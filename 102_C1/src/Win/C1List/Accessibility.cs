/*
 * Exposes the combo to accessibility clients as a parent with three children: the text portion, a
 * push button object standing for the dropdown arrow, and the dropdown list. Focus and selection
 * queries are answered from whichever of the text or dropdown controls holds input focus. The
 * button reports its screen bounds from the combo's button rectangle.
 */
using System.Windows.Forms;
using System.Drawing;

#region IAccessible

namespace C1.Win.C1List {
    internal class ComboBoxAccessibleObject : Control.ControlAccessibleObject {
        public ComboBoxAccessibleObject(C1Combo c1Combo) : base(c1Combo) {
        }

        internal C1Combo C1Combo {
            get { return Owner as C1Combo; }
        }

        public override int GetChildCount() {
            return 3;
        }

        /// <summary>
        /// Indices match GetChildCount: 0 is the text part, 1 the button and 2 the dropdown, and
        /// any other index gives null. A new button object is built on each call.
        /// </summary>
        public override AccessibleObject GetChild(int index) {
            switch (index) {
                case 0:
                    return C1Combo.ContentControl.AccessibilityObject;

                case 1:
                    return new PushButtonAccessibleObject(this);

                case 2:
                    return C1Combo.DropDownControl.AccessibilityObject;

                default:
                    return null;
            }
        }

        /// <summary>
        /// The text control is checked before the dropdown, and null comes back when neither has
        /// focus.
        /// </summary>
        public override AccessibleObject GetFocused() {
            if (C1Combo.ContentControl.Focused)
                return C1Combo.ContentControl.AccessibilityObject;
            if (C1Combo.DropDownControl.Focused)
                return C1Combo.DropDownControl.AccessibilityObject;

            return null;
        }

        /// <summary>
        /// Selection is reported as the focused child.
        /// </summary>
        public override AccessibleObject GetSelected() {
            return GetFocused();
        }
    }

    internal class PushButtonAccessibleObject : AccessibleObject {
        internal ComboBoxAccessibleObject _parent;

        internal PushButtonAccessibleObject(ComboBoxAccessibleObject parent) {
            _parent = parent;
        }

        internal C1Combo C1Combo {
            get { return _parent.C1Combo; }
        }

        public override AccessibleObject Parent {
            get { return _parent; }
        }

        public override AccessibleRole Role {
            get { return AccessibleRole.PushButton; }
        }

        public override AccessibleStates State {
            get { return AccessibleStates.Default; }
        }

        public override Rectangle Bounds {
            get {
                // RectangleToScreen treats this rectangle as client coordinates of the combo,
                // while accessibility bounds must be in screen coordinates.
                Rectangle rBtn = C1Combo.GetButtonRect();
                return C1Combo.RectangleToScreen(rBtn);
            }
        }

        public override string Name {
            get { return "Open"; }
        }

        public override int GetChildCount() {
            return 0;
        }
    }
}

#endregion
